/*
 * Reads the four analog inputs of an ADS1115 over I2C with SMBus_Write and SMBus_Read from
 * Module1, and lists them in volts. READ handles one input at a time: it writes the config
 * register, polls that register for the done bit, then reads the conversion register. Any failing
 * step stops the run with a message in lbStatus.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using static ProjCp2112Form.Module1;

namespace ProjCp2112Form
{
    public partial class Ads1115Form : Form
    {
        /// <summary>
        /// Opener window; Return closes this panel and shows this window again.
        /// </summary>
        public Form obj;

        private Button btReturn;

        private Button btRead;

        private GroupBox groupBox1;

        private TextBox tbAddress;

        private ListBox listBox1;

        private TextBox lbStatus;

        public Ads1115Form(Form obj1)
        {
            obj = obj1;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            btReturn = new Button();
            btRead = new Button();
            groupBox1 = new GroupBox();
            tbAddress = new TextBox();
            listBox1 = new ListBox();
            lbStatus = new TextBox();
            groupBox1.SuspendLayout();
            SuspendLayout();
            btReturn.Location = new Point(290, 160);
            btReturn.Name = "btReturn";
            btReturn.Size = new Size(75, 23);
            btReturn.TabIndex = 0;
            btReturn.Text = "RETURN";
            btReturn.UseVisualStyleBackColor = true;
            btReturn.Click += new EventHandler(btReturn_Click);
            btRead.Location = new Point(290, 90);
            btRead.Name = "btRead";
            btRead.Size = new Size(75, 23);
            btRead.TabIndex = 1;
            btRead.Text = "READ";
            btRead.UseVisualStyleBackColor = true;
            btRead.Click += new EventHandler(btRead_Click);
            tbAddress.Location = new Point(33, 33);
            tbAddress.MaxLength = 2;
            tbAddress.Name = "tbAddress";
            tbAddress.Size = new Size(25, 20);
            tbAddress.TabIndex = 2;
            tbAddress.Text = "90";
            groupBox1.Controls.Add(tbAddress);
            groupBox1.Location = new Point(261, 12);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(104, 59);
            groupBox1.TabIndex = 3;
            groupBox1.TabStop = false;
            groupBox1.Text = "Hex I2C Adress    (Bit0=0)";
            listBox1.FormattingEnabled = true;
            listBox1.Location = new Point(12, 12);
            listBox1.Name = "listBox1";
            listBox1.Size = new Size(230, 134);
            listBox1.TabIndex = 4;
            lbStatus.Location = new Point(12, 162);
            lbStatus.Name = "lbStatus";
            lbStatus.Size = new Size(260, 20);
            lbStatus.TabIndex = 5;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(377, 195);
            Controls.Add(lbStatus);
            Controls.Add(listBox1);
            Controls.Add(groupBox1);
            Controls.Add(btRead);
            Controls.Add(btReturn);
            Name = "Ads1115Form";
            Text = "ADS1115";
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// For AIN0..AIN3 in turn: starts one single-shot conversion against GND at +/-4.096 V,
        /// waits until config bit 15 reads 1, then reads the conversion register.
        /// </summary>
        private void btRead_Click(object sender, EventArgs e)
        {
            byte address;
            if (!byte.TryParse(tbAddress.Text, NumberStyles.HexNumber, null, out address))
            {
                lbStatus.Text = "Address is not hex";
                return;
            }
            string[] lines = new string[4];
            byte[] data = new byte[2];
            for (int input = 0; input < 4; input++)
            {
                // Config 0x8000 | (4 + input) << 12 | 0x0383, MSB first after pointer byte 1.
                int status = SMBus_Write(address, new byte[] { 1, (byte)(0xC3 + (input << 4)), 0x83 }, 3);
                // Cleared so that a done bit left from the previous input cannot end the polling
                // before this conversion is read.
                data[0] = 0;
                for (int polls = 0; status == 0 && (data[0] & 0x80) == 0 && polls < 10; polls++)
                {
                    status = SMBus_Read(address, new byte[] { 1 }, data, 2);
                }
                // Ten polls with no bus error and no bit 15 mean the conversion never finished.
                if (status == 0 && (data[0] & 0x80) == 0)
                {
                    lbStatus.Text = "AIN" + input + " conversion not done";
                    return;
                }
                if (status == 0)
                {
                    status = SMBus_Read(address, new byte[] { 0 }, data, 2);
                }
                if (status != 0)
                {
                    lbStatus.Text = "ADS1115 does not answer, status 0x" + status.ToString("X");
                    return;
                }
                // The two bytes form a signed 16-bit count scaled to +/-4.096 V: E0 00 gives
                // -8192, and -8192 * 4.096 / 32768 is -1.024 V.
                lines[input] = "AIN" + input + " = " + ((short)(data[0] << 8 | data[1]) * 4.096 / 32768).ToString("0.000") + " V";
            }
            // The list is replaced only after all four inputs succeed, so a failure keeps the old
            // readings.
            listBox1.Items.Clear();
            listBox1.Items.AddRange(lines);
            lbStatus.Text = "Read done";
        }

        private void btReturn_Click(object sender, EventArgs e)
        {
            Close();
            obj.Show();
        }
    }
}
