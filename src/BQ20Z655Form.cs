using System;
using System.ComponentModel;
using System.Drawing;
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

        /// <summary>
        /// Static, so one device handle is shared by every instance of this form.
        /// </summary>
        public static unsafe void* m_hidSmbus;

        public bool Connected;

        /// <summary>
        /// The list lines are added in this order and fill the list box from index 0, so code that
        /// finds a reading by its position depends on this order.
        /// </summary>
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
        /// This constructor leaves obj null and adds no list lines, so RETURN and the readings need
        /// the one-argument constructor.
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
        /// Maps any nonzero status from HidSmbus_Close to -1 and success to 0.
        /// </summary>
        public unsafe int SMBus_Close(void* device)
        {
            if (HidSmbus_Close(device) != 0)
            {
                return -1;
            }
            return 0;
        }

        private void btReturn_Click(object sender, EventArgs e)
        {
            // obj is shown again after this form closes, so it must have been set by the
            // one-argument constructor.
            Close();
            obj.Show();
        }
    }
}
