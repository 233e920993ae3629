using System;
using System.Windows.Forms;

using BriviNex.Config;
using BriviNex.Messages;
using DevExpress.XtraEditors;

namespace BriviNex
{
    /// <summary>
    /// The terminal of the toolbox: shows the device's replies that are not scans, and sends a
    /// typed command on the process data channel, whose decoder brings the reply back here.
    /// </summary>
    public class ControlTerminal : XtraUserControl
    {
        private readonly MemoEdit memoReplies = new MemoEdit();
        private readonly TextEdit textCommand = new TextEdit();
        private Configuration configuration;

        public ControlTerminal()
        {
            memoReplies.Dock = DockStyle.Fill;
            memoReplies.Properties.ReadOnly = true;
            memoReplies.Properties.ScrollBars = ScrollBars.Vertical;
            textCommand.Dock = DockStyle.Bottom;
            textCommand.KeyDown += new KeyEventHandler(textCommand_KeyDown);
            Controls.Add(memoReplies);
            Controls.Add(textCommand);
        }

        public void Initialize(Configuration configuration)
        {
            this.configuration = configuration;
        }

        public void RefreshData(RODMessage message)
        {
            RefreshStringData(message.DisplayData);
        }

        public void RefreshStringData(string reply)
        {
            memoReplies.AppendText(reply + Environment.NewLine);
        }

        public void Clear()
        {
            memoReplies.Clear();
        }

        /// <summary>
        /// Enter sends the command, as the Version item of the toolbox sends V.
        /// </summary>
        private void textCommand_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter || textCommand.Text.Length == 0)
            {
                return;
            }
            try
            {
                if (configuration.OpenProcessDataPort())
                {
                    if (!configuration.ProcessDataPort.DoDecode)
                    {
                        configuration.ProcessDataPort.StartDecoding();
                    }
                    configuration.ProcessDataPort.Write(textCommand.Text);
                    textCommand.Text = String.Empty;
                }
            }
            catch (Exception)
            {
                MessageBox.Show(this, UIMessages.MsgErrorSendingCommand, UIMessages.MsgError,
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }
}
