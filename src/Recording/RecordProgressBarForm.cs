/*
 * Always-on-top dialog that shows recording progress as a bar and a read-only text, with one
 * button that closes it. Progress only moves forward. When the bar reaches its maximum, the text
 * switches to a finished message and the button to a close caption.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using BriviNex.Config;

namespace BriviNex.Recording
{
	/// <summary>
	/// Summary description for RecordProgressBarForm.
	/// </summary>
	public class RecordProgressBarForm : DevExpress.XtraEditors.XtraForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private BriviNex.Config.Configuration configuration;
		private DevExpress.XtraEditors.ProgressBarControl progressBar;
		private DevExpress.XtraEditors.MemoEdit memoEdit;
		private DevExpress.XtraEditors.SimpleButton buttonCancel;

		public RecordProgressBarForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public void Initialize( Configuration config )
		{
			this.configuration = config;
			// Resets the bar so a reused dialog starts empty and SetProgress can move forward
			// again.
			progressBar.Position = 0;
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		public void SetText( string text )
		{
			memoEdit.Text = text;
		}

		public void SetProgress( int percentage )
		{
			// Values not above the current position are ignored, so at 40 a call with 30 does
			// nothing.
			if( progressBar.Position < percentage )
			{
				progressBar.Position = percentage;

				if( progressBar.Position == progressBar.Properties.Maximum )
				{
					memoEdit.Text = UIMessages.MsgFinishedGrabbing;
					buttonCancel.Text = UIMessages.LabelClose;
				}
			}
		}

		private void RecordProgressBarForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// A user-initiated close is cancelled unless the button has focus, so the dialog stays
			// open unless closed while the button has focus.
			if( e.CloseReason == CloseReason.UserClosing && !buttonCancel.Focused )
			{
				e.Cancel = true;
			}
		}

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion Component Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecordProgressBarForm));
			this.progressBar = new DevExpress.XtraEditors.ProgressBarControl();
			this.memoEdit = new DevExpress.XtraEditors.MemoEdit();
			this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.progressBar.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.memoEdit.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// progressBar
			// 
			resources.ApplyResources(this.progressBar, "progressBar");
			this.progressBar.Name = "progressBar";
			this.progressBar.Properties.Step = 1;
			// 
			// memoEdit
			// 
			resources.ApplyResources(this.memoEdit, "memoEdit");
			this.memoEdit.Name = "memoEdit";
			this.memoEdit.Properties.ReadOnly = true;
			this.memoEdit.Properties.ScrollBars = System.Windows.Forms.ScrollBars.None;
			this.memoEdit.TabStop = false;
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// RecordProgressBarForm
			// 
			this.CancelButton = this.buttonCancel;
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.memoEdit);
			this.Controls.Add(this.progressBar);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RecordProgressBarForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.TopMost = true;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RecordProgressBarForm_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.progressBar.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.memoEdit.Properties)).EndInit();
			this.ResumeLayout(false);

		}
	}
}
