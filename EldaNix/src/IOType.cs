/*
 * Describes one I/O type by ID, code and define name, with an optional basic type ID that
 * BiosTypeID prefers when it is set.
 */
using System;
using System.Xml.Serialization;

namespace EldaNix
{
    public class IOType
    {
        public int TypeID;
        public string TypeCode;
        public string DefineName;
        public int BasicTypeID = -1;

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create instances on load.
        /// </summary>
        public IOType() { }
        public IOType(int iID, string cDescr, string cDefine)
        {
            TypeID = iID;
            TypeCode = cDescr;
            DefineName = cDefine;
        }

        /// <summary>
        /// returns the basic AI/AO ID in binary: used for simulation
        /// </summary>
        public int BiosTypeID
        {
            // Returns BasicTypeID unless it is still -1, the default; then it returns TypeID. For
            // example, TypeID 7 with no basic type gives 7.
            get 
            {
                if (this.BasicTypeID == -1)
                    return TypeID;
                else
                    return this.BasicTypeID;
            }
        }
    }
}
