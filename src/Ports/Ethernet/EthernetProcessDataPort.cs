using System;
using System.Diagnostics;
using System.Net.Sockets;

namespace BriviNex.Ports.Ethernet
{
    /// <summary>
    /// Class for Ethernet interface.
    /// </summary>
    public class EthernetProcessDataPort : ProcessDataPortBase
    {
        private static TraceSwitch traceSwitch = new TraceSwitch("Ethernet", "Tracing TCP IP communiction");

        /// <summary>Caption of Ethernet communication type.</summary>
        public const string Caption = "Ethernet";

        private TCPConnector       connector;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="EthernetProcessDataPort"/> class.
        /// </summary>
        /// <param name="configuration">The configuration container.</param>
        public EthernetProcessDataPort(Config.Configuration configuration)
            : base(configuration)
        {
            // The connector comes from GetInstance on the configuration rather than being built
            // here, and it also serves as LockObject.
            connector = TCPConnector.GetInstance(configuration);
            // A timeout of 0 means reads do not time out. The polling in Read relies on
            // DataAvailable instead of timeouts.
            connector.Client.ReceiveTimeout = READ_TIMEOUT;
            connector.Client.Client.ReceiveTimeout = READ_TIMEOUT;
        }

        /// <summary>
        /// Opens the ethernet port.
        /// </summary>
        public override void Open()
        {
            try
            {
                // Set again on every Open, in case another user of the connector has changed the
                // timeouts since the constructor ran.
                connector.Client.ReceiveTimeout = READ_TIMEOUT;
                connector.Client.Client.ReceiveTimeout = READ_TIMEOUT;
                if (!IsOpen)
                {
                    if (traceSwitch.TraceInfo)
                    {
                        Trace.WriteLine(this + @" Open()");
                        Trace.Indent();
                        Trace.WriteLine(@"Opening connection to " + configuration.RODplusIPAddress + @" Port " + EthernetConstants.ROD4plusPort);
                    }
                    
                    connector.Open();

                }
            }
            catch (Exception e)
            {
                if (traceSwitch.TraceError)
                {
                    Trace.WriteLine(this + @" Open(): " + e.Message);
                }
                // The exception is traced and then rethrown, so callers still see why Open failed.
                throw;
            }
            finally
            {
                if (traceSwitch.TraceInfo)
                {
                    Trace.WriteLine(@"End");
                    Trace.Unindent();
                }
            }
        }

        /// <summary>
        /// Closes the ethernet port.
        /// </summary>
        public override void Close()
        {
            base.Close();
            // base.Close sends the stop commands first, so the connection has to stay open until
            // they are written.
            ClosePort();
        }

        /// <summary>
        /// Closes the port.
        /// </summary>
        protected override void ClosePort()
        {
            connector.Close();
        }

        /// <summary>
        /// Cleanup internal buffers.
        /// </summary>
        /// <remarks>
        /// During cleanup all pending data is read from the connection.
        /// </remarks>
        protected override void ClearBuffers()
        {
            base.ClearBuffers();

            // Holds the connector lock while pending bytes are drained, so other code locking on
            // the same connector cannot read from the stream at the same time.
            lock (LockObject)
            {
                try
                {
                    if (connector.Connected && 
                        connector.GetStream() != null && 
                        connector.GetStream().CanRead && 
                        connector.Client.Available > 0)
                    {
                        // Data still pending from an earlier session is read and thrown away, so
                        // it cannot be decoded as part of a new scan.
                        int numRest = connector.GetStream().Read(new byte[connector.Client.Available], 0, connector.Client.Available);
                        if (traceSwitch.TraceInfo)
                        {
                            Trace.WriteLine(this + @"ClearBuffers(): Read away " + numRest + @" Bytes.");
                        }
                    }
                }
                catch (Exception e)
                {
                    if (traceSwitch.TraceError)
                    {
                        Trace.WriteLine(this + @" Open(): " + e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the specified message buffer.
        /// </summary>
        /// <param name="buffer">The read buffer.</param>
        /// <param name="bufferSize">Size of the ethernet messages.</param>
        /// <returns>Number of bytes that have been read.</returns>
        public override int Read(byte[] buffer, int bufferSize)
        {
            int numRead = 0;
            NetworkStream stream = connector.GetStream();
            // Throws instead of returning 0, so the reader loop's catch-all closes the port when
            // the connection has dropped.
            if (stream == null || !IsOpen)
            {
                // performs exception handling for detecting suspended read connection.
                throw new SocketException((int)SocketError.NotConnected);
            }

            if (stream.CanRead)
            {
                try
                {
                    // Reads only when data is waiting, so the call never blocks and returns 0 when
                    // nothing has arrived.
                    if (stream.DataAvailable)
                    {
                        // Reads at most bufferSize-1 bytes, for example 4095 bytes when bufferSize
                        // is 4096.
                        numRead = stream.Read(buffer, 0, bufferSize-1);
                    }
                }
                catch (Exception ex)
                {
                    if (ex is System.IO.IOException)
                    {
                        SocketException sex = ex.InnerException as SocketException;
                        if (sex != null && sex.ErrorCode == (int)SocketError.TimedOut)
                        {
                            numRead = 0;
                        }
                    }
                    throw ex;
                }
            }
            return numRead;
        }

        /// <summary>
        /// Writes the specified message.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <remarks>
        /// message is enclosed by control characters STX ASCII(0x02) and ETX ASCII(0x03).
        /// </remarks>
        public override void Write(string message)
        {
            NetworkStream stream = connector.GetStream();
            if (stream == null)
            {
                return;
            }
            if (stream.CanWrite)
            {
                string msg = string.Empty;
                // Each command is framed as STX, text, ETX. For example, "M+" goes out as the
                // bytes 0x02 'M' '+' 0x03.
                msg += STX;
                msg += message;
                msg += ETX;
                byte[] sendBytes = System.Text.ASCIIEncoding.ASCII.GetBytes(msg);
                stream.Write(sendBytes, 0, sendBytes.Length);
                if (traceSwitch.TraceVerbose)
                {
                    Trace.WriteLine(LockObject + @": Writing " + msg);
                }
                FireDataTransmittedEvent();
            }
        }


        /// <summary>
        /// Gets the ethernet IP address.
        /// </summary>
        /// <value>The IP address.</value>
        public string IpAddress
        {
            get { return configuration.RODplusIPAddress; }
        }

        /// <summary>
        /// Gets the type of the port.
        /// </summary>
        /// <value>The type of the port.</value>
        public override PortType PortType
        {
            get { return PortType.Ethernet; }
        }

        /// <summary>
        /// Gets the name of the port.
        /// </summary>
        /// <value>The name.</value>
        public override string Name
        {
            get { return Caption; }
        }

        /// <summary>
        /// Gets the lock object.
        /// </summary>
        /// <value>The lock object.</value>
        protected override object LockObject
        {
            get { return connector; }
        }


        /// <summary>
        /// Gets a value indicating whether this instance is open.
        /// </summary>
        /// <value><c>true</c> if this instance is open; otherwise, <c>false</c>.</value>
        public override bool IsOpen
        {
            get
            {
                // Depends only on the connector's Connected state, which can still be true after
                // the remote side has gone away until a read or write fails.
                return connector != null && connector.Connected;
            }
        }

    }
}
