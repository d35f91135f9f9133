/*
 * Each conversion builds on BitConverter, which follows the machine's byte order, and passes the
 * bytes through Swap, which reverses them only on a little-endian machine, so the big-endian
 * layout holds on either kind. GetBytes swaps its fresh result; the To methods first copy their
 * slice through Part, so the caller's array is left as it was.
 */
using System;

namespace VelneLin
{
    /// <summary>
    /// BitConverter in big-endian (Modbus) order: high byte first, so the first register holds the
    /// high word.
    /// </summary>
    public static class BitConverterBE
    {
        public static byte[] GetBytes(short value) { return Swap(BitConverter.GetBytes(value)); }
        public static byte[] GetBytes(ushort value) { return Swap(BitConverter.GetBytes(value)); }
        public static byte[] GetBytes(int value) { return Swap(BitConverter.GetBytes(value)); }
        public static byte[] GetBytes(uint value) { return Swap(BitConverter.GetBytes(value)); }
        public static byte[] GetBytes(long value) { return Swap(BitConverter.GetBytes(value)); }
        public static byte[] GetBytes(float value) { return Swap(BitConverter.GetBytes(value)); }
        public static byte[] GetBytes(double value) { return Swap(BitConverter.GetBytes(value)); }

        public static short ToInt16(byte[] value, int startIndex) { return BitConverter.ToInt16(Part(value, startIndex, 2), 0); }
        public static ushort ToUInt16(byte[] value, int startIndex) { return BitConverter.ToUInt16(Part(value, startIndex, 2), 0); }
        public static int ToInt32(byte[] value, int startIndex) { return BitConverter.ToInt32(Part(value, startIndex, 4), 0); }
        public static uint ToUInt32(byte[] value, int startIndex) { return BitConverter.ToUInt32(Part(value, startIndex, 4), 0); }
        public static long ToInt64(byte[] value, int startIndex) { return BitConverter.ToInt64(Part(value, startIndex, 8), 0); }
        public static float ToSingle(byte[] value, int startIndex) { return BitConverter.ToSingle(Part(value, startIndex, 4), 0); }
        public static double ToDouble(byte[] value, int startIndex) { return BitConverter.ToDouble(Part(value, startIndex, 8), 0); }

        /// <summary>
        /// Copies len bytes from startIndex into a new array and reverses that copy; e.g. ToUInt16
        /// of {0x12,0x34} at 0 swaps to {0x34,0x12}, which a little-endian BitConverter reads as
        /// 0x1234. An array shorter than startIndex+len makes Array.Copy throw.
        /// </summary>
        private static byte[] Part(byte[] value, int startIndex, int len)
        {
            byte[] b = new byte[len];
            Array.Copy(value, startIndex, b, 0, len);
            return Swap(b);
        }

        /// <summary>
        /// Reverses in place and returns the same array, so callers pass an array they own; on a
        /// big-endian machine b comes back unchanged.
        /// </summary>
        private static byte[] Swap(byte[] b)
        {
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(b);
            }
            return b;
        }
    }
}
