/*
 * Holds one analog input's type, range, decimals and filter settings; XmlSerializer skips the
 * calibration and live value fields.
 */
using System;
using System.Xml.Serialization;

namespace EldaNix
{
    public class AnalogInputConfig
    {
        public int Index;
        public string TypeCode;
        public string VariableName;
        public string MinValue;
        public string MaxValue;
        public int DecimalNumber;
        public float RangeMinPerc;
        public float RangeMaxPerc;
        public bool Overrange;
        public int Filter;
        /// <summary>
        /// Marked XmlIgnore, so this and Value are null after loading a file.
        /// </summary>
        [XmlIgnore]
        public string CalibrationValue;
        [XmlIgnore]
        public string Value;
    }
}
