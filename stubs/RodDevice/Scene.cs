// RodDevice: a stand-in for the laser scanner, for running and testing the configuration program
// without a device; not the device's firmware.
// This file: what the stand-in "sees" and how a scan is written. The scene is a room: the scanner
// stands in it facing +Y, and a 600 mm box moves left and right 2.5 m in front of it. Each ray's
// distance is computed from that geometry, never taken from a table. 529 rays, 0..528, cover
// 190 degrees: ray 0 points at -5 degrees, ray 264 straight ahead (+Y), ray 528 at 185 degrees;
// a point is x = d*cos(angle), y = d*sin(angle), in millimetres.
using System;
using System.Collections.Generic;
using System.Text;

namespace RodDevice
{
    sealed class Scene
    {
        public const int LastRay = 528;

        // walls of the room, in mm, scanner at the origin
        const double Left = -4000, Right = 5000, Back = -1200, Front = 6000;
        const double BoxHalf = 300, BoxY = 2500;

        readonly bool still;

        public Scene(bool still) { this.still = still; }

        public static double Angle(int ray)
        {
            return (-5.0 + ray * 190.0 / LastRay) * Math.PI / 180.0;
        }

        /// <summary>Distance in mm seen by a ray at time t (seconds).</summary>
        public int Distance(int ray, double t)
        {
            double a = Angle(ray), dx = Math.Cos(a), dy = Math.Sin(a);
            double d = double.MaxValue;
            if (dx > 1e-9) d = Math.Min(d, Right / dx);
            if (dx < -1e-9) d = Math.Min(d, Left / dx);
            if (dy > 1e-9) d = Math.Min(d, Front / dy);
            if (dy < -1e-9) d = Math.Min(d, Back / dy);
            double boxX = still ? 1000 : 2500 * Math.Sin(t * 0.6);
            d = Math.Min(d, HitBox(dx, dy, boxX - BoxHalf, boxX + BoxHalf, BoxY - BoxHalf, BoxY + BoxHalf));
            // The binary frame never carries a distance below 256 (see Frames.Binary).
            return (int)Math.Round(Math.Max(300, Math.Min(d, 65000)));
        }

        /// <summary>How far a ray from the origin travels to an axis-parallel box (slab test).</summary>
        static double HitBox(double dx, double dy, double x0, double x1, double y0, double y1)
        {
            double near = 0, far = double.MaxValue;
            if (!Slab(dx, x0, x1, ref near, ref far) || !Slab(dy, y0, y1, ref near, ref far)) return double.MaxValue;
            return near > 0 ? near : double.MaxValue;
        }

        static bool Slab(double dir, double lo, double hi, ref double near, ref double far)
        {
            if (Math.Abs(dir) < 1e-12) return lo <= 0 && 0 <= hi;
            double t1 = lo / dir, t2 = hi / dir;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }

    /// <summary>A measured point of one ray.</summary>
    struct ScanPoint
    {
        public int Ray, D, X, Y;

        public ScanPoint(int ray, int distance)
        {
            Ray = ray;
            D = distance;
            X = (int)Math.Round(distance * Math.Cos(Scene.Angle(ray)));
            Y = (int)Math.Round(distance * Math.Sin(Scene.Angle(ray)));
        }
    }

    /// <summary>One of the 12 segments of the ASCII output (CS, DS, PS, FS).</summary>
    sealed class SegmentState
    {
        public const int MinX = 0, MaxX = 1, MinY = 2, MaxY = 3, MinR = 4, MaxR = 5;

        public bool Active, Extremes;
        public int Start, Stop, Gap, ScanGap;
        public readonly int?[] Limits = new int?[6];   // PS limits, null where cleared

        public bool Inside(ScanPoint p)
        {
            return Within(p.X, MinX, MaxX) && Within(p.Y, MinY, MaxY) && Within(p.D, MinR, MaxR);
        }

        bool Within(int v, int min, int max)
        {
            return (Limits[min] == null || v >= Limits[min]) && (Limits[max] == null || v <= Limits[max]);
        }
    }

    static class Frames
    {
        /// <summary>
        /// An ASCII scan: STX scanNo#seg;v;v;...#seg;... ETX, one part for each active segment whose
        /// scan gap lets this scan through. Polar: the distance of rays start, start+gap+1, ... up to
        /// stop (0 for a point outside the segment's limits); cartesian: x;y pairs, points outside
        /// the limits left out. With extreme values on, a segment sends instead its six points of
        /// least x, most x, least y, most y, least and most distance (inside the limits).
        /// </summary>
        public static byte[] Ascii(long scanNo, SegmentState[] segments, bool cartesian, Func<int, int> distance)
        {
            var text = new StringBuilder();
            text.Append((char)Link.STX).Append(scanNo);
            for (int n = 1; n <= segments.Length; n++)
            {
                SegmentState s = segments[n - 1];
                if (!s.Active || scanNo % (s.ScanGap + 1) != 0) continue;
                var points = new List<ScanPoint>();
                for (int ray = s.Start; ray <= s.Stop; ray += s.Gap + 1) points.Add(new ScanPoint(ray, distance(ray)));
                if (s.Extremes) points = Extremes(points.FindAll(s.Inside));
                text.Append('#').Append(n);
                foreach (ScanPoint p in points)
                {
                    bool inside = s.Inside(p);
                    if (cartesian && inside) text.Append(';').Append(p.X).Append(';').Append(p.Y);
                    if (!cartesian) text.Append(';').Append(inside ? p.D : 0);
                }
            }
            text.Append((char)Link.ETX);
            return Encoding.ASCII.GetBytes(text.ToString());
        }

        static List<ScanPoint> Extremes(List<ScanPoint> points)
        {
            var result = new List<ScanPoint>();
            if (points.Count == 0) return result;
            var keys = new Func<ScanPoint, int>[] { p => p.X, p => -p.X, p => p.Y, p => -p.Y, p => p.D, p => -p.D };
            foreach (var key in keys)
            {
                ScanPoint best = points[0];
                foreach (ScanPoint p in points) if (key(p) < key(best)) best = p;
                result.Add(best);
            }
            return result;
        }

        /// <summary>
        /// A binary scan as the program's binary decoder reads it, for rays start..stop (0-based, as
        /// SB OUT gives them) at the given resolution:
        ///   00 00                    header
        ///   23                       '#'
        ///   01                       frame header; its low two bits (1) say the data follow at once
        ///   s3 01 s2 01 s1 01 s0 01  scan number, most significant byte first, at every other byte
        ///   res                      resolution (ray step)
        ///   start stop               first and last ray, counted from 1, 16 bits big-endian each
        ///   d d ...                  16-bit big-endian distances in mm of rays start, start+res, ...
        ///                            and, if the steps miss it, stop
        ///   01                       end byte (not read)
        ///   00 00 00                 footer
        /// Between header and footer an FF follows every pair of 00 bytes, so the footer cannot show up
        /// early; the reader removes an FF after any 00 00, so the data themselves must never hold
        /// 00 00 FF: the 01 fillers and distances of at least 256 mm make sure of that.
        /// </summary>
        public static byte[] Binary(long scanNo, int start, int stop, int resolution, Func<int, int> distance)
        {
            var data = new List<byte> { (byte)'#', 0x01 };
            uint number = (uint)scanNo;
            for (int shift = 24; shift >= 0; shift -= 8)
            {
                data.Add((byte)(number >> shift));
                data.Add(0x01);
            }
            data.Add((byte)resolution);
            AddWord(data, start + 1);
            AddWord(data, stop + 1);
            for (int ray = start; ; ray += resolution)
            {
                int r = Math.Min(ray, stop);
                AddWord(data, Math.Max(256, Math.Min(distance(r), 65000)));
                if (r == stop) break;
            }
            data.Add(0x01);

            var frame = new List<byte>(data.Count + 16) { 0x00, 0x00 };
            int zeros = 0;
            foreach (byte b in data)
            {
                frame.Add(b);
                zeros = b == 0 ? zeros + 1 : 0;
                if (zeros == 2)
                {
                    frame.Add(0xFF);
                    zeros = 0;
                }
            }
            frame.AddRange(new byte[] { 0x00, 0x00, 0x00 });
            return frame.ToArray();
        }

        static void AddWord(List<byte> data, int value)
        {
            data.Add((byte)(value >> 8));
            data.Add((byte)value);
        }
    }
}
