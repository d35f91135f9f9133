/*
 * Turns project data into a table of strings, then previews, prints or saves it as a
 * semicolon-separated file. BuildReport picks a source by ReportType, takes its columns from the
 * public properties of the list's element type and converts each value to text. The resulting
 * Rows, with the column names at index 0, are shared by WriteFile, Print and Doc_PrintPage. All
 * work starts in OnLoad, so the public fields must be set before the form is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using EldaNix.OEMTool.Rapport;

namespace EldaNix
{
    public class ClassReport
    {
        /// <summary>
        /// Stored as a byte in frmReport.ReportType and cast back; the names do not always match
        /// what gets built, for example NetworkVariable yields the alarm list.
        /// </summary>
        public enum ReportType
        {
            PM_Config = 0,
            Datasheet = 1,
            Documentation = 2,
            NetworkVariable = 3,
            Alarm_History_Parameter = 4,
            LibDescription = 5,
            OEMTool = 6,
            ParametersEnum = 7,
        }
    }

    public enum ReportMode
    {
        Output_File = 0,
        Preview = 1,
    }

    /// <summary>
    /// Builds the rows of a project report by ReportType and, by ReportMode, shows them (with a
    /// Print button) or writes them to a .csv file. The header shows _OutStrTitle (or the title of
    /// the type) and _OutStrFileName (or the project file name). In background nothing is shown:
    /// the preview goes to the default printer, the file is written beside the project name.
    /// </summary>
    public class frmReport : Form
    {
        public byte ReportType;
        public byte ReportMode;
        public string McxsReportFileName;
        public EldaNixData mcxDataReport;
        public string _OutStrFileName;
        public string _OutStrTitle;

        private bool Background;
        private List<string[]> Rows;
        /// <summary>
        /// Index of the next data row to print; 0 means the title block has not been drawn yet.
        /// </summary>
        private int PrintRow;
        private DataGridView grid = new DataGridView();

        public frmReport() : this(false)
        {
        }

        public frmReport(bool background)
        {
            Background = background;
            Text = "Report";
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(900, 600);
            grid.Dock = DockStyle.Fill;
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            grid.RowHeadersVisible = false;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
            Button btnPrint = new Button();
            btnPrint.Text = "Print...";
            btnPrint.Dock = DockStyle.Bottom;
            btnPrint.Click += (sender, e) => Print(true);
            Controls.Add(grid);
            Controls.Add(btnPrint);
        }

        /// <summary>
        /// The report as text: the column names, then one array per row.
        /// </summary>
        public List<string[]> BuildReport()
        {
            // The columns come from the first generic type argument of the list's type, so every
            // branch that breaks out of the switch must yield a generic list.
            IList list;
            int first = 0;
            switch ((ClassReport.ReportType)ReportType)
            {
                case ClassReport.ReportType.NetworkVariable:
                    list = new AlarmManagerReport(mcxDataReport).GetAlarms();
                    break;
                case ClassReport.ReportType.LibDescription:
                    list = new AllVarManagerReport(mcxDataReport).GetAllVariables();
                    break;
                case ClassReport.ReportType.Documentation:
                    List<McxsReportAllVar> all = new AllVarManagerReport(mcxDataReport).GetAllVariables();
                    // FindIndex gives -1 when no row has that description, and Math.Max turns that
                    // into 0 so the whole list is used; with the marker at index 12, rows 12
                    // onward, the marker included, are emitted.
                    first = Math.Max(0, all.FindIndex(x => x.AV_Description == "I/O CONFIGURATION"));
                    list = all;
                    break;
                case ClassReport.ReportType.OEMTool:
                    list = new OEMToolReportManager(mcxDataReport, 1, ReportType).GetParameters();
                    break;
                case ClassReport.ReportType.ParametersEnum:
                    // This branch skips reflection and returns at once: a header row plus one row
                    // per text value, so three text values give four rows, labelled Enum 1 to Enum
                    // 3.
                    List<string[]> enums = new List<string[]>();
                    enums.Add(new string[] { "Enum", "TextValues" });
                    List<string> textValues = UsefulFunctions.GetTextValueListFromParameters(mcxDataReport);
                    for (int i = 0; i < textValues.Count; i++) enums.Add(new string[] { "Enum " + (i + 1), textValues[i] });
                    return enums;
                default:
                    list = new ParamManagerReport(mcxDataReport, 1, ReportType).GetParameters();
                    break;
            }

            List<PropertyInfo> cols = new List<PropertyInfo>();
            foreach (PropertyInfo pi in list.GetType().GetGenericArguments()[0].GetProperties())
            {
                // Only the PM_Config report leaves out the Address property.
                if (ReportType == (byte)ClassReport.ReportType.PM_Config && pi.Name == "Address") continue;
                cols.Add(pi);
            }
            List<string[]> res = new List<string[]>();
            // The AV_ prefix is dropped from column names, so AV_Description becomes Description.
            res.Add(cols.ConvertAll(pi => pi.Name.StartsWith("AV_") ? pi.Name.Substring(3) : pi.Name).ToArray());
            for (int i = first; i < list.Count; i++)
            {
                // Convert.ToString turns a null property value into an empty string, so no cell in
                // Rows is null.
                res.Add(cols.ConvertAll(pi => Convert.ToString(pi.GetValue(list[i], null))).ToArray());
            }
            return res;
        }

        private string Title
        {
            get
            {
                // An explicit title takes precedence over the one derived from the report type.
                if (!string.IsNullOrEmpty(_OutStrTitle)) return _OutStrTitle;
                switch ((ClassReport.ReportType)ReportType)
                {
                    case ClassReport.ReportType.Documentation: return "Input/Output Configuration";
                    case ClassReport.ReportType.NetworkVariable: return "Alarm List";
                    case ClassReport.ReportType.Alarm_History_Parameter: return "Status Variable List";
                    case ClassReport.ReportType.LibDescription: return "Variable List";
                    case ClassReport.ReportType.ParametersEnum: return "Enum List";
                    default: return "Parameter List";
                }
            }
        }

        private string HeaderText
        {
            get { return string.IsNullOrEmpty(_OutStrFileName) ? McxsReportFileName : _OutStrFileName; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Text = Title;
            Rows = BuildReport();
            if (ReportMode == (byte)EldaNix.ReportMode.Output_File)
            {
                // The project name without its folder or extension, an underscore, the title
                // without spaces and .csv: Plant.mcxs with the Alarm List title gives
                // Plant_AlarmList.csv. In background this bare name resolves against the current
                // directory.
                string file = Path.GetFileNameWithoutExtension(McxsReportFileName ?? "") + "_" + Title.Replace(" ", "") + ".csv";
                if (!Background)
                {
                    SaveFileDialog dlg = new SaveFileDialog();
                    dlg.Filter = "CSV files (*.csv)|*.csv";
                    dlg.FileName = file;
                    // Cancelling the save dialog leaves file null, so nothing is written.
                    file = (dlg.ShowDialog() == DialogResult.OK) ? dlg.FileName : null;
                }
                if (file != null) WriteFile(file);
                // Close is queued with BeginInvoke instead of being called inside OnLoad, so the
                // form closes after loading has finished.
                BeginInvoke(new MethodInvoker(Close));
            }
            else if (Background)
            {
                // With no print dialog, PrintDocument uses its default printer.
                Print(false);
                BeginInvoke(new MethodInvoker(Close));
            }
            else
            {
                // Only the interactive preview fills the grid; row 0 supplies the column names.
                foreach (string col in Rows[0]) grid.Columns.Add(col, col);
                for (int i = 1; i < Rows.Count; i++) grid.Rows.Add(Rows[i]);
            }
        }

        /// <summary>
        /// Title and header lines, then the rows; fields separated by ';', quoted when needed.
        /// </summary>
        private void WriteFile(string file)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(Title);
            // Header lines are split on '\n' and lose a trailing '\r', so LF and CRLF text both
            // give one output line per header line.
            foreach (string line in (HeaderText ?? "").Split('\n')) sb.AppendLine(line.TrimEnd('\r'));
            foreach (string[] row in Rows)
            {
                // A field containing ';', a quote or a line feed is wrapped in quotes, with inner
                // quotes doubled: a"b becomes "a""b".
                sb.AppendLine(string.Join(";", Array.ConvertAll(row, s => (s.IndexOfAny(new char[] { ';', '"', '\n' }) >= 0) ? "\"" + s.Replace("\"", "\"\"") + "\"" : s)));
            }
            // Encoding.UTF8 makes the file start with a byte-order mark.
            File.WriteAllText(file, sb.ToString(), Encoding.UTF8);
        }

        private void Print(bool askPrinter)
        {
            PrintDocument doc = new PrintDocument();
            doc.DocumentName = Title;
            // BeginPrint resets PrintRow, so every print job, including a repeat from the Print
            // button, starts with the title block.
            doc.BeginPrint += (sender, e) => PrintRow = 0;
            doc.PrintPage += Doc_PrintPage;
            try
            {
                if (askPrinter)
                {
                    PrintDialog dlg = new PrintDialog();
                    dlg.Document = doc;
                    if (dlg.ShowDialog(this) != DialogResult.OK) return;
                }
                doc.Print();
            }
            catch (Exception ex)
            {
                // Any failure while printing is reported in a message box rather than thrown, in
                // background mode too.
                MessageBox.Show("Printing failed: " + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Title and header on the first page, then the column names and as many rows as fit.
        /// </summary>
        private void Doc_PrintPage(object sender, PrintPageEventArgs e)
        {
            Font font = new Font(FontFamily.GenericSansSerif, 8);
            Rectangle m = e.MarginBounds;
            float y = m.Top;
            float h = font.GetHeight(e.Graphics);
            if (PrintRow == 0)
            {
                using (Font bold = new Font(font, FontStyle.Bold)) e.Graphics.DrawString(Title, bold, Brushes.Black, m.Left, y);
                y += 2 * h;
                foreach (string line in (HeaderText ?? "").Split('\n'))
                {
                    e.Graphics.DrawString(line.TrimEnd('\r'), font, Brushes.Black, m.Left, y);
                    y += h;
                }
                y += h;
                PrintRow = 1;
            }
            // Every column gets an equal share of the printable width: 600 units over 5 columns
            // gives 120 each, and longer text is cut off at its cell.
            float w = (float)m.Width / Rows[0].Length;
            // Row 0, the column names, is drawn on every page. Rows already printed are skipped,
            // and the loop stops when the next line would pass the bottom margin.
            for (int r = 0; r < Rows.Count && y + h <= m.Bottom; r++)
            {
                if (r > 0 && r < PrintRow) continue;
                for (int c = 0; c < Rows[r].Length; c++)
                {
                    e.Graphics.DrawString(Rows[r][c], font, Brushes.Black, new RectangleF(m.Left + c * w, y, w, h));
                }
                y += h;
                // If a page holds the header and 40 rows, PrintRow ends at 41 and the next page
                // prints the header, then row 41 onward.
                if (r > 0) PrintRow = r + 1;
            }
            e.HasMorePages = PrintRow < Rows.Count;
            font.Dispose();
        }
    }
}
