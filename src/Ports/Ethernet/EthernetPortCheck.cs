/*
 * Runs a four-step check of one IP address for a BackgroundWorker: address validity, ping, TCP
 * connection and a version query. After each step it reports progress 1 to 4 with the step's
 * exception message, or null on success. A failed ping or connection ends the run with false right
 * after its report. A failure in the other steps only makes the final result false. The connection
 * and version steps open and close the same EthernetConfigurationPort, built in the constructor
 * for channel Y2.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.ComponentModel;

using BriviNex.Config;

namespace BriviNex.Ports.Ethernet
{
    internal class EthernetPortCheck
    {
        #region Public Methods
        public EthernetPortCheck(BackgroundWorker worker, IPAddress address)
        {
            this.worker = worker;
            this.address = address;

            Configuration config = new Configuration();
            config.RODplusIPAddress = this.address.ToString();
            config.ConfigurationChannel = YChannel.Y2;
            // The port gets a fresh Configuration holding just the address and channel Y2.
            this.tcpConfigPort = new EthernetConfigurationPort(config);
        }

        public bool Check()
        {
            string message = null;
            int progress = 1;
            bool result = true;

            try
            {
                // The checks return true or throw, so result turns false through the catch blocks.
                // Only CheckConnection can also return false without an exception.
                result &= CheckIPConfiguration();
            }
            catch (Exception exc)
            {
                message = exc.Message;
                result = false;
            }
            // ReportProgress throws InvalidOperationException unless the worker has
            // WorkerReportsProgress set.
            worker.ReportProgress(progress, message);
            progress++;

            message = null;
            try
            {
                result &= CheckReachability();
            }
            catch (Exception exc)
            {
                message = exc.Message;
                result = false;
            }

            worker.ReportProgress(progress, message);
            if (message != null) return false; // if ping went wrong break off at this point
            progress++;

            message = null;
            try
            {
                result &= CheckConnection();
            }
            catch (Exception exc)
            {
                message = exc.Message;
                result = false;
            }

            worker.ReportProgress(progress, message);
            // A false from CheckConnection leaves message null, so the run goes on to the version
            // query with result already false.
            if (message != null) return false; // if connection could not be established break off at this point
            progress++;

            message = null;
            try
            {
                result &= CheckDataTransmission();
            }
            catch (Exception exc)
            {
                message = exc.Message;
                result = false;
            }

            worker.ReportProgress(progress, message);
            return result;
        }
        #endregion

        #region Private Methods
        private bool CheckIPConfiguration()
        {
            if (IPAddress.IsLoopback(address) ||
                address.Equals(IPAddress.Broadcast) ||
                address.Equals(IPAddress.Any) ||
                address.Equals(IPAddress.None))
            {
                throw new ArgumentException(UIMessages.MsgInvalidIPAddress);
            }
            // An address whose text equals the IpAddress of any listed local interface is rejected
            // as well.
            foreach (NetworkInterfaceInformation ni in NetworkInterfaces.GetAllNetworkInterfaces())
            {
                if (ni.IpAddress.Equals(address.ToString()))
                {
                    throw new ArgumentException(UIMessages.MsgInvalidIPAddress);
                }
            }
            return true;
        }

        private bool CheckReachability()
        {
            PingReply pingReply;
            using (Ping pingService = new Ping())
            {
                pingReply = pingService.Send(address);
            }
            if (pingReply.Status != IPStatus.Success)
            {
                string message = UIMessages.MsgPingError;
                // The status name is appended, so a timed-out ping gives MsgPingError followed by
                // TimedOut.
                message += pingReply.Status.ToString();
                throw new Exception(message);
            }
            return pingReply.Status == IPStatus.Success;
        }

        private bool CheckConnection()
        {
            try
            {
                tcpConfigPort.Open();
                if (tcpConfigPort.IsOpen)
                {
                    tcpConfigPort.StopProcessingDataOutput();
                    tcpConfigPort.Close();
                    return true;
                }
            }
            catch (System.Exception)
            {
                tcpConfigPort.Close();
                throw;
            }
            // Reached when Open returns without an open connection; the port is closed and false
            // is returned.
            tcpConfigPort.Close();
            return false;
        }

        private bool CheckDataTransmission()
        {
            string version = null;
            try
            {
                tcpConfigPort.Open();
                if (tcpConfigPort.IsOpen)
                {
                    tcpConfigPort.StopProcessingDataOutput();
                    version = tcpConfigPort.GetVersion();
                }
            }
            catch (System.Exception)
            {
                tcpConfigPort.Close();
                throw;
            }
            tcpConfigPort.Close();
            // GetVersion returns null on any failure, so a failed or empty version reply ends here
            // as TimeoutException, after the port is already closed.
            if ((version == null) || (version.Length == 0)) throw new TimeoutException();

            return true;
        }
        #endregion

        #region Private Fields
        private IPAddress address;
        private EthernetConfigurationPort tcpConfigPort;
        private BackgroundWorker worker;
        #endregion
    }
}
