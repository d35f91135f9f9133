/*
 * Holds one measurement unit's index, name and description.
 */
using System;
using System.Xml.Serialization;

namespace EldaNix
{
    public class MeasurementUnit
    {
        public int Index;
        public string Name;
        public string Descr;

        public MeasurementUnit() { }
        /// <summary>
        /// Watch the argument order: the description comes before the name.
        /// </summary>
        public MeasurementUnit(int iIndex, string cDescr, string cName)
        {
            Index = iIndex;
            Name = cName;
            Descr = cDescr;
        }
    }
}
