/*
 * Checks three things on small hand-built data: form translation from a tab-separated table, the
 * failure path of a language import, and the rows of the parameter reports. The translation test
 * fills one form with a label, a button, a menu and a grid, loads the table, translates the form,
 * and then reads both the controls and the translator's NotFound list. SampleProject builds the
 * menu tree and parameters that Report hands to frmReport before calling BuildReport. The import
 * test reaches the non-public ImportLanguage2 through OemToolFixture.Call, and
 * OemToolFixture.Dialogs answers its message boxes.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using EldaNix;
using LandeTec;
using Xunit;

namespace EldaNixTests
{
    public class FormsTests
    {
        [Fact]
        public void TranslatorTranslatesFormFromTable()
        {
            Form frm = new Form();
            frm.Text = "Main window";
            Label lbl = new Label();
            lbl.Text = "Hello";
            Button btn = new Button();
            btn.Text = "Cancel";
            MenuStrip mnu = new MenuStrip();
            ToolStripMenuItem file = new ToolStripMenuItem("File");
            file.DropDownItems.Add("Open");
            mnu.Items.Add(file);
            DataGridView grid = new DataGridView();
            grid.Columns.Add("colName", "Name");
            frm.Controls.AddRange(new Control[] { lbl, btn, mnu, grid });

            // Each line holds a source text and then its translations, separated by tabs, and
            // index 1 picks the column after the source ("Hello" becomes "Ciao"). Lines end in
            // "\n" or "\r\n"; the "File" line ends in "\r\n" and still translates. "Cancel" has an
            // empty column 1.
            TFormTranslator.Translator.SetLanguage("Hello\tCiao\tHallo\nFile\tFile_it\tDatei\r\nOpen\tApri\tÖffnen\nName\tNome\tName\nCancel\t\tAbbrechen\n", 1);
            // The walk reaches nested items as well: the menu's drop-down entry and the grid's
            // column header.
            TFormTranslator.Translator.TranslateForm(frm);

            Assert.Equal("Ciao", lbl.Text);
            Assert.Equal("File_it", file.Text);
            Assert.Equal("Apri", file.DropDownItems[0].Text);
            Assert.Equal("Nome", grid.Columns[0].HeaderText);
            // no text in the chosen column: kept, and listed as missing
            Assert.Equal("Cancel", btn.Text);
            Assert.Contains("Cancel", TFormTranslator.Translator.NotFound);
            // The form's own caption is looked up too; it is not in the table, so it is listed.
            Assert.Contains("Main window", TFormTranslator.Translator.NotFound);
            Assert.DoesNotContain("Hello", TFormTranslator.Translator.NotFound);
        }

        /// <summary>
        /// Main menu, one submenu with a parameter (an enum) and a status variable.
        /// </summary>
        static EldaNixData SampleProject()
        {
            // MenuID 1 with ParentID 0 is the root, and submenu 2 hangs under it; both parameters
            // have ParentID 2, so they belong to "r--". Only u01 has StatusVarSelected set.
            EldaNixData d = new EldaNixData();
            d.MenuList.Add(new MenuElement { MenuID = 1, ParentID = 0, Label = "---", Description = "MAIN MENU" });
            d.MenuList.Add(new MenuElement { MenuID = 2, ParentID = 1, Label = "r--", Description = "Regulation" });
            d.ParamList.Add(new Parameter { ParamID = 1, ParentID = 2, Label = "r01", Description = "Mode", Min = "0", Max = "2", DefaultValue = "2",
                TextValues = "0=Off;1=On;2=Auto", RW = 0, ModbusIndex = 101 });
            d.ParamList.Add(new Parameter { ParamID = 2, ParentID = 2, Label = "u01", Description = "Temperature", Min = "0", Max = "100", DefaultValue = "0",
                Unit = "°C", RW = 1, ModbusIndex = 201, StatusVarSelected = true });
            return d;
        }

        [Fact]
        public void LanguageImportOfUnreadableWorkbookReportsBadFormatAndRestoresCulture()
        {
            CultureInfo it = new CultureInfo("it-IT"), original = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = it;
            try
            {
                frmImportExportLanguage frm = new frmImportExportLanguage();
                // No file of this name is expected in the temp folder. Call picks ImportLanguage2
                // by the runtime types of its arguments (EldaNixData, string), and every modal
                // dialog is closed with OK.
                List<string> shown = OemToolFixture.Dialogs(() => OemToolFixture.Call(frm, "ImportLanguage2", SampleProject(), Path.Combine(Path.GetTempPath(), "none.xls")),
                    f => f.DialogResult = DialogResult.OK);
                Assert.Equal(new[] { "Error" }, shown);
                // The culture on leaving is still it-IT, the one the import was entered with.
                Assert.Equal(it, Thread.CurrentThread.CurrentCulture);
            }
            finally
            {
                // Restored in finally, so that a failed assert leaves no Italian culture for later
                // tests.
                Thread.CurrentThread.CurrentCulture = original;
            }
        }

        /// <summary>
        /// ReportType is a byte, so callers cast ClassReport.ReportType values. A null project
        /// falls back to SampleProject. The tests skip row 0 of the result.
        /// </summary>
        static List<string[]> Report(byte reportType, EldaNixData project = null)
        {
            frmReport r = new frmReport();
            r.ReportType = reportType;
            r.mcxDataReport = project ?? SampleProject();
            return r.BuildReport();
        }

        [Fact]
        public void ParameterReportsGoOnPastParameterWithoutMenuOrNumericDefault()
        {
            EldaNixData d = SampleProject();
            // The parameter is inserted at index 0 so that it comes first. ParentID 9 matches no
            // menu, and its default is empty rather than numeric.
            d.ParamList.Insert(0, new Parameter { ParamID = 3, ParentID = 9, Label = "x01", Description = "Orphan", Min = "0", Max = "1", DefaultValue = "",
                TextValues = "0=No;1=Yes", RW = 0, ModbusIndex = 301 });
            foreach (ClassReport.ReportType type in new[] { ClassReport.ReportType.OEMTool, ClassReport.ReportType.PM_Config })
            {
                List<string[]> rows = Report((byte)type, d);
                // The orphan x01 comes first, followed by the r-- menu and its r01, so building
                // goes on past the orphan.
                Assert.Equal(new[] { "x01", "r--", "r01" }, rows.Skip(1).Take(3).Select(r => r[0]));
                // The empty default stays an empty string in column 4.
                Assert.Equal("", rows[1][4]);
            }
        }

        [Fact]
        public void StatusVariableReportKeepsOnlyStatusVariables()
        {
            List<string[]> rows = Report((byte)ClassReport.ReportType.Alarm_History_Parameter);

            // Only u01 is a status variable, and it lands at index 2; r01 is left out.
            Assert.Equal(3, rows.Count);
            Assert.Equal(new[] { "u01", "Temperature" }, rows[2].Take(2));
            // From column 5 on: unit, RW 1 shown as "Read", and ModbusIndex 201.
            Assert.Equal(new[] { "°C", "Read", "201" }, rows[2].Skip(5));
        }
    }
}
