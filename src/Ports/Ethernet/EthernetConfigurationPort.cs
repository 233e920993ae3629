/*
 * Talks to the device's configuration channel over TCP through the connector from
 * TCPConnector.GetInstance, which is also the lock object and decides IsOpen. Every Get method
 * goes through GetParameterValue. It starts a ReadThread on the connector's stream, writes the
 * command wrapped in START_OF_TEXT and END_OF_TEXT, and waits until the reader keeps a reply that
 * begins with the command text or equals GET_PARAM_UNSUPPORTED. A Parse method of the base class
 * then turns that reply into the returned value.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Net.Sockets;

using BriviNex.Config;
using BriviNex.Protocols;

namespace BriviNex.Ports.Ethernet
{
    public class EthernetConfigurationPort : ConfigurationPortBase
    {
        #region Constructors
        public EthernetConfigurationPort(Configuration config)
            : base(config)
        {
            // The connector supplies the client, stream and receive timeout that Write, Read and
            // GetParameterValue use.
            connector = TCPConnector.GetInstance(config);
        }

        #endregion

        #region Public Properties
        public TcpClient TCPClient
        {
            get { return connector.Client; }
        }

        public override PortType PortType
        {
            get { return PortType.Ethernet; }
        }

        public override String Name
        {
            get { return "Ethernet"; }
        }

        #endregion

        #region Private Properties
        protected override object LockObject
        {
            get
            {
                return connector;
            }
        }

        public override bool IsOpen
        {
            get
            {
                return connector != null && connector.Connected;
            }
        }
        #endregion

        #region "Methods for accessing the RODplus"
        public override Int32 GetBaudrate()
        {
            string message = GetParameterValue(GET_BAUDRATE);
            return ParseBaudrate(message);
        }

        public override YChannel GetChannel()
        {
            string message;
            message = GetParameterValue(GET_CHANNEL_STR);
            return ParseChannel(message);
        }


        public override CoordinateType GetCoordinateType()
        {
            string message = GetParameterValue(GET_COORDINATES);
            return ParseCoordinateType(message);
        }

        public override string GetIPAddress()
        {
            string message = GetParameterValue(GET_IP);
            return ParseIPNetworkAddress(message, GET_IP);
        }

        public override string GetMACAddress()
        {
            string message = GetParameterValue(GET_MAC);
            // The parsed address is stored in the configuration before it is returned.
            configuration.MACAddress = ParseNetworkAddress(message, GET_MAC);
            return configuration.MACAddress;
        }

        public override ProtocolId GetProtocol()
        {
            string message = GetParameterValue(GET_FORMAT);
            return ParseProtocol(message);
        }

        public override void GetBinaryOutputParameters(out int start, out int stop, out int resolution)
        {
            // Only a TimeoutException from GetParameterValue falls back to start 0, stop 528 and
            // resolution 1. That also covers a reader that ended without a reply. Other exceptions
            // reach the caller.
            try
            {
                string message = GetParameterValue(GET_BINARY_OUTPUT_PARAMETERS);
                ParseBinaryOutputParameters(message, out start, out stop, out resolution);
            }
            catch (TimeoutException)
            {
                start = 0;
                stop = 528;
                resolution = 1;
            }
        }

        public override string GetSubnetMask()
        {
            string message = GetParameterValue(GET_SUBNETMASK);
            if (message.Equals(GET_PARAM_UNSUPPORTED)) return "255.255.255.0";
            else return ParseIPNetworkAddress(message, GET_SUBNETMASK);
        }

        public override string GetVersion()
        {
            // Any failure, timeouts and parse errors alike, gives null and leaves
            // configuration.DeviceVersion untouched.
            try
            {
                string message = GetParameterValue(GET_VERSION);
                string version = ParseVersion(message);
                configuration.DeviceVersion = version;
                return version;
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion

        #region "Methods for accessing ConfigurationPort"
        public override bool Open()
        {
            try
            {
                // An open connection is reused as is; only a new connection gets
                // StopProcessingDataOutput. Exceptions are traced when the switch allows and then
                // rethrown.
                if (!IsOpen)
                {
                    connector.Open();
                    StopProcessingDataOutput();
                }
                return connector.Connected;
            }
            catch (Exception exc)
            {
                if (traceSwitch.TraceError)
                {
                    Trace.WriteLine(this + "Open(): " + exc.Message);
                }
                throw;
            }
        }

        public override void Close()
        {
            connector.Close();
        }

        public override void Write(string command)
        {
            // With no stream, or one that cannot be written, the command is dropped without an
            // exception and no transmitted event is raised.
            NetworkStream tcpStream = connector.GetStream();
            if (tcpStream != null && tcpStream.CanWrite)
            {
                string toWrite = string.Empty;
                toWrite += START_OF_TEXT;
                toWrite += command;
                toWrite += END_OF_TEXT;
                // Characters outside ASCII are encoded as question marks.
                byte[] msg = System.Text.Encoding.ASCII.GetBytes(toWrite);

                tcpStream.Write(msg, 0, msg.Length);
                if (traceSwitch.TraceVerbose)
                {
                    Trace.WriteLine(LockObject + ": Writing " + toWrite);
                }
                FireDataTransmittedEvent();
            }
        }

        /// <summary>
        /// Reads messages from the network stream until an end of text character is read.
        /// </summary>
        /// <param name="buffer">the buffer to which the read data will be copied</param>
        /// <param name="bufferSize">the size of the buffer</param>
        /// <returns>the number of characters read</returns>
        public int Read(byte[] buffer, int bufferSize)
        {
            // Makes a single Read of at most bufferSize bytes into the start of buffer. An
            // unreadable stream, any exception and a connection closed by the other side all give
            // 0.
            int numRead = 0;

            try
            {
                NetworkStream tcpStream = connector.GetStream();
                // The exception is caught below, so the caller gets 0.
                if (tcpStream == null) throw new SocketException((int)SocketError.NotConnected);
                if (tcpStream.CanRead)
                {
                    numRead = tcpStream.Read(buffer, 0, bufferSize);
                }
                return numRead;
            }
            catch (Exception exc)
            {
                if (traceSwitch.TraceError)
                {
                    Trace.WriteLine("EthernetConfigurationPort - Read: " + exc.Message);
                }
                return 0;
            }
        }
        #endregion

        #region Reading from the RODplus
        private string GetParameterValue(string parameter)
        {
            // Here connector.Open is called directly rather than this class's Open, so
            // StopProcessingDataOutput is not called on this path.
            if (connector.GetStream() == null) connector.Open();

            // The reader runs on its own thread and is started before the command goes out, which
            // lets this thread bound the wait with Join.
            ReadThread worker = new ReadThread(parameter, connector.GetStream());
            Thread t = new Thread(new ThreadStart(worker.Read));
            t.Name = "Thread Get: " + parameter;
            t.Start();

            Write(parameter);

            // Each wait lasts twice the socket's receive timeout. With 1000 ms that is 2000 ms,
            // and up to 4000 ms counting the second wait below.
            bool ended = t.Join(2 * connector.Client.ReceiveTimeout);
            if (!ended)
            {
                // The reader is first asked to stop through KeepRunning and given a second period;
                // only a reader still running after that is aborted. Either way the caller gets
                // TimeoutException.
                worker.KeepRunning = false;
                ended = t.Join(2 * connector.Client.ReceiveTimeout);
                if (!ended)
                {
                    t.Abort();
                }
                throw new TimeoutException();
            }
            // A reader that ended on a closed or broken stream got no reply either.
            if (worker.ReadMessage == null) throw new TimeoutException();
            // The reply has START_OF_TEXT and END_OF_TEXT removed. It is either the unsupported
            // reply or text beginning with the command.
            return worker.ReadMessage;
        }

        #endregion

        #region subclass

        /// <summary>
        /// Searches the stream for one reply frame. It skips to START_OF_TEXT and gathers bytes
        /// until END_OF_TEXT, keeping the frame only if it starts with searchPattern or equals
        /// GET_PARAM_UNSUPPORTED. Any other frame is dropped and the search goes on.
        /// </summary>
        private class ReadThread
        {
            private readonly string searchPattern;
            private readonly NetworkStream stream;

            /// <summary>
            /// Written by the reader thread and read by the thread in GetParameterValue, hence
            /// volatile; null means no matching reply yet.
            /// </summary>
            private volatile string readMessage;

            private volatile bool keepRunning;

            /// <summary>
            /// Holds the bytes of the frame being read. It is emptied after each frame is converted
            /// and on a repeated START_OF_TEXT.
            /// </summary>
            private readonly ByteCollection byteList = new ByteCollection();

            public ReadThread(string searchPattern, NetworkStream stream)
            {

                if (searchPattern == null) throw new ArgumentNullException("searchpattern");
                if (stream == null) throw new ArgumentNullException("stream");

                this.searchPattern = searchPattern;
                this.stream = stream;
                this.keepRunning = true;
            }

            /// <summary>
            /// Flag to stop 
            /// </summary>
            public bool KeepRunning
            {
                get { return keepRunning; }
                set { keepRunning = value; }
            }

            public void Read()
            {
                // The loop ends once a reply is kept, the stream stops being readable, KeepRunning
                // is cleared, or an IOException occurs.
                while (readMessage == null && (stream.CanRead && KeepRunning))
                {
                    int readByte;
                    try
                    {
                        readByte = -1;
                        // Bytes ahead of START_OF_TEXT are read and thrown away; -1 marks the end
                        // of the stream.
                        while (stream.DataAvailable && readByte != START_OF_TEXT)
                        {
                            readByte = stream.ReadByte();
                            if (readByte == -1) break;
                        }
                        // With no data, or data that ran out before START_OF_TEXT, the loop polls
                        // again.
                        if (readByte != START_OF_TEXT) continue; //start of text character not read so far
                    }
                    catch (System.IO.IOException exc)
                    {
                        if (EthernetConfigurationPort.traceSwitch.TraceError)
                        {
                            Trace.WriteLine(exc);
                        }
                        // A broken stream ends the reading; the caller gets no reply.
                        break;
                    }
                    // start of text has been read now read until end of text, waiting for the rest
                    // of a frame that arrives in more than one segment
                    readByte = -1;
                    // The reader waits here for missing bytes, yielding with Sleep(0). A frame cut
                    // short by KeepRunning or by the end of the stream is still converted and
                    // tested below.
                    while (readByte != END_OF_TEXT && KeepRunning)
                    {
                        if (!stream.DataAvailable)
                        {
                            System.Threading.Thread.Sleep(0);
                            continue;
                        }
                        readByte = stream.ReadByte();
                        if (readByte == -1)
                        {
                            break;
                        }
                        // A start of text inside a frame (a stray one in binary scan data) begins
                        // the frame anew.
                        if (readByte == START_OF_TEXT)
                            byteList.Clear();
                        else if (readByte != END_OF_TEXT)
                            byteList.Add((byte)readByte);
                    }
                    string message = byteList.Convert();
                    byteList.Clear();
                    // With searchPattern set to the GET_VERSION command, a frame beginning with
                    // that command text becomes the reply, while a scan-data frame is dropped.
                    if (message.StartsWith(searchPattern))
                    {
                        readMessage = message;
                    }
                    else if (message.Equals(GET_PARAM_UNSUPPORTED))
                    {
                        readMessage = message;
                    }
                    System.Threading.Thread.Sleep(0);
                }
                if (EthernetConfigurationPort.traceSwitch.TraceInfo)
                {
                    Trace.WriteLine("Got " + searchPattern);
                }
            }
            public string ReadMessage
            {
                get
                {
                    return this.readMessage;
                }
            }
        }

        #endregion

        #region Private Fields
        /// <summary>
        /// Set once in the constructor and also returned as LockObject, so the lock and the stream
        /// come from the same connector.
        /// </summary>
        private TCPConnector connector;
        /// <summary>
        /// Static, so one switch named Ethernet controls tracing for every instance and for
        /// ReadThread.
        /// </summary>
        private static TraceSwitch traceSwitch = new TraceSwitch("Ethernet", "Tracing TCP IP communiction");
        #endregion
    }
}
