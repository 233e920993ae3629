/*
 * Works out which device features and quirks apply to a given firmware version. The public
 * constructor parses the version string, first swapping the known malformed form for 01.00.00,
 * then compares it with fixed thresholds to switch features on or clear the coordinate-setting bug
 * flag. The protected constructor keeps every field at its default with version 01.00.00, and
 * DefaultInstance hands out one shared instance built that way.
 */
using System;

namespace BriviNex.Config
{
	public class Rod4plusCapabilities
	{
		protected Rod4plusCapabilities()
		{
			this.deviceVersion = Version_010000; //vor 01.00.03
		}
		
		public Rod4plusCapabilities( string firmwareVersion )
		{
			// That string would not parse as a Version, so it is mapped to 01.00.00 first; any
			// other string that does not parse makes the Version constructor throw.
			if( firmwareVersion == VERSION_010000_MALFORMED )
				this.deviceVersion = new Version(VERSION_010000);
			else			
				this.deviceVersion = new Version( firmwareVersion );
			
			if( deviceVersion >= Version_010003 )
			{
				this.commandSubnetMask = true;
			}
			if( deviceVersion >= Version_010101 )
			{
				this.commandValueBounds = true;
			}
			if( deviceVersion > Version_010201 )
			{
				this.hasSetCoordinatesBug = false;
			}

			if( deviceVersion >= Version_010303 )
			{
				this.requiresCompleteIPSettingChangeMessage = true; 
			}
		}
		
		public static Rod4plusCapabilities DefaultInstance
		{
			get
			{
				return defaultCapabilities;
			}
		}
		
		public bool CommandSubnetMask
		{
			get
			{
				return this.commandSubnetMask;
			}
		}

		public bool CommandValueBounds
		{
			get
			{
				return this.commandValueBounds;
			}
		}

		public bool CommandGetSegments
		{
			get
			{
				return this.commandGetSegments;
			}
		}

		public bool HasSetCoordinatesBug
		{
			get
			{
				return this.hasSetCoordinatesBug;
			}
		}

		public bool RequiresCompleteIPSettingChangeMessage
		{
			get
			{
				return this.requiresCompleteIPSettingChangeMessage;
			}
		}

		public Version DeviceVersion
		{
			get
			{
				return this.deviceVersion;
			}
		}

		// there should be at least a .z Patch number
		// so better call it v01.00.00!
		public const string VERSION_010000_MALFORMED = "01.00,";
	    private const string VERSION_010000 = "01.00.00";
		private const string VERSION_010003 = "01.00.03";
		private const string VERSION_010101 = "01.01.01";
		private const string VERSION_010201 = "01.02.01";
		private const string VERSION_010303 = "01.03.03";

		private static readonly Version Version_010000 = new Version( VERSION_010000 );
		private static readonly Version Version_010003 = new Version( Rod4plusCapabilities.VERSION_010003 );
		private static readonly Version Version_010101 = new Version( Rod4plusCapabilities.VERSION_010101 );
        private static readonly Version Version_010201 = new Version(Rod4plusCapabilities.VERSION_010201);
        private static readonly Version Version_010303 = new Version(Rod4plusCapabilities.VERSION_010303);

		/// <summary>
		/// These initializers run before either constructor body, so they are the values for any
		/// version below every threshold.
		/// </summary>
		private readonly bool commandSubnetMask = false;
		private readonly bool commandValueBounds = false;
		private readonly bool commandGetSegments = false;
		private readonly bool hasSetCoordinatesBug = true;

		private readonly bool requiresCompleteIPSettingChangeMessage = false;

		private readonly Version deviceVersion;

		/// <summary>
		/// Static initializers run in text order, and the protected constructor reads
		/// Version_010000, so this line must stay below it or deviceVersion would be null.
		/// </summary>
		private static readonly Rod4plusCapabilities defaultCapabilities = new Rod4plusCapabilities();
	}
}
