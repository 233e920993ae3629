/*
 * Declares the callback signature that receives one decoded RODMessage.
 */
namespace BriviNex.Protocols
{
    public delegate void RODMessageDecodedEventHandler(BriviNex.Messages.RODMessage message);
}
