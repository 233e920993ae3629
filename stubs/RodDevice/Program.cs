// RodDevice: a stand-in for the laser scanner, for running and testing the configuration program
// without a device. It is not the device's firmware: it answers the commands the program sends,
// keeps the settings they make and sends scans computed from a simple scene (Scene.cs).
// This file: the command-line options and Main.
using System;
using System.Globalization;
using System.Threading;

namespace RodDevice
{
    /// <summary>The settings given on the command line.</summary>
    sealed class Options
    {
        public string Address = "127.0.0.1";   // where the TCP port (channel Y2) listens
        public int Port = 9008;
        public string Y3Path;                  // device side of the Y3 line (configuration only)
        public string Y4Path;                  // device side of the Y4 line (configuration and process data)
        public string Version = "01.03.05";    // firmware version; older ones lack some commands
        public string Mac = "00:11:22:33:44:55";
        public string Ip;                      // address the device reports (GP IP); default: the listening one
        public double Rate = 10;               // scans per second
        public bool StillBox;                  // the box in the scene stays put
        public bool Quiet;                     // do not log the commands
    }

    static class Program
    {
        const string Usage =
@"Scanner stand-in: answers the configuration commands and sends scans of a simulated room.
Usage: mono RodDevice.exe [options]
  --address A    TCP address to listen on (default 127.0.0.1; 0.0.0.0 for all)
  --port N       TCP port (default 9008)
  --y3 PATH      serve the Y3 line (configuration) on this terminal device, e.g. a socat pty
  --y4 PATH      serve the Y4 line (configuration and process data) on this terminal device
  --version V    firmware version to report (default 01.03.05). Before 01.00.03 there is no
                 subnet mask (GP SNM is answered GP), before 01.01.01 no limits or extreme values
  --mac M        MAC address to report (default 00:11:22:33:44:55)
  --ip A         IP address to report (default: the listening address, 127.0.0.1 for 0.0.0.0)
  --rate R       scans per second while output runs (default 10)
  --still        the box in the room does not move
  --quiet        do not log the commands received
  --help         show this text";

        static int Main(string[] args)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            Options options;
            try
            {
                options = Parse(args);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                Console.Error.WriteLine(Usage);
                return 2;
            }
            if (options == null)
            {
                Console.WriteLine(Usage);
                return 0;
            }
            try
            {
                new Device(options).Start();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Cannot start: " + e.Message);
                return 1;
            }
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        static Options Parse(string[] args)
        {
            var o = new Options();
            for (int i = 0; i < args.Length; i++)
            {
                string name = args[i];
                if (name == "--help" || name == "-h") return null;
                if (name == "--still") { o.StillBox = true; continue; }
                if (name == "--quiet") { o.Quiet = true; continue; }
                if (Array.IndexOf(new[] { "--address", "--port", "--y3", "--y4", "--version", "--mac", "--ip", "--rate" }, name) < 0)
                    throw new ArgumentException("Unknown option " + name);
                if (i + 1 >= args.Length) throw new ArgumentException("Missing value for " + name);
                string value = args[++i];
                switch (name)
                {
                    case "--address": o.Address = value; break;
                    case "--port": o.Port = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "--y3": o.Y3Path = value; break;
                    case "--y4": o.Y4Path = value; break;
                    case "--version": o.Version = value; break;
                    case "--mac": o.Mac = value; break;
                    case "--ip": o.Ip = value; break;
                    case "--rate": o.Rate = double.Parse(value, CultureInfo.InvariantCulture); break;
                    default: throw new ArgumentException("Unknown option " + name);
                }
            }
            if (o.Rate <= 0 || o.Rate > 100) throw new ArgumentException("--rate must be between 0 and 100");
            return o;
        }

        static readonly object logLock = new object();

        /// <summary>One line on standard output, with the time.</summary>
        public static void Log(string text)
        {
            lock (logLock)
            {
                Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + text);
            }
        }
    }
}
