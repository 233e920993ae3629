using System;
using System.Globalization;
using System.IO;
using System.Text;

using BriviNex.Protocols;
using BriviNex.Scanning;

namespace BriviNex.Recording
{
    /// <summary>
    /// Writes scans as CSV rows "Scan,Segment,X,Y" (one row per point, mm) into a series of files
    /// named by GetMinorFileName. A new file is begun before a scan would take the current one
    /// past the maximum file size; a file holds at least one scan.
    /// </summary>
    internal class ScanDataWriter
    {
        private const string HEADER = "Scan,Segment,X,Y\r\n";

        private readonly string fileName;
        private readonly long maxFileSize;

        private StreamWriter writer;
        private long fileSize;
        private int fileIndex = -1;

        /// <summary>
        /// The protocol and the overall volume are the caller's business: every protocol's scans
        /// give the same rows, and the caller stops writing at the volume.
        /// </summary>
        public ScanDataWriter(ProtocolBase protocol, string fileName, long maxFileSize, long overallVolume)
        {
            this.fileName = fileName;
            this.maxFileSize = maxFileSize;
        }

        /// <summary>
        /// The name of the file with the given index: "scan.csv" and 2 give "scan_002.csv".
        /// </summary>
        public static string GetMinorFileName(string fileName, int index)
        {
            string name = Path.GetFileNameWithoutExtension(fileName) + "_" +
                          index.ToString("000", CultureInfo.InvariantCulture) + Path.GetExtension(fileName);
            return Path.Combine(Path.GetDirectoryName(fileName), name);
        }

        /// <summary>
        /// Writes the scan and returns the bytes written for it, a new file's header included.
        /// The split is decided by the scan's own size; maxScanSize is the caller's estimate.
        /// </summary>
        public long Write(Scan scan, long maxScanSize)
        {
            StringBuilder rows = new StringBuilder();
            foreach (ScanSegment segment in scan.ScanSegments)
            {
                double[] x = segment.XValues;
                double[] y = segment.YValues;
                for (int i = 0; i < x.Length; i++)
                {
                    rows.AppendFormat(CultureInfo.InvariantCulture, "{0},{1},{2:0},{3:0}\r\n", scan.Number, segment.Number, x[i], y[i]);
                }
            }

            long written = 0;
            if (writer == null || fileSize + rows.Length > maxFileSize)
            {
                Close();
                fileIndex++;
                writer = new StreamWriter(GetMinorFileName(fileName, fileIndex), false, Encoding.ASCII);
                writer.Write(HEADER);
                fileSize = written = HEADER.Length;
            }

            writer.Write(rows.ToString());
            fileSize += rows.Length;
            return written + rows.Length;
        }

        public void Close()
        {
            if (writer != null)
            {
                writer.Close();
                writer = null;
            }
        }
    }
}
