namespace BriviNex.Scanning
{
    /// <summary>
    /// The smallest rectangle holding a set of points. Empty bounds hold no point and change
    /// nothing when folded into others.
    /// </summary>
    public class ScanBounds
    {
        private double mXMin = double.MaxValue;
        private double mXMax = double.MinValue;
        private double mYMin = double.MaxValue;
        private double mYMax = double.MinValue;

        public double XMin
        {
            get { return mXMin; }
        }

        public double XMax
        {
            get { return mXMax; }
        }

        public double YMin
        {
            get { return mYMin; }
        }

        public double YMax
        {
            get { return mYMax; }
        }

        /// <summary>
        /// Widens the bounds so that they hold the point x, y.
        /// </summary>
        public void ReBound(double x, double y)
        {
            if (x < mXMin) mXMin = x;
            if (x > mXMax) mXMax = x;
            if (y < mYMin) mYMin = y;
            if (y > mYMax) mYMax = y;
        }

        /// <summary>
        /// Widens the bounds so that they hold the other bounds.
        /// </summary>
        public void ReBound(ScanBounds bounds)
        {
            if (bounds.mXMin < mXMin) mXMin = bounds.mXMin;
            if (bounds.mXMax > mXMax) mXMax = bounds.mXMax;
            if (bounds.mYMin < mYMin) mYMin = bounds.mYMin;
            if (bounds.mYMax > mYMax) mYMax = bounds.mYMax;
        }
    }
}
