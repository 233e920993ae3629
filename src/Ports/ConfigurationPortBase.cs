using System;
using System.Linq;
using System.IO.Ports;
using BriviNex.Protocols;
using BriviNex.Config;
using BriviNex.Ports.Serial;
using BriviNex.Ports.Ethernet;

namespace BriviNex.Ports
{
    /// <summary>
    /// Defines an abstract base class for implementations of Configuration Data Ports.
    /// </summary>
    /// <remarks>
    /// This class extends Port Base. Port Base offers basic operations like Open(), Close() and Write() or Read().
    /// Configuration Port Base adds operations for direct communication to the configuration channel by adding specific functions.<br/>
    /// For an example see any class deriving from this class.<br/>
    /// <b>See also:</b><br/>
    /// - DeviceConnector <br/>
    /// - SerialConfigurationPort <br/>
    /// - EthernetConfigurationPort
    /// </remarks>
    public abstract class ConfigurationPortBase : PortBase
    {

        #region Constants

        #region Discover Messages

        /// <summary>Discover your device</summary>
        public const string GET_CHANNEL_STR = "GP CHANNEL";

        /// <summary>Change configured Y channel to 2, 3 or 4</summary>
        public const string SET_CHANNEL_STR = "SP CHANNEL ";      //append YChannel enumeration

        /// <summary> Get format of process data channel</summary>
        public const string GET_FORMAT = "GP FORMAT";

        /// <summary> Set format of process data channel</summary>
        public const string SET_FORMAT = "SP FORMAT ";

        /// <summary> Get coordinate type</summary>
        public const string GET_COORDINATES = "GP COORDINATES";

        /// <summary> Set coordinate type</summary>
        public const string SET_COORDINATES = "SP COORDINATES ";

        /// <summary>For capture mode, get baud rate</summary>
        public const string GET_BAUDRATE = "GP BAUDRATE";

        /// <summary> For capture mode, set baud rate</summary>
        public const string SET_BAUDRATE = "SP BAUDRATE ";          // append baudrate value (e.g. 500000)

        /// <summary> Get the IP address</summary>
        public const string GET_IP = "GP IP";

        /// <summary> Set the IP address</summary>
        public const string SET_IP = "SP IP ";

        /// <summary> Get the subnet mask</summary>
        public const string GET_SUBNETMASK = "GP SNM";

        /// <summary> Set the subnet mask</summary>
        public const string SET_SUBNETMASK = "SP SNM ";

        /// <summary> Get the MAC address</summary>
        public const string GET_MAC = "GP MAC";

        /// <summary> Set the MAC address</summary>
        public const string SET_MAC = "SP MAC ";

        /// <summary> Get the software version</summary>
        public const string GET_VERSION = "V";

        /// <summary> GP command (undocumented in ROD4plus-Komm!)</summary>
        public const string GET_PARAM_UNSUPPORTED = "GP";

        /// <summary> Create a new segment (append blank seperated list of values from the segment class)</summary>
        public const string CREATE_SEGMENT = "CS ";                  //append parameters of segment on PC

        /// <summary> Delete segment with number X</summary>
        public const string DELETE_SEGMENT = "DS ";                  //append segment number

        /// <summary> Get the configured binary output parameters</summary>
        public const string GET_BINARY_OUTPUT_PARAMETERS = "GB OUT";

        /// <summary> Set the configured binary output parameters</summary>
        public const string SET_BINARY_OUTPUT_PARAMETERS = "SB OUT ";

        /// <summary> Start continuous measurement in ROD4plus binary format
        /// <returns> Returns int values</returns>
        /// </summary>
        public const string START_MEASURE_RODSOFT_PROTOCOL = "SB ROD4+";

        /// <summary> Stop continuous measurement in ROD4plus binary format
        /// <returns> Returns int values</returns>
        /// </summary>
        public const string STOP_MEASURE_RODSOFT_PROTOCOL = "SB ROD4-";

        /// <summary> Separator between numbers and commands</summary>
        public const string SEPARATOR = " ";

        /// <summary> Frame characters of commands and replies: PortBase's STX and ETX</summary>
        public const char START_OF_TEXT = STX;
        public const char END_OF_TEXT = ETX;

        #endregion

        #region Config-File

        /// <summary> Configuration Port</summary>
        public const string ElementConfigurationPort = "ConfigurationPort";

        /// <summary> Channel for configuration</summary>
        public const string AttributeChannel = "Channel";

        #endregion
        #endregion


        #region Methods

        #region Inquiring stuff

        /// <summary>Get the configured baudrate of the process data channel</summary>
        public abstract int GetBaudrate();

        /// <summary> Get the configured Y channel for process data output</summary>
        public abstract YChannel GetChannel();

        /// <summary>Get the configured format of the process data channel</summary>
        public abstract CoordinateType GetCoordinateType();

        /// <summary>Get the IP address</summary>
        public abstract string GetIPAddress();

        /// <summary>Get the MAC address</summary>
        public abstract string GetMACAddress();

        /// <summary>Get the subnet mask</summary>
        public abstract string GetSubnetMask();

        /// <summary>Get the process data protocol</summary>
        /// <returns></returns>
        public abstract ProtocolId GetProtocol();

        /// <summary> Get the configured binary output parameters</summary>
        /// <param name="start">Output parameter: Start point</param>
        /// <param name="stop">Output parameter: Stop point</param>
        /// <param name="resolution">Output parameter: Resolution/Step point</param>
        public abstract void GetBinaryOutputParameters(out int start, out int stop, out int resolution);

        /// <summary>Get the version of the embedded software</summary>
        /// <returns> Returns a string type</returns>
        public abstract string GetVersion();

        /// <summary>Open the configuration port</summary>
        /// <returns> True if the port was opened</returns>
        public abstract bool Open();

        /// <summary>Close the configuration port</summary>
        public abstract void Close();
        #endregion

        #region Constructors

        /// <summary> Protected constructor</summary>
        protected ConfigurationPortBase()
        {
        }

        /// <summary>Contructor to set the configuration data path.</summary>
        /// <param name="configuration"> Configuration</param>
        protected ConfigurationPortBase(Configuration configuration)
        {
            // Keep the configuration so derived ports can read their connection settings from it.
            this.configuration = configuration;
            // The channel starts as the configured configuration channel. ParseChannel later
            // overwrites it with whatever the device reports.
            this.channel = configuration.ConfigurationChannel;
        }
        #endregion

        #region Factory method

        /// <summary>Create an instance of this class with the given configuration.</summary>
        /// <param name="configuration">Configuration</param>
        /// <returns>
        /// ConfigurationPortBase. If the ConfigurationChannel is Y2 it returns an EthernetConfigurationPort
        /// or a SerialConfigurationPort for any other ConfigurationChannels
        /// </returns>
        public static ConfigurationPortBase Create(Configuration configuration)
        {
            ConfigurationPortBase configurationPort = null;

            // The configuration channel alone decides the transport. Y2 is the network interface,
            // and Y3 and Y4 are serial interfaces.
            switch (configuration.ConfigurationChannel)
            {
                case YChannel.Y2:
                    configurationPort = new EthernetConfigurationPort(configuration);
                    break;
                case YChannel.Y3:
                case YChannel.Y4:
                    // When configuration and process data use the same serial channel and a
                    // process data port already exists, both must go through one SerialPort
                    // instance. The configuration port therefore reuses that port instead of
                    // opening its own.
                    if (configuration.ConfigurationChannel == configuration.ProcessDataChannel &&
                        configuration.ProcessDataPort != null)
                    {
                        // Share serial port between configuration and process data communication
                        System.IO.Ports.SerialPort serialPort = (configuration.ProcessDataPort as SerialProcessDataPort).SerialPort;
                        configurationPort = new SerialConfigurationPort(configuration, serialPort);
                    }
                    else
                    {
                        // Here the channels differ or no process data port exists yet, so the
                        // configuration port gets its own serial connection.
                        configurationPort = new SerialConfigurationPort(configuration);
                    }
                    break;
                // Any channel other than Y2, Y3 or Y4 has no port implementation, so creation
                // fails here instead of returning null.
                default:
                    throw new ArgumentException("Unknown channel", "configurationChannel");
            }
            return configurationPort;
        }
        #endregion


        #region Setting stuff

        /// <summary> Set the IP address</summary>
        /// <param name="ipAddress"> IP address</param>
        public void SetIpAddress(string ipAddress)
        {
            //Write request to set the IP address
            Write(SET_IP + ipAddress);
        }

        /// <summary>Set the subnet mask</summary>
        /// <param name="subnetMask"> Subnet mask</param>
        public void SetSubnetMask(string subnetMask)
        {
            //Write request to set the subnetmask
            Write(SET_SUBNETMASK + subnetMask);
        }

        /// <summary> Set the process data protocol</summary>
        /// <param name="protocolID"> Protocol ID</param>
        public void SetProtocol(ProtocolId protocolID)
        {
            // The device expects the numeric enum value after the command, so the integer value of
            // the ProtocolId is sent, not its name.
            Write(SET_FORMAT + System.Convert.ToString((int)protocolID));
        }

        /// <summary> Set the Y channel for process data output</summary>
        /// <param name="channel"> Y channel</param>
        public void SetProcessDataChannel(YChannel channel)
        {
            // The channel is sent as its integer enum value, which matches the digit ParseChannel
            // reads back.
            Write(SET_CHANNEL_STR + System.Convert.ToString((int)channel));
        }

        /// <summary> Set the configured binary output parameters</summary>
        /// <param name="start"> Start point</param>
        /// <param name="stop"> Stop point</param>
        /// <param name="resolution"> Resolution/Step point</param>
        public void SetBinaryOutputParameters(int start, int stop, int resolution)
        {
            // The {0:d} format writes plain integers separated by single blanks, for example "SB
            // OUT 0 528 1".
            string binaryOutputRequest = string.Format(SET_BINARY_OUTPUT_PARAMETERS + "{0:d} {1:d} {2:d}",
                start, stop, resolution);

            Write(START_MEASURE_ROD_BINARY_PROTOCOL);

            // The parameter request goes out after the preceding command, so the two writes must
            // stay in this order.
            Write(binaryOutputRequest);
        }

        /// <summary> Set the configured baudrate of the process data channel</summary>
        /// <param name="baudrate"> Baudrate</param>
        public void SetBaudrate(int baudrate)
        {
            //Write request to set the baudrate
            Write(SET_BAUDRATE + System.Convert.ToString(baudrate));
        }

        /// <summary> Set coordinate type to (cartesian -> CoordinateType.Cartesian) or (polar -> CoordinateType.Polar)</summary>
        /// <param name="coordinateType"> Type of coordinate</param>
        public void SetCoordinateType(CoordinateType coordinateType)
        {
            // The coordinate type is sent as its integer value, which is the digit
            // ParseCoordinateType maps back: 1 is polar, 2 is cartesian.
            Write(SET_COORDINATES + System.Convert.ToString((int)coordinateType));
        }

        /// <summary>Set Rodsoft Protocol</summary>
        /// <param name="enable"> Enable ROD4Plus connection -> enable = true</param>
        public void RODsoft(bool enable)
        {
            string command = null;
            if (enable)
            {
                command = START_MEASURE_RODSOFT_PROTOCOL;
                //Write request for Start-Measure-ROD
            }

            else
            {
                command = STOP_MEASURE_RODSOFT_PROTOCOL;
                //Write request for Stop-Measure-ROD
            }

            // Exactly one of the start or stop commands is written per call.
            Write(command);

        }

        /// <summary> Query segments from device</summary>
        /// <returns> Returns segment list</returns>
        public virtual SegmentList GetSegments()
        {
            throw new NotImplementedException("Loading segments from ROD4plus is not implemented yet!");
        }

        #endregion

        #region Parser for Answers of Rotating Laser

        /// <summary> Parse current deliver protocol</summary>
        /// <param name="message"> Message to be parsed</param>
        /// <returns> Current deliver protocol</returns>
        protected ProtocolId ParseProtocol(string message)
        {   // Message: "GP FORMAT x" for example
            // The reply echoes the request, as in "GP FORMAT 2". GET_FORMAT is 9 characters long
            // and a blank follows it, so the digit sits at offset 10.
            int posV = message.IndexOf(GET_FORMAT);

            ProtocolId response;
            // Only the single character at that offset is read. A multi-digit value would be
            // judged by its first digit.
            switch (message[posV + 10])
            {
                case '1':
                    response = ProtocolId.ROD4Binary;
                    break;
                case '2':
                    response = ProtocolId.ROD4plusBinary;
                    break;
                case '3':
                    response = ProtocolId.ROD4plusAscii;
                    break;
                default:
                    // Unknown digits throw instead of falling back to a default. Callers must
                    // expect an exception on unexpected replies.
                    throw new Exception("Unbekanntes Prozessdatenformat: " + message[posV + 10]);
            }
            return response;
        }

        /// <summary> Parse the type of the current delivered coordinates (polar or cartesian)</summary>
        /// <param name="message"> Message to be parsed</param>
        /// <returns> Current deliverd coordinate type</returns>
        protected CoordinateType ParseCoordinateType(string message)
        {   // Message: "GP COORDINATES x" for example
            // GET_COORDINATES is 14 characters long and a blank follows it, so the digit sits at
            // offset 15, as in "GP COORDINATES 1".
            int posV = message.IndexOf(GET_COORDINATES);

            CoordinateType response;
            // 1 maps to polar and 2 maps to cartesian, matching the values SetCoordinateType
            // sends.
            switch (message[posV + 15])
            {
                case '1':
                    response = CoordinateType.Polar;
                    break;
                case '2':
                    response = CoordinateType.Cartesian;
                    break;
                default:
                    throw new Exception("Unbekanntes Koordinatenformat: " + message[posV + 15]);
            }
            return response;
        }

        /// <summary> Parse the configured baud rate of data channel</summary>
        /// <param name="message"> Message to be parsed</param>
        /// <returns> Current baud rate</returns>
        protected int ParseBaudrate(string message)
        {
            // Message: "GP BAUDRATE 115200" for example
            int posV = message.IndexOf(GET_BAUDRATE);
            // GET_BAUDRATE is 11 characters long, and with the blank the value starts at offset
            // 12. Everything up to the end of the message is taken as the number, so "GP BAUDRATE
            // 115200" yields "115200".
            string baudrateRawString = message.Substring(posV + 12, message.Length - posV - 12);

            int baudrate = 115200;                      //If there is no value sent over GP BAURDRATE (because of new port...) then choose the standard config baudrate = 115200 
            // TryParse sets its output to 0 when it fails, so the default has to be assigned again
            // afterwards. An empty or non-numeric value therefore gives 115200.
            if (!int.TryParse(baudrateRawString, out baudrate))
            {
                baudrate = 115200;
            }
            return baudrate;
        }

        /// <summary>Parse the configured Y channel for the process data output</summary>
        /// <param name="message"> Message to be parsed</param>
        /// <returns> Configured process data channel</returns>
        protected YChannel ParseChannel(string message)
        {
            // Message: "GP CHANNEL x" for example
            int positionV = message.IndexOf(GET_CHANNEL_STR);

            // GET_CHANNEL_STR is 10 characters long, so offset 11 is the digit after the blank, as
            // in "GP CHANNEL 3". The parsed value is also stored in the channel field.
            switch (message[positionV + 11])
            {
                case '2':
                    channel = YChannel.Y2;
                    break;
                case '3':
                    channel = YChannel.Y3;
                    break;
                case '4':
                    channel = YChannel.Y4;
                    break;
                default:
                    throw new Exception("Unbekannte Prozessdatenschnittstelle: " + message[positionV + 11]);
            }
            return channel;
        }

        /// <summary> Parse the configured binary output parameters</summary>
        /// <param name="message"> Message to be parsed</param>
        /// <param name="start"> Start point</param>
        /// <param name="stop"> Stop point</param>
        /// <param name="resolution"> Resolution/Step point</param>
        protected void ParseBinaryOutputParameters(string message, out int start, out int stop, out int resolution)
        {
            // The expected reply has the shape "GB OUT start stop resolution", so the three
            // numbers are parts 2, 3 and 4 after splitting on single blanks.
            var parts = message.Split(' ');

            // These defaults (0, 528, 1) are returned when the reply has fewer than five parts.
            start = 0;
            stop = 528;
            resolution = 1;

            if (parts.Length >= 5)
            {
                // A value that fails to parse becomes 0, because TryParse writes 0 to its output
                // on failure. The default is not kept in that case.
                int.TryParse(parts[2], out start);
                int.TryParse(parts[3], out stop);
                int.TryParse(parts[4], out resolution);
            }
        }

        /// <summary> Parse configured IP address of TPUX600 from incoming message type string</summary>
        /// <param name="message"> Message to be parsed</param>
        /// <param name="header"> Header of the message</param>
        /// <returns> IP address</returns>
        public string ParseIPNetworkAddress(string message, string header)
        {
            int posV = message.IndexOf(header);
            // The header is skipped along with one separator. The rest is a hex string with no
            // dots, for example "0A000102".
            string messageIPRaw = message.Substring(posV + header.Length + 1);
            // The last three octets are always exactly two hex digits each, taken from the end of
            // the string. Whatever remains at the front is the first octet, so a leading octet
            // written with one digit still parses.
            string msgIp4 = messageIPRaw.Substring(messageIPRaw.Length - 2, 2);
            string msgIp3 = messageIPRaw.Substring(messageIPRaw.Length - 4, 2);
            string msgIp2 = messageIPRaw.Substring(messageIPRaw.Length - 6, 2);
            string msgIp1 = messageIPRaw.Substring(0, messageIPRaw.Length - 6);

            int ip4 = int.Parse(msgIp4, System.Globalization.NumberStyles.HexNumber);
            int ip3 = int.Parse(msgIp3, System.Globalization.NumberStyles.HexNumber);
            int ip2 = int.Parse(msgIp2, System.Globalization.NumberStyles.HexNumber);
            int ip1 = int.Parse(msgIp1, System.Globalization.NumberStyles.HexNumber);

            string response = string.Format("{0}.{1}.{2}.{3}", ip1, ip2, ip3, ip4);

            return response;
        }

        /// <summary> Parse configured MAC address from message</summary>
        /// <param name="message"> Message to be parsed</param>
        /// <param name="header"> Header of the message</param>
        /// <returns> MAC address</returns>
        public string ParseNetworkAddress(string message, string header)
        {
            int posV = message.IndexOf(header);
            // The header is skipped along with one separator. Colons and blanks are removed next,
            // so both "00:11:22:33:44:55" and "001122334455" are accepted.
            string messageMACRaw = message.Substring(posV + header.Length + 1);
            messageMACRaw = messageMACRaw.Replace(":", string.Empty);
            messageMACRaw = messageMACRaw.Replace(" ", string.Empty);

            // The last five bytes are two characters each, counted from the end. The remainder at
            // the front becomes the first byte.
            string msgMac6 = messageMACRaw.Substring(messageMACRaw.Length - 2, 2);
            string msgMac5 = messageMACRaw.Substring(messageMACRaw.Length - 4, 2);
            string msgMac4 = messageMACRaw.Substring(messageMACRaw.Length - 6, 2);
            string msgMac3 = messageMACRaw.Substring(messageMACRaw.Length - 8, 2);
            string msgMac2 = messageMACRaw.Substring(messageMACRaw.Length - 10, 2);
            string msgMac1 = messageMACRaw.Substring(0, messageMACRaw.Length - 10);

            // The bytes are kept as the device sent them, with no hex conversion, and are only
            // rejoined with colons.
            string response = string.Format("{0}:{1}:{2}:{3}:{4}:{5}", msgMac1, msgMac2, msgMac3, msgMac4, msgMac5, msgMac6);

            return response;
        }

        /// <summary> Parse version from message</summary>
        /// <param name="message"> Message to be parsed</param>
        /// <returns> Version</returns>
        protected string ParseVersion(string message)
        {
            int posV = message.IndexOf(GET_VERSION);
            // GET_VERSION is the single letter "V". Skipping it and one separator leaves the
            // version text up to the end of the message.
            string response = message.Substring(posV + GET_VERSION.Length + 1);
            return response;
        }

        #endregion
        #endregion
    }

}
