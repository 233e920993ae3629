/*
 * One interface's name, address and subnet mask as text, plus a gateway flag.
 */
using System.Net.NetworkInformation;

namespace BriviNex.Ports.Ethernet
{
    internal struct NetworkInterfaceInformation
    {
        public string Name;
        public string IpAddress;
        public string SubnetMask;
        public bool HasGateway;
    }
}
