// RodDevice: a stand-in for the laser scanner, for running and testing the configuration program
// without a device; not the device's firmware.
// This file: the device itself. It keeps the settings the commands make, answers the queries
// (replies echo the request: "GP CHANNEL 2", "V 01.03.05"; a query the firmware lacks is answered
// "GP"), and sends scans on the process-data channel (SP CHANNEL 2: the TCP connections, 4: the Y4
// line): continuously after M+ (ASCII) or SB+ (binary), one ASCII scan after M. Replies go back on
// the line the request came in on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace RodDevice
{
    sealed class Device
    {
        enum Output { Off, Ascii, Binary }

        static readonly Version SubnetMaskSince = new Version(1, 0, 3), LimitsSince = new Version(1, 1, 1);

        readonly Options options;
        readonly Scene scene;
        readonly object sync = new object();          // guards everything below
        readonly List<Link> tcpLinks = new List<Link>();
        Link y3, y4;
        TcpListener listener;
        IPAddress listening;

        readonly Version firmware;
        string mac;
        uint ip, mask = 0xFFFFFF00;
        int channel = 2, format = 3, coordinates = 1, baudrate = 115200;
        int binStart = 0, binStop = Scene.LastRay, binResolution = 1;
        readonly SegmentState[] segments = new SegmentState[12];
        Output output = Output.Off;
        bool handover;
        long scanNumber;

        public Device(Options options)
        {
            this.options = options;
            scene = new Scene(options.StillBox);
            Version parsed;
            // The reported firmware version is whatever the options give, with commas read as
            // dots; text that does not parse falls back to 1.0.0 for the version checks, while V
            // still echoes the raw option text.
            firmware = Version.TryParse(options.Version.Replace(',', '.').Trim('.'), out parsed) ? parsed : new Version(1, 0, 0);
            mac = options.Mac;
            string reported = options.Ip ?? (options.Address == "0.0.0.0" ? "127.0.0.1" : options.Address);
            if (!ParseAddress(reported, out ip)) throw new ArgumentException("Not an IPv4 address: " + reported);
            for (int i = 0; i < segments.Length; i++) segments[i] = new SegmentState();
            segments[0].Active = true;   // out of the box: segment 1 covers all rays
            segments[0].Stop = Scene.LastRay;
        }

        public void Start()
        {
            Listen(IPAddress.Parse(options.Address));
            if (options.Y3Path != null) y3 = OpenSerial("Y3", options.Y3Path);
            if (options.Y4Path != null) y4 = OpenSerial("Y4", options.Y4Path);
            new Thread(ScanLoop) { IsBackground = true, Name = "scans" }.Start();
            Program.Log(string.Format("Firmware {0}, MAC {1}, TCP {2}:{3}{4}{5}, {6} scans/s", options.Version, mac,
                listening, options.Port, y3 == null ? "" : ", Y3 " + options.Y3Path,
                y4 == null ? "" : ", Y4 " + options.Y4Path, options.Rate));
        }

        Link OpenSerial(string name, string path)
        {
            var link = new SerialLink(name, path);
            link.Start(this);
            return link;
        }

        void Listen(IPAddress address)
        {
            // No ReuseAddress: under Mono it lets a second stand-in share the port unnoticed. Resets
            // drop connections with RST (TcpLink), so no TIME_WAIT blocks a later bind either.
            var l = new TcpListener(address, options.Port);
            l.Start();
            listener = l;
            listening = address;
            new Thread(() => AcceptLoop(l)) { IsBackground = true, Name = "accept" }.Start();
        }

        void AcceptLoop(TcpListener l)
        {
            while (true)
            {
                TcpClient client;
                try { client = l.AcceptTcpClient(); }
                catch (Exception) { return; }   // listener stopped (reset to a new address)
                var link = new TcpLink(client);
                lock (sync)
                {
                    if (l != listener)
                    {
                        client.Close();   // a listener given up at a reset may still accept once
                        return;
                    }
                    tcpLinks.Add(link);
                }
                Program.Log(link.Name + " connected");
                link.Start(this);
            }
        }

        /// <summary>A line's reader ended: the peer closed the connection or the line failed.</summary>
        public void LinkLost(Link link)
        {
            lock (sync) tcpLinks.Remove(link);
            link.Close();
            Program.Log(link.Name + " closed");
        }

        /// <summary>Where process data go: the channel set by SP CHANNEL.</summary>
        IEnumerable<Link> ProcessDataLinks()
        {
            if (channel == 4) return y4 == null ? new Link[0] : new[] { y4 };
            return tcpLinks.ToArray();
        }

        void ScanLoop()
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            double period = 1000.0 / options.Rate;
            for (long tick = 1; ; tick++)
            {
                int wait = (int)(tick * period - clock.ElapsedMilliseconds);
                if (wait > 0) Thread.Sleep(wait);
                lock (sync)
                {
                    scanNumber++;
                    if (output == Output.Off || handover) continue;
                    byte[] frame = output == Output.Ascii ? AsciiScan() : BinaryScan();
                    foreach (Link link in ProcessDataLinks()) link.SendScan(frame);
                }
            }
        }

        /// <summary>
        /// Distances come from the simulated Scene, evaluated at scanNumber / Rate seconds, rather
        /// than being measured as a real scanner would measure them.
        /// </summary>
        Func<int, int> Distances()
        {
            double t = scanNumber / options.Rate;
            return ray => scene.Distance(ray, t);
        }

        byte[] AsciiScan() { return Frames.Ascii(scanNumber, segments, coordinates == 2, Distances()); }

        byte[] BinaryScan() { return Frames.Binary(scanNumber, binStart, binStop, binResolution, Distances()); }

        /// <summary>Carries out one request that came in on a line.</summary>
        public void Handle(Link from, string request)
        {
            string command = request.Trim();
            if (!options.Quiet) Program.Log(from.Name + " > " + command);
            string[] t = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (t.Length == 0) return;
            lock (sync)
            {
                string reply = null;
                switch (t[0])
                {
                    case "V": reply = "V " + options.Version; break;
                    case "GP": reply = Query(t); break;
                    case "SP": Set(t); break;
                    case "GB": reply = t.Length == 2 && t[1] == "OUT" ? string.Format("GB OUT {0} {1} {2}", binStart, binStop, binResolution) : "GB"; break;
                    case "SB": BinarySettings(t); break;
                    case "SB+": output = Output.Binary; break;
                    case "SB-":
                        output = Output.Off;
                        foreach (Link link in ProcessDataLinks()) link.Send("SB- ACK");
                        break;
                    case "M+": output = Output.Ascii; break;
                    case "M-": output = Output.Off; break;
                    case "M":
                        byte[] scan = AsciiScan();
                        foreach (Link link in ProcessDataLinks()) link.SendScan(scan);
                        break;
                    case "CS": CreateSegment(t); break;
                    case "DS": DeleteSegment(t); break;
                    case "PS": SetLimit(t); break;
                    case "FS": SetExtremes(t); break;
                    case "H": Reset(); break;
                    default: Ignore(command, "unknown command"); break;
                }
                if (reply != null)
                {
                    from.Send(reply);
                    if (!options.Quiet) Program.Log(from.Name + " < " + reply);
                }
            }
        }

        string Query(string[] t)
        {
            switch (t.Length == 2 ? t[1] : "")
            {
                case "FORMAT": return "GP FORMAT " + format;
                case "COORDINATES": return "GP COORDINATES " + coordinates;
                case "BAUDRATE": return "GP BAUDRATE " + baudrate;
                case "CHANNEL": return "GP CHANNEL " + channel;
                case "IP": return "GP IP " + ip.ToString("X8");
                case "SNM": return firmware >= SubnetMaskSince ? "GP SNM " + mask.ToString("X8") : "GP";
                case "MAC": return "GP MAC " + mac;
                default: return "GP";
            }
        }

        void Set(string[] t)
        {
            string what = t.Length == 3 ? t[1] : "", value = t.Length == 3 ? t[2] : "";
            string command = string.Join(" ", t);
            int n;
            bool number = int.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out n);
            uint address;
            switch (what)
            {
                case "CHANNEL": if (number && (n == 2 || n == 4)) channel = n; else Ignore(command, "channel 2 or 4"); break;
                case "FORMAT": if (number && (n == 1 || n == 3)) format = n; else Ignore(command, "format 1 or 3"); break;
                case "COORDINATES": if (number && (n == 1 || n == 2)) coordinates = n; else Ignore(command, "1 or 2"); break;
                case "BAUDRATE": if (number && n >= 1200) baudrate = n; else Ignore(command, "bad rate"); break;
                case "IP": if (ParseAddress(value, out address)) ip = address; else Ignore(command, "bad address"); break;
                case "SNM":
                    if (firmware < SubnetMaskSince) Ignore(command, "not in this firmware");
                    else if (ParseAddress(value, out address)) mask = address;
                    else Ignore(command, "bad mask");
                    break;
                default: Ignore(command, "unknown parameter"); break;
            }
        }

        /// <summary>SB OUT start stop resolution, or the hand-over to the maker's configuration
        /// program: "SB name+" switches it on (output stops), "SB name-" off.</summary>
        void BinarySettings(string[] t)
        {
            string command = string.Join(" ", t);
            int[] v;
            if (t.Length == 5 && t[1] == "OUT" && Numbers(t, 2, out v) && v[0] <= v[1] && v[1] <= Scene.LastRay && v[2] >= 1 && v[2] <= 8)
            {
                binStart = v[0];
                binStop = v[1];
                binResolution = v[2];
            }
            else if (t.Length == 2 && t[1] != "OUT" && (t[1].EndsWith("+") || t[1].EndsWith("-")))
            {
                handover = t[1].EndsWith("+");
                if (handover) output = Output.Off;
                Program.Log("hand-over mode " + (handover ? "on" : "off"));
            }
            else Ignore(command, "expected SB OUT start stop resolution (0 <= start <= stop <= 528, resolution 1..8)");
        }

        SegmentState Segment(string[] t, string command)
        {
            int n;
            if (t.Length >= 2 && int.TryParse(t[1], out n) && n >= 1 && n <= segments.Length) return segments[n - 1];
            Ignore(command, "segment 1..12 expected");
            return null;
        }

        void CreateSegment(string[] t)
        {
            string command = string.Join(" ", t);
            int[] v;
            SegmentState s = Segment(t, command);
            if (s == null) return;
            if (t.Length == 6 && Numbers(t, 2, out v) && v[0] <= v[1] && v[1] <= Scene.LastRay)
            {
                s.Active = true;
                s.Start = v[0];
                s.Stop = v[1];
                s.Gap = v[2];
                s.ScanGap = v[3];
            }
            else Ignore(command, "expected CS n start stop gap scangap");
        }

        void DeleteSegment(string[] t)
        {
            SegmentState s = Segment(t, string.Join(" ", t));
            if (s == null) return;
            s.Active = s.Extremes = false;
            for (int i = 0; i < s.Limits.Length; i++) s.Limits[i] = null;
        }

        /// <summary>PS n SET|CLR MIN|MAX X|Y|R [value]</summary>
        void SetLimit(string[] t)
        {
            string command = string.Join(" ", t);
            if (firmware < LimitsSince) { Ignore(command, "not in this firmware"); return; }
            SegmentState s = Segment(t, command);
            if (s == null) return;
            int axis = t.Length >= 5 ? Array.IndexOf(new[] { "X", "Y", "R" }, t[4]) : -1;
            int bound = t.Length >= 5 ? Array.IndexOf(new[] { "MIN", "MAX" }, t[3]) : -1;
            int value;
            if (axis < 0 || bound < 0) Ignore(command, "expected PS n SET|CLR MIN|MAX X|Y|R [value]");
            else if (t[2] == "CLR" && t.Length == 5) s.Limits[2 * axis + bound] = null;
            else if (t[2] == "SET" && t.Length == 6 && int.TryParse(t[5], NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value))
                s.Limits[2 * axis + bound] = value;
            else Ignore(command, "expected PS n SET|CLR MIN|MAX X|Y|R [value]");
        }

        /// <summary>FS n SET|CLR EXT</summary>
        void SetExtremes(string[] t)
        {
            string command = string.Join(" ", t);
            if (firmware < LimitsSince) { Ignore(command, "not in this firmware"); return; }
            SegmentState s = Segment(t, command);
            if (s == null) return;
            if (t.Length == 4 && t[3] == "EXT" && (t[2] == "SET" || t[2] == "CLR")) s.Extremes = t[2] == "SET";
            else Ignore(command, "expected FS n SET|CLR EXT");
        }

        /// <summary>H: the device restarts. Output stops, every TCP connection drops, and a changed
        /// IP address takes effect (the listener moves there if this machine has that address).</summary>
        void Reset()
        {
            output = Output.Off;
            handover = false;
            foreach (Link link in tcpLinks) link.Close();
            tcpLinks.Clear();
            var wanted = new IPAddress(new[] { (byte)(ip >> 24), (byte)(ip >> 16), (byte)(ip >> 8), (byte)ip });
            Program.Log("reset: connections dropped, output stopped");
            if (options.Address == "0.0.0.0" || wanted.Equals(listening)) return;
            TcpListener old = listener;
            IPAddress oldAddress = listening;
            try
            {
                Listen(wanted);
                old.Stop();
                Program.Log("now listening on " + wanted);
            }
            catch (Exception e)
            {
                Program.Log("cannot listen on " + wanted + " (" + e.Message + "), staying on " + oldAddress);
            }
        }

        void Ignore(string command, string why)
        {
            Program.Log("ignored \"" + command + "\": " + why);
        }

        static bool Numbers(string[] t, int from, out int[] values)
        {
            values = new int[t.Length - from];
            for (int i = from; i < t.Length; i++)
                if (!int.TryParse(t[i], NumberStyles.None, CultureInfo.InvariantCulture, out values[i - from])) return false;
            return true;
        }

        /// <summary>An IPv4 address as dotted text (as the program sends it) or as 8 hex digits.</summary>
        static bool ParseAddress(string text, out uint value)
        {
            value = 0;
            IPAddress a;
            if (text.Contains(".") && IPAddress.TryParse(text, out a) && a.AddressFamily == AddressFamily.InterNetwork)
            {
                byte[] b = a.GetAddressBytes();
                value = (uint)(b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3]);
                return true;
            }
            return text.Length == 8 && uint.TryParse(text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value);
        }
    }
}
