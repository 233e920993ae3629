/*
 * Data protocols numbered 1 to 3, with None as zero.
 */
namespace BriviNex.Protocols
{
    /// <summary>
    /// Supported protocols
    /// </summary>
    public enum ProtocolId
    {
        None = 0,
        ROD4Binary = 1,
        ROD4plusBinary = 2,
        ROD4plusAscii = 3
    };
}
