namespace EldaNix
{
    /// <summary>
    /// One alarm row of the printed report. The 17 columns are pre-formatted text, in the order
    /// AlarmManagerReport fills them.
    /// </summary>
    public class McxsReportAlarm
    {
        private string[] m_Columns;

        /// <summary>
        /// The array is kept as passed. It needs at least 17 entries, or the getters past its end
        /// throw.
        /// </summary>
        public McxsReportAlarm(string[] columns)
        {
            this.m_Columns = columns;
        }

        /// <summary>
        /// Indexes 0 to 16 must follow the order in which the columns are filled.
        /// </summary>
        public string Label { get { return m_Columns[0]; } }
        public string Description { get { return m_Columns[1]; } }
        public string AlarmEnabled { get { return m_Columns[2]; } }
        public string ResetType { get { return m_Columns[3]; } }
        public string SemiAutoPeriod { get { return m_Columns[4]; } }
        public string StartupDelay { get { return m_Columns[5]; } }
        public string SteadyDelay { get { return m_Columns[6]; } }
        public string ActiveWithUnitOff { get { return m_Columns[7]; } }
        public string AlarmRele { get { return m_Columns[8]; } }
        public string WarningRele { get { return m_Columns[9]; } }
        public string Buzzer { get { return m_Columns[10]; } }
        public string CircuitOrSystem { get { return m_Columns[11]; } }
        public string Compressors { get { return m_Columns[12]; } }
        public string FanOrPumpEvap { get { return m_Columns[13]; } }
        public string FanOrPumpCond { get { return m_Columns[14]; } }
        public string Heaters { get { return m_Columns[15]; } }
        public string Address { get { return m_Columns[16]; } }
    }
}
