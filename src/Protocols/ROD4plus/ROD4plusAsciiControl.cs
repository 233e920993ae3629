/*
 * User control that lets the user pick polar or cartesian coordinates for the ROD4plus ASCII
 * protocol. Initialize binds it to a configuration whose protocol must be the ASCII one and shows
 * that protocol's current choice. Each change of the radio group is then written to the
 * configuration, and on a connected device with the coordinates bug the segments are sent again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

using BriviNex.Config;

namespace BriviNex.Protocols.ROD4plus
{
	/// <summary>
	/// Summary description for ROD4plusAsciiControl.
	/// </summary>
	public class ROD4plusAsciiControl : DevExpress.XtraEditors.XtraUserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private BriviNex.Config.Configuration configuration;
		private DevExpress.XtraEditors.GroupControl groupControlAsciiRemote;
		private DevExpress.XtraEditors.RadioGroup radioGroupCoordinateType;
		private DevExpress.XtraEditors.LabelControl labelControlStart;

		public ROD4plusAsciiControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            // Replaces the designer captions with localized text; index 0 is the item with value
            // 1, index 1 the one with value 2.
            radioGroupCoordinateType.Properties.Items[0].Description = UIMessages.LabelPolar;
            radioGroupCoordinateType.Properties.Items[1].Description = UIMessages.LabelCartesian;

		}
	    
		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion
		
		public void Initialize( Configuration configuration )
		{
			this.configuration = configuration;
			ROD4plusAsciiProtocol protocol = configuration.Protocol as ROD4plusAsciiProtocol;
			if( protocol == null )
				throw new ArgumentException("Configuration.Protocol is not an instance of ROD4plusAsciiProtocol");
			
			// Setting the value raises EditValueChanged, which writes it back to the
			// configuration, so it is only set when it differs.
			if( this.CoordinateType != protocol.CoordinateType )
				this.CoordinateType = protocol.CoordinateType;
		}
		
		private CoordinateType CoordinateType
		{
			get
			{
				// A fresh group has no item chosen yet, so no coordinate type.
				if (this.radioGroupCoordinateType.EditValue == null)
					return CoordinateType.None;
				// The items hold boxed ints 1 and 2, which unbox directly to the enum.
				return (CoordinateType)this.radioGroupCoordinateType.EditValue;
			}
			set
			{
				this.radioGroupCoordinateType.EditValue = (int)value;
			}
		}

		private void radioGroupCoordinateType_EditValueChanged(object sender, System.EventArgs e)
		{
			try
			{
				configuration.SetAsciiCoordinateType( this.CoordinateType );
				// Segments are resent only while the port is open and the device capabilities
				// report the bug.
				if(configuration.ConfigurationPort.IsOpen && configuration.DeviceCapabilities.HasSetCoordinatesBug)
				{
					configuration.SetSegments();
				}
			}
			catch( Exception exception )
			{
				// Errors are shown to the user instead of escaping the event handler.
				MessageBox.Show( this, exception.Message, UIMessages.MsgError, MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ROD4plusAsciiControl));
			this.groupControlAsciiRemote = new DevExpress.XtraEditors.GroupControl();
			this.labelControlStart = new DevExpress.XtraEditors.LabelControl();
			this.radioGroupCoordinateType = new DevExpress.XtraEditors.RadioGroup();
			((System.ComponentModel.ISupportInitialize)(this.groupControlAsciiRemote)).BeginInit();
			this.groupControlAsciiRemote.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.radioGroupCoordinateType.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// groupControlAsciiRemote
			// 
			this.groupControlAsciiRemote.Controls.Add(this.labelControlStart);
			this.groupControlAsciiRemote.Controls.Add(this.radioGroupCoordinateType);
			resources.ApplyResources(this.groupControlAsciiRemote, "groupControlAsciiRemote");
			this.groupControlAsciiRemote.Name = "groupControlAsciiRemote";
			// 
			// labelControlStart
			// 
			resources.ApplyResources(this.labelControlStart, "labelControlStart");
			this.labelControlStart.Name = "labelControlStart";
			// 
			// radioGroupCoordinateType
			// 
			resources.ApplyResources(this.radioGroupCoordinateType, "radioGroupCoordinateType");
			this.radioGroupCoordinateType.Name = "radioGroupCoordinateType";
			this.radioGroupCoordinateType.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.radioGroupCoordinateType.Properties.Appearance.Options.UseBackColor = true;
			this.radioGroupCoordinateType.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.radioGroupCoordinateType.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((object)(1)), "polar"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((object)(2)), "kartesisch")});
			this.radioGroupCoordinateType.Properties.LookAndFeel.SkinName = "iMaginary";
			this.radioGroupCoordinateType.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
			this.radioGroupCoordinateType.EditValueChanged += new System.EventHandler(this.radioGroupCoordinateType_EditValueChanged);
			// 
			// ROD4plusAsciiControl
			// 
			this.Controls.Add(this.groupControlAsciiRemote);
			this.Name = "ROD4plusAsciiControl";
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(this.groupControlAsciiRemote)).EndInit();
			this.groupControlAsciiRemote.ResumeLayout(false);
			this.groupControlAsciiRemote.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.radioGroupCoordinateType.Properties)).EndInit();
			this.ResumeLayout(false);

		}
	}
}
