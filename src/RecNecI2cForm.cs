/*
 * Reads one four-byte NEC frame from an I2C remote receiver on each READ click. When the command
 * check passes, it appends the frame's address and command to the list. Bus errors and rejected
 * frames are reported in lbStatus, and Return closes the panel and shows the opener kept in obj.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using static ProjCp2112Form.Module1;

namespace ProjCp2112Form
{
    public partial class RecNecI2cForm : Form
    {
        public Form obj;

        private Button btReturn;

        private Button btRead;

        private GroupBox groupBox1;

        private TextBox tbAddress;

        private ListBox listBox1;

        private TextBox lbStatus;

        public RecNecI2cForm(Form obj1)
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
            btReturn.Location = new Point(290, 258);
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
            tbAddress.Text = "60";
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
            listBox1.Size = new Size(230, 225);
            listBox1.TabIndex = 4;
            lbStatus.Location = new Point(12, 260);
            lbStatus.Name = "lbStatus";
            lbStatus.Size = new Size(260, 20);
            lbStatus.TabIndex = 5;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(377, 293);
            Controls.Add(lbStatus);
            Controls.Add(listBox1);
            Controls.Add(groupBox1);
            Controls.Add(btRead);
            Controls.Add(btReturn);
            Name = "RecNecI2cForm";
            Text = "NEC remote receiver I2C";
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Reads the last frame: address, inverted address, command, inverted command. A frame
        /// whose command and inverted command do not match is not listed.
        /// </summary>
        private void btRead_Click(object sender, EventArgs e)
        {
            byte address;
            if (!byte.TryParse(tbAddress.Text, NumberStyles.HexNumber, null, out address))
            {
                lbStatus.Text = "Address is not hex";
                return;
            }
            byte[] frame = new byte[4];
            int status = SMBus_Read(address, null, frame, 4);
            if (status != 0)
            {
                lbStatus.Text = "Receiver does not answer, status 0x" + status.ToString("X");
                return;
            }
            // The cast matters: ~ promotes the byte to int, so ~0xF7 would be -248 and never equal
            // a byte, while as a byte it is 0x08. Address bytes 0 and 1 are not compared.
            if (frame[2] != (byte)~frame[3])
            {
                lbStatus.Text = "Not a valid NEC frame: " + BitConverter.ToString(frame);
                return;
            }
            // Add appends, so valid frames build up across clicks.
            listBox1.Items.Add("Address " + frame[0].ToString("X2") + " Command " + frame[2].ToString("X2"));
            lbStatus.Text = "Read done";
        }

        private void btReturn_Click(object sender, EventArgs e)
        {
            Close();
            obj.Show();
        }
    }
}
