/*
 * Hosts the main MDI window, which ties one shared Configuration object to three child forms, a
 * terminal toolbox and a process-data panel. Messages from the static decoded-message event are
 * posted through the captured UI synchronization context to RefreshData. RefreshData sends scans
 * to the process-data list and the graph, and all other messages to the terminal. Menu and nav-bar
 * handlers open, stop and close the process-data and configuration ports through mConfiguration,
 * and re-initialize every child after the configuration is replaced. Startup order matters: the
 * constructor loads user settings and initializes the children, Load sets the ready flag and
 * subscribes to decoded messages, and closing writes the settings back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using BriviNex.Protocols;
using BriviNex.Scanning;
using BriviNex.Config;
using BriviNex.Ports;
using BriviNex.Ports.Ethernet;
using BriviNex.Ports.Serial;
using BriviNex.Messages;
using BriviNex.Protocols.ROD4plus;
using DevExpress.XtraTabbedMdi;
using DevExpress.XtraEditors;
using DevExpress.Skins;
using NationalInstruments.UI.WindowsForms;
using NationalInstruments.UI;
using BriviNex.Recording;

namespace BriviNex
{
	/// <summary>
	/// Main form of the application
	/// </summary>
	public class FormMain : DevExpress.XtraEditors.XtraForm
	{
		#region Fields

		/// <summary>
		/// Stays false until FormMain_Load runs, so the MDI activations fired while the constructor
		/// shows the child forms are ignored by FormMain_MdiChildActivate; Initialize sets it back
		/// to false.
		/// </summary>
		private bool finishedInitialization;
		/// <summary>
		/// Captured in the constructor after InitializeComponent, because WinForms installs its
		/// synchronization context only once the first control exists on the thread; while it is
		/// null, decoded messages are dropped.
		/// </summary>
		private SynchronizationContext uiContext;
		/// <summary>
		/// Wraps RefreshData so one delegate is reused for every posted message instead of
		/// allocating one per message.
		/// </summary>
		private SendOrPostCallback refreshCallback;
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraBars.BarAndDockingController barAndDockingController1;
		private DevExpress.XtraBars.Docking.DockManager dockManager1;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.Bar barMainMenu;
		private DevExpress.XtraBars.BarSubItem barSubItem1;
		private DevExpress.XtraBars.BarButtonItem barButtonNew;
		private DevExpress.XtraBars.BarButtonItem barButtonOpen;
		private DevExpress.XtraBars.BarButtonItem barButtonItemLoadFromRod4plus;
		private DevExpress.XtraBars.BarButtonItem barButtonItemSaveFile;
		private DevExpress.XtraBars.BarButtonItem barButtonSaveAs;
		private DevExpress.XtraBars.BarButtonItem barButtonItemSaveRod4;
		private DevExpress.XtraBars.BarButtonItem barButtonExit;
		private System.Windows.Forms.ImageList imageList1;
		private DevExpress.XtraBars.BarSubItem D;
		private DevExpress.XtraBars.BarButtonItem barButtonItemGerman;
		private DevExpress.XtraBars.BarButtonItem barButtonItemEnglish;
		private DevExpress.XtraTabbedMdi.XtraTabbedMdiManager xtraTabbedMdiManager1;
		private DevExpress.XtraBars.BarButtonItem barButtonItemItalian;
		private DevExpress.XtraBars.BarButtonItem barButtonItemFrench;
		private DevExpress.XtraBars.BarSubItem barSubItemHelp;
		private DevExpress.XtraBars.BarButtonItem barButtonTechnicalDescription;
		private DevExpress.XtraBars.BarButtonItem barButtonSoftwareDescription;
		private DevExpress.XtraBars.BarButtonItem barButtonItemAbout;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private DevExpress.XtraNavBar.NavBarGroup navBarGroup1;
		private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage1;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup1;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox2;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
		private DevExpress.XtraBars.BarToolbarsListItem barToolbarsListItem1;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private DevExpress.XtraBars.Docking.DockPanel dockPanelProzessDaten;
		private DevExpress.XtraBars.Docking.ControlContainer dockPanel1_Container;
		private DevExpress.XtraBars.Docking.DockPanel dockpanelToolbox;
		private DevExpress.XtraBars.Docking.ControlContainer dockPanel2_Container;
		private DevExpress.XtraBars.BarButtonItem barButtonItem20;
		private DevExpress.XtraNavBar.NavBarControl navBarControl1;
		private DevExpress.XtraNavBar.NavBarGroup navBarGroup2;
		private DevExpress.XtraNavBar.NavBarItem navBarItemMplus;
		private DevExpress.XtraNavBar.NavBarItem navBarItemMminus;
		private DevExpress.XtraNavBar.NavBarItem navBarItemM;
		private DevExpress.XtraNavBar.NavBarItem navBarItem6;
		private DevExpress.XtraNavBar.NavBarGroupControlContainer navBarGroupControlContainer1;
		private DevExpress.XtraNavBar.NavBarGroup navBarGroup3;
		private DevExpress.XtraNavBar.NavBarItem navBarItemVersion;
		private DevExpress.XtraNavBar.NavBarItem navBarItemReset;
		private DevExpress.XtraNavBar.NavBarGroup navBarGroupSegments;
		private DevExpress.XtraEditors.Repository.RepositoryItemTrackBar repositoryItemTrackBar2;
		private DevExpress.XtraEditors.Repository.RepositoryItemTrackBar repositoryItemTrackBar1;
		private DevExpress.XtraBars.BarEditItem barEditItemLoadFromRod4plus;
		private DevExpress.XtraBars.BarSubItem barItemSettings;
		private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar repositoryItemProgressBar1;
		private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar repositoryItemProgressBar2;
		private DevExpress.XtraBars.BarButtonItem barButtonStatus;
		private DevExpress.XtraBars.BarSubItem barSubItemLanguage;
		private DevExpress.XtraBars.BarButtonItem barButtonItemGermanLang;
		private DevExpress.XtraBars.BarButtonItem barButtonItemEnglishLang;
		private DevExpress.XtraNavBar.NavBarGroupControlContainer navBarGroupControlContainer3;
		private DevExpress.XtraNavBar.NavBarGroup navbarGroupTerminal;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		private System.Windows.Forms.Panel panel1;
		private ControlTerminal controlTerminalToolbox;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxY3;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit3;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit4;
		private System.Windows.Forms.BindingSource processDataTableBindingSource;
		private ProcessDataSet processDataSet;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
		private ControlProcessData controlProcessData1;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxActivePort;
		private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel1;
		/// <summary>
		/// Process used to launch the external configuration program; the designer sets its
		/// SynchronizingObject to this form, so Exited is raised on the UI thread.
		/// </summary>
		private System.Diagnostics.Process processRodSoft;
		private DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup repositoryItemRadioGroup1;
		private DevExpress.XtraBars.BarSubItem barItemConfiguration;
		private DevExpress.XtraBars.BarButtonItem barItemStartRodSoft;
		private DevExpress.XtraBars.BarButtonItem barItemRecord;
		private DevExpress.XtraBars.Docking.AutoHideContainer hideContainerRight;
		private System.ComponentModel.BackgroundWorker bgWorkerDisplay;

		/// <summary>
		/// The three child forms are created with the window and live as long as it does; each is
		/// re-initialized from mConfiguration after a new, opened or device-loaded configuration.
		/// </summary>
		private FormDataGraph formDataGraph = new FormDataGraph();
		private FormCommunication formComm = new FormCommunication();
		private FormProtocol formProtocol = new FormProtocol();
		/// <summary>
		/// Single configuration shared with every child form and the terminal; it owns the
		/// process-data and configuration ports that the handlers below open and close.
		/// </summary>
		private Configuration mConfiguration = new Configuration();
		/// <summary>
		/// Volatile because it is cleared and set by the record handler and read by RefreshData;
		/// while false, every posted message is discarded.
		/// </summary>
		private volatile bool displayProcessData = true;

		/// <summary>
		/// Trace switch named "GUI"; the decoded-message handler writes each received message only
		/// when its level includes Info.
		/// </summary>
		private static TraceSwitch traceSwitch = new TraceSwitch("GUI", " Gui tracing");

		#endregion

		#region Callback Voids

        private void bgWorkerDisplay_DoWork(object sender, DoWorkEventArgs e)
        {
        }
		#endregion


		#region Event handlers

		/// <summary>
		/// Subscribed to the static event in FormMain_Load, so it receives messages decoded by any
		/// process-data port; it only forwards, and the UI work happens in RefreshData.
		/// </summary>
		private void ProcessDataPortBase_RODMessageDecoded(RODMessage message)
		{
			// whenever data is decoded, put it in queue
			Application.DoEvents();
			Trace.WriteLineIf(traceSwitch.TraceInfo, "GUI got: " + message);
			// Post queues the message asynchronously on the UI thread, so the port side never
			// waits for the screen; null messages are never queued.
			if (uiContext != null && message != null)
				uiContext.Post(refreshCallback, message);
		}


		/// <summary>
		/// Runs on the UI thread for each posted message and ignores anything that is not a
		/// RODMessage.
		/// </summary>
		private void RefreshData(object data)
		{
			if (!displayProcessData) return;
			RODMessage message = data as RODMessage;
			if (message == null) return;
			RODMessageType messageType = message.MessageType;
			// Scan messages go both to the process-data list as text and to the graph, which
			// receives the configured scan number difference along with the scan data.
			if (messageType == RODMessageType.ScanData)
			{
				controlProcessData1.AddProcessDataString(message.DisplayData);
				formDataGraph.PlotScan(
					(message as RODMessageScanData).ScanData,
					mConfiguration.Protocol.ScanNumberDifference);
			}
			else
			{
                // Non-scan replies, such as a version string requested from the nav bar, appear in
                // the terminal only when they carry display text.
                if (message.DisplayData != null)
                {
                    controlTerminalToolbox.RefreshStringData(message.DisplayData);
                }
			}
		}

		/// <summary>
		/// Re-initializes the terminal and adapts panels to the protocol; it is called from Load,
		/// after a device load, and whenever the protocol or either channel changes. For any other
		/// protocol id only the terminal is re-initialized.
		/// </summary>
		private void UpdateDockPanels()
		{
			controlTerminalToolbox.Initialize(mConfiguration);
			switch (mConfiguration.Protocol.ProtocolId)
			{
				// For the binary protocol the process-data panel is hidden and single measurement
				// is disabled; version can be requested only when process data and configuration
				// use different channels.
				case ProtocolId.ROD4Binary:
					dockPanelProzessDaten.HideImmediately();
					dockPanelProzessDaten.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;

					navBarItemM.Enabled = false;
					navBarItemVersion.Enabled = mConfiguration.ProcessDataChannel != mConfiguration.ConfigurationChannel;
					break;
				// The ASCII protocol enables both items and leaves the process-data panel in
				// auto-hide, so it slides out on demand.
				case ProtocolId.ROD4plusAscii:
					navBarItemM.Enabled = true;
					navBarItemVersion.Enabled = true;
					dockPanelProzessDaten.Visibility = DevExpress.XtraBars.Docking.DockVisibility.AutoHide;
					break;
			}
		}

		#endregion

		#region NavBar events

		private void navBarItemVersion_LinkClicked(
			object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
		{
            try
            {
                // && binds tighter than ||, so this is binary protocol, or ASCII with separate
                // channels; only then is the version read directly from the configuration port.
                if (mConfiguration.Protocol.ProtocolId == ProtocolId.ROD4Binary ||
                    mConfiguration.Protocol.ProtocolId == ProtocolId.ROD4plusAscii &&
                    mConfiguration.ProcessDataChannel != mConfiguration.ConfigurationChannel)
                {
                    if (mConfiguration.OpenConfigurationPort())
                    {
                        string version = mConfiguration.ConfigurationPort.GetVersion();
                        // If the first request returns null, the port is opened again with the
                        // argument true and the request is sent once more; a second null shows
                        // nothing.
                        if (version == null)
                        {
                            if (mConfiguration.OpenConfigurationPort(true))
                                version = mConfiguration.ConfigurationPort.GetVersion();
                        }
                        if (version != null)
                        {
                            controlTerminalToolbox.RefreshData(new RODMessage(version));
                        }
                    }
                }
                else
                {
                    // ASCII on a shared channel: the request is written to the process-data port
                    // and the reply comes back through decoding, the decoded event and RefreshData
                    // into the terminal, so decoding must be running first.
                    if (mConfiguration.OpenProcessDataPort())
                    {
                        // When both channels are Y4 the continuous output is stopped before the
                        // version request is written.
                        if (mConfiguration.ProcessDataChannel == YChannel.Y4 &&
                            mConfiguration.ConfigurationChannel == YChannel.Y4)
                            mConfiguration.ProcessDataPort.StopProcessingDataOutput();
                        if (!mConfiguration.ProcessDataPort.DoDecode)
                            mConfiguration.ProcessDataPort.StartDecoding();
                        mConfiguration.ProcessDataPort.Write(ConfigurationPortBase.GET_VERSION);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, UIMessages.MsgError,
                       MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
		}

		/// <summary>
		/// Starts decoding before asking the device for continuous output, so the first messages
		/// are already decoded.
		/// </summary>
		private void navBarItemMplus_LinkClicked(
			object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
		{
			if (mConfiguration.OpenProcessDataPort())
			{
                mConfiguration.ProcessDataPort.StartDecoding();
                mConfiguration.ProcessDataPort.StartProcessingDataOutput();
			}
		}

		/// <summary>
		/// Decoding is stopped before the port is opened, so output still in flight is no longer
		/// shown; then the device is told to stop sending.
		/// </summary>
		private void navBarItemMminus_LinkClicked(
			object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
		{
			mConfiguration.ProcessDataPort.StopDecoding();
			if (mConfiguration.OpenProcessDataPort())
				mConfiguration.ProcessDataPort.StopProcessingDataOutput();
		}

		/// <summary>
		/// Single measurement only for the ASCII protocol: stop decoding and output, wait for the
		/// stop acknowledgement, resume decoding, then trigger one measurement whose result arrives
		/// through the decoded-message event.
		/// </summary>
		private void navBarItemMsingle_LinkPressed(
			object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			if (mConfiguration.Protocol.ProtocolId == ProtocolId.ROD4plusAscii)
			{
				mConfiguration.ProcessDataPort.StopDecoding();
				if (mConfiguration.OpenProcessDataPort())
				{
					mConfiguration.ProcessDataPort.StopProcessingDataOutput();
					// wait until end of current scan - min 1 sec
					mConfiguration.ProcessDataPort.WaitForOutputStopAck();
					mConfiguration.ProcessDataPort.StartDecoding();
					if (mConfiguration.OpenProcessDataPort())
						mConfiguration.ProcessDataPort.TriggerSingleMeasure();
				}
			}
			Cursor = Cursors.Default;
		}

		/// <summary>
		/// Resets through the configuration port when it opens, otherwise through the process-data
		/// port; output and decoding are stopped first and the used port is closed afterwards.
		/// </summary>
		private void navBarItemReset_LinkClicked(
			object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
		{
			if (mConfiguration.OpenConfigurationPort())
			{
				mConfiguration.ConfigurationPort.StopProcessingDataOutput();
				mConfiguration.ProcessDataPort.StopDecoding();
				// The process-data port is closed here only when it uses a different channel from
				// the configuration port.
				if (mConfiguration.ConfigurationChannel != mConfiguration.ProcessDataChannel)
					mConfiguration.ProcessDataPort.Close();
				mConfiguration.ConfigurationPort.ResetRod4plus();
				mConfiguration.ConfigurationPort.Close();
			}
			else if (mConfiguration.OpenProcessDataPort())
			{
				mConfiguration.ProcessDataPort.StopProcessingDataOutput();
				mConfiguration.ProcessDataPort.StopDecoding();
				mConfiguration.ProcessDataPort.ResetRod4plus();
				mConfiguration.ProcessDataPort.Close();
			}
            // After the reset, stale lines in both views are cleared, the toolbox returns to
            // auto-hide, and the first MDI child is brought to the front.
            controlProcessData1.Clear();
			controlTerminalToolbox.Clear();
			dockpanelToolbox.HideImmediately();
			dockpanelToolbox.Visibility = DevExpress.XtraBars.Docking.DockVisibility.AutoHide;

			MdiChildren[0].Activate();
			MdiChildren[0].BringToFront();
			MdiChildren[0].Focus();
		}
		#endregion

		#region Form events

		/// <summary>
		/// Activating the first tab happens while finishedInitialization is still false, so that
		/// activation does not open any port; the decoded-message subscription is made last, after
		/// the panels match the protocol.
		/// </summary>
		private void FormMain_Load(object sender, EventArgs e)
		{
			xtraTabbedMdiManager1.Pages[0].MdiChild.Activate();
			finishedInitialization = true;
			UpdateDockPanels();
			ProcessDataPortBase.RODMessageDecoded += 
				new RODMessageDecodedEventHandler(ProcessDataPortBase_RODMessageDecoded);
           
		}

		private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Mono validates every child control on closing and cancels when one refuses its value
			// (the IP editor refuses the loopback address), so the close is let through.
			e.Cancel = false;
			// Ports are closed before the settings are saved; for the ASCII protocol the segment
			// list shown in the protocol form is first copied into the protocol so it is saved
			// too.
			mConfiguration.ClosePorts();
			if (mConfiguration.Protocol is ROD4plusAsciiProtocol) 
				formProtocol.UpdateSegmentList(((ROD4plusAsciiProtocol)mConfiguration.Protocol).SegmentList);
			mConfiguration.SaveToUserSettings(Properties.Settings.Default);
			Properties.Settings.Default.Save();
		}

		/// <summary>
		/// Child forms are told apart by Name: the graph tab starts the data stream, and the
		/// communication and protocol tabs stop it.
		/// </summary>
		private void FormMain_MdiChildActivate(object sender, EventArgs e)
		{
			if (!finishedInitialization) return;
			if (ActiveMdiChild.Name == formDataGraph.Name)
			{
				formDataGraph.FirstView = true;
				if (mConfiguration.ProcessDataPort != null)
				{
					try
					{
						// Opens the process-data port with the argument true when it is closed,
						// then starts decoding and output only if it is open and not already
						// decoding.
						if (!mConfiguration.ProcessDataPort.IsOpen) mConfiguration.OpenProcessDataPort(true);

						if (mConfiguration.ProcessDataPort.IsOpen && !mConfiguration.ProcessDataPort.DoDecode)
						{
						
							// A 200 ms pause comes after the open and before decoding and output
							// start.
							System.Threading.Thread.Sleep(200);
							mConfiguration.ProcessDataPort.StartDecoding();
							mConfiguration.ProcessDataPort.StartProcessingDataOutput();
						}

					}
					catch (Exception)
					{
                        MessageBox.Show(this, UIMessages.MsgErrorOpeningProcessDataPort, UIMessages.MsgError,
                           MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
				}
				PerformLayout();
				Refresh();
            
			}
			else if (ActiveMdiChild.Name == formComm.Name || ActiveMdiChild.Name == formProtocol.Name)
			{
				// Leaving the graph stops decoding; a port on its own channel is closed, while on
				// a shared channel only the output is stopped and any error from that is ignored.
				if (mConfiguration.ProcessDataPort != null)
					if (mConfiguration.ProcessDataPort.IsOpen)
					{
						mConfiguration.ProcessDataPort.StopDecoding();
						if (mConfiguration.ProcessDataChannel != mConfiguration.ConfigurationChannel)
							mConfiguration.ProcessDataPort.Close();
						else
							// try just in case
							try
							{
								mConfiguration.ProcessDataPort.StopProcessingDataOutput();
							}
							catch
							{
							}
					}
				// While the device capabilities are still the default instance, the configuration
				// port is opened; a timeout closes it again instead of showing an error.
				if (mConfiguration.DeviceCapabilities == Rod4plusCapabilities.DefaultInstance && mConfiguration.ConfigurationPort != null)
					try
					{
						mConfiguration.OpenConfigurationPort();
					}
					catch (TimeoutException)
					{
						mConfiguration.ConfigurationPort.Close();
					}
			}
		}

		#endregion

		#region Bar button events

		private void barButtonItemSaveRod4_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			SendConfigToROD4();
		}

		private void barButtonSaveAs_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (saveFileDialog1.ShowDialog() == DialogResult.OK)
				SaveFile(saveFileDialog1.FileName);
		}

		/// <summary>
		/// An empty FileName means the configuration was never saved or loaded from a file, so Save
		/// behaves like Save As.
		/// </summary>
		private void barButtonItemSaveFile_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (mConfiguration.FileName == String.Empty)
			{
				if (saveFileDialog1.ShowDialog() == DialogResult.OK)
					SaveFile(saveFileDialog1.FileName);
			}
			else
				SaveFile(mConfiguration.FileName);
		}

		private void barButtonItemLoadFromRod4plus_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			LoadConfigFromRod4plus();
		}

		/// <summary>
		/// Both language buttons only store the culture name in the settings and show a message;
		/// the texts already on screen are left unchanged.
		/// </summary>
		private void barButtonItemGermanLang_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Properties.Settings.Default.Culture = "de-DE";
			Properties.Settings.Default.Save();
			MessageBox.Show(UIMessages.MsgChangeLanguage);
		}

		private void barButtonItemEnglishLang_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Properties.Settings.Default.Culture = "en-GB";
			Properties.Settings.Default.Save();
			MessageBox.Show(UIMessages.MsgChangeLanguage);
		}

		private void barButtonDataSheet_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			OpenHelpFile(Properties.Settings.Default.DataSheet);
		}

		private void barButtonSoftwareDescription_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			OpenHelpFile(Properties.Settings.Default.SoftwareDescription);
		}

		private void barButtonTechnicalDescription_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			OpenHelpFile(Properties.Settings.Default.TechnicalDescription);
		}

		/// <summary>
		/// The external program can be started only when the configuration channel is Y3; otherwise
		/// a hint is shown and nothing else happens.
		/// </summary>
		private void barItemStartRodSoft_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (mConfiguration.ConfigurationChannel != YChannel.Y3)
			{
				MessageBox.Show(this, UIMessages.MsgConnectY3, UIMessages.MsgConnectY3Caption,
					MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			StartRodSoft();
		}

		/// <summary>
		/// Process-data display is switched off while the modal record dialog is open, and the
		/// finally restores it even if the dialog throws.
		/// </summary>
		private void barItemRecord_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				displayProcessData = false;
				FormRecord formRecord = new FormRecord();
				formRecord.Initialize(mConfiguration);
				formRecord.ShowDialog(this);
				formRecord.Dispose();
			}
			finally
			{
				displayProcessData = true;
			}
		}


		private void barButtonItemAbout_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			FormAbout formAbout = new FormAbout();
			formAbout.Initialize(mConfiguration);
			formAbout.ShowDialog(this);
			formAbout.Dispose();
		}

		/// <summary>
		/// The process-data port is closed before a new configuration file is loaded, so the old
		/// port is not left running; then the graph starts as a first view and each child is
		/// re-initialized.
		/// </summary>
		private void barButtonOpen_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				if (mConfiguration.ProcessDataPort != null)
					mConfiguration.ProcessDataPort.Close();
				formDataGraph.FirstView = true;
				mConfiguration.Load(openFileDialog1.FileName);
				formComm.Initialize(mConfiguration);
				formProtocol.Initialize(mConfiguration);
				controlTerminalToolbox.Initialize(mConfiguration);
			}
		}
		
		/// <summary>
		/// Same sequence as opening a file, but with locally reset defaults; an error during the
		/// reset or the re-initialization is reported with its message.
		/// </summary>
		private void barButtonNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (mConfiguration.ProcessDataPort != null)
				mConfiguration.ProcessDataPort.Close();
			formDataGraph.FirstView = true;
			try
			{
				mConfiguration.ResetLocally();
				formComm.Initialize(mConfiguration);
				formProtocol.Initialize(mConfiguration);
				controlTerminalToolbox.Initialize(mConfiguration);
			}
			catch (Exception ex)
			{
				string message = String.Format(UIMessages.MsgErrorSetStandardConfig, ex.Message);
				MessageBox.Show(this, message, UIMessages.MsgError,
					MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void barButtonExit_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Close();
		}
		#endregion

        Led led = new Led();
        #region Constructor
        /// <summary>
        /// Class constructor
        /// </summary>
        public FormMain()
		{
			// Azimuth.Initialize runs before any control is created.
			Scanning.Azimuth.Initialize();
			
			InitializeComponent();
			// Must come after InitializeComponent; see the uiContext field.
			uiContext = SynchronizationContext.Current;
			refreshCallback = new SendOrPostCallback(RefreshData);
			// The children are shown in this order: communication, protocol, graph.
			formComm.MdiParent = this;
			formComm.Show();
			formProtocol.MdiParent = this;
			formProtocol.Show();
			formDataGraph.MdiParent = this;
			formDataGraph.Show();
			MdiChildActivate += new EventHandler(FormMain_MdiChildActivate);
			navBarGroupSegments.ControlContainer.Controls.Add(
				new Protocols.ROD4plus.ControlSegments());
			navBarGroupSegments.ControlContainer.Controls[0].Dock = DockStyle.Fill;

			// User settings are loaded after the children exist but before Initialize, so the
			// first Initialize calls already see the saved values.
			mConfiguration.LoadFromUserSettings(Properties.Settings.Default);

			Initialize();
		}

		/// <summary>
		/// IsInitializing brackets the three Initialize calls; the change, connecting and
		/// open-failure handlers are attached only afterwards, so this first pass does not trigger
		/// UpdateDockPanels through them.
		/// </summary>
		private void Initialize()
		{
			finishedInitialization = false;
			mConfiguration.IsInitializing = true;
			formComm.Initialize(mConfiguration);
			formProtocol.Initialize(mConfiguration);
			controlTerminalToolbox.Initialize(mConfiguration);
			mConfiguration.IsInitializing = false;
			mConfiguration.Connecting +=
				new Configuration.ConnectingEventHandler(mConfiguration_Connecting);
			mConfiguration.ConfigurationChanged +=
				new Configuration.ConfigurationChangedEventHandler(mConfiguration_ConfigurationChanged);
			mConfiguration.ChannelOpenFailed +=
				new Configuration.ChannelOpenFailedEventHandler(mConfiguration_ChannelOpenFailed);
        

        }

		/// <summary>
		/// Chooses the error text by channel: the configuration-port message by default and the
		/// process-data-port message when isConfigurationChannel is false.
		/// </summary>
		private void mConfiguration_ChannelOpenFailed(bool isConfigurationChannel)
		{
			string message = UIMessages.MsgErrorOpeningConfigPort;
			if (!isConfigurationChannel) message = UIMessages.MsgErrorOpeningProcessDataPort;
            MessageBox.Show(this, message, UIMessages.MsgError,
                           MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}

		/// <summary>
		/// Event handler for connecting event
		/// </summary>
		/// <param name="addressChange"><b>True</b> if the address has just changed in configuration</param>
		/// <returns><b>True</b> if connecting was successful, otherwise <b>false</b></returns>
		private bool mConfiguration_Connecting(bool addressChange, bool initialDelay)
		{
			// Shows the connecting dialog modally; only an Abort result counts as failure, and any
			// other result, including a plain close, returns true.
			EthernetConnectingForm formEthernetConnecting = new EthernetConnectingForm(mConfiguration, addressChange, initialDelay);
            if (formEthernetConnecting.IsDisposed || formEthernetConnecting.Disposing) return false;
			if (!addressChange)
				formEthernetConnecting.Text = UIMessages.MsgTryingToConnect;
            if (formEthernetConnecting.IsDisposed || formEthernetConnecting.Disposing) return false;
			DialogResult result = formEthernetConnecting.ShowDialog();
			formEthernetConnecting.Dispose();
			if (result == DialogResult.Abort)
				return false;
			return true;
		}

		/// <summary>
		/// Only protocol and channel changes affect the panels; every other property change is
		/// ignored here.
		/// </summary>
		private void mConfiguration_ConfigurationChanged(
			Configuration.ConfigurationProperty property, object oldPropertyValue, object newPropertyValue)
		{
			if (property == Configuration.ConfigurationProperty.Protocol ||
				property == Configuration.ConfigurationProperty.ProcessDataChannel ||
				property == Configuration.ConfigurationProperty.ConfigurationChannel)
				UpdateDockPanels();
		}
		#endregion
		
		#region Private helper voids

		/// <summary>
		/// The file name is the setting plus the two-letter region of the current culture plus
		/// .pdf, so a setting "X" under de-DE becomes Help/XDE.pdf below the startup folder.
		/// </summary>
		private void OpenHelpFile(string helpFileName)
		{
			Process help = new Process();
			RegionInfo ri = new RegionInfo(Thread.CurrentThread.CurrentCulture.LCID);
			help.StartInfo.FileName = Path.Combine(Application.StartupPath, "Help", helpFileName + ri.Name + ".pdf");

			if (File.Exists(help.StartInfo.FileName))
			{
				try
				{
					// Mono starts no viewer for a document: xdg-open is handed the file.
					if (Environment.OSVersion.Platform == PlatformID.Unix)
					{
						help.StartInfo.Arguments = "\"" + help.StartInfo.FileName + "\"";
						help.StartInfo.FileName = "xdg-open";
						help.StartInfo.UseShellExecute = false;
					}
					help.Start();
				}
				catch (Exception ex)
				{
					MessageBox.Show(this, ex.Message);
				}
			}
			else
			{
				string message = String.Format(UIMessages.MsgFileNotFound, help.StartInfo.FileName);
				MessageBox.Show(this, message);
			}
		}

		/// <summary>
		/// The configuration port is closed in the finally whether the save succeeded, returned
		/// false or threw.
		/// </summary>
		private void SendConfigToROD4()
		{
			Cursor = Cursors.WaitCursor;
			try
			{
				if (!mConfiguration.SaveToRod4plus())
					MessageBox.Show(this, UIMessages.MsgErrorSavingToRod4plus, UIMessages.MsgError,
						MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception e)
			{
				MessageBox.Show(this, e.Message);
			}
			finally
			{
				mConfiguration.ConfigurationPort.Close();
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// On success the children are re-initialized under IsInitializing, the graph restarts as a
		/// first view and the panels are updated for the loaded protocol.
		/// </summary>
		private void LoadConfigFromRod4plus()
		{
			Cursor = Cursors.WaitCursor;
			try
			{
				if (mConfiguration.LoadFromRod4plus())
				{
					mConfiguration.IsInitializing = true;
					formComm.Initialize(mConfiguration);
					formProtocol.Initialize(mConfiguration);
					controlTerminalToolbox.Initialize(mConfiguration);
					mConfiguration.IsInitializing = false;
					formDataGraph.FirstView = true;
					UpdateDockPanels();
				}
				else
				{
					MessageBox.Show(this, UIMessages.MsgErrorLoadingFromRod4plus, UIMessages.MsgError,
						MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message, UIMessages.MsgError,
						MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// A null name is ignored; for the ASCII protocol the segment list from the protocol form
		/// is copied into the protocol before saving, as on closing.
		/// </summary>
		private void SaveFile(string fileName)
		{
			if (fileName == null) return;
			if (mConfiguration.Protocol.ProtocolId == ProtocolId.ROD4plusAscii)
				formProtocol.UpdateSegmentList(((ROD4plusAsciiProtocol)mConfiguration.Protocol).SegmentList);
			try
			{
				mConfiguration.Save(fileName);
			}
			catch (Exception ex)
			{
				string message = String.Format(UIMessages.MsgErrorSaving, ex.Message);
				MessageBox.Show(this, message, UIMessages.MsgError,
					MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Returns true only when the program was started; the install path comes from the App
		/// Paths registry entry, with "" as the default when the value is missing.
		/// </summary>
		private bool StartRodSoft()
		{
			string rodSoftPath = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\ROD_hmi.exe", "Path", "");
			if (rodSoftPath == null || rodSoftPath == "")
			{
				MessageBox.Show(this, UIMessages.MsgRODSoftNotInstalled, "RODsoft",
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			// Only a serial configuration port is supported; for any other port it returns false
			// without a message.
			if (!(mConfiguration.ConfigurationPort is SerialConfigurationPort))
				return false;
			bool RODsoftStarted = false;
			if (rodSoftPath.Length > 0)
			{
				this.Cursor = Cursors.WaitCursor;
				mConfiguration.ProcessDataPort.StopDecoding();
				int prevCom = 0;
				int prevLang = 0;
				try
				{
					if (mConfiguration.OpenConfigurationPort())
					{
						// The device is switched into the external-program mode and the
						// configuration port is closed before the launch.
						mConfiguration.ConfigurationPort.RODsoft(true);
						mConfiguration.ConfigurationPort.Close();
						// set software comm
						object regValue = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Ixmerix\RS4-configprogram", "COM", string.Empty);
						if (regValue != null && regValue.ToString() != string.Empty)
						{
							prevCom = (int)regValue;
							SerialConfigurationPort port = mConfiguration.ConfigurationPort as SerialConfigurationPort;
							// The port number is taken from the name after its first three
							// characters, so "COM5" gives 5, which replaces the stored COM value.
							string portNum = port.PortName.Substring(3, port.PortName.Length - 3);
							int com = Convert.ToInt32(portNum);
							Registry.SetValue(@"HKEY_CURRENT_USER\Software\Ixmerix\RS4-configprogram", "COM", com);
						}
						// set software lang
						regValue = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Ixmerix\RS4-configprogram", "LANGUAGE", string.Empty);
						if (regValue != null && regValue.ToString() != string.Empty)
						{
							// The stored language is replaced by 2 for the de-DE culture and by 1
							// for any other culture.
							prevLang = (int)regValue;
							string culture = Properties.Settings.Default.Culture;
							if (culture == "de-DE")
								Registry.SetValue(@"HKEY_CURRENT_USER\Software\Ixmerix\RS4-configprogram", "LANGUAGE", 2);
							else
								Registry.SetValue(@"HKEY_CURRENT_USER\Software\Ixmerix\RS4-configprogram", "LANGUAGE", 1);
						}
						// start process
						processRodSoft.StartInfo.FileName = rodSoftPath + "\\ROD_hmi.exe";
						processRodSoft.StartInfo.WorkingDirectory = rodSoftPath;
						processRodSoft.EnableRaisingEvents = true;
						processRodSoft.Start();
						RODsoftStarted = true;
						// The main window is hidden while the program runs; processRodSoft_Exited
						// shows it again.
						this.Visible = false;
					}
				}
				catch (Exception) { MessageBox.Show(this, UIMessages.MsgErrorOpeningConfigPort); }
				finally
				{
					// prevCom and prevLang stay 0 when nothing was replaced, so those restores are
					// skipped; otherwise the COM value is written back after a 5000 ms pause that
					// blocks this thread.
					this.Cursor = Cursors.Arrow;
					// restore settings
					if (prevCom != 0)
					{
						Thread.Sleep(5000);
						Registry.SetValue(@"HKEY_CURRENT_USER\Software\Ixmerix\RS4-configprogram", "COM", prevCom);
					}
					if (prevLang != 0)
						Registry.SetValue(@"HKEY_CURRENT_USER\Software\Ixmerix\RS4-configprogram", "LANGUAGE", prevLang);
				}
			}
			return RODsoftStarted;
		}

		#endregion

		#region Process events

		/// <summary>
		/// Reconnects after the external program ends: the device is switched back through the
		/// configuration port, with up to three attempts, and decoding resumes if the process-data
		/// port is still open.
		/// </summary>
		private void processRodSoft_Exited(object sender, EventArgs e)
		{
			// give sensor enough time to restart
			Thread.Sleep(500);
			this.Visible = true;
			this.BringToFront();
			for (int i = 0; i < 3; i++)
				// try connecting 3 times
			{
				try
				{
					mConfiguration.ConfigurationPort.Open();
					mConfiguration.ConfigurationPort.RODsoft(false);
					mConfiguration.ConfigurationPort.Close();
				}
				catch (Exception ex) { if (i == 2) MessageBox.Show(this, ex.Message); continue; }
				break;
			}
			if (mConfiguration.ProcessDataPort.IsOpen)
				mConfiguration.ProcessDataPort.StartDecoding();
		}

		#endregion

		#region Windows Form Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer-built layout: the toolbox panel auto-hides on the right, the process-data panel
		/// starts hidden, the menu bar holds the file, configuration, settings and help menus, and
		/// the handlers above are wired to their items here.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			DevExpress.XtraBars.BarButtonItem barButtonDataSheet;
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
			this.repositoryItemProgressBar2 = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
			this.barAndDockingController1 = new DevExpress.XtraBars.BarAndDockingController(this.components);
			this.dockManager1 = new DevExpress.XtraBars.Docking.DockManager(this.components);
			this.hideContainerRight = new DevExpress.XtraBars.Docking.AutoHideContainer();
			this.dockpanelToolbox = new DevExpress.XtraBars.Docking.DockPanel();
			this.dockPanel2_Container = new DevExpress.XtraBars.Docking.ControlContainer();
			this.navBarControl1 = new DevExpress.XtraNavBar.NavBarControl();
			this.navBarGroup2 = new DevExpress.XtraNavBar.NavBarGroup();
			this.navBarItemMplus = new DevExpress.XtraNavBar.NavBarItem();
			this.navBarItemMminus = new DevExpress.XtraNavBar.NavBarItem();
			this.navBarItemM = new DevExpress.XtraNavBar.NavBarItem();
			this.navBarItem6 = new DevExpress.XtraNavBar.NavBarItem();
			this.navBarGroupControlContainer1 = new DevExpress.XtraNavBar.NavBarGroupControlContainer();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.navBarGroupControlContainer3 = new DevExpress.XtraNavBar.NavBarGroupControlContainer();
			this.controlTerminalToolbox = new ControlTerminal();
			this.navbarGroupTerminal = new DevExpress.XtraNavBar.NavBarGroup();
			this.navBarGroup3 = new DevExpress.XtraNavBar.NavBarGroup();
			this.navBarItemVersion = new DevExpress.XtraNavBar.NavBarItem();
			this.navBarItemReset = new DevExpress.XtraNavBar.NavBarItem();
			this.navBarGroupSegments = new DevExpress.XtraNavBar.NavBarGroup();
			this.dockPanelProzessDaten = new DevExpress.XtraBars.Docking.DockPanel();
			this.dockPanel1_Container = new DevExpress.XtraBars.Docking.ControlContainer();
			this.controlProcessData1 = new ControlProcessData();
			this.processDataTableBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.processDataSet = new ProcessDataSet();
			this.navBarGroup1 = new DevExpress.XtraNavBar.NavBarGroup();
			this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
			this.barMainMenu = new DevExpress.XtraBars.Bar();
			this.barSubItem1 = new DevExpress.XtraBars.BarSubItem();
			this.barButtonNew = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonOpen = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemSaveFile = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonSaveAs = new DevExpress.XtraBars.BarButtonItem();
			this.barItemRecord = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonExit = new DevExpress.XtraBars.BarButtonItem();
			this.barItemConfiguration = new DevExpress.XtraBars.BarSubItem();
			this.barItemStartRodSoft = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemLoadFromRod4plus = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemSaveRod4 = new DevExpress.XtraBars.BarButtonItem();
			this.barItemSettings = new DevExpress.XtraBars.BarSubItem();
			this.barSubItemLanguage = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItemGermanLang = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemEnglishLang = new DevExpress.XtraBars.BarButtonItem();
			this.barSubItemHelp = new DevExpress.XtraBars.BarSubItem();
			this.barButtonTechnicalDescription = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonSoftwareDescription = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemAbout = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.D = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItemGerman = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemEnglish = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemItalian = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemFrench = new DevExpress.XtraBars.BarButtonItem();
			this.barToolbarsListItem1 = new DevExpress.XtraBars.BarToolbarsListItem();
			this.barButtonStatus = new DevExpress.XtraBars.BarButtonItem();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repositoryItemComboBox2 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.repositoryItemTrackBar1 = new DevExpress.XtraEditors.Repository.RepositoryItemTrackBar();
			this.repositoryItemTrackBar2 = new DevExpress.XtraEditors.Repository.RepositoryItemTrackBar();
			this.repositoryItemProgressBar1 = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
			this.repositoryItemComboBoxY3 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.repositoryItemTextEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repositoryItemTextEdit4 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repositoryItemComboBoxActivePort = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.repositoryItemRadioGroup1 = new DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup();
			this.xtraTabbedMdiManager1 = new DevExpress.XtraTabbedMdi.XtraTabbedMdiManager(this.components);
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.ribbonPage1 = new DevExpress.XtraBars.Ribbon.RibbonPage();
			this.ribbonPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.barButtonItem20 = new DevExpress.XtraBars.BarButtonItem();
			this.barEditItemLoadFromRod4plus = new DevExpress.XtraBars.BarEditItem();
			this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.defaultLookAndFeel1 = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
			this.processRodSoft = new System.Diagnostics.Process();
			this.bgWorkerDisplay = new System.ComponentModel.BackgroundWorker();
			barButtonDataSheet = new DevExpress.XtraBars.BarButtonItem();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dockManager1)).BeginInit();
			this.hideContainerRight.SuspendLayout();
			this.dockpanelToolbox.SuspendLayout();
			this.dockPanel2_Container.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.navBarControl1)).BeginInit();
			this.navBarControl1.SuspendLayout();
			this.navBarGroupControlContainer1.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.navBarGroupControlContainer3.SuspendLayout();
			this.dockPanelProzessDaten.SuspendLayout();
			this.dockPanel1_Container.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.processDataTableBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.processDataSet)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTrackBar1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTrackBar2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxY3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxActivePort)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemRadioGroup1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.xtraTabbedMdiManager1)).BeginInit();
			this.SuspendLayout();
			// 
			// barButtonDataSheet
			// 
			resources.ApplyResources(barButtonDataSheet, "barButtonDataSheet");
			barButtonDataSheet.Id = 24;
			barButtonDataSheet.ImageIndex = 5;
			barButtonDataSheet.Name = "barButtonDataSheet";
			barButtonDataSheet.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonDataSheet_ItemClick);
			// 
			// repositoryItemProgressBar2
			// 
			this.repositoryItemProgressBar2.Name = "repositoryItemProgressBar2";
			// 
			// barAndDockingController1
			// 
			this.barAndDockingController1.LookAndFeel.SkinName = "iMaginary";
			this.barAndDockingController1.LookAndFeel.UseDefaultLookAndFeel = false;
			this.barAndDockingController1.LookAndFeel.UseWindowsXPTheme = true;
			this.barAndDockingController1.PaintStyleName = "Skin";
			this.barAndDockingController1.PropertiesBar.AllowLinkLighting = false;
			// 
			// dockManager1
			// 
			this.dockManager1.AutoHideContainers.AddRange(new DevExpress.XtraBars.Docking.AutoHideContainer[] {
				this.hideContainerRight});
			this.dockManager1.AutoHideSpeed = 999;
			this.dockManager1.Controller = this.barAndDockingController1;
			this.dockManager1.DockingOptions.CloseActiveTabOnly = false;
			this.dockManager1.DockingOptions.HideImmediatelyOnAutoHide = true;
			this.dockManager1.Form = this;
			this.dockManager1.HiddenPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] {
				this.dockPanelProzessDaten});
			this.dockManager1.TopZIndexControls.AddRange(new string[] {
				"DevExpress.XtraBars.BarDockControl",
				"System.Windows.Forms.StatusBar",
				"DevExpress.XtraBars.Ribbon.RibbonStatusBar",
				"DevExpress.XtraBars.Ribbon.RibbonControl"});
			// 
			// hideContainerRight
			// 
			this.hideContainerRight.Controls.Add(this.dockpanelToolbox);
			resources.ApplyResources(this.hideContainerRight, "hideContainerRight");
			this.hideContainerRight.Name = "hideContainerRight";
			// 
			// dockpanelToolbox
			// 
			this.dockpanelToolbox.Controls.Add(this.dockPanel2_Container);
			this.dockpanelToolbox.Dock = DevExpress.XtraBars.Docking.DockingStyle.Right;
			this.dockpanelToolbox.FloatSize = new System.Drawing.Size(333, 200);
			this.dockpanelToolbox.ID = new System.Guid("dca19898-e738-46fd-a6fe-77a24e257ad2");
			resources.ApplyResources(this.dockpanelToolbox, "dockpanelToolbox");
			this.dockpanelToolbox.Name = "dockpanelToolbox";
			this.dockpanelToolbox.Options.ShowCloseButton = false;
			this.dockpanelToolbox.SavedDock = DevExpress.XtraBars.Docking.DockingStyle.Right;
			this.dockpanelToolbox.SavedIndex = 0;
			this.dockpanelToolbox.Visibility = DevExpress.XtraBars.Docking.DockVisibility.AutoHide;
			// 
			// dockPanel2_Container
			// 
			this.dockPanel2_Container.Controls.Add(this.navBarControl1);
			resources.ApplyResources(this.dockPanel2_Container, "dockPanel2_Container");
			this.dockPanel2_Container.Name = "dockPanel2_Container";
			// 
			// navBarControl1
			// 
			this.navBarControl1.ActiveGroup = this.navBarGroup2;
			this.navBarControl1.ContentButtonHint = null;
			this.navBarControl1.Controls.Add(this.navBarGroupControlContainer1);
			this.navBarControl1.Controls.Add(this.navBarGroupControlContainer3);
			resources.ApplyResources(this.navBarControl1, "navBarControl1");
			this.navBarControl1.Groups.AddRange(new DevExpress.XtraNavBar.NavBarGroup[] {
				this.navbarGroupTerminal,
				this.navBarGroup3,
				this.navBarGroup2,
				this.navBarGroupSegments});
			this.navBarControl1.Items.AddRange(new DevExpress.XtraNavBar.NavBarItem[] {
				this.navBarItemVersion,
				this.navBarItemReset,
				this.navBarItemMplus,
				this.navBarItemMminus,
				this.navBarItemM,
				this.navBarItem6});
			this.navBarControl1.LookAndFeel.SkinName = "iMaginary";
			this.navBarControl1.LookAndFeel.UseDefaultLookAndFeel = false;
			this.navBarControl1.Name = "navBarControl1";
			this.navBarControl1.OptionsNavPane.ExpandedWidth = 347;
			this.navBarControl1.SkinExplorerBarViewScrollStyle = DevExpress.XtraNavBar.SkinExplorerBarViewScrollStyle.ScrollBar;
			// 
			// navBarGroup2
			// 
			resources.ApplyResources(this.navBarGroup2, "navBarGroup2");
			this.navBarGroup2.Expanded = true;
			this.navBarGroup2.ItemLinks.AddRange(new DevExpress.XtraNavBar.NavBarItemLink[] {
				new DevExpress.XtraNavBar.NavBarItemLink(this.navBarItemMplus),
				new DevExpress.XtraNavBar.NavBarItemLink(this.navBarItemMminus),
				new DevExpress.XtraNavBar.NavBarItemLink(this.navBarItemM),
				new DevExpress.XtraNavBar.NavBarItemLink(this.navBarItem6)});
			this.navBarGroup2.Name = "navBarGroup2";
			// 
			// navBarItemMplus
			// 
			resources.ApplyResources(this.navBarItemMplus, "navBarItemMplus");
			this.navBarItemMplus.Name = "navBarItemMplus";
			this.navBarItemMplus.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(this.navBarItemMplus_LinkClicked);
			// 
			// navBarItemMminus
			// 
			resources.ApplyResources(this.navBarItemMminus, "navBarItemMminus");
			this.navBarItemMminus.Name = "navBarItemMminus";
			this.navBarItemMminus.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(this.navBarItemMminus_LinkClicked);
			// 
			// navBarItemM
			// 
			resources.ApplyResources(this.navBarItemM, "navBarItemM");
			this.navBarItemM.Name = "navBarItemM";
			this.navBarItemM.LinkPressed += new DevExpress.XtraNavBar.NavBarLinkEventHandler(this.navBarItemMsingle_LinkPressed);
			// 
			// navBarItem6
			// 
			resources.ApplyResources(this.navBarItem6, "navBarItem6");
			this.navBarItem6.Name = "navBarItem6";
			this.navBarItem6.Visible = false;
			// 
			// navBarGroupControlContainer1
			// 
			this.navBarGroupControlContainer1.Controls.Add(this.tableLayoutPanel2);
			resources.ApplyResources(this.navBarGroupControlContainer1, "navBarGroupControlContainer1");
			this.navBarGroupControlContainer1.Name = "navBarGroupControlContainer1";
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel2.Controls.Add(this.panel1, 0, 1);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// navBarGroupControlContainer3
			// 
			this.navBarGroupControlContainer3.Controls.Add(this.controlTerminalToolbox);
			resources.ApplyResources(this.navBarGroupControlContainer3, "navBarGroupControlContainer3");
			this.navBarGroupControlContainer3.Name = "navBarGroupControlContainer3";
			// 
			// controlTerminalToolbox
			// 
			resources.ApplyResources(this.controlTerminalToolbox, "controlTerminalToolbox");
			this.controlTerminalToolbox.Name = "controlTerminalToolbox";
			// 
			// navbarGroupTerminal
			// 
			resources.ApplyResources(this.navbarGroupTerminal, "navbarGroupTerminal");
			this.navbarGroupTerminal.ControlContainer = this.navBarGroupControlContainer3;
			this.navbarGroupTerminal.Expanded = true;
			this.navbarGroupTerminal.GroupClientHeight = 194;
			this.navbarGroupTerminal.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
			this.navbarGroupTerminal.Name = "navbarGroupTerminal";
			// 
			// navBarGroup3
			// 
			resources.ApplyResources(this.navBarGroup3, "navBarGroup3");
			this.navBarGroup3.Expanded = true;
			this.navBarGroup3.ItemLinks.AddRange(new DevExpress.XtraNavBar.NavBarItemLink[] {
				new DevExpress.XtraNavBar.NavBarItemLink(this.navBarItemVersion),
				new DevExpress.XtraNavBar.NavBarItemLink(this.navBarItemReset)});
			this.navBarGroup3.Name = "navBarGroup3";
			// 
			// navBarItemVersion
			// 
			resources.ApplyResources(this.navBarItemVersion, "navBarItemVersion");
			this.navBarItemVersion.Name = "navBarItemVersion";
			this.navBarItemVersion.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(this.navBarItemVersion_LinkClicked);
			// 
			// navBarItemReset
			// 
			resources.ApplyResources(this.navBarItemReset, "navBarItemReset");
			this.navBarItemReset.Name = "navBarItemReset";
			this.navBarItemReset.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(this.navBarItemReset_LinkClicked);
			// 
			// navBarGroupSegments
			// 
			resources.ApplyResources(this.navBarGroupSegments, "navBarGroupSegments");
			this.navBarGroupSegments.ControlContainer = this.navBarGroupControlContainer1;
			this.navBarGroupSegments.Expanded = true;
			this.navBarGroupSegments.GroupClientHeight = 340;
			this.navBarGroupSegments.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
			this.navBarGroupSegments.Name = "navBarGroupSegments";
			this.navBarGroupSegments.Visible = false;
			// 
			// dockPanelProzessDaten
			// 
			this.dockPanelProzessDaten.Controls.Add(this.dockPanel1_Container);
			this.dockPanelProzessDaten.Dock = DevExpress.XtraBars.Docking.DockingStyle.Right;
			resources.ApplyResources(this.dockPanelProzessDaten, "dockPanelProzessDaten");
			this.dockPanelProzessDaten.ID = new System.Guid("985e41e1-8bb3-4513-a4a2-222f55a846af");
			this.dockPanelProzessDaten.Name = "dockPanelProzessDaten";
			this.dockPanelProzessDaten.Options.ShowCloseButton = false;
			this.dockPanelProzessDaten.SavedDock = DevExpress.XtraBars.Docking.DockingStyle.Right;
			this.dockPanelProzessDaten.SavedIndex = 0;
			this.dockPanelProzessDaten.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
			// 
			// dockPanel1_Container
			// 
			this.dockPanel1_Container.Controls.Add(this.controlProcessData1);
			resources.ApplyResources(this.dockPanel1_Container, "dockPanel1_Container");
			this.dockPanel1_Container.Name = "dockPanel1_Container";
			// 
			// controlProcessData1
			// 
			resources.ApplyResources(this.controlProcessData1, "controlProcessData1");
			this.controlProcessData1.Name = "controlProcessData1";
			// 
			// processDataTableBindingSource
			// 
			this.processDataTableBindingSource.DataMember = "ProcessDataTable";
			this.processDataTableBindingSource.DataSource = this.processDataSet;
			// 
			// processDataSet
			// 
			this.processDataSet.DataSetName = "ProcessDataSet";
			this.processDataSet.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
			// 
			// navBarGroup1
			// 
			resources.ApplyResources(this.navBarGroup1, "navBarGroup1");
			this.navBarGroup1.Expanded = true;
			this.navBarGroup1.Name = "navBarGroup1";
			// 
			// barManager1
			// 
			this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
				this.barMainMenu});
			this.barManager1.Controller = this.barAndDockingController1;
			this.barManager1.DockControls.Add(this.barDockControlTop);
			this.barManager1.DockControls.Add(this.barDockControlBottom);
			this.barManager1.DockControls.Add(this.barDockControlLeft);
			this.barManager1.DockControls.Add(this.barDockControlRight);
			this.barManager1.DockManager = this.dockManager1;
			this.barManager1.Form = this;
			this.barManager1.Images = this.imageList1;
			this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
				this.barSubItem1,
				this.barButtonNew,
				this.barButtonOpen,
				this.barButtonItemLoadFromRod4plus,
				this.barButtonItemSaveFile,
				this.barButtonSaveAs,
				this.barButtonItemSaveRod4,
				this.barButtonExit,
				this.D,
				this.barButtonItemGerman,
				this.barButtonItemEnglish,
				this.barButtonItemItalian,
				this.barButtonItemFrench,
				this.barSubItemHelp,
				barButtonDataSheet,
				this.barButtonTechnicalDescription,
				this.barButtonSoftwareDescription,
				this.barToolbarsListItem1,
				this.barButtonStatus,
				this.barSubItemLanguage,
				this.barButtonItemGermanLang,
				this.barButtonItemEnglishLang,
				this.barButtonItemAbout,
				this.barItemSettings,
				this.barItemConfiguration,
				this.barItemStartRodSoft,
				this.barItemRecord});
			this.barManager1.MainMenu = this.barMainMenu;
			this.barManager1.MaxItemId = 112;
			this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
				this.repositoryItemTextEdit1,
				this.repositoryItemComboBox1,
				this.repositoryItemTextEdit2,
				this.repositoryItemComboBox2,
				this.repositoryItemTrackBar1,
				this.repositoryItemTrackBar2,
				this.repositoryItemProgressBar1,
				this.repositoryItemComboBoxY3,
				this.repositoryItemTextEdit3,
				this.repositoryItemTextEdit4,
				this.repositoryItemComboBoxActivePort,
				this.repositoryItemRadioGroup1});
			// 
			// barMainMenu
			// 
			this.barMainMenu.BarName = "Custom 3";
			this.barMainMenu.DockCol = 0;
			this.barMainMenu.DockRow = 0;
			this.barMainMenu.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.barMainMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
				new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem1),
				new DevExpress.XtraBars.LinkPersistInfo(this.barItemConfiguration),
				new DevExpress.XtraBars.LinkPersistInfo(this.barItemSettings),
				new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemHelp)});
			this.barMainMenu.OptionsBar.AllowQuickCustomization = false;
			this.barMainMenu.OptionsBar.DisableClose = true;
			this.barMainMenu.OptionsBar.DisableCustomization = true;
			this.barMainMenu.OptionsBar.DrawDragBorder = false;
			this.barMainMenu.OptionsBar.MultiLine = true;
			this.barMainMenu.OptionsBar.UseWholeRow = true;
			resources.ApplyResources(this.barMainMenu, "barMainMenu");
			// 
			// barSubItem1
			// 
			resources.ApplyResources(this.barSubItem1, "barSubItem1");
			this.barSubItem1.Id = 0;
			this.barSubItem1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
				new DevExpress.XtraBars.LinkPersistInfo(this.barButtonNew),
				new DevExpress.XtraBars.LinkPersistInfo(this.barButtonOpen),
				new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemSaveFile, true),
				new DevExpress.XtraBars.LinkPersistInfo(this.barButtonSaveAs),
				new DevExpress.XtraBars.LinkPersistInfo(this.barItemRecord, true),
				new DevExpress.XtraBars.LinkPersistInfo(this.barButtonExit, true)});
			this.barSubItem1.Name = "barSubItem1";
			// 
			// barButtonNew
			// 
			resources.ApplyResources(this.barButtonNew, "barButtonNew");
			this.barButtonNew.Id = 2;
			this.barButtonNew.ImageIndex = 0;
			this.barButtonNew.Name = "barButtonNew";
			this.barButtonNew.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonNew_ItemClick);
			// 
			// barButtonOpen
			// 
			resources.ApplyResources(this.barButtonOpen, "barButtonOpen");
			this.barButtonOpen.Id = 3;
			this.barButtonOpen.Name = "barButtonOpen";
			this.barButtonOpen.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonOpen_ItemClick);
			// 
			// barButtonItemSaveFile
			// 
			resources.ApplyResources(this.barButtonItemSaveFile, "barButtonItemSaveFile");
			this.barButtonItemSaveFile.Id = 5;
			this.barButtonItemSaveFile.ImageIndex = 1;
			this.barButtonItemSaveFile.Name = "barButtonItemSaveFile";
			this.barButtonItemSaveFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemSaveFile_ItemClick);
			// 
			// barButtonSaveAs
			// 
			resources.ApplyResources(this.barButtonSaveAs, "barButtonSaveAs");
			this.barButtonSaveAs.Id = 6;
			this.barButtonSaveAs.Name = "barButtonSaveAs";
			this.barButtonSaveAs.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonSaveAs_ItemClick);
			// 
			// barItemRecord
			// 
			resources.ApplyResources(this.barItemRecord, "barItemRecord");
			this.barItemRecord.Id = 111;
			this.barItemRecord.Name = "barItemRecord";
			this.barItemRecord.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barItemRecord_ItemClick);
			// 
			// barButtonExit
			// 
			resources.ApplyResources(this.barButtonExit, "barButtonExit");
			this.barButtonExit.Id = 10;
			this.barButtonExit.Name = "barButtonExit";
			this.barButtonExit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonExit_ItemClick);
			// 
			// barItemConfiguration
			// 
			resources.ApplyResources(this.barItemConfiguration, "barItemConfiguration");
			this.barItemConfiguration.Id = 109;
			this.barItemConfiguration.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
				new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barItemStartRodSoft, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
				new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemLoadFromRod4plus, true),
				new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemSaveRod4)});
			this.barItemConfiguration.Name = "barItemConfiguration";
			// 
			// barItemStartRodSoft
			// 
			resources.ApplyResources(this.barItemStartRodSoft, "barItemStartRodSoft");
			this.barItemStartRodSoft.Id = 110;
			this.barItemStartRodSoft.Name = "barItemStartRodSoft";
			this.barItemStartRodSoft.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barItemStartRodSoft_ItemClick);
			// 
			// barButtonItemLoadFromRod4plus
			// 
			resources.ApplyResources(this.barButtonItemLoadFromRod4plus, "barButtonItemLoadFromRod4plus");
			this.barButtonItemLoadFromRod4plus.Id = 4;
			this.barButtonItemLoadFromRod4plus.ImageIndex = 12;
			this.barButtonItemLoadFromRod4plus.Name = "barButtonItemLoadFromRod4plus";
			this.barButtonItemLoadFromRod4plus.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemLoadFromRod4plus_ItemClick);
			// 
			// barButtonItemSaveRod4
			// 
			resources.ApplyResources(this.barButtonItemSaveRod4, "barButtonItemSaveRod4");
			this.barButtonItemSaveRod4.Id = 7;
			this.barButtonItemSaveRod4.ImageIndex = 12;
			this.barButtonItemSaveRod4.Name = "barButtonItemSaveRod4";
			this.barButtonItemSaveRod4.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemSaveRod4_ItemClick);
			// 
			// barItemSettings
			// 
			resources.ApplyResources(this.barItemSettings, "barItemSettings");
			this.barItemSettings.Id = 63;
			this.barItemSettings.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
				new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemLanguage)});
			this.barItemSettings.Name = "barItemSettings";
			// 
			// barSubItemLanguage
			// 
			resources.ApplyResources(this.barSubItemLanguage, "barSubItemLanguage");
			this.barSubItemLanguage.Id = 78;
			this.barSubItemLanguage.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
				new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemGermanLang),
				new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemEnglishLang)});
			this.barSubItemLanguage.Name = "barSubItemLanguage";
			// 
			// barButtonItemGermanLang
			// 
			resources.ApplyResources(this.barButtonItemGermanLang, "barButtonItemGermanLang");
			this.barButtonItemGermanLang.Id = 79;
			this.barButtonItemGermanLang.ImageIndex = 2;
			this.barButtonItemGermanLang.Name = "barButtonItemGermanLang";
			this.barButtonItemGermanLang.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemGermanLang_ItemClick);
			// 
			// barButtonItemEnglishLang
			// 
			resources.ApplyResources(this.barButtonItemEnglishLang, "barButtonItemEnglishLang");
			this.barButtonItemEnglishLang.Id = 80;
			this.barButtonItemEnglishLang.ImageIndex = 3;
			this.barButtonItemEnglishLang.Name = "barButtonItemEnglishLang";
			this.barButtonItemEnglishLang.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemEnglishLang_ItemClick);
			// 
			// barSubItemHelp
			// 
			resources.ApplyResources(this.barSubItemHelp, "barSubItemHelp");
			this.barSubItemHelp.Id = 23;
			this.barSubItemHelp.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
				new DevExpress.XtraBars.LinkPersistInfo(barButtonDataSheet),
				new DevExpress.XtraBars.LinkPersistInfo(this.barButtonTechnicalDescription),
				new DevExpress.XtraBars.LinkPersistInfo(this.barButtonSoftwareDescription),
				new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemAbout, true)});
			this.barSubItemHelp.Name = "barSubItemHelp";
			// 
			// barButtonTechnicalDescription
			// 
			resources.ApplyResources(this.barButtonTechnicalDescription, "barButtonTechnicalDescription");
			this.barButtonTechnicalDescription.Id = 25;
			this.barButtonTechnicalDescription.ImageIndex = 5;
			this.barButtonTechnicalDescription.Name = "barButtonTechnicalDescription";
			this.barButtonTechnicalDescription.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonTechnicalDescription_ItemClick);
			// 
			// barButtonSoftwareDescription
			// 
			resources.ApplyResources(this.barButtonSoftwareDescription, "barButtonSoftwareDescription");
			this.barButtonSoftwareDescription.Id = 26;
			this.barButtonSoftwareDescription.ImageIndex = 5;
			this.barButtonSoftwareDescription.Name = "barButtonSoftwareDescription";
			this.barButtonSoftwareDescription.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonSoftwareDescription_ItemClick);
			// 
			// barButtonItemAbout
			// 
			resources.ApplyResources(this.barButtonItemAbout, "barButtonItemAbout");
			this.barButtonItemAbout.Id = 28;
			this.barButtonItemAbout.Name = "barButtonItemAbout";
			this.barButtonItemAbout.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemAbout_ItemClick);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "New.png");
			this.imageList1.Images.SetKeyName(1, "Diskette.png");
			this.imageList1.Images.SetKeyName(2, "FLGGERM.ICO");
			this.imageList1.Images.SetKeyName(3, "FLGUK.ICO");
			this.imageList1.Images.SetKeyName(4, "ToolBox.png");
			this.imageList1.Images.SetKeyName(5, "pdf.jpg");
			// 
			// D
			// 
			resources.ApplyResources(this.D, "D");
			this.D.Id = 12;
			this.D.ImageIndex = 6;
			this.D.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
				new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemGerman),
				new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemEnglish),
				new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemItalian),
				new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemFrench)});
			this.D.Name = "D";
			// 
			// barButtonItemGerman
			// 
			resources.ApplyResources(this.barButtonItemGerman, "barButtonItemGerman");
			this.barButtonItemGerman.Id = 17;
			this.barButtonItemGerman.ImageIndex = 6;
			this.barButtonItemGerman.Name = "barButtonItemGerman";
			// 
			// barButtonItemEnglish
			// 
			resources.ApplyResources(this.barButtonItemEnglish, "barButtonItemEnglish");
			this.barButtonItemEnglish.Id = 18;
			this.barButtonItemEnglish.ImageIndex = 7;
			this.barButtonItemEnglish.Name = "barButtonItemEnglish";
			// 
			// barButtonItemItalian
			// 
			resources.ApplyResources(this.barButtonItemItalian, "barButtonItemItalian");
			this.barButtonItemItalian.Id = 21;
			this.barButtonItemItalian.ImageIndex = 4;
			this.barButtonItemItalian.Name = "barButtonItemItalian";
			// 
			// barButtonItemFrench
			// 
			resources.ApplyResources(this.barButtonItemFrench, "barButtonItemFrench");
			this.barButtonItemFrench.Id = 22;
			this.barButtonItemFrench.ImageIndex = 5;
			this.barButtonItemFrench.Name = "barButtonItemFrench";
			// 
			// barToolbarsListItem1
			// 
			resources.ApplyResources(this.barToolbarsListItem1, "barToolbarsListItem1");
			this.barToolbarsListItem1.Id = 43;
			this.barToolbarsListItem1.Name = "barToolbarsListItem1";
			// 
			// barButtonStatus
			// 
			resources.ApplyResources(this.barButtonStatus, "barButtonStatus");
			this.barButtonStatus.Id = 75;
			this.barButtonStatus.Name = "barButtonStatus";
			// 
			// repositoryItemTextEdit1
			// 
			resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			// 
			// repositoryItemComboBox1
			// 
			resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
			this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
			this.repositoryItemComboBox1.Items.AddRange(new object[] {
				resources.GetString("repositoryItemComboBox1.Items"),
				resources.GetString("repositoryItemComboBox1.Items1"),
				resources.GetString("repositoryItemComboBox1.Items2"),
				resources.GetString("repositoryItemComboBox1.Items3"),
				resources.GetString("repositoryItemComboBox1.Items4"),
				resources.GetString("repositoryItemComboBox1.Items5"),
				resources.GetString("repositoryItemComboBox1.Items6"),
				resources.GetString("repositoryItemComboBox1.Items7"),
				resources.GetString("repositoryItemComboBox1.Items8")});
			this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
			// 
			// repositoryItemTextEdit2
			// 
			resources.ApplyResources(this.repositoryItemTextEdit2, "repositoryItemTextEdit2");
			this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
			// 
			// repositoryItemComboBox2
			// 
			this.repositoryItemComboBox2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox2.Buttons"))))});
			this.repositoryItemComboBox2.Items.AddRange(new object[] {
				resources.GetString("repositoryItemComboBox2.Items"),
				resources.GetString("repositoryItemComboBox2.Items1"),
				resources.GetString("repositoryItemComboBox2.Items2"),
				resources.GetString("repositoryItemComboBox2.Items3"),
				resources.GetString("repositoryItemComboBox2.Items4"),
				resources.GetString("repositoryItemComboBox2.Items5"),
				resources.GetString("repositoryItemComboBox2.Items6"),
				resources.GetString("repositoryItemComboBox2.Items7"),
				resources.GetString("repositoryItemComboBox2.Items8")});
			this.repositoryItemComboBox2.LookAndFeel.SkinName = "iMaginary";
			this.repositoryItemComboBox2.LookAndFeel.UseDefaultLookAndFeel = false;
			this.repositoryItemComboBox2.Name = "repositoryItemComboBox2";
			// 
			// repositoryItemTrackBar1
			// 
			this.repositoryItemTrackBar1.LookAndFeel.SkinName = "iMaginary";
			this.repositoryItemTrackBar1.LookAndFeel.UseDefaultLookAndFeel = false;
			this.repositoryItemTrackBar1.Name = "repositoryItemTrackBar1";
			// 
			// repositoryItemTrackBar2
			// 
			this.repositoryItemTrackBar2.LookAndFeel.SkinName = "iMaginary";
			this.repositoryItemTrackBar2.LookAndFeel.UseDefaultLookAndFeel = false;
			this.repositoryItemTrackBar2.Name = "repositoryItemTrackBar2";
			// 
			// repositoryItemProgressBar1
			// 
			this.repositoryItemProgressBar1.LookAndFeel.SkinName = "iMaginary";
			this.repositoryItemProgressBar1.LookAndFeel.UseDefaultLookAndFeel = false;
			this.repositoryItemProgressBar1.Name = "repositoryItemProgressBar1";
			// 
			// repositoryItemComboBoxY3
			// 
			resources.ApplyResources(this.repositoryItemComboBoxY3, "repositoryItemComboBoxY3");
			this.repositoryItemComboBoxY3.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxY3.Buttons"))))});
			this.repositoryItemComboBoxY3.Name = "repositoryItemComboBoxY3";
			// 
			// repositoryItemTextEdit3
			// 
			resources.ApplyResources(this.repositoryItemTextEdit3, "repositoryItemTextEdit3");
			this.repositoryItemTextEdit3.Name = "repositoryItemTextEdit3";
			// 
			// repositoryItemTextEdit4
			// 
			resources.ApplyResources(this.repositoryItemTextEdit4, "repositoryItemTextEdit4");
			this.repositoryItemTextEdit4.Name = "repositoryItemTextEdit4";
			// 
			// repositoryItemComboBoxActivePort
			// 
			resources.ApplyResources(this.repositoryItemComboBoxActivePort, "repositoryItemComboBoxActivePort");
			this.repositoryItemComboBoxActivePort.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxActivePort.Buttons"))))});
			this.repositoryItemComboBoxActivePort.Items.AddRange(new object[] {
				resources.GetString("repositoryItemComboBoxActivePort.Items"),
				resources.GetString("repositoryItemComboBoxActivePort.Items1")});
			this.repositoryItemComboBoxActivePort.Name = "repositoryItemComboBoxActivePort";
			// 
			// repositoryItemRadioGroup1
			// 
			this.repositoryItemRadioGroup1.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
				new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("repositoryItemRadioGroup1.Items"), resources.GetString("repositoryItemRadioGroup1.Items1")),
				new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("repositoryItemRadioGroup1.Items2"), resources.GetString("repositoryItemRadioGroup1.Items3"))});
			this.repositoryItemRadioGroup1.Name = "repositoryItemRadioGroup1";
			// 
			// xtraTabbedMdiManager1
			// 
			this.xtraTabbedMdiManager1.AllowDragDrop = DevExpress.Utils.DefaultBoolean.False;
			this.xtraTabbedMdiManager1.Appearance.BackColor = System.Drawing.Color.DarkGray;
			this.xtraTabbedMdiManager1.Appearance.Options.UseBackColor = true;
			this.xtraTabbedMdiManager1.Controller = this.barAndDockingController1;
			this.xtraTabbedMdiManager1.HeaderButtons = DevExpress.XtraTab.TabButtons.None;
			this.xtraTabbedMdiManager1.HeaderButtonsShowMode = DevExpress.XtraTab.TabButtonShowMode.WhenNeeded;
			this.xtraTabbedMdiManager1.MdiParent = this;
			// 
			// openFileDialog1
			// 
			resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
			// 
			// ribbonPage1
			// 
			this.ribbonPage1.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
				this.ribbonPageGroup1});
			this.ribbonPage1.Name = "ribbonPage1";
			resources.ApplyResources(this.ribbonPage1, "ribbonPage1");
			// 
			// ribbonPageGroup1
			// 
			this.ribbonPageGroup1.Name = "ribbonPageGroup1";
			resources.ApplyResources(this.ribbonPageGroup1, "ribbonPageGroup1");
			// 
			// saveFileDialog1
			// 
			resources.ApplyResources(this.saveFileDialog1, "saveFileDialog1");
			// 
			// barButtonItem20
			// 
			resources.ApplyResources(this.barButtonItem20, "barButtonItem20");
			this.barButtonItem20.Id = 46;
			this.barButtonItem20.Name = "barButtonItem20";
			// 
			// barEditItemLoadFromRod4plus
			// 
			resources.ApplyResources(this.barEditItemLoadFromRod4plus, "barEditItemLoadFromRod4plus");
			this.barEditItemLoadFromRod4plus.Edit = this.repositoryItemTrackBar1;
			this.barEditItemLoadFromRod4plus.Id = 51;
			this.barEditItemLoadFromRod4plus.Name = "barEditItemLoadFromRod4plus";
			// 
			// gridColumn1
			// 
			resources.ApplyResources(this.gridColumn1, "gridColumn1");
			this.gridColumn1.Name = "gridColumn1";
			// 
			// defaultLookAndFeel1
			// 
			this.defaultLookAndFeel1.LookAndFeel.SkinName = "iMaginary";
			// 
			// processRodSoft
			// 
			this.processRodSoft.StartInfo.Domain = "";
			this.processRodSoft.StartInfo.LoadUserProfile = false;
			this.processRodSoft.StartInfo.Password = null;
			this.processRodSoft.StartInfo.StandardErrorEncoding = null;
			this.processRodSoft.StartInfo.StandardOutputEncoding = null;
			this.processRodSoft.StartInfo.UserName = "";
			this.processRodSoft.SynchronizingObject = this;
			this.processRodSoft.Exited += new System.EventHandler(this.processRodSoft_Exited);
			// 
			// bgWorkerDisplay
			// 
			this.bgWorkerDisplay.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerDisplay_DoWork);
			// 
			// FormMain
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.hideContainerRight);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.IsMdiContainer = true;
			this.Name = "FormMain";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
			this.Load += new System.EventHandler(this.FormMain_Load);
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dockManager1)).EndInit();
			this.hideContainerRight.ResumeLayout(false);
			this.dockpanelToolbox.ResumeLayout(false);
			this.dockPanel2_Container.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.navBarControl1)).EndInit();
			this.navBarControl1.ResumeLayout(false);
			this.navBarGroupControlContainer1.ResumeLayout(false);
			this.tableLayoutPanel2.ResumeLayout(false);
			this.navBarGroupControlContainer3.ResumeLayout(false);
			this.dockPanelProzessDaten.ResumeLayout(false);
			this.dockPanel1_Container.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.processDataTableBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.processDataSet)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTrackBar1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTrackBar2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxY3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxActivePort)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemRadioGroup1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.xtraTabbedMdiManager1)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	} // class FormMain
} // namespace BriviNex
