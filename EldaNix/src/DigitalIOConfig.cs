/*
 * Holds one digital pin's index, polarity and variable name; the override and value fields are
 * never written to XML.
 */
using System;
using System.Xml.Serialization;

namespace EldaNix
{
    public class DigitalIOConfig
    {
        public int Index;
        public byte Polarity;
        public string VariableName;
        [XmlIgnore]
        public byte OverrideEnable;
        [XmlIgnore]
        public byte OverrideValue;
        [XmlIgnore]
        public byte Value;
    }
}
