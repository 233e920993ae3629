using System;
using System.IO.Ports;
using System.Diagnostics;
using System.Threading;

namespace BriviNex.Ports.Serial
{
    /// <summary>
    /// Provide methods for port connection checking.
    /// </summary>
    class SerialPortCheck
    {
        /// <summary>
        /// Trace switch for serial port connection tracing.
        /// </summary>
        static TraceSwitch traceSwitch = new TraceSwitch("Serial", "Tracing Serial communication");

        /// <summary>
        /// Serial port instance to check.
        /// </summary>
        private SerialPort port;

        /// <summary>
        ///  Last message of connection problem.
        /// </summary>
        private string infoMessage;

        /// <summary>
        /// Flag for valid port opening.
        /// </summary>
        private bool isPortOpenSuccessful;

        /// <summary>
        /// Flag for valid port data transfer.
        /// </summary>
        private bool isDataTransferSuccessful;


        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="port">instance to check</param>
        public SerialPortCheck(SerialPort port)
        {
            this.port = port;
        }

        /// <summary>
        /// Success of port opening.
        /// </summary>
        public bool IsPortOpenSuccessful
        {
            get
            {
                return this.isPortOpenSuccessful;
            }
        }

        /// <summary>
        /// Success of valid port data transfer.
        /// </summary>
        public bool IsDataTransferSuccessful
        {
            get
            {
                return this.isDataTransferSuccessful;
            }
        }

        /// <summary>
        /// Last message of connection problem.
        /// </summary>
        public string InfoMessage
        {
            get
            {
                return this.infoMessage;
            }
        }

        /// <summary>
        /// Check the port opening. If the first attempt fails,
        /// the port is closed and opened once more.
        /// </summary>
        public void CheckPortOpening()
        {
            try
            {
                // The port is closed first only when tracing at warning level is on; otherwise
                // Open on an already open port throws and the catch path closes it and retries.
                if (port.IsOpen && traceSwitch.TraceWarning)
                {
                    Trace.WriteLine("SerialPortCheck.CheckPortOpening(): port is still opened!");
                    port.Close();
                }
                // try to open the port
                port.Open();
                // Set only on success; it is never reset, so an earlier success stays true across
                // later failed checks on the same instance.
                this.isPortOpenSuccessful = true;
            }
            catch (Exception)
            {
                // the port could not be opened at the first attempt
                try
                {
                    // close the port
                    port.Close();
                    
                    // try to open the port again
                    try
                    {
                        port.Open();
                        this.isPortOpenSuccessful = true;
                    }
                    catch (Exception ex)
                    {
                        if (traceSwitch.TraceError) 
                        {
                            Trace.WriteLine(ex.Message);
                        }
                        // Only the message of the failed retry is kept; the first exception is
                        // discarded.
                        this.infoMessage = ex.Message;
                    }
                }
                catch (Exception ex)
                {
                    if (traceSwitch.TraceError) 
                    {
                        Trace.WriteLine(ex.Message);
                    }
                    this.infoMessage = ex.Message;
                }
            }

            // close the port in every case
            try
            {
                // Opening is only tested, so the port is always left closed afterwards.
                port.Close();
            }
            catch
            { }
        }

        /// <summary>
        /// Check the port for communication problems.
        /// </summary>
        public void CheckDataTransfer()
        {
            SerialConfigurationPort configurationPort = null;
            try
            {
                // create a configuration port
                configurationPort = new SerialConfigurationPort(port, YChannel.Y3);
                // open this port
                if (!configurationPort.IsOpen) 
                {
                    configurationPort.Open();
                }

                // discard all remaining bytes from the last port usage
                do
                {
                    // Repeats with a 500 ms pause until no more bytes arrive, so late bytes from
                    // earlier traffic cannot mix into the version reply.
                    if (port.BytesToRead > 0) port.ReadExisting();
                    port.DiscardInBuffer();
                    Thread.Sleep(500);
                } while (port.BytesToRead > 0);

                // request the version of the device
                string portVersion = configurationPort.GetVersion();

                // if the version is valid, the data transfer was successful
                if (portVersion == null)
                {
                    // A null version is read as a wrong baud rate, since the port opened but the
                    // reply was not understood.
                    this.infoMessage = UIMessages.MsgWrongBaudrate;
                }
                else
                {
                    this.isDataTransferSuccessful = true;
                }
            }
            catch (Exception ex)
            {
                // Timeouts are expected when the device does not answer, so they are not traced
                // but are still stored as the info message.
                if (traceSwitch.TraceError && !(ex is TimeoutException)) 
                {
                    Trace.WriteLine(ex.Message);
                }
                this.infoMessage = ex.Message;
            }

            // close the configuration port
            try 
            {
                if (configurationPort != null)
                {
                    // Close errors are ignored so they cannot replace the result of the check.
                    configurationPort.Close();
                }
            }
            catch 
            { }        
        }
    }
}
