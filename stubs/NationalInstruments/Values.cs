// Stand-in for the Measurement Studio graph types used by this program, drawing through ZedGraph.
namespace NationalInstruments.UI
{
	using System;
	using System.Globalization;

	/// <summary>An immutable closed interval of doubles, used as an axis range.</summary>
	public sealed class Range
	{
		/// <summary>Initializes a range; minimum must not exceed maximum.</summary>
		public Range(double minimum, double maximum)
		{
			Minimum = minimum;
			Maximum = maximum;
		}

		/// <summary>Lower end.</summary>
		public double Minimum { get; private set; }

		/// <summary>Upper end.</summary>
		public double Maximum { get; private set; }
	}

	/// <summary>How axis labels are formatted.</summary>
	public sealed class FormatString
	{
		/// <summary>Initializes a format; for Numeric, format is a .NET numeric format string.</summary>
		public FormatString(FormatStringMode mode, string format)
		{
			Mode = mode;
			Format = format ?? string.Empty;
		}

		/// <summary>How Format is read.</summary>
		public FormatStringMode Mode { get; private set; }

		/// <summary>The format text.</summary>
		public string Format { get; private set; }

		internal string FormatDouble(double value)
		{
			if (Mode == FormatStringMode.Numeric && Format.Length > 0)
			{
				return value.ToString(Format, CultureInfo.CurrentCulture);
			}
			return value.ToString(CultureInfo.CurrentCulture);
		}
	}

	/// <summary>Where an annotation's caption is drawn relative to its point.</summary>
	public sealed class AnnotationCaptionAlignment
	{
		/// <summary>Initializes an alignment; offsets are in pixels (x to the right, y downwards).</summary>
		public AnnotationCaptionAlignment(BoundsAlignment alignment, float xOffset, float yOffset)
		{
			Alignment = alignment;
			XOffset = xOffset;
			YOffset = yOffset;
		}

		/// <summary>The anchor.</summary>
		public BoundsAlignment Alignment { get; private set; }

		/// <summary>Horizontal offset in pixels.</summary>
		public float XOffset { get; private set; }

		/// <summary>Vertical offset in pixels.</summary>
		public float YOffset { get; private set; }
	}
}
