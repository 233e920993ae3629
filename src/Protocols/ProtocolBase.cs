/*
 * Base for the wire protocols. A factory builds a concrete protocol from its name, and subclasses
 * find header and footer in raw bytes, decode, and save or load their settings. The base keeps the
 * shared header, footer, their found positions and the current message. It also tracks how far the
 * scan number moved between the current scan-data message and the next one.
 */
using System;

using BriviNex.Config;
using BriviNex.Messages;
using System.Xml;

namespace BriviNex.Protocols
{
	public abstract class ProtocolBase
	{
		public abstract string Name { get; }
		public abstract ProtocolId ProtocolId { get; }

		private byte[] mHeader;
		private byte[] mFooter;

		/// <summary>
		/// Both positions start at -1 until a subclass sets them.
		/// </summary>
		private int mHeaderPosition = -1;
		private int mFooterPosition = -1;

		private int mScanNumberDifference = 1;

		private RODMessage mCurrentMessage;

		protected ProtocolBase()
		{ }

		public static ProtocolBase Create( string name )
		{
			ProtocolBase protocol = null;

			// Names are matched exactly and case-sensitively; a null or unknown name throws
			// ArgumentException.
			if( name == "ROD4Binary" )
				protocol = new BriviNex.Protocols.ROD4.ROD4BinaryProtocol();
			else if( name == "ROD4plusAscii" )
				protocol = new BriviNex.Protocols.ROD4plus.ROD4plusAsciiProtocol();
			else
				throw new ArgumentException("Unbekannter Protokolltyp!", "name");
			return protocol;
		}

	    public abstract int FindHeader( ByteCollection rawData );
		public abstract int FindFooter( ByteCollection rawData );
		
		public abstract void Decode( ByteCollection rawData );
		
		public abstract void Save( XmlWriter xmlWriter );
		
		public abstract void Load( XmlNode xmlNode );
		
		public abstract void SaveUserSettings();

		public abstract void LoadUserSettings();

		public virtual byte[] Header
		{
			get { return mHeader; }
			protected set { mHeader = value; }
		}

		public virtual byte[] Footer
		{
			get { return mFooter; }
			protected set { mFooter = value; }
		}

		public virtual int HeaderPosition
		{
			get { return mHeaderPosition; }
			protected set { mHeaderPosition = value; }
		}

		public virtual int FooterPosition
		{
			get { return mFooterPosition; }
			protected set { mFooterPosition = value; }
		}

		public virtual RODMessage CurrentMessage
		{
			get { return mCurrentMessage; }
			protected set { mCurrentMessage = value; }
		}

		public virtual long ScanNumberDifference
		{
			get { return mScanNumberDifference; }
		}

		/// <summary>
		/// Compares against CurrentMessage, so call it before CurrentMessage is set to the new
		/// message. If either message is not scan data, the old difference stays. For example,
		/// current scan 10 and new scan 13 give 3.
		/// </summary>
		protected virtual void UpdateScanNumberDifference( RODMessage message )
		{
			if( message is RODMessageScanData && 
				CurrentMessage is RODMessageScanData )
			{
				RODMessageScanData sData = message as RODMessageScanData;
				RODMessageScanData sCurrentData = CurrentMessage as RODMessageScanData;

				long difference = sData.ScanData.Number - sCurrentData.ScanData.Number;

				// The difference is kept in an int, so a jump outside the int range is recorded as
				// -1 instead.
				if( difference > 0x7FFFFFFF || difference < -0x80000000L )
				{
					mScanNumberDifference = -1;
				} 
				else
				{
					mScanNumberDifference = (int) difference;
				}

			}
		}
	}
}
