/*
 * Packs big-endian bytes, first argument most significant, into one signed 16-bit or 32-bit value
 * by shifting each byte into place and OR-ing them.
 */
namespace BriviNex
{
    public static class ByteConverter
    {
        static public short ToSingleValue(byte highByte, byte lowByte)
        {
            short high = highByte;
            short low = lowByte;
            // 0x12 and 0x34 give 0x1200 | 0x34 = 0x1234.
            high *= 256;
            return (short)(high | low);
        }

        static public int ToSingleValue(byte highHigh, byte highLow, byte lowHigh, byte lowLow)
        {
            int highHighInt = highHigh;
            int highLowInt = highLow;
            int lowHighInt = lowHigh;
            highHighInt = (highHighInt << 24);
            highLowInt = (highLowInt << 16);
            lowHighInt = (lowHighInt << 8);
            return (highHighInt | highLowInt | lowHighInt | lowLow);
        }
    }
}
