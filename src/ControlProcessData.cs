using System.Windows.Forms;

using DevExpress.XtraEditors;

namespace BriviNex
{
    /// <summary>
    /// The process data panel: the texts of the latest ASCII scans, newest last.
    /// </summary>
    public class ControlProcessData : XtraUserControl
    {
        private const int MAX_LINES = 100;

        /// <summary>
        /// More than a line of the panel shows; a whole scan text makes every repaint slow.
        /// </summary>
        private const int MAX_LINE_LENGTH = 200;

        private readonly ListBox listScans = new ListBox();

        public ControlProcessData()
        {
            listScans.Dock = DockStyle.Fill;
            Controls.Add(listScans);
        }

        /// <summary>
        /// Adds a scan's text; a scan without text (binary protocol) is passed over.
        /// </summary>
        public void AddProcessDataString(string scanText)
        {
            if (scanText == null) return;
            listScans.BeginUpdate();
            if (listScans.Items.Count == MAX_LINES)
            {
                listScans.Items.RemoveAt(0);
            }
            listScans.Items.Add(scanText.Length > MAX_LINE_LENGTH ? scanText.Substring(0, MAX_LINE_LENGTH) : scanText);
            listScans.TopIndex = listScans.Items.Count - 1;
            listScans.EndUpdate();
        }

        public void Clear()
        {
            listScans.Items.Clear();
        }
    }
}
