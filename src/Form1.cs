/*
 * Main window for a CP2112 USB-to-SMBus bridge. A one-second timer watches whether a device is
 * attached, enables the configure button only then, and closes the open handle when the device
 * goes away. The button opens device 0 and applies the bit rate, GPIO direction and outputs,
 * setting Configured only if every step succeeds. The static handle m_hidSmbus is shared with the
 * Module1 transfer helpers, and lbDevices opens a device panel only while Configured is true.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ProjCp2112Form
{
	public partial class Form1 : Form
	{
		public Form1()
		{
			this.Connected = false;
			this.Configured = false;
			try
			{
				this.InitializeComponent();
				this.rb100.Checked = true;
				this.Connected = false;
				this.button1.Enabled = false;
				// The list is filled here but stays disabled until a successful configuration
				// enables it in button1_Click.
				this.WriteLbdevices();
				this.lbDevices.Enabled = false;
			}
			catch
			{
				// Disposes the partly built form before the exception is rethrown to the caller.
				base.Dispose(true);
				throw;
			}
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					if (this.components != null)
					{
						this.components.Dispose();
					}
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		private void InitializeComponent()
		{
			components = new global::System.ComponentModel.Container();
			button1 = new global::System.Windows.Forms.Button();
			tbGpioIn = new global::System.Windows.Forms.TextBox();
			lbGpioIn = new global::System.Windows.Forms.Label();
			label3 = new global::System.Windows.Forms.Label();
			tbGpioOut = new global::System.Windows.Forms.TextBox();
			groupBox1 = new global::System.Windows.Forms.GroupBox();
			chkDir0 = new global::System.Windows.Forms.CheckBox();
			chkDir1 = new global::System.Windows.Forms.CheckBox();
			chkDir2 = new global::System.Windows.Forms.CheckBox();
			chkDir3 = new global::System.Windows.Forms.CheckBox();
			chkDir4 = new global::System.Windows.Forms.CheckBox();
			chkDir5 = new global::System.Windows.Forms.CheckBox();
			chkDir6 = new global::System.Windows.Forms.CheckBox();
			chkDir7 = new global::System.Windows.Forms.CheckBox();
			GRGpio = new global::System.Windows.Forms.GroupBox();
			chk0OUT = new global::System.Windows.Forms.CheckBox();
			chk1OUT = new global::System.Windows.Forms.CheckBox();
			chk2OUT = new global::System.Windows.Forms.CheckBox();
			chk3OUT = new global::System.Windows.Forms.CheckBox();
			chk4OUT = new global::System.Windows.Forms.CheckBox();
			chk5OUT = new global::System.Windows.Forms.CheckBox();
			chk6OUT = new global::System.Windows.Forms.CheckBox();
			chk7OUT = new global::System.Windows.Forms.CheckBox();
			label4 = new global::System.Windows.Forms.Label();
			lbCar = new global::System.Windows.Forms.ListBox();
			groupBox2 = new global::System.Windows.Forms.GroupBox();
			rb400 = new global::System.Windows.Forms.RadioButton();
			rb100 = new global::System.Windows.Forms.RadioButton();
			rb25 = new global::System.Windows.Forms.RadioButton();
			tbDir = new global::System.Windows.Forms.TextBox();
			label1 = new global::System.Windows.Forms.Label();
			lbConnect = new global::System.Windows.Forms.Label();
			timer1 = new global::System.Windows.Forms.Timer(components);
			lbDevices = new global::System.Windows.Forms.ListBox();
			groupBox3 = new global::System.Windows.Forms.GroupBox();
			label2 = new global::System.Windows.Forms.Label();
			label5 = new global::System.Windows.Forms.Label();
			groupBox1.SuspendLayout();
			GRGpio.SuspendLayout();
			groupBox2.SuspendLayout();
			groupBox3.SuspendLayout();
			SuspendLayout();
			button1.BackColor = global::System.Drawing.SystemColors.ActiveCaption;
			button1.Location = new global::System.Drawing.Point(469, 295);
			button1.Name = "button1";
			button1.Size = new global::System.Drawing.Size(154, 23);
			button1.TabIndex = 0;
			button1.Text = "Access/Configure  CP2112";
			button1.UseVisualStyleBackColor = false;
			button1.Click += new global::System.EventHandler(button1_Click);
			tbGpioIn.Location = new global::System.Drawing.Point(563, 181);
			tbGpioIn.Name = "tbGpioIn";
			tbGpioIn.Size = new global::System.Drawing.Size(32, 20);
			tbGpioIn.TabIndex = 7;
			lbGpioIn.AutoSize = true;
			lbGpioIn.Location = new global::System.Drawing.Point(509, 184);
			lbGpioIn.Name = "lbGpioIn";
			lbGpioIn.Size = new global::System.Drawing.Size(41, 13);
			lbGpioIn.TabIndex = 8;
			lbGpioIn.Text = "GPIOin";
			label3.AutoSize = true;
			label3.Location = new global::System.Drawing.Point(509, 215);
			label3.Name = "label3";
			label3.Size = new global::System.Drawing.Size(48, 13);
			label3.TabIndex = 9;
			label3.Text = "GPIOout";
			tbGpioOut.Location = new global::System.Drawing.Point(563, 212);
			tbGpioOut.Name = "tbGpioOut";
			tbGpioOut.Size = new global::System.Drawing.Size(32, 20);
			tbGpioOut.TabIndex = 10;
			groupBox1.Controls.Add(chkDir0);
			groupBox1.Controls.Add(chkDir1);
			groupBox1.Controls.Add(chkDir2);
			groupBox1.Controls.Add(chkDir3);
			groupBox1.Controls.Add(chkDir4);
			groupBox1.Controls.Add(chkDir5);
			groupBox1.Controls.Add(chkDir6);
			groupBox1.Controls.Add(chkDir7);
			groupBox1.Location = new global::System.Drawing.Point(773, 135);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new global::System.Drawing.Size(84, 229);
			groupBox1.TabIndex = 11;
			groupBox1.TabStop = false;
			groupBox1.Text = "GPIO config Direction";
			chkDir0.AutoSize = true;
			chkDir0.Location = new global::System.Drawing.Point(6, 206);
			chkDir0.Name = "chkDir0";
			chkDir0.Size = new global::System.Drawing.Size(38, 17);
			chkDir0.TabIndex = 7;
			chkDir0.Text = "b0";
			chkDir0.UseVisualStyleBackColor = true;
			chkDir1.AutoSize = true;
			chkDir1.Location = new global::System.Drawing.Point(6, 183);
			chkDir1.Name = "chkDir1";
			chkDir1.Size = new global::System.Drawing.Size(38, 17);
			chkDir1.TabIndex = 6;
			chkDir1.Text = "b1";
			chkDir1.UseVisualStyleBackColor = true;
			chkDir2.AutoSize = true;
			chkDir2.Location = new global::System.Drawing.Point(6, 160);
			chkDir2.Name = "chkDir2";
			chkDir2.Size = new global::System.Drawing.Size(38, 17);
			chkDir2.TabIndex = 5;
			chkDir2.Text = "b2";
			chkDir2.UseVisualStyleBackColor = true;
			chkDir3.AutoSize = true;
			chkDir3.Location = new global::System.Drawing.Point(6, 137);
			chkDir3.Name = "chkDir3";
			chkDir3.Size = new global::System.Drawing.Size(38, 17);
			chkDir3.TabIndex = 4;
			chkDir3.Text = "b3";
			chkDir3.UseVisualStyleBackColor = true;
			chkDir4.AutoSize = true;
			chkDir4.Location = new global::System.Drawing.Point(6, 118);
			chkDir4.Name = "chkDir4";
			chkDir4.Size = new global::System.Drawing.Size(38, 17);
			chkDir4.TabIndex = 3;
			chkDir4.Text = "b4";
			chkDir4.UseVisualStyleBackColor = true;
			chkDir5.AutoSize = true;
			chkDir5.Location = new global::System.Drawing.Point(6, 95);
			chkDir5.Name = "chkDir5";
			chkDir5.Size = new global::System.Drawing.Size(38, 17);
			chkDir5.TabIndex = 2;
			chkDir5.Text = "b5";
			chkDir5.UseVisualStyleBackColor = true;
			chkDir6.AutoSize = true;
			chkDir6.Location = new global::System.Drawing.Point(6, 69);
			chkDir6.Name = "chkDir6";
			chkDir6.Size = new global::System.Drawing.Size(38, 17);
			chkDir6.TabIndex = 1;
			chkDir6.Text = "b6";
			chkDir6.UseVisualStyleBackColor = true;
			chkDir7.AutoSize = true;
			chkDir7.Location = new global::System.Drawing.Point(6, 44);
			chkDir7.Name = "chkDir7";
			chkDir7.Size = new global::System.Drawing.Size(38, 17);
			chkDir7.TabIndex = 0;
			chkDir7.Text = "b7";
			chkDir7.UseVisualStyleBackColor = true;
			GRGpio.Controls.Add(chk0OUT);
			GRGpio.Controls.Add(chk1OUT);
			GRGpio.Controls.Add(chk2OUT);
			GRGpio.Controls.Add(chk3OUT);
			GRGpio.Controls.Add(chk4OUT);
			GRGpio.Controls.Add(chk5OUT);
			GRGpio.Controls.Add(chk6OUT);
			GRGpio.Controls.Add(chk7OUT);
			GRGpio.Location = new global::System.Drawing.Point(682, 135);
			GRGpio.Name = "GRGpio";
			GRGpio.Size = new global::System.Drawing.Size(80, 228);
			GRGpio.TabIndex = 12;
			GRGpio.TabStop = false;
			GRGpio.Text = "GPIO out set value";
			chk0OUT.AutoSize = true;
			chk0OUT.Location = new global::System.Drawing.Point(6, 206);
			chk0OUT.Name = "chk0OUT";
			chk0OUT.Size = new global::System.Drawing.Size(38, 17);
			chk0OUT.TabIndex = 16;
			chk0OUT.Text = "b0";
			chk0OUT.UseVisualStyleBackColor = true;
			chk1OUT.AutoSize = true;
			chk1OUT.Location = new global::System.Drawing.Point(6, 183);
			chk1OUT.Name = "chk1OUT";
			chk1OUT.Size = new global::System.Drawing.Size(38, 17);
			chk1OUT.TabIndex = 15;
			chk1OUT.Text = "b1";
			chk1OUT.UseVisualStyleBackColor = true;
			chk2OUT.AutoSize = true;
			chk2OUT.Location = new global::System.Drawing.Point(6, 160);
			chk2OUT.Name = "chk2OUT";
			chk2OUT.Size = new global::System.Drawing.Size(38, 17);
			chk2OUT.TabIndex = 14;
			chk2OUT.Text = "b2";
			chk2OUT.UseVisualStyleBackColor = true;
			chk3OUT.AutoSize = true;
			chk3OUT.Location = new global::System.Drawing.Point(6, 137);
			chk3OUT.Name = "chk3OUT";
			chk3OUT.Size = new global::System.Drawing.Size(38, 17);
			chk3OUT.TabIndex = 13;
			chk3OUT.Text = "b3";
			chk3OUT.UseVisualStyleBackColor = true;
			chk4OUT.AutoSize = true;
			chk4OUT.Location = new global::System.Drawing.Point(6, 118);
			chk4OUT.Name = "chk4OUT";
			chk4OUT.Size = new global::System.Drawing.Size(38, 17);
			chk4OUT.TabIndex = 12;
			chk4OUT.Text = "b4";
			chk4OUT.UseVisualStyleBackColor = true;
			chk5OUT.AutoSize = true;
			chk5OUT.Location = new global::System.Drawing.Point(6, 95);
			chk5OUT.Name = "chk5OUT";
			chk5OUT.Size = new global::System.Drawing.Size(38, 17);
			chk5OUT.TabIndex = 11;
			chk5OUT.Text = "b5";
			chk5OUT.UseVisualStyleBackColor = true;
			chk6OUT.AutoSize = true;
			chk6OUT.Location = new global::System.Drawing.Point(6, 69);
			chk6OUT.Name = "chk6OUT";
			chk6OUT.Size = new global::System.Drawing.Size(38, 17);
			chk6OUT.TabIndex = 10;
			chk6OUT.Text = "b6";
			chk6OUT.UseVisualStyleBackColor = true;
			chk7OUT.AutoSize = true;
			chk7OUT.Location = new global::System.Drawing.Point(6, 42);
			chk7OUT.Name = "chk7OUT";
			chk7OUT.Size = new global::System.Drawing.Size(38, 17);
			chk7OUT.TabIndex = 9;
			chk7OUT.Text = "b7";
			chk7OUT.UseVisualStyleBackColor = true;
			label4.AutoSize = true;
			label4.Location = new global::System.Drawing.Point(666, 119);
			label4.Name = "label4";
			label4.Size = new global::System.Drawing.Size(83, 13);
			label4.TabIndex = 13;
			label4.Text = "led b0,b1 actif 0";
			lbCar.FormattingEnabled = true;
			lbCar.Location = new global::System.Drawing.Point(6, 23);
			lbCar.Name = "lbCar";
			lbCar.Size = new global::System.Drawing.Size(152, 160);
			lbCar.TabIndex = 14;
			groupBox2.Controls.Add(rb400);
			groupBox2.Controls.Add(rb100);
			groupBox2.Controls.Add(rb25);
			groupBox2.Location = new global::System.Drawing.Point(12, 12);
			groupBox2.Name = "groupBox2";
			groupBox2.Size = new global::System.Drawing.Size(142, 94);
			groupBox2.TabIndex = 15;
			groupBox2.TabStop = false;
			groupBox2.Text = "I2C Bitrate";
			rb400.AutoSize = true;
			rb400.Location = new global::System.Drawing.Point(6, 65);
			rb400.Name = "rb400";
			rb400.Size = new global::System.Drawing.Size(64, 17);
			rb400.TabIndex = 18;
			rb400.TabStop = true;
			rb400.Text = "400 Khz";
			rb400.UseVisualStyleBackColor = true;
			rb100.AutoSize = true;
			rb100.Checked = true;
			rb100.Location = new global::System.Drawing.Point(6, 42);
			rb100.Name = "rb100";
			rb100.Size = new global::System.Drawing.Size(64, 17);
			rb100.TabIndex = 17;
			rb100.TabStop = true;
			rb100.Text = "100 Khz";
			rb100.UseVisualStyleBackColor = true;
			rb25.AutoSize = true;
			rb25.Location = new global::System.Drawing.Point(6, 19);
			rb25.Name = "rb25";
			rb25.Size = new global::System.Drawing.Size(60, 17);
			rb25.TabIndex = 16;
			rb25.TabStop = true;
			rb25.Text = "25  khz";
			rb25.UseVisualStyleBackColor = true;
			tbDir.Location = new global::System.Drawing.Point(563, 250);
			tbDir.Name = "tbDir";
			tbDir.Size = new global::System.Drawing.Size(32, 20);
			tbDir.TabIndex = 17;
			label1.AutoSize = true;
			label1.Location = new global::System.Drawing.Point(509, 257);
			label1.Name = "label1";
			label1.Size = new global::System.Drawing.Size(46, 13);
			label1.TabIndex = 18;
			label1.Text = "GPIODir";
			lbConnect.AutoSize = true;
			lbConnect.Location = new global::System.Drawing.Point(12, 365);
			lbConnect.Name = "lbConnect";
			lbConnect.Size = new global::System.Drawing.Size(78, 13);
			lbConnect.TabIndex = 19;
			lbConnect.Text = "Not connected";
			timer1.Enabled = true;
			timer1.Interval = 1000;
			timer1.Tick += new global::System.EventHandler(timer1_Tick);
			lbDevices.FormattingEnabled = true;
			lbDevices.Location = new global::System.Drawing.Point(235, 158);
			lbDevices.Name = "lbDevices";
			lbDevices.Size = new global::System.Drawing.Size(160, 160);
			lbDevices.TabIndex = 20;
			lbDevices.SelectedIndexChanged += new global::System.EventHandler(lbDevices_SelectedIndexChanged);
			groupBox3.Controls.Add(lbCar);
			groupBox3.Location = new global::System.Drawing.Point(12, 135);
			groupBox3.Name = "groupBox3";
			groupBox3.Size = new global::System.Drawing.Size(164, 200);
			groupBox3.TabIndex = 21;
			groupBox3.TabStop = false;
			groupBox3.Text = "Configuration";
			label2.AutoSize = true;
			label2.Location = new global::System.Drawing.Point(791, 371);
			label2.Name = "label2";
			label2.Size = new global::System.Drawing.Size(43, 13);
			label2.TabIndex = 22;
			label2.Text = "Input: 0";
			label5.AutoSize = true;
			label5.Location = new global::System.Drawing.Point(194, 135);
			label5.Name = "label5";
			label5.Size = new global::System.Drawing.Size(294, 13);
			label5.TabIndex = 23;
			label5.Text = "CP2112 must be connected/configured before selecting item";
			AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 13f);
			AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			BackColor = global::System.Drawing.SystemColors.ActiveBorder;
			ClientSize = new global::System.Drawing.Size(882, 397);
			Controls.Add(label5);
			Controls.Add(label2);
			Controls.Add(groupBox3);
			Controls.Add(lbDevices);
			Controls.Add(lbConnect);
			Controls.Add(label1);
			Controls.Add(tbDir);
			Controls.Add(groupBox2);
			Controls.Add(label4);
			Controls.Add(GRGpio);
			Controls.Add(groupBox1);
			Controls.Add(tbGpioOut);
			Controls.Add(label3);
			Controls.Add(lbGpioIn);
			Controls.Add(tbGpioIn);
			Controls.Add(button1);
			Name = "Form1";
			Text = "CP2112 Software       Mail: contact@sample-lab.example       http://sample-lab.example                                                                V1.0";
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			GRGpio.ResumeLayout(false);
			GRGpio.PerformLayout();
			groupBox2.ResumeLayout(false);
			groupBox2.PerformLayout();
			groupBox3.ResumeLayout(false);
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// Any nonzero library status becomes -1, otherwise 0. m_hidSmbus keeps its old value
		/// either way.
		/// </summary>
		public unsafe int SMBus_Close(void* device)
		{
			if (Module1.HidSmbus_Close(device) != 0)
			{
				return -1;
			}
			return 0;
		}

		/// <summary>
		/// Every second: shows whether a CP2112 is attached and enables button1 only then. While
		/// configured, reads the GPIO latch into tbGpioIn.
		/// </summary>
		private unsafe void timer1_Tick(object sender, EventArgs e)
		{
			uint numDevices = 0;
			Module1.HidSmbus_GetNumDevices(&numDevices, Module1.VID, Module1.PID);
			bool attached = numDevices > 0;
			// The button and label change only when presence changes, so an error text written by
			// button1_Click stays until the device is unplugged or plugged in.
			if (attached != this.button1.Enabled)
			{
				this.button1.Enabled = attached;
				this.lbConnect.Text = attached ? "Connected" : "Not connected";
			}
			// Unplugging while a handle is open closes it and clears both flags, so the next click
			// opens the device again.
			if (!attached && this.Connected)
			{
				this.SMBus_Close(Form1.m_hidSmbus);
				this.Connected = false;
				this.Configured = false;
				this.lbDevices.Enabled = false;
			}
			byte latch;
			// If the read fails, the previous text stays. A latch of 10 shows as "0A".
			if (this.Configured && Module1.HidSmbus_ReadLatch(Form1.m_hidSmbus, &latch) == 0)
			{
				this.tbGpioIn.Text = latch.ToString("X2");
			}
		}

		/// <summary>
		/// Opens device 0 once, then applies the bit rate, the GPIO direction and outputs, and
		/// shows what was set. A failing call is shown in lbConnect and leaves Configured false.
		/// </summary>
		private unsafe void button1_Click(object sender, EventArgs e)
		{
			// Cleared first so that a failure part-way through leaves the panels locked.
			this.Configured = false;
			int status = 0;
			// The device is opened only once. Later clicks reuse the handle and just apply the
			// settings again. A failed open leaves status nonzero, so every later step is skipped.
			if (!this.Connected)
			{
				void* device = null;
				status = Module1.HidSmbus_Open(&device, 0, Module1.VID, Module1.PID);
				Form1.m_hidSmbus = device;
				this.Connected = status == 0;
			}
			// rb25 gives 25000, rb400 gives 400000, and anything else gives the default 100000.
			uint bitRate = this.rb25.Checked ? 25000u : (this.rb400.Checked ? 400000u : 100000u);
			// chkDir0 maps to bit 0 and chkDir7 to bit 7, so checking only those two gives 0x81.
			byte direction = Form1.BitsOf(this.chkDir0, this.chkDir1, this.chkDir2, this.chkDir3, this.chkDir4, this.chkDir5, this.chkDir6, this.chkDir7);
			byte outputs = Form1.BitsOf(this.chk0OUT, this.chk1OUT, this.chk2OUT, this.chk3OUT, this.chk4OUT, this.chk5OUT, this.chk6OUT, this.chk7OUT);
			byte latch = 0, partNumber = 0, version = 0;
			if (status == 0)
			{
				// Each step runs only while all earlier ones returned 0, so the status shown is
				// that of the first call that failed. This step sets the bit rate, address byte
				// 0x02, no auto read respond, and 1000 for both the write and read timeouts.
				status = Module1.HidSmbus_SetSmbusConfig(Form1.m_hidSmbus, bitRate, 0x02, 0, 1000, 1000, 0, 0);
			}
			if (status == 0)
			{
				// Outputs are push-pull: the mode byte is the direction byte.
				status = Module1.HidSmbus_SetGpioConfig(Form1.m_hidSmbus, direction, direction, 0, 0);
			}
			if (status == 0)
			{
				// Mask 0xFF makes the write cover all eight latch bits.
				status = Module1.HidSmbus_WriteLatch(Form1.m_hidSmbus, outputs, 0xFF);
			}
			if (status == 0)
			{
				// Reads the latch back so tbGpioIn shows the device state after the write.
				status = Module1.HidSmbus_ReadLatch(Form1.m_hidSmbus, &latch);
			}
			if (status == 0)
			{
				status = Module1.HidSmbus_GetPartNumber(Form1.m_hidSmbus, &partNumber, &version);
			}
			if (status != 0)
			{
				// A status of 3 is shown as "0x03".
				this.lbConnect.Text = "CP2112 error, status 0x" + status.ToString("X2");
				return;
			}
			this.tbDir.Text = direction.ToString("X2");
			this.tbGpioOut.Text = outputs.ToString("X2");
			this.tbGpioIn.Text = latch.ToString("X2");
			this.lbCar.Items.Clear();
			this.lbCar.Items.Add("Part number: " + partNumber.ToString("X2"));
			this.lbCar.Items.Add("Version: " + version.ToString("X2"));
			this.lbCar.Items.Add("Bit rate: " + bitRate);
			this.lbCar.Items.Add("GPIO direction: " + direction.ToString("X2"));
			this.lbCar.Items.Add("GPIO outputs: " + outputs.ToString("X2"));
			this.lbConnect.Text = "Connected";
			// Set only after every call and every display update has completed.
			this.Configured = true;
			this.lbDevices.Enabled = true;
		}

		/// <summary>
		/// Bit n of the result is set when box n is checked.
		/// </summary>
		private static byte BitsOf(params CheckBox[] boxes)
		{
			// A byte holds eight boxes, and the cast drops any bits above bit 7.
			int bits = 0;
			for (int n = 0; n < boxes.Length; n++)
			{
				bits |= boxes[n].Checked ? 1 << n : 0;
			}
			return (byte)bits;
		}

		public void WriteLbdevices()
		{
			this.lbDevices.Items.Add("BQ20Z655");
			this.lbDevices.Items.Add("PCF8574");
			this.lbDevices.Items.Add("RecNecI2c");
			this.lbDevices.Items.Add("24CXX");
			this.lbDevices.Items.Add("ScanBusRead");
			this.lbDevices.Items.Add("ADS1115");
		}

		/// <summary>
		/// Each entry refuses to open while Configured is false. Hide followed by ShowDialog blocks
		/// here until the panel closes, and each panel receives this form as its argument.
		/// </summary>
		private void lbDevices_SelectedIndexChanged(object sender, EventArgs e)
		{
			string text = this.lbDevices.Text;
			if (text == "BQ20Z655")
			{
				if (!this.Configured)
				{
					MessageBox.Show("CP2112 not configured");
					return;
				}
				base.Hide();
				new BQ20Z655Form(this).ShowDialog();
			}
			if (text == "PCF8574")
			{
				if (!this.Configured)
				{
					MessageBox.Show("CP2112 not configured");
					return;
				}
				base.Hide();
				new Pcf8574Form(this).ShowDialog();
			}
			if (text == "RecNecI2c")
			{
				if (!this.Configured)
				{
					MessageBox.Show("CP2112 not configured");
					return;
				}
				base.Hide();
				new RecNecI2cForm(this).ShowDialog();
			}
			if (text == "24CXX")
			{
				if (!this.Configured)
				{
					MessageBox.Show("CP2112 not configured");
					return;
				}
				base.Hide();
				new Mem24CXXForm(this).ShowDialog();
			}
			if (text == "ScanBusRead")
			{
				if (!this.Configured)
				{
					MessageBox.Show("CP2112 not configured");
					return;
				}
				base.Hide();
				new ScanI2cReadForm(this).ShowDialog();
			}
			if (text == "ADS1115")
			{
				if (!this.Configured)
				{
					MessageBox.Show("CP2112 not configured");
					return;
				}
				base.Hide();
				new Ads1115Form(this).ShowDialog();
			}
		}

		private global::System.Windows.Forms.Button button1;

		/// <summary>
		/// Native handle written by button1_Click, closed by timer1_Tick and used by the Module1
		/// helpers. It is null until the first open.
		/// </summary>
		public static unsafe void* m_hidSmbus;

		private global::System.Windows.Forms.TextBox tbGpioIn;

		private global::System.Windows.Forms.Label lbGpioIn;

		private global::System.Windows.Forms.Label label3;

		private global::System.Windows.Forms.TextBox tbGpioOut;

		private global::System.Windows.Forms.GroupBox groupBox1;

		private global::System.Windows.Forms.GroupBox GRGpio;

		/// <summary>
		/// True from a successful open until the device is seen as removed.
		/// </summary>
		public bool Connected;

		/// <summary>
		/// True only when the last button1 click completed every configuration step.
		/// </summary>
		public bool Configured;

		private global::System.Windows.Forms.CheckBox chk7OUT;

		private global::System.Windows.Forms.CheckBox chk0OUT;

		private global::System.Windows.Forms.CheckBox chk1OUT;

		private global::System.Windows.Forms.CheckBox chk2OUT;

		private global::System.Windows.Forms.CheckBox chk3OUT;

		private global::System.Windows.Forms.CheckBox chk4OUT;

		private global::System.Windows.Forms.CheckBox chk5OUT;

		private global::System.Windows.Forms.CheckBox chk6OUT;

		private global::System.Windows.Forms.CheckBox chkDir0;

		private global::System.Windows.Forms.CheckBox chkDir1;

		private global::System.Windows.Forms.CheckBox chkDir2;

		private global::System.Windows.Forms.CheckBox chkDir3;

		private global::System.Windows.Forms.CheckBox chkDir4;

		private global::System.Windows.Forms.CheckBox chkDir5;

		private global::System.Windows.Forms.CheckBox chkDir6;

		private global::System.Windows.Forms.CheckBox chkDir7;

		private global::System.Windows.Forms.Label label4;

		private global::System.Windows.Forms.ListBox lbCar;

		private global::System.Windows.Forms.GroupBox groupBox2;

		private global::System.Windows.Forms.RadioButton rb400;

		private global::System.Windows.Forms.RadioButton rb100;

		private global::System.Windows.Forms.RadioButton rb25;

		private global::System.Windows.Forms.TextBox tbDir;

		private global::System.Windows.Forms.Label label1;

		private global::System.Windows.Forms.Label lbConnect;

		private global::System.Windows.Forms.Timer timer1;

		private global::System.Windows.Forms.ListBox lbDevices;

		private global::System.Windows.Forms.GroupBox groupBox3;

		private global::System.Windows.Forms.Label label2;

		private global::System.Windows.Forms.Label label5;

		private global::System.ComponentModel.IContainer components;
	}
}
