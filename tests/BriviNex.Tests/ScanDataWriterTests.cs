/*
 * Checks that ScanDataWriter rolls its output over into numbered files once the next scan would
 * push a file past its maximum size. A fresh temporary folder per test holds the files and is
 * deleted with its contents afterwards.
 */
using System;
using System.IO;
using System.Linq;

using BriviNex.Config;
using BriviNex.Protocols.ROD4plus;
using BriviNex.Recording;
using BriviNex.Scanning;
using Xunit;

namespace BriviNex.Tests
{
    public class ScanDataWriterTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public ScanDataWriterTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Builds a scan with one segment of three identical points, giving three data rows per
        /// scan.
        /// </summary>
        static Scan ScanOfThreePoints(int number)
        {
            Scan scan = new Scan();
            scan.Number = number;
            ScanSegment segment = scan.GetSegment(new Segment(1), true);
            for (int i = 0; i < 3; i++)
            {
                segment.Add(100, 200);
            }
            return scan;
        }

        [Fact]
        public void ScansAreSplitIntoFilesBeforeTheyPassTheMaximumSize()
        {
            // The header takes 18 bytes and each scan 3 rows of 13 bytes: two scans fill 96 of 100.
            string fileName = Path.Combine(folder, "run.csv");
            ScanDataWriter writer = new ScanDataWriter(new ROD4plusAsciiProtocol(), fileName, 100, 1000);

            long written = 0;
            // Scans 1 and 2 fill run_000.csv with 96 bytes; scan 3 would bring it to 135, so it
            // and scan 4 go to run_001.csv.
            for (int number = 1; number <= 4; number++)
            {
                written += writer.Write(ScanOfThreePoints(number), 0);
            }
            writer.Close();

            Assert.Equal(Path.Combine(folder, "run_001.csv"), ScanDataWriter.GetMinorFileName(fileName, 1));
            Assert.Equal(new[] { "run_000.csv", "run_001.csv" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(name => name));
            Assert.Equal(96, new FileInfo(ScanDataWriter.GetMinorFileName(fileName, 0)).Length);
            // Write's return values include each file's header: 2 × 18 header bytes plus 4 × 39
            // row bytes make 192.
            Assert.Equal(192, written);
            Assert.Equal(new[] { "Scan,Segment,X,Y", "3,1,100,200", "3,1,100,200", "3,1,100,200",
                                 "4,1,100,200", "4,1,100,200", "4,1,100,200" },
                         File.ReadAllLines(ScanDataWriter.GetMinorFileName(fileName, 1)));
        }
    }
}
