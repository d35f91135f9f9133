/*
 * A dialog that copies the translated texts of a project's menus, parameters, enumeration labels,
 * alarms, app strings and virtual I/O functions between the project data and an Excel workbook,
 * through Office interop. ExportLanguage and ImportLanguage set up the form (mode, file, language
 * list) and show it. The OK click drops the unchecked languages from ImportLang, then runs
 * ImportLanguage2 or ExportLanguage2. Both walk the same six sheets in a fixed order and share the
 * static Excel fields, which CellText and the sheet helpers read. Import fills the existing
 * LanguageDescription lists in place through a per-sheet lookup delegate, then rebuilds
 * enumeration translations and fills gaps from entries that have the same default text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

using Microsoft.Office.Interop.Excel;

using LandeTec;

namespace EldaNix
{
    public partial class frmImportExportLanguage : Form
    {
        /// <summary>
        /// These are static, so every instance shares them. Each run assigns them and sets them
        /// back to null at the end. CellText reads worksheetLanguage, so a sheet must be selected
        /// before any cell is read.
        /// </summary>
        private static Microsoft.Office.Interop.Excel.Application objExcelLanguage;
        private static Microsoft.Office.Interop.Excel.Workbook theWorkbookLanguage;
        private static Microsoft.Office.Interop.Excel.Sheets theSheetsLanguage;
        private static Microsoft.Office.Interop.Excel.Worksheet worksheetLanguage = null;

        private EldaNixData mcxData;

        /// <summary>
        /// Languages shown in the list view, in the same order as its items. After OK only the
        /// checked ones remain. They decide the exported columns and which workbook columns are
        /// imported.
        /// </summary>
        private List<LanguageElement> ImportLang = null;
        /// <summary>
        /// One placeholder Parameter per TextValues row, filled during import and later matched to
        /// real parameters by their labels.
        /// </summary>
        private List<Parameter> EnumList;

        /// <summary>
        /// Header columns 3 to 52 are scanned for language names.
        /// </summary>
        private const int MaxLanguages = 50;
        /// <summary>
        /// Rows 2 to 4999 are the most that are read from a sheet.
        /// </summary>
        private const int MaxLines = 5000;
        /// <summary>
        /// Number of blank rows in a row that ends a sheet.
        /// </summary>
        private const int MaxEmptyLines = 5;

        /// <summary>
        /// Set by the static entry points before the form is shown. It is read by the OK handler.
        /// </summary>
        private string ImportExportFile;
        private bool ImportMode;

        /// <summary>
        /// Null until the constructor copies the designer's button and label texts. The export
        /// wording is then derived from them.
        /// </summary>
        private string ImportButtonText = null;
        private string ImportLabelText = null;
        private string ExportButtonText = "Export";

        /// <summary>
        /// Used only for export; it is the template copied into the destination file.
        /// </summary>
        private string ExcelTemplateFile;

        /// <summary>
        /// For a row's variable name and default text, gives the list of translations to fill, or
        /// null to skip the row.
        /// </summary>
        private delegate void ProcessSheetSpecificFn(string VarName, string DefaultDescr, out List<LanguageDescription> ml_list);

        public frmImportExportLanguage()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();

            // Keeps the designer texts so that each static entry point can switch the form between
            // import and export wording.
            if (ImportButtonText == null) ImportButtonText = btnOk.Text;
            if (ImportLabelText == null) ImportLabelText = lblImportText.Text;
        }

        /// <summary>
        /// Export path: needs at least two menu entries and the template file. It asks for a
        /// destination and offers every project language for selection. Cancelling the save dialog
        /// ends without showing the form.
        /// </summary>
        public static void ExportLanguage(EldaNixData mcxData, string ExcelTemplatePath, string DestinationPath)
        {
            frmImportExportLanguage frm = new frmImportExportLanguage();

            frm.mcxData = mcxData;

            frm.btnOk.Text = frm.ExportButtonText;
            // Replace is case-sensitive, so only a lowercase "import" changes. The designer label
            // becomes "Select one or more languages to export".
            frm.lblImportText.Text = frm.ImportLabelText.Replace("import", "export");

            frm.ImportMode = false;

            // A project with fewer than two menu entries is rejected.
            if (mcxData.MenuList.Count < 2)
            {
                MessageBox.Show("No valid project!", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                frm.ExcelTemplateFile = ExcelTemplatePath + "\\LanguageModule.xls";
                if (!UsefulFunctions.FileExist(frm.ExcelTemplateFile))
                {
                    MessageBox.Show("Error: file " + frm.ExcelTemplateFile + " not found!", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                SaveFileDialog sdlg = new SaveFileDialog();
                sdlg.InitialDirectory = DestinationPath;
                sdlg.Filter = "XLS files (*.XLS)|*.XLS";
                sdlg.FilterIndex = 2;
                sdlg.RestoreDirectory = true;
                sdlg.FileName = "export_lang";
                if (sdlg.ShowDialog() != DialogResult.OK) return;

                // A separate list, so removing unchecked languages in btnOk_Click leaves
                // mcxData.LanguageList untouched.
                frm.ImportLang = new List<LanguageElement>();
                foreach (LanguageElement l in mcxData.LanguageList) frm.ImportLang.Add(l);

                frm.listViewLanguages.Items.Clear();
                // Items are added in ImportLang order, so item index i stands for ImportLang[i].
                // btnOk_Click relies on this.
                foreach (LanguageElement l in frm.ImportLang)
                    frm.listViewLanguages.Items.Add(l.Name);

                frm.ImportExportFile = sdlg.FileName;
                frm.progressBar1.Value = 0;
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Import path: asks for a workbook and offers the project languages that have a column in
        /// its Menu sheet. If none are found it warns but still shows the form, with an empty list.
        /// </summary>
        public static void ImportLanguage(EldaNixData mcxData, string SourcePath)
        {
            frmImportExportLanguage frm = new frmImportExportLanguage();

            frm.mcxData = mcxData;

            frm.btnOk.Text = frm.ImportButtonText;
            frm.lblImportText.Text = frm.ImportLabelText;

            frm.ImportMode = true;

            if (mcxData.MenuList.Count < 2)
            {
                MessageBox.Show("No valid project!", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                OpenFileDialog odlg = new OpenFileDialog();
                odlg.InitialDirectory = SourcePath;
                odlg.Filter = "XLS files (*.XLS)|*.XLS";
                odlg.FilterIndex = 2;
                odlg.RestoreDirectory = true;
                if (odlg.ShowDialog() != DialogResult.OK) return;
                string path = odlg.FileName;

                // An unreadable file gives an empty list, not an exception.
                frm.ImportLang = frm.GetLanguagesInXLS(mcxData, path);
                if (frm.ImportLang.Count < 1)
                    MessageBox.Show("Import error. Invalid file format!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                frm.listViewLanguages.Items.Clear();
                foreach (LanguageElement l in frm.ImportLang)
                    frm.listViewLanguages.Items.Add(l.Name);

                frm.ImportExportFile = path;
                frm.progressBar1.Value = 0;
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Opens the workbook read-only and reads the six sheets. Before each sheet the bar moves
        /// 1000 further, out of the designer maximum of 6000. The thread culture is switched to
        /// en-US and put back after Excel has quit, including after a caught exception.
        /// </summary>
        private void ImportLanguage2(EldaNixData dat, string LangFilePath)
        {
            mcxData = dat;

            Cursor.Current = Cursors.WaitCursor;
            Thread.Sleep(1);

            objExcelLanguage = new Microsoft.Office.Interop.Excel.Application();

            CultureInfo ci = Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US", false);

            bool ok = true;
            try
            {
                // The third argument opens the file read-only, so the source workbook is never
                // changed.
                theWorkbookLanguage = objExcelLanguage.Workbooks.Open(LangFilePath, 0, true, 5, "", "", true, XlPlatform.xlWindows, "\t", false, false, 0, true, 0, 0);

                theSheetsLanguage = theWorkbookLanguage.Worksheets;

                // Reset here, so that only rows of this workbook's TextValues sheet are matched
                // later.
                EnumList = new List<Parameter>();

                progressBar1.Value = 0;

                // For bools, &= evaluates its right side every time, so every sheet is still read
                // after one fails. The result reports failure if any sheet fails.
                ok &= ProcessSheet("Menu", new ProcessSheetSpecificFn(ProcessFnMenu));
                progressBar1.Value = 1000;
                ok &= ProcessSheet("Parameters", new ProcessSheetSpecificFn(ProcessFnParams));
                progressBar1.Value = 2000;
                ok &= ProcessSheet("TextValues", new ProcessSheetSpecificFn(ProcessFnTextValues));
                progressBar1.Value = 3000;
                ok &= ProcessSheet("Alarms", new ProcessSheetSpecificFn(ProcessFnAlarms));
                progressBar1.Value = 4000;
                ok &= ProcessSheet("Strings", new ProcessSheetSpecificFn(ProcessFnStrings));
                progressBar1.Value = 5000;
                ok &= ProcessSheet("VirtualIO", new ProcessSheetSpecificFn(ProcessFnVIO));


                // Rebuilds each unlinked enumerated parameter's translated labels from the
                // TextValues row whose labels match its own, ignoring values.
                foreach (Parameter p in mcxData.ParamList)
                {
                    // Parameters with Link >= 0 are skipped here and in every lookup. Only
                    // parameters with their own texts take translations.
                    if (p.Link >= 0) continue;

                    if (string.IsNullOrEmpty(p.TextValues)) continue;

                    string enum_no_val = EnumListNoValues(p.TextValues);

                    // FindIndex takes the first row with identical labels, so a duplicate row
                    // later in the sheet is ignored.
                    int indexEnumListNoVal = EnumList.FindIndex((Parameter x) => { return x.TextValues == enum_no_val; });
                    if (indexEnumListNoVal >= 0)
                    {
                        List<ParamTextValue> lptv_par = Conversion.SplitEnumList(p.TextValues);

                        // Entries are paired by position in the two lists, up to the shorter one.
                        for (int iLang = 0; iLang < EnumList[indexEnumListNoVal].LanguageTextValueList.Count && iLang < p.LanguageTextValueList.Count; iLang++)
                        {
                            // A blank translation in the workbook keeps the parameter's current
                            // one.
                            if (!string.IsNullOrEmpty(EnumList[indexEnumListNoVal].LanguageTextValueList[iLang].Description))
                            {
                                List<ParamTextValue> lptv_lang = Conversion.SplitEnumList(EnumList[indexEnumListNoVal].LanguageTextValueList[iLang].Description);

                                // The translated entries are cut or padded to the parameter's own
                                // count. Padding uses the parameter's default labels.
                                if (lptv_lang.Count > lptv_par.Count) lptv_lang.RemoveRange(lptv_par.Count, lptv_lang.Count - lptv_par.Count);
                                else if (lptv_lang.Count < lptv_par.Count)
                                {
                                    for (int i = lptv_lang.Count; i < lptv_par.Count; i++)
                                    {
                                        ParamTextValue tp = new ParamTextValue();
                                        tp.StartIndex = lptv_par[i].StartIndex;
                                        tp.TextValue = lptv_par[i].TextValue;
                                        lptv_lang.Add(tp);
                                    }
                                }

                                // Start indices always come from the parameter, so a translation
                                // can never change an entry's value.
                                for (int i = 0; i < lptv_lang.Count; i++) lptv_lang[i].StartIndex = lptv_par[i].StartIndex;

                                // Example: parameter entries with StartIndex 0, 1 and 5 and labels
                                // A, B, C, and translations X and Y. C is padded, and the result
                                // is "X;Y;5=C", because only index 5 differs from its position.
                                string DescrNew = "";
                                for (int i = 0; i < lptv_par.Count; i++)
                                {
                                    if (i > 0) DescrNew += ";";

                                    if (lptv_par[i].StartIndex != i)
                                        DescrNew += lptv_par[i].StartIndex.ToString() + "=";

                                    if (i < lptv_lang.Count)
                                        DescrNew += lptv_lang[i].TextValue;
                                    else
                                        DescrNew += lptv_par[i].TextValue;
                                }

                                p.LanguageTextValueList[iLang].Description = DescrNew;
                            }
                        }
                    }
                }

                // Empty translations are then filled from other entries with the same default
                // text, first for unlinked parameters and then for menus.
                List<List<LanguageDescription>> llang;

                llang = new List<List<LanguageDescription>>();
                foreach (Parameter p in mcxData.ParamList)
                {
                    if (p.Link >= 0) continue;
                    llang.Add(p.LanguageDescriptionList);
                }
                UpdateMissingDescription(llang);

                llang.Clear();
                foreach (MenuElement p in mcxData.MenuList) llang.Add(p.LanguageDescriptionList);
                UpdateMissingDescription(llang);


                // The bar is set to full only on success, since an exception skips this line.
                progressBar1.Value = progressBar1.Maximum;

                // Closed without saving; the in-memory project data holds the result.
                theWorkbookLanguage.Close(false, "", false);
            }
            catch (Exception)
            {
                // A workbook that can't be opened or read is reported as a bad format.
                ok = false;
            }
            // Quit is outside the try, so Excel is shut down whether or not reading succeeded. The
            // statics are then cleared.
            objExcelLanguage.Quit();

            worksheetLanguage = null;
            theSheetsLanguage = null;
            theWorkbookLanguage = null;
            objExcelLanguage = null;
            Thread.Sleep(1);

            Thread.CurrentThread.CurrentCulture = ci;

            Cursor.Current = Cursors.Default;

            if (ok) MessageBox.Show("Import completed!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else MessageBox.Show("Import error. Invalid file format!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// For each language after index 0, an entry with an empty translation takes the
        /// translation of the first entry whose index-0 text is equal ignoring case. Example: menus
        /// "Start" (translated "Avvia") and "START" (empty); the second gets "Avvia". Entries
        /// filled earlier in the loop can feed later ones. Each list is indexed by position up to
        /// LanguageList.Count.
        /// </summary>
        private void UpdateMissingDescription(List<List<LanguageDescription>> llang)
        {
            for (int iLang = 1; iLang < mcxData.LanguageList.Count; iLang++)
            {
                foreach (List<LanguageDescription> ld in llang)
                {
                    if ((ld[iLang].Description == null) || (ld[iLang].Description == ""))
                    {
                        string s = ld[0].Description.ToLower();

                        List<LanguageDescription> ldsame = llang.Find((List<LanguageDescription> x) =>
                        {
                            return (x[iLang].Description != null) && (x[iLang].Description != "") && (x[0].Description.ToLower() == s);
                        });

                        if ((ldsame != null) && (ldsame != ld)) ld[iLang].Description = ldsame[iLang].Description;
                    }
                }
            }
        }


        /// <summary>
        /// Finds a menu by variable name first, then by default text ignoring case. Null makes
        /// ProcessSheet skip the row.
        /// </summary>
        private void ProcessFnMenu(string VarName, string DefaultDescr, out List<LanguageDescription> ml_list)
        {
            int indexML = mcxData.MenuList.FindIndex((MenuElement x) => { return x.VariableName == VarName; });
            if (indexML < 0) indexML = mcxData.MenuList.FindIndex((MenuElement x) => { return x.Description.ToLower() == DefaultDescr.ToLower(); });
            if (indexML < 0)
            {
                ml_list = null;
            }
            else
            {
                ml_list = mcxData.MenuList[indexML].LanguageDescriptionList;
            }
        }


        /// <summary>
        /// Same two-step lookup as menus, but only among parameters with Link &lt; 0.
        /// </summary>
        private void ProcessFnParams(string VarName, string DefaultDescr, out List<LanguageDescription> ml_list)
        {
            int indexMP = mcxData.ParamList.FindIndex((Parameter x) => { return (x.Link < 0) && (x.VariableName == VarName); });
            if (indexMP < 0) indexMP = mcxData.ParamList.FindIndex((Parameter x) => { return (x.Link < 0) && (x.Description.ToLower() == DefaultDescr.ToLower()); });
            if (indexMP < 0)
            {
                ml_list = null;
            }
            else
            {
                ml_list = mcxData.ParamList[indexMP].LanguageDescriptionList;
            }
        }


        /// <summary>
        /// Looks nothing up. It records the row's labels as a placeholder with one empty
        /// translation per project language code, and returns that list so ProcessSheet fills it.
        /// ImportLanguage2 later matches the placeholder by labels. The variable name is not used.
        /// </summary>
        private void ProcessFnTextValues(string VarName, string DefaultDescr, out List<LanguageDescription> ml_list)
        {
            Parameter p = new Parameter();
            p.TextValues = DefaultDescr;
            p.LanguageTextValueList = new List<LanguageDescription>();
            foreach (LanguageElement l in mcxData.LanguageList)
            {
                LanguageDescription ld = new LanguageDescription();
                ld.LanguageID = l.Code;
                p.LanguageTextValueList.Add(ld);
            }
            EnumList.Add(p);

            ml_list = p.LanguageTextValueList;
        }


        /// <summary>
        /// Alarms: by variable name, then by default text ignoring case.
        /// </summary>
        private void ProcessFnAlarms(string VarName, string DefaultDescr, out List<LanguageDescription> ml_list)
        {
            int indexMP = mcxData.AlarmList.FindIndex((Alarm x) => { return x.VariableName == VarName; });
            if (indexMP < 0) indexMP = mcxData.AlarmList.FindIndex((Alarm x) => { return x.Description.ToLower() == DefaultDescr.ToLower(); });
            if (indexMP < 0)
            {
                ml_list = null;
            }
            else
            {
                ml_list = mcxData.AlarmList[indexMP].LanguageDescriptionList;
            }
        }


        private void ProcessFnStrings(string VarName, string DefaultDescr, out List<LanguageDescription> ml_list)
        {
            int indexMP = mcxData.GeneralStringsInstance.AppStringList.FindIndex((DescriptionStructure x) => { return x.VariableName == VarName; });
            // Unlike the other lookups, the fallback compares the name case-sensitively.
            if (indexMP < 0) indexMP = mcxData.GeneralStringsInstance.AppStringList.FindIndex((DescriptionStructure x) => { return x.Name == DefaultDescr; });
            if (indexMP < 0)
            {
                ml_list = null;
            }
            else
            {
                ml_list = mcxData.GeneralStringsInstance.AppStringList[indexMP].LanguageDescriptionList;
            }
        }


        /// <summary>
        /// Matched only by FunctionDefine, searching DI, DO, AI then AO; the first hit wins. There
        /// is no fallback on default text.
        /// </summary>
        private void ProcessFnVIO(string VarName, string DefaultDescr, out List<LanguageDescription> ml_list)
        {
            int indexML = mcxData.DigitalInputInstance.DIFunctionList.FindIndex((IOFunction x) => { return x.FunctionDefine == VarName; });
            if (indexML >= 0)
            {
                ml_list = mcxData.DigitalInputInstance.DIFunctionList[indexML].LanguageDescriptionList;
                return;
            }
            indexML = mcxData.DigitalOutputInstance.DOFunctionList.FindIndex((IOFunction x) => { return x.FunctionDefine == VarName; });
            if (indexML >= 0)
            {
                ml_list = mcxData.DigitalOutputInstance.DOFunctionList[indexML].LanguageDescriptionList;
                return;
            }
            indexML = mcxData.AnalogInputInstance.AIFunctionList.FindIndex((IOFunction x) => { return x.FunctionDefine == VarName; });
            if (indexML >= 0)
            {
                ml_list = mcxData.AnalogInputInstance.AIFunctionList[indexML].LanguageDescriptionList;
                return;
            }
            indexML = mcxData.AnalogOutputInstance.AOFunctionList.FindIndex((IOFunction x) => { return x.FunctionDefine == VarName; });
            if (indexML >= 0)
            {
                ml_list = mcxData.AnalogOutputInstance.AOFunctionList[indexML].LanguageDescriptionList;
                return;
            }
            ml_list = null;
        }


        /// <summary>
        /// Returns only the labels of an enumeration list, joined by ";" and without their values.
        /// A null split gives "".
        /// </summary>
        string EnumListNoValues(string EnumList)
        {
            List<ParamTextValue> enum_list;
            enum_list = Conversion.SplitEnumList(EnumList);
            // The parameter EnumList hides the field of the same name, so only the local string is
            // changed here.
            EnumList = "";
            if (enum_list != null)
            {
                for (int i = 0; i < enum_list.Count; i++)
                {
                    if (i > 0) EnumList += ";";
                    EnumList += enum_list[i].TextValue;
                }
            }

            return EnumList;
        }


        private void btnOk_Click(object sender, EventArgs e)
        {
            // With OK disabled, btnCancel_Click ignores clicks while the work runs synchronously
            // on the UI thread.
            btnOk.Enabled = false;
            btnCancel.Enabled = false;
            progressBar1.Visible = true;

            DialogResult = DialogResult.OK;

            // Checked indices become flags. Languages are then removed from the highest index
            // down, so lower indices stay valid. Example: three items with only item 1 checked;
            // indices 2 and then 0 are removed, leaving the original item 1 at index 0.
            bool[] selected = new bool[listViewLanguages.Items.Count];
            foreach (int i in listViewLanguages.CheckedIndices)
            {
                selected[i] = true;
            }
            for (int i = selected.Length - 1; i >= 0; i--)
                if (!selected[i])
                    ImportLang.RemoveAt(i);

            if (ImportMode)
            {
                ImportLanguage2(mcxData, ImportExportFile);
            }
            else
            {
                ExportLanguage2();
            }

            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Ignored while an import or export is running.
            if (btnOk.Enabled == false) return;

            DialogResult = DialogResult.Cancel;
            Close();
        }
        /// <summary>
        /// Every sheet of a language workbook has in row 1 "Variable", "Default" and then one
        /// column per language, headed by the language's name; each following row is one text (its
        /// variable name, its default text, its translations).
        /// </summary>
        private const int FirstLangColumn = 3;

        /// <summary>
        /// The project languages that the workbook has a column for (in its "Menu" sheet); an
        /// empty list when the file can't be read.
        /// </summary>
        private List<LanguageElement> GetLanguagesInXLS(EldaNixData dat, string xlsPath)
        {
            // The list stays empty, or holds only what was read, if Excel throws.
            List<LanguageElement> res = new List<LanguageElement>();
            try
            {
                objExcelLanguage = new Microsoft.Office.Interop.Excel.Application();
                theWorkbookLanguage = objExcelLanguage.Workbooks.Open(xlsPath, 0, true, 5, "", "", true, XlPlatform.xlWindows, "\t", false, false, 0, true, 0, 0);
                worksheetLanguage = (Worksheet)theWorkbookLanguage.Worksheets["Menu"];
                // Reads header names from column 3 until the first blank cell or 50 columns.
                for (int col = FirstLangColumn; col < FirstLangColumn + MaxLanguages; col++)
                {
                    string name = CellText(1, col);
                    if (name == "") break;
                    // Names match ignoring case, and a language named twice is added once.
                    LanguageElement l = dat.LanguageList.Find(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
                    if (l != null && !res.Contains(l)) res.Add(l);
                }
                theWorkbookLanguage.Close(false, "", false);
                objExcelLanguage.Quit();
            }
            catch (Exception)
            {
            }
            // The statics are cleared even after a failure.
            worksheetLanguage = null;
            theWorkbookLanguage = null;
            objExcelLanguage = null;
            return res;
        }

        private string CellText(int row, int col)
        {
            // Uses the cell's displayed text with spaces trimmed.
            return (worksheetLanguage.Cells[row, col] as Range).Text.ToString().Trim();
        }

        /// <summary>
        /// Reads one sheet: fn gives for each row's variable name and default text the list to
        /// fill, and the row's texts of the chosen languages (ImportLang) go into it. A missing
        /// sheet or a wrong header is a bad format. The rows end after MaxEmptyLines empty rows.
        /// </summary>
        private bool ProcessSheet(string SheetName, ProcessSheetSpecificFn fn)
        {
            try
            {
                // Looking up a sheet that doesn't exist throws, which counts as a bad format.
                worksheetLanguage = (Worksheet)theSheetsLanguage[SheetName];
            }
            catch (Exception)
            {
                return false;
            }
            // Header cells must match exactly, after trimming.
            if (CellText(1, 1) != "Variable" || CellText(1, 2) != "Default") return false;

            // Maps a column to a language code, only for the chosen languages. Columns of
            // languages that weren't chosen are skipped.
            Dictionary<int, string> langCols = new Dictionary<int, string>();
            for (int col = FirstLangColumn; col < FirstLangColumn + MaxLanguages; col++)
            {
                string name = CellText(1, col);
                if (name == "") break;
                LanguageElement l = ImportLang.Find(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
                if (l != null) langCols[col] = l.Code;
            }

            int empty = 0;
            // A row counts as empty only if both its variable and default cells are blank. Any
            // other row resets the count. Example: data in rows 2 to 10 and blanks from row 11;
            // reading stops after row 15.
            for (int row = 2; row < MaxLines && empty < MaxEmptyLines; row++)
            {
                string varName = CellText(row, 1);
                string defDescr = CellText(row, 2);
                if (varName == "" && defDescr == "")
                {
                    empty++;
                    continue;
                }
                empty = 0;
                List<LanguageDescription> ml_list;
                fn(varName, defDescr, out ml_list);
                // Rows with no matching project entry are skipped.
                if (ml_list == null) continue;
                foreach (KeyValuePair<int, string> lc in langCols)
                {
                    string text = CellText(row, lc.Key);
                    LanguageDescription ld = ml_list.Find(x => x.LanguageID == lc.Value);
                    // Translations are matched by language code. A blank cell never erases an
                    // existing translation.
                    if (ld != null && text != "") ld.Description = text;
                }
            }
            return true;
        }

        /// <summary>
        /// Fills a copy of the LanguageModule.xls template with the six sheets, for the chosen
        /// languages, and saves it as ImportExportFile.
        /// </summary>
        private void ExportLanguage2()
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                objExcelLanguage = new Microsoft.Office.Interop.Excel.Application();
                // The template is opened writable but saved under a new name at the end, so the
                // template file itself keeps its contents.
                theWorkbookLanguage = objExcelLanguage.Workbooks.Open(ExcelTemplateFile, 0, false, 5, "", "", true, XlPlatform.xlWindows, "\t", false, false, 0, true, 0, 0);
                theSheetsLanguage = theWorkbookLanguage.Worksheets;

                List<object[]> rows = new List<object[]>();
                // Every sheet gets rows of { variable name, default text, translation list },
                // which ExportSheet expects.
                foreach (MenuElement m in mcxData.MenuList) rows.Add(new object[] { m.VariableName, m.Description, m.LanguageDescriptionList });
                ExportSheet("Menu", rows);
                rows.Clear();
                foreach (Parameter p in mcxData.ParamList)
                    if (p.Link < 0) rows.Add(new object[] { p.VariableName, p.Description, p.LanguageDescriptionList });
                ExportSheet("Parameters", rows);
                rows.Clear();
                foreach (Parameter p in mcxData.ParamList)
                {
                    // One row per distinct label set, taken from the first parameter that has it.
                    // Values are stripped from the labels and translations, to match the
                    // label-only lookup on import.
                    if (p.Link >= 0 || string.IsNullOrEmpty(p.TextValues)) continue;
                    string labels = EnumListNoValues(p.TextValues);
                    if (rows.Exists(x => (string)x[1] == labels)) continue;
                    List<LanguageDescription> ll = new List<LanguageDescription>();
                    foreach (LanguageDescription ld in p.LanguageTextValueList)
                    {
                        LanguageDescription l2 = new LanguageDescription();
                        l2.LanguageID = ld.LanguageID;
                        l2.Description = string.IsNullOrEmpty(ld.Description) ? "" : EnumListNoValues(ld.Description);
                        ll.Add(l2);
                    }
                    rows.Add(new object[] { p.VariableName, labels, ll });
                }
                ExportSheet("TextValues", rows);
                rows.Clear();
                foreach (Alarm a in mcxData.AlarmList) rows.Add(new object[] { a.VariableName, a.Description, a.LanguageDescriptionList });
                ExportSheet("Alarms", rows);
                rows.Clear();
                foreach (DescriptionStructure d in mcxData.GeneralStringsInstance.AppStringList) rows.Add(new object[] { d.VariableName, d.Name, d.LanguageDescriptionList });
                ExportSheet("Strings", rows);
                rows.Clear();
                // The four function lists share one sheet, in the same DI, DO, AI, AO order that
                // ProcessFnVIO searches.
                foreach (List<IOFunction> fl in new List<IOFunction>[] { mcxData.DigitalInputInstance.DIFunctionList, mcxData.DigitalOutputInstance.DOFunctionList,
                    mcxData.AnalogInputInstance.AIFunctionList, mcxData.AnalogOutputInstance.AOFunctionList })
                    foreach (IOFunction f in fl) rows.Add(new object[] { f.FunctionDefine, f.FunctionDescription, f.LanguageDescriptionList });
                ExportSheet("VirtualIO", rows);

                theWorkbookLanguage.SaveAs(ImportExportFile);
                theWorkbookLanguage.Close(false, "", false);
                objExcelLanguage.Quit();
                // Any failure goes straight to the catch, so the bar and the success message
                // appear only after a save.
                progressBar1.Value = progressBar1.Maximum;
                MessageBox.Show("Export completed!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Export error: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // Statics are cleared on both paths.
            worksheetLanguage = null;
            theSheetsLanguage = null;
            theWorkbookLanguage = null;
            objExcelLanguage = null;
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Writes the header and one row per { variable name, default text, language list }.
        /// </summary>
        private void ExportSheet(string SheetName, List<object[]> rows)
        {
            // A sheet missing from the template throws, and ExportLanguage2 shows the error.
            worksheetLanguage = (Worksheet)theSheetsLanguage[SheetName];
            (worksheetLanguage.Cells[1, 1] as Range).Value2 = "Variable";
            (worksheetLanguage.Cells[1, 2] as Range).Value2 = "Default";
            // One header column per chosen language, from column 3 in ImportLang order, which is
            // the layout ProcessSheet reads.
            for (int i = 0; i < ImportLang.Count; i++) (worksheetLanguage.Cells[1, FirstLangColumn + i] as Range).Value2 = ImportLang[i].Name;
            int row = 2;
            foreach (object[] r in rows)
            {
                (worksheetLanguage.Cells[row, 1] as Range).Value2 = r[0] ?? "";
                (worksheetLanguage.Cells[row, 2] as Range).Value2 = r[1] ?? "";
                // The third element must be a translation list, or the cast throws.
                List<LanguageDescription> ll = (List<LanguageDescription>)r[2];
                for (int i = 0; i < ImportLang.Count; i++)
                {
                    // Found by language code; if the list has no entry for it, the cell is blank.
                    LanguageDescription ld = ll.Find(x => x.LanguageID == ImportLang[i].Code);
                    (worksheetLanguage.Cells[row, FirstLangColumn + i] as Range).Value2 = (ld != null) ? (ld.Description ?? "") : "";
                }
                row++;
            }
            // Adds 1000 per sheet, capped at the maximum, so the six sheets end at 6000.
            progressBar1.Value = Math.Min(progressBar1.Maximum, progressBar1.Value + 1000);
        }
    }
}
