/*
 * Writes and reads the single port byte of a PCF8574 I2C expander. The chip has no register
 * pointer, so both calls pass only the address and the data. Address and value come from two-digit
 * hex boxes. Results and bus errors go to lbStatus, and Return closes the panel and shows the
 * opener kept in obj.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using static ProjCp2112Form.Module1;

namespace ProjCp2112Form
{
    public partial class Pcf8574Form : Form
    {
        public Form obj;

        private Button btReturn;

        private Button btWrite;

        private Button btRead;

        private GroupBox groupBox1;

        private TextBox tbAddress;

        private GroupBox groupBox2;

        private TextBox tbData;

        private TextBox lbStatus;

        public Pcf8574Form(Form obj1)
        {
            obj = obj1;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            btReturn = new Button();
            btWrite = new Button();
            btRead = new Button();
            groupBox1 = new GroupBox();
            tbAddress = new TextBox();
            groupBox2 = new GroupBox();
            tbData = new TextBox();
            lbStatus = new TextBox();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            SuspendLayout();
            btReturn.Location = new Point(290, 160);
            btReturn.Name = "btReturn";
            btReturn.Size = new Size(75, 23);
            btReturn.TabIndex = 0;
            btReturn.Text = "RETURN";
            btReturn.UseVisualStyleBackColor = true;
            btReturn.Click += new EventHandler(btReturn_Click);
            btWrite.Location = new Point(140, 80);
            btWrite.Name = "btWrite";
            btWrite.Size = new Size(75, 23);
            btWrite.TabIndex = 1;
            btWrite.Text = "WRITE";
            btWrite.UseVisualStyleBackColor = true;
            btWrite.Click += new EventHandler(btWrite_Click);
            btRead.Location = new Point(230, 80);
            btRead.Name = "btRead";
            btRead.Size = new Size(75, 23);
            btRead.TabIndex = 2;
            btRead.Text = "READ";
            btRead.UseVisualStyleBackColor = true;
            btRead.Click += new EventHandler(btRead_Click);
            tbAddress.Location = new Point(33, 33);
            tbAddress.MaxLength = 2;
            tbAddress.Name = "tbAddress";
            tbAddress.Size = new Size(25, 20);
            tbAddress.TabIndex = 3;
            tbAddress.Text = "40";
            groupBox1.Controls.Add(tbAddress);
            groupBox1.Location = new Point(12, 12);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(104, 59);
            groupBox1.TabIndex = 4;
            groupBox1.TabStop = false;
            groupBox1.Text = "Hex I2C Adress    (Bit0=0)";
            tbData.Location = new Point(33, 33);
            tbData.MaxLength = 2;
            tbData.Name = "tbData";
            tbData.Size = new Size(25, 20);
            tbData.TabIndex = 5;
            tbData.Text = "FF";
            groupBox2.Controls.Add(tbData);
            groupBox2.Location = new Point(140, 12);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new Size(104, 59);
            groupBox2.TabIndex = 6;
            groupBox2.TabStop = false;
            groupBox2.Text = "Hex port value";
            lbStatus.Location = new Point(12, 162);
            lbStatus.Name = "lbStatus";
            lbStatus.Size = new Size(260, 20);
            lbStatus.TabIndex = 7;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(377, 195);
            Controls.Add(lbStatus);
            Controls.Add(groupBox2);
            Controls.Add(groupBox1);
            Controls.Add(btRead);
            Controls.Add(btWrite);
            Controls.Add(btReturn);
            Name = "Pcf8574Form";
            Text = "PCF8574";
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Writes the hex byte to the port: a 1 leaves the pin free to be read, a 0 drives it low.
        /// </summary>
        private void btWrite_Click(object sender, EventArgs e)
        {
            byte address, value;
            // The || stops at a bad address, so one message covers both boxes; an empty box also
            // fails to parse.
            if (!byte.TryParse(tbAddress.Text, NumberStyles.HexNumber, null, out address) || !byte.TryParse(tbData.Text, NumberStyles.HexNumber, null, out value))
            {
                lbStatus.Text = "Address or value is not hex";
                return;
            }
            // Status 0 is the only success; any other status is shown in hex.
            int status = SMBus_Write(address, new byte[] { value }, 1);
            lbStatus.Text = status == 0 ? "Write done" : "PCF8574 does not answer, status 0x" + status.ToString("X");
        }

        /// <summary>
        /// Reads the levels of the 8 pins.
        /// </summary>
        private void btRead_Click(object sender, EventArgs e)
        {
            byte address;
            if (!byte.TryParse(tbAddress.Text, NumberStyles.HexNumber, null, out address))
            {
                lbStatus.Text = "Address is not hex";
                return;
            }
            byte[] buffer = new byte[1];
            int status = SMBus_Read(address, null, buffer, 1);
            if (status != 0)
            {
                lbStatus.Text = "PCF8574 does not answer, status 0x" + status.ToString("X");
                return;
            }
            // The pin levels replace the value box, so a later WRITE sends them back unless the
            // box is edited.
            tbData.Text = buffer[0].ToString("X2");
            lbStatus.Text = "Read done";
        }

        private void btReturn_Click(object sender, EventArgs e)
        {
            Close();
            obj.Show();
        }
    }
}
