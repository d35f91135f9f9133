/*
 * Moves project data between the form's model (mcxData) and Excel workbooks through Excel interop,
 * and merges in a project saved as XML. ReadXlsSheet reads a named sheet: it finds each wanted
 * column by its header text with FindColByDescr, then collects rows from row 2 until IsValidRow
 * finds a blank row. MergeWithExcelFile applies the rows of the "Menu" and "Parameters" sheets to
 * menu and parameter entries the project already has, through ApplyXlsMenuRow and
 * ApplyXlsParamRow. DecodeXlsFile builds new entries from the same two sheets, and
 * ExportMenuStructureToExcel writes a "Menu" sheet in the same column layout. Further helpers
 * compute packed alarm Modbus addresses and copy an alarm field by field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Office.Interop.Excel;
using System.ComponentModel;
using System.Xml.Serialization;
using VelneLin;


namespace EldaNix
{
	public partial class frmOne : System.Windows.Forms.Form 
	{
		#region Find a specific excel column
		/// <summary>
		/// Scans the range row by row, left to right, and returns the 1-based column of the first
		/// cell whose trimmed text equals Descr exactly, with case counting; a header found in any
		/// row is accepted.
		/// </summary>
		private int FindColByDescr (Range range ,String Descr)
		{
            String ContentCell;
            Range FindCell;

            for (int iRow = 1; iRow <= range.Rows.Count; iRow++)
            {
                for (int iCol = 1; iCol <= range.Columns.Count; iCol++)
                {
                    FindCell = range.Cells[iRow, iCol] as Range;
                    // Text is the cell's displayed text, so a formatted number is compared in its
                    // shown form.
                    ContentCell  = FindCell.Text.ToString().Trim();

                    if (ContentCell == Descr)
					{
						return (iCol);
					}
					
				}
			}
			// -1 marks a missing header; ReadXlsSheet turns such a column into empty strings for
			// every row.
			return(-1);
		}
		
		#endregion
        #region Verifica se è una riga valida 
		/*
		12/03/2012
		description: Verifica se è una riga valida 
		*/
		bool IsValidRow (Worksheet worksheet, int numRow)
		{
            Range FindCell;
            string celleA = string.Empty, celleB = string.Empty, celleC = string.Empty;
            FindCell= worksheet.Cells[numRow, 1] as Range;
            celleA = FindCell.Text.ToString(); 
            FindCell = worksheet.Cells[numRow, 2] as Range;
            celleB = FindCell.Text.ToString(); 
            FindCell= worksheet.Cells[numRow, 3] as Range;
            celleC = FindCell.Text.ToString(); 
            // A row counts only if one of columns A to C holds non-blank text; the sheet readers
            // stop at the first row that fails, so a blank row in the middle ends the read.
            if ((celleA.Trim() == string.Empty) && (celleB.Trim() == string.Empty) && (celleC.Trim() == string.Empty))
            {
				return(false);
			}
			else
				return (true);
		}
		#endregion

        private void mergeXLStoolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A project with one menu entry or none is refused before any workbook is opened.
            if (mcxData.MenuList.Count <= 1)
            {
                MessageBox.Show("No valid project!", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.InitialDirectory = m_CurrentCompilePath;
            openFileDialog.Filter = "XLS files (*.XLS)|*.XLS";
            openFileDialog.FilterIndex = 2;
            openFileDialog.RestoreDirectory = true;

            if (openFileDialog.ShowDialog() != DialogResult.OK)
                return;

            // The wait cursor and Refresh repaint the form before the interop call, which blocks
            // the UI thread until the merge ends.
            this.Cursor = Cursors.WaitCursor;
            this.Refresh();
            System.Threading.Thread.Sleep(1);

            MergeWithExcelFile(openFileDialog.FileName);

            this.Cursor = Cursors.Default;
        }
        
        private void MergeXmlFile()
        {
            // The dialog's overwrite options are copied into fields before MergeProcedure runs, so
            // they are set when the merge starts.
            frmMerge merge = new frmMerge(m_CurrentCompilePath, mcxData.ParameterModbusAddressEditable);
            DialogResult result = merge.ShowDialog(this);

            if (result == DialogResult.OK)
            {
                m_MergeXmlFile = merge.MergeFileName;
                m_MergeOverwriteMenuDescriptions = merge.OverwriteMenuDescriptions;
                m_MergeOverwriteParamsDescriptions = merge.OverwriteParamsDescriptions;
                m_MergeOverwriteAlarmsDescriptions = merge.OverwriteAlarmsDescriptions;
                m_MergeOverwriteStringsDescriptions = merge.OverwriteStringsDescriptions;
                m_MergeOverwriteIODescriptions = merge.OverwriteIODescriptions;
                m_MergeOverwriteLabels = merge.OverwriteLabels;
                m_MergeOverwriteLevel = merge.OverwriteLevel;
                m_MergeOverwriteKappa = merge.OverwriteKappa;
                m_MergeOverwriteVisibility = merge.OverwriteVisibility;
                m_MergeOverwriteRW = merge.OverwriteRW;
                m_MergeOverwriteModbusAddress = merge.OverwriteModbusAddress;

                XmlTextReader reader = null;
                try
                {
                    reader = new XmlTextReader(m_MergeXmlFile);
                    // With no resolver, external DTDs and entities referenced by the file are not
                    // fetched.
                    reader.XmlResolver = null;
                    XmlSerializer serializer = new XmlSerializer(typeof(EldaNixData));
                    // CanDeserialize checks that the root element matches EldaNixData, so an
                    // unrelated XML file gives a message instead of an exception.
                    if (serializer.CanDeserialize(reader))
                    {
                        mcxMerge = (EldaNixData)serializer.Deserialize(reader);
                        MergeProcedure();
                    }
                    else
                    {
                        MessageBox.Show("File not found or not compatible", "Attention!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                catch (FileNotFoundException)
                {
                    MessageBox.Show("File not found", "Attention!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                finally
                {
                    reader.Close();
                }
            }
        }
        
        /// <summary>
        /// Without packing, each alarm takes its own register: address = base + counter + 1 and bit
        /// = -1, e.g. base 100, counter 3 gives 104.
        /// </summary>
        private void CalculateNextAlarmModbusAddress(bool ExportAlarmsAsPackedArray, bool ExportAlarmsAsPackedArrayRBit, int ModbusBaseAddress, 
            int alarmCounter, out int nextModbusAddress, out int nextBitPos)
        {
            if (ExportAlarmsAsPackedArray)
            {
                if (ExportAlarmsAsPackedArrayRBit)
                {
                    // 11/12/2019 Se richiesto RBIT, aggiungo una variabile ad 8 bit
                    // se (alarmCounter / 16) è pari, aggiungo 1 altrimenti tolgo 1
                    int byteToSkip = alarmCounter / 16;
                    if ((byteToSkip % 2) == 0)
                        byteToSkip++;
                    else
                        byteToSkip--;

                    nextModbusAddress = ModbusBaseAddress + byteToSkip + 1;
                    
                    int modbusBit = alarmCounter % 16;
                    nextBitPos = modbusBit;
                }
                else
                {
                    // One register holds 16 alarms, so counter 17 lands at base + 2.
                    nextModbusAddress = ModbusBaseAddress + (alarmCounter / 16) + 1;

                    // 05/03/2019 Mentre i param_0_X, sono normali
                    // gli allarmi sono:
                    //  byte1  -  byte0        byte3  -  byte2      ecc.
                    // | 9 8 | A | 
                    int tempBit = alarmCounter % 16 + 8;
                    if (tempBit > 15)
                        tempBit %= 16;

                    nextBitPos = tempBit;
                }
            }
            else
            {
                nextModbusAddress = ModbusBaseAddress + alarmCounter + 1;
                nextBitPos = -1;
            }
        }
        
        private Alarm CopyAlarmItem(Alarm sourceAlarm)
        {
            // Only the properties assigned below are taken over; any other Alarm property keeps
            // the value new Alarm() gives it.
            Alarm alarmDest = new Alarm();

            // 11/12/2019 Bug, previsto proprietà nascosta
            alarmDest.Label = sourceAlarm.Label;

            alarmDest.Description = sourceAlarm.Description;
            alarmDest.LanguageDescriptionList = sourceAlarm.LanguageDescriptionList;
            alarmDest.AlarmEnabled = sourceAlarm.AlarmEnabled;
            alarmDest.ResetType = sourceAlarm.ResetType;
            alarmDest.SemiAutoPeriod = sourceAlarm.SemiAutoPeriod;
            alarmDest.StartupDelay = sourceAlarm.StartupDelay;
            alarmDest.SteadyDelay = sourceAlarm.SteadyDelay;
            alarmDest.ActiveWithUnitOff = sourceAlarm.ActiveWithUnitOff;
            alarmDest.AlarmRele = sourceAlarm.AlarmRele;
            alarmDest.WarningRele = sourceAlarm.WarningRele;
            alarmDest.Buzzer = sourceAlarm.Buzzer;
            alarmDest.CircuitOrSystem = sourceAlarm.CircuitOrSystem;
            alarmDest.Compressors = sourceAlarm.Compressors;
            alarmDest.FanOrPumpEvap = sourceAlarm.FanOrPumpEvap;
            alarmDest.FanOrPumpCond = sourceAlarm.FanOrPumpCond;
            alarmDest.Heaters = sourceAlarm.Heaters;
            alarmDest.ModbusIndex = sourceAlarm.ModbusIndex;
            alarmDest.VarMask = sourceAlarm.VarMask;
            alarmDest.VariableName = sourceAlarm.VariableName;
            alarmDest.Dependence = sourceAlarm.Dependence;
            alarmDest.VarType = sourceAlarm.VarType;

            return(alarmDest);
        }

        #region Excel project sheets
        /// <summary>
        /// Column names (row 1) of the two sheets that hold a project in a workbook: "Menu" and
        /// "Parameters". Each following row is one entry, up to the first row whose first three
        /// cells are empty. The "Menu" column of a parameter is the MenuID it belongs to.
        /// </summary>
        private static readonly string[] XlsMenuColumns = { "MenuID", "ParentID", "Label", "Description", "Level", "VariableName" };
        /// <summary>
        /// The position of each name in these arrays is the index used for that value in the row
        /// arrays read by ApplyXlsMenuRow and ApplyXlsParamRow, so reordering a list also means
        /// changing those indexes.
        /// </summary>
        private static readonly string[] XlsParamColumns = { "Menu", "Label", "Description", "Min", "Max", "Default", "Unit", "Decimals", "Level", "RW", "TextValues", "VariableName", "ModbusIndex" };

        private List<string[]> ReadXlsSheet(Sheets sheets, string sheetName, string[] columns)
        {
            Worksheet ws = (Worksheet)sheets[sheetName];
            // Column positions are looked up once per sheet; a header the sheet lacks yields -1.
            int[] col = Array.ConvertAll(columns, c => FindColByDescr(ws.UsedRange, c));
            List<string[]> rows = new List<string[]>();
            // Row 1 holds the headers, so data starts at row 2.
            for (int row = 2; IsValidRow(ws, row); row++)
                rows.Add(Array.ConvertAll(col, c => (c < 0) ? "" : (ws.Cells[row, c] as Range).Text.ToString().Trim()));
            return rows;
        }

        /// <summary>
        /// The non-empty cells of a sheet row overwrite the element; a description goes to the
        /// selected language too.
        /// </summary>
        private void ApplyXlsMenuRow(MenuElement m, string[] r)
        {
            // An empty cell leaves the existing value; non-numeric text makes Convert.ToInt32
            // throw FormatException, and Convert.ToByte also throws for numbers outside 0–255. The
            // MenuID in r[0] is not applied here, since callers use it to create or find the
            // element.
            if (r[1] != "") m.ParentID = Convert.ToInt32(r[1]);
            if (r[2] != "") m.Label = r[2];
            if (r[3] != "") m.Description = r[3];
            if (r[4] != "") m.Level = Convert.ToByte(r[4]);
            if (r[5] != "") m.VariableName = r[5];
            // The description text goes to Description and also into the language list.
            if (r[3] != "") SetXlsDescription(m.LanguageDescriptionList, r[3]);
        }

        private void ApplyXlsParamRow(Parameter p, string[] r)
        {
            // The parameter's "Menu" column becomes its ParentID.
            if (r[0] != "") p.ParentID = Convert.ToInt32(r[0]);
            if (r[1] != "") p.Label = r[1];
            if (r[2] != "") p.Description = r[2];
            if (r[3] != "") p.Min = r[3];
            if (r[4] != "") p.Max = r[4];
            if (r[5] != "") p.DefaultValue = r[5];
            if (r[6] != "") p.Unit = r[6];
            if (r[7] != "") p.Decimals = Convert.ToByte(r[7]);
            if (r[8] != "") p.Level = Convert.ToByte(r[8]);
            if (r[9] != "") p.RW = Convert.ToByte(r[9]);
            if (r[10] != "") p.TextValues = r[10];
            if (r[11] != "") p.VariableName = r[11];
            if (r[12] != "") p.ModbusIndex = Convert.ToInt32(r[12]);
            // Both the description and the text values get per-language entries, each in its own
            // list.
            if (r[2] != "") SetXlsDescription(p.LanguageDescriptionList, r[2]);
            if (r[10] != "") SetXlsDescription(p.LanguageTextValueList, r[10]);
        }

        /// <summary>
        /// A new element's list gets the text in every language; an existing one only in the
        /// selected language.
        /// </summary>
        private void SetXlsDescription(List<LanguageDescription> list, string text)
        {
            // An empty list is filled with one entry per language in mcxData.LanguageList, coded
            // by GetLanguageCode of its index.
            if (list.Count == 0)
            {
                for (int lang = 0; lang < mcxData.LanguageList.Count; lang++)
                {
                    LanguageDescription ld = new LanguageDescription();
                    ld.LanguageID = GetLanguageCode(lang);
                    ld.Description = text;
                    list.Add(ld);
                }
            }
            else
            {
                // Only entries whose LanguageID matches the selected language's code change; if
                // none match, the text is dropped.
                foreach (LanguageDescription ld in list)
                    if (ld.LanguageID == GetLanguageCode(mcxData.SelectedLanguage)) ld.Description = text;
            }
        }

        /// <summary>
        /// Builds a new project from the imported workbook (theSheets) and EldaNixAppCfg.xml
        /// (mcxAppCfg). Every decode type reads the same two sheets.
        /// </summary>
        private void DecodeXlsFile(byte decodeXlsType)
        {
            // InitializeNewProject runs first, and the application settings from mcxAppCfg are
            // then copied onto the fresh project.
            InitializeNewProject();
            mcxData.AppName = mcxAppCfg.AppName;
            mcxData.MCXModel = mcxAppCfg.MCXModel;
            mcxData.MCXExpansion = mcxAppCfg.MCXExpansion;
            mcxData.ApplicationType = mcxAppCfg.ApplicationType;
            mcxData.ApplicationSubtype = mcxAppCfg.ApplicationSubtype;
            mcxData.Multilanguages = mcxAppCfg.Multilanguages;
            mcxData.SelectedLanguage = mcxAppCfg.SelectedLanguage;

            foreach (string[] r in ReadXlsSheet(theSheets, "Menu", XlsMenuColumns))
            {
                MenuElement m = new MenuElement();
                // An empty or non-numeric MenuID cell throws here.
                m.MenuID = Convert.ToInt32(r[0]);
                m.Enabled = true;
                ApplyXlsMenuRow(m, r);
                // Rows with MenuID 0 or 1 are read and filled but not added to MenuList.
                if (m.MenuID > 1) mcxData.MenuList.Add(m);
            }
            int paramID = 0;
            foreach (string[] r in ReadXlsSheet(theSheets, "Parameters", XlsParamColumns))
            {
                Parameter p = new Parameter();
                // Pre-increment numbers parameters 1, 2, 3… in sheet order.
                p.ParamID = ++paramID;
                p.Enabled = true;
                ApplyXlsParamRow(p, r);
                mcxData.ParamList.Add(p);
            }
        }

        /// <summary>
        /// Takes over into the project what the workbook's sheets hold for its menus (by MenuID)
        /// and parameters (by variable name, else by label); entries the project lacks are skipped.
        /// </summary>
        private void MergeWithExcelFile(string xlsPath)
        {
            try
            {
                objExcelMerge = new Microsoft.Office.Interop.Excel.Application();
                // The third argument opens the workbook read-only.
                theWorkbookMerge = objExcelMerge.Workbooks.Open(xlsPath, 0, true, 5, "", "", true, XlPlatform.xlWindows, "\t", false, false, 0, true, 0, 0);
                theSheetsMerge = theWorkbookMerge.Worksheets;
                foreach (string[] r in ReadXlsSheet(theSheetsMerge, "Menu", XlsMenuColumns))
                {
                    // MenuIDs are matched by their string form, so a cell showing "5" matches 5,
                    // but "05" or "5.0" does not.
                    MenuElement m = mcxData.MenuList.Find(x => x.MenuID.ToString() == r[0]);
                    if (m != null) ApplyXlsMenuRow(m, r);
                }
                foreach (string[] r in ReadXlsSheet(theSheetsMerge, "Parameters", XlsParamColumns))
                {
                    // Only parameters whose Link is negative are candidates, matched by
                    // VariableName when that cell is filled, else by Label; Find returns the first
                    // match, so only one of several equal names is updated.
                    Parameter p = mcxData.ParamList.Find(x => x.Link < 0 && ((r[11] != "") ? x.VariableName == r[11] : x.Label == r[1]));
                    if (p != null) ApplyXlsParamRow(p, r);
                }
                // The workbook is closed without saving, and Excel is quit before the form is
                // redrawn with the merged values.
                theWorkbookMerge.Close(false, "", false);
                objExcelMerge.Quit();
                DrawMcxData();
            }
            catch (Exception ex)
            {
                // Any error, including a failed number conversion, ends the merge with a message;
                // rows applied before the error stay applied.
                MessageBox.Show(ex.Message, "Merge", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Writes the menu tree as the "Menu" sheet of a new workbook, which Import and Merge read
        /// back.
        /// </summary>
        private void ExportMenuStructureToExcel()
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.InitialDirectory = m_CurrentCompilePath;
            dlg.Filter = "XLS files (*.XLS)|*.XLS";
            dlg.FileName = "menu_structure";
            if (dlg.ShowDialog() != DialogResult.OK) return;

            // The workbook is new and empty, so its first worksheet is renamed to the sheet name
            // the readers look for.
            objExcel = new Microsoft.Office.Interop.Excel.Application();
            theWorkbook = objExcel.Workbooks.Add();
            worksheet = (Worksheet)theWorkbook.Worksheets[1];
            worksheet.Name = "Menu";
            // Row 1 gets the same header names that FindColByDescr searches for, so the file can
            // be read back.
            for (int c = 0; c < XlsMenuColumns.Length; c++) (worksheet.Cells[1, c + 1] as Range).Value2 = XlsMenuColumns[c];
            int row = 2;
            foreach (MenuElement m in mcxData.MenuList)
            {
                // Values follow the order of XlsMenuColumns so that each one falls under its
                // header.
                object[] values = { m.MenuID, m.ParentID, m.Label, m.Description, m.Level, m.VariableName };
                for (int c = 0; c < values.Length; c++) (worksheet.Cells[row, c + 1] as Range).Value2 = values[c];
                row++;
            }
            // The workbook is saved to the path chosen in the dialog, closed without saving again,
            // and Excel is quit.
            theWorkbook.SaveAs(dlg.FileName);
            theWorkbook.Close(false, "", false);
            objExcel.Quit();
        }
        #endregion
	}
}
