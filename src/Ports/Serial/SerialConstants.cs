namespace BriviNex.Ports.Serial
{
    public abstract class SerialConstants
    {
        public const int Y3Baudrate = 57600;
        /// <summary>
        /// A new array is built on each get, so callers may change it without affecting others.
        /// </summary>
        public static string[] RODplusBaudrates
        {
            get { return new string[] { "9600", "19200", "38400", "57600", "115200" }; }
        }

        /// <summary>
        /// The time in milliseconds to wait for data being read
        /// </summary>
        public const int ReadTimeout = 2000;

        /// <summary>
        /// Attribute names used as keys for the saved baud rate and port name.
        /// </summary>
        public const string AttributeBaudrate = "Baudrate";
        public const string AttributeComPort = "ComPort";
    }
}
