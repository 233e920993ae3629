namespace BriviNex.Scanning
{
    /// <summary>
    /// The point one ray of a scan hit, in mm.
    /// </summary>
    public class ScanPoint
    {
        private readonly double mX;
        private readonly double mY;

        /// <summary>
        /// A point from the distance measured along the ray (polar data).
        /// </summary>
        public ScanPoint(int ray, int distance)
        {
            mX = distance * Azimuth.Cos(ray);
            mY = distance * Azimuth.Sin(ray);
        }

        /// <summary>
        /// A point given by the device as x and y (cartesian data).
        /// </summary>
        public ScanPoint(int ray, int x, int y)
        {
            mX = x;
            mY = y;
        }

        public double X
        {
            get { return mX; }
        }

        public double Y
        {
            get { return mY; }
        }
    }
}
