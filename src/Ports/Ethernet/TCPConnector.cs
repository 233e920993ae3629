using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;

using BriviNex.Config;

namespace BriviNex.Ports.Ethernet
{
    /// <summary>
    /// The TCP connection to the scanner at the configuration's IP address. There is one connector
    /// per Configuration object, so its configuration and process data ports share one
    /// connection and use the connector as their lock.
    /// </summary>
    public class TCPConnector
    {
        /// <summary>
        /// Receive timeout in milliseconds set on every connection; the configuration port waits
        /// twice this long for a reply.
        /// </summary>
        private const int RECEIVE_TIMEOUT = 1000;

        private static readonly ConditionalWeakTable<Configuration, TCPConnector> instances =
            new ConditionalWeakTable<Configuration, TCPConnector>();

        private readonly Configuration configuration;

        private TcpClient client = new TcpClient();

        private TCPConnector(Configuration configuration)
        {
            this.configuration = configuration;
        }

        public static TCPConnector GetInstance(Configuration configuration)
        {
            return instances.GetValue(configuration, c => new TCPConnector(c));
        }

        /// <summary>
        /// The client of the current connection; after Close a new, unconnected one.
        /// </summary>
        public TcpClient Client
        {
            get { return client; }
        }

        public bool Connected
        {
            get { return client.Client != null && client.Connected; }
        }

        /// <summary>
        /// Connects to the configuration's IP address on the scanner's port, unless connected.
        /// A failed attempt leaves a fresh client for the next one.
        /// </summary>
        public void Open()
        {
            lock (this)
            {
                if (Connected)
                {
                    return;
                }
                try
                {
                    client.Connect(IPAddress.Parse(configuration.RODplusIPAddress), EthernetConstants.ROD4plusPort);
                    client.ReceiveTimeout = RECEIVE_TIMEOUT;
                }
                catch
                {
                    Close();
                    throw;
                }
            }
        }

        public void Close()
        {
            lock (this)
            {
                client.Close();
                client = new TcpClient();
            }
        }

        /// <summary>
        /// The stream of the connection, or null while not connected.
        /// </summary>
        public NetworkStream GetStream()
        {
            return Connected ? client.GetStream() : null;
        }
    }
}
