/*
 * Checks the main window's connection state and its CP2112 configuration through its named
 * controls. CP2112_BUS points at a bus description file or is cleared. Start waits until button1
 * is enabled, which marks the device as seen.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static ProjCp2112Form.Tests.Bus;

namespace ProjCp2112Form.Tests
{
    public class Form1Tests
    {
        [Fact]
        public void StartsWithSixDevicesAndNothingEnabledWithoutCp2112()
        {
            // With the variable cleared no CP2112 is found, so the list, the button and the label
            // stay in their disconnected state.
            Environment.SetEnvironmentVariable("CP2112_BUS", null);
            using (Form1 main = new Form1())
            {
                main.Show();
                ListBox devices = Find<ListBox>(main, "lbDevices");
                Assert.Equal(new[] { "BQ20Z655", "PCF8574", "RecNecI2c", "24CXX", "ScanBusRead", "ADS1115" }, devices.Items.Cast<string>());
                Assert.False(devices.Enabled);
                Assert.False(Find<Button>(main, "button1").Enabled);
                Assert.Equal("Not connected", Find<Label>(main, "lbConnect").Text);
            }
        }

        [Fact]
        public void ConfigureAppliesBitRateAndGpio()
        {
            using (Form1 main = Start("gpio F0"))
            {
                Assert.Equal("Connected", Find<Label>(main, "lbConnect").Text);
                Find<RadioButton>(main, "rb400").Checked = true;
                Find<CheckBox>(main, "chkDir0").Checked = true;
                Find<CheckBox>(main, "chkDir1").Checked = true;
                Find<CheckBox>(main, "chk0OUT").Checked = true;
                Find<Button>(main, "button1").PerformClick();
                Assert.True(main.Configured);
                // Direction bits 0 and 1 from chkDir0 and chkDir1 give 03. chk0OUT sets output bit
                // 0, and the expected input F1 is the F0 of the gpio line with that bit high.
                Assert.Equal("03", Find<TextBox>(main, "tbDir").Text);
                Assert.Equal("01", Find<TextBox>(main, "tbGpioOut").Text);
                Assert.Equal("F1", Find<TextBox>(main, "tbGpioIn").Text);
                ListBox car = Find<ListBox>(main, "lbCar");
                Assert.Contains("Part number: 0C", car.Items.Cast<string>());
                Assert.Contains("Bit rate: 400000", car.Items.Cast<string>());
                Assert.True(Find<ListBox>(main, "lbDevices").Enabled);
            }
        }

        [Fact]
        public void DeviceGoneFailsConfigureThenShowsNotConnected()
        {
            using (Form1 main = Start(""))
            {
                Button button = Find<Button>(main, "button1");
                // Pointing the bus at a missing file makes the next configure fail with status
                // 0x01 while the window still counts as connected.
                Environment.SetEnvironmentVariable("CP2112_BUS", "/nonexistent/bus.txt");
                button.PerformClick();
                Assert.False(main.Configured);
                Assert.Equal("CP2112 error, status 0x01", Find<Label>(main, "lbConnect").Text);
                // Pump lets the timer notice the lost device. It gives up after five seconds, and
                // then the asserts below fail.
                Pump(() => !button.Enabled);
                Assert.Equal("Not connected", Find<Label>(main, "lbConnect").Text);
                Assert.False(Find<ListBox>(main, "lbDevices").Enabled);
            }
        }
    }
}
