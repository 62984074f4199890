/*
 * Shows readings from a battery gauge at SMBus address 0x16 in a list. The constructor adds the
 * label lines. Each Read click issues one SMBus_Read per entry in Commands and stops at the first
 * nonzero status; otherwise it rewrites every line as its saved label plus the value and unit.
 * Commands, Units and the list lines must stay aligned by index: entries 0 to 8 pair with Units,
 * entry 9 is the name block, and entries 10 and 11 share the last line. Return closes the form and
 * shows the opener again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using static ProjCp2112Form.Module1;

namespace ProjCp2112Form
{
    public partial class BQ20Z655Form : Form
    {
        public Form obj;

        private Button btReturn;

        private Button btRead;

        private Label lbStatus;

        private ListBox listBox1;

        private Container components;

        public static unsafe void* m_hidSmbus;

        public bool Connected;

        public BQ20Z655Form(Form obj1)
        {
            Connected = false;
            obj = obj1;
            InitializeComponent();
            listBox1.Items.Add("Voltage = ");
            listBox1.Items.Add("Current = ");
            listBox1.Items.Add("Voltage Cell 1 = ");
            listBox1.Items.Add("Voltage Cell 2 = ");
            listBox1.Items.Add("Voltage Cell 3 = ");
            listBox1.Items.Add("Voltage Cell 4 = ");
            listBox1.Items.Add("Relative State of Charge = ");
            listBox1.Items.Add("Remaining Capacity = ");
            listBox1.Items.Add("Average Time to Empty = ");
            listBox1.Items.Add("Manufacturer Name = ");
            listBox1.Items.Add("Charger ");
        }

        /// <summary>
        /// This constructor leaves obj null and adds no list lines, so the readings need the
        /// one-argument constructor.
        /// </summary>
        public BQ20Z655Form()
        {
            Connected = false;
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

        private void InitializeComponent()
        {
            btReturn = new Button();
            btRead = new Button();
            lbStatus = new Label();
            listBox1 = new ListBox();
            SuspendLayout();
            btReturn.Location = new Point(554, 353);
            btReturn.Name = "btReturn";
            btReturn.Size = new Size(75, 23);
            btReturn.TabIndex = 0;
            btReturn.Text = "Return";
            btReturn.UseVisualStyleBackColor = true;
            btReturn.Click += new EventHandler(btReturn_Click);
            btRead.Location = new Point(455, 353);
            btRead.Name = "btRead";
            btRead.Size = new Size(60, 23);
            btRead.TabIndex = 1;
            btRead.Text = "Read";
            btRead.UseVisualStyleBackColor = true;
            btRead.Click += new EventHandler(btRead_Click);
            lbStatus.AutoSize = true;
            lbStatus.BorderStyle = BorderStyle.Fixed3D;
            lbStatus.Location = new Point(12, 358);
            lbStatus.Name = "lbStatus";
            lbStatus.Size = new Size(2, 15);
            lbStatus.TabIndex = 2;
            listBox1.FormattingEnabled = true;
            listBox1.Location = new Point(134, 54);
            listBox1.Name = "listBox1";
            listBox1.Size = new Size(216, 277);
            listBox1.TabIndex = 3;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(695, 403);
            Controls.Add(listBox1);
            Controls.Add(lbStatus);
            Controls.Add(btRead);
            Controls.Add(btReturn);
            Name = "BQ20Z655Form";
            Text = "BQ20Z655";
            ResumeLayout(false);
            PerformLayout();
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
        /// Smart Battery commands read for the list lines, in their order; the last two, for the
        /// "Charger " line, are ChargingVoltage and ChargingCurrent.
        /// </summary>
        private static readonly byte[] Commands = { 0x09, 0x0A, 0x3F, 0x3E, 0x3D, 0x3C, 0x0D, 0x0F, 0x12, 0x20, 0x15, 0x14 };

        private static readonly string[] Units = { " mV", " mA", " mV", " mV", " mV", " mV", " %", " mAh", " min" };

        /// <summary>
        /// The list lines as the constructor added them, kept before the first Read fills them.
        /// </summary>
        private string[] labels;

        private void btRead_Click(object sender, EventArgs e)
        {
            if (labels == null)
            {
                // Taken only once, so later reads append values to the bare labels instead of to
                // the previous reading.
                labels = listBox1.Items.Cast<string>().ToArray();
            }
            int[] values = new int[Commands.Length];
            byte[] buffer = new byte[32];
            string name = "";
            for (int i = 0; i < Commands.Length; i++)
            {
                // ManufacturerName is a block: a length byte, then the text.
                int status = SMBus_Read(0x16, new byte[] { Commands[i] }, buffer, Commands[i] == 0x20 ? 32 : 2);
                if (status != 0)
                {
                    lbStatus.Text = "BQ20Z655 does not answer, status 0x" + status.ToString("X");
                    return;
                }
                // Low byte first: bytes 0xE0 and 0x2E give 0x2EE0 = 12000. For the name block this
                // holds the length byte and the first character, and it is not shown.
                values[i] = buffer[0] | buffer[1] << 8;
                if (Commands[i] == 0x20)
                {
                    // The length byte is capped at 31 because the text starts at buffer[1] and the
                    // buffer holds 32 bytes.
                    name = Encoding.ASCII.GetString(buffer, 1, Math.Min((int)buffer[0], 31));
                }
            }
            // Current is a signed 16-bit value: 0xFF38 (65336) becomes -200.
            values[1] = (short)values[1];
            for (int i = 0; i < Units.Length; i++)
            {
                listBox1.Items[i] = labels[i] + values[i] + Units[i];
            }
            listBox1.Items[9] = labels[9] + name;
            // The two charging readings share one line, which is why Commands has twelve entries
            // for eleven lines.
            listBox1.Items[10] = labels[10] + values[10] + " mV " + values[11] + " mA";
            lbStatus.Text = "Read done";
        }

        private void btReturn_Click(object sender, EventArgs e)
        {
            // obj, the opener, is shown again after this form closes; the parameterless
            // constructor leaves it null.
            Close();
            if (obj != null)
            {
                obj.Show();
            }
        }
    }
}
