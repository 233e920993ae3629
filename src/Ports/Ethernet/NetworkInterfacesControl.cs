using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.XtraEditors;

namespace BriviNex.Ports.Ethernet
{
    /// <summary>
    /// Lists this PC's network interfaces with their IPv4 addresses and subnet masks, so the
    /// user can choose a scanner address in one of their networks.
    /// </summary>
    public class NetworkInterfacesControl : XtraUserControl
    {
        public NetworkInterfacesControl()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(NetworkInterfacesControl));
            GroupControl groupControl = new GroupControl();
            groupControl.Text = resources.GetString("groupControl.Text");
            groupControl.Dock = DockStyle.Fill;
            ListBox listInterfaces = new ListBox();
            listInterfaces.Dock = DockStyle.Fill;
            foreach (NetworkInterfaceInformation information in NetworkInterfaces.GetAllNetworkInterfaces())
            {
                listInterfaces.Items.Add(information.Name + ": " + information.IpAddress + " / " + information.SubnetMask);
            }
            groupControl.Controls.Add(listInterfaces);
            Controls.Add(groupControl);
        }
    }
}
