// Stand-in for Microsoft.Office.Interop.Excel (the COM host of Microsoft Excel, which can't run
// here). Only the members the program calls; the .xls files are really read and written by NPOI.
using System;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlPlatform
    {
        xlWindows = 2,
    }

    public class Application
    {
        public Workbooks Workbooks = new Workbooks();

        public void Quit()
        {
        }
    }

    public class Workbooks
    {
        /// <summary>
        /// Reads the workbook; the other arguments don't count.
        /// </summary>
        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password, object WriteResPassword,
            object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable, object Notify, object Converter,
            object AddToMru, object Local, object CorruptLoad)
        {
            using (FileStream fs = new FileStream(Filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                return new Workbook(WorkbookFactory.Create(fs));
            }
        }

        /// <summary>
        /// A new .xls workbook with one sheet, "Sheet1".
        /// </summary>
        public Workbook Add()
        {
            HSSFWorkbook wb = new HSSFWorkbook();
            wb.CreateSheet("Sheet1");
            return new Workbook(wb);
        }
    }

    public class Workbook
    {
        private IWorkbook Book;

        internal Workbook(IWorkbook book)
        {
            Book = book;
            Worksheets = new Sheets(book);
        }

        public Sheets Worksheets { get; private set; }

        public void SaveAs(string Filename)
        {
            using (FileStream fs = new FileStream(Filename, FileMode.Create, FileAccess.Write))
            {
                Book.Write(fs);
            }
        }

        /// <summary>
        /// Closes the workbook without saving it (every caller passes SaveChanges false).
        /// </summary>
        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
            Book.Close();
        }
    }

    public class Sheets
    {
        private IWorkbook Book;

        internal Sheets(IWorkbook book)
        {
            Book = book;
        }

        /// <summary>
        /// A sheet by its 1-based position or by its name.
        /// </summary>
        public object this[object Index]
        {
            get
            {
                ISheet sheet = (Index is string) ? Book.GetSheet((string)Index) : Book.GetSheetAt(Convert.ToInt32(Index) - 1);
                if (sheet == null) throw new ArgumentException("No sheet " + Index);
                return new Worksheet(sheet);
            }
        }
    }

    public class Worksheet
    {
        private ISheet Sheet;

        internal Worksheet(ISheet sheet)
        {
            Sheet = sheet;
        }

        public string Name
        {
            get { return Sheet.SheetName; }
            set { Sheet.Workbook.SetSheetName(Sheet.Workbook.GetSheetIndex(Sheet), value); }
        }

        /// <summary>
        /// All the cells of the sheet, from A1; Rows.Count and Columns.Count give its used extent.
        /// </summary>
        public Range Cells
        {
            get { return new Range(Sheet, 0, 0); }
        }

        public Range UsedRange
        {
            get { return Cells; }
        }
    }

    /// <summary>
    /// A block of cells from (Row0, Col0) to the end of the used part of the sheet.
    /// </summary>
    public class Range
    {
        private ISheet Sheet;
        private int Row0, Col0;

        internal Range(ISheet sheet, int row0, int col0)
        {
            Sheet = sheet;
            Row0 = row0;
            Col0 = col0;
        }

        /// <summary>
        /// The cell at 1-based (RowIndex, ColumnIndex) inside this range.
        /// </summary>
        public object this[object RowIndex, object ColumnIndex]
        {
            get { return new Range(Sheet, Row0 + Convert.ToInt32(RowIndex) - 1, Col0 + Convert.ToInt32(ColumnIndex) - 1); }
        }

        public Range Cells
        {
            get { return this; }
        }

        public Counter Rows
        {
            get { return new Counter(Math.Max(0, Sheet.LastRowNum + 1 - Row0)); }
        }

        public Counter Columns
        {
            get
            {
                int n = 0;
                for (int r = Row0; r <= Sheet.LastRowNum; r++)
                {
                    IRow row = Sheet.GetRow(r);
                    if (row != null) n = Math.Max(n, row.LastCellNum - Col0);
                }
                return new Counter(n);
            }
        }

        /// <summary>
        /// The value as the sheet shows it ("" for an empty cell).
        /// </summary>
        public object Text
        {
            get
            {
                ICell cell = GetCell(false);
                return (cell == null) ? "" : new DataFormatter().FormatCellValue(cell);
            }
        }

        /// <summary>
        /// Sets the cell to a number, a text, or empty (null).
        /// </summary>
        public object Value2
        {
            set
            {
                ICell cell = GetCell(true);
                if (value == null) cell.SetBlank();
                else if (value is string) cell.SetCellValue((string)value);
                else if (value is bool) cell.SetCellValue((bool)value);
                else cell.SetCellValue(Convert.ToDouble(value));
            }
        }

        private ICell GetCell(bool create)
        {
            IRow row = Sheet.GetRow(Row0);
            if (row == null && create) row = Sheet.CreateRow(Row0);
            if (row == null) return null;
            ICell cell = row.GetCell(Col0);
            if (cell == null && create) cell = row.CreateCell(Col0);
            return cell;
        }

        public class Counter
        {
            internal Counter(int count)
            {
                Count = count;
            }

            public int Count { get; private set; }
        }
    }
}
