using System;

namespace BriviNex.Ports
{
    /// <summary>
    /// Base class for serial and ethernet ports.
    /// </summary>
    public abstract class PortBase
    {
        /// <summary>Start of text character</summary>
        public const char STX = (char)0x02;

        /// <summary>End of text character</summary>
        public const char ETX = (char)0x03;

        /// <summary>
        /// Size of measurement buffer for reading from either port type.
        /// </summary>
        public const int BufferSize = 4096;

        /// <summary>Command for starting output for binary based protocol.</summary>
        public const string START_MEASURE_ROD_BINARY_PROTOCOL = @"SB+";

        /// <summary>Command for stopping output for binary based protocol.</summary>
        public const string STOP_MEASURE_ROD_BINARY_PROTOCOL = @"SB-";

        /// <summary>Acknowledge for stopping output for binary based protocol.</summary>
        public const string STOP_MEASURE_ROD_BINARY_PROTOCOL_ACK = @"SB- ACK";

        /// <summary>Command for starting output for ASCII based protocol.</summary>
        public const string START_MEASURE_ASCII_PROTOCOL = @"M+";

        /// <summary>Command for stopping output for ASCII based protocol.</summary>
        public const string STOP_MEASURE_ASCII_PROTOCOL = @"M-";
        
        /// <summary>Command for single measure for ASCII based protocol.</summary>
        public const string SINGLE_MEASURE_ASCII_PROTOCOL = @"M";

        /// <summary>Command for restart ROD scanner.</summary>
        public const string RESET = @"H";

        /// <summary>
        /// Delay for waiting commands are applied on ROD.
        /// </summary>
        /// <remarks>
        /// For single measure the ROD4plus must be set up first;
        /// </remarks>
        public const int TRANSMISSION_DELAY = 50;


        #region Events

        /// <summary>Signature of event indicates data send.</summary>
        public delegate void DataTransmittedEventHandler();
        
        /// <summary>Event for sending data via the port.</summary>
        public event DataTransmittedEventHandler DataTransmitted;

        /// <summary>
        /// Fires <see cref="DataTransmitted"/> event.
        /// </summary>
        protected void FireDataTransmittedEvent()
        {
            // Calling the event while it has no subscribers would throw a NullReferenceException.
            if (DataTransmitted != null)
            {
                DataTransmitted();
            }
        }



        #endregion


        /// <summary>
        /// The communication interface.
        /// </summary>
        protected YChannel  channel;

        /// <summary>
        /// The app configuration.
        /// </summary>
        protected Config.Configuration configuration;

        /// <summary>
        /// Gets the type of the port.
        /// </summary>
        /// <value>The type of the port.</value>
        public abstract PortType PortType { get; }

        /// <summary>
        /// Gets the name of the port.
        /// </summary>
        /// <value>The name.</value>
        public abstract string Name { get; }

        /// <summary>
        /// Gets the lock object.
        /// </summary>
        /// <value>The lock object.</value>
        protected abstract object LockObject { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is open.
        /// </summary>
        /// <value><c>true</c> if this instance is open; otherwise, <c>false</c>.</value>
        public abstract bool IsOpen
        {
            get;
        }

        /// <summary>
        /// Gets or sets the communication interface.
        /// </summary>
        /// <value>The communication interface.</value>
        public YChannel Interface
        { 
            get { return channel; } 
            set { channel = value; }
        }

        /// <summary>
        /// Writes the specified command to the port.
        /// </summary>
        /// <param name="command">The command.</param>
        public abstract void Write(string command);

        /// <summary>
        /// Starts processing data output.
        /// </summary>
        public virtual void StartProcessingDataOutput()
        {
            // Only the two known protocols map to a start command. Any other protocol throws
            // before anything is written to the device.
            if (configuration.Protocol.ProtocolId == BriviNex.Protocols.ProtocolId.ROD4Binary)
            {
                Write(START_MEASURE_ROD_BINARY_PROTOCOL);
            }
            else if (configuration.Protocol.ProtocolId == BriviNex.Protocols.ProtocolId.ROD4plusAscii)
            {
                Write(START_MEASURE_ASCII_PROTOCOL);
            }
            else
            {
                throw new NotImplementedException("Protocol is not supported: " + configuration.Protocol.ProtocolId);
            }
        }

        /// <summary>
        /// Stops processing data output.
        /// </summary>
        public virtual void StopProcessingDataOutput()
        {
            // Both stop commands are sent whatever protocol is configured, so output stops even if
            // the device is still in the other mode.
            Write(STOP_MEASURE_ASCII_PROTOCOL);
            Write(STOP_MEASURE_ROD_BINARY_PROTOCOL);
        }

        /// <summary>
        /// Triggers the single measure. Command is only valid for <see cref="Protocols.ProtocolId.ROD4plusAscii"/>
        /// </summary>
        public virtual void TriggerSingleMeasure()
        {
            // For any other protocol the call does nothing and does not report an error.
            if (configuration.Protocol.ProtocolId == BriviNex.Protocols.ProtocolId.ROD4plusAscii)
            {
                // Waits TRANSMISSION_DELAY (50 ms) before sending, so that earlier commands have
                // taken effect on the device before the single measure.
                System.Threading.Thread.Sleep(TRANSMISSION_DELAY);
                Write(SINGLE_MEASURE_ASCII_PROTOCOL);
            }
        }

        /// <summary>
        /// Resets the ROD4plus scanner.
        /// </summary>
        public virtual void ResetRod4plus()
        {
            Write(RESET);
        }
    }
}
