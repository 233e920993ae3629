namespace BriviNex.Ports
{
    /// <summary>
    /// Defines the type of the port which is used to communicate with a RODplus
    /// </summary>
    public enum PortType
    {
        /// <summary>
        /// data exchange is via ethernet connection
        /// </summary>
        Ethernet = 0,
        /// <summary>
        /// data exchange is via serial port
        /// </summary>
        Serial,
    }
}
