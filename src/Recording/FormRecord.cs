/*
 * Lets the user record scan data to a file: a target file plus an overall volume and a maximum
 * file size, both entered in kilobytes. The OK button's Enabled state is recomputed whenever a
 * file is chosen or an editor validates. It requires both numbers to parse as positive and the
 * first target file to open exclusively. On OK the device link is prepared: ports are reopened,
 * segments are checked or transferred, the configuration is loaded and decoding is started. Then
 * the form hides, and a background worker writes decoded scan messages through ScanDataWriter
 * while a modal RecordProgressBarForm shows its progress. When the worker ends, the port is closed
 * and this form either reappears (cancelled) or closes.
 */
#region Using Directives

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

using BriviNex.Config;

#endregion //Using Directives

namespace BriviNex.Recording {
    public class FormRecord : XtraForm {
        #region Fields

        private IContainer components;

        private Label label1;
        private Label label2;
        private SimpleButton closeButton;
        private LabelControl labelControl1;
        private SimpleButton okButton;
        private SimpleButton cancelButton;
        private LabelControl labelControl2;
        private OpenFileDialog openFileDialog;
        private SimpleButton chooseFileButton;
        private LabelControl labelControl3;
        private TextEdit textEditOverallVolume;
        private TextEdit textEditMaxFileSize;
        private LabelControl labelControl4;
        private ToolTipController toolTipController1;
        private BackgroundWorker bgWorkerRecord;
        private LabelControl labelFileName;

        /// <summary>
        /// Created anew on each OK click; the ProgressChanged and RunWorkerCompleted handlers
        /// update or close this instance on the UI thread.
        /// </summary>
        private RecordProgressBarForm progressBarForm;
        private Configuration configuration;
        /// <summary>
        /// The label's designer text, captured before any file is chosen, so ValidateTargetFileName
        /// can treat it as "no file selected".
        /// </summary>
        private string defaultFileNameValue;
        // The entries in bytes, read on the thread of the editors for the recording worker.
        private long overallVolume;
        /// <summary>
        /// Set in okButton_Click just before the worker starts; for example, an entry of 500
        /// becomes 512000 bytes.
        /// </summary>
        private long maxFileSize;

        #endregion //Fields


        #region Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// required method for Designer support - do not modify.
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
         {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormRecord));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.closeButton = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.okButton = new DevExpress.XtraEditors.SimpleButton();
            this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.chooseFileButton = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.textEditOverallVolume = new DevExpress.XtraEditors.TextEdit();
            this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            this.textEditMaxFileSize = new DevExpress.XtraEditors.TextEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.bgWorkerRecord = new System.ComponentModel.BackgroundWorker();
            this.labelFileName = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.textEditOverallVolume.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMaxFileSize.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.toolTipController1.SetSuperTip(this.label1, null);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.toolTipController1.SetSuperTip(this.label2, null);
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.LookAndFeel.SkinName = "iMaginary";
            this.closeButton.LookAndFeel.UseDefaultLookAndFeel = false;
            this.closeButton.Name = "closeButton";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.LineLocation = DevExpress.XtraEditors.LineLocation.Bottom;
            this.labelControl2.Name = "labelControl2";
            // 
            // openFileDialog
            // 
            this.openFileDialog.CheckFileExists = false;
            this.openFileDialog.DefaultExt = "csv";
            resources.ApplyResources(this.openFileDialog, "openFileDialog");
            this.openFileDialog.RestoreDirectory = true;
            // 
            // chooseFileButton
            // 
            resources.ApplyResources(this.chooseFileButton, "chooseFileButton");
            this.chooseFileButton.Name = "chooseFileButton";
            this.chooseFileButton.Click += new System.EventHandler(this.chooseFileButton_Click);
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.LineLocation = DevExpress.XtraEditors.LineLocation.Bottom;
            this.labelControl3.Name = "labelControl3";
            // 
            // textEditOverallVolume
            // 
            resources.ApplyResources(this.textEditOverallVolume, "textEditOverallVolume");
            this.textEditOverallVolume.Name = "textEditOverallVolume";
            this.textEditOverallVolume.ToolTipController = this.toolTipController1;
            this.textEditOverallVolume.InvalidValue += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(this.textEdit_InvalidValue);
            this.textEditOverallVolume.Validating += new System.ComponentModel.CancelEventHandler(this.textEditOverallVolume_Validating);
            // 
            // textEditMaxFileSize
            // 
            resources.ApplyResources(this.textEditMaxFileSize, "textEditMaxFileSize");
            this.textEditMaxFileSize.Name = "textEditMaxFileSize";
            this.textEditMaxFileSize.ToolTipController = this.toolTipController1;
            this.textEditMaxFileSize.InvalidValue += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(this.textEdit_InvalidValue);
            this.textEditMaxFileSize.Validating += new System.ComponentModel.CancelEventHandler(this.textEditMaxFileSize_Validating);
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.LineLocation = DevExpress.XtraEditors.LineLocation.Bottom;
            this.labelControl4.Name = "labelControl4";
            // 
            // bgWorkerRecord
            // 
            this.bgWorkerRecord.WorkerReportsProgress = true;
            this.bgWorkerRecord.WorkerSupportsCancellation = true;
            this.bgWorkerRecord.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerRecord_DoWork);
            this.bgWorkerRecord.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorkerRecord_RunWorkerCompleted);
            this.bgWorkerRecord.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgWorkerRecord_ProgressChanged);
            // 
            // labelFileName
            // 
            resources.ApplyResources(this.labelFileName, "labelFileName");
            this.labelFileName.LineLocation = DevExpress.XtraEditors.LineLocation.Bottom;
            this.labelFileName.Name = "labelFileName";
            // 
            // FormRecord
            // 
            this.CancelButton = this.cancelButton;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.labelFileName);
            this.Controls.Add(this.textEditMaxFileSize);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.textEditOverallVolume);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.chooseFileButton);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormRecord";
            this.ShowInTaskbar = false;
            this.toolTipController1.SetSuperTip(this, null);
            ((System.ComponentModel.ISupportInitialize)(this.textEditOverallVolume.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMaxFileSize.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FormRecord" /> class.
        /// </summary>
        public FormRecord()
         {
            InitializeComponent();
            // Must run after InitializeComponent, because the label text only comes from the
            // resources at that point.
            defaultFileNameValue = labelFileName.Text;
        }

        /// <summary>
        /// Initialize the form controls with settings from the given configuration.
        /// </summary>
        /// <param name="config">The configuration.</param>
        public void Initialize(Configuration config) {
            // Only stores the reference; okButton_Click and the recording worker both depend on
            // it, so it must be called before OK is pressed.
            configuration = config;
        }

        /// <summary>
        /// Returns true only if the first file of the output series is not read-only and can be
        /// opened with exclusive read/write access. Any exception counts as failure. A missing file
        /// is created empty as a side effect of the check.
        /// </summary>
        bool ValidateTargetFileName(string fileName) {
            if (fileName == null || fileName.Length == 0 || fileName.Equals(defaultFileNameValue)) {
                return false;
            }

            // Only the file with minor index 0 is checked, not later files the writer may produce
            // when it splits by size.
            string firstFileName = ScanDataWriter.GetMinorFileName(fileName, 0);
            try {
                FileInfo fi = new FileInfo(firstFileName);
                if (fi.Exists && fi.IsReadOnly) {
                    return false;
                }

                FileStream fs;
                try {
                    // FileMode.OpenOrCreate creates the file, or leaves an existing file's content,
                    // while it is opened with exclusive access.
                    fs = fi.Open(FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                    fs.Close();
                } catch (Exception) {
                    return false;
                }
            } catch (Exception)
            {
                return false;
            }

            return true;
        }

        bool ValidateOverallVolume() {
            long val = 0;
            // Non-numeric text, 0 and negative numbers fail.
            if (!long.TryParse(textEditOverallVolume.Text, out val) || val <= 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same rule as ValidateOverallVolume, applied to the maximum file size editor.
        /// </summary>
        bool ValidateMaxFileSize() {
            long val = 0;
            if (!long.TryParse(textEditMaxFileSize.Text, out val) || val <= 0) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A cancelled dialog leaves the previous choice untouched. The full path goes into the
        /// label's Tag, while the label shows only the parent folder and name, e.g.
        /// C:\data\run\scan.csv is shown as "...\run\scan.csv".
        /// </summary>
        void chooseFileButton_Click(object sender, EventArgs e) {
            if (openFileDialog.ShowDialog(this) == DialogResult.OK) {
                labelFileName.Tag = openFileDialog.FileName;
                FileInfo fi = new FileInfo(openFileDialog.FileName);
                labelFileName.Text = "...\\" + fi.Directory.Name + "\\" + fi.Name;

                // Short-circuit order means the file check, which opens or creates the file, runs
                // only when both numbers are valid.
                okButton.Enabled = ValidateMaxFileSize() && ValidateOverallVolume() && ValidateTargetFileName(labelFileName.Tag as string);
            }
        }

        /// <summary>
        /// Each failing preparation step returns with this form still visible, after any message
        /// has been shown; the finally block restores the cursor on every path.
        /// </summary>
        void okButton_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                try {
                    // When process data and configuration share one channel, the open port is left
                    // as it is.
                    if (configuration.ProcessDataPort.IsOpen && configuration.ProcessDataChannel != configuration.ConfigurationChannel) {
                        configuration.ProcessDataPort.Close();
                    }
                    // A false result returns without a message of its own.
                    if (!configuration.OpenConfigurationPort(true)) {
                        return;
                    }
                } catch (Exception ex) {
                    MessageBox.Show(this, ex.Message, UIMessages.MsgError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // On devices without the get-segments command and using the ROD4plus ASCII
                // protocol, local segments must exist and be sent with SetSegments; a null result
                // counts as a failed transfer.
                if (!configuration.DeviceCapabilities.CommandGetSegments) {
                    BriviNex.Protocols.ProtocolId id = configuration.ConfigurationPort.GetProtocol();
                    if (id == BriviNex.Protocols.ProtocolId.ROD4plusAscii) {
                        BriviNex.Protocols.ROD4plus.ROD4plusAsciiProtocol protocol = configuration.Protocol as BriviNex.Protocols.ROD4plus.ROD4plusAsciiProtocol;
                        if (protocol != null && protocol.NumberOfActiveScanSegments == 0) {
                            MessageBox.Show(this, UIMessages.MsgNoLocalSegmentsConfigured, UIMessages.MsgWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                        if (protocol != null) {
                            try {
                                if (configuration.SetSegments() == null) {
                                    MessageBox.Show(this, UIMessages.MsgSegmentsTransferFailed, UIMessages.MsgError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return;
                                }
                            } catch (Exception ex) {
                                MessageBox.Show(this, ex.Message, UIMessages.MsgError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                        }
                    }
                }

                try
                {
                    // For devices that do support the get-segments command, the segment count is
                    // checked only after loading from the device.
                    if (configuration.LoadFromRod4plus())
                    {
                        if (configuration.DeviceCapabilities.CommandGetSegments)
                        {
                            BriviNex.Protocols.ROD4plus.ROD4plusAsciiProtocol protocol = configuration.Protocol as BriviNex.Protocols.ROD4plus.ROD4plusAsciiProtocol;
                            if (protocol != null && protocol.NumberOfActiveScanSegments == 0) {
                                MessageBox.Show(this, UIMessages.MsgNoLocalSegmentsConfigured, UIMessages.MsgWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                        }
                        // Decoding and data output are started here; the worker itself only waits
                        // for decoded messages.
                        if (configuration.OpenProcessDataPort())
                        {
                            configuration.ProcessDataPort.StartDecoding();
                            configuration.ProcessDataPort.StartProcessingDataOutput();
                        } else {
                            return;
                        }
                    } else {
                        MessageBox.Show(this, UIMessages.MsgErrorLoadingFromRod4plus, UIMessages.MsgError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, UIMessages.MsgError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                Hide();

                // Converts kilobytes to bytes, e.g. 2048 becomes 2097152.
                overallVolume = long.Parse(textEditOverallVolume.Text) * 1024;
                maxFileSize = long.Parse(textEditMaxFileSize.Text) * 1024;

                // If a previous run is still busy, no new run is started, but the progress form is
                // still shown.
                if (!bgWorkerRecord.IsBusy) {
                    bgWorkerRecord.RunWorkerAsync(configuration.ProcessDataPort);
                }

                progressBarForm = new RecordProgressBarForm();
                progressBarForm.Initialize(configuration);
                // ShowDialog blocks this handler until the progress form closes, either by the
                // user or by RunWorkerCompleted.
                DialogResult dr = progressBarForm.ShowDialog(this);

                // Requests cancellation; the worker sees it within one 40 ms wait and then closes
                // the writer.
                if (dr == DialogResult.Cancel) {
                    bgWorkerRecord.CancelAsync();
                    Show();
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }


        /// <summary>
        /// The same button also carries DialogResult.Cancel and is the form's CancelButton, so
        /// Escape triggers it.
        /// </summary>
        void cancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Setting e.Cancel keeps focus in the editor while its text is invalid.
        /// </summary>
        private void textEditOverallVolume_Validating(object sender, CancelEventArgs e) {
            e.Cancel = !ValidateOverallVolume();
            okButton.Enabled = ValidateMaxFileSize() && ValidateOverallVolume() && ValidateTargetFileName(labelFileName.Tag as string);
        }

        private void textEditMaxFileSize_Validating(object sender, CancelEventArgs e) {
            e.Cancel = !ValidateMaxFileSize();
            okButton.Enabled = ValidateMaxFileSize() && ValidateOverallVolume() && ValidateTargetFileName(labelFileName.Tag as string);
        }

        /// <summary>
        /// Shared by both number editors to show one common error text.
        /// </summary>
        private void textEdit_InvalidValue(object sender, InvalidValueExceptionEventArgs e) {
            e.ErrorText = UIMessages.MsgInvalidValue;
            e.ExceptionMode = ExceptionMode.DisplayError;
        }

        #endregion //Methods


        #region Background operations for recording

        /// <summary>
        /// Runs on the worker thread, reading messages from the port passed as argument. Recording
        /// stops once totalWritten plus the largest scan seen so far reaches overallVolume, so the
        /// next scan is not started when it might exceed the volume. Example: overall 1024000,
        /// written 1000000, largest scan 30000 gives 1030000, which stops with 100 percent. With
        /// 512000 written it reports 50 percent.
        /// </summary>
        private void bgWorkerRecord_DoWork(object sender, DoWorkEventArgs e)
        {
            BriviNex.Ports.ProcessDataPortBase portBase = e.Argument as BriviNex.Ports.ProcessDataPortBase;
            BriviNex.Messages.RODMessage lastMessage = null;

            // The writer receives the dialog's path, the same value stored in the label's Tag.
            ScanDataWriter writer = new ScanDataWriter(configuration.Protocol, openFileDialog.FileName, maxFileSize, overallVolume);

            long totalWritten = 0;
            long maxScanSize = 0;
            // The writer is closed when writing fails, too.
            try {
                while (!e.Cancel && !bgWorkerRecord.CancellationPending) {
                    // The 40 ms timeout lets the loop recheck cancellation even when no message
                    // arrives.
                    if (BriviNex.Ports.ProcessDataPortBase.MessageDecoded.WaitOne(40, false)) {
                        if (e.Cancel || bgWorkerRecord.CancellationPending) {
                            break;
                        }
                        BriviNex.Messages.RODMessage message = portBase.ReadMessage;
                        // The reference comparison skips a message object that has already been
                        // written.
                        if (message is BriviNex.Messages.RODMessageScanData && lastMessage != message) {
                            BriviNex.Messages.RODMessageScanData msgScanData = message as BriviNex.Messages.RODMessageScanData;
                            // The largest scan size so far is passed to the writer along with the
                            // data.
                            long written = writer.Write(msgScanData.ScanData, maxScanSize);
                            totalWritten += written;

                            if (written > maxScanSize) {
                                maxScanSize = written;
                            }

                            lastMessage = msgScanData;
                            int progressPercentage = 100;
                            if (totalWritten + maxScanSize < overallVolume) {
                                progressPercentage = (int)((100 * totalWritten) / overallVolume);
                            }
                            bgWorkerRecord.ReportProgress(progressPercentage, String.Format(UIMessages.MsgScanNumberFormatString, msgScanData.ScanData.Number));

                            if (totalWritten + maxScanSize >= overallVolume) {
                                break;
                            }
                        }
                    }
                }
            } finally {
                writer.Close();
            }
            // Sets e.Cancel so RunWorkerCompleted sees Cancelled and shows this form again instead
            // of closing it.
            if (bgWorkerRecord.CancellationPending) {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Runs on the UI thread; the string state carries the formatted scan number.
        /// </summary>
        private void bgWorkerRecord_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState is string) {
                progressBarForm.SetText(e.UserState as string);
            }
            progressBarForm.SetProgress(e.ProgressPercentage);
        }

        private void bgWorkerRecord_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The process data port is closed whether recording finished, was cancelled or failed.
            configuration.ProcessDataPort.Close();

            // A failed recording is told in its progress form.
            if (e.Error != null) {
                progressBarForm.SetText(e.Error.Message);
            }
            // A failed run arrives with Cancelled false, so it takes the Close branch like a
            // finished one.
            if (e.Cancelled) {
                progressBarForm.Close();
                Show();
            } else {
                Close();
            }
        }

        #endregion //Background operations for recording
    }
}
