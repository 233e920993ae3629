/*
 * Decodes STX/ETX-framed ASCII scan telegrams from a port byte buffer into message objects, and
 * keeps the segment configuration they are decoded against. Decode finds a header, then the next
 * footer after it, cuts out the payload and turns it into a plain RODMessage or a scan-data
 * message. It then publishes the message through ProcessDataPortBase and removes the used bytes,
 * keeping any unfinished frame for the next call. Scan payloads are split by '#' into segments and
 * by ';' into values, read as distances in polar mode or as x/y pairs otherwise. Decoding and the
 * user-settings and XML load/save methods share the segment list and coordinate type, and
 * assigning Polar clears every segment's extreme-value limits.
 */
#region Using directives

using System;
using System.Xml;
using System.Diagnostics;
using BriviNex.Messages;
using BriviNex.Config;
using BriviNex.Scanning;
using BriviNex.Protocols;
using BriviNex.Ports;

#endregion

namespace BriviNex.Protocols.ROD4plus
{
    /// <summary>
    /// Decoding keeps state between calls: HeaderPosition and FooterPosition are set by
    /// FindHeader/FindFooter and read by Decode, so the three must run in that order on the same
    /// buffer.
    /// </summary>
    public class ROD4plusAsciiProtocol : ProtocolBase
    {
        // PROTOCOL MEMBERS
        public const string PROTOCOL_NAME = "ROD4plusAscii";

        /// <summary>
        /// Besides sizing the default segment list, this is also the field count a saved settings
        /// string needs before its extreme values are read, and the exact number of Segment nodes
        /// Load accepts.
        /// </summary>
        public const int MAX_SEGMENTS = 12;
        public const int EXTREME_VALUES_COUNT = 6;  // Number of values in Settings per segment


        // MEMBERS
        private char mScanPointDelimiter = ';';
        /// <summary>
        /// Separates the scan number and the per-segment blocks inside one payload, e.g.
        /// "17#1;...#2;...".
        /// </summary>
        private char mScanSegmentDelimiter = '#';
        /// <summary>
        /// Scan decoding indexes this list by segment number minus one, so its order must match the
        /// numbers the device sends.
        /// </summary>
        protected SegmentList mSegmentList = new SegmentList();
        protected CoordinateType mCoordinateType = CoordinateType.Polar;
        /// <summary>
        /// Enables the GC.GetTotalMemory output at the end of Decode.
        /// </summary>
        private TraceSwitch traceMemory = new TraceSwitch("Memory", "Überwacht den Speicherverbrauch");
        /// <summary>
        /// Gates all decode tracing; named after PROTOCOL_NAME so it is configured under that
        /// switch name.
        /// </summary>
        private TraceSwitch traceProtocol = new TraceSwitch(PROTOCOL_NAME, "Überwacht die Protokolldecodierung");


        // CONSTRUCTION 
        public ROD4plusAsciiProtocol() : base()
        {
            // One-byte frame markers; FindHeader and FindFooter search for these exact sequences.
            Header = new byte[] { (byte)PortBase.STX };
            Footer = new byte[] { (byte)PortBase.ETX };

            Segment segment;

            // Builds segments numbered 1 to MAX_SEGMENTS, all inactive; only the first gets a
            // non-zero Stop.
            for (int i = 0; i < MAX_SEGMENTS; i++)
            {
                segment = new Segment(i + 1);
                if (i == 0) segment.Stop = 528;
                else segment.Stop = 0;
                segment.Active = false;
                mSegmentList.Add(segment);
            }
        }


        /// <summary>
        /// Uses the given list object itself, not a copy, so Load clearing and refilling
        /// mSegmentList also changes the caller's list.
        /// </summary>
        public ROD4plusAsciiProtocol(SegmentList segmentList) : base()
        {
            Header = new byte[]{ (byte)PortBase.STX };
            Footer = new byte[]{ (byte)PortBase.ETX };

            mSegmentList = segmentList;
        }


        // PROPERTIES
        public SegmentList SegmentList
        {
            get { return mSegmentList; }
        }


        /// <summary>
        /// Every assignment, including those made by Load and LoadUserSettings, runs
        /// UpdateSegmentList, which wipes segment limits when the value is Polar.
        /// </summary>
        public CoordinateType CoordinateType
        {
            get { return mCoordinateType; }
            set 
            {
                mCoordinateType = value;
                UpdateSegmentList();
            }
        }


        public override string Name
        {
            get { return PROTOCOL_NAME; }
        }

        public override ProtocolId ProtocolId
        {
               get { return ProtocolId.ROD4plusAscii; }
        }


        // FUNCTIONS
        public override int FindHeader(ByteCollection rawData)
        {
            // Stores the index for FindFooter and Decode; -1 when the buffer holds no STX.
            HeaderPosition = rawData.IndexOf(Header);
           
            return HeaderPosition;
        }


        /// <summary>
        /// Looks for ETX only after the header byte, so an ETX lying before the STX is never taken
        /// as the footer; with no header found the result stays -1.
        /// </summary>
        public override int FindFooter(ByteCollection rawData)
        {
            FooterPosition = -1;
            if (HeaderPosition > -1)
            {
                FooterPosition = rawData.IndexOf(HeaderPosition + Header.Length, Footer);
            }

            return FooterPosition;
        }


        /// <summary>
        /// Consumes as many complete frames from rawData as it holds, publishing each, and returns
        /// when a header or footer is missing; rawData is changed in place.
        /// </summary>
        public override void Decode(ByteCollection rawData)
        {
            bool exitWhile = false;

            if (traceProtocol.TraceInfo)
            {
                Trace.WriteLine("ROD4plusAscii Decode");
                Trace.Indent();
                Trace.WriteLine("Entering While");
            }

            // Each pass handles one frame; the loop ends only through the two incomplete-data
            // branches below.
            while (exitWhile == false)
            {
                if (FindHeader(rawData) > -1)
                {// HEADER found
                    if (FindFooter(rawData) > -1)
                    { // FOOTER found
                        // Takes the bytes strictly between the markers. Example: header at 3,
                        // footer at 10 gives GetRange(4, 10 - 3 - 1 = 6), bytes 4 to 9.
                        ByteCollection rawMessage = rawData.GetRange(HeaderPosition + Header.Length, FooterPosition - HeaderPosition - Header.Length);


                        if (traceProtocol.TraceInfo)
                        {
                            Trace.WriteLine("HeaderPosition: " + HeaderPosition);
                            Trace.WriteLine("FooterPosition: " + FooterPosition);
                            Trace.WriteLine("Raw Message Length: " + rawMessage.Count);
                        }

                        // Protocol decodieren
                        RODMessage rodMessage = DecodeMessage(rawMessage);
                        if (rodMessage != null)
                        {
                            // Runs before CurrentMessage is replaced, with the new message passed
                            // in.
                            UpdateScanNumberDifference(rodMessage);
                            CurrentMessage = rodMessage;

                            if (traceProtocol.TraceInfo)
                            {
                                RODMessageScanData scanDataMessage = rodMessage as RODMessageScanData;
                                if (scanDataMessage != null)
                                {
                                    foreach (ScanSegment scanSegment in scanDataMessage.ScanData.ScanSegments)
                                    {
                                        Trace.WriteLine(String.Format("Scan {0}: Segment {1}: Values {2}", scanDataMessage.ScanData.Number, scanSegment.Number, scanSegment.XValues.Length));
                                    }
                                }
                                else
                                {
                                    Trace.WriteLine(rodMessage.DisplayData);
                                }
                            }

                            // Sets the shared MessageDecoded signal first, then raises the event
                            // so subscribers receive the message.
                            ProcessDataPortBase.MessageDecoded.Set();
                            ProcessDataPortBase.FireRODMessageDecoded(rodMessage); // Send messages to subscribers 
                        }

                        // Delete Header, ROD Message and Footer from rawData
                        rawData.RemoveRange(0, FooterPosition + Footer.Length);
                        // Cleared because the buffer has shifted; the next pass searches again
                        // from index 0.
                        FooterPosition = -1;
                    }
                    else
                    {
                        if (traceProtocol.TraceInfo)
                        {
                            Trace.WriteLine("HeaderPosition: " + HeaderPosition);
                            Trace.WriteLine("FooterPosition: " + FooterPosition);
                        }   
                        
                        // no footer means incomplete data, exit while
                        exitWhile = true; 

                        // delete data before Header
                        rawData.RemoveRange(0, HeaderPosition);
                        HeaderPosition = -1;
                    }
                }
                else
                {
                    if (traceProtocol.TraceInfo)
                    {
                        Trace.WriteLine("HeaderPosition: " + HeaderPosition);
                        Trace.WriteLine("FooterPosition: " + FooterPosition);
                    }
                    
                    // no header means incomplete data, exit while
                    exitWhile = true; 
                }
            }// while

            if (traceProtocol.TraceInfo)
            {
                Trace.WriteLine("Leaving While");
            }

            if (traceMemory.TraceInfo)
            {
                Trace.Write(GC.GetTotalMemory(false) + "  ");
            }

            if (traceMemory.TraceInfo)
            { 
                Trace.WriteLine(GC.GetTotalMemory(false).ToString()); 
            }

            if (traceProtocol.TraceInfo)
            { 
                Trace.Unindent();
                Trace.WriteLine("END");
            }
        }


        /// <summary>
        /// A payload starting with a digit is treated as scan data; anything else, including an
        /// empty payload, becomes a plain RODMessage carrying the text.
        /// </summary>
        private RODMessage DecodeMessage(ByteCollection rawMessage)
        {
            string rodMessage = rawMessage.Convert();
            RODMessage decodedMessage = null;
            if (rodMessage.Length > 0 && Char.IsDigit(rodMessage[0])) 
            {
                decodedMessage = new RODMessageScanData(rodMessage);
                DecodeMessage(rodMessage, (RODMessageScanData)decodedMessage);
            }
            else
            {
                decodedMessage = new RODMessage(rodMessage);
            }

            return decodedMessage;
        }


        /// <summary>
        /// Fills rodMessage.ScanData from text such as "17#1;100;200;300": scan number 17, segment
        /// 1, polar distances 100, 200, 300. In Cartesian mode "17#2;10;20;30;40" gives points
        /// (10,20) and (30,40).
        /// </summary>
        private void DecodeMessage(string rawMessage, RODMessageScanData rodMessage)
        {
            try
            {
                // Split the rawMessage by ScanSegment (Start, Stop, Values)  
                string[] rodScanSegments = rawMessage.Split(mScanSegmentDelimiter);

                if (rodScanSegments.Length > 0)
                {
                    // Segments are added to the scan object already held by the message, so
                    // results appear in the message passed in.
                    Scan scanData = rodMessage.ScanData;

                    // ROD4plusAscii Scan Number
                    string rodScanNumber = rodScanSegments[0];
                    if (rodScanNumber.Length > 0)
                    {
                        // A non-numeric scan number throws here; the catch below only traces it,
                        // so the message still goes out with empty scan data.
                        scanData.Number = Int64.Parse(rodScanNumber);

                        // ROD4plusAscii Scan Segment
                        for (int j = 1; j < rodScanSegments.Length; j++)
                        {
                            if (rodScanSegments[j].Length > 0)
                            {
                                // ROD4plus Scan Points (xvalue0; yvalue0; xvalue1; yvalue1; ...)
                                string[] rodScanPoints = rodScanSegments[j].Split(mScanPointDelimiter);

                                if (rodScanPoints.Length > 0)
                                {
                                    // The first field of each block is the 1-based segment number;
                                    // a number outside the list throws and stops decoding of the
                                    // remaining segments.
                                    int segmentNumber = int.Parse(rodScanPoints[0]);
                                    // The scan segment is tied to the configured Segment object
                                    // with the same number.
                                    ScanSegment scanSegment = scanData.GetSegment(SegmentList[segmentNumber - 1], true);

                                    if (traceProtocol.TraceInfo && (CoordinateType == CoordinateType.Polar) && (rodScanPoints.Length > 530))
                                    {
                                        Trace.WriteLine("CoordinateType is Polar but more distance values than locally configured: Decoding as Cartesian data");
                                    }

                                    // Polar decoding applies only up to 530 fields; longer blocks
                                    // fall through to pair decoding even in polar mode, as the
                                    // trace above reports.
                                    if (CoordinateType == CoordinateType.Polar && (rodScanPoints.Length <= 530))
                                    {
                                        for (int index = 1; index < rodScanPoints.Length; index++)
                                        {
                                            int xValue = 0;
                                            // Fields that don't parse, such as an empty one after
                                            // a trailing ';', are skipped without error.
                                            if (Int32.TryParse(rodScanPoints[index], out xValue))
                                            {
                                                scanSegment.Add(xValue);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Pairs start at field 1, so the count is (Length - 1) /
                                        // 2. Example: 6 fields give 2 pairs, fields 1,2 and 3,4,
                                        // and field 5 is ignored.
                                        for (int index = 1; index <= (rodScanPoints.Length - 1) / 2 ; index++)
                                        {
                                            int xValue = 0;
                                            int yValue = 0;
                                            // A pair is kept only when both halves parse.
                                            if (Int32.TryParse(rodScanPoints[index * 2 - 1], out xValue) && Int32.TryParse(rodScanPoints[index * 2], out yValue))
                                            {
                                                // A negative result from Add is reported as
                                                // overflow; the pair is not counted and decoding
                                                // goes on.
                                                if (scanSegment.Add(xValue, yValue) < 0 && traceProtocol.TraceError)
                                                {
                                                    Trace.WriteLine("Too many values in: " + String.Join(mScanPointDelimiter.ToString(), rodScanPoints));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                if (traceProtocol.TraceError)
                {
                    Trace.WriteLine("Decode Message Scan Data: " + exc.Message);
                }
            }
            finally
            {
                // Forces a generation-1 collection after every scan message, whether decoding
                // succeeded or not.
                GC.Collect(1);
            }
        }


        /// <summary>
        /// Only the Active flags change; ranges and limits stay.
        /// </summary>
        public void SetSegmentsInactive()
        {
            foreach (Segment segment in SegmentList)
            {
                segment.Active = false;
            }   
         }


        /// <summary>
        /// Counts by walking the whole list on every read.
        /// </summary>
        public int NumberOfActiveScanSegments
        {
            get 
            { 
                int result = 0;

                for (int index = 0; index < SegmentList.Count; index++)
                {
                    Segment segment = SegmentList[index];
                    if (segment.Active)
                    {
                        result++;
                    }
                }

                return  result;
            }
        }


        /// <summary>
        /// Only Polar clears anything: extreme checks are turned off and all six limits set to
        /// null. Switching to Cartesian leaves limits as they are.
        /// </summary>
        private void UpdateSegmentList()
        {
            if (CoordinateType == CoordinateType.Polar)
            {
                foreach (Segment segment in SegmentList)
                {
                    segment.ExtremeValuesActive = false;
                    segment.MinX = null;
                    segment.MaxX = null;
                    segment.MinY = null;
                    segment.MaxY = null;
                    segment.MinRadius = null;
                    segment.MaxRadius = null;
                }   
            }
        }


        /// <summary>
        /// Reads keys Segment1, Segment2, ... as space-separated text in the order written by
        /// SaveUserSettings: Start Stop Gap ScanGap, then optionally Active, then optionally
        /// ExtremeValuesActive and six limits.
        /// </summary>
        public override void LoadUserSettings()
        {
            for (int i = 0; i < mSegmentList.Count; i++)
            {   
                Segment segment = mSegmentList[i];

                string rawSegment = (string)Properties.Settings.Default["Segment" + Convert.ToString(i + 1)];
                if (rawSegment.Length > 0)
                {
                    string[] readSegment = rawSegment.Split(' ');
                    // With four or more fields the segment is reset to inactive with no limits, so
                    // the optional fields below start from a clean state.
                    if (readSegment.Length >= 4)
                    {
                        segment.Start = int.Parse(readSegment[0]);
                        segment.Stop = int.Parse(readSegment[1]);
                        segment.Gap = int.Parse(readSegment[2]);
                        segment.ScanGap = int.Parse(readSegment[3]);

                        segment.Active = false;
                        segment.ExtremeValuesActive = false;
                        segment.MinX = null;
                        segment.MinY = null;
                        segment.MinRadius = null;
                        segment.MaxX = null;
                        segment.MaxY = null;
                        segment.MaxRadius = null;
                    }
                    if (readSegment.Length > 4)
                    {
                        segment.Active = bool.Parse(readSegment[4]);
                    }
                    // Limits are read only when all 12 fields are present. An empty field,
                    // produced by saving a null limit as two adjacent spaces, leaves that limit
                    // null.
                    if (readSegment.Length >= MAX_SEGMENTS)
                    {
                        segment.ExtremeValuesActive = bool.Parse(readSegment[5]);
                        if (readSegment[6].Length != 0) { segment.MinX = int.Parse(readSegment[6]); }
                        if (readSegment[7].Length != 0) { segment.MaxX = int.Parse(readSegment[7]); }
                        if (readSegment[8].Length != 0) { segment.MinY = int.Parse(readSegment[8]); }
                        if (readSegment[9].Length != 0) { segment.MaxY = int.Parse(readSegment[9]); }
                        if (readSegment[10].Length != 0) { segment.MinRadius = ushort.Parse(readSegment[10]); }
                        if (readSegment[11].Length != 0) { segment.MaxRadius = ushort.Parse(readSegment[11]); }
                    }
                }
            }

            string coordinateType = (string)Properties.Settings.Default["AsciiCoordinateType"];
            if (coordinateType != null && coordinateType.Length != 0)
            {
                // Assigned through the property after the segments are read, so a stored Polar
                // value clears the limits just loaded.
                CoordinateType = (CoordinateType)Enum.Parse(typeof(CoordinateType), coordinateType);
            }
        }


        /// <summary>
        /// Writes one string per segment under its Number. A null limit formats as empty text,
        /// which LoadUserSettings reads back as null, and booleans are written as True/False for
        /// bool.Parse.
        /// </summary>
        public override void SaveUserSettings()
        {
            foreach (Segment segment in mSegmentList)
            {
                string rawSegment = String.Format(
                    "{0:d} {1:d} {2:d} {3:d} {4} {5} {6:d} {7:d} {8:d} {9:d} {10:d} {11:d}",
                    segment.Start, segment.Stop, segment.Gap, segment.ScanGap, segment.Active,
                    segment.ExtremeValuesActive, segment.MinX, segment.MaxX, segment.MinY,
                    segment.MaxY, segment.MinRadius, segment.MaxRadius);

                Properties.Settings.Default["Segment" + Convert.ToString(segment.Number)] = rawSegment;
            }

            // Stored by enum name so LoadUserSettings can restore it with Enum.Parse.
            Properties.Settings.Default["AsciiCoordinateType"] = Enum.GetName(typeof(CoordinateType), CoordinateType);

            Properties.Settings.Default.Save();
        }

        
        /// <summary>
        /// Writes a Protocol element with Coordinates and SegmentList children in the shape Load
        /// reads; limits that are null are left out as attributes.
        /// </summary>
        public override void Save(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("Protocol");
            xmlWriter.WriteAttributeString("Type", Name);
            xmlWriter.WriteStartElement("Coordinates");
            if (mCoordinateType == CoordinateType.Polar)
            {
                xmlWriter.WriteAttributeString("Type", "Polar");
            }
            else
            {
                xmlWriter.WriteAttributeString("Type", "Cartesian");
            }
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("SegmentList");
            foreach (Segment segment in mSegmentList)
            {
                xmlWriter.WriteStartElement("Segment");

                xmlWriter.WriteAttributeString("Number", segment.Number.ToString());

                xmlWriter.WriteAttributeString("Active", segment.Active.ToString());
                xmlWriter.WriteAttributeString("Start", segment.Start.ToString());
                xmlWriter.WriteAttributeString("Stop", segment.Stop.ToString());
                xmlWriter.WriteAttributeString("Gap", segment.Gap.ToString());
                xmlWriter.WriteAttributeString("ScanGap", segment.ScanGap.ToString());
                // The attribute name is spelled "ExtremValuesActive" and Load looks for that same
                // spelling.
                xmlWriter.WriteAttributeString("ExtremValuesActive", segment.ExtremeValuesActive.ToString());

                if (segment.MinX != null)
                {
                    xmlWriter.WriteAttributeString("MinX", segment.MinX.ToString());
                }

                if (segment.MaxX != null)
                {
                    xmlWriter.WriteAttributeString("MaxX", segment.MaxX.ToString());
                }

                if (segment.MinY != null)
                {
                    xmlWriter.WriteAttributeString("MinY", segment.MinY.ToString());
                }

                if (segment.MaxY != null)
                {
                    xmlWriter.WriteAttributeString("MaxY", segment.MaxY.ToString());
                }

                if (segment.MinRadius != null)
                {
                    xmlWriter.WriteAttributeString("MinRadius", segment.MinRadius.ToString());
                }

                if (segment.MaxRadius != null)
                {
                    xmlWriter.WriteAttributeString("MaxRadius", segment.MaxRadius.ToString());
                }

                xmlWriter.WriteEndElement(); // </Segment>
            }

            xmlWriter.WriteEndElement(); // </SegmentList>
            xmlWriter.WriteEndElement(); // </Protocol>
        }


        /// <summary>
        /// Applies the coordinate type first and replaces the segments afterwards, so the Polar
        /// clearing runs before the new segments exist and keeps their loaded limits.
        /// </summary>
        public override void Load(XmlNode xmlNode)
        {
            if (xmlNode.ChildNodes.Count > 0)
            {
                XmlNode xmlNodeCoordinates = xmlNode.SelectSingleNode("Coordinates");
                if (xmlNodeCoordinates != null)
                {
                    // A Coordinates element without a Type attribute throws here; any value other
                    // than the two names keeps the current type.
                    switch (xmlNodeCoordinates.Attributes["Type"].Value)
                    {
                        case "Cartesian":
                            CoordinateType = CoordinateType.Cartesian;
                            break;
                        case "Polar":
                            CoordinateType = CoordinateType.Polar;
                            break;
                        default:
                            break;
                    }
                }

                // SEGMENTS
                XmlNode xmlNodeSegments = xmlNode.SelectSingleNode("SegmentList");
                if (xmlNodeSegments != null)
                {
                    XmlNodeList xmlNodesSegment = xmlNodeSegments.SelectNodes("Segment");
                    // The list is replaced only when there are exactly MAX_SEGMENTS Segment nodes;
                    // any other count keeps the current segments.
                    if (xmlNodesSegment.Count == MAX_SEGMENTS)
                    {
                        mSegmentList.Clear();
                        for (int i = 1; i <= MAX_SEGMENTS; i++)
                        {
                            XmlNode xmlNodeSegment = xmlNodesSegment[i - 1];

                            // Number, Active, Start, Stop, Gap and ScanGap are required, because a
                            // missing attribute comes back as null and reading its Value throws.
                            // That can leave the list only partly rebuilt.
                            XmlAttribute xmlAttribute = xmlNodeSegment.Attributes["Number"];
                            // Segments take their numbers from the attribute, not from their
                            // position in the file.
                            Segment segment = new Segment(int.Parse(xmlAttribute.Value));

                            xmlAttribute = xmlNodeSegment.Attributes["Active"];
                            segment.Active = bool.Parse(xmlAttribute.Value);

                            xmlAttribute = xmlNodeSegment.Attributes["Start"];
                            segment.Start = int.Parse(xmlAttribute.Value);

                            xmlAttribute = xmlNodeSegment.Attributes["Stop"];
                            segment.Stop = int.Parse(xmlAttribute.Value);

                            xmlAttribute = xmlNodeSegment.Attributes["Gap"];
                            segment.Gap = int.Parse(xmlAttribute.Value);

                            xmlAttribute = xmlNodeSegment.Attributes["ScanGap"];
                            segment.ScanGap = int.Parse(xmlAttribute.Value);

                            xmlAttribute = xmlNodeSegment.Attributes["ExtremValuesActive"];
                            // The flag and limit attributes are optional; when one is absent the
                            // new segment keeps its default for that value.
                            if (xmlAttribute != null)
                            {
                                segment.ExtremeValuesActive = bool.Parse(xmlAttribute.Value);
                            }

                            xmlAttribute = xmlNodeSegment.Attributes["MinX"];
                            if (xmlAttribute != null)
                            {
                                segment.MinX = int.Parse(xmlAttribute.Value);
                            }

                            xmlAttribute = xmlNodeSegment.Attributes["MaxX"];
                            if (xmlAttribute != null)
                            {
                                segment.MaxX = int.Parse(xmlAttribute.Value);
                            }

                            xmlAttribute = xmlNodeSegment.Attributes["MinY"];
                            if (xmlAttribute != null)
                            {
                                segment.MinY = int.Parse(xmlAttribute.Value);
                            }

                            xmlAttribute = xmlNodeSegment.Attributes["MaxY"];
                            if (xmlAttribute != null)
                            {
                                segment.MaxY = int.Parse(xmlAttribute.Value);
                            }

                            xmlAttribute = xmlNodeSegment.Attributes["MinRadius"];
                            if (xmlAttribute != null)
                            {
                                segment.MinRadius = ushort.Parse(xmlAttribute.Value);
                            }

                            xmlAttribute = xmlNodeSegment.Attributes["MaxRadius"];
                            if (xmlAttribute != null)
                            {
                                segment.MaxRadius = ushort.Parse(xmlAttribute.Value);
                            }

                            mSegmentList.Add(segment);
                        }
                    }
                }
            }
        }
    }
}
