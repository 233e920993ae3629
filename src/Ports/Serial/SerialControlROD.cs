/*
 * A DevExpress control that shows a serial port's baud rate in a combo box of
 * SerialConstants.RODplusBaudrates. Initialize stores the port, sets Y3 mode and then selects the
 * port's current rate. In Y3 mode the box is disabled and preset to SerialConstants.Y3Baudrate,
 * and selection changes raise BaudrateChanged only outside Y3 mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BriviNex;

namespace BriviNex.Ports.Serial {
	public class SerialControlROD : DevExpress.XtraEditors.XtraUserControl {
		public delegate bool BaudrateChangedEventHandler(int baudrate);
		public event BaudrateChangedEventHandler BaudrateChanged;

		private ISerialPort port;
		private bool isY3;

		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.GroupControl groupControl;
		private DevExpress.XtraEditors.ComboBoxEdit cbBaudrates;
		private DevExpress.XtraEditors.LabelControl labelBaudrate;

		public SerialControlROD() {
			InitializeComponent();
			groupControl.Text = UIMessages.LabelSerialY4;
			cbBaudrates.Properties.Items.AddRange(SerialConstants.RODplusBaudrates);
		}

		public void Initialize(ISerialPort port, bool isPortY3) {
			this.port = port;
			this.IsY3 = isPortY3;
			this.Baudrate = port.SerialPort.BaudRate;
		}

		public bool IsY3 {
			get {
				return isY3;
			}

			set {
				// Stored before the selection changes, so the SelectedValueChanged it triggers
				// does not raise BaudrateChanged in Y3 mode.
				isY3 = value;
				if (value) {
					cbBaudrates.SelectedItem = SerialConstants.Y3Baudrate.ToString();
					groupControl.Text = UIMessages.LabelSerialY3;
				} else {
					groupControl.Text = UIMessages.LabelSerialY4;
				}
				cbBaudrates.Enabled = !value;
			}
		}

		private int Baudrate {
			get {
				// Yields 0 when nothing is selected or the item is not an integer.
				if (cbBaudrates.SelectedItem != null) {
					try {
						return int.Parse(cbBaudrates.SelectedItem.ToString());
					} catch (FormatException) {}
				}
				return 0;
			}
			set {
				string item = value.ToString();
				if (cbBaudrates.Properties.Items.Contains(item)) {
					cbBaudrates.SelectedItem = item;
				} else {
					cbBaudrates.SelectedIndex = -1;
				}
			}
		}

		private void cbBaudrates_SelectedValueChanged(object sender, EventArgs e) {
			if (BaudrateChanged != null && !IsY3) {
				BaudrateChanged(this.Baudrate);
			}
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SerialControlROD));
			this.groupControl = new DevExpress.XtraEditors.GroupControl();
			this.cbBaudrates = new DevExpress.XtraEditors.ComboBoxEdit();
			this.labelBaudrate = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this.groupControl)).BeginInit();
			this.groupControl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cbBaudrates.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// groupControl
			// 
			this.groupControl.Controls.Add(this.cbBaudrates);
			this.groupControl.Controls.Add(this.labelBaudrate);
			resources.ApplyResources(this.groupControl, "groupControl");
			this.groupControl.Name = "groupControl";
			// 
			// cbBaudrates
			// 
			resources.ApplyResources(this.cbBaudrates, "cbBaudrates");
			this.cbBaudrates.Name = "cbBaudrates";
			this.cbBaudrates.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this.cbBaudrates.Properties.Appearance.Options.UseTextOptions = true;
			this.cbBaudrates.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.cbBaudrates.Properties.AppearanceDropDown.Options.UseTextOptions = true;
			this.cbBaudrates.Properties.AppearanceDropDown.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.cbBaudrates.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbBaudrates.Properties.Buttons"))))});
			this.cbBaudrates.Properties.LookAndFeel.SkinName = "iMaginary";
			this.cbBaudrates.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
			this.cbBaudrates.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.cbBaudrates.SelectedValueChanged += new System.EventHandler(this.cbBaudrates_SelectedValueChanged);
			// 
			// labelBaudrate
			// 
			resources.ApplyResources(this.labelBaudrate, "labelBaudrate");
			this.labelBaudrate.Name = "labelBaudrate";
			// 
			// SerialControlROD
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupControl);
			this.Name = "SerialControlROD";
			((System.ComponentModel.ISupportInitialize)(this.groupControl)).EndInit();
			this.groupControl.ResumeLayout(false);
			this.groupControl.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.cbBaudrates.Properties)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
