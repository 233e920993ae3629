using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Ports;
using System.Text;
using System.Threading;

using BriviNex.Ports.Ethernet;
using BriviNex.Ports.Serial;
using BriviNex.Protocols;
using BriviNex.Config;
using BriviNex.Messages;

namespace BriviNex.Ports
{
    /// <summary>
    /// Base class for transmitting process data.
    /// </summary>
    public abstract class ProcessDataPortBase : PortBase
    {
        /// <summary>
        /// Element in the configuration file.
        /// </summary> 
        public const string ElementProcessDataPort = "ProcessDataPort";

        /// <summary>
        /// Name of the port attribute as defined in the configuration file.
        /// </summary>
        public const string AttributePortType = "Type";

        /// <summary>
        /// Read timeout for reading process data.
        /// </summary>
        protected const int READ_TIMEOUT = 0;

        /// <summary>
        /// Flag indicates read data will be decoded.
        /// </summary>
        private volatile bool       mDoDecode = false;

        /// <summary>
        /// Thread object for reading and decoding process data.
        /// </summary>
        protected Thread            mThread = null;

        /// <summary>
        /// Flag indicates ReadAndDecodeThread function will continue running.
        /// </summary>
        private volatile bool       mKeepAlive = false;

        /// <summary>
        /// Static, so one switch controls tracing for every process data port instance.
        /// </summary>
        private static TraceSwitch traceSwitch = new TraceSwitch("ProcessDataPort", "Tracing process data communiction");

        /// <summary>
        /// Input stream for reading process data.
        /// </summary>
        private ByteCollection      mInputBuffer = new ByteCollection();
        
        /// <summary>
        /// Buffer for reading process data.
        /// </summary>
        private byte[]              mReadBuffer = new byte[BufferSize];

        /// <summary>
        /// Predefined event used to signal a message had been decoded.
        /// </summary>
        public static readonly ManualResetEvent MessageDecoded = new ManualResetEvent(false);

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessDataPortBase"/> class.
        /// </summary>
        protected ProcessDataPortBase()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessDataPortBase"/> class.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        public ProcessDataPortBase(Configuration configuration)
        {
            this.configuration = configuration;
            channel = configuration.ProcessDataChannel;
        }

        /// <summary>
        /// Creates the specified configuration.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <returns>The ProcessDataPortBase object.</returns>
        public static ProcessDataPortBase Create(Configuration configuration)
        {
            ProcessDataPortBase port = null;

            // Only Y2 (Ethernet) and Y4 (serial) can carry process data. Any other channel throws,
            // so callers get either a port or an exception, never null.
            switch (configuration.ProcessDataChannel)
            {
                case YChannel.Y2:
                    port = new EthernetProcessDataPort(configuration);
                    break;
                case YChannel.Y3:
                    throw new NotImplementedException(@"Y3 is not a process data interface! Please restart the appplication.");
                case YChannel.Y4:
                    // When configuration and process data share the serial channel, the open
                    // configuration SerialPort is reused instead of opening the same port a second
                    // time.
                    if (configuration.ConfigurationChannel == configuration.ProcessDataChannel && configuration.ConfigurationPort != null)
                    {
                        // The cast relies on a Y4 configuration port being a
                        // SerialConfigurationPort. Any other type makes this null and the property
                        // access throws.
                        SerialPort serialPort = (configuration.ConfigurationPort as SerialConfigurationPort).SerialPort;
                        port = new SerialProcessDataPort(configuration, serialPort);           
                    }
                    else
                    {
                        port = new SerialProcessDataPort(configuration);    
                    }
                    break;
                default:
                    throw new Exception("Unbekannte Prozessdatenschnittstelle!");
            }
            return port;
        }


        #region Events

        /// <summary>
        /// Event sent for message read from port.
        /// </summary>
        public static event Protocols.RODMessageDecodedEventHandler RODMessageDecoded;


        #endregion

        /// <summary>
        /// Gets the data message read from port.
        /// </summary>
        /// <value>The data message read from port.</value>
        public RODMessage ReadMessage
        {
            get 
            {
                if (configuration.Protocol != null)
                {
                    return configuration.Protocol.CurrentMessage;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the incoming is decoded.
        /// </summary>
        /// <value><c>true</c> if read data will be decoded; otherwise, <c>false</c>.</value>
        public bool DoDecode
        {
            get { return mDoDecode; }
        }

        /// <summary>
        /// Opens the port.
        /// </summary>
        public abstract void Open();

        /// <summary>
        /// Reads the specified buffer.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <param name="bufferSize">Size of the buffer.</param>
        /// <returns>Number of bytes read.</returns>
        public abstract int Read(byte[] buffer, int bufferSize);

        /// <summary>
        /// Fires the RODMessageDecoded event.
        /// </summary>
        /// <param name="msg">The Message.</param>
        public static void FireRODMessageDecoded(RODMessage msg)
        {
            // A null message is dropped without an error. The event is static, so its handlers
            // receive messages from every port instance.
            if (msg != null && RODMessageDecoded != null)
            {
                RODMessageDecoded(msg);
            }
        }

        /// <summary>
        /// Closes the port.
        /// </summary>
        public virtual void Close()
        {
            // The reader thread is stopped before the stop commands are written, so it is no
            // longer reading from the port while they are sent.
            StopDecoding();
            StopProcessingDataOutput();
        }

        /// <summary>
        /// Cleanup internal buffers.
        /// </summary>
        protected virtual void ClearBuffers()
        {
            mInputBuffer.Clear();
            // A fresh array is allocated instead of clearing the old one. The reader thread's next
            // Read fills the new buffer.
            mReadBuffer = new byte[mReadBuffer.Length];
        }

        /// <summary>
        /// Waits for output stop ack.
        /// </summary>
        public void WaitForOutputStopAck()
        {
            byte[] buffer = new byte[BufferSize];
            // The bytes of every read are kept, so an ACK split across two reads is still found.
            ByteCollection col = new ByteCollection();
            // Gives up after 5 seconds without reporting whether the ACK arrived, so callers
            // cannot tell success from timeout.
            DateTime tooLate = DateTime.Now.AddMilliseconds(5000);

            while (tooLate > DateTime.Now)
            {
                int numRead = Read(buffer, buffer.Length);
                if (numRead > 0)
                {
                    col.Append(buffer, numRead);
                    string res = col.Convert();
                    if (res.Contains(STOP_MEASURE_ROD_BINARY_PROTOCOL_ACK))
                    {
                        Trace.WriteLineIf(traceSwitch.TraceInfo,  this + @":WaitForOutputStopAck: Got SB- ACK");
                        break;
                    }
                } 
            }
        }
 

        /// <summary>
        /// Stops decoding of process data messages.
        /// </summary>
        public void StopDecoding()
        {
            // Cleared first so the thread stops decoding at once, even before it reaches the end
            // of its loop.
            mDoDecode = false;
            if (mThread != null && (mThread.ThreadState & (System.Threading.ThreadState.Unstarted | System.Threading.ThreadState.Stopped)) == 0)
            {
                mKeepAlive = false;
                // Gives the loop time to see mKeepAlive as false on its own. If it is still
                // sleeping after that, it is interrupted, and after 3 s of waiting it is aborted.
                Thread.Sleep(200);
                if (mThread.ThreadState == System.Threading.ThreadState.WaitSleepJoin)
                {
                    mThread.Interrupt();
                }
                if (!mThread.Join(3000))
                {
                    mThread.Abort();
                }
            }
        }

        /// <summary>
        /// Starts decoding of process data messages.
        /// </summary>
        public void StartDecoding()
        {
            Open();
            mDoDecode = true;
            // A new thread is created only when none exists or the old one has ended. A second
            // call while the thread is running just turns decoding back on.
            if (mThread == null || (mThread.ThreadState & (System.Threading.ThreadState.Unstarted | System.Threading.ThreadState.Stopped)) != 0)
            {
                ClearBuffers();
                mThread = new Thread(new ThreadStart(ReadAndDecodeThread));
                mThread.Name = @"Prozessdaten " + LockObject + @" ";
                mThread.SetApartmentState(ApartmentState.STA);
                mThread.Start();
            }
            // Waits until the thread has set mKeepAlive, gone to sleep or ended, so the method does
            // not return before the reader loop has begun.
            while(!mKeepAlive && ((mThread.ThreadState & (System.Threading.ThreadState.WaitSleepJoin | System.Threading.ThreadState.Stopped)) == 0))
            {
                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// Reads the and decode thread.
        /// </summary>
        private void ReadAndDecodeThread()
        {
            try
            {
                if (traceSwitch.TraceInfo)
                {
                    Trace.WriteLine("Entering RunThread " + mThread.Name + mThread.ManagedThreadId);
                }
                
                // StartDecoding waits for this flag, so it is set before any reading is done.
                mKeepAlive = true;
                ClearBuffers();

                while (mKeepAlive && IsOpen)
                {
                    int numRead = 0;
                    try
                    {
                        numRead = Read(mReadBuffer, BufferSize);  
                    }
                    catch (TimeoutException)
                    {
                        numRead = 0;
                        Trace.WriteLineIf(traceSwitch.TraceInfo,  "ProcessDataPortBase:ReadAndDecodeThread:Timeout occured");
                    }

                    // With no new bytes and nothing left over there is nothing to decode, so the
                    // thread sleeps 20 ms instead of spinning.
                    if (numRead == 0 && mInputBuffer.Count == 0)
                    {
                        Thread.Sleep(20);
                        continue;
                    }

                    // Bytes read while decoding is off are thrown away, because the read buffer is
                    // overwritten on the next Read and nothing is appended.
                    if (DoDecode && mKeepAlive)
                    {
                        if (numRead > 0)
                        {
                            mInputBuffer.Append(mReadBuffer, numRead);
                            Trace.WriteLineIf(traceSwitch.TraceInfo, "ProcessDataPortBase:ReadAndDecodeThread:Received Bytes is " + numRead);
                        }

                        // Decode takes the accumulated buffer, so a message split across several
                        // reads can be put back together.
                        configuration.Protocol.Decode(mInputBuffer);
                        Thread.Sleep(1);
                    }
                    Thread.Sleep(0);
                }   // while

                if (mKeepAlive && !IsOpen)
                {
                    Trace.WriteLineIf(traceSwitch.TraceWarning, @"Channel " + Interface + @" has been closed without stopping read and decode thread");
                }
                
                Trace.WriteLineIf(traceSwitch.TraceInfo, "Leaving RunThread " + mThread.Name + mThread.ManagedThreadId);
            }
            catch (Exception ex)
            {
                if (traceSwitch.TraceError)
                {
                    Trace.WriteLine(@"Exception in " + Thread.CurrentThread.Name + @" " + mThread.ManagedThreadId);
                    Trace.WriteLine(mThread.ThreadState.ToString());
                    Trace.WriteLine(ex.Message);
                }
                // Any exception ends the thread and leaves the port closed and the buffers empty.
                // Errors during that cleanup are swallowed so they do not escape the thread.
                mKeepAlive = false;
                mDoDecode = false;

                try
                {
                    ClosePort();
                }
                catch (Exception)
                {
                }
                try
                {
                    ClearBuffers();
                }
                catch(Exception)
                {
                }
            }
        }

        /// <summary>
        /// Closes the port.
        /// </summary>
        protected abstract void ClosePort();
    }

}
