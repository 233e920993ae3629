using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

using BriviNex.Config;
using BriviNex.Messages;
using BriviNex.Ports;
using BriviNex.Protocols;

namespace BriviNex.Tests
{
    /// <summary>
    /// Runs the scanner stand-in (stubs/RodDevice) for one test: TCP on the given loopback
    /// address, and on request the serial lines Y3 and Y4 through socat pairs.
    /// </summary>
    sealed class StandIn : IDisposable
    {
        /// <summary>
        /// Addresses of this network run the stand-in in the network namespace that tests/run.sh
        /// makes, a test host seen from here through a veth pair.
        /// </summary>
        const string TestHostNetwork = "10.200.0.";
        const string TestHostNamespace = "brivinex-test";

        static int nextLine = 70;

        readonly List<Process> processes = new List<Process>();
        readonly List<string> links = new List<string>();
        readonly List<Configuration> configurations = new List<Configuration>();

        public readonly string Address;
        public readonly string Y3;
        public readonly string Y4;

        /// <summary>
        /// What the stand-in printed: with --quiet, its start, resets and hand-over changes.
        /// </summary>
        public readonly ConcurrentQueue<string> Log = new ConcurrentQueue<string>();

        public StandIn(string address, string version = "01.03.05", bool serialLines = false)
        {
            Address = address;
            // Five scans a second, so that a busy machine still plots them as they come: the main
            // window plots every scan posted to it, and Application.DoEvents returns only once
            // none is left.
            string arguments = " --address " + address + " --version " + version + " --still --quiet --rate 5";
            if (serialLines)
            {
                Y3 = "/dev/ttyS" + nextLine++;
                Y4 = "/dev/ttyS" + nextLine++;
                arguments += " --y3 " + Pair(Y3) + " --y4 " + Pair(Y4);
            }

            ManualResetEvent ready = new ManualResetEvent(false);
            string exe = Path.Combine(Root, "stubs/RodDevice/bin/Debug/net48/RodDevice.exe");
            Process device = address.StartsWith(TestHostNetwork)
                ? Start("ip", "netns exec " + TestHostNamespace + " mono " + exe + arguments)
                : Start("mono", exe + arguments);
            device.OutputDataReceived += (sender, e) =>
            {
                if (e.Data == null) return;
                Log.Enqueue(e.Data);
                if (e.Data.Contains("Firmware")) ready.Set();
            };
            device.BeginOutputReadLine();
            if (!ready.WaitOne(15000))
            {
                Dispose();
                throw new TimeoutException("The scanner stand-in did not start.");
            }
        }

        static string Root
        {
            get
            {
                string folder = AppDomain.CurrentDomain.BaseDirectory;
                while (!Directory.Exists(Path.Combine(folder, "stubs")))
                {
                    folder = Path.GetDirectoryName(folder.TrimEnd('/'));
                }
                return folder;
            }
        }

        /// <summary>
        /// Makes a serial pair whose PC side is the given link; returns the device side.
        /// </summary>
        string Pair(string pcSide)
        {
            string deviceSide = "/dev/rodtest" + pcSide.Substring(9);
            links.Add(pcSide);
            links.Add(deviceSide);
            File.Delete(pcSide);
            File.Delete(deviceSide);
            Start("socat", "pty,raw,echo=0,link=" + pcSide + " pty,raw,echo=0,link=" + deviceSide);
            for (int i = 0; i < 100 && !(File.Exists(pcSide) && File.Exists(deviceSide)); i++)
            {
                Thread.Sleep(50);
            }
            return deviceSide;
        }

        Process Start(string program, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(program, arguments);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            Process process = Process.Start(info);
            processes.Add(process);
            return process;
        }

        public void Dispose()
        {
            foreach (Configuration configuration in configurations)
            {
                configuration.ClosePorts();
            }
            foreach (Process process in processes)
            {
                Process.Start("kill", "-TERM " + process.Id).WaitForExit();
                process.WaitForExit(5000);
            }
            foreach (string link in links)
            {
                File.Delete(link);
            }
        }

        /// <summary>
        /// A configuration whose channels lead to this stand-in: Y2 for both, or Y3 for the
        /// configuration and Y4 for the process data. Its ports are closed with the stand-in.
        /// </summary>
        public Configuration Configuration(ProtocolBase protocol)
        {
            Configuration configuration = new Configuration();
            configuration.IsInitializing = true;
            configuration.Protocol = protocol;
            configuration.RODplusIPAddress = Address;
            if (Y3 != null)
            {
                configuration.Y3PortName = Y3;
                configuration.Y4PortName = Y4;
                configuration.Y4Baudrate = 115200;
            }
            configuration.ConfigurationChannel = Y3 == null ? YChannel.Y2 : YChannel.Y3;
            configuration.ProcessDataChannel = Y3 == null ? YChannel.Y2 : YChannel.Y4;
            configuration.IsInitializing = false;
            configurations.Add(configuration);
            return configuration;
        }
    }

    /// <summary>
    /// Collects the scans that the process data ports decode while it lives.
    /// </summary>
    sealed class Scans : IDisposable
    {
        readonly BlockingCollection<RODMessageScanData> scans = new BlockingCollection<RODMessageScanData>();

        public Scans()
        {
            ProcessDataPortBase.RODMessageDecoded += Decoded;
        }

        void Decoded(RODMessage message)
        {
            RODMessageScanData scan = message as RODMessageScanData;
            if (scan != null)
            {
                scans.Add(scan);
            }
        }

        public int Count
        {
            get { return scans.Count; }
        }

        public Scanning.Scan Next()
        {
            RODMessageScanData scan;
            if (!scans.TryTake(out scan, 5000))
            {
                throw new TimeoutException("No scan arrived.");
            }
            return scan.ScanData;
        }

        public void Dispose()
        {
            ProcessDataPortBase.RODMessageDecoded -= Decoded;
        }
    }
}
