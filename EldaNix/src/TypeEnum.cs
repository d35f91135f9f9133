using System;
using System.Collections.Generic;

namespace EldaNix
{
    /// <summary>
    /// The variable types of a parameter (Parameter.VarType): U1, U8, S8, U16, S16, U32, S32, F32.
    /// </summary>
    public class TypeEnum
    {
        private static List<string> Types = new List<string>() { "U1", "U8", "S8", "U16", "S16", "U32", "S32", "F32" };

        /// <summary>
        /// Popola la combobox con i tipi di variabile
        /// </summary>
        public static void SetComboBoxColumn(System.Windows.Forms.DataGridViewComboBoxColumn column)
        {
            column.Items.Clear();
            foreach (string t in Types)
                column.Items.Add(t);
        }

        /// <summary>
        /// Bytes taken by the type: 1 for U1, U8, S8, 4 for the 32-bit types and 2 for the rest,
        /// so an empty or unknown type counts as 16 bits.
        /// </summary>
        public static int GetTypeByteSize(string varType)
        {
            switch (varType)
            {
                case "U1":
                case "U8":
                case "S8":
                    return 1;
                case "U32":
                case "S32":
                case "F32":
                    return 4;
                default:
                    return 2;
            }
        }

        /// <summary>
        /// The C define of the type, for example "S16" gives TYPE_S16. An empty or unknown type
        /// gives TYPE_S16.
        /// </summary>
        public static string GetDefine(string varType)
        {
            if (varType == null || !Types.Contains(varType))
                return "TYPE_S16";
            return "TYPE_" + varType;
        }
    }
}
