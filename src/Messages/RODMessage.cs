using BriviNex.Scanning;

namespace BriviNex.Messages
{
    /// <summary>
    /// Base message passed to RODMessageDecoded handlers. MessageType tells receivers which
    /// subclass to cast to, so every subclass has to set it in each of its constructors.
    /// </summary>
    public class RODMessage
    {
        private RODMessageType mMessageType;
        private string         mDisplayData;

        /// <summary>
        /// Initializes a new instance of the <see cref="RODMessage"/> class.
        /// </summary>
        public RODMessage()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RODMessage"/> class.
        /// </summary>
        /// <param name="displayData">The display data.</param>
        public RODMessage(string displayData)
        {
            // The text is stored as given; null is not rejected and leaves DisplayData null.
            mDisplayData = displayData;
        }

        /// <summary>
        /// Gets or sets the type of the message.
        /// </summary>
        /// <value>The type of the message.</value>
        public RODMessageType MessageType
        {
            get { return mMessageType; }
            set { mMessageType = value; }
        }

        /// <summary>
        /// Gets or sets the display data.
        /// </summary>
        /// <value>The display data.</value>
        public string DisplayData
        {
            get { return mDisplayData; }
            set { mDisplayData = value; }
        }
    }

    /// <summary>
    /// Message containing all data needed for display of complete measurement values.
    /// </summary>
    public class RODMessageScanData : RODMessage
    {
        /// <summary>
        /// Created together with the message and never replaced, because ScanData has no setter.
        /// Callers fill this instance in place rather than assigning a new Scan.
        /// </summary>
        private Scan      mScanData = new Scan();

        /// <summary>
        /// Initializes a new instance of the <see cref="RODMessageScanData"/> class.
        /// </summary>
        public RODMessageScanData() : base()
        {
            // Set here so a receiver can tell this subclass apart by MessageType without a type
            // test.
            MessageType = RODMessageType.ScanData;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RODMessageScanData"/> class.
        /// </summary>
        /// <param name="message">The message data as string.</param>
        public RODMessageScanData(string message) : base(message)
        {
            MessageType = RODMessageType.ScanData;
        }

        /// <summary>
        /// Gets the scan data.
        /// </summary>
        /// <value>The scan data.</value>
        public Scan ScanData
        {
            get { return mScanData; }
        }

    }
}
