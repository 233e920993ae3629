/*
 * Names two message kinds: a default one and scan data.
 */
namespace BriviNex.Messages
{
    public enum RODMessageType
    {
        Default,
        ScanData,
    }
}
