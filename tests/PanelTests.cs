/*
 * Runs each device panel against a bus description passed to Configure, pressing its buttons and
 * checking the list and status text. Chips missing from the description do not answer and give
 * status 0x100. The BQ20Z655 panel shows status in a Label, the others in a TextBox named
 * lbStatus.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static ProjCp2112Form.Tests.Bus;

namespace ProjCp2112Form.Tests
{
    public class PanelTests
    {
        /// <summary>
        /// Register lines for the chip at 16 hold bytes low first. D0 2F is 0x2FD0, or 12240 mV,
        /// and 18 FC is 0xFC18, which signed is -1000 mA. A0 41 and D0 07 give the charger's 16800
        /// mV and 2000 mA.
        /// </summary>
        const string Gauge = "16 reg 09 D0 2F\n16 reg 0A 18 FC\n16 reg 3F FC 0B\n16 reg 0D 4B 00\n16 reg 12 FF FF\n16 reg 14 D0 07\n16 reg 15 A0 41\n16 reg 20 05 54 45 58 41 53\n";

        [Fact]
        public void BQ20Z655ReadFillsEveryLineInPlace()
        {
            using (Form1 main = Configure(Gauge))
            using (BQ20Z655Form panel = new BQ20Z655Form(main))
            {
                panel.Show();
                Find<Button>(panel, "btRead").PerformClick();
                // After a second read there must still be eleven lines, so new values replace the
                // lines instead of appending.
                Find<Button>(panel, "btRead").PerformClick();
                Assert.Equal(new[] { "Voltage = 12240 mV", "Current = -1000 mA", "Voltage Cell 1 = 3068 mV", "Voltage Cell 2 = 65535 mV",
                    "Voltage Cell 3 = 65535 mV", "Voltage Cell 4 = 65535 mV", "Relative State of Charge = 75 %", "Remaining Capacity = 65535 mAh",
                    "Average Time to Empty = 65535 min", "Manufacturer Name = TEXAS", "Charger 16800 mV 2000 mA" },
                    Find<ListBox>(panel, "listBox1").Items.Cast<string>());
            }
        }

        [Fact]
        public void BQ20Z655ThatDoesNotAnswerLeavesTheLines()
        {
            using (Form1 main = Configure("40 port FF"))
            using (BQ20Z655Form panel = new BQ20Z655Form(main))
            {
                panel.Show();
                Find<Button>(panel, "btRead").PerformClick();
                Assert.Equal("BQ20Z655 does not answer, status 0x100", Find<Label>(panel, "lbStatus").Text);
                // The first line keeps its label with no value after the failed read.
                Assert.Equal("Voltage = ", Find<ListBox>(panel, "listBox1").Items[0]);
            }
        }

        [Fact]
        public void Pcf8574WriteThenReadGivesLatchAndPins()
        {
            using (Form1 main = Configure("40 port F0"))
            using (Pcf8574Form panel = new Pcf8574Form(main))
            {
                panel.Show();
                TextBox data = Find<TextBox>(panel, "tbData");
                data.Text = "0F";
                Find<Button>(panel, "btWrite").PerformClick();
                Find<Button>(panel, "btRead").PerformClick();
                // A read returns the written byte ANDed with the port's F0: 0F gives 00, and FF
                // gives F0.
                Assert.Equal("00", data.Text);
                data.Text = "X1";
                // A refused value writes nothing; the FF written next then reads back as F0.
                Find<Button>(panel, "btWrite").PerformClick();
                Assert.Equal("Address or value is not hex", Find<TextBox>(panel, "lbStatus").Text);
                data.Text = "FF";
                Find<Button>(panel, "btWrite").PerformClick();
                Find<Button>(panel, "btRead").PerformClick();
                Assert.Equal("F0", data.Text);
            }
        }

        [Fact]
        public void Pcf8574ThatDoesNotAnswerIsSaid()
        {
            using (Form1 main = Configure("40 port F0"))
            using (Pcf8574Form panel = new Pcf8574Form(main))
            {
                panel.Show();
                // No chip is at 42, so the read gets status 0x100.
                Find<TextBox>(panel, "tbAddress").Text = "42";
                Find<Button>(panel, "btRead").PerformClick();
                Assert.Equal("PCF8574 does not answer, status 0x100", Find<TextBox>(panel, "lbStatus").Text);
            }
        }

        [Fact]
        public void NecReceiverListsValidFramesOnly()
        {
            using (Form1 main = Configure("60 mem 00 04 FB 08 F7 04 FB 09 F6"))
            using (RecNecI2cForm panel = new RecNecI2cForm(main))
            {
                panel.Show();
                for (int i = 0; i < 3; i++)
                {
                    Find<Button>(panel, "btRead").PerformClick();
                }
                // The bus bytes hold two frames, 08/F7 and 09/F6, and both are valid. The third
                // read gets FF bytes, whose inverse check fails, so that frame is reported and not
                // listed.
                Assert.Equal(new[] { "Address 04 Command 08", "Address 04 Command 09" }, Find<ListBox>(panel, "listBox1").Items.Cast<string>());
                Assert.Equal("Not a valid NEC frame: FF-FF-FF-FF", Find<TextBox>(panel, "lbStatus").Text);
            }
        }

        [Fact]
        public void Ads1115ShowsEachInputInVolts()
        {
            using (Form1 main = Configure("90 reg 00 E0 00"))
            using (Ads1115Form panel = new Ads1115Form(main))
            {
                panel.Show();
                Find<Button>(panel, "btRead").PerformClick();
                // The expected text uses the same format and culture as the panel: E0 00 is -8192
                // counts, which is -1.024 V.
                string volts = (-1.024).ToString("0.000");
                Assert.Equal(new[] { "AIN0 = " + volts + " V", "AIN1 = " + volts + " V", "AIN2 = " + volts + " V", "AIN3 = " + volts + " V" },
                    Find<ListBox>(panel, "listBox1").Items.Cast<string>());
            }
        }

        [Fact]
        public void Ads1115ThatDoesNotAnswerIsSaid()
        {
            using (Form1 main = Configure("40 port F0"))
            using (Ads1115Form panel = new Ads1115Form(main))
            {
                panel.Show();
                Find<Button>(panel, "btRead").PerformClick();
                Assert.Equal("ADS1115 does not answer, status 0x100", Find<TextBox>(panel, "lbStatus").Text);
            }
        }

        [Fact]
        public void ScanListsEveryChipThatAnswers()
        {
            using (Form1 main = Configure("16 reg 00\n40 port FF\nA0 mem 00\nAE mem 00\n"))
            using (ScanI2cReadForm panel = new ScanI2cReadForm(main))
            {
                panel.Show();
                Find<Button>(panel, "btStart").PerformClick();
                // Each chip appears once with bit 0 set: 16 as 17, 40 as 41, A0 as A1 and AE as
                // AF.
                Assert.Equal(new[] { "17", "41", "A1", "AF" }, Find<ListBox>(panel, "listBox1").Items.Cast<string>());
            }
        }

        [Fact]
        public void ReturnWithNoOpenerOnlyClosesThePanel()
        {
            // These panels are built with no opener, and Return must close and dispose them.
            foreach (Form panel in new Form[] { new BQ20Z655Form(), new Mem24CXXForm(), new ScanI2cReadForm() })
            {
                panel.Show();
                Find<Button>(panel, "btReturn").PerformClick();
                Assert.True(panel.IsDisposed);
            }
        }
    }
}
