/*
 * Talks to the device's configuration channel over a serial line. The first constructor sets 8
 * data bits, no parity, one stop bit and no handshake. It also sets NewLine to END_OF_TEXT, so
 * each ReadLine returns one frame that still starts with START_OF_TEXT. Each Get method discards
 * pending input, writes the framed command and reads frames until one contains the command text,
 * then hands it to a Parse method of the base class. The SerialPort is the lock object; Open,
 * Write, Close and parts of GetVersion take it.
 */
using System;
using System.IO.Ports;
using System.Diagnostics;
using System.Threading;

using BriviNex.Config;
using BriviNex.Protocols;

namespace BriviNex.Ports.Serial
{
    public class SerialConfigurationPort : ConfigurationPortBase, ISerialPort
    {
        #region Constructors
        public SerialConfigurationPort(Configuration configuration)
            : base(configuration)
        {
            mSerialPort = new SerialPort();
            // Y3 uses the fixed SerialConstants baud rate and the Y3 port name; any other channel,
            // Y2 included, takes the Y4 baud rate and port name.
            if (configuration.ConfigurationChannel == YChannel.Y3)
            {
                mSerialPort.BaudRate = SerialConstants.Y3Baudrate;
                mSerialPort.PortName = configuration.Y3PortName;
            }
            else
            {
                mSerialPort.BaudRate = configuration.Y4Baudrate;
                mSerialPort.PortName = configuration.Y4PortName;
            }
            mSerialPort.StopBits = StopBits.One;
            mSerialPort.Parity = Parity.None;
            mSerialPort.DataBits = 8;
            mSerialPort.Handshake = Handshake.None;
            mSerialPort.ReadTimeout = SerialConstants.ReadTimeout;
            mSerialPort.NewLine = END_OF_TEXT.ToString();
            mSerialPort.ErrorReceived += new SerialErrorReceivedEventHandler(mSerialPort_ErrorReceived);
        }


        /// <summary>
        /// The given port is used as it is: none of the settings above are applied and no error
        /// handler is attached, so ReadLine ends frames at whatever NewLine the port already has.
        /// </summary>
        public SerialConfigurationPort(Configuration configuration, SerialPort port)
            : base(configuration)
        {
            mSerialPort = port;
        }

        /// <summary>
        /// No configuration is passed here; GetVersion skips storing the version when configuration
        /// is null.
        /// </summary>
        public SerialConfigurationPort(SerialPort port, YChannel channel)
        {
            mSerialPort = port;
            Interface = channel;
        }
        #endregion

        #region Public Properties
        public string PortName
        {
            get { return mSerialPort.PortName; }
            set
            {
                // SerialPort refuses a new PortName while open, so an open port is closed, renamed
                // and opened again.
                bool wasOpen = IsOpen;
                if (wasOpen)
                {
                    Close();
                }
                mSerialPort.PortName = value;
                if (wasOpen)
                {
                    Open();
                }
            }
        }

        public int PortBaudrate
        {
            get { return mSerialPort.BaudRate; }
            set
            {
                bool wasOpen = IsOpen;
                if (wasOpen)
                {
                    Close();
                }
                mSerialPort.BaudRate = value;
                // An open port is reopened with 200 ms pauses before and after, so the setter
                // takes at least 400 ms in that case.
                if (wasOpen)
                {
                    System.Threading.Thread.Sleep(200);
                    Open();
                    System.Threading.Thread.Sleep(200);
                }
            }
        }
        public SerialPort SerialPort
        {
            get { return mSerialPort; }
        }

        public override PortType PortType
        {
            get { return PortType.Serial; }
        }

        public override String Name
        {
            get { return PortName; }
        }

        #endregion

        #region Private Properties
        protected override object LockObject
        {
            get
            {
                return mSerialPort;
            }
        }

        public override bool IsOpen
        {
            get
            {
                return mSerialPort != null && mSerialPort.IsOpen;
            }
        }
        #endregion

        #region Private Methods
        private void mSerialPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            // SerialPort raises this event on a secondary thread; the error is only traced.
            if (traceSwitch.TraceError)
            {
                Trace.WriteLine(this + "," + PortName + " received error: " + Enum.GetName(typeof(SerialError), e.EventType));
            }
        }
        #endregion

        #region "Methods for accessing ConfigurationPort"
        public override bool Open()
        {
            lock (LockObject)
            {
                if (!mSerialPort.IsOpen)
                {
                    try
                    {
                        mSerialPort.Open();
                        // Input that was waiting before the open is read and discarded before data
                        // output is stopped.
                        if (mSerialPort.BytesToRead > 0) mSerialPort.ReadExisting();
                        mSerialPort.DiscardInBuffer();
                        StopProcessingDataOutput();
                    }
                    catch (Exception ex)
                    {
                        if (traceSwitch.TraceError)
                        {
                            Trace.WriteLine(this + ": Error on opening port. " + ex.Message);
                        }
                        // Open failures are traced and reported as false; they are not thrown. A
                        // port opened before the failure is closed again.
                        mSerialPort.Close();
                        return false;
                    }
                }
                return mSerialPort.IsOpen;
            }
        }

        public override void Write(string command)
        {
            string toWrite;

            lock (LockObject)
            {
                // On a closed port nothing is written and no event is raised. An
                // InvalidOperationException from the write is traced whatever the switch level.
                if (mSerialPort.IsOpen)
                {
                    toWrite = string.Empty;
                    toWrite += START_OF_TEXT;
                    toWrite += command;
                    toWrite += END_OF_TEXT;
                    try
                    {
                        mSerialPort.Write(toWrite);
                    }
                    catch (InvalidOperationException ex)
                    {
                        Trace.WriteLine(Interface + ": Writing " + toWrite + ": " + ex.Message);
                    }
                    if (traceSwitch.TraceVerbose)
                    {
                        Trace.WriteLine(LockObject + "-" + Interface + ": Writing " + toWrite);
                    }
                }
                // IsOpen is checked again after the write, so the transmitted event is raised only
                // while the port is still open.
                if (mSerialPort.IsOpen)
                {
                    FireDataTransmittedEvent();
                }
            }
        }

        public override string GetIPAddress()
        {
            string message = string.Empty;

            // Each ReadLine waits up to ReadTimeout, 2000 ms with the first constructor, and
            // throws TimeoutException. Frames without the command text, such as scan data, are
            // skipped, so the total wait has no fixed bound while such frames keep arriving.
            mSerialPort.DiscardInBuffer();
            Write(GET_IP);
            message = mSerialPort.ReadLine();
            while (message.IndexOf(GET_IP) == -1)
            {
                message = mSerialPort.ReadLine();
            }

            return ParseIPNetworkAddress(message, GET_IP);
        }

        public override string GetMACAddress()
        {
            string message = string.Empty;

            mSerialPort.DiscardInBuffer();
            Write(GET_MAC);
            message = mSerialPort.ReadLine();
            while (message.IndexOf(GET_MAC) == -1)
            {
                message = mSerialPort.ReadLine();
            }
            configuration.MACAddress = ParseNetworkAddress(message, GET_MAC);
            return configuration.MACAddress;
        }

        public override string GetSubnetMask()
        {
            mSerialPort.DiscardInBuffer();
            Write(GET_SUBNETMASK);
            string message = mSerialPort.ReadLine();
            while (message.IndexOf(GET_SUBNETMASK) == -1 && message.IndexOf(GET_PARAM_UNSUPPORTED) == -1)
            {
                message = mSerialPort.ReadLine();
            }
            // The line still starts with START_OF_TEXT because NewLine only strips END_OF_TEXT.
            // The unsupported reply is therefore compared with that prefix and answered with
            // 255.255.255.0.
            if (message.Equals(START_OF_TEXT + GET_PARAM_UNSUPPORTED))
            {
                return "255.255.255.0";
            }

            return ParseIPNetworkAddress(message, GET_SUBNETMASK);
        }

        public override void Close()
        {
            lock (LockObject)
            {
                if (mSerialPort.IsOpen)
                {
                    // Pending input is drained first, and errors from draining or closing are
                    // swallowed so Close does not throw.
                    try { if (mSerialPort.BytesToRead > 0) mSerialPort.ReadExisting(); }
                    catch { }
                    try { mSerialPort.Close(); }
                    catch { }
                }
            }
        }

        public override ProtocolId GetProtocol()
        {
            mSerialPort.DiscardInBuffer();
            Write(GET_FORMAT);
            String message = mSerialPort.ReadLine();
            while (message.IndexOf(GET_FORMAT) == -1)
            {
                message = mSerialPort.ReadLine();
            }
            return ParseProtocol(message);
        }


        public override YChannel GetChannel()
        {
            mSerialPort.DiscardInBuffer();
            Write(GET_CHANNEL_STR);
            string message = mSerialPort.ReadLine();
            while (message.IndexOf(GET_CHANNEL_STR) == -1)
            {
                message = mSerialPort.ReadLine();
            }
            return ParseChannel(message);
        }

        public override void GetBinaryOutputParameters(out int start, out int stop, out int resolution)
        {
            try
            {
                mSerialPort.DiscardInBuffer();
                Write(GET_BINARY_OUTPUT_PARAMETERS);
                string message = mSerialPort.ReadLine();
                while (message.IndexOf(GET_BINARY_OUTPUT_PARAMETERS) == -1)
                {
                    message = mSerialPort.ReadLine();
                }
                ParseBinaryOutputParameters(message, out start, out stop, out resolution);
            }
            catch (TimeoutException)
            {
                start = 0;
                stop = 528;
                resolution = 1;
            }
        }

        public override string GetVersion()
        {
            string message = null;
            lock (LockObject)
            {
                // Waiting input is cleared under the lock. Write then takes the same lock itself,
                // and the reply is read under it again.
                if (mSerialPort.BytesToRead > 0) mSerialPort.ReadExisting();
                mSerialPort.DiscardInBuffer();
            }

            Write(GET_VERSION);
            lock (LockObject)
            {
                message = mSerialPort.ReadLine();
                while (message.IndexOf(GET_VERSION) == -1)
                {
                    message = mSerialPort.ReadLine();
                }
            }

            string version = null;
            try
            {
                version = ParseVersion(message);
            }
            catch (Exception)
            {
                // Any parse failure is rethrown as a PortException with the receive-error message.
                throw new PortException(UIMessages.MsgDataReceivingError);
            }

            try
            {
                // The Version check would reject "01.00," because of its trailing comma, so that
                // exact reply is let through. Any other text that Version cannot parse, such as
                // "1.x", makes the method return null without storing it.
                if (version != "01.00,")
                {
                    new Version(version);
                }
                if (configuration != null) configuration.DeviceVersion = version;
                return version;
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        public override int GetBaudrate()
        {
            mSerialPort.DiscardInBuffer();
            Write(GET_BAUDRATE);
            String message = mSerialPort.ReadLine();
            while (message.IndexOf(GET_BAUDRATE) == -1)
            {
                message = mSerialPort.ReadLine();
            }
            return ParseBaudrate(message);
        }

        public override CoordinateType GetCoordinateType()
        {
            mSerialPort.DiscardInBuffer();
            Write(GET_COORDINATES);
            string message = mSerialPort.ReadLine();
            while (message.IndexOf(GET_COORDINATES) == -1)
            {
                message = mSerialPort.ReadLine();
            }
            return ParseCoordinateType(message);
        }
        #endregion

        #region Private Fields
        /// <summary>
        /// Assigned in every constructor and returned as LockObject.
        /// </summary>
        private SerialPort mSerialPort;
        /// <summary>
        /// Static, so one switch named Serial controls tracing for every instance.
        /// </summary>
        private static TraceSwitch traceSwitch = new TraceSwitch("Serial", "Tracing Serial configuration communication");
        #endregion
    }
}
