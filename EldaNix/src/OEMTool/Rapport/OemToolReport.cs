/*
 * Holds one parameter's descriptive row as eight strings: label, description, minimum, maximum,
 * default value, unit, RW and address. The constructor stores its arguments and the type exposes
 * them only through get-only properties, so a row cannot be changed once it is built.
 */
using System.Windows.Forms;

namespace EldaNix.OEMTool.Rapport
{
    internal class OEMToolReport
    {
        private string m_Label;
        private string m_Description;
        private string m_Min;
        private string m_Max;
        private string m_DefaultValue;
        private string m_Unit;
        private string m_RW;
        private string m_Address;

        /// <summary>
        /// Arguments map in order onto the fields: the parameter named value becomes DefaultValue
        /// and desc becomes Description. Nulls are stored as given.
        /// </summary>
        public OEMToolReport( string label, string desc, string min, string max, string value, string unit, string rw, string address)
        {
            m_Label = label;
            m_Description = desc;
            m_Min = min;
            m_Max = max;
            m_DefaultValue = value;
            m_Unit = unit;
            m_RW = rw;
            m_Address = address;
        }

        public string Label
        {
            get { return m_Label; }
        }

        public string Description
        {
            get { return m_Description; }
        }

        public string MinValue
        {
            get { return m_Min; }
        }

        public string MaxValue
        {
            get { return m_Max ; }
        }

        public string DefaultValue
        {
            get { return m_DefaultValue; }
        }

        public string Unit
        {
            get { return m_Unit; }
        }

        public string RW
        {
            get { return m_RW; }
        }

        public string Address
        {
            get { return m_Address; }
        }
    }
}
