/*
 * Shows and edits an IP address and subnet mask for a Configuration, then writes them back to the
 * device or tests them. Initialize must run before either button is used: it loads both fields
 * from the Configuration, keeps the reference and subscribes to ConfigurationChanged, and Dispose
 * removes that subscription again. The Validating handlers reject text that does not parse or
 * names a forbidden address, and the Validated handlers rewrite accepted text into canonical form.
 * The Accept button checks reachability, asks for confirmation if needed, calls SetIPConfiguration
 * and reverts the fields on refusal or failure. The check button runs a TCP test dialog, can store
 * the tested address and, on channel Y2, reads the MAC address.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

using BriviNex.Config;

using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraTab;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Repository;
using DevExpress.XtraGrid.Registrator;

namespace BriviNex.Ports.Ethernet
{
	public class EthernetControl : DevExpress.XtraEditors.XtraUserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.TextEdit textEditIP;
		private DevExpress.XtraEditors.TextEdit textEditSubnet;
		private DevExpress.XtraEditors.LabelControl labelIP;
		private DevExpress.XtraEditors.LabelControl labelSubnet;
		private DevExpress.XtraEditors.GroupControl groupControlEthernet;
		private SimpleButton checkIPButton;
		private SimpleButton acceptButton;

		/// <summary>
		/// Null until Initialize runs; both button handlers dereference it without a check.
		/// </summary>
		private Configuration configuration;
		#region "Page Disposing"
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Removing the handler stops the Configuration from keeping this disposed control
			// alive and from calling back into it.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				if(configuration != null)
				{
					configuration.ConfigurationChanged -=
						new Configuration.ConfigurationChangedEventHandler(configuration_ConfigurationChanged);
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region "Component Designer generated code"
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EthernetControl));
			this.textEditIP = new DevExpress.XtraEditors.TextEdit();
			this.textEditSubnet = new DevExpress.XtraEditors.TextEdit();
			this.labelIP = new DevExpress.XtraEditors.LabelControl();
			this.labelSubnet = new DevExpress.XtraEditors.LabelControl();
			this.groupControlEthernet = new DevExpress.XtraEditors.GroupControl();
			this.acceptButton = new DevExpress.XtraEditors.SimpleButton();
			this.checkIPButton = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.textEditIP.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditSubnet.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControlEthernet)).BeginInit();
			this.groupControlEthernet.SuspendLayout();
			this.SuspendLayout();
			// 
			// textEditIP
			// 
			resources.ApplyResources(this.textEditIP, "textEditIP");
			this.textEditIP.BackgroundImage = null;
			this.textEditIP.Name = "textEditIP";
			this.textEditIP.Properties.AccessibleDescription = null;
			this.textEditIP.Properties.AccessibleName = null;
			this.textEditIP.Properties.AutoHeight = ((bool)(resources.GetObject("textEditIP.Properties.AutoHeight")));
			this.textEditIP.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("textEditIP.Properties.Mask.AutoComplete")));
			this.textEditIP.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("textEditIP.Properties.Mask.BeepOnError")));
			this.textEditIP.Properties.Mask.EditMask = resources.GetString("textEditIP.Properties.Mask.EditMask");
			this.textEditIP.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("textEditIP.Properties.Mask.IgnoreMaskBlank")));
			this.textEditIP.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("textEditIP.Properties.Mask.MaskType")));
			this.textEditIP.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("textEditIP.Properties.Mask.PlaceHolder")));
			this.textEditIP.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("textEditIP.Properties.Mask.SaveLiteral")));
			this.textEditIP.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("textEditIP.Properties.Mask.ShowPlaceHolders")));
			this.textEditIP.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("textEditIP.Properties.Mask.UseMaskAsDisplayFormat")));
			this.textEditIP.InvalidValue += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(this.textEditAddress_InvalidValue);
			this.textEditIP.Validating += new System.ComponentModel.CancelEventHandler(this.textEditAddress_Validating);
			this.textEditIP.Validated += new System.EventHandler(this.textEditAddress_Validated);
			// 
			// textEditSubnet
			// 
			resources.ApplyResources(this.textEditSubnet, "textEditSubnet");
			this.textEditSubnet.BackgroundImage = null;
			this.textEditSubnet.Name = "textEditSubnet";
			this.textEditSubnet.Properties.AccessibleDescription = null;
			this.textEditSubnet.Properties.AccessibleName = null;
			this.textEditSubnet.Properties.AutoHeight = ((bool)(resources.GetObject("textEditSubnet.Properties.AutoHeight")));
			this.textEditSubnet.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("textEditSubnet.Properties.Mask.AutoComplete")));
			this.textEditSubnet.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("textEditSubnet.Properties.Mask.BeepOnError")));
			this.textEditSubnet.Properties.Mask.EditMask = resources.GetString("textEditSubnet.Properties.Mask.EditMask");
			this.textEditSubnet.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("textEditSubnet.Properties.Mask.IgnoreMaskBlank")));
			this.textEditSubnet.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("textEditSubnet.Properties.Mask.MaskType")));
			this.textEditSubnet.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("textEditSubnet.Properties.Mask.PlaceHolder")));
			this.textEditSubnet.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("textEditSubnet.Properties.Mask.SaveLiteral")));
			this.textEditSubnet.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("textEditSubnet.Properties.Mask.ShowPlaceHolders")));
			this.textEditSubnet.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("textEditSubnet.Properties.Mask.UseMaskAsDisplayFormat")));
			this.textEditSubnet.InvalidValue += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(this.textEditSubnetMask_InvalidValue);
			this.textEditSubnet.Validating += new System.ComponentModel.CancelEventHandler(this.textEditSubnetMask_Validating);
			this.textEditSubnet.Validated += new System.EventHandler(this.textEditSubnetMask_Validated);
			// 
			// labelIP
			// 
			this.labelIP.AccessibleDescription = null;
			this.labelIP.AccessibleName = null;
			resources.ApplyResources(this.labelIP, "labelIP");
			this.labelIP.Name = "labelIP";
			// 
			// labelSubnet
			// 
			this.labelSubnet.AccessibleDescription = null;
			this.labelSubnet.AccessibleName = null;
			resources.ApplyResources(this.labelSubnet, "labelSubnet");
			this.labelSubnet.Name = "labelSubnet";
			// 
			// groupControlEthernet
			// 
			this.groupControlEthernet.AccessibleDescription = null;
			this.groupControlEthernet.AccessibleName = null;
			resources.ApplyResources(this.groupControlEthernet, "groupControlEthernet");
			this.groupControlEthernet.BackgroundImage = null;
			this.groupControlEthernet.Controls.Add(this.acceptButton);
			this.groupControlEthernet.Controls.Add(this.checkIPButton);
			this.groupControlEthernet.Controls.Add(this.textEditIP);
			this.groupControlEthernet.Controls.Add(this.labelSubnet);
			this.groupControlEthernet.Controls.Add(this.labelIP);
			this.groupControlEthernet.Controls.Add(this.textEditSubnet);
			this.groupControlEthernet.Name = "groupControlEthernet";
			// 
			// acceptButton
			// 
			this.acceptButton.AccessibleDescription = null;
			this.acceptButton.AccessibleName = null;
			resources.ApplyResources(this.acceptButton, "acceptButton");
			this.acceptButton.BackgroundImage = null;
			this.acceptButton.Name = "acceptButton";
			this.acceptButton.Click += new System.EventHandler(this.acceptButton_Click);
			// 
			// checkIPButton
			// 
			this.checkIPButton.AccessibleDescription = null;
			this.checkIPButton.AccessibleName = null;
			resources.ApplyResources(this.checkIPButton, "checkIPButton");
			this.checkIPButton.BackgroundImage = null;
			this.checkIPButton.Name = "checkIPButton";
			this.checkIPButton.Click += new System.EventHandler(this.checkIPButton_Click);
			// 
			// EthernetControl
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			this.Controls.Add(this.groupControlEthernet);
			LookAndFeel.SkinName = "iMaginary";
			LookAndFeel.UseDefaultLookAndFeel = false;
			this.Name = "EthernetControl";
			((System.ComponentModel.ISupportInitialize)(this.textEditIP.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditSubnet.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControlEthernet)).EndInit();
			this.groupControlEthernet.ResumeLayout(false);
			this.groupControlEthernet.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		public EthernetControl() : base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// This is set after InitializeComponent, so it replaces whatever caption the resources
			// applied to the group.
			groupControlEthernet.Text = UIMessages.LabelEthernet;
		}

		public void Initialize(Configuration configuration)
		{
			// Detaching from the previous Configuration keeps a repeated Initialize from leaving a
			// handler on the old object or subscribing twice to the same one.
			if (this.configuration != null)
			{
				this.configuration.ConfigurationChanged -= 
					new Configuration.ConfigurationChangedEventHandler(configuration_ConfigurationChanged);
			}
			this.configuration = configuration;

			this.textEditIP.Text     = configuration.RODplusIPAddress;
			this.textEditSubnet.Text = configuration.SubnetMask;

			// You should not be able to change the sensor address from the
			// Y2 channel, because this will make the control lose its connection.
			// Therefore, disable the 'Accept' button. The IP shall in this case
			// only be changable from the Y4 channel interface.
			acceptButton.Enabled = (configuration.ConfigurationChannel != YChannel.Y2);
			this.configuration.ConfigurationChanged += 
				new Configuration.ConfigurationChangedEventHandler(configuration_ConfigurationChanged);
		}

		public IPAddress IPAddress
		{
			// The editor value is parsed on every read, so callers get whatever the editor holds
			// at that moment; text that does not parse throws FormatException.
			get{ return IPAddress.Parse(textEditIP.EditValue.ToString()); }
			// The setter stores the canonical text of the address, not the caller's original
			// spelling.
			set{ textEditIP.EditValue = value.ToString(); }
		}

		public IPAddress SubnetMask
		{
			get{ return IPAddress.Parse(textEditSubnet.EditValue.ToString()); }
			set{ textEditSubnet.EditValue = value.ToString(); }
		}

		private void configuration_ConfigurationChanged(Configuration.ConfigurationProperty property, 
			object oldPropertyValue, 
			object newPropertyValue)
		{
			// You should not be able to change the sensor address from the
			// Y2 channel, because this will make the control lose its connection.
			// Therefore, disable the 'Accept' button. The IP shall in this case
			// only be changable from the Y4 channel interface.
			if (property == Configuration.ConfigurationProperty.ConfigurationChannel)
			{
				// Only a move into or out of Y2 changes the button, so a switch between two other
				// channels keeps the current state; Equals on the boxed values is false for null
				// or non-YChannel objects.
				if (YChannel.Y2.Equals(oldPropertyValue) && !YChannel.Y2.Equals(newPropertyValue))
				{
					acceptButton.Enabled = true;
				}
				else if (!YChannel.Y2.Equals(oldPropertyValue) && YChannel.Y2.Equals(newPropertyValue))
				{
					acceptButton.Enabled = false;
				}
			}
		}

		private void textEditAddress_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancelling keeps focus in the editor, and WinForms raises Validated only when
			// Validating was not cancelled.
			e.Cancel = false;

			IPAddress address;
			try
			{
				address = IPAddress.Parse(textEditIP.EditValue.ToString());

				// The comparison is between strings, so it matches only if the interface list
				// holds addresses in the same text form as IPAddress.ToString.
				foreach (NetworkInterfaceInformation info in NetworkInterfaces.GetAllNetworkInterfaces())
				{
					if (info.IpAddress.Equals(address.ToString()))
					{
						e.Cancel = true;
						return;
					}
				}

				// IP address is loopback, broadcast, all or noone
				if (IPAddress.IsLoopback(address) ||
					address.Equals(IPAddress.Broadcast) || 
					address.Equals(IPAddress.Any) || 
					address.Equals(IPAddress.None))
				{
					e.Cancel = true;
					return;
				}
			}
			catch (FormatException)
			{
				// Text the parser cannot read is rejected like any other invalid address.
				e.Cancel = true;
			}
		}

		private void textEditAddress_InvalidValue(object sender, DevExpress.XtraEditors.Controls.InvalidValueExceptionEventArgs e)
		{
			// DisplayError shows ErrorText to the user instead of raising the exception.
			e.ExceptionMode = DevExpress.XtraEditors.Controls.ExceptionMode.DisplayError;
			e.ErrorText = UIMessages.MsgInvalidIPAddress;
		}

		private void textEditAddress_Validated(object sender, System.EventArgs e)
		{
			// The text already parsed in Validating, so this parse cannot fail, and writing
			// ToString back leaves the editor holding the canonical form.
			IPAddress address = IPAddress.Parse(textEditIP.EditValue.ToString());
			textEditIP.EditValue = address.ToString();
		}

		private void textEditSubnetMask_InvalidValue(object sender, DevExpress.XtraEditors.Controls.InvalidValueExceptionEventArgs e)
		{
			e.ExceptionMode = DevExpress.XtraEditors.Controls.ExceptionMode.DisplayError;
			e.ErrorText = UIMessages.MsgInvalidSubnetMask;
		}

		/// <summary>
		/// Unlike the address check, this neither resets e.Cancel first nor rejects loopback or
		/// local addresses.
		/// </summary>
		private void textEditSubnetMask_Validating(object sender, CancelEventArgs e)
		{
			try
			{
				IPAddress subnetMask = IPAddress.Parse(textEditSubnet.EditValue.ToString());

				if (subnetMask.Equals(IPAddress.Broadcast) ||
					subnetMask.Equals(IPAddress.Any) || 
					subnetMask.Equals(IPAddress.None))
				{
					e.Cancel = true;
				}

			}
			catch (FormatException)
			{
				e.Cancel = true;
			}
		}

		private void textEditSubnetMask_Validated(object sender, System.EventArgs e)
		{
			IPAddress subnetMask = IPAddress.Parse(textEditSubnet.EditValue.ToString());
			textEditSubnet.EditValue = subnetMask.ToString();
		}

		private void acceptButton_Click(object sender, System.EventArgs e)
		{
			// An unreachable combination still goes ahead if the user answers Yes; the default
			// button is No.
			bool acceptAddress = NetworkInterfaces.IsHostReachable(IPAddress, SubnetMask);
			if (!acceptAddress)
			{
				DialogResult dialogResult = 
					MessageBox.Show(UIMessages.MsgIncompatibleNetworkSettings,
					UIMessages.MsgIncompatibleNetworkSettingsCaption,
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Warning,
					MessageBoxDefaultButton.Button2);
				acceptAddress = dialogResult == DialogResult.Yes;
			}

			// Starting at true makes the reset below depend only on acceptAddress when nothing is
			// sent.
			bool setResult = true;
			if (acceptAddress)
			{
				try
				{
					// The IPAddress and SubnetMask properties re-parse the editor text here.
					setResult = configuration.SetIPConfiguration(IPAddress.ToString(), SubnetMask.ToString());

					if (setResult)
						MessageBox.Show(UIMessages.MsgSetIPCheckIt,
						UIMessages.MsgInfo,
						MessageBoxButtons.OK,
						MessageBoxIcon.Information);
					else
						MessageBox.Show(UIMessages.MsgSetIPFailed,
						UIMessages.MsgError,
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);
				}
				catch (TimeoutException ex)
				{
					// A timeout counts as a failed set, so the fields revert below.
					setResult = false;
					MessageBox.Show(ex.Message,
						UIMessages.MsgError,
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);
				}
			}

			// If user hit "No" with incompatible IP address reset IP address and
			// subnet mask
			if (!acceptAddress || !setResult)
			{
				// The fields are restored from the values the configuration still holds, through
				// the setters, which write canonical text.
				IPAddress = IPAddress.Parse(configuration.RODplusIPAddress);
				SubnetMask = IPAddress.Parse(configuration.SubnetMask);
			}
		}

		private void checkIPButton_Click(object sender, System.EventArgs e)
		{
			// Ports are closed before the test dialog and again after it, together with the TCP
			// connector.
			configuration.ClosePorts();

			TCPTestForm tcpTestForm = new TCPTestForm();
			tcpTestForm.Initialize(IPAddress);
			tcpTestForm.ShowDialog(ParentForm);
			tcpTestForm.Dispose();

			configuration.ClosePorts();
			
			configuration.TcpConnector.Close();

			if (tcpTestForm.Result)
			{
				// Communication successful
				if (IPAddress.ToString() != configuration.RODplusIPAddress)
				{
					DialogResult result = 
						MessageBox.Show(UIMessages.MsgAcceptProofedIPSetting,
						UIMessages.MsgAcceptData,
						MessageBoxButtons.YesNo,
						MessageBoxIcon.Information,
						MessageBoxDefaultButton.Button1);
						
					if (result == DialogResult.Yes)
					{
						configuration.RODplusIPAddress = IPAddress.ToString();
					}
				}
				// After a successful test, Accept is enabled even on Y2, overriding the rule
				// applied in Initialize.
				acceptButton.Enabled = true;

				// If the connection is via Y2, we need to retrieve the MAC Address, because we don't have any Y4 communication yet.
				if(configuration.ConfigurationChannel == YChannel.Y2)
				{
					try
					{
						// GetVersion is called before GetMACAddress; any failure is swallowed and
						// the port is closed on a best-effort basis.
						configuration.ConfigurationPort.GetVersion();
						configuration.MACAddress = configuration.ConfigurationPort.GetMACAddress();
						configuration.ConfigurationPort.Close();
					}
					catch
					{
						try{configuration.ConfigurationPort.Close();}
						catch{}
					}
				}
			}
			else
			{
				// Communication failed
				acceptButton.Enabled = configuration.ConfigurationChannel != YChannel.Y2;
			}
		}
	}
}
