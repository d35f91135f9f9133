/*
 * Part of the main form that edits parameter values through a drop-down laid over the grid,
 * switches the description language, opens the gateway and project option dialogs, starts the MyK
 * manager, imports Excel workbooks, runs the command-line batch generation, sets up the form on
 * load and opens reports. ComboboxOnCellManager and comboBoxParam_SelectedIndexChanged work as a
 * pair: they share the current row and column and the m_IsLoadingParamCombo flag. On load,
 * frmOne_Load runs CheckAndExecuteAuto (or the OEM handler) first. A nonzero result ends the
 * application before any interactive setup. The language, gateway, report and command-line paths
 * all read or change the shared mcxData project object.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


using System.Diagnostics;

using System.IO;


using System.Collections.Generic;
using System.Linq;

using System.Globalization;
using static System.Convert;

namespace EldaNix
{
    public partial class frmOne : Form
    {
        /// <summary>
        /// On a right-click over a data cell, that cell becomes current, so later actions on the
        /// grid work on the clicked cell and not on the one that was selected before. A click on
        /// the header row hides the value drop-down.
        /// </summary>
        private void dataGridViewParam_CellMouseDown(Object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    DataGridView grid = (DataGridView)sender;

                    // Index -1 means a header row or header column. Those cells cannot become
                    // current, so header hits are skipped here.
                    if ((e.RowIndex != -1) && (e.ColumnIndex != -1))
                        grid.CurrentCell = grid.Rows[e.RowIndex].Cells[e.ColumnIndex];
                }
                if (e.RowIndex == (-1))
                    comboBoxParam.Visible = false;
            }

            catch (Exception excpt)
            {
                // Any exception in the handler is only written to the console, so the grid goes on
                // working.
                Console.WriteLine("error pasting data: " + excpt.Message);
            }
        }

        /// <summary>
        /// Handle submit and edit of values in grid
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="colIndex"></param>
        /// <param name="IsEditting"></param>
        private bool ComboboxOnCellManager(int rowIndex, int colIndex, bool IsEditting)
        {
            if ((mcxData.ParamList.Count > 0) && (rowIndex >= 0) && (colIndex == ColumnValue.Index))
            {
                // Only the Value column can be edited
                // if this parameter has no textValues then don't show combo box (or shoe it grayed)
                if (dataGridViewParam.Columns[colIndex].ReadOnly || dataGridViewParam.Rows[rowIndex].Cells[colIndex].ReadOnly)

                {
                    // Read-only columns or cells never get the drop-down, so their value cannot be
                    // changed through it.
                    comboBoxParam.Visible = false;
                    return false;
                }

                // The row Tag holds the parameter ID for that grid row. A value of zero or less is
                // treated as a row with no parameter, and the method falls through to hide the
                // drop-down.
                int varID = (int)dataGridViewParam.Rows[rowIndex].Tag;
                if (varID > 0)
                {
                    var idex = mcxData.ParamList.FindIndex(param => param.ParamID == varID);
                    Parameter parameter = mcxData.ParamList[idex];
                    // The parameter's TextValues string is split into entries of start index and
                    // text. The drop-down shows these in place of a raw number.
                    List<ParamTextValue> paramTextValueList = Conversion.SplitEnumList(parameter.TextValues);
                    if ((paramTextValueList != null) && (paramTextValueList.Count > 0))
                    {
                        // While this flag is true, comboBoxParam_SelectedIndexChanged ignores the
                        // SelectedIndex changes made during filling. Without it, filling the list
                        // would write values back into the grid and call this method again.
                        m_IsLoadingParamCombo = true;
                        //set default value from current grid value
                        int startIndex4SelectedItem = 0;
                        try
                        {
                            // Converts the stored default value to a number. If it cannot be
                            // converted, the user is told which parameter is wrong and the default
                            // is reset to "0".
                            startIndex4SelectedItem = (int)ToSingle(parameter.DefaultValue);
                        }
                        catch (Exception)
                        {
                            MessageBox.Show("Default value for parameter \"" + parameter.Description + "\" (" + parameter.VariableName + ") is not valid", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            parameter.DefaultValue = "0";
                        }
                        string valueText = String.Empty;
                        lock (dataGridViewParam)
                        {
                            // The cell text has the same "N = text" form that the drop-down items
                            // use. The number in front of "=" picks the item to select. For "3 =
                            // Off", IndexOf gives 2, Substring(0, 1) gives "3", and the selected
                            // item is the one whose StartIndex is 3. A cell with no "=" or no
                            // value selects start index 0.
                            if (dataGridViewParam[ColumnValue.Index, rowIndex].Value != null)
                            {
                                valueText = (string)dataGridViewParam[ColumnValue.Index, rowIndex].Value;
                                int len = valueText.IndexOf("=");
                                if (len > 0)
                                    startIndex4SelectedItem = (int)ToSingle(valueText.Substring(0, len - 1).Trim());
                                else
                                    startIndex4SelectedItem = 0;
                            }
                            else
                                startIndex4SelectedItem = 0;
                        }

                        //populate combo
                        comboBoxParam.Items.Clear();
                        foreach (ParamTextValue item in paramTextValueList)
                        {
                            // Each item is shown as "StartIndex = TextValue", which is the text
                            // format parsed above. Keep both sides the same, or the current value
                            // will no longer be found.
                            comboBoxParam.Items.Add(item.StartIndex.ToString() + " = " + item.TextValue);
                            if (item.StartIndex == startIndex4SelectedItem)
                                comboBoxParam.SelectedIndex = comboBoxParam.Items.Count - 1;
                        }
                        // If no item matches the parsed number, the first item is selected, so the
                        // drop-down never shows an empty selection.
                        if (comboBoxParam.SelectedIndex < 0)
                            comboBoxParam.SelectedIndex = 0;
                        m_IsLoadingParamCombo = false;
                        // The row and column are kept so that comboBoxParam_SelectedIndexChanged
                        // knows which cell to write back when the user picks an item.
                        p_CurrRowParam = rowIndex;
                        p_CurrColParam = colIndex;
                        if (IsEditting)
                        {
                            // The drop-down sits on top of the cell's display rectangle. Its
                            // height is the row height and its width is the Value column width, so
                            // it covers the cell like an in-place editor.
                            Rectangle oRectangle = dataGridViewParam.GetCellDisplayRectangle(colIndex, rowIndex, false);
                            // Sets the location of the editing control;
                            comboBoxParam.Left = oRectangle.Left;
                            comboBoxParam.Top = oRectangle.Top;
                            comboBoxParam.Height = dataGridViewParam.Rows[rowIndex].Height;
                            comboBoxParam.Width = dataGridViewParam.Columns[ColumnValue.Index].Width;
                            comboBoxParam.Visible = true;
                        }
                        else
                        {
                            comboBoxParam.Visible = false;
                        }
                        return true;
                    }
                }
            }
            comboBoxParam.Visible = false;
            return false;
        }

        /// <summary>
        /// When change the value in TextValue combo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxParam_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!m_ChangeValueGridParameters)
                return;

            if ((p_CurrRowParam >= 0) && (p_CurrColParam >= 0) && (comboBoxParam.Items.Count > 0))
            {
                if (!m_IsLoadingParamCombo)
                {
                    // The saved cell is made current before its Value is set, so the grid treats
                    // the change as an edit of that cell.
                    dataGridViewParam.CurrentCell = dataGridViewParam[p_CurrColParam, p_CurrRowParam];
                    dataGridViewParam.CurrentCell.Value = comboBoxParam.Text;
                    ComboboxOnCellManager(p_CurrRowParam, p_CurrColParam, false);
                }
            }
        }

        /// <summary>
        /// Steps through the animation frames 0 to 6 and wraps around. After frame 6 the next tick
        /// shows frame 0, so seven frames repeat.
        /// </summary>
        void timerMCX_Tick(object sender, EventArgs e)
        {
           
            if (m_CurrentImageMCX<6)
                m_CurrentImageMCX++;
            else
                m_CurrentImageMCX=0;  

            SelectImageMCX(m_CurrentImageMCX);
        }

        void comboBoxLanguages_SelectedIndexChanged(object sender, EventArgs e)
        {
            SelectNewLanguage(comboBoxLanguages.SelectedIndex);
        }

        /// <param name="idxLang"></param>
        /// <returns>true if the language was already selected, false otherwise</returns>
        bool SelectNewLanguage(int idxLang)
        {
            if (idxLang == m_CurrentDescriptionLanguage)
                return true;
            else
            {
                // The cast to byte limits the stored index to 0–255, which matches the byte field.
                m_CurrentDescriptionLanguage = (byte)idxLang;
                mcxData.SelectedLanguage = m_CurrentDescriptionLanguage;
                DrawMcxData();
                SetNumberIOConfig();
                return false;
            }
        }

        /// <summary>
        /// Selects the language by its code, falling back to English
        /// </summary>
        /// <param name="landCode"></param>
        public void SelectNewLanguage(string landCode)
        {
            int idxLang = -1;
            idxLang = FindLanguageIndex(landCode, idxLang);
            if (idxLang == -1)
                idxLang = FindLanguageIndex("EN", idxLang);

            if (idxLang != -1)
            {
                if (SelectNewLanguage(idxLang))
                    DrawMcxData();
            }
        }

        /// <summary>
        /// Returns the position in LanguageList of the first checked language whose code equals
        /// landCode, or whose upper-cased code contains landCode followed by "-". For example, "EN"
        /// matches "en-US", because "EN-US" contains "EN-". Only the list's code is upper-cased, so
        /// landCode is matched as it is given. If nothing matches, the idxLang passed in is
        /// returned unchanged, which lets callers pass -1 as the "not found" value.
        /// </summary>
        private int FindLanguageIndex(string landCode, int idxLang)
        {
            int index = 0;
            if (mcxData != null)
            {
                foreach (LanguageElement language in mcxData.LanguageList)
                {
                    if ((landCode.Equals(language.Code) || language.Code.ToUpper().Contains(landCode + "-")) && language.Checked)
                    {
                        idxLang = index;
                        break;
                    }
                    // The index counts every entry, checked or not, so the result is a position in
                    // the full LanguageList.
                    index++;
                }
            }
            return idxLang;
        }

        /// <summary>
        /// Copies the selected language's text into the Description (or Name) field of every menu,
        /// parameter, alarm and application string, so the rest of the form can read a single
        /// current description. Every LanguageDescriptionList must have an entry at the
        /// SelectedLanguage index.
        /// </summary>
        private void SetAllDescriptionForLanguage()
        {
            // Menus are translated only when there is more than one menu. The same count test is
            // used elsewhere in this form to tell whether a project is valid.
            if (mcxData.MenuList.Count > 1)
            {
                for (int i = 0; i < mcxData.MenuList.Count; i++)
                    mcxData.MenuList[i].Description = mcxData.MenuList[i].LanguageDescriptionList[(int)mcxData.SelectedLanguage].Description;
            }
            if (mcxData.ParamList.Count > 0)
            {
                for (int i = 0; i < mcxData.ParamList.Count; i++)
                {
                    Parameter parameter = mcxData.ParamList[i];
                    // A linked parameter supplies the translations. The result is still written to
                    // the parameter at position i in ParamList, so each linked copy shows its
                    // source's text.
                    Parameter linkedParameter = mcxData.getLinkedParameter(parameter);
                    if (linkedParameter != null)
                        parameter = linkedParameter;
                    mcxData.ParamList[i].Description = parameter.LanguageDescriptionList[(int)mcxData.SelectedLanguage].Description;
                    // Text values are replaced only in multi-language projects, and only when the
                    // parameter has a text-value entry for the selected language. Otherwise the
                    // current TextValues are kept.
                    if (mcxData.Multilanguages && parameter.LanguageTextValueList != null && mcxData.SelectedLanguage < parameter.LanguageTextValueList.Count)
                        mcxData.ParamList[i].TextValues = parameter.LanguageTextValueList[(int)mcxData.SelectedLanguage].Description;
                }
            }
            if (mcxData.AlarmList.Count > 0)
            {
                for (int i = 0; i < mcxData.AlarmList.Count; i++)
                    mcxData.AlarmList[i].Description = mcxData.AlarmList[i].LanguageDescriptionList[(int)mcxData.SelectedLanguage].Description;
            }
            if (mcxData.GeneralStringsInstance.AppStringList.Count > 0)
            {
                for (int i = 0; i < mcxData.GeneralStringsInstance.AppStringList.Count; i++)
                    mcxData.GeneralStringsInstance.AppStringList[i].Name = mcxData.GeneralStringsInstance.AppStringList[i].LanguageDescriptionList[(int)mcxData.SelectedLanguage].Description;
            }
        }

        /// <summary>
        /// Copies the project's gateway settings into a GatewayConfig and shows frmGateway with
        /// them. The edited values are written back only when the dialog closes with OK, so Cancel
        /// leaves mcxData as it was. If the project has no more than one menu, only a warning is
        /// shown.
        /// </summary>
        void GatewayConfigtoolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (mcxData.MenuList.Count > 1)
            {
                GatewayConfig cfg = new GatewayConfig();
                {
                    cfg.EnableNetBiterFileSaving = mcxData.GatewayData.EnableNetBiterFileSaving;
                    cfg.EnableLonWorksFileSaving = mcxData.GatewayData.EnableLonWorksFileSaving;
                    cfg.EnableEWONFileSaving = mcxData.GatewayData.EnableEWONFileSaving;
                    cfg.EnableCanRs485FileSaving = mcxData.GatewayData.EnableCanRs485FileSaving;
                    cfg.EnableBACnetFileSaving = mcxData.GatewayData.EnableBACnetFileSaving;
                    cfg.EnableBACnetEdeFileSaving = mcxData.GatewayData.EnableBACnetEdeFileSaving;
                    cfg.EnableWebFileSaving = mcxData.GatewayData.EnableWebFileSaving;
                    

                    cfg.BacnetSerialNumberEDE = mcxData.GatewayData.BacnetSerialNumberEDE;

                    cfg.SWeWonSelection = mcxData.GatewayData.SWeWonSelection;

                    cfg.BacnetTypeOfConnection = mcxData.GatewayData.BacnetTypeOfConnection;
                    cfg.BacnetSerialBaudrate = mcxData.GatewayData.BacnetSerialBaudrate;
                    cfg.BacnetSerialSettings = mcxData.GatewayData.BacnetSerialSettings;

                    cfg.BacnetEnableMultiUnit = mcxData.GatewayData.BacnetEnableMultiUnit;
                    cfg.BacnetUnitList = mcxData.GatewayData.BacnetUnitList;

                    cfg.LonWorksEnableMultiUnit = mcxData.GatewayData.LonWorksEnableMultiUnit;
                    cfg.LonWorksUnitList = mcxData.GatewayData.LonWorksUnitList;
                }
               // The dialog gets the filled GatewayConfig through its constructor. After it
               // closes, the values are read back from the dialog's own properties.
               frmGateway frmconf = new frmGateway(cfg);

                DialogResult result = frmconf.ShowDialog(this);
                if (result == DialogResult.OK)
                {
                    mcxData.GatewayData.EnableNetBiterFileSaving = frmconf.EnableNetBiterFileSaving;
                    mcxData.GatewayData.EnableLonWorksFileSaving = frmconf.EnableLonWorksFileSaving;
                    mcxData.GatewayData.EnableEWONFileSaving = frmconf.EnableEWONFileSaving;
                    mcxData.GatewayData.EnableCanRs485FileSaving = frmconf.EnableCanRs485FileSaving;
                    mcxData.GatewayData.EnableBACnetFileSaving = frmconf.EnableBACnetFileSaving;
                    mcxData.GatewayData.EnableBACnetEdeFileSaving = frmconf.EnableBACnetEdeFileSaving;
                    mcxData.GatewayData.EnableWebFileSaving = frmconf.EnableWebFileSaving;

                    mcxData.GatewayData.BacnetSerialNumberEDE = frmconf.BacnetSerialNumberEDE;

                    mcxData.GatewayData.SWeWonSelection = frmconf.SWeWonSelection;
                    mcxData.GatewayData.BacnetTypeOfConnection = frmconf.BacnetTypeOfConnection;
                    mcxData.GatewayData.BacnetSerialBaudrate = frmconf.BacnetSerialBaudrate;
                    mcxData.GatewayData.BacnetSerialSettings = frmconf.BacnetSerialSettings;

                    mcxData.GatewayData.BacnetEnableMultiUnit = frmconf.BacnetEnableMultiUnit;
                    mcxData.GatewayData.BacnetUnitList = frmconf.BacnetUnitList;

                    mcxData.GatewayData.LonWorksEnableMultiUnit = frmconf.LonWorksEnableMultiUnit;
                    mcxData.GatewayData.LonWorksUnitList = frmconf.LonWorksUnitList;
                }
            }
            else
                MessageBox.Show("No valid project!", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// An empty or blank MyK files path is first set to "0:/MyKFiles", so the options dialog
        /// always opens with a path. On OK, the path and the multi-language setting are stored and
        /// the language list is loaded again to show the change.
        /// </summary>
        void ProjectOptionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (mcxData.MyKFilesPath == null || mcxData.MyKFilesPath.Trim() == String.Empty)
                mcxData.MyKFilesPath = "0:/MyKFiles";

            // The dialog takes a "disable multilanguage" flag, so the project setting is inverted
            // on the way in and again on the way out.
            bool disable = !mcxData.Multilanguages;
            frmProjectOptions frm = new frmProjectOptions(mcxData.MyKFilesPath, disable, m_PermissionLevel, mcxData);
            DialogResult result = frm.ShowDialog(this);

            if (result == DialogResult.OK)
            {
                mcxData.MyKFilesPath = frm.MyKFilesPath;
                mcxData.Multilanguages = !frm.DisableMultilanguage;
                LoadLanguagesToListView();
            }
        }

        void MyKManagerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LaunchMyKManager();
        }

        void toolStripButtonMyKManager_Click(object sender, EventArgs e)
        {
            LaunchMyKManager();
        }


        /// <summary>
        /// Starts MyKManager.exe from the application's work directory, with the project's compile
        /// path as its working directory. Starting the process directly (without the shell) needs a
        /// full executable path. A failure to start, such as a missing file, is shown to the user
        /// and not thrown.
        /// </summary>
        void LaunchMyKManager()
        {
            Process myProcess = new Process();
            myProcess.StartInfo.UseShellExecute = false;

            myProcess.StartInfo.FileName = m_CurrentWorkDirectory + "\\MyKManager.exe";
            myProcess.StartInfo.WorkingDirectory = m_CurrentCompilePath;

            try
            {
                myProcess.Start();
            }
            catch (Exception excpt)
            {
                MessageBox.Show(excpt.Message, "Attention", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <param name="filename"></param>
        /// <returns>
        /// 	<c>0</c> if success;
        ///   <c>-1</c> if an errore occurred during converion process;
        ///   <c>-2</c> if the target directory isen't a valid directory;
        ///   <c>-3</c> if imported file doesn't contain enough data;
        /// </returns>
        int ImportXls(string filename)
        {
            int converionResult = 0;
            m_XlsImportFilename = RemoveExtFromFileDirPath(filename);
            m_CurrentXmlFile = m_XlsImportFilename + ".mcxs";
            m_CurrentCompilePath = GetDirPathFromFilePath(m_CurrentXmlFile);

            // A return of 0 from LoadCfgFile means the compile folder has no usable
            // EldaNixAppCfg.xml, which is reported as -2.
            if (LoadCfgFile(m_CurrentCompilePath + "\\EldaNixAppCfg.xml") == 0)
            {
                return -2;
            }
            else
            {
                try
                {
                    // Start Excel 
                    // Open an existing workbook.
                    objExcel = new Microsoft.Office.Interop.Excel.Application();
                    // The workbook is opened read-only, with a tab as the delimiter, through Excel
                    // automation. This needs Excel to be installed on the machine.
                    theWorkbook = objExcel.Workbooks.Open(filename, 0, true, 5,
                                                           "", "",
                                                           true, Microsoft.Office.Interop.Excel.XlPlatform.xlWindows, "\t",
                                                           false, false, 0, true, 0, 0);

                    theSheets = theWorkbook.Worksheets;

                    // The decoder reads the opened sheets through the theSheets field, so that
                    // field must be set before this call.
                    DecodeXlsFile(mcxAppCfg.DecodeXlsType);

                    // The workbook is closed without saving and Excel is quit after decoding, so
                    // no Excel process is left running on success.
                    theWorkbook.Close(false, "", false);
                    objExcel.Quit();

                }
                catch (Exception ex)
                {
                    // The full exception text is shown to the user. Closing the workbook and
                    // quitting Excel each have their own try block, so a failure in one still lets
                    // the other run. The result is then -1.
                    MessageBox.Show(ex.ToString(), "EldaNix");

                    try
                    {
                        theWorkbook.Close(false, "", false);
                    }
                    catch (Exception)
                    {

                    }

                    try
                    {
                        objExcel.Quit();
                    }
                    catch (Exception)
                    {

                    }
                    converionResult = -1;
                }
            }
            return converionResult;
        }

        /// <summary>
        /// Reads the command line. It returns 0 when the form should start as usual, 1 when a batch
        /// run under "-auto" finished, and a negative code when a batch run failed. frmOne_Load
        /// exits on any nonzero value. The first loop runs in every mode: it sets the touch,
        /// visibility-rule and web output flags, and takes any argument that does not start with
        /// "-" and ends in ".mcxs" (any case) as the project to load. If there are several, the
        /// last one wins.
        /// </summary>
        private int CheckAndExecuteAuto()
        {
            foreach (var item in args)
            {
                if (item == "-touch")
                    GenerateTouchConfigFile = true;
                else if (item == "-vrules")
                    GenerateEnhancedED3 = true;
                else if (item == "-mcxweb")
                    GenerateMCXWebConfigFile = true;
                else if (!item.StartsWith("-") && item.ToLower().EndsWith(".mcxs"))
                    LoadFileFromCommandLine = item; //project path
            }

            // Batch mode runs only when "-auto" is the first argument. The form is then hidden and
            // never shown, because the method returns before interactive setup.
            if (args.Length != 0 && args[0] == "-auto")
            {
                string fileImport = "";
                string tcFileName = "";
                string bacnetConnection = "IP";
                string bacnetBaudrate = "9600"; // 9600 bit/s
                string appVersion = null;

                bool generateApplication = false;
                bool cdfImport = false;
                bool multilanguages = false;
                bool genNetBiter = false;
                bool genBacnet = false;
                bool genEwon = false;
                bool gen485 = false;
                bool genLonWorks = false;
                bool pack = true;

                this.mcxData.GatewayData.BacnetTypeOfConnection = "IP";
                this.Hide();

                //single command line parameters
                for (int i = 0; i < args.Length; ++i)
                {
                    // "-generate" is tested on its own, before the else-if chain. The chain that
                    // follows handles all the other options.
                    if (args[i] == "-generate")
                        generateApplication = true;
                    if (args[i] == "-cdfImport")
                        cdfImport = true;
                    else if (args[i] == "-multilanguage")
                        multilanguages = true;
                    else if (args[i] == "-netbiter")
                        genNetBiter = true;
                    else if (args[i] == "-bacnet")
                        genBacnet = true;
                    else if (args[i] == "-eWon")
                        genEwon = true;
                    else if (args[i] == "-can485gw")
                        gen485 = true;
                    else if (args[i] == "-baccon" && (i + 1) < args.Length) //BACnet type of connection
                        bacnetConnection = args[++i];
                    else if (args[i] == "-bacbaud" && ((i + 1) < args.Length)) //BACnet baudrate
                        bacnetBaudrate = args[++i];
                    else if (args[i] == "-lonworks")
                        genLonWorks = true;
                    else if (args[i] == "-nopackxml")
                        pack = false;
                    else if (args[i] == "-import" && (i + 1) < args.Length)
                        fileImport = args[++i];
                    else if (args[i] == "-load" && (i + 1) < args.Length)
                        LoadFileFromCommandLine = args[++i];
                    else if (args[i] == "-tcfile" && (i + 1) < args.Length)
                        tcFileName = args[++i];
                    else if (args[i] == "-appver" && (i + 1) < args.Length)
                        appVersion = args[++i];
                }

                int genFromPathRetcode;
                // A project to load comes before an "-import" workbook. When neither is given, the
                // code is -1 and nothing is generated. FileInfo.FullName turns relative paths into
                // full paths based on the current directory.
                if (!String.IsNullOrEmpty(LoadFileFromCommandLine))
                {
                    FileInfo fi = new FileInfo(LoadFileFromCommandLine);
                    genFromPathRetcode = LoadProjectFile(fi.FullName);
                }
                else if (fileImport != "")
                {
                    FileInfo fi = new FileInfo(fileImport);
                    genFromPathRetcode = ImportXls(fi.FullName);
                    // CheckAndConvertMcxData runs after the import whatever code ImportXls
                    // returned. Only the code decides whether generation goes on.
                    CheckAndConvertMcxData();
                }
                else
                    genFromPathRetcode = -1;

                if (genFromPathRetcode == 0 )
                {
                    // "-appver" is a whole number in hundredths: "-appver 105" gives 105 / 100 =
                    // 1.05, which is stored as "1.05". Text that is not a whole number is ignored
                    // and the project's version is kept.
                    if(appVersion != null)
                    {
                        int outVer = 0;
                        if (int.TryParse(appVersion, out outVer))
                        {
                            // Force the en-US culture intentionally to avoid culture settings problems
                            var tmp = System.Threading.Thread.CurrentThread.CurrentCulture;
                            // The en-US culture makes the decimal separator a point whatever the
                            // user's regional settings are. The previous culture is put back right
                            // away.
                            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US", false);
                            mcxData.AppVersion = ((float)outVer / 100).ToString("0.00");
                            System.Threading.Thread.CurrentThread.CurrentCulture = tmp;
                        }
                    }
                    
                    Conversion conv = new Conversion();
                    CommandlineMode = true;
                    // Multi-language output is used when asked for on the command line, or when
                    // the project itself calls for it.
                    conv.IsMultiLanguages = multilanguages || IsMultilanguageForCompiling();
                    conv.LanguageIndex = mcxData.SelectedLanguage;
                    // The App folder is used only when running in design mode and the folder
                    // exists. Otherwise BIN is used, and if that is also missing the compile
                    // folder itself is used. If the compile folder does not exist either, the run
                    // fails with -2.
                    string targetPath = m_CurrentCompilePath + @"\App";
                    if (!Program.IsRunningIntoDesign || !DirectoryExist(targetPath))
                        targetPath = m_CurrentCompilePath + @"\BIN";
                    if (!DirectoryExist(targetPath))
                        targetPath = m_CurrentCompilePath;
                   
                    if (!DirectoryExist(targetPath))
                        return -2;

                    // A project with no more than one menu counts as a failed import and ends the
                    // run with -3 before any output is written.
                    if (mcxData.MenuList.Count <= 1) //no menu?? error on import
                        return -3;
                    conv.ConversionPath = targetPath;
                    conv.ConversionType = mcxData.ApplicationType;
                    conv.ConversionSubtype = mcxData.ApplicationSubtype;
                    conv.MultilanguagesConversionType = mcxData.MultilanguagesConversionType;
                    if (generateApplication)
                        conv.ConversionA(mcxData);
                    if (cdfImport)
                    {
                        // not really used, left for backward compatibility and in other conversion erors
                    }

                    // The thread culture is saved here and put back just before returning 1.
                    // Whatever culture the outputs below leave set is replaced.
                    var userCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
                    // All gateway outputs are written under the compile folder, whatever folder
                    // was chosen for the application conversion above.
                    targetPath = m_CurrentCompilePath;
                    // NetBiter and CAN/RS485 output come from the same template. When -netbiter
                    // is not given, the NetBiter file is deleted after saving; when -can485gw is
                    // not given, AGF_ADDRESS.c is deleted.
                    if ((genNetBiter | gen485))
                    {
                        NetBiterTemplate templ = new NetBiterTemplate();
                        // A template-config name of "MCXS" (any case) means the settings come from
                        // GetGatewayTemplateClass. Any other name is read as an XML file in the
                        // compile folder. Each gateway output below makes the same choice.
                        if (tcFileName.ToUpper() == "MCXS")
                        {
                            templ.Config = GetGatewayTemplateClass();
                        }
                        else
                        {
                            templ.Config = LandeTec.Utils.LoadXMLParams(targetPath + "\\" + tcFileName, templ.Config);
                        }
                        templ.Pack = pack;

                        templ.TranslatePaScale = (conv.ConversionType == (int)ApplicationType.EVOLUTION_GW) && (conv.ConversionSubtype == 0); //GW 1015 (PA in Bar)
                        // Both the NetBiter and CAN_RS485 folders are made before saving, because
                        // one template save writes into both.
                        DirectoryManager(targetPath + "\\NetBiter");

                        DirectoryManager(targetPath + "\\CAN_RS485");

                        templ.SaveToXml(mcxData, targetPath, mcxData.AppName + "_NetBiter.xml", String.Empty);
                        if (!genNetBiter)
                        {
                            KillFile(targetPath + "\\NetBiter\\" + mcxData.AppName + "_NetBiter.xml");
                        }
                        if (!gen485)
                        {
                            KillFile(targetPath + "\\CAN_RS485\\AGF_ADDRESS.c");
                        }
                    }

                    if (genBacnet)
                    {
                        BACnetTemplate templ = new BACnetTemplate();
                        if (tcFileName.ToUpper() == "MCXS")
                        {
                            templ.Config = GetGatewayTemplateClass();
                        }
                        else
                        {
                            templ.Config = LandeTec.Utils.LoadXMLParams(targetPath + "\\" + tcFileName, templ.Config);
                        }

                        templ.TranslatePaScale = (conv.ConversionType == (int)ApplicationType.EVOLUTION_GW) && ((conv.ConversionSubtype == 0)); //GW 1015 (PA in Bar)
                        // The BACnet connection type and baud rate from the command line ("IP" and
                        // "9600" unless given) are written into the project, so SaveToBACnet reads
                        // them from mcxData.
                        mcxData.GatewayData.BacnetTypeOfConnection = bacnetConnection;
                        mcxData.GatewayData.BacnetSerialBaudrate = bacnetBaudrate;

                        DirectoryManager(targetPath + "\\BACnet");
                        templ.SaveToBACnet(mcxData, targetPath + "\\BACnet\\config.csv");
                    }

                    if (genLonWorks)
                    {
                        LonWorksTemplate templ = new LonWorksTemplate();
                        if (tcFileName.ToUpper() == "MCXS")
                        {
                            templ.Config = GetGatewayTemplateClass();
                        }
                        else
                        {
                            templ.Config = LandeTec.Utils.LoadXMLParams(targetPath + "\\" + tcFileName, templ.Config);
                        }
                        templ.TranslatePaScale = (conv.ConversionType == (int)ApplicationType.EVOLUTION_GW) && (conv.ConversionSubtype == 0); //GW 1015 (PA in Bar)
                        DirectoryManager(targetPath + "\\LonWorks");

                        templ.SaveToLonWorks(mcxData, targetPath + "\\LonWorks\\config.csv");
                    }

                    if (genEwon)
                    {
                        eWonTemplate templ = new eWonTemplate();
                        if (tcFileName.ToUpper() == "MCXS")
                        {
                            templ.Config = GetGatewayTemplateClass();
                        }
                        else
                        {
                            templ.Config = LandeTec.Utils.LoadXMLParams(targetPath + "\\" + tcFileName, templ.Config);
                        }

                        templ.TranslatePaScale = (conv.ConversionType == (int)ApplicationType.EVOLUTION_GW) && (conv.ConversionSubtype == 0); //GW 1015 (PA in Bar)
                        DirectoryManager(targetPath + "\\eWon");

                        templ.SaveToeWon(mcxData, targetPath + "\\eWon");

                    }
                    // This needs to be the last conversion
                    NetBiterTemplate.NetBiterTemplateConfig templateConfig;
                    // The web, EDF, application-model and touch outputs get their template
                    // settings chosen by the same "MCXS" rule as the gateway outputs.
                    if (tcFileName.ToUpper() == "MCXS")
                    {
                        templateConfig = GetGatewayTemplateClass();
                    }
                    else
                    {
                        templateConfig = LandeTec.Utils.LoadXMLParams(targetPath + "\\" + tcFileName,
                                                             new NetBiterTemplate.NetBiterTemplateConfig());
                    }
                    // The false argument makes GenerateTemplate report no errors in message boxes,
                    // which keeps batch runs free of prompts.
                    GenerateTemplate(false, templateConfig);
                    System.Threading.Thread.CurrentThread.CurrentCulture = userCulture;
                    return 1;
                }
                else
                    return -1;
            }

            return 0;
        }

        /// <summary>
        /// Writes the extra template outputs under the compile folder: the web template, the EDF
        /// files, the application-model template and the touch configuration. Each is written only
        /// when its command-line flag or project setting asks for it, and all of them share the
        /// same template Config. It returns 1 whatever happens. Errors from the EDF and
        /// application-model saves are shown only when InteractiveMode is true.
        /// </summary>
        private int GenerateTemplate(bool InteractiveMode, NetBiterTemplate.NetBiterTemplateConfig Config)
        {
            int retCode = 0;
            // The web template is written when "-mcxweb" was given or the project turns on web
            // file saving.
            if (GenerateMCXWebConfigFile || mcxData.GatewayData.EnableWebFileSaving)
            {
                MCXWebTemplate t = new MCXWebTemplate();
                t.Config = Config;
                t.TranslatePaScale = (mcxData.ApplicationType == (int)ApplicationType.EVOLUTION_GW) && (mcxData.ApplicationSubtype == 0); //GW 1015 (PA in Bar)
                DirectoryManager(m_CurrentCompilePath + "\\MCXWeb\\apps");

                t.SaveMCXWeb(mcxData, m_CurrentCompilePath + "\\MCXWeb\\apps", mcxData.AppName + ".tem", String.Empty);
            }
            if (mcxData.GatewayData.EnableEdfFileSaving)
            {
                EDFTemplate t = new EDFTemplate();
                t.Config = Config;
                // The EDF device settings come from the model currently selected in
                // comboBoxMcxModel, so a model must be selected before this runs.
                t.Device = m_DeviceSettingList[comboBoxMcxModel.SelectedIndex];
                if (GenerateEnhancedED3)
                {
                    // "-vrules" turns on extended groups, virtual I/O export and visibility rules
                    // for this EDF output. It also saves those choices into the project's gateway
                    // settings and turns custom EDF groups off.
                    t.ExtendedGroups = true;
                    t.ExportVirtualIO = true;
                    t.AddVisibilityRules = true;
                    mcxData.GatewayData.CustomEDFGroups = false;
                    mcxData.GatewayData.EnableEdfVisibilityRules = true;
                    mcxData.GatewayData.EDFExportVirtualIO = true;
                }
                t.TranslatePaScale = (mcxData.ApplicationType == (int)ApplicationType.EVOLUTION_GW) && (mcxData.ApplicationSubtype == 0); //GW 1015 (PA in Bar)
                DirectoryManager(m_CurrentCompilePath + "\\" + EDFTemplate.EDFFolder);
                t.ConversionPath = m_CurrentCompilePath;
                if (t.SaveToEDF(mcxData, m_CurrentCompilePath + "\\" + EDFTemplate.EDFFolder) < 0)
                    if (InteractiveMode)
                        MessageBox.Show("EDF generation error!", "Error",
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (mcxData.GatewayData.EnableApplicationModelFileSaving)
            {
                TAppModelTemplate t = new TAppModelTemplate();
                t.Config = Config;
                // The application-model file goes into the same EDF folder. Its return code is
                // used only to decide whether to report an error.
                retCode = t.Save(mcxData, m_CurrentCompilePath + "\\" + EDFTemplate.EDFFolder);
                if (retCode < 0)
                    if (InteractiveMode)
                        MessageBox.Show("Application Model Template generation error!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (GenerateTouchConfigFile)
            {
                MCXTouchTemplate t = new MCXTouchTemplate();
                t.Config = Config;
                t.Save(mcxData, m_CurrentCompilePath + "\\MCXTouch");
            }
            return 1;
        }

        #region Form Related
        /// <summary>
        /// Command-line handling runs before any other setup. A positive result (batch success)
        /// becomes exit code 0, a negative one becomes 1, and the application exits. A result of 0
        /// continues with the interactive start-up.
        /// </summary>
        private void frmOne_Load(object sender, EventArgs e)
        {
            LandeTec.DatatGridViewExtensions.DisableWordWrapOnGridHeaders(this);
            if (!Program.OemToolVersion)
                RetCode = CheckAndExecuteAuto();
            else
                RetCode = HandleCommandLineForOemTool();

            if (RetCode != 0)
            {
                if (RetCode > 0)
                    RetCode = 0;
                else
                    RetCode = 1;
                Application.Exit();
                return;
            }

            #region Version Check

            NewVersionHelper.ProgramName = Program.ProgramName;
            NewVersionHelper.Config = Program.GlobalConfig.NewVersionCheckConfig;
            NewVersionHelper.CheckNewVersion(false, VersionInformationAvailable);
            #endregion

            SetupDragAndDropOnIOGrids();
            // Each I/O type's configuration grid and function grid are put into the two panels of
            // that type's split container.
            dataGridViewDIFunctions.Parent = splitContainer2.Panel2;
            dataGridViewDIConfig.Parent = splitContainer2.Panel1;
            dataGridViewAIFunctions.Parent = splitContainer1.Panel2;
            dataGridViewAIConfig.Parent = splitContainer1.Panel1;
            dataGridViewDOFunctions.Parent = splitContainer3.Panel2;
            dataGridViewDOConfig.Parent = splitContainer3.Panel1;
            dataGridViewAOFunctions.Parent = splitContainer4.Panel2;
            dataGridViewAOConfig.Parent = splitContainer4.Panel1;

            // The search history, recent-files menu and display options come from the global
            // program configuration.
            SearchFrom.MRUSearch = Program.GlobalConfig.MRUSearch;
            SetMRUFileMenu(mnuRecentFiles);
            mnuShowUnusedParamsGrayed.Checked = Program.GlobalConfig.GrayUnusedParam;
            mnuHideUnusedParams.Checked = Program.HideUnusedParam;
            mnuShowMLColumns.Checked = Program.GlobalConfig.ShowMLColumn;
            // Load the file received from command line.
            if (!String.IsNullOrEmpty(LoadFileFromCommandLine))
            {
                Cursor = Cursors.WaitCursor;
                //LoadFromCommandLine is a full path
                if (!Program.OemToolVersion)
                {
                    LoadProjectFile(LoadFileFromCommandLine);
                    Program.GlobalConfig.MRUFiles.AddFile(LoadFileFromCommandLine);
                }
                else
                    LoadProjectFileForOemToolVersion(LoadFileFromCommandLine);
                Cursor = Cursors.Default;
            }
        }
        #endregion

        #region print_Report
        /// <summary>
        /// Each report menu item picks a report type and an output mode. The datasheet and
        /// parameter-enum reports open as a preview, and the others write to an output file.
        /// </summary>
        private void PrintC_toolStripMenu_Click(object sender, EventArgs e)
        {
            ReportPrintProcedure((byte)ClassReport.ReportType.PM_Config, (byte)ReportMode.Output_File, false);
        }
        private void PrintD_toolStripMenu_Click(object sender, EventArgs e)
        {
            ReportPrintProcedure((byte)ClassReport.ReportType.Datasheet, (byte)ReportMode.Preview, false);
        }
        private void PrintE_toolStripMenu_Click(object sender, EventArgs e)
        {
            ReportPrintProcedure((byte)ClassReport.ReportType.Documentation, (byte)ReportMode.Output_File, false);
        }

        private void PrintF_toolStripMenu_Click(object sender, EventArgs e)
        {
            ReportPrintProcedure((byte)ClassReport.ReportType.NetworkVariable, (byte)ReportMode.Output_File, false);
        }

        private void PrintG_toolStripMenu_Click(object sender, EventArgs e)
        {
            ReportPrintProcedure((byte)ClassReport.ReportType.Alarm_History_Parameter, (byte)ReportMode.Output_File, false);
        }

        /// <summary>
        /// Report Lib Description
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PrintV_toolStripMenu_Click(object sender, EventArgs e)
        {
            ReportPrintProcedure((byte)ClassReport.ReportType.LibDescription, (byte)ReportMode.Output_File, false);
        }

        /// <summary>
        /// Report Parameters Enum
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PrintEnum_MenuItem_Click(object sender, EventArgs e)
        {
            ReportPrintProcedure((byte)ClassReport.ReportType.ParametersEnum, (byte)ReportMode.Preview, false);
        }
        #endregion

        #region frmReport Procedure
        //Not used from background
        public void ReportPrintProcedure(byte reportType, byte reportMode, bool background)
        {
            if (mcxData.MenuList.Count <= 1) //no menu?? error on import
            {
                MessageBox.Show("No valid project!", "Attention",
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            
            frmReport report = frmOne_SetPrintReport(reportType, reportMode, background);
            report.ShowDialog();
        }
        /// <summary>
        /// Used from background
        /// </summary>
        /// <param name="reportType"></param>
        /// <param name="reportMode"></param>
        /// <param name="background"></param>
        /// <param name="outStrTitle"></param>
        /// <param name="outStrFileName"></param>
        public void ReportPrintProcedure(byte reportType, byte reportMode, bool background, string outStrTitle, string outStrFileName)
        {
            if (mcxData.MenuList.Count <= 1) //no menu?? error on import
            {
                MessageBox.Show("No valid project!", "Attention",
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            
            frmReport report = frmOne_SetPrintReport(reportType, reportMode, background);
            report._OutStrFileName = outStrFileName;
            report._OutStrTitle = outStrTitle;
            report.ShowDialog();
        }
        /// <summary>
        /// Builds the report form: a background report uses the constructor that takes true. The
        /// form gets the type, the mode, the project file name taken from the current project path,
        /// and the form's own mcxData object to report on.
        /// </summary>
        private frmReport frmOne_SetPrintReport(byte reportType, byte reportMode, bool background)
        {
            frmReport report;
            if(background)
                report = new frmReport(true);
            else
                report = new frmReport();
            
            report.ReportType = reportType;
            report.ReportMode = reportMode;
            report.McxsReportFileName = GetFileFromFileDirPath(m_CurrentXmlFile);

            report.mcxDataReport = mcxData;
            return report;
        }
        #endregion
    }
}
