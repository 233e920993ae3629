using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace BriviNex.Ports.Ethernet
{
    /// <summary>
    /// The IPv4 addresses of this PC's network interfaces.
    /// </summary>
    internal static class NetworkInterfaces
    {
        /// <summary>
        /// One entry for each IPv4 address of each interface.
        /// </summary>
        public static List<NetworkInterfaceInformation> GetAllNetworkInterfaces()
        {
            List<NetworkInterfaceInformation> result = new List<NetworkInterfaceInformation>();

            foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                IPInterfaceProperties properties = networkInterface.GetIPProperties();
                foreach (UnicastIPAddressInformation address in properties.UnicastAddresses)
                {
                    if (address.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        NetworkInterfaceInformation information = new NetworkInterfaceInformation();
                        information.Name = networkInterface.Name;
                        information.IpAddress = address.Address.ToString();
                        information.SubnetMask = address.IPv4Mask == null ? string.Empty : address.IPv4Mask.ToString();
                        information.HasGateway = properties.GatewayAddresses.Count > 0;
                        result.Add(information);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Whether the host lies, under the subnet mask, in the network of one of this PC's
        /// interfaces, so that it can be reached without a router.
        /// </summary>
        public static bool IsHostReachable(IPAddress host, IPAddress subnetMask)
        {
            byte[] mask = subnetMask.GetAddressBytes();
            byte[] hostBytes = host.GetAddressBytes();

            foreach (NetworkInterfaceInformation information in GetAllNetworkInterfaces())
            {
                byte[] own = IPAddress.Parse(information.IpAddress).GetAddressBytes();
                bool sameNetwork = true;
                for (int i = 0; i < mask.Length; i++)
                {
                    sameNetwork &= (own[i] & mask[i]) == (hostBytes[i] & mask[i]);
                }
                if (sameNetwork)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
