namespace EldaNix
{
    /// <summary>
    /// Instance of this class contains data about step table cell
    /// </summary>
    public class CellData
    {
        /// <summary> Cell value in string </summary>
        public string _value { get; set; }
        /// <summary> Column index of cell </summary>
        public int _columnIndex { get; set; }
        /// <summary> Row index of cell </summary>
        public int _rowIndex { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public CellData()
        {
            // -1 indexes mark a cell that holds no data yet.
            _value = "";
            _columnIndex = -1;
            _rowIndex = -1;
        }

        /// <summary>
        /// Sets CellData instance with cell data
        /// </summary>
        public void CellData_set(string value, int columnIndex, int rowIndex)
        {
            _value = value;
            _columnIndex = columnIndex;
            _rowIndex = rowIndex;
        }

        /// <summary>
        /// Checks if the datas are the same
        /// </summary>
        /// <returns> True if they are, false if not </returns>
        public bool CellData_isDataTheSame(string value, int columnIndex, int rowIndex)
        {
            // A blank or whitespace value never matches, even when the stored value and position
            // are the same.
            if (string.IsNullOrWhiteSpace(value)) return false;
            if (_value == value && _columnIndex == columnIndex && _rowIndex == rowIndex) return true; else return false;
        }
    }
}
