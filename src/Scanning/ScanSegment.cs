/*
 * Collects the points of one scan segment in arrival order, numbering each point's ray from the
 * segment's Start and Gap. Each stored point widens the segment's ScanBounds. XValues and YValues
 * copy the coordinates into new arrays on every call.
 */
using System.Diagnostics;
using System.Collections;

using BriviNex.Ports;
using BriviNex.Config;

namespace BriviNex.Scanning
{
	public class ScanSegment
	{
		Segment mSegment;
		ArrayList mScanPoints = new ArrayList();
		ScanBounds mBounds = new ScanBounds();

		public ScanSegment(Segment segment)
		{
			mSegment = segment;
		}

		public int Number
		{
			get { return mSegment.Number; }
		}

		public Segment Segment
		{
			get{ return mSegment; }
		}

		public ScanBounds ScanBounds
		{
			get{ return mBounds; }
		}

		public double[] XValues
		{
			get
			{
				int count = mScanPoints.Count;

				double[] values = new double[count];

				for (int i=0; i<count; i++)
					values[i] = ((ScanPoint)mScanPoints[i]).X;

				return values;
			}
		}

		public double[] YValues
		{
			get
			{
				int count = mScanPoints.Count;

				double[] values = new double[count];

				for (int i=0; i<count; i++)
					values[i] = ((ScanPoint)mScanPoints[i]).Y;

				return values;
			}
		}

		public void Add(int distance)
		{
			// The ray number is Start plus the point count times (Gap+1): with Start 10, Gap 2 and
			// three points stored, the next ray is 10 + 3*3 = 19; rays above 528 are only traced,
			// not stored.
			int ray = Segment.Start + mScanPoints.Count*(Segment.Gap+1);
			
			if (ray <= 528)
			{
				ScanPoint point = new ScanPoint(ray, distance);
				mScanPoints.Add(point);
				mBounds.ReBound(point.X, point.Y);			
			}
			else
				Trace.TraceInformation("ScanSegment.Add(distance): ray is " + ray);
		}

		public int Add(int x, int y)
		{
			int ray = Segment.Start + mScanPoints.Count*(Segment.Gap+1);
			
			if (ray <= 528)
			{
				ScanPoint point = new ScanPoint(ray, x, y);
				mScanPoints.Add(point);
				mBounds.ReBound(point.X, point.Y);
				return 0;
			}
			else
			{
				Trace.TraceInformation("ScanSegment.Add(x,y): ray is " + ray);
				// The caller gets -1 for a rejected point and 0 for a stored one, while the
				// distance overload gives no result.
				return -1;
			}
		}
	}
}
