using System;

namespace BriviNex.Scanning
{
    /// <summary>
    /// The angles of the scanner's rays: 529 rays, 0 to 528, spread evenly over 190 degrees. Ray 0
    /// lies at -5 degrees, ray 264 straight ahead along +Y and ray 528 at 185 degrees.
    /// </summary>
    public static class Azimuth
    {
        private const int RayCount = 529;

        private const double ScanAngle = 190.0;

        private static double[] mCosines;
        private static double[] mSines;

        /// <summary>
        /// Computes the tables once; must run before any ScanPoint is made from a distance.
        /// </summary>
        public static void Initialize()
        {
            double[] cosines = new double[RayCount];
            double[] sines = new double[RayCount];
            for (int ray = 0; ray < RayCount; ray++)
            {
                double angle = (-(ScanAngle - 180.0) / 2 + ray * ScanAngle / (RayCount - 1)) * Math.PI / 180.0;
                cosines[ray] = Math.Cos(angle);
                sines[ray] = Math.Sin(angle);
            }
            mCosines = cosines;
            mSines = sines;
        }

        public static double Cos(int ray)
        {
            return mCosines[ray];
        }

        public static double Sin(int ray)
        {
            return mSines[ray];
        }
    }
}
