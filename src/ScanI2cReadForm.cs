/*
 * A Windows Forms dialog that probes I2C devices through Module1's SMBus read call and lists the
 * read addresses that answer, in hex. Start runs the scan on the UI thread and clears earlier
 * results first. Return closes the dialog and shows again the form handed to the constructor, if
 * there was one.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace ProjCp2112Form
{
    public partial class ScanI2cReadForm : Form
    {
        private bool Connected = false;
        public Form obj = null;
        /// <summary>
        /// Keeps the opening form so btReturn_Click can bring it back after this dialog closes.
        /// </summary>
        public ScanI2cReadForm(Form obj1)
        {
            obj = obj1;
            InitializeComponent();
        }
        public ScanI2cReadForm()
        {
            InitializeComponent();
        }

        private void DisposeComponents()
        {
            if (this.components != null)
            {
                this.components.Dispose();
            }
        }

        private System.Windows.Forms.Button btReturn;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Button btStart;

        private System.ComponentModel.Container components = null;

        private void InitializeComponent()
        {
            btReturn = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            listBox1 = new System.Windows.Forms.ListBox();
            btStart = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btReturn
            // 
            this.btReturn.Location = new System.Drawing.Point(290, 258);
            this.btReturn.Name = "btReturn";
            this.btReturn.Size = new System.Drawing.Size(75, 23);
            this.btReturn.TabIndex = 0;
            this.btReturn.Text = "RETURN";
            this.btReturn.UseVisualStyleBackColor = true;
            this.btReturn.Click += new System.EventHandler(this.btReturn_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.listBox1);
            this.groupBox1.Controls.Add(this.btStart);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(110, 257);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Hex address responding to read pooling";
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Location = new System.Drawing.Point(27, 53);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(39, 134);
            this.listBox1.TabIndex = 1;
            // 
            // btStart
            // 
            this.btStart.Location = new System.Drawing.Point(6, 204);
            this.btStart.Name = "btStart";
            this.btStart.Size = new System.Drawing.Size(84, 22);
            this.btStart.TabIndex = 0;
            this.btStart.Text = "START SCAN";
            this.btStart.UseVisualStyleBackColor = true;
            this.btStart.Click += new System.EventHandler(this.btStart_Click);
            // 
            // ScanI2cReadForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(377, 293);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btReturn);
            this.Name = "ScanI2cReadForm";
            this.Text = "Scan I2C address in read (3 to 0xFF)";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Turns any nonzero status from HidSmbus_Close into -1 and success into 0.
        /// </summary>
        private unsafe int SMBus_Close(void* device)
        {
            if (Module1.HidSmbus_Close(device) != 0)
                return -1;
            return 0;
        }

        /// <summary>
        /// Asks every read address 0x03, 0x05, ... 0xFF for one byte and lists those that answer.
        /// </summary>
        private void btStart_Click(object sender, EventArgs e)
        {
            listBox1.Items.Clear();
            // A single one-byte buffer serves every probe; only the call's status is checked,
            // never the byte it holds.
            byte[] buffer = new byte[1];
            // Stepping by 2 from 0x03 through 0xFF gives 127 odd addresses.
            for (int address = 0x03; address <= 0xFF; address += 2)
            {
                // The library takes the address with the read bit cleared.
                if (Module1.SMBus_Read((byte)(address - 1), null, buffer, 1) == 0)
                {
                    // X2 pads to two hex digits, so 0x05 shows as "05" and 0x51 as "51".
                    listBox1.Items.Add(address.ToString("X2"));
                }
            }
        }

        private void btReturn_Click(object sender, EventArgs e)
        {
            Close();
            // The parameterless constructor leaves obj null: there is no opener to show then.
            if (obj != null)
                obj.Show();

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The finally block still runs base disposal if freeing the components throws.
                try
                {
                    DisposeComponents();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
                base.Dispose(false);

        }
    }
};
