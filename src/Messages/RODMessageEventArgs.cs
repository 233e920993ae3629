using System;

namespace BriviNex.Messages
{
    /// <summary>
    /// Class used for passing RODMessage object as data with 
    /// <see cref="BriviNex.Protocols.RODMessageDecodedEventHandler"/> event.
    /// </summary>
    public class RODMessageEventArgs : EventArgs
    {
        /// <summary>
        /// Field contains RODMessage data.
        /// </summary>
        public readonly RODMessage Message;      

        /// <summary>
        /// Initializes a new instance of the <see cref="RODMessageEventArgs"/> class.
        /// </summary>
        /// <param name="message">The RODMessage object.</param>
        public RODMessageEventArgs(RODMessage message)
        {
            // The message is kept as given, and a null message is accepted.
            Message = message;
        }
    }

}
