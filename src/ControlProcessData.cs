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

        private readonly ListBox listScans = new ListBox();

        public ControlProcessData()
        {
            listScans.Dock = DockStyle.Fill;
            Controls.Add(listScans);
        }

        public void AddProcessDataString(string scanText)
        {
            if (listScans.Items.Count == MAX_LINES)
            {
                listScans.Items.RemoveAt(0);
            }
            listScans.Items.Add(scanText);
            listScans.TopIndex = listScans.Items.Count - 1;
        }

        public void Clear()
        {
            listScans.Items.Clear();
        }
    }
}
