/*
 * Tests the serial configuration port's reply parsers, reached through a nested subclass that
 * exposes its protected parse methods. Each test passes reply strings and checks the decoded
 * value, the exceptions on unknown digits, or the defaults used when numbers are missing.
 */
using System;
using System.IO.Ports;

using BriviNex.Ports;
using BriviNex.Ports.Serial;
using BriviNex.Protocols;
using Xunit;

namespace BriviNex.Tests
{
    public class ReplyParserTests
    {
        /// <summary>
        /// Opens the configuration port's reply parsers to the tests.
        /// </summary>
        class Parsers : SerialConfigurationPort
        {
            /// <summary>
            /// The parse methods read only their reply string, so the base gets a fresh SerialPort
            /// and channel Y3.
            /// </summary>
            public Parsers() : base(new SerialPort(), YChannel.Y3)
            {
            }

            public ProtocolId Protocol(string reply) { return ParseProtocol(reply); }
            public CoordinateType Coordinates(string reply) { return ParseCoordinateType(reply); }
            public int Baudrate(string reply) { return ParseBaudrate(reply); }
            public YChannel Channel(string reply) { return ParseChannel(reply); }
            public string Version(string reply) { return ParseVersion(reply); }

            /// <summary>
            /// Packs the three out values into one array, in the order start, stop, resolution, for
            /// a single Assert.Equal.
            /// </summary>
            public int[] BinaryOutput(string reply)
            {
                int start, stop, resolution;
                ParseBinaryOutputParameters(reply, out start, out stop, out resolution);
                return new[] { start, stop, resolution };
            }
        }

        /// <summary>
        /// xUnit makes a new instance per test, so state set by parsing, such as Interface, never
        /// crosses tests.
        /// </summary>
        readonly Parsers parsers = new Parsers();

        [Fact]
        public void FormatCoordinatesAndChannelDigitsAreRead()
        {
            Assert.Equal(ProtocolId.ROD4Binary, parsers.Protocol("GP FORMAT 1"));
            Assert.Equal(ProtocolId.ROD4plusAscii, parsers.Protocol("\u0002GP FORMAT 3"));
            Assert.Equal(CoordinateType.Cartesian, parsers.Coordinates("GP COORDINATES 2"));
            Assert.Equal(YChannel.Y4, parsers.Channel("GP CHANNEL 4"));
            // Parsing the channel reply also sets the port's Interface.
            Assert.Equal(YChannel.Y4, parsers.Interface);
        }

        [Fact]
        public void UnknownDigitsThrow()
        {
            // Assert.Throws matches the exact type, so these parsers must throw plain Exception,
            // not a subclass.
            Assert.Throws<Exception>(() => parsers.Protocol("GP FORMAT 7"));
            Assert.Throws<Exception>(() => parsers.Coordinates("GP COORDINATES 0"));
            Assert.Throws<Exception>(() => parsers.Channel("GP CHANNEL 5"));
        }

        [Fact]
        public void NumbersFallBackToDefaultsWhenMissing()
        {
            Assert.Equal(57600, parsers.Baudrate("GP BAUDRATE 57600"));
            // With the number missing, the baud rate falls back to 115200.
            Assert.Equal(115200, parsers.Baudrate("GP BAUDRATE "));
            Assert.Equal(new[] { 5, 500, 2 }, parsers.BinaryOutput("GB OUT 5 500 2"));
            Assert.Equal(new[] { 0, 528, 1 }, parsers.BinaryOutput("GB OUT"));
        }

        [Fact]
        public void AddressesAndVersionAreRead()
        {
            Assert.Equal("127.0.0.1", parsers.ParseIPNetworkAddress("GP IP 7F000001", ConfigurationPortBase.GET_IP));
            // Seven hex digits are accepted as if led by a zero: A000102 reads as 0A 00 01 02,
            // which is 10.0.1.2.
            Assert.Equal("10.0.1.2", parsers.ParseIPNetworkAddress("GP IP A000102", ConfigurationPortBase.GET_IP));
            Assert.Equal("255.255.255.0", parsers.ParseIPNetworkAddress("GP SNM FFFFFF00", ConfigurationPortBase.GET_SUBNETMASK));
            Assert.Equal("00:11:22:33:44:55", parsers.ParseNetworkAddress("GP MAC 001122334455", ConfigurationPortBase.GET_MAC));
            Assert.Equal("01.03.05", parsers.Version("V 01.03.05"));
        }
    }
}
