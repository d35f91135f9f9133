/*
 * Converts version numbers between dotted strings and packed integers that hold the major part in
 * the high byte and the minor part in the low byte. convertVersionString chains parsing and
 * formatting to normalise a string, and a separate helper parses a decimal string into an int.
 */
using System;
using System.Linq;

namespace EldaNix.OEMTool.Utilities
{
    class UtilityConverter
    {
        public static string convertVersion2String(int vers)
        {
            int intpart, floatpart;
            // Values up to 255 are split decimally, so 105 gives "1.05"; larger ones are unpacked
            // by byte, so 0x0203 gives "2.03".
            if (vers <= 255)
            {
                intpart = vers / 100;
                floatpart = vers % 100;
            }
            else
            {
                intpart = (vers >> 8) & 0xFF;
                floatpart = vers & 0xFF;
            }

            // The minor part is zero-padded to two digits, so 5 prints as "05".
            return string.Format("{0}.{1}", intpart, floatpart.ToString("00"));
        }
        public static int convertVersion2Integer(string vers)
        {
            try
            {
                string[] strs = vers.Split('.');
                if (strs.Count() < 2)
                {
                    return -1;
                }
                int intpart = Convert.ToInt32(strs[0]);
                int floatpart = Convert.ToInt32(strs[1]);

                // For example, "1.5" packs to 0x105, which is 261.
                int iVersion = (intpart << 8) | floatpart;



                return iVersion;
            }
            catch (Exception)
            {
                // Null input or non-numeric parts also end here, giving the same -1 as a missing
                // dot.
                return -1;
            }
        }

        public static string convertVersionString(string vers)
        {
            try
            {
                int iVersion = convertVersion2Integer(vers);
                if (iVersion < 0)
                {
                    // A negative value marks a failed parse.
                    return null;
                }
                return convertVersion2String(iVersion);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static int convertDouble2Integer32(string DoubleValue)
        {
            try
            {
                // Read as a double and cut to an integer; values past int keep their 32 bits.
                return (int)(long)Convert.ToDouble(DoubleValue);
            }
            catch (Exception)
            {
                // Unparseable text yields 0.
                return 0;
            }
        }
    }
}
