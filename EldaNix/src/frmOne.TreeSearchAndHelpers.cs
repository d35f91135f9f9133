/*
 * Reads the form's grids and text boxes into the shared mcxData model, finds which parameter comes
 * before a menu key in the menu tree, and holds small path, number-format and registry helpers.
 * GetMcxDataClass drives the gathering: it copies the application fields and language checks, then
 * calls the per-section readers in a fixed order. Parameters are gathered ahead of the input and
 * output readers, which translate visibility rules against mcxData.ParamList. The analog and
 * digital input readers clear their function list, rebuild it row by row, and then rebuild a
 * config list whose rows look up their define by description in that new list. Settings are saved
 * and loaded under the current user's registry hive, and the copy/paste handlers of both grids
 * share p_RowToCopy and p_RowToPaste between clicks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using Microsoft.Win32;
using VelneLin;
using LandeTec;
using ICSharpCode.SharpZipLib.Zip;

namespace EldaNix
{
    public partial class frmOne : Form
    {
        #region Common sub/function

        #region Treeview
        /// <summary>
        /// Walks the root's children in order and keeps the ID of the last parameter met before the
        /// key node whose Tag equals menuID, then maps that ID to a parameter index, or returns -1
        /// if no parameter comes first. Example: children A (PAR_ tags 5, 7) and B (no PAR_
        /// children, sub-node C with PAR_ 9, then a KEY_ node tagged 12). For menuID 12, A sets 7,
        /// B is searched, C sets 9, the key stops the walk, and FindParameterIndex(9) is returned.
        /// </summary>
        private int GetIndexParamFromTreeView(int menuID)
        {
            int index = 0;
            int paramID = -1;

            // The walk starts at the first root node. Node names carry a KEY_ or PAR_ prefix, and
            // Tag holds the int ID compared here.
            TreeNode itemNode = treeViewMenu.Nodes[0];
            for (int j = 0; j < itemNode.Nodes.Count ; j++)
            {
                // The key is checked before its own parameters are read, so parameters under the
                // matching key never count.
                if ((itemNode.Nodes[j].Name.Substring(0, 4) == "KEY_") && ((int)(itemNode.Nodes[j].Tag) == menuID))
                    break;
                int foundPar = GetLastParamIDForNode(itemNode.Nodes[j]);
                // Only positive IDs replace the running value. A node whose last PAR_ tag is 0 or
                // negative keeps the earlier value and, since it is not -1, is not searched below
                // either.
                if (foundPar > 0) paramID = foundPar;

                if (foundPar == -1)  // The node has not explicit pars, search in sub-nodes
                {
                    // paramID is passed by ref, so the recursion keeps updating the same last-seen
                    // value. A return of 0 means the key was reached somewhere in this subtree.
                    int searchPar = SearchInTreeViewMenu(menuID, itemNode.Nodes[j], ref paramID);
                    if (searchPar == 0)  // Found key
                        break;
                }
            }


            // The -1 sentinel skips FindParameterIndex when no parameter came before the key.
            if (paramID == -1) index = -1;
            else index = FindParameterIndex(paramID);
            return index;
        }

        /// <summary>
        /// Same walk as GetIndexParamFromTreeView, but it stops at targetMenuID, and insertFlag
        /// decides whether the key's own parameters count. With insertFlag the result is the last
        /// parameter before the key. Without it, the key's own last PAR_ child, or the last one in
        /// its subtree, is included. If the key KEY_12 holds PAR_ 11 after a sibling with PAR_ 9,
        /// insertFlag gives 9 and no flag gives 11.
        /// </summary>
        private int GetIndexParamFromNodeTreeView(int menuID, int targetMenuID, bool insertFlag)
        {
            int index = 0;
            int paramID = -1;

            int foundPar;

            TreeNode itemNode = treeViewMenu.Nodes[0];
            for (int j = 0; j < itemNode.Nodes.Count; j++)
            {
                // The insert case checks the root-level key here, before its parameters are read;
                // without insertFlag the root-level key is checked after its parameters, below.
                if (insertFlag && (itemNode.Nodes[j].Name.Substring(0, 4) == "KEY_") && ((int)(itemNode.Nodes[j].Tag) == targetMenuID))
                    break;
                // foundPar is -1 when the node has no PAR_ children, which sends the search into
                // its sub-nodes below.
                if (insertFlag)
                    foundPar = GetLastParamIDForNode(itemNode.Nodes[j]);
                else
                    foundPar = GetLastParamIDForNode(itemNode.Nodes[j]);

                if (foundPar > 0)
                {
                    paramID = foundPar;
                }
                if (foundPar == -1)  // The node has not explicit pars, search in sub-nodes
                {
                    // Below the root level, keys are compared by the number after the KEY_ prefix
                    // in the node name, not by Tag.
                    int searchPar = SearchParamIndexInTreeViewMenu(targetMenuID, itemNode.Nodes[j], ref paramID, insertFlag);
                    if (searchPar == 0)  // Found key and last parameter
                        break;
                }
                // Because this check comes after the subtree search, a root-level key with no
                // parameters of its own still contributes the last parameter found beneath it.
                if (!insertFlag && (itemNode.Nodes[j].Name.Substring(0, 4) == "KEY_") && ((int)(itemNode.Nodes[j].Tag) == targetMenuID))
                    break;
            }

            if (paramID == -1) index = -1;
            else index = FindParameterIndex(paramID);

            return index;
        }

        // Enhanced verion of SearchInTreeViewMenu for Insert feature
        private int SearchParamIndexInTreeViewMenu(int menuID, TreeNode itemNode, ref int paramID, bool insertFlag)
        {
            // Returns 0 once the node named KEY_<menuID> is reached, and 1 when this subtree ends
            // without it. paramID carries the last positive PAR_ ID seen across every level of the
            // recursion. A node without children returns 1 at once.
            if (itemNode.Nodes.Count > 0)
            {
                int searchPar;
                int foundPar;
                for (int j = 0; j < itemNode.Nodes.Count; j++)
                {
                    // With insertFlag the key is matched before its own parameters are read. The
                    // name suffix is converted to an int, so KEY_12 gives 12, and compared with
                    // menuID.
                    if (insertFlag)
                        if ((itemNode.Nodes[j].Name.Substring(0, 4) == "KEY_") && (Convert.ToInt32(itemNode.Nodes[j].Name.Substring(4)) == menuID))
                            return 0;
                    if (insertFlag)
                        foundPar = GetLastParamIDForNode(itemNode.Nodes[j]);
                    else
                        foundPar = GetLastParamIDForNode(itemNode.Nodes[j]);

                    // Only positive IDs overwrite the shared value; -1 triggers the descent just
                    // below.
                    if (foundPar > 0) paramID = foundPar;
                    if (foundPar == -1)
                    {
                        searchPar = SearchParamIndexInTreeViewMenu(menuID, itemNode.Nodes[j], ref paramID, insertFlag);
                        if (searchPar == 0) return 0;
                    }
                    // Without insertFlag the match is tested last, after the key's own PAR_
                    // children and subtree have updated paramID.
                    if (!insertFlag)
                        if ((itemNode.Nodes[j].Name.Substring(0, 4) == "KEY_") && (Convert.ToInt32(itemNode.Nodes[j].Name.Substring(4)) == menuID))
                            return 0;
                }
            }
            // 1 tells the caller to continue with the next sibling.
            return 1;

        }

        /// <summary>
        /// Recursive step of GetIndexParamFromTreeView. It matches keys by Tag before reading a
        /// node's parameters, returns 0 when the key is found and 1 when the subtree is exhausted,
        /// and leaves the last positive parameter ID in paramID.
        /// </summary>
        private int SearchInTreeViewMenu(int menuID, TreeNode itemNode, ref int paramID)
        {
            if (itemNode.Nodes.Count > 0)
            {
                int searchPar;
                int foundPar;
                for (int j = 0; j < itemNode.Nodes.Count; j++)
                {
                    if ((itemNode.Nodes[j].Name.Substring(0, 4) == "KEY_") && ((int)(itemNode.Nodes[j].Tag) == menuID))
                        return 0;
                    foundPar = GetLastParamIDForNode(itemNode.Nodes[j]);
                    if (foundPar > 0)
                        paramID = foundPar;
                    // The search descends only into nodes without PAR_ children, so a node with
                    // its own parameters is taken as a whole and its sub-nodes are not searched
                    // for the key.
                    if (foundPar == -1)
                    {
                        searchPar = SearchInTreeViewMenu(menuID, itemNode.Nodes[j], ref paramID);
                        if (searchPar == 0) return 0;
                    }
                }
            }
            return 1;

        }

        #endregion

        #region Local functions

        /// <summary>
        /// Scans direct children only and keeps overwriting, so the Tag of the last PAR_ child
        /// wins, or -1 if there is none. For children PAR_ 5, KEY_ 8, PAR_ 7 the result is 7.
        /// </summary>
        private int GetLastParamIDForNode(TreeNode itemNode)
        {
            int retVal = -1;
            for (int j = 0; j < itemNode.Nodes.Count; j++)
            {
                if ((itemNode.Nodes[j].Name.Substring(0, 4) == "PAR_"))
                {
                    retVal = (int)(itemNode.Nodes[j].Tag);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Same scan, but it stops at the first PAR_ child: 5 for the children above, and -1 if
        /// there is none.
        /// </summary>
        private int GetFirstParamIDForNode(TreeNode itemNode)
        {
            int retVal = -1;
            for (int j = 0; j < itemNode.Nodes.Count; j++)
            {
                if ((itemNode.Nodes[j].Name.Substring(0, 4) == "PAR_"))
                {
                    retVal = (int)(itemNode.Nodes[j].Tag);
                    break;
                }
            }
            return retVal;
        }

        private string GetLanguageCode(int index)
        {
            // Indexes LanguageList directly, so an index outside its range throws
            // ArgumentOutOfRangeException.
            return mcxData.LanguageList[index].Code;
        }

        /// <summary>
        /// Formats a numeric string with a fixed number of decimals. When the text is not a number,
        /// it returns the Label of the parameter whose VariableName equals it. An unmatched name
        /// gives an empty string, and null or blank input gives "0".
        /// </summary>
        private string FormatParameterValue(string sInput, byte decimals)
        {
            string sOutput = string.Empty;
            string sFormat = string.Empty;
            double value;

            if (sInput == null || sInput.Trim() == string.Empty) return "0";

            // Builds a custom format such as "0.00" for decimals = 2: at least one integer digit
            // and exactly that many fraction digits, rounding any extra ones.
            sFormat = "0";
            if (decimals > 0)
            {
                sFormat += ".";
                for (int j = 0; j < decimals; j++)
                    sFormat += "0";
            }

            System.Globalization.NumberStyles styles;
            styles = System.Globalization.NumberStyles.AllowLeadingWhite |
                System.Globalization.NumberStyles.AllowTrailingWhite |
                System.Globalization.NumberStyles.AllowLeadingSign |
                System.Globalization.NumberStyles.AllowTrailingSign |
                System.Globalization.NumberStyles.AllowDecimalPoint |
                System.Globalization.NumberStyles.AllowThousands |
                System.Globalization.NumberStyles.AllowCurrencySymbol;

            System.Globalization.CultureInfo culture;
            // en-GB fixes "." as the decimal point and "," as the thousands separator for parsing,
            // whatever the machine's culture is.
            culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-GB");

            // Commas become dots first, so "12,5" and "12.5" both parse as 12.5. Text such as
            // "1,234.5" ends up with two dots and no longer parses, so it falls through to the
            // name lookup.
            sInput = sInput.Replace(",", ".");

            // ToString(format) uses the current culture, so the output separator follows the
            // machine settings. With decimals 2, 12.5 gives "12.50" under a culture that uses a
            // dot.
            if (double.TryParse(sInput, styles, culture, out value))
                sOutput = value.ToString(sFormat);
            else
            {
                // The lookup uses the comma-replaced text, so a variable name containing a comma
                // does not match.
                int foundIdx = mcxData.ParamList.FindIndex(param => param.VariableName == sInput);
                if (foundIdx >= 0)
                    sOutput = mcxData.ParamList[foundIdx].Label;
            }

            return sOutput;
        }

        /// <summary>
        /// Returns everything before the last backslash. For example, dir\sub\a.xml gives dir\sub,
        /// with no trailing separator.
        /// </summary>
        private string GetDirPathFromFilePath(string filePath)
        {
            string sOut = string.Empty;

            int iPos = filePath.LastIndexOf("\\");
            // With no backslash, FileInfo resolves the name against the current working directory,
            // so a bare a.xml yields that directory's full path.
            if (iPos < 0)
            {
                FileInfo fileInfo = new FileInfo(filePath);
                sOut = fileInfo.DirectoryName;
                return sOut;
            }
            sOut = filePath.Substring(0, iPos);
            return sOut;
        }

        /// <summary>
        /// Takes the text after the last backslash. dir\a.xml gives a.xml, a path with no backslash
        /// is returned whole, and a path ending in a backslash gives an empty string.
        /// </summary>
        private string GetFileFromFileDirPath(string filePath)
        {
            string sOut = string.Empty;
            int iPos = filePath.LastIndexOf("\\");
            int iLen = filePath.Length;
            if (iPos < 0) sOut = filePath;
            else
                sOut = filePath.Substring(iPos + 1, iLen - iPos - 1);
            return sOut;
        }

        /// <summary>
        /// Returns the text after the last dot, without the dot: b.tar.gz gives gz. No dot gives an
        /// empty string.
        /// </summary>
        private string GetExtFromFileDirPath(string filePath)
        {
            string sOut = string.Empty;
            int iPos = filePath.LastIndexOf(".");
            int iLen = filePath.Length;
            if (iPos < 0) sOut = string.Empty;
            else
                sOut = filePath.Substring(iPos + 1, iLen - iPos - 1);
            return sOut;
        }

        /// <summary>
        /// Cuts at the last dot, so b.tar.gz becomes b.tar. A path without a dot comes back
        /// unchanged.
        /// </summary>
        private string RemoveExtFromFileDirPath(string filePath)
        {
            string sOut = string.Empty;
            int iPos = filePath.LastIndexOf(".");
            int iLen = filePath.Length;
            if (iPos < 0) sOut = filePath;
            else
                sOut = filePath.Substring(0, iPos);
            return sOut;
        }

        /// <summary>
        /// FileInfo.Delete does nothing when the file is missing. Any exception it throws, for
        /// example for a file in use, goes to the caller.
        /// </summary>
        private void KillFile(string filepath)
        {
            FileInfo file = new FileInfo(filepath);
            file.Delete();
        }

        /// <summary>
        /// Creates the directory, including any missing parents, when it is absent. Returns the
        /// Exists value of the same DirectoryInfo.
        /// </summary>
        private bool DirectoryManager(string dirpath)
        {
            DirectoryInfo dir = new DirectoryInfo(dirpath);
            if (!dir.Exists) dir.Create();
            return dir.Exists;
        }

        private bool DirectoryExist(string dirpath)
        {
            // Null or empty paths return false here, because building a DirectoryInfo from an
            // empty string throws.
            if (dirpath == null || dirpath == "") return false;
            DirectoryInfo dir = new DirectoryInfo(dirpath);
            return dir.Exists;
        }



        /// <summary>
        /// Returns false only when the given version's value is greater than this program's. A
        /// value of 0 or less from GetVersionValue counts as compatible, and equal versions pass.
        /// </summary>
        private bool CheckEldaNixVersion(string EldaNixVersion)
        {
            int iEldaNixVersion = ConvertFromOlderFormat.GetVersionValue(EldaNixVersion, 2);
            if (iEldaNixVersion <= 0) return true;

            int iProgramVersion = ConvertFromOlderFormat.GetVersionValue(Program.ProgramVer, 2);
            if (iEldaNixVersion > iProgramVersion) return false;

            return true;
        }
        #endregion

        #region Specific MCX

        #region Boiler specific

        /// <summary>
        /// Saves the settings, including m_CurrentLanguage, before relabelling the form in that
        /// language.
        /// </summary>
        private void ActionLanguageMenu()
        {
            SaveKeyLocalMachine();
            ApplyStringsForLanguage();
        }

        /// <summary>
        /// Writes the settings as strings under SOFTWARE\&lt;upper-cased program name&gt; in the
        /// current user's hive, opening the key writable or creating it. First it copies the
        /// application type, MCX model and expansion from mcxAppCfg into the m_CurrentImport
        /// fields, so those fields also change in memory.
        /// </summary>
        public void SaveKeyLocalMachine()
        {
            // Store language configuration
            RegistryKey key = null;
            key = Registry.CurrentUser.OpenSubKey("SOFTWARE\\" + Program.ProgramName.ToUpper(), true);
            if (key == null) key = Registry.CurrentUser.CreateSubKey("SOFTWARE\\" + Program.ProgramName.ToUpper());


            m_CurrentImportType = mcxAppCfg.ApplicationType;
            m_CurrentImportMCX = mcxAppCfg.MCXModel;
            m_CurrentImportExpansion = mcxAppCfg.MCXExpansion;

            key.SetValue("Language", m_CurrentLanguage);
            // Level and ID are written with the same fixed values on every save.
            key.SetValue("Level", "0");
            key.SetValue("ID", "999");
            // ImportType is stored as decimal text, which ReadKeyLocalMachine converts back with
            // Convert.ToByte.
            key.SetValue("ImportType", m_CurrentImportType.ToString());
            key.SetValue("ImportMCX", m_CurrentImportMCX);
            key.SetValue("ImportExpansion", m_CurrentImportExpansion);
            key.SetValue("CompilePath", m_CurrentCompilePath);
            key.SetValue("CompileBatchFileName", m_OptionsCompileBatchFileName);
            key.Close();
        }


        /// <summary>
        /// Loads the saved settings and falls back to a default for each missing value. The key is
        /// opened read-only and created empty if absent. A first run therefore gets English, import
        /// type 0, MCX20, NO, an empty compile path and compile.bat.
        /// </summary>
        public void ReadKeyLocalMachine()
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey("SOFTWARE\\" + Program.ProgramName.ToUpper());
            if (key == null)
            {
                key = Registry.CurrentUser.CreateSubKey("SOFTWARE\\" + Program.ProgramName.ToUpper());
            }

            if (key != null)
            {
                m_CurrentLanguage = (string)key.GetValue("Language", "English");
                // The casts expect the string values SaveKeyLocalMachine writes. A value stored as
                // another registry type makes the cast throw InvalidCastException.
                m_CurrentImportType = Convert.ToByte((string)key.GetValue("ImportType", "0"));
                m_CurrentImportMCX = (string)key.GetValue("ImportMCX", "MCX20");
                m_CurrentImportExpansion = (string)key.GetValue("ImportExpansion", "NO");
                m_CurrentCompilePath = (string)key.GetValue("CompilePath", "");
                m_OptionsCompileBatchFileName = (string)key.GetValue("CompileBatchFileName", "compile.bat");
                // An empty stored batch name is replaced, so the batch file name is not empty
                // after reading.
                if (m_OptionsCompileBatchFileName == string.Empty)
                    m_OptionsCompileBatchFileName = "compile.bat";
                key.Close();
            }
            else
            {
                // Reached only if creating the key also returned null. The other settings fields
                // keep their current values.
                m_CurrentLanguage = "English";
            }
        }

        private void ReadMyResource()
        {
            // Opens the resource file named ResourceSet, resolved against the current directory,
            // and shows one message box per key/value entry.
            ResourceReader reader = new ResourceReader("ResourceSet");
            System.Collections.IDictionaryEnumerator enumerator = reader.GetEnumerator();
            while (enumerator.MoveNext())
            {
                MessageBox.Show(enumerator.Key + " - " + enumerator.Value);
            }
            reader.Close();

        }

        /// <summary>
        /// Sets the window title and the application group box caption for English, Italian or
        /// Russian. For any other language value the caption stays as it is, and the title becomes
        /// empty unless Program.OemToolVersion is set.
        /// </summary>
        private void ApplyStringsForLanguage()
        {

            string sTitle = "";
            if (m_CurrentLanguage == "English")
            {
                sTitle = "MCX Shape  -  Filename: " + m_CurrentXmlFile;
                groupBoxApp.Text = "Application Data";
            }
            else if (m_CurrentLanguage == "Italian")
            {
                sTitle = "MCX Shape - Nome del file: " + m_CurrentXmlFile;
                groupBoxApp.Text = "Dati dell'Applicativo";
            }
            else if (m_CurrentLanguage == "Russian")
            {
                sTitle = "MCX Shape - Параметры: " + m_CurrentXmlFile;
                groupBoxApp.Text = "Параметры";
            }

            if (!Program.OemToolVersion)
            {
                this.Text = sTitle;
            }
        }

        #endregion

        #region Copy/Paste


        // User string copy/paste menu

        private void toolStripMenuStringsAdd_Click(object sender, EventArgs e)
        {
            // Raising RowCount by one appends an empty row at the end of the strings grid.
            dataGridViewAppStrings.RowCount = dataGridViewAppStrings.RowCount + 1;
        }

        private void toolStripMenuStringsCopy_Click(object sender, EventArgs e)
        {
            if (dataGridViewAppStrings.CurrentCell == null) return;
            // Copy only records the source row index. Nothing is read until Paste passes it,
            // together with the current row, to CopyRows.
            p_RowToCopy = dataGridViewAppStrings.CurrentCell.RowIndex;
        }

        private void toolStripMenuStringsPaste_Click(object sender, EventArgs e)
        {
            if (dataGridViewAppStrings.CurrentCell == null) return;
            p_RowToPaste = dataGridViewAppStrings.CurrentCell.RowIndex;
            // p_RowToCopy holds whatever the last copy click in either grid stored, because both
            // grids share the field.
            CopyRows(dataGridViewAppStrings, p_RowToCopy, p_RowToPaste);
        }

        private void toolStripMenuStringsRemove_Click(object sender, EventArgs e)
        {
            if (dataGridViewAppStrings.CurrentCell == null) return;
            DialogResult result;
            result = MessageBox.Show("Do you want to remove the selected row?", "EldaNix", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.No)
                return;
            // The row removed is the current cell's row, read after the confirmation dialog
            // closes.
            dataGridViewAppStrings.Rows.RemoveAt(dataGridViewAppStrings.CurrentCell.RowIndex);
        }

        private void toolStripMenuCopyFirstElement_Click(object sender, EventArgs e)
        {
            if (dataGridViewAppStrings.CurrentCell == null) return;
            p_RowToCopy = dataGridViewAppStrings.CurrentCell.RowIndex;
            // Column 1 and the current row are passed to CopySelectedColToAllForRow. The row index
            // also stays in p_RowToCopy for a later Paste.
            CopySelectedColToAllForRow(dataGridViewAppStrings, 1, p_RowToCopy);
        }


        // Alarms copy/paste menu

        private void toolStripMenuAlarmsAdd_Click(object sender, EventArgs e)
        {
            // Appends an empty row at the end of the alarms grid, as in the strings grid.
            dataGridViewAlarms.RowCount = dataGridViewAlarms.RowCount + 1;
            if (mcxData.ParameterModbusAddressEditable)
            {

            }
        }

        private void toolStripMenuAlarmsInsert_Click(object sender, EventArgs e)
        {
            if (dataGridViewAlarms.CurrentCell == null) return;
            int iLastRowDef = dataGridViewAlarms.CurrentCell.RowIndex;
            // A current row of 0 makes the command do nothing.
            if (iLastRowDef > 0) InsertNewRow(dataGridViewAlarms, iLastRowDef);
        }

        private void toolStripMenuAlarmsCopy_Click(object sender, EventArgs e)
        {
            if (dataGridViewAlarms.CurrentCell == null) return;
            p_RowToCopy = dataGridViewAlarms.CurrentCell.RowIndex;
        }

        private void toolStripMenuAlarmsPaste_Click(object sender, EventArgs e)
        {
            if (dataGridViewAlarms.CurrentCell == null) return;
            p_RowToPaste = dataGridViewAlarms.CurrentCell.RowIndex;
            // The index may come from a copy made in the strings grid, since p_RowToCopy is
            // shared.
            CopyRows(dataGridViewAlarms, p_RowToCopy, p_RowToPaste);
        }

        private void toolStripMenuAlarmsRemove_Click(object sender, EventArgs e)
        {
            if (dataGridViewAlarms.CurrentCell == null) return;
            DialogResult result;
            result = MessageBox.Show("Do you want to remove the selected row?", "EldaNix", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.No)
                return;
            dataGridViewAlarms.Rows.RemoveAt(dataGridViewAlarms.CurrentCell.RowIndex);
        }

        private void toolStripMenuAlarmsCopyDesc_Click(object sender, EventArgs e)
        {
            if (dataGridViewAlarms.CurrentCell == null) return;
            p_RowToCopy = dataGridViewAlarms.CurrentCell.RowIndex;
            // The column range has one column per language, starting at m_AlarmFirstLanguageCol.
            // With the first at 4 and three languages, columns 4 to 6 are passed along with source
            // column 1.
            CopySelectedColToFieldsForRow(dataGridViewAlarms, 1, p_RowToCopy, m_AlarmFirstLanguageCol, m_AlarmFirstLanguageCol + mcxData.LanguageList.Count - 1);
        }
        #endregion        

        #endregion

        #endregion

        /// <summary>
        /// Copies every editable section of the form into mcxData in a fixed order, then warns
        /// about the first duplicated menu variable name. Any exception is written to the console
        /// and ends the method, so the sections after the failing step are not updated.
        /// </summary>
        public void GetMcxDataClass()
        {
            try
            {
                // Layer 0  -  Application
                mcxData.EldaNixVersion = Program.ProgramVer;
                mcxData.AppName = textBoxAppName.Text;
                mcxData.AppVersion = textBoxAppVersion.Text;
                mcxData.AppDescription = textBoxAppDescription.Text;

                mcxData.MCXModel = comboBoxMcxModel.Text;
                mcxData.MCXExpansion = comboBoxMcxExpansion.Text;

                // SelectedLanguage is the combo box position. It is used below as an index into
                // both LanguageList and the language list view.
                mcxData.SelectedLanguage = (byte)comboBoxLanguages.SelectedIndex;

                // Copies each list view check into LanguageList by position. If none is checked,
                // the selected language is checked in both, so the model leaves this step with at
                // least one language enabled.
                bool atLeastOneSelected = false;
                for (int k = 0; k < listViewLanguages.Items.Count; k++)
                {
                    mcxData.LanguageList[k].Checked = listViewLanguages.Items[k].Checked;
                    if (mcxData.LanguageList[k].Checked) atLeastOneSelected = true;
                }
                if (!atLeastOneSelected)
                {
                    mcxData.LanguageList[mcxData.SelectedLanguage].Checked = true;
                    listViewLanguages.Items[mcxData.SelectedLanguage].Checked = mcxData.LanguageList[mcxData.SelectedLanguage].Checked;
                }
                

                // A null or blank MyKFilesPath gets a default value; any other value is kept.
                if ((mcxData.MyKFilesPath == null) || (mcxData.MyKFilesPath.Trim() == string.Empty)) mcxData.MyKFilesPath = "0:/MyKFiles";

                // Parameters are gathered before the I/O readers, which translate visibility rules
                // against mcxData.ParamList.
                GetMcxData_Parameters();
                GetMcxData_AnalogInput();
                GetMcxData_DigitalInput();
                GetMcxData_AnalogOutput();
                GetMcxData_DigitalOutput();

                GetMcxData_GeneralStrings();
                GetMcxData_Alarms();
                GetMcxData_Functionalities();

                UpgradeLanguageCodesMcxData_Menu();

                // Check for Duplicated Variable Name for Menu
                for (int i = 0; i < mcxData.MenuList.Count - 1; i++)
                {
                    // For each entry with a non-empty name, the inner loop looks for the same name
                    // further down. The first repeat found shows one warning and ends the check,
                    // so later duplicates are not reported. With names A, B, A, B only A is named.
                    int firstFound = -1;
                    for (int j = i + 1; j < mcxData.MenuList.Count; j++)
                    {
                        if (mcxData.MenuList[i].VariableName != null && mcxData.MenuList[i].VariableName != string.Empty)
                        {
                            if (mcxData.MenuList[j].VariableName == mcxData.MenuList[i].VariableName)
                            {
                                firstFound = i;
                                break;
                            }
                        }
                    }
                    if (firstFound >= 0)
                    {
                        MessageBox.Show("Variable Name <" + mcxData.MenuList[firstFound].VariableName + "> is duplicated in Menu List!", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged to the console. The caller gets no signal that the model
                // was only partly updated.
                Console.WriteLine(ex);
            }
        }

        #region Get data

        #region AI
        /// <summary>
        /// Rebuilds AIFunctionList from the function grid, then the per-input configuration from
        /// the config grid, which looks up defines in the list just built.
        /// </summary>
        private void GetMcxData_AnalogInput()
        {
            // Layer 1 - AnalogInput (GridView)
            mcxData.AnalogInputInstance.AIFunctionList.Clear();
            IOFunction functionItem;
            for (int i = 0; i < dataGridViewAIFunctions.RowCount; i++)
            {
                functionItem = new IOFunction();
                // FunctionID is the grid row index, counted over every row, so dropped rows leave
                // gaps. If row 1 is incomplete, rows 0 and 2 keep IDs 0 and 2.
                functionItem.FunctionID = i;
                DataGridViewRow rowData = dataGridViewAIFunctions.Rows[i];

                functionItem.FunctionCode = (string)rowData.Cells[0].Value;
                functionItem.FunctionDescription = (string)rowData.Cells[1].Value;

                string functionDefine = (string)rowData.Cells[2].Value;
                // Row 0 is the not-used entry. Its define is forced to AI_Not_Used unless the
                // model allows a custom define for it.
                if (i == 0 && !mcxData.UseCustomDefineForNotUsedIO) functionDefine = "AI_Not_Used";
                functionItem.FunctionDefine = functionDefine;
                functionItem.Dependence = (string)rowData.Cells[3].Value;

                string visibility = (string)rowData.Cells[AIGridVisibilityColumn.Index].Value;
                // The rule is standardized, then translated in place against the parameter list
                // through the ref argument. An empty result is stored as null.
                visibility = ConversionBasic.StandardizeRule(visibility);
                ConversionBasic.TranslateRule(mcxData.ParamList, visibility, 0, ref visibility);
                if (visibility != "") functionItem.Visibility = visibility; else functionItem.Visibility = null;
                
                functionItem.Decimals = (byte)UsefulFunctions.ParseIntWithDecimal((string)rowData.Cells[AIGridDecimalsColumn.Index].Value);
                functionItem.Unit = (string)rowData.Cells[AIGridUnitColumn.Index].Value;

                functionItem.ModbusIndex = 0;
                // An empty Modbus cell leaves index 0. A filled cell is unboxed as int, so it must
                // hold an int value.
                if (rowData.Cells[AIGridModbus.Index].Value != null)
                    functionItem.ModbusIndex = (int)rowData.Cells[AIGridModbus.Index].Value;
                // Empty unit and IO-type strings are stored as null rather than as empty strings.
                if (functionItem.Unit == "") functionItem.Unit = null;
                functionItem.IOTypeAllowed = (string)rowData.Cells[AIGridIOTypeColumn.Index].Value;
                if (functionItem.IOTypeAllowed == "") functionItem.IOTypeAllowed = null;
                functionItem.DefaultMin = UsefulFunctions.ParseIntWithDecimal((string)rowData.Cells[AIGridDefaultMinColumn.Index].Value);
                functionItem.DefaultMax = UsefulFunctions.ParseIntWithDecimal((string)rowData.Cells[AIGridDefaultMaxColumn.Index].Value);
                functionItem.DefaultType = (string)rowData.Cells[AIGridDefaultTypeColumn.Index].Value;
                // An empty default type and the text NO both mean no default and are stored as
                // null.
                if (functionItem.DefaultType == "" ||functionItem.DefaultType == "NO") functionItem.DefaultType = null;

                // One description per language, in LanguageList order, is read from columns named
                // MLDescriptionColumn_0, MLDescriptionColumn_1 and so on. Each of these columns
                // must exist in the grid.
                for (int k = 0; k < mcxData.LanguageList.Count; k++)
                {
                    LanguageDescription languageDescription = new LanguageDescription();
                    languageDescription.LanguageID = mcxData.LanguageList[k].Code;
                    languageDescription.Description = (string)rowData.Cells["MLDescriptionColumn_" + k.ToString()].Value;
                    functionItem.LanguageDescriptionList.Add(languageDescription);
                }
                // A missing main description is taken from the first language's text, which may
                // itself be null.
                if ((functionItem.FunctionDescription == null || functionItem.FunctionDescription == "") && functionItem.LanguageDescriptionList.Count >= 1)
                    functionItem.FunctionDescription = functionItem.LanguageDescriptionList[0].Description;

                functionItem.WizardPriority = UsefulFunctions.ParseIntWithDecimal((string)rowData.Cells[AIGridConfigPriority.Index].Value);
                functionItem.WizardPreferredPin = UsefulFunctions.ParseIntWithDecimal((string)rowData.Cells[AIGridConfigPreferredPin.Index].Value);



                // Only rows with a non-empty code, description and define enter the list. The rest
                // are dropped without notice.
                if (functionItem.FunctionCode != null && functionItem.FunctionDescription != null && functionItem.FunctionDefine != null &&
                    functionItem.FunctionCode != string.Empty && functionItem.FunctionDescription != string.Empty && functionItem.FunctionDefine != string.Empty)
                {
                    mcxData.AnalogInputInstance.AIFunctionList.Add(functionItem);
                }
            }
            mcxData.AnalogInputInstance.AvailableAnalogInputNumber = m_numTotAI;

            // Runs after the function list is complete, because each config row resolves its
            // define by matching descriptions in it.
            frmOne_updateAIcfgFromGridView();

        }

        private void frmOne_updateAIcfgFromGridView()
        {
            // Clears and refills the config list with one entry per grid row, skipping none and
            // numbering them from 1.
            mcxData.AnalogInputInstance.AIConfigList.Clear();
            AnalogInputConfig aiConfig;
            for (int i = 0; i < dataGridViewAIConfig.RowCount; i++)
            {
                aiConfig = new AnalogInputConfig();
                aiConfig.Index = i + 1;
                DataGridViewRow rowData = dataGridViewAIConfig.Rows[i];

                frmOne_convertRowToAIcfg(aiConfig, rowData);

                mcxData.AnalogInputInstance.AIConfigList.Add(aiConfig);
            }
        }

        /// <summary>
        /// The input's define is found by matching the row's description against the function list,
        /// falling back to the first function's define; an empty list leaves it empty.
        /// </summary>
        public void frmOne_convertRowToAIcfg(AnalogInputConfig itemAIcfg, DataGridViewRow row)
        {
            itemAIcfg.TypeCode = (string)row.Cells[ColumnOTAIType.Index].Value;
            string currentFunctionDescription = (string)row.Cells[2].Value;
            itemAIcfg.VariableName = mcxData.AnalogInputInstance.AIFunctionList.Count > 0 ? mcxData.AnalogInputInstance.AIFunctionList[0].FunctionDefine : "";
            // The first function whose description equals the cell text wins, so duplicate
            // descriptions map to the earlier row's define.
            foreach (IOFunction foundIOFunction in mcxData.AnalogInputInstance.AIFunctionList)
            {
                if (foundIOFunction.FunctionDescription == currentFunctionDescription)
                {
                    itemAIcfg.VariableName = foundIOFunction.FunctionDefine;
                    break;
                }
            }
            // Convert turns a null cell into 0 or false. Non-numeric text throws, and when called
            // from GetMcxDataClass this ends the whole gathering.
            itemAIcfg.DecimalNumber = Convert.ToInt32(row.Cells[5].Value);
            itemAIcfg.RangeMinPerc = Convert.ToSingle(row.Cells[6].Value);
            itemAIcfg.RangeMaxPerc = Convert.ToSingle(row.Cells[7].Value);
            itemAIcfg.Overrange = Convert.ToBoolean(row.Cells[8].Value);
            itemAIcfg.Filter = Convert.ToInt32(row.Cells[9].Value);
            // A filter outside 1 to 255 is reset to 1: 0 becomes 1, 300 becomes 1, and 40 stays
            // 40.
            if (itemAIcfg.Filter <= 0 || itemAIcfg.Filter > 255)
                itemAIcfg.Filter = 1;
            // Min, max and calibration use the decimal count read above, so DecimalNumber must be
            // set before these lines.
            itemAIcfg.MinValue = UsefulFunctions.FormatIntWithDecimal((string)row.Cells[3].Value, itemAIcfg.DecimalNumber);
            itemAIcfg.MaxValue = UsefulFunctions.FormatIntWithDecimal((string)row.Cells[4].Value, itemAIcfg.DecimalNumber);
            itemAIcfg.CalibrationValue = UsefulFunctions.FormatIntWithDecimal((string)row.Cells[AICalibrationColumn.Index].Value, itemAIcfg.DecimalNumber);


        }
        #endregion

        #region DI

        /// <summary>
        /// Same flow as the analog-input reader, without decimals, unit, IO type or default type.
        /// Its own try block logs any exception and returns, so GetMcxDataClass still goes on to
        /// the analog outputs.
        /// </summary>
        private void GetMcxData_DigitalInput()
        {
            try
            {
                mcxData.DigitalInputInstance.DIFunctionList.Clear();
                IOFunction functionItem;
                for (int i = 0; i < dataGridViewDIFunctions.RowCount; i++)
                {
                    DataGridViewRow rowData = dataGridViewDIFunctions.Rows[i];

                    functionItem = new IOFunction();
                    functionItem.FunctionID = i;
                    functionItem.FunctionCode = (string)rowData.Cells[0].Value;
                    functionItem.FunctionDescription = (string)rowData.Cells[1].Value;

                    // Row 0 gets DI_Not_Used unless custom defines for unused I/O are enabled.
                    if (i == 0 && !mcxData.UseCustomDefineForNotUsedIO)
                        functionItem.FunctionDefine = "DI_Not_Used";
                    else
                        functionItem.FunctionDefine = (string)rowData.Cells[2].Value;

                    functionItem.Dependence = (string)rowData.Cells[3].Value;

                    string visibility = (string)rowData.Cells[DIGridVisibilityColumn.Index].Value;
                    visibility = ConversionBasic.StandardizeRule(visibility);
                    ConversionBasic.TranslateRule(mcxData.ParamList, visibility, 0, ref visibility);
                    if (visibility != "") functionItem.Visibility = visibility; else functionItem.Visibility = null;

                    functionItem.ModbusIndex = 0;
                    if (rowData.Cells[DIGridModbus.Index].Value != null)
                        functionItem.ModbusIndex = (int)rowData.Cells[DIGridModbus.Index].Value;

                    for (int j = 0; j < mcxData.LanguageList.Count; j++)
                    {
                        LanguageDescription languageDescription = new LanguageDescription();
                        languageDescription.LanguageID = mcxData.LanguageList[j].Code;
                        languageDescription.Description = (string)rowData.Cells["MLDescriptionColumn_" + j.ToString()].Value;
                        functionItem.LanguageDescriptionList.Add(languageDescription);
                    }
                    if ((functionItem.FunctionDescription == null || functionItem.FunctionDescription == "") && functionItem.LanguageDescriptionList.Count >= 1)
                        functionItem.FunctionDescription = functionItem.LanguageDescriptionList[0].Description;

                    // DefaultMin holds whatever GetListBoxIndex returns for the polarity cell, not
                    // a numeric minimum.
                    functionItem.DefaultMin = GetListBoxIndex(rowData.Cells[DIGridDefaultPolarityColumn.Index]);
                    functionItem.WizardPriority = UsefulFunctions.ParseIntWithDecimal((string)rowData.Cells[DIGridConfigPriority.Index].Value);
                    functionItem.WizardPreferredPin = UsefulFunctions.ParseIntWithDecimal((string)rowData.Cells[DIGridConfigPreferredPin.Index].Value);

                    if (functionItem.FunctionCode != null && functionItem.FunctionDescription != null && functionItem.FunctionDefine != null &&
                        functionItem.FunctionCode != string.Empty && functionItem.FunctionDescription != string.Empty && functionItem.FunctionDefine != string.Empty)
                    {
                        mcxData.DigitalInputInstance.DIFunctionList.Add(functionItem);
                    }
                }
                mcxData.DigitalInputInstance.AvailableDigitalInputNumber = m_numTotDI;

                // Runs after DIFunctionList is complete, because config rows look up their define
                // by description in it.
                frmOne_updateDIcfgFromGridView();

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Builds one DigitalIOConfig per config row, with Index counted from 1 and no row skipped.
        /// </summary>
        private void frmOne_updateDIcfgFromGridView()
        {
            mcxData.DigitalInputInstance.DIConfigList.Clear();
            DigitalIOConfig diConfig;
            for (int i = 0; i < dataGridViewDIConfig.RowCount; i++)
            {
                diConfig = new DigitalIOConfig();
                diConfig.Index = i + 1;
                DataGridViewRow rowData = dataGridViewDIConfig.Rows[i];

                string polarity = (string)rowData.Cells[1].Value;
                // Polarity is 1 only for the text N.O., compared trimmed and case-insensitively,
                // so " n.o. " also counts. N.C., other text, empty or null all give 0.
                if (!String.IsNullOrEmpty(polarity) && (polarity.ToUpper().Trim() == "N.O."))
                    diConfig.Polarity = 1;
                else
                    diConfig.Polarity = 0;

                string currentFunctionDescription = (string)rowData.Cells[2].Value;
                
                // An empty function list leaves the name empty.
                diConfig.VariableName = mcxData.DigitalInputInstance.DIFunctionList.Count > 0 ? mcxData.DigitalInputInstance.DIFunctionList[0].FunctionDefine : "";
                // The first description match wins, as for analog inputs. With no match, the first
                // function's define stays.
                foreach (IOFunction foundIOFunction in mcxData.DigitalInputInstance.DIFunctionList)
                {
                    if (foundIOFunction.FunctionDescription == currentFunctionDescription)
                    {
                        diConfig.VariableName = foundIOFunction.FunctionDefine;
                        break;
                    }
                }

                mcxData.DigitalInputInstance.DIConfigList.Add(diConfig);
            }
        }



        #endregion

        #region AO
        /// <summary>
        /// Analog-output counterpart of the analog-input reader. It has no try block of its own, so
        /// a failing conversion ends GetMcxDataClass before the remaining sections.
        /// </summary>
        private void GetMcxData_AnalogOutput()
        {
            // Layer 4 - AnalogOutput (GridView)
            mcxData.AnalogOutputInstance.AOFunctionList.Clear();
            IOFunction functionItem;
            for (int i = 0; i < dataGridViewAOFunctions.RowCount; i++)
            {
                functionItem = new IOFunction();
                functionItem.FunctionID = i;
                DataGridViewRow rowData = dataGridViewAOFunctions.Rows[i];

                functionItem.FunctionCode = (string)rowData.Cells[0].Value;
                functionItem.FunctionDescription = (string)rowData.Cells[1].Value;

                // Row 0 gets AO_Not_Used unless custom defines are enabled, as in the input
                // readers.
                if (i == 0 && !mcxData.UseCustomDefineForNotUsedIO)
                    functionItem.FunctionDefine = "AO_Not_Used";
                else
                    functionItem.FunctionDefine = (string)rowData.Cells[2].Value;

                functionItem.Dependence = (string)rowData.Cells[3].Value;

                string visibility = (string)rowData.Cells[AOGridVisibilityColumn.Index].Value;
                visibility = ConversionBasic.StandardizeRule(visibility);
                ConversionBasic.TranslateRule(mcxData.ParamList, visibility, 0, ref visibility);
                if (visibility != "") functionItem.Visibility = visibility; else functionItem.Visibility = null;
                
                // Convert.ToByte turns a null cell into 0. Empty, non-numeric or out-of-range text
                // throws.
                functionItem.Decimals = Convert.ToByte((string)rowData.Cells[AOGridDecimalsColumn.Index].Value);
                functionItem.Unit = (string)rowData.Cells[AOGridUnitColumn.Index].Value;
                if (functionItem.Unit == "") functionItem.Unit = null;
                functionItem.IOTypeAllowed = (string)rowData.Cells[AOGridIOTypeColumn.Index].Value;
                if (functionItem.IOTypeAllowed == "") functionItem.IOTypeAllowed = null;

                functionItem.DefaultType = (string)rowData.Cells[AOGridDefaultTypeColumn.Index].Value;
                if (functionItem.DefaultType == "" ||functionItem.DefaultType == "NO") functionItem.DefaultType = null;

                functionItem.ModbusIndex = 0;
                if (rowData.Cells[AOGridModbus.Index].Value != null)
                    functionItem.ModbusIndex = (int)rowData.Cells[AOGridModbus.Index].Value;

                // Languages
                for (int k = 0; k < mcxData.LanguageList.Count; k++)
                {
                    LanguageDescription languageDescription = new LanguageDescription();
                    languageDescription.LanguageID = mcxData.LanguageList[k].Code;
                    languageDescription.Description = (string)rowData.Cells["MLDescriptionColumn_" + k.ToString()].Value;
                    functionItem.LanguageDescriptionList.Add(languageDescription);
                }
                if ((functionItem.FunctionDescription == null || functionItem.FunctionDescription == "") && functionItem.LanguageDescriptionList.Count >= 1)
                    functionItem.FunctionDescription = functionItem.LanguageDescriptionList[0].Description;

                functionItem.WizardPriority = UsefulFunctions.ParseIntWithDecimal((string)rowData.Cells[AOGridConfigPriority.Index].Value);
                functionItem.WizardPreferredPin = UsefulFunctions.ParseIntWithDecimal((string)rowData.Cells[AOGridConfigPreferredPin.Index].Value);


                // As for inputs, only rows with a non-empty code, description and define are kept,
                // while FunctionID still counts every grid row.
                if (functionItem.FunctionCode != null && functionItem.FunctionDescription != null && functionItem.FunctionDefine != null &&
                    functionItem.FunctionCode != string.Empty && functionItem.FunctionDescription != string.Empty && functionItem.FunctionDefine != string.Empty)
                {
                    mcxData.AnalogOutputInstance.AOFunctionList.Add(functionItem);
                }
            }
            mcxData.AnalogOutputInstance.AvailableAnalogOutputNumber = m_numTotAO;

            // Runs last, after AOFunctionList has been rebuilt.
            frmOne_updateAOcfgFromGridView();

        }
        #endregion

        #endregion
    }
}
