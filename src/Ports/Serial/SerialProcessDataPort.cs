/*
 * Carries process data over a serial line set to 8 data bits, no parity, one stop bit and no
 * handshake, with the port name and baud rate taken from the Configuration's Y4 settings. Open,
 * Write, Read and ClearBuffers all lock on the SerialPort object itself. Write frames each message
 * between STX and ETX, first discarding pending input, and raises the transmitted event only after
 * a successful write. Read never waits for data; it returns only what is already buffered.
 * Changing PortName or Baudrate on an open port closes it, applies the value and reopens it.
 */
using System;
using System.Threading;
using System.Diagnostics;
using System.IO.Ports;

using BriviNex.Config;

namespace BriviNex.Ports.Serial
{
	public class SerialProcessDataPort : ProcessDataPortBase, ISerialPort
	{
		public const string Caption = "Serial";

		/// <summary>
		/// The second constructor replaces this instance, so the initializer's port goes unused
		/// there.
		/// </summary>
		private SerialPort mSerialPort = new SerialPort();
		
		public SerialProcessDataPort(Configuration configuration) : base(configuration)
		{
			mSerialPort.PortName = configuration.Y4PortName;
			mSerialPort.BaudRate = configuration.Y4Baudrate;
			mSerialPort.DataBits = 8;
			mSerialPort.Parity = Parity.None;
			mSerialPort.StopBits = StopBits.One;
			mSerialPort.Handshake = Handshake.None;
			mSerialPort.ReadTimeout = SerialConstants.ReadTimeout;
			// NewLine is ETX, so line-based reads on this port stop at the end of a frame.
			mSerialPort.NewLine = ETX.ToString();

			mSerialPort.ErrorReceived += new SerialErrorReceivedEventHandler(mSerialPort_ErrorReceived);
		}

		/// <summary>
		/// The given port is used exactly as it is: neither the settings above nor the
		/// ErrorReceived subscription are applied to it.
		/// </summary>
		public SerialProcessDataPort(Configuration configuration, SerialPort port) : base(configuration)
		{
			mSerialPort = port;
		}

		/// <summary>
		/// Line errors are only traced; they do not interrupt reads or writes.
		/// </summary>
		void mSerialPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
		{
			if (traceSwitch.TraceError)
				Trace.WriteLine(this + "," + this.PortName +" received error: " + Enum.GetName(typeof(SerialError), e.EventType));
		}

		#region Opening and closing
		public override void Open()
		{
			lock (LockObject)
			{
				// Calling Open on an open port does nothing; after a fresh open, leftover input is
				// read and discarded so later reads start clean.
				if (!mSerialPort.IsOpen)
				{
					mSerialPort.Open();
					if (mSerialPort.BytesToRead > 0) mSerialPort.ReadExisting();
					mSerialPort.DiscardInBuffer();
				}
			}
		}

		/// <summary>
		/// Failures while closing are traced, not thrown, and an InvalidOperationException while
		/// draining still lets the port close.
		/// </summary>
		public override void Close()
		{
			base.Close();

			try
			{
				if (mSerialPort.IsOpen)
				{
					try
					{
						// read any data left in the communication buffer
						if (mSerialPort.BytesToRead > 0) mSerialPort.ReadExisting();
					}
					catch (InvalidOperationException)
					{}

					ClosePort();
				}
			}
			catch (Exception e)
			{
				if (traceSwitch.TraceError)
					Trace.WriteLine(e.Message + e.StackTrace);
			}
		}

		protected override void ClosePort()
		{
			mSerialPort.Close();
		}
		#endregion

		protected override void ClearBuffers()
		{
			base.ClearBuffers();

			lock (LockObject)
			{
				try
				{
					if (mSerialPort.IsOpen)
					{
						// The pending byte count is traced only at Info level and only when it is
						// non-zero.
						if (mSerialPort.BytesToRead !=0 && traceSwitch.TraceInfo)
							Trace.WriteLine(this + "ClearBuffers(): Discarding " + mSerialPort.BytesToRead + " Bytes.");

						mSerialPort.DiscardInBuffer();
					}
				}
				catch(Exception e)
				{
					if (traceSwitch.TraceError)
						Trace.WriteLine(e.Message + e.StackTrace);
				}																
			}
		}
		
		#region Writing and reading
		/// <summary>
		/// Frames the message as STX (0x02) + message + ETX (0x03). A failed write is only traced
		/// and raises no transmitted event.
		/// </summary>
		override public void Write(string message)
		{
			string messageBlock;

			lock (LockObject)
			{
				if (mSerialPort.IsOpen)
				{
					messageBlock = String.Empty;
					messageBlock += STX;
					messageBlock += message;
					messageBlock += ETX;
					try
					{
						// ClearBuffers takes the same lock again, which Monitor allows on the same
						// thread; discarding first drops stale input so the next read answers this
						// message.
						ClearBuffers();

						mSerialPort.Write(messageBlock);
					}
					catch (Exception e)
					{
						// This trace ignores the switch level, and the return skips the
						// transmitted event.
						Trace.WriteLine(this.Interface + ": Writing " + messageBlock + ": " + e.Message);
						return;
					}

					if (traceSwitch.TraceVerbose)
						Trace.WriteLine(LockObject + "-" + this.Interface + ": Writing " + messageBlock);
				}

				if (mSerialPort.IsOpen)
				{
					FireDataTransmittedEvent();
				}
			}
		}

		/// <summary>
		/// Returns 0 at once when nothing is buffered, otherwise at most bufferSize bytes: with 10
		/// pending and bufferSize 4 it reads 4 and leaves 6; buffer must hold at least bufferSize
		/// bytes.
		/// </summary>
		override public int Read(byte[] buffer, int bufferSize)
		{
			lock (LockObject)
			{
				int requestedBuffer = bufferSize;
				int bytesToRead;
				int bytesRead = 0;
				
				try
				{
					bytesToRead = mSerialPort.BytesToRead;
					if (bytesToRead > 0)
					{
						if (bytesToRead < requestedBuffer)
							requestedBuffer = bytesToRead;
						
						bytesRead = mSerialPort.Read(buffer, 0, requestedBuffer);
					}
				}
				catch (TimeoutException e)
				{
					throw e;
				}
				catch (Exception e)
				{
					if (traceSwitch.TraceError)
						Trace.WriteLine("SerialProcessDataPort - Read: " + e.Message);
					throw e;
				}
				return bytesRead;
			}
		}
		#endregion

		#region Public Properties
		
		public SerialPort SerialPort
		{
			get{ return mSerialPort; }
		}

		public string PortName
		{
			get{ return mSerialPort.PortName; }
			set
			{
				bool isOpen = IsOpen;
				if (isOpen)
					Close();

				mSerialPort.PortName = value;

				if (isOpen)
					Open();
			}
		}

		/// <summary>
		/// When the port was open, the two 200 ms pauses around the reopen make the setter take at
		/// least 400 ms.
		/// </summary>
		public int Baudrate
		{
			get{ return mSerialPort.BaudRate; }
			set
			{
				bool isOpen = IsOpen;
				if (isOpen)
					Close();

				mSerialPort.BaudRate = value;

				if (isOpen)
				{
					Thread.Sleep(200);
					Open();
					Thread.Sleep(200);
				}
			}
		}
		#endregion

		#region Overrides of ProcessDataPortBase
		/// <summary>
		/// The lock is the SerialPort instance that the public SerialPort property also exposes, so
		/// any outside code that locks on it joins the same lock.
		/// </summary>
		protected override object LockObject
		{
			get { return mSerialPort; }
		}
		#endregion
		
		#region Overrides of PortBase

		public override PortType PortType
		{
			get{ return PortType.Serial; }
		}

		public override string Name
		{
			get{ return SerialProcessDataPort.Caption; }
		}

		public override bool IsOpen
		{
			get { return mSerialPort != null && mSerialPort.IsOpen; }
		}
		#endregion

		/// <summary>
		/// This is a single static switch named "Serial" for all instances, so one trace level
		/// applies to all of them.
		/// </summary>
		static TraceSwitch traceSwitch = new TraceSwitch("Serial", "Tracing Serial process data communiction");		
	}
}
