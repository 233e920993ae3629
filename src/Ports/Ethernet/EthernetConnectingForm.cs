/*
 * Shows the scanner's address and port while a background worker calls Open on the configuration's
 * TCP connector, pausing after each failed try, until a try succeeds or cancellation is requested.
 * The worker starts only once the form is shown, and closing the form in any way asks it to stop.
 * Its completion handler runs on the UI thread and closes the form with OK only when it connected
 * and the form is still open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using BriviNex.Config;
using DevExpress.XtraEditors;

namespace BriviNex.Ports.Ethernet
{
    /// <summary>
    /// Connects the configuration's TCP connector to the scanner, trying again until it succeeds
    /// or the user cancels. Closes with OK once connected and with Abort when cancelled.
    /// </summary>
    public class EthernetConnectingForm : XtraForm
    {
        /// <summary>
        /// Pause in milliseconds before the first try when the device is just restarting, and
        /// between tries.
        /// </summary>
        private const int INITIAL_DELAY = 2000;
        private const int RETRY_DELAY = 500;

        private readonly Configuration configuration;
        private readonly bool initialDelay;
        private readonly BackgroundWorker worker = new BackgroundWorker();

        public EthernetConnectingForm(Configuration configuration, bool addressChange, bool initialDelay)
        {
            this.configuration = configuration;
            this.initialDelay = initialDelay;

            ComponentResourceManager resources = new ComponentResourceManager(typeof(EthernetConnectingForm));
            Text = resources.GetString("$this.Text");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(320, 90);

            Label address = new Label();
            address.Text = configuration.RODplusIPAddress + " : " + EthernetConstants.ROD4plusPort;
            address.SetBounds(12, 16, 296, 24);
            SimpleButton cancelButton = new SimpleButton();
            cancelButton.Text = UIMessages.LabelCancel;
            cancelButton.SetBounds(220, 52, 88, 26);
            cancelButton.DialogResult = DialogResult.Abort;
            Controls.Add(address);
            Controls.Add(cancelButton);
            CancelButton = cancelButton;

            worker.WorkerSupportsCancellation = true;
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            // The loop sees this request only between tries, so an Open or a pause already running
            // finishes first.
            FormClosing += (sender, e) => worker.CancelAsync();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            worker.RunWorkerAsync();
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (initialDelay)
            {
                Thread.Sleep(INITIAL_DELAY);
            }
            // Each failed Open leaves a fresh client in the connector, so the next try starts from
            // an unconnected client.
            while (!worker.CancellationPending)
            {
                try
                {
                    configuration.TcpConnector.Open();
                    // Returning without setting e.Cancel marks the run as connected.
                    return;
                }
                catch (Exception)
                {
                    Thread.Sleep(RETRY_DELAY);
                }
            }
            e.Cancel = true;
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // After Cancel has closed the form, it is hidden or disposed and the result Abort
            // stands; otherwise setting DialogResult closes the modal form with OK.
            if (!e.Cancelled && !IsDisposed && Visible)
            {
                DialogResult = DialogResult.OK;
            }
        }
    }
}
