using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

using BriviNex.Config;
using BriviNex.Ports;
using BriviNex.Ports.Ethernet;
using BriviNex.Protocols;
using BriviNex.Protocols.ROD4;
using BriviNex.Protocols.ROD4plus;
using BriviNex.Scanning;
using Xunit;

namespace BriviNex.Tests
{
    /// <summary>
    /// The configuration and port classes against the scanner stand-in, over TCP and serial lines.
    /// </summary>
    public class DeviceTests
    {
        public DeviceTests()
        {
            Azimuth.Initialize();
        }

        /// <summary>
        /// Looks a segment up by its Number, not its list position. Single throws when none or
        /// several match.
        /// </summary>
        static ScanSegment Segment(Scan scan, int number)
        {
            return scan.ScanSegments.Cast<ScanSegment>().Single(segment => segment.Number == number);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void OpeningTheConfigurationPortReadsVersionAndMac(bool serial)
        {
            // The version sent as "01.02.07" is read back as "1.2.7", with the leading zeros
            // dropped.
            using (StandIn device = new StandIn("127.0.0.11", "01.02.07", serial))
            {
                Configuration configuration = device.Configuration(new ROD4BinaryProtocol());

                Assert.True(configuration.OpenConfigurationPort());

                Assert.Equal("1.2.7", configuration.DeviceVersion);
                Assert.Equal("00:11:22:33:44:55", configuration.MACAddress);
            }
        }

        [Fact]
        public void ReplyArrivingInTwoSegmentsIsRead()
        {
            // A bare listener on the ROD4plus port takes the device's place so the reply can be
            // cut at will.
            TcpListener listener = new TcpListener(IPAddress.Parse("127.0.0.18"), EthernetConstants.ROD4plusPort);
            listener.Start();
            Thread device = new Thread(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    string received = string.Empty;
                    // Consumes the version request before answering.
                    while (!received.Contains("\u0002V\u0003"))
                    {
                        received += (char)stream.ReadByte();
                    }
                    // The reply is cut after 7 bytes and the rest follows 300 ms later, so
                    // GetVersion must join both parts. "01.03.05" then reads as "1.3.5".
                    stream.Write(Encoding.ASCII.GetBytes("\u0002V 01.0"), 0, 7);
                    Thread.Sleep(300);
                    stream.Write(Encoding.ASCII.GetBytes("3.05\u0003"), 0, 5);
                    // Keeps the connection open a while after the last byte before the client is
                    // disposed.
                    Thread.Sleep(300);
                }
            });
            device.Start();
            Configuration configuration = new Configuration();
            // Address and channel are changed inside an IsInitializing bracket, before the port is
            // opened.
            configuration.IsInitializing = true;
            configuration.RODplusIPAddress = "127.0.0.18";
            configuration.ConfigurationChannel = YChannel.Y2;
            configuration.IsInitializing = false;

            Assert.True(configuration.ConfigurationPort.Open());
            configuration.ConfigurationPort.GetVersion();

            Assert.Equal("1.3.5", configuration.DeviceVersion);
            // Join waits for the device thread to finish writing and close its client before the
            // listener stops.
            device.Join();
            listener.Stop();
            configuration.ClosePorts();
        }

        [Fact]
        public void LoadFromRod4plusTakesTheDeviceSettingsOverY3()
        {
            using (StandIn device = new StandIn("127.0.0.12", serialLines: true))
            {
                Configuration configuration = device.Configuration(new ROD4BinaryProtocol());
                // Set before loading and checked afterwards: loading from the device leaves this
                // baud rate as it was.
                configuration.Y4Baudrate = 57600;

                // Loading replaces the binary protocol with the device's ASCII protocol and takes
                // the channel and address from the device.
                Assert.True(configuration.LoadFromRod4plus());

                ROD4plusAsciiProtocol protocol = Assert.IsType<ROD4plusAsciiProtocol>(configuration.Protocol);
                Assert.Equal(CoordinateType.Polar, protocol.CoordinateType);
                Assert.Equal(YChannel.Y2, configuration.ProcessDataChannel);
                Assert.Equal("127.0.0.12", configuration.RODplusIPAddress);
                Assert.Equal(57600, configuration.Y4Baudrate);
                // The channel the configuration was reached over, Y3, is what gets written to the
                // user settings.
                Properties.Settings settings = new Properties.Settings();
                configuration.SaveToUserSettings(settings);
                Assert.Equal("Y3", settings.ConfigurationChannel);
            }
        }

        [Fact]
        public void SaveToRod4plusSendsBinaryRangeThenSegmentsWithLimitsAndExtremeValues()
        {
            using (StandIn device = new StandIn("127.0.0.13"))
            using (Scans scans = new Scans())
            {
                ROD4BinaryProtocol binary = new ROD4BinaryProtocol();
                // The range 10..500 at resolution 3 must be read back unchanged from the device
                // after the save.
                binary.Start = 10;
                binary.Stop = 500;
                binary.Resolution = 3;
                Configuration configuration = device.Configuration(binary);

                Assert.True(configuration.SaveToRod4plus());
                int start, stop, resolution;
                configuration.ConfigurationPort.GetBinaryOutputParameters(out start, out stop, out resolution);
                Assert.Equal(new[] { 10, 500, 3 }, new[] { start, stop, resolution });

                // An ASCII protocol then replaces the binary one on the same configuration and is
                // saved in turn.
                ROD4plusAsciiProtocol ascii = new ROD4plusAsciiProtocol();
                ascii.CoordinateType = CoordinateType.Cartesian;
                ascii.SegmentList[0].Active = true;
                ascii.SegmentList[0].Start = 100;
                ascii.SegmentList[0].Stop = 200;
                ascii.SegmentList[0].Gap = 1;
                Segment extremes = ascii.SegmentList[1];
                extremes.Active = true;
                extremes.Stop = 528;
                extremes.ExtremeValuesActive = true;
                extremes.MinX = -1000;
                extremes.MaxX = 1000;
                configuration.Protocol = ascii;

                Assert.True(configuration.SaveToRod4plus());
                Assert.Equal(CoordinateType.Cartesian, configuration.ConfigurationPort.GetCoordinateType());
                configuration.ProcessDataPort.StartDecoding();
                configuration.ProcessDataPort.StartProcessingDataOutput();

                Scan scan = scans.Next();
                // Segment 0 is found by its number 1 and covers 100..200 with Gap 1, which gives
                // 51 points: (200 - 100) / 2 + 1. The extreme value segment gives six points, all
                // with X inside its -1000..1000 limits.
                Assert.Equal(51, Segment(scan, 1).XValues.Length);
                Assert.Equal(6, Segment(scan, 2).XValues.Length);
                Assert.All(Segment(scan, 2).XValues, x => Assert.InRange(x, -1000, 1000));
            }
        }

        [Theory]
        [InlineData("01.03.05", "255.255.0.0")]
        [InlineData("01.00.00", "255.255.255.0")]
        public void SetIPConfigurationMovesTheDevice(string version, string subnetMaskAfter)
        {
            using (StandIn device = new StandIn("127.0.0.14", version))
            {
                Configuration configuration = device.Configuration(new ROD4BinaryProtocol());

                Assert.True(configuration.SetIPConfiguration("127.0.0.15", "255.255.0.0"));

                Assert.Equal("127.0.0.15", configuration.RODplusIPAddress);
                bool open = false;
                // The device comes back on its new address, so opening is retried up to 20 times
                // at 100 ms, about two seconds.
                for (int i = 0; i < 20 && !open; i++)
                {
                    Thread.Sleep(100);
                    open = configuration.OpenConfigurationPort();
                }
                Assert.True(open);
                Assert.Equal("127.0.0.15", configuration.ConfigurationPort.GetIPAddress());
                Assert.Equal(subnetMaskAfter, configuration.ConfigurationPort.GetSubnetMask());
            }
        }

        [Theory]
        [InlineData(ProtocolId.ROD4plusAscii, false)]
        [InlineData(ProtocolId.ROD4Binary, true)]
        public void ScansAreDecodedOnceOutputStarts(ProtocolId protocolId, bool serial)
        {
            using (StandIn device = new StandIn("127.0.0.16", serialLines: serial))
            using (Scans scans = new Scans())
            {
                // Create takes the protocol's enum name as text.
                ProtocolBase protocol = ProtocolBase.Create(protocolId.ToString());
                // Only the ASCII protocol gets an active segment here.
                if (protocol is ROD4plusAsciiProtocol)
                {
                    ((ROD4plusAsciiProtocol)protocol).SegmentList[0].Active = true;
                }
                Configuration configuration = device.Configuration(protocol);
                Assert.True(configuration.SaveToRod4plus());

                configuration.ProcessDataPort.StartDecoding();
                configuration.ProcessDataPort.StartProcessingDataOutput();

                Scan first = scans.Next();
                Scan second = scans.Next();
                // Both protocols must give segment 1 with 529 points, and scan numbers must rise
                // from one scan to the next.
                Assert.Equal(529, Segment(second, 1).XValues.Length);
                Assert.True(second.Number > first.Number);
            }
        }

        [Fact]
        public void SingleMeasurementAfterTheStopAckGivesOneScan()
        {
            using (StandIn device = new StandIn("127.0.0.17"))
            using (Scans scans = new Scans())
            {
                Configuration configuration = device.Configuration(new ROD4plusAsciiProtocol());
                ProcessDataPortBase port = configuration.ProcessDataPort;
                // Output runs for 300 ms before decoding is ever started.
                Assert.True(configuration.OpenProcessDataPort());
                port.StartProcessingDataOutput();
                Thread.Sleep(300);

                // Decoding and output stop, and the stop acknowledgement is awaited, before
                // decoding restarts. A scan of the continuous output can then no longer reach the
                // queue.
                port.StopDecoding();
                port.StopProcessingDataOutput();
                port.WaitForOutputStopAck();
                port.StartDecoding();
                port.TriggerSingleMeasure();

                // Takes the one triggered scan, then waits 500 ms to show that none follows.
                scans.Next();
                Thread.Sleep(500);
                Assert.Equal(0, scans.Count);
            }
        }
    }
}
