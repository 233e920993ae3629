namespace BriviNex.Ports.Ethernet
{
	/// <summary>
    /// List of constant values for interface Ethernet.
	/// </summary>
    public abstract class EthernetConstants
    {
        // List of constant values for interface Ethernet.
        /// <summary>
        /// The 'Data Server' measure port for the ROD 4plus LAN interface.
        /// </summary>
        public const int ROD4plusPort = 9008;

        /// <summary>
        /// The default subnet mask to be used if nothing is set in the configuration file.
        /// </summary>
        public const string DEFAULT_SUBNET_MASK = "255.255.255.0";

        /// <summary>
        /// The default address to be used if nothing is set in the configuration file.
        /// </summary>
        public const string DEFAULT_ADDRESS = @"192.168.0.3";

        /// <summary>
        /// Name of the IP Address attribute as defined in the configuration file.
        /// </summary>
        public const string AttributeIpAddress = "IPAddress";
        /// <summary>
        /// Name of the sub net mask atribute as defined in the configuration file.
        /// </summary>
        public const string AttributeSubNetMask = "SubnetMask";

        /// <summary>
        /// Private constructor, so the class only serves as a holder for its constants.
        /// </summary>
        private EthernetConstants() 
        {}
    }
}
