/*
 * Reads, sets and clears single bits of 32-bit words addressed by a 1-based pin number, which
 * findBitPosition maps to a bit index; getNormalBitValue instead takes a plain bit index.
 */
using System;

namespace EldaNix.OEMTool.Utilities
{
    class UtilityBit
    {

        static private uint findBitPosition(UInt32 iPinNo)
        {
            uint ibitPosition = 0;

            // Pin 0 or a pin above 32 falls through to bit 0, the same bit as pin 25.
            if ((iPinNo <= 32) && (iPinNo != 0))
            {
                // XOR with 24 reverses the byte order while keeping the bit's place within its
                // byte: pin 1 maps to bit 24, pin 9 to bit 16, pin 25 to bit 0.
                ibitPosition = (iPinNo - 1) ^ 24;
            }

            return ibitPosition;
        }

        static public byte getBitValue(long value, UInt32 iPinNo)
        {
            uint bitPosition = (uint)(1 << (int)findBitPosition(iPinNo));

            long result = value & bitPosition;

            if (result != 0)
            {
                return 1;
            }

            return 0;
        }

        static public void setBitValue(ref UInt32 value, UInt32 iPinNo)
        {
            uint bitPosition = (uint)1 << (int)findBitPosition(iPinNo);

            value = value | bitPosition;

        }

        static public void clearBitValue(ref UInt32 value, UInt32 iPinNo)
        {
            UInt32 bitPosition = (uint)1 << (int)findBitPosition(iPinNo);

            value = value & ~bitPosition;
        }

        static public void setBitValue(ref UInt32 value, UInt32 iPinNo, byte bitValue)
        {
            // Any nonzero bitValue sets the bit; only 0 clears it.
            if (bitValue > 0)
            {
                setBitValue(ref value, iPinNo);
            }
            else
            {
                clearBitValue(ref value, iPinNo);
            }

        }

        static public int getNormalBitValue(int bitPos, int value)
        {
            value = (value >> bitPos) & 1;

            return value;
        }
    }
}
