/*
 * Drives Mem24CXXForm against a bus of eight memory chips, A0 to AE. Each chip reads as 256 bytes
 * shown as 16 lines of 16 hex bytes, and bytes absent from the bus description read FF. The tests
 * cover listing, editing one line and refusing a bad line.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static ProjCp2112Form.Tests.Bus;

namespace ProjCp2112Form.Tests
{
    public class Mem24CXXTests
    {
        const string Eeprom = "A0 mem 00 48 65 6C 6C 6F\nA2 mem 10 01 02\nA4 mem 00\nA6 mem 00\nA8 mem 00\nAA mem 00\nAC mem 00\nAE mem 00\n";

        [Fact]
        public void ReadListsTheWholeMemory()
        {
            using (Form1 main = Configure(Eeprom))
            using (Mem24CXXForm panel = new Mem24CXXForm(main))
            {
                panel.Show();
                Find<Button>(panel, "btRead").PerformClick();
                ListBox lines = Find<ListBox>(panel, "lb1");
                Assert.Equal(128, lines.Items.Count);
                Assert.Equal("48 65 6C 6C 6F FF FF FF FF FF FF FF FF FF FF FF", lines.Items[0]);
                Assert.StartsWith("01 02 FF", (string)lines.Items[17]);
                // rb24c02 cuts the read to 16 lines, which is 256 bytes.
                Find<RadioButton>(panel, "rb24c02").Checked = true;
                Find<Button>(panel, "btRead").PerformClick();
                Assert.Equal(16, lines.Items.Count);
            }
        }

        [Fact]
        public void EditedLineIsWrittenAndReadBack()
        {
            using (Form1 main = Configure(Eeprom))
            using (Mem24CXXForm panel = new Mem24CXXForm(main))
            {
                panel.Show();
                ListBox lines = Find<ListBox>(panel, "lb1");
                string elevens = string.Join(" ", Enumerable.Repeat("11", 16));
                Find<Button>(panel, "btRead").PerformClick();
                lines.SelectedIndex = 17;
                Find<TextBox>(panel, "tbModif").Text = elevens;
                Find<Button>(panel, "btInsert").PerformClick();
                Find<Button>(panel, "btWrite").PerformClick();
                Find<Button>(panel, "btClear").PerformClick();
                Find<Button>(panel, "btRead").PerformClick();
                Assert.Equal(elevens, lines.Items[17]);
                Assert.Equal("48 65 6C 6C 6F FF FF FF FF FF FF FF FF FF FF FF", lines.Items[0]);
            }
        }

        [Fact]
        public void LineThatIsNotSixteenHexBytesIsRefused()
        {
            using (Form1 main = Configure(Eeprom))
            using (Mem24CXXForm panel = new Mem24CXXForm(main))
            {
                panel.Show();
                ListBox lines = Find<ListBox>(panel, "lb1");
                Find<Button>(panel, "btRead").PerformClick();
                lines.SelectedIndex = 1;
                // There are sixteen tokens with G1 first, so the count is right but one token is
                // not hex, and the hex check alone causes the refusal.
                Find<TextBox>(panel, "tbModif").Text = "G1" + new string(' ', 1) + string.Join(" ", Enumerable.Repeat("11", 15));
                Find<Button>(panel, "btInsert").PerformClick();
                Assert.Equal("Line must hold 16 hex bytes", Find<TextBox>(panel, "lbStatus").Text);
                Assert.Equal("FF FF FF FF FF FF FF FF FF FF FF FF FF FF FF FF", lines.Items[1]);
            }
        }
    }
}
