/*
 * Holds the settings of one numbered segment: start and stop, two gap values, an active flag, and
 * six min/max bounds kept as untyped objects behind an extreme-values flag. ToString turns them
 * into one comma-separated line of thirteen fields.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace BriviNex.Config
{
	/// <summary>
	/// Summary description for Segment.
	/// </summary>
	public class Segment
	{
		private int mNumber;
		private int mStart;
		private int mStop;
		private int mGap;
		private int mScanGap;

		private bool mActive;
		private bool extremeValuesActive;

		/// <summary>
		/// Typed as object, so any value or null can be stored; nothing here checks it.
		/// </summary>
		private object minX;
		private object maxX;

		private object minY;
		private object maxY;
		private object minRadius;
		private object maxRadius;

		/// <summary>
		/// Only the number is set; start, stop and gaps begin at 0, both flags at false and the six
		/// bounds at null.
		/// </summary>
		public Segment( int number )
		{
			mNumber = number;
		}

		public int Number
		{
			get { return mNumber;	}
			set	{ mNumber = value;	}
		}

		public int Start
		{
			get { return mStart; }
			set	{ mStart = value; }
		}

		public int Stop
		{
			get { return mStop; }
			set	{ mStop = value; }
		}

		public int Gap
		{
			get { return mGap; }
			set	{ mGap = value; }
		}

		public int ScanGap
		{
			get { return mScanGap; }
			set	{ mScanGap = value; }
		}

		public bool Active
		{
			get { return mActive; }
			set	{ mActive = value; }
		}

		public bool ExtremeValuesActive
		{
			get
			{
				return extremeValuesActive;
			}
			set
			{
				extremeValuesActive = value;
			}
		}

		public object MinX
		{
			get
			{
				return minX;
			}
			set
			{
				minX =value;
			}
		}
		public object MaxX
		{
			get
			{
				return maxX;
			}
			set
			{
				maxX=value;
			}
		}

		public object MinY
		{
			get
			{
				return minY;
			}
			set
			{
				minY=value;
			}
		}
		public object MaxY
		{
			get
			{
				return maxY;
			}
			set
			{
				maxY=value;
			}
		}

		public object MinRadius
		{
			get
			{
				return minRadius;
			}
			set
			{
				minRadius=value;
			}
		}
		public object MaxRadius
		{
			get
			{
				return maxRadius;
			}
			set
			{
				maxRadius=value;
			}
		}

		public override string ToString()
		{
			// Invariant culture keeps the digits and separators fixed. Booleans print as
			// True/False and null bounds as empty fields, so segment 2, active from 0 to 90 with
			// no bounds, gives 2,True,0,90,0,0,False,,,,,,.
			return String.Format(CultureInfo.InvariantCulture,
				// 1  2 3 4 5 6 7  8  9  10 11 12 13
				"{0:d},{1},{2:d},{3:d},{4:d},{5:d},{6},{7:d},{8:d},{9:d},{10:d},{11:d},{12:d}",
				Number,Active, Start, Stop, Gap, ScanGap,ExtremeValuesActive,MinX,MaxX,MinY,MaxY,MinRadius,MaxRadius);
		}
	}
}
