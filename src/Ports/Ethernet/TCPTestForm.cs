using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Windows.Forms;

using DevExpress.XtraEditors;

namespace BriviNex.Ports.Ethernet
{
    /// <summary>
    /// Runs EthernetPortCheck on a background worker and shows each of its four steps (address,
    /// ping, connection, data transmission) as it reports. Result tells whether all passed.
    /// </summary>
    public class TCPTestForm : XtraForm
    {
        private const int STEPS = 4;

        private readonly Label[] results = new Label[STEPS];
        private readonly SimpleButton closeButton = new SimpleButton();
        private readonly BackgroundWorker worker = new BackgroundWorker();
        private IPAddress address;
        private bool result;

        public TCPTestForm()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TCPTestForm));
            Text = resources.GetString("$this.Text");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(460, 40 + STEPS * 28);

            for (int step = 0; step < STEPS; step++)
            {
                Label caption = new Label();
                caption.Text = resources.GetString("step" + (step + 1) + ".Text");
                caption.SetBounds(12, 12 + step * 28, 150, 24);
                results[step] = new Label();
                results[step].SetBounds(170, 12 + step * 28, 280, 24);
                Controls.Add(caption);
                Controls.Add(results[step]);
            }
            closeButton.Text = UIMessages.LabelCancel;
            closeButton.SetBounds(360, 8 + STEPS * 28, 88, 26);
            closeButton.Click += (sender, e) => Close();
            Controls.Add(closeButton);

            worker.WorkerReportsProgress = true;
            worker.DoWork += (sender, e) => e.Result = new EthernetPortCheck(worker, address).Check();
            worker.ProgressChanged += new ProgressChangedEventHandler(worker_ProgressChanged);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
        }

        /// <summary>
        /// True when every step passed; false while running and when the user closed the form
        /// before the end.
        /// </summary>
        public bool Result
        {
            get { return result; }
        }

        public void Initialize(IPAddress address)
        {
            this.address = address;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// The progress is the number of the step, the user state its error message or null.
        /// </summary>
        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (IsDisposed)
            {
                return;
            }
            string message = e.UserState as string;
            Label label = results[e.ProgressPercentage - 1];
            label.Text = message == null ? UIMessages.LabelOk : UIMessages.LabelNotOk + ": " + message;
            label.ForeColor = message == null ? Color.DarkGreen : Color.DarkRed;
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (IsDisposed)
            {
                return;
            }
            result = e.Error == null && (bool)e.Result;
            closeButton.Text = UIMessages.LabelClose;
        }
    }
}
