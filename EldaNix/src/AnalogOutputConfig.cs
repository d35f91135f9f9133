/*
 * Holds one analog output's index, type and variable name; the override and value fields are never
 * written to XML.
 */
using System;
using System.Xml.Serialization;

namespace EldaNix
{
    public class AnalogOutputConfig
    {
        public int Index;
        public string TypeCode;
        public string VariableName;
        [XmlIgnore]
        public byte OverrideEnable;
        [XmlIgnore]
        public int OverrideValue;
        [XmlIgnore]
        public double Value;
    }
}
