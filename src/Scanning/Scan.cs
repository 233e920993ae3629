/*
 * One scan: its number, its per-segment data, and bounds combined from all segments.
 */
using System.Collections;

using BriviNex.Config;

namespace BriviNex.Scanning
{
	/// <summary>
	/// Summary description for Scan.
	/// </summary>
	public class Scan
	{
		private long mNumber;
		private ScanBounds mScanBounds = new ScanBounds();
		private ArrayList mScanSegments = new ArrayList();

		public Scan()
		{
		}

		/// <summary>
		/// Linear search by segment number. With createNewOne a missing entry is added and
		/// returned; otherwise the result is null.
		/// </summary>
		public ScanSegment GetSegment( Segment segment, bool createNewOne )
		{
			foreach( ScanSegment scanSegment in mScanSegments )
			{
				if( segment.Number == scanSegment.Number )
				{
					return scanSegment;
				}
			}

			if( createNewOne )
			{
				ScanSegment scanSegment = new ScanSegment( segment );
				ScanSegments.Add( scanSegment );
				return scanSegment;
			}

			return null;
		}

		public void CalculateBounds()
		{
			foreach( ScanSegment scanSegment in mScanSegments )
			{
				mScanBounds.ReBound( scanSegment.ScanBounds );
			}

			// After the segments, the point (0,0) is also passed to ReBound. mScanBounds is not
			// reset first, so earlier values still take part.
			mScanBounds.ReBound( 0, 0 );
		}

		public long Number
		{
			get { return mNumber; }
			set { mNumber = value; }
		}

		public ArrayList ScanSegments
		{
			get { return mScanSegments; }
		}

		public ScanBounds ScanBounds
		{
			get { return mScanBounds; }
		}

	}
}
