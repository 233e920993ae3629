using System.Collections.Generic;
using System.Text;

namespace BriviNex
{
    /// <summary>
    /// Growable list of bytes received from a port, searched for frame headers and footers.
    /// </summary>
    public class ByteCollection
    {
        private readonly List<byte> mBytes = new List<byte>();

        public int Count
        {
            get { return mBytes.Count; }
        }

        public byte this[int index]
        {
            get { return mBytes[index]; }
        }

        public void Add(byte value)
        {
            mBytes.Add(value);
        }

        public void AddRange(byte[] values)
        {
            mBytes.AddRange(values);
        }

        /// <summary>
        /// Appends the first count bytes of buffer.
        /// </summary>
        public void Append(byte[] buffer, int count)
        {
            for (int i = 0; i < count; i++)
            {
                mBytes.Add(buffer[i]);
            }
        }

        public void Clear()
        {
            mBytes.Clear();
        }

        public int IndexOf(byte[] pattern)
        {
            return IndexOf(0, pattern);
        }

        /// <summary>
        /// Position of the first occurrence of pattern at or after start, or -1.
        /// </summary>
        public int IndexOf(int start, byte[] pattern)
        {
            for (int i = start; i <= mBytes.Count - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && mBytes[i + j] == pattern[j])
                {
                    j++;
                }
                if (j == pattern.Length)
                {
                    return i;
                }
            }
            return -1;
        }

        public ByteCollection GetRange(int index, int count)
        {
            ByteCollection range = new ByteCollection();
            range.mBytes.AddRange(mBytes.GetRange(index, count));
            return range;
        }

        public void RemoveRange(int index, int count)
        {
            mBytes.RemoveRange(index, count);
        }

        public void RemoveAt(int index)
        {
            mBytes.RemoveAt(index);
        }

        /// <summary>
        /// The bytes as ASCII text.
        /// </summary>
        public string Convert()
        {
            return Encoding.ASCII.GetString(mBytes.ToArray());
        }
    }
}
