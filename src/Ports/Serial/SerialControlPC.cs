/*
 * Fills a drop-down with the serial port names the system reports, selects the name of the given
 * port, and asks the configuration whether a newly chosen name is allowed for the Y3 or Y4
 * setting. An allowed name goes to SerialPortNameChanged. Afterwards ShowPort rebuilds the list
 * and selects port.PortName again, so the drop-down shows the new name only if a handler changed
 * the port. The showing flag keeps these programmatic selections from being handled as choices.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;

using BriviNex.Config;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace BriviNex.Ports.Serial
{
    /// <summary>
    /// Choice of this PC's serial port for the channel Y3 or Y4. A chosen port that the
    /// configuration refuses (the other serial channel uses it) is reported and the choice
    /// goes back to the port in use.
    /// </summary>
    public class SerialControlPC : XtraUserControl
    {
        public delegate bool SerialPortNameChangedEventHandler(string newPortName);

        public event SerialPortNameChangedEventHandler SerialPortNameChanged;

        private readonly GroupControl groupControl = new GroupControl();
        private readonly ComboBoxEdit cbPortNames = new ComboBoxEdit();
        private SerialPort port;
        private Configuration configuration;
        /// <summary>
        /// The setting checked against: Y3PortName for Y3, Y4PortName for any other channel.
        /// </summary>
        private Configuration.ConfigurationProperty property;
        private bool showing;

        public SerialControlPC()
        {
            groupControl.Dock = DockStyle.Fill;
            cbPortNames.Dock = DockStyle.Top;
            // Text cannot be typed, so only listed names can be chosen.
            cbPortNames.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            cbPortNames.SelectedIndexChanged += new EventHandler(cbPortNames_SelectedIndexChanged);
            groupControl.Controls.Add(cbPortNames);
            Controls.Add(groupControl);
        }

        /// <summary>
        /// Must run before the user can choose, since the selection handler reads port and
        /// configuration.
        /// </summary>
        public void Initialize(SerialPort port, YChannel channel, Configuration configuration)
        {
            this.port = port;
            this.configuration = configuration;
            property = channel == YChannel.Y3 ? Configuration.ConfigurationProperty.Y3PortName
                                              : Configuration.ConfigurationProperty.Y4PortName;
            groupControl.Text = channel == YChannel.Y3 ? UIMessages.LabelSerialY3 : UIMessages.LabelSerialY4;
            ShowPort();
        }

        private void ShowPort()
        {
            showing = true;
            cbPortNames.Properties.Items.Clear();
            // Reads the port names afresh on each call, so ports attached since the last refresh
            // appear.
            cbPortNames.Properties.Items.AddRange(SerialPort.GetPortNames());
            cbPortNames.SelectedItem = port.PortName;
            showing = false;
        }

        private void cbPortNames_SelectedIndexChanged(object sender, EventArgs e)
        {
            string portName = cbPortNames.SelectedItem as string;
            // Without a subscriber, the choice stays shown even though port is unchanged, because
            // ShowPort is not reached.
            if (showing || portName == null || portName == port.PortName || SerialPortNameChanged == null)
            {
                return;
            }
            if (configuration.IsValidSetting(property, portName))
            {
                SerialPortNameChanged(portName);
            }
            else
            {
                MessageBox.Show(this, String.Format(UIMessages.MsgCOMPortInUseFormatString, portName), UIMessages.MsgInfo);
            }
            ShowPort();
        }
    }
}
