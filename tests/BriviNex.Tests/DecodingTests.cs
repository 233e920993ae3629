/*
 * Feeds hand-built byte buffers to the binary and ASCII decoders and checks three things: the scan
 * left in CurrentMessage, the points of each segment, and what stays in the buffer. Each test
 * builds its own protocol object. The constructor, which xUnit runs anew for every test case,
 * calls Azimuth.Initialize before any Decode. The helpers wrap bytes or ASCII text in a
 * ByteCollection and pick a segment out of the current scan message. Near lets computed
 * trigonometric points match within 1e-6.
 */
using System;
using System.Collections.Generic;
using System.Text;

using BriviNex.Messages;
using BriviNex.Protocols;
using BriviNex.Protocols.ROD4;
using BriviNex.Protocols.ROD4plus;
using BriviNex.Scanning;
using Xunit;

namespace BriviNex.Tests
{
    public class DecodingTests
    {
        public DecodingTests()
        {
            // Runs per test case, so it always precedes the Decode calls of that test.
            Azimuth.Initialize();
        }

        static ByteCollection Bytes(params byte[] bytes)
        {
            ByteCollection collection = new ByteCollection();
            collection.AddRange(bytes);
            return collection;
        }

        static ByteCollection Ascii(string text)
        {
            return Bytes(Encoding.ASCII.GetBytes(text));
        }

        /// <summary>
        /// Throws if the last decoded message is not scan data, so use it only after a scan frame
        /// has decoded.
        /// </summary>
        static ScanSegment Segment(ProtocolBase protocol, int index)
        {
            Scan scan = ((RODMessageScanData)protocol.CurrentMessage).ScanData;
            return (ScanSegment)scan.ScanSegments[index];
        }

        // Scan 300, resolution 1, rays 265..267 (1-based), distances 1000, 0, 1000. The 0 gives
        // 00 00, which the device follows by a fill byte FF.
        static readonly byte[] BinaryFrame = { 0x00, 0x00, 0x23, 0x01,
            0x00, 0x01, 0x00, 0x01, 0x01, 0x01, 0x2C, 0x01,
            0x01, 0x01, 0x09, 0x01, 0x0B,
            0x03, 0xE8, 0x00, 0x00, 0xFF, 0x03, 0xE8, 0x55,
            0x00, 0x00, 0x00 };

        [Fact]
        public void BinaryFrameDecodesDistancesOntoTheirRays()
        {
            ByteCollection raw = Bytes(BinaryFrame);
            ROD4BinaryProtocol protocol = new ROD4BinaryProtocol();

            protocol.Decode(raw);

            Scan scan = ((RODMessageScanData)protocol.CurrentMessage).ScanData;
            Assert.Equal(300, scan.Number);
            ScanSegment segment = Segment(protocol, 0);
            // The expected points trace the three distances. The first ray gives X 0 and Y 1000, a
            // point at 90 degrees. The 0 distance maps to the origin. The third point is 1000
            // times the cosine and sine of this angle in radians.
            double angle = (90 + 2 * 190.0 / 528) * Math.PI / 180;
            Assert.Equal(new[] { 0.0, 0.0, 1000 * Math.Cos(angle) }, segment.XValues, new Near());
            Assert.Equal(new[] { 1000.0, 0.0, 1000 * Math.Sin(angle) }, segment.YValues, new Near());
            // Decode consumed the whole frame, fill byte and trailing bytes included.
            Assert.Equal(0, raw.Count);
        }

        /// <summary>
        /// Each input starts with the tail of an earlier frame, with and without trailing zeros,
        /// which the decoder must skip to reach BinaryFrame.
        /// </summary>
        [Theory]
        [InlineData(new byte[] { 0x12, 0x00, 0x00, 0xFF, 0x34 })]
        [InlineData(new byte[] { 0x12, 0x00, 0x00, 0xFF, 0x34, 0x00, 0x00, 0x00 })]
        public void BinaryFrameAfterTheRestOfAnotherIsDecoded(byte[] rest)
        {
            ByteCollection raw = Bytes(rest);
            raw.AddRange(BinaryFrame);
            ROD4BinaryProtocol protocol = new ROD4BinaryProtocol();

            protocol.Decode(raw);

            Assert.Equal(300, ((RODMessageScanData)protocol.CurrentMessage).ScanData.Number);
            Assert.Equal(0, raw.Count);
        }

        [Fact]
        public void BinaryDecodeKeepsAnIncompleteFrameAndDropsNoise()
        {
            // Decode drops the first two bytes. The six bytes left begin like BinaryFrame, so
            // raw[2] is its 0x23, and they are kept because no message came of them.
            ByteCollection raw = Bytes(0x11, 0x22, 0x00, 0x00, 0x23, 0x01, 0x09, 0x00);
            ROD4BinaryProtocol protocol = new ROD4BinaryProtocol();

            protocol.Decode(raw);

            Assert.Null(protocol.CurrentMessage);
            Assert.Equal(6, raw.Count);
            Assert.Equal(0x23, raw[2]);
        }

        [Fact]
        public void AsciiPolarFramesDecodeInTurnWithTheirScanNumberDifference()
        {
            ROD4plusAsciiProtocol protocol = new ROD4plusAsciiProtocol();
            // Start 264 and Gap 1 place segment 0 where the angle computed below applies.
            protocol.SegmentList[0].Start = 264;
            protocol.SegmentList[0].Gap = 1;

            // The input holds frames numbered 17 and 19 and a third without its closing 0x03. The
            // second frame becomes CurrentMessage with difference 19 - 17 = 2. The unfinished
            // third frame stays in raw.
            ByteCollection raw = Ascii("\u000217#1;2000;1500\u0003\u000219#1;1000;500\u0003\u000220#1");

            protocol.Decode(raw);

            Scan scan = ((RODMessageScanData)protocol.CurrentMessage).ScanData;
            Assert.Equal(19, scan.Number);
            Assert.Equal(2, protocol.ScanNumberDifference);
            ScanSegment segment = Segment(protocol, 0);
            double angle = (90 + 2 * 190.0 / 528) * Math.PI / 180;
            Assert.Equal(new[] { 0.0, 500 * Math.Cos(angle) }, segment.XValues, new Near());
            Assert.Equal(new[] { 1000.0, 500 * Math.Sin(angle) }, segment.YValues, new Near());
            Assert.Equal("\u000220#1", raw.Convert());
        }

        [Fact]
        public void AsciiCartesianFrameGivesPairsAndExtremeValueSegmentsItsSixPoints()
        {
            ROD4plusAsciiProtocol protocol = new ROD4plusAsciiProtocol();
            protocol.CoordinateType = CoordinateType.Cartesian;
            protocol.SegmentList[1].ExtremeValuesActive = true;

            // Segment 0 carries number 3 and two x;y pairs. Segment 1 has extreme values active,
            // carries number 2 and six pairs, read back in order.
            protocol.Decode(Ascii("\u00025#3;100;200;-300;400#2;-10;1;10;2;-5;3;5;4;0;5;0;9\u0003"));

            ScanSegment plain = Segment(protocol, 0);
            Assert.Equal(3, plain.Number);
            Assert.Equal(new[] { 100.0, -300.0 }, plain.XValues);
            Assert.Equal(new[] { 200.0, 400.0 }, plain.YValues);
            ScanSegment extremes = Segment(protocol, 1);
            Assert.Equal(2, extremes.Number);
            Assert.Equal(new[] { -10.0, 10.0, -5.0, 5.0, 0.0, 0.0 }, extremes.XValues);
            Assert.Equal(new[] { 1.0, 2.0, 3.0, 4.0, 5.0, 9.0 }, extremes.YValues);
        }

        [Fact]
        public void AsciiReplyWithoutScanNumberIsAPlainMessage()
        {
            ROD4plusAsciiProtocol protocol = new ROD4plusAsciiProtocol();

            // No scan number leads the frame, so the text between 0x02 and 0x03 becomes the
            // DisplayData of a plain message.
            protocol.Decode(Ascii("\u0002V 01.03.05\u0003"));

            Assert.IsNotType<RODMessageScanData>(protocol.CurrentMessage);
            Assert.Equal("V 01.03.05", protocol.CurrentMessage.DisplayData);
        }

        class Near : IEqualityComparer<double>
        {
            public bool Equals(double a, double b)
            {
                // Absolute tolerance of 1e-6, enough for values built from the same Math.Cos and
                // Math.Sin.
                return Math.Abs(a - b) < 1e-6;
            }

            public int GetHashCode(double value)
            {
                // Constant, so any two values that Equals finds near can never differ in hash.
                return 0;
            }
        }
    }
}
