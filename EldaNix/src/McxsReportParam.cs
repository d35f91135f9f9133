/*
 * Holds one report parameter's descriptive values as strings, fixed by the constructor and exposed
 * through read-only properties.
 */
namespace EldaNix
{
    public class McxsReportParam
    {
        /// <summary>
        /// Only the constructor assigns these fields, and nothing validates or parses them, so min
        /// and max stay text even when numeric.
        /// </summary>
        private string m_Label = null;
        private string m_Description = null;
        private string m_Min = null;
        private string m_Max = null;
        private string m_DefaultValue = null;
        private string m_Unit = null;
        private string m_RW = null;
        private string m_Address = null;

        /// <summary>
        /// The value argument becomes DefaultValue; each argument is stored as passed, so a null
        /// one makes its property return null.
        /// </summary>
        public McxsReportParam( string label, string desc, string min, string max, string value, string unit, string rw, string address )
        {
            this.m_Label = label;
            this.m_Description = desc;
            this.m_Min = min;
            this.m_Max = max;
            this.m_DefaultValue = value;
            this.m_Unit = unit;
            this.m_RW = rw;
            this.m_Address = address;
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
            get { return m_Max; }
        }

        public string DefaultValue
        {
            get { return m_DefaultValue; }
        }

        public string Unit
        {
            get { return m_Unit; }
        }

        /// <summary>
        /// Returns the rw argument unchanged, with no interpretation.
        /// </summary>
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
