/*
 * Reads and writes a 24C02 to 24C16 serial EEPROM through SMBus_Read and SMBus_Write, with
 * BufferCli as the byte image shared by both directions. Read takes the size from the radio
 * buttons, fetches 256-byte blocks and lists them as lines of 16 hex bytes. Clicking a line copies
 * it to tbModif and records NumItem, and Insert puts a checked edit back into the list. Write
 * converts every listed line back into BufferCli and sends it in 8-byte chunks. The list text is
 * the only link between an edit and a write, so every path that changes it must keep its "XX XX
 * ..." layout.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using static ProjCp2112Form.Module1;

namespace ProjCp2112Form
{
    public partial class Mem24CXXForm : Form
    {
        public Form obj;

        private ListBox lb1;

        private Button btRead;

        private Button btReturn;

        private TextBox tbAddress;

        private GroupBox groupBox1;

        private Button btWrite;

        private GroupBox grMemory;

        private RadioButton rb24c08;

        private RadioButton rb24c04;

        private RadioButton rb24c02;

        private RadioButton rb24c16;

        private TextBox tbModif;

        private Button btInsert;

        private Label label1;

        private Button btClear;

        private TextBox lbStatus;

        private Container components;

        public string item;

        /// <summary>
        /// Index of the selected line, or -1 when the selection is cleared; btInsert_Click checks
        /// it against the list count before replacing a line.
        /// </summary>
        public int NumItem;

        public bool Connected;

        public byte OctetLu;

        public byte[] BufferCli;

        public byte[] Addr;

        public byte CptAd;

        /// <summary>
        /// Bytes per list line; read, insert and write all assume 16, and btWrite_Click parses each
        /// line at characters 3*i and 3*i+1.
        /// </summary>
        public byte Nb16Octets;

        /// <summary>
        /// Memory size in bytes set by the last Read: 256, 512, 1024 or 2048. BufferCli's 2048
        /// bytes fit the largest.
        /// </summary>
        public int TailleMem;

        public Mem24CXXForm(Form obj1)
        {
            Connected = false;
            OctetLu = 0;
            BufferCli = new byte[2048];
            Addr = new byte[3];
            CptAd = 0;
            Nb16Octets = 16;
            obj = obj1;
            InitializeComponent();
            rb24c16.Checked = true;
        }

        /// <summary>
        /// This constructor leaves obj null, so RETURN only closes the form.
        /// </summary>
        public Mem24CXXForm()
        {
            Connected = false;
            OctetLu = 0;
            BufferCli = new byte[2048];
            Addr = new byte[3];
            CptAd = 0;
            Nb16Octets = 16;
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
                finally
                {
                    base.Dispose(true);
                }
                return;
            }
            base.Dispose(false);
        }

        public void InitializeComponent()
        {
            lb1 = new ListBox();
            btRead = new Button();
            btReturn = new Button();
            tbAddress = new TextBox();
            groupBox1 = new GroupBox();
            btWrite = new Button();
            grMemory = new GroupBox();
            rb24c16 = new RadioButton();
            rb24c08 = new RadioButton();
            rb24c04 = new RadioButton();
            rb24c02 = new RadioButton();
            tbModif = new TextBox();
            btInsert = new Button();
            label1 = new Label();
            btClear = new Button();
            lbStatus = new TextBox();
            groupBox1.SuspendLayout();
            grMemory.SuspendLayout();
            SuspendLayout();
            lb1.FormattingEnabled = true;
            lb1.Location = new Point(12, 85);
            lb1.Name = "lb1";
            lb1.Size = new Size(293, 277);
            lb1.TabIndex = 0;
            lb1.SelectedIndexChanged += new EventHandler(lb1_SelectedIndexChanged);
            btRead.Location = new Point(505, 148);
            btRead.Name = "btRead";
            btRead.Size = new Size(112, 23);
            btRead.TabIndex = 1;
            btRead.Text = "READ EEPROM";
            btRead.UseVisualStyleBackColor = true;
            btRead.Click += new EventHandler(btRead_Click);
            btReturn.Location = new Point(542, 416);
            btReturn.Name = "btReturn";
            btReturn.Size = new Size(75, 23);
            btReturn.TabIndex = 2;
            btReturn.Text = "RETURN";
            btReturn.UseVisualStyleBackColor = true;
            btReturn.Click += new EventHandler(btReturn_Click);
            tbAddress.Location = new Point(33, 33);
            tbAddress.MaxLength = 2;
            tbAddress.Name = "tbAddress";
            tbAddress.Size = new Size(25, 20);
            tbAddress.TabIndex = 3;
            tbAddress.Text = "A0";
            groupBox1.Controls.Add(tbAddress);
            groupBox1.Location = new Point(523, 25);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(104, 59);
            groupBox1.TabIndex = 6;
            groupBox1.TabStop = false;
            groupBox1.Text = "Hex I2C Adress    (Bit0=0)";
            btWrite.Location = new Point(505, 202);
            btWrite.Name = "btWrite";
            btWrite.Size = new Size(112, 24);
            btWrite.TabIndex = 7;
            btWrite.Text = "WRITE EEPROM";
            btWrite.UseVisualStyleBackColor = true;
            btWrite.Click += new EventHandler(btWrite_Click);
            grMemory.Controls.Add(rb24c16);
            grMemory.Controls.Add(rb24c08);
            grMemory.Controls.Add(rb24c04);
            grMemory.Controls.Add(rb24c02);
            grMemory.Location = new Point(12, 25);
            grMemory.Name = "grMemory";
            grMemory.Size = new Size(487, 42);
            grMemory.TabIndex = 8;
            grMemory.TabStop = false;
            grMemory.Text = "Memory";
            rb24c16.AutoSize = true;
            rb24c16.Location = new Point(204, 19);
            rb24c16.Name = "rb24c16";
            rb24c16.Size = new Size(56, 17);
            rb24c16.TabIndex = 3;
            rb24c16.TabStop = true;
            rb24c16.Text = "24C16";
            rb24c16.UseVisualStyleBackColor = true;
            rb24c08.AutoSize = true;
            rb24c08.Location = new Point(142, 18);
            rb24c08.Name = "rb24c08";
            rb24c08.Size = new Size(56, 17);
            rb24c08.TabIndex = 2;
            rb24c08.TabStop = true;
            rb24c08.Text = "24C08";
            rb24c08.UseVisualStyleBackColor = true;
            rb24c04.AutoSize = true;
            rb24c04.Location = new Point(68, 19);
            rb24c04.Name = "rb24c04";
            rb24c04.Size = new Size(56, 17);
            rb24c04.TabIndex = 1;
            rb24c04.TabStop = true;
            rb24c04.Text = "24C04";
            rb24c04.UseVisualStyleBackColor = true;
            rb24c02.AutoSize = true;
            rb24c02.Location = new Point(6, 19);
            rb24c02.Name = "rb24c02";
            rb24c02.Size = new Size(56, 17);
            rb24c02.TabIndex = 0;
            rb24c02.TabStop = true;
            rb24c02.Text = "24C02";
            rb24c02.UseVisualStyleBackColor = true;
            tbModif.Location = new Point(12, 416);
            tbModif.Name = "tbModif";
            tbModif.Size = new Size(293, 20);
            tbModif.TabIndex = 9;
            btInsert.Location = new Point(362, 416);
            btInsert.Name = "btInsert";
            btInsert.Size = new Size(112, 23);
            btInsert.TabIndex = 10;
            btInsert.Text = "INSERT LINE";
            btInsert.UseVisualStyleBackColor = true;
            btInsert.Click += new EventHandler(btInsert_Click);
            label1.AutoSize = true;
            label1.Location = new Point(15, 365);
            label1.Name = "label1";
            label1.Size = new Size(127, 13);
            label1.TabIndex = 13;
            label1.Text = "Click on the line to modify";
            btClear.Location = new Point(362, 151);
            btClear.Name = "btClear";
            btClear.Size = new Size(75, 23);
            btClear.TabIndex = 14;
            btClear.Text = "Clear";
            btClear.UseVisualStyleBackColor = true;
            btClear.Click += new EventHandler(btClear_Click);
            lbStatus.Location = new Point(427, 362);
            lbStatus.Name = "lbStatus";
            lbStatus.Size = new Size(154, 20);
            lbStatus.TabIndex = 15;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.ActiveBorder;
            ClientSize = new Size(639, 451);
            Controls.Add(lbStatus);
            Controls.Add(btClear);
            Controls.Add(label1);
            Controls.Add(btInsert);
            Controls.Add(tbModif);
            Controls.Add(grMemory);
            Controls.Add(btWrite);
            Controls.Add(groupBox1);
            Controls.Add(btReturn);
            Controls.Add(btRead);
            Controls.Add(lb1);
            KeyPreview = true;
            Name = "Mem24CXXForm";
            Text = "24CXX";
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            grMemory.ResumeLayout(false);
            grMemory.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Expects a hex digit. 'a' (97) drops by 32 to 65, then (65 - 7) &amp; 0xF = 10. 'F' (70)
        /// gives 63 &amp; 0xF = 15, and '7' (55) gives 55 &amp; 0xF = 7.
        /// </summary>
        public byte ConvNumAsciiHex(byte car)
        {
            if (car > 70)
            {
                car = Convert.ToByte(car - 32);
            }
            if (car > 57)
            {
                car = Convert.ToByte((car - 7) & 0xF);
            }
            else
            {
                car = Convert.ToByte(car & 0xF);
            }
            return car;
        }

        /// <summary>
        /// Returns 0 when car is 0 to 9, A to F or a to f, and 255 otherwise. For example, 'G' -
        /// 'A' = 6 is above 5, so 'G' gives 255.
        /// </summary>
        public byte TestCarAsciiIsHex(byte car)
        {
            byte result;
            // In a byte, car minus '0' wraps high for any character below '0', so it fails the
            // test.
            if ((byte)(car - '0') <= 9)
            {
                result = 0;
            }
            else if ((byte)(car - 'A') <= 5)
            {
                result = 0;
            }
            else if ((byte)(car - 'a') <= 5)
            {
                result = 0;
            }
            else
            {
                result = byte.MaxValue;
            }
            return result;
        }

        /// <summary>
        /// Turns any nonzero HidSmbus_Close result into -1 and a zero result into 0.
        /// </summary>
        public unsafe int SMBus_Close(void* device)
        {
            if (HidSmbus_Close(device) != 0)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Reads the whole memory into BufferCli, one 256-byte block at a time (block n answers at
        /// the address plus 2n), and lists it 16 bytes a line.
        /// </summary>
        private void btRead_Click(object sender, EventArgs e)
        {
            // When none of the first three is checked, the size falls back to 2048.
            TailleMem = rb24c02.Checked ? 256 : rb24c04.Checked ? 512 : rb24c08.Checked ? 1024 : 2048;
            lb1.Items.Clear();
            byte address;
            // Parsed as hex, so the default "A0" is 160. The block number is added as 2n, which
            // leaves bit 0 of the address alone.
            if (!byte.TryParse(tbAddress.Text, NumberStyles.HexNumber, null, out address))
            {
                lbStatus.Text = "Address is not hex";
                return;
            }
            byte[] block = new byte[256];
            // For a 24C16, 2048 / 256 = 8 blocks are read at A0, A2 and so on up to AE; a 24C02
            // reads only A0. The byte cast wraps any sum past FF.
            for (int n = 0; n < TailleMem / 256; n++)
            {
                int status = SMBus_Read((byte)(address + 2 * n), new byte[] { 0 }, block, 256);
                if (status != 0)
                {
                    lbStatus.Text = "No answer at " + (address + 2 * n).ToString("X2") + ", status 0x" + status.ToString("X");
                    return;
                }
                // Block n lands at BufferCli[n*256], so the buffer follows the chip's byte order.
                Array.Copy(block, 0, BufferCli, n * 256, 256);
            }
            for (int i = 0; i < TailleMem; i += Nb16Octets)
            {
                // BitConverter gives "0A-1B-..."; once the dashes become spaces, each byte's two
                // digits sit at characters 3*i and 3*i+1.
                lb1.Items.Add(BitConverter.ToString(BufferCli, i, Nb16Octets).Replace('-', ' '));
            }
            lbStatus.Text = "Read done";
        }

        /// <summary>
        /// Puts tbModif back in place of line NumItem when it holds 16 hex bytes.
        /// </summary>
        private void btInsert_Click(object sender, EventArgs e)
        {
            if (NumItem < 0 || NumItem >= lb1.Items.Count)
            {
                lbStatus.Text = "No line selected";
                return;
            }
            // Empty entries are dropped, so runs of spaces pass the check. The join below restores
            // single spaces and upper case, which keeps the 3*i layout that btWrite_Click reads.
            string[] octets = tbModif.Text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            bool valid = octets.Length == Nb16Octets;
            foreach (string octet in octets)
            {
                valid &= octet.Length == 2 && TestCarAsciiIsHex((byte)octet[0]) == 0 && TestCarAsciiIsHex((byte)octet[1]) == 0;
            }
            if (!valid)
            {
                lbStatus.Text = "Line must hold 16 hex bytes";
                return;
            }
            lb1.Items[NumItem] = string.Join(" ", octets).ToUpper();
            lbStatus.Text = "Line inserted";
        }

        /// <summary>
        /// Writes the listed lines to the chip, 8 bytes a write so that no write crosses a page,
        /// and waits out each write cycle.
        /// </summary>
        private void btWrite_Click(object sender, EventArgs e)
        {
            byte address;
            if (!byte.TryParse(tbAddress.Text, NumberStyles.HexNumber, null, out address))
            {
                lbStatus.Text = "Address is not hex";
                return;
            }
            // Every listed line is parsed back into BufferCli, not only the edited ones, so the
            // whole list is written.
            for (int line = 0; line < lb1.Items.Count; line++)
            {
                string text = lb1.Items[line].ToString();
                for (int i = 0; i < Nb16Octets; i++)
                {
                    // Two hex digits form one byte: "3F" gives 3 << 4 | 15 = 0x3F.
                    BufferCli[line * Nb16Octets + i] = (byte)(ConvNumAsciiHex((byte)text[3 * i]) << 4 | ConvNumAsciiHex((byte)text[3 * i + 1]));
                }
            }
            // One word-address byte followed by eight data bytes.
            byte[] page = new byte[9];
            for (int offset = 0; offset < lb1.Items.Count * Nb16Octets; offset += 8)
            {
                // The word address goes first; the 256-byte block number goes in address bits 1..3.
                page[0] = (byte)offset;
                Array.Copy(BufferCli, offset, page, 1, 8);
                // For offset 280 (0x118), the word address is (byte)280 = 0x18 and the block is
                // 280 / 256 = 1, so with A0 the write goes to A2.
                int status = SMBus_Write((byte)(address + 2 * (offset / 256)), page, 9);
                if (status != 0)
                {
                    lbStatus.Text = "Write failed at " + offset.ToString("X3") + ", status 0x" + status.ToString("X");
                    return;
                }
                // At 5 ms per 8-byte write, a full 24C16 list takes 256 writes, or at least 1.28
                // s. The form does not respond meanwhile, because the sleep runs on the UI thread.
                Thread.Sleep(5);
            }
            lbStatus.Text = "Write done";
        }

        private void btReturn_Click(object sender, EventArgs e)
        {
            Close();
            if (obj != null)
            {
                obj.Show();
            }
        }

        private void lb1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lb1.SelectedItem != null)
            {
                tbModif.Text = lb1.SelectedItem.ToString();
            }
            // SelectedIndex is -1 when nothing is selected, and btInsert_Click rejects that value.
            NumItem = lb1.SelectedIndex;
        }

        private void btClear_Click(object sender, EventArgs e)
        {
            // Only the list is emptied and BufferCli keeps its bytes; a Write then sends nothing,
            // because it loops over the list.
            lb1.Items.Clear();
        }
    }
}
