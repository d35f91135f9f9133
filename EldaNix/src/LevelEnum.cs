using System;
using System.Collections.Generic;

namespace EldaNix
{
    public class LevelEnum
    {
        /// <summary>
        /// ReadLevel and WriteLevel are parallel lists. Entry i pairs read level ReadLevel[i] with
        /// write level WriteLevel[i], and write level 4 means read-only. The pairs have write &gt;=
        /// read, so 14 combinations exist. For example, index 6 is read 1, write 2.
        /// </summary>
        private static List<byte> ReadLevel = new List<byte>() { 0, 0, 0, 0, 0, 1, 1, 1, 1, 2, 2, 2, 3, 3 };
        private static List<byte> WriteLevel = new List<byte>() { 0, 1, 2, 3, 4, 1, 2, 3, 4, 2, 3, 4, 3, 4 };
        private static List<byte> RWLevel = new List<byte>() { 0, 1, 2, 3 };
        /// <summary>
        /// Items is shared by all callers and holds the entries of the last column filled.
        /// GetItemIndex searches it, so its result depends on which column
        /// was filled most recently.
        /// </summary>
        private static List<string> Items = new List<string>();

        /// <summary>
        /// Popola la combobox con gli item di modalità+livello per il network riferità all'applicazione associata.
        /// Gli item vengono salvati per il metodo "GetItemIndex"
        /// column       : colonna contenente la combobox.
        /// applicationType : Tipo di applicazione.
        /// </summary>
        public static void SetComboBoxColumn(System.Windows.Forms.DataGridViewComboBoxColumn column, byte applicationType)
        {
            column.Items.Clear();
            Items.Clear();

            // Network applications get the 14 read/write pairs, and any other type gets the four
            // plain levels 0 to 3.
            if (applicationType == 3)  //network
            {
                for (byte i = 0; i < ReadLevel.Count; i++)
                {
                    string level;
                    if (WriteLevel[i] == 4) // Read Permission (level X)
                    {
                        // A read-only entry shows as "r - X". For example, index 4 shows "0 - X".
                        level = ReadLevel[i].ToString() + " - X";
                    }
                    else // Read & Write Permission
                    {
                        level = ReadLevel[i].ToString() + " - " + WriteLevel[i].ToString();
                    }
                    Items.Add(level);
                    column.Items.Add(level);
                }
            }
            else
            {
                for (byte i = 0; i < RWLevel.Count; i++)
                {
                    string level = RWLevel[i].ToString();
                    Items.Add(level);
                    column.Items.Add(level);
                }
            }
        }

        /// <summary>
        /// Popola la combobox con gli item di modalità di R/W
        /// </summary>
        public static void SetComboBoxRWModeColumn(System.Windows.Forms.DataGridViewComboBoxColumn column, byte applicationType)
        {
            column.Items.Clear();
            // Network columns stay empty; the read/write mode is already part of their level item.
            if (applicationType != 3) //network
            {
                column.Items.Add("R/W");
                column.Items.Add("Read");
            }
        }

        /// <summary>
        /// Restituisce l'indice dell'item "level"
        /// level : item contenente il lvel ( es: "1 - 2" )
        /// </summary>
        public static byte GetItemIndex(string level)
        {
            for (byte i = 0; i < Items.Count; i++)
            {
                if (Items[i] == level)
                {
                    return i;
                }
            }
            // An unknown text returns 0, which cannot be told apart from a match on the first
            // item.
            return 0;                
        }

        /// <summary>
        /// Restituisce la modalità di (R/W) dell'item "level"
        /// level : item contenente il valore
        /// </summary>
        public static byte GetItemRW(string level)
        {
            byte index = GetItemIndex(level);
            return GetItemRW(index);
        }

        public static byte GetItemRW(byte index)
        {            
            // Returns 1 for read-only and 0 for read/write. The index must be below 14, or the
            // lookup throws. An index from GetItemIndex after a non-network fill is at most 3, so
            // it always maps to 0.
            if (WriteLevel[index] == 4) // Read Permission (level X)
            {
                return 1;
            }
            else
            {
                return (byte)0;
            }            
        }

        /// <summary>
        /// Converte il vecchio system Series(0/1/2/3), in quello NEW basato su (00/01/10/11)
        /// </summary>
        public static byte ConvertOldLevelToNew(byte level, byte rw)
        {
            byte write;
            // Read/write gives equal read and write levels, and read-only pairs the level with X
            // (4). For example, level 2 read-only is read 2, write 4, which is index 11.
            if (rw == 0) write = level;
            else write = 4;

            // The loop covers all 14 pairs, whichever column was filled last. With no match the
            // result is 0.
            for (byte i = 0; i < ReadLevel.Count; i++)
            {
                if (ReadLevel[i] == level && WriteLevel[i] == write)
                {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// Converte il valore del system level da (00/01/10/11) al vecchio basato su ReadLevel
        /// index : indice rappresentate il system.
        /// </summary>
        public static byte ConvertNewLevelToOld(byte index)
        {
            // The index must be below 14, or the lookup throws.
            return ReadLevel[index];
        }

        public static string ConvertLevelToBitString(byte index)
        {
            string sb = "";

            byte desiredRead = ReadLevel[index];
            byte desiredWrite = WriteLevel[index];

            // Write level 4 (X) is capped at 3 so it fits in two bits.
            if (desiredWrite > 3)
                desiredWrite = 3;

            // The result is two read bits followed by two write bits. For example, index 7 (read
            // 1, write 3) gives "0111", and index 4 (read 0, X) gives "0011".
            sb = Convert.ToString(desiredRead, 2).PadLeft(2, '0');
            sb += Convert.ToString(desiredWrite, 2).PadLeft(2, '0');
            
            return sb;
        }
    }
}
