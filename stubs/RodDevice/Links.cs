// RodDevice: a stand-in for the laser scanner, for running and testing the configuration program
// without a device; not the device's firmware.
// This file: the lines the stand-in talks on. A TCP connection (channel Y2) or a serial line (Y3,
// Y4: the device side of a pseudo-terminal pair, opened as a plain file). Requests arrive as
// STX text ETX, several may come in one write; each is handed to the device. Everything sent goes
// through a queue and a writer thread, so a peer that does not read never stalls the device; scans
// are dropped while too many of them wait.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace RodDevice
{
    abstract class Link
    {
        public const byte STX = 0x02, ETX = 0x03;
        const int MaxWaitingScans = 8;

        // what waits to be written; the flag marks scans
        readonly BlockingCollection<Tuple<byte[], bool>> queue = new BlockingCollection<Tuple<byte[], bool>>();
        int waitingScans;
        volatile bool closed;
        Device device;

        protected Link(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>Starts reading requests (for the device) and writing what is queued.</summary>
        public void Start(Device owner)
        {
            device = owner;
            new Thread(ReadLoop) { IsBackground = true, Name = Name + " reader" }.Start();
            new Thread(WriteLoop) { IsBackground = true, Name = Name + " writer" }.Start();
        }

        /// <summary>Sends one reply or message, framed STX text ETX.</summary>
        public void Send(string text)
        {
            byte[] bytes = new byte[text.Length + 2];
            bytes[0] = STX;
            Encoding.ASCII.GetBytes(text, 0, text.Length, bytes, 1);
            bytes[bytes.Length - 1] = ETX;
            Enqueue(bytes, false);
        }

        /// <summary>Sends a finished scan frame, unless too many are still waiting.</summary>
        public void SendScan(byte[] frame)
        {
            if (Volatile.Read(ref waitingScans) >= MaxWaitingScans) return;
            Interlocked.Increment(ref waitingScans);
            Enqueue(frame, true);
        }

        void Enqueue(byte[] bytes, bool isScan)
        {
            if (closed) return;
            try { queue.Add(Tuple.Create(bytes, isScan)); }
            catch (InvalidOperationException) { }  // closed meanwhile
        }

        /// <summary>Drops the line (TCP: the connection is closed).</summary>
        public void Close()
        {
            if (closed) return;
            closed = true;
            queue.CompleteAdding();
            try { CloseStreams(); } catch (Exception) { }
        }

        void ReadLoop()
        {
            var buffer = new byte[4096];
            var request = new StringBuilder();
            bool inFrame = false;
            try
            {
                while (!closed)
                {
                    int n = Read(buffer);
                    if (n <= 0) break;
                    for (int i = 0; i < n && !closed; i++)
                    {
                        byte b = buffer[i];
                        if (b == STX) { request.Clear(); inFrame = true; }
                        else if (b == ETX && inFrame) { inFrame = false; device.Handle(this, request.ToString()); }
                        else if (inFrame) request.Append((char)b);
                    }
                }
            }
            catch (Exception e)
            {
                if (!closed) Program.Log(Name + ": read failed: " + e.Message);
            }
            if (!closed) device.LinkLost(this);
        }

        void WriteLoop()
        {
            try
            {
                foreach (var item in queue.GetConsumingEnumerable())
                {
                    Write(item.Item1);
                    if (item.Item2) Interlocked.Decrement(ref waitingScans);
                }
            }
            catch (Exception e)
            {
                if (!closed) Program.Log(Name + ": write failed: " + e.Message);
            }
        }

        protected abstract int Read(byte[] buffer);
        protected abstract void Write(byte[] bytes);
        protected abstract void CloseStreams();
    }

    /// <summary>A TCP connection of channel Y2.</summary>
    sealed class TcpLink : Link
    {
        readonly TcpClient client;
        readonly NetworkStream stream;

        public TcpLink(TcpClient client) : base("Y2 " + client.Client.RemoteEndPoint)
        {
            this.client = client;
            client.NoDelay = true;
            stream = client.GetStream();
        }

        protected override int Read(byte[] buffer) { return stream.Read(buffer, 0, buffer.Length); }
        protected override void Write(byte[] bytes) { stream.Write(bytes, 0, bytes.Length); }
        protected override void CloseStreams()
        {
            client.LingerState = new LingerOption(true, 0);   // drop it as a restarting device would: RST
            client.Close();
        }
    }

    /// <summary>A serial line, served through a terminal device opened as a file (no SerialPort:
    /// the line speed of a pseudo-terminal means nothing).</summary>
    sealed class SerialLink : Link
    {
        readonly FileStream input, output;

        public SerialLink(string name, string path) : base(name)
        {
            // Separate unbuffered streams for reading and writing, so a blocked read never holds up a write.
            input = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
            output = new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
        }

        protected override int Read(byte[] buffer) { return input.Read(buffer, 0, buffer.Length); }

        protected override void Write(byte[] bytes)
        {
            output.Write(bytes, 0, bytes.Length);
            output.Flush();
        }

        protected override void CloseStreams()
        {
            input.Dispose();
            output.Dispose();
        }
    }
}
