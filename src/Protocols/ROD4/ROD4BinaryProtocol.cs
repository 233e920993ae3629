using System;
using System.Diagnostics;
using System.Xml;
using BriviNex.Messages;
using BriviNex.Scanning;
using BriviNex.Config;
using BriviNex.Ports;
using BriviNex.Protocols;
using BriviNex.Properties;

namespace BriviNex.Protocols.ROD4
{
    /// <summary>
    /// ROD Data Decoding Protocol for Binary ROD4 format.
    /// </summary>
	public class ROD4BinaryProtocol : ProtocolBase
	{
        #region Constants

        /// <summary>
        /// Name of the Protocol.
        /// </summary>
        public const string PROTOCOL_NAME = "ROD4Binary";

        /// <summary>
        /// Lowest physical ray.
        /// </summary>
        public static int MIN_RAY = 0;

        /// <summary>
        /// Highest physical ray.
        /// </summary>
        public static int MAX_RAY = 528;

        /// <summary>
        /// The Footer Fill Byte Pattern.
        /// </summary>
        private static byte[] mFillBytePattern = { 0x00, 0x00, 0xFF };

        #endregion

        #region Attributes

        #region Member Vars

		/// <summary>
		/// The first active ray.
		/// </summary>
		private int mStart = MIN_RAY;

		/// <summary>
		/// The last active ray.
		/// </summary>
		private int mStop = MAX_RAY;

		/// <summary>
		/// Resolution.
		/// </summary>
		private int mResolution = 1;

        #endregion

		/// <summary>
		/// Trace switch for memory debugging.
		/// </summary>
		private TraceSwitch traceMemory = new TraceSwitch("Memory", "Überwacht den Speicherverbrauch");

        /// <summary>
        /// Trace switch for ROD4Binary protocol debugging.
        /// </summary>
        private TraceSwitch traceProtocol = new TraceSwitch("ROD4Binary", "Überwacht die Decodierung der Prozessdaten");

        #endregion
        #region Methods

        /// <summary>
        /// Constructor.
        /// </summary>
        public ROD4BinaryProtocol() : base()
        {
            // set the header
            Header = new byte[2];
            // set the footer
            Footer = new byte[3];
        }

        /// <summary>
        /// Findet die Position des Headers im Listenpuffer oder bestimmt, dass noch keiner im Puffer ist und die gelesenen
        /// Daten aus dem Puffer gelöscht werden können. Die letzten Bytes verbleiben aber im Puffer, da es sein kann, dass
        /// nur der Anfang des Headers empfangen wurde. Folgt auf den Header 00 oder FF, ist es kein echter Header.
        /// </summary>
        /// <param name="rawData">Puffer mit empfangenen Rohdaten.</param>
        /// <returns>Position des Headers im Puffer oder -1, wenn noch kein Header erkannt wurde.</returns>
        public override int FindHeader(ByteCollection rawData)
        {
            // Header is an all-zero two-byte array set in the constructor, so this finds the first
            // pair of zero bytes in the buffer.
            int headPos = rawData.IndexOf(Header);
            HeaderPosition = -1;

            // es kann auch 2 Zeiger auf den Header geben. 
            // Deshalb müssen wir den ersten ignorieren, wenn es sich nicht um einen echten Header handelt.
            while ((HeaderPosition == -1) && (headPos > -1) && (rawData.Count > (headPos + Header.Length)))
            {
                // A zero pair followed by 0x00 or 0xFF is filler, not a frame start; the search
                // goes on behind it.
                switch (rawData[headPos + Header.Length])
                {
                    // Only the byte right after the header is tested; if that byte has not arrived
                    // yet, the outer condition fails and -1 is returned until more data comes in.
                    case 0x00:
                    case 0xFF:
                        headPos = rawData.IndexOf(headPos + 1, Header);
                        break;
                    default:
                        HeaderPosition = headPos;
                        break;
                }
            }

            return HeaderPosition;
        }

        /// <summary>
        /// Sucht das Muster des Footers im Listenpuffer von einem bestimmten Standort beginnend.
        /// </summary>
        /// <param name="rawData">Puffer mit empfangenen Rohdaten.</param>
        /// <returns>Position des Footers im Puffer oder -1, wenn noch kein Footer erkannt wurde.</returns>
        public override int FindFooter(ByteCollection rawData)
        {
            FooterPosition = -1;

            // Searches from the header, or from index 0 without one, so the footer of an earlier
            // frame lying before the header is passed over.
            FooterPosition = rawData.IndexOf(Math.Max(HeaderPosition, 0), Footer);

            return FooterPosition;
        }



        /// <summary>
        /// Decodiert die Rohdaten aus einem Byte-Puffer und liefert die decodierten Scandaten im Anschluss zurück.
        /// </summary>
        /// <param name="rawData">Puffer mit Rohdaten vom Port.</param>
        public override void Decode(ByteCollection rawData)
        {
            if (traceProtocol.TraceInfo)
            {
                Trace.WriteLine("RODBinary Decode");
                Trace.Indent();
                Trace.WriteLine("Raw Data Length: " + rawData.Count);
            }

            // The loop keeps consuming complete frames and stops only when a header has no footer
            // yet or no header is found.
            bool exitWhile = false;

            if (traceProtocol.TraceInfo)
            {
                Trace.WriteLine("Entering While");
                Trace.Indent();
            }

            // while >>
            while (!exitWhile)
            {
                // Stelle fest ob im Puffer ein Header (Scanstart) existiert.
                if (FindHeader(rawData) > -1)
                {
                    // Prüfe ob auch das Ende eines kompletten Scans 
                    // (der Footer im ROD Binary Format) vorhanden ist.
                    // Erst dann wird er decodiert und nach außen gegeben.
                    // Hole den Footer und vergleiche ihn mit dem im Protokoll vorgegebenen Wert.
                    if (FindFooter(rawData) > -1)
                    {
                        // Hole den Rohtext des Scandatensatzes ohne Header und Footer.
                        ByteCollection rawMessage = rawData.GetRange(HeaderPosition + Header.Length, FooterPosition - HeaderPosition - Header.Length);
                        if (traceProtocol.TraceInfo)
                        {
                            Trace.WriteLine("Header Position: " + HeaderPosition);
                            Trace.WriteLine("Footer Position: " + FooterPosition);
                            Trace.WriteLine("Raw Message Length: " + rawMessage.Count);
                        }

                        // Entferne alle FFs im Datensatz, da in ihnen noch die Markierungen von alten ROD-Versionen stecken.
                        // Diese sind auch nach dem Footer gesetzt und verursachen somit den Scan-Zeitverzug.
                        RemoveFFs(rawMessage);
                        
                        // Decodiere die Daten und hole den Scan raus.
                        // Speichere den Scan in einem Scanmessage-Objekt.
                        RODMessage rodMessage = DecodeMessage(rawMessage);

                        // if the message is valid
                        if (rodMessage != null)
                        {
                            // Must run before CurrentMessage is replaced so the difference is
                            // taken against the previous scan number.
                            UpdateScanNumberDifference(rodMessage);

                            // store the current scan inside the ringbuffer
                            CurrentMessage = rodMessage;

                            // set the message decoded event
                            ProcessDataPortBase.MessageDecoded.Set();
                            // fire the RODMessageDecoded event
                            ProcessDataPortBase.FireRODMessageDecoded(rodMessage);
                        }
                        
                        // Verschiebe das Byte-Array, so dass der alte Scandatensatz im Ausgangspuffer verloren geht.
                        rawData.RemoveRange(0, FooterPosition + Footer.Length);
                        // Reset so a stale footer index is not reused by the next pass;
                        // HeaderPosition is recomputed by FindHeader.
                        FooterPosition = -1;
                    }
                    else
                    {
                        if (traceProtocol.TraceInfo)
                        {
                            Trace.WriteLine("Header Position: " + HeaderPosition);
                            Trace.WriteLine("Footer Position: " + FooterPosition);
                        }

                        // Incomplete frame: keep the bytes from the header on and wait for more
                        // data.
                        exitWhile = true;

                        // delete data in front of the header
                        if (HeaderPosition >= 0)
                        {
                            // Bytes before the header cannot belong to any frame, so they are
                            // dropped and the header moves to index 0.
                            rawData.RemoveRange(0, HeaderPosition);
                        }
                        HeaderPosition = -1;
                    }
                }
                else  // Es existiert kein Header im Puffer.
                {
                    // Prüfe ob auch das Ende eines kompletten Scans 
                    // (der Footer im ROD Binary Format) vorhanden ist.
                    // Hole den Footer und vergleiche ihn mit dem im Protokoll vorgegebenen Wert.
                    if (FindFooter(rawData) > -1)
                    {
                        if (traceProtocol.TraceInfo)
                        {
                            Trace.WriteLine("Header Position: " + HeaderPosition);
                            Trace.WriteLine("Footer Position: " + FooterPosition);
                        }
                        // Verschiebe das Byte-Array, so dass der Scandatensatz im Ausgangspuffer verloren geht.
                        rawData.RemoveRange(0, FooterPosition + Footer.Length);
                    }
                    else  // no footer
                    {
                        if (traceProtocol.TraceInfo)
                        {
                            Trace.WriteLine("Header Position: " + HeaderPosition);
                            Trace.WriteLine("Footer Position: " + FooterPosition);
                        }
                        // nothing found, just cut off the first 
                        // items in the raw array buffer because they 
                        // are obviously corrupted
                        if (rawData.Count >= 2)
                        {
                            // Keeps the last two bytes because they may be the start of a header
                            // that is split across reads. Example: 10 bytes in the buffer, 8 are
                            // removed.
                            rawData.RemoveRange(0, rawData.Count - 2);
                        }
                    }


                    FooterPosition = -1;
                    // Without a header the loop always ends after one pass, even if a footer was
                    // cut off.
                    exitWhile = true;
                }
            } // end while <<
            if (traceProtocol.TraceInfo)
            {
                Trace.Unindent();
                Trace.WriteLine("Leaving While");
            }

            if (traceMemory.TraceInfo)
            {
                Trace.Write(GC.GetTotalMemory(false).ToString() + "  ");
            }
            // Runs on every Decode call, in addition to the collections in both DecodeMessage
            // overloads.
            GC.Collect(1);
            if (traceMemory.TraceInfo)
            {
                Trace.WriteLine(GC.GetTotalMemory(false).ToString());
            }

            if (traceProtocol.TraceInfo)
            {
                Trace.Unindent();
                Trace.WriteLine("End RODBinary");
            }
        }


        /// <summary>
        /// Dekodiert die Rohdaten der Message.
        /// </summary>
        /// <param name="rawMessage">Empfangener Roh-Datensatz.</param>
        /// <returns>Decodierte Daten des ROD-Meldungspakets.</returns>
        private RODMessage DecodeMessage(ByteCollection rawMessage)
        {
            if (traceProtocol.TraceInfo)
            {
                Trace.WriteLine("RODBinary DecodeMessage");
                Trace.Indent();
            }

            RODMessage rodMessage = null;

            try
            {
                // The Count check guards the index 0 read; an empty frame or one with another
                // first byte yields a plain RODMessage without scan data.
                if ((rawMessage.Count > 0) && (rawMessage[0] == 0x23))
                    // 0x23 == "#" == ROD-Meldung
                {
                    rodMessage = new RODMessageScanData();

                    // The low two bits of the second byte give the number of extra header bytes to
                    // skip. Example: 0x05 gives 1, so data starts at index 2 and the last byte is
                    // dropped from the end.
                    int frameHeader = rawMessage[1];
                    byte headerLength = (byte)(frameHeader & 3);

                    // A frame too short for this range throws, is caught below and makes the
                    // result null, so Decode emits no message.
                    ByteCollection newRawMessage = rawMessage.GetRange(headerLength + 1, rawMessage.Count - headerLength - 2);

                    DecodeMessage(newRawMessage, (RODMessageScanData)rodMessage);
                }
                else
                {
                    rodMessage = new RODMessage();
                }
            }
            catch (Exception ex)
            {
                if (traceProtocol.TraceError)
                {
                    Trace.WriteLine("Decode Message: " + ex.Message);
                }
                // Any decode failure, including index errors from short frames, is reported as
                // null and the frame is still removed from the buffer.
                rodMessage = null;
            }
            finally
            {
                GC.Collect(1);
            }

            if (traceProtocol.TraceInfo)
            {
                Trace.Unindent();
                Trace.WriteLine("End DecodeMessage");
            }
            return rodMessage;
        }


        /// <summary>
        /// Decodiert die Rohdaten der Message.
        /// </summary>
        /// <param name="rawMessage">Empfangener Roh-Datensatz.</param>
        /// <param name="rodMessage">Decodierte Daten des ROD-Meldungspakets.</param>
        private void DecodeMessage(ByteCollection rawMessage, RODMessageScanData rodMessage)
        {
            byte scanResolution = 0;
            short start = 0;
            short stop = 0;
            Segment seg = new Segment(1);
            int numValues = 0;
            Scan scan = rodMessage.ScanData;

            try
            {
                // set scan number

                scan.Number = ByteConverter.ToSingleValue(rawMessage[0], rawMessage[2], 
                    rawMessage[4], rawMessage[6]);

                // Erforderliche Gap (Ausflösung) in mm.
                scanResolution = rawMessage[8];

                // Erster (Start) aktiver Ray.
                start = ByteConverter.ToSingleValue(rawMessage[9], rawMessage[10]);

                // Letzter (Stop) aktiver Ray.
                stop = ByteConverter.ToSingleValue(rawMessage[11], rawMessage[12]);

                // create segment
                seg.Active = true;
                // The device sends resolution and rays starting at 1, while the segment stores a
                // gap based on 0 and ray indexes based on 0.
                seg.Gap = scanResolution - 1;
                seg.Start = start - 1;
                seg.Stop = stop - 1;
                seg.Number = 1;

                // A resolution of zero throws DivideByZeroException here, which aborts this frame.
                numValues = (stop - start) / scanResolution;
                if (start + (numValues * scanResolution) < stop)
                {
                    numValues++;   // den letzten Ray noch hinzufügen.
                }
                // Counts both end rays. Example: start 1, stop 10, resolution 4 gives 9/4 = 2, 1+8
                // < 10 so 3, plus 1 gives 4 values for rays 1, 5, 9 and 10.
                numValues++;       // weil wir die Differenz bilden müssen.

                ScanSegment scanSeg = scan.GetSegment(seg, true);

                // prüfe jetzt mal ob die Anzahl der enthaltenen Scanwerte kleiner als die aus dem Header entspricht.
                if (numValues > (rawMessage.Count - 13) / 2)
                {
                    if (traceProtocol.TraceError)
                    {
                        Trace.WriteLine("Error in ROD4BinaryProtocol.DecodeMessage(): rawMessage < numValues. Difference is " + 
                            (numValues - (rawMessage.Count - 13) / 2).ToString());
                    }
                    numValues = (rawMessage.Count - 13) / 2;
                }

                for (int i = 0; i < numValues; i++)
                {
                    // Values are big-endian pairs.
                    byte highByte = rawMessage[13 + 2 * i];
                    byte lowByte = rawMessage[13 + 2 * i + 1];

                    // MSB first, also Low-High
                    int wert = ByteConverter.ToSingleValue(0x00, 0x00, highByte, lowByte);

                    scanSeg.Add(wert);
                }

            }
            catch (Exception ex)
            {
                Trace.WriteLine("Error in DecodeMessage(ByteList, RODMessageScanData) : ");
                Trace.Indent();
                Trace.WriteLine("Error Messsage: " + ex.Message);
                Trace.WriteLine("Raw Message Length: " + rawMessage.Count);
                Trace.WriteLine("Scan : " + scan.Number);
                Trace.WriteLine("Start: " + seg.Start);
                Trace.WriteLine("Stop : " + seg.Stop);
                Trace.WriteLine("Gap  : " + seg.Gap);
                Trace.WriteLine("Anzahl Messwerte: " + numValues);
                Trace.Unindent();
                // Rethrows so the outer DecodeMessage turns the error into a null message.
                throw;
            }
            finally
            {
                GC.Collect(1);
            }
        }

        /// <summary>
        /// Remove the ROD4 filler bytes, they destroy the scan datagram!
        /// Each FF following two 00 bytes is removed.
        /// </summary>
        /// <param name="rawData">raw data</param>
        private void RemoveFFs(ByteCollection rawData)
        {
            if (traceProtocol.TraceInfo)
            {
                Trace.WriteLine("RODBinary RemoveFFS");
            }

            int pos = 0;
            // The next search starts at the same pos; after the 0xFF is removed, a new 00 00 FF
            // starting at pos + 1 or pos + 2 can still be found.
            while ((pos = rawData.IndexOf(pos, mFillBytePattern)) >= 0)
            {
                // Only the 0xFF is removed; the two zero bytes stay in the data.
                rawData.RemoveAt(pos + 2);
            }

            if (traceProtocol.TraceInfo)
            {
                Trace.WriteLine("End RemoveFFS");
            }
        }


		/// <summary>
		/// Saves the configuration of this decoder inside the XML stream.
		/// </summary>
		/// <param name="xmlWriter">XML stream.</param>
		public override void Save(XmlWriter xmlWriter)
		{
			xmlWriter.WriteStartElement("Protocol");

            xmlWriter.WriteAttributeString("Type", Name);

			xmlWriter.WriteStartElement("Segment");
			xmlWriter.WriteAttributeString("Start", Start.ToString());
			xmlWriter.WriteAttributeString("Stop", Stop.ToString());
			// Stored as gap = resolution - 1; Load adds 1 back, so both must change together.
			xmlWriter.WriteAttributeString("Gap", (Resolution-1).ToString());
			xmlWriter.WriteEndElement();

			xmlWriter.WriteEndElement();
		}

        /// <summary>
        /// Loads the configuration of this decoder from the XML node.
        /// </summary>
        /// <param name="xmlNode">XML-Node.</param>
        public override void Load(XmlNode xmlNode)
        {
			if (xmlNode.HasChildNodes)
			{
                foreach (XmlNode node in xmlNode.ChildNodes)
				{
					switch (node.Name)
					{
                        case "Segment":
							// A missing attribute or a value that is not a number throws here and
							// leaves the earlier fields already overwritten.
							mStart      = int.Parse(node.Attributes["Start"].Value);
							mStop       = int.Parse(node.Attributes["Stop"].Value);
							mResolution = int.Parse(node.Attributes["Gap"].Value) + 1;

							if (mStart < MIN_RAY)
							{
								mStart = MIN_RAY;
							}
							else if (mStart > MAX_RAY)
							{
								mStart = MAX_RAY;
							}

							// Stop is clamped against the already clamped start, so the range is
							// never reversed.
							if (mStop < mStart)
							{
								mStop = mStart;
							}
							else if (mStop > MAX_RAY)
							{
								mStop = MAX_RAY;
							}

							if (mResolution < 1)
							{
								mResolution = 1;
							}
							else if (mResolution > 8)
							{
								mResolution = 8;
							}
							break;
						default:
							// Any child element other than Segment aborts loading with an
							// exception.
							throw new Exception("Unknown Protocol XML Node entry!");
					}
				}
			}
		}


        /// <summary>
        /// Load connection settings from program settings (user.config).
        /// </summary>
        public override void LoadUserSettings()
        {
            // Unlike Load, these values are not clamped to MIN_RAY..MAX_RAY or to a resolution of
            // 1..8.
            Start = (int)Settings.Default["BinaryStart"];
            Stop = (int)Settings.Default["BinaryStop"];
            // The stored gap is based on 0 and the resolution on 1, matching the XML format.
            Resolution = (int)Settings.Default["BinaryGap"] + 1;
        }

        /// <summary>
        /// Speichern der Verbindungs Einstellungen in die Eingenschaften.
        /// </summary>
        public override void SaveUserSettings()
        {
            Settings.Default["BinaryStart"] = Start;
            Settings.Default["BinaryStop"] = Stop;
            Settings.Default["BinaryGap"] = Resolution - 1;
            Settings.Default.Save();
        }

        #endregion

        #region Properties

		/// <summary>
		/// Erster aktiver Ray im Bereich von MIN_RAY bis MAX_RAY.
		/// </summary>
		public int Start
		{
			get { return mStart; }
			set { mStart = value; }
		}

		/// <summary>
		/// Letzter aktiver Ray im Bereich von MIN_RAY bis MAX_RAY.
		/// </summary>
		public int Stop
		{
			get { return mStop; }
			set { mStop = value; }
		}

		/// <summary>
		/// Messauflösung. Kann im Bereich von 1 und 8 liegen.
		/// </summary>
		public int Resolution
		{
			get { return mResolution; }
			set { mResolution = value; }
		}

        /// <summary>
        /// Protocol ID of this protocol for User Settings identification.
        /// </summary>
        public override ProtocolId ProtocolId
        {
            get
            {
                return ProtocolId.ROD4Binary;
            }
        }

        /// <summary>
        /// Name of the Protocol.
        /// </summary>
        public override string Name
        {
            get { return PROTOCOL_NAME; }
        }

        #endregion
    }
}
