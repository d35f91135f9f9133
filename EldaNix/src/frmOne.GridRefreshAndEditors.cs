/*
 * Keeps the parameter, alarm and I/O grids and the menu tree in line with the current data after
 * an edit. Each row and tree node is shown, hidden or grayed by chaining three checks (dependence,
 * item visibility, parent menu visibility) and by the global hide and gray options. The same code
 * fills the I/O editor comboboxes with only the functions and I/O types a pin can take, and it
 * lets an I/O function be dragged onto a config grid. In online mode the parameter refresh also
 * picks the parameters of one menu to read. Row Tag values link the parts: an ID or a header
 * marker in the parameter grid, and the assigned pin in the I/O function grids.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using LandeTec;
using System.Drawing;

namespace EldaNix
{
    public partial class frmOne : Form
    {
        /// <summary>
        /// Writes the multilanguage strings into the block of columns that follows the language
        /// columns. For example, with m_ParamFirstLanguageCol = 5 and three languages,
        /// ml_string[0..2] go to columns 8, 9 and 10. ml_string must hold at least
        /// LanguageList.Count entries, or the indexer throws.
        /// </summary>
        private void ApplyNewTextValues(DataGridViewRow row, string NewTextValue, List<string> ml_string)
        {
            // aggiorna le variabili delle lingue
            for (int i = 0; i < mcxData.LanguageList.Count; i++)
            {
                row.Cells[m_ParamFirstLanguageCol + mcxData.LanguageList.Count + i].Value = ml_string[i];
            }
        }

        private void RefreshLineAppearanceAfterEnumListEdit(DataGridViewRow gridRow)
        {
            // A row counts as an enumeration only when the EnumList cell holds a non-empty string;
            // a null or non-string value means the row holds a plain numeric parameter.
            bool hasEnum = gridRow.Cells[ColumnEnumList.Index].Value is string && ((string) gridRow.Cells[ColumnEnumList.Index].Value) != "";

            gridRow.Cells[ColumnParMin.Index].ReadOnly = hasEnum;
            gridRow.Cells[ColumnParMax.Index].ReadOnly = hasEnum;
            // Unit stays locked below advanced access even without an enumeration, so only
            // advanced users can edit it on numeric rows.
            gridRow.Cells[ColumnUnit.Index].ReadOnly = hasEnum || (m_PermissionLevel != PermissionLevels.AdvancedAccess);

            if (hasEnum)
            {
                // An enumerated value has no numeric range or unit, so these cells are cleared
                // when an enum list is set.
                gridRow.Cells[ColumnParMin.Index].Value = null;
                gridRow.Cells[ColumnParMax.Index].Value = null;
                gridRow.Cells[ColumnUnit.Index].Value = null;
            }
            else
            {
                // When the enum list is removed, Min and Max get "0" only where they are empty, so
                // a range the user already typed is kept; Unit is not restored.
                if (gridRow.Cells[ColumnParMin.Index].Value == null)
                    gridRow.Cells[ColumnParMin.Index].Value = "0";

                if (gridRow.Cells[ColumnParMax.Index].Value == null)
                    gridRow.Cells[ColumnParMax.Index].Value = "0";
            }
        }

        /// <summary>
        /// Full visual refresh after a value changes, because any value can change dependence and
        /// visibility results elsewhere. The selected parameter row is remembered by its Tag ID and
        /// selected again after rows may have been hidden or shown.
        /// </summary>
        private void RefreshAppearanceAfterValueEdit()
        {
            // Stays 0 when no row is current, so the search below falls back to the first visible
            // row unless a row is tagged 0.
            int pastSelection = 0;
            if (dataGridViewParam.CurrentRow != null)
                pastSelection = (int)dataGridViewParam.CurrentRow.Tag;

            // refresh grid data and visibility
            RefreshDataGridViewData();

            // Menu tree nodes are grayed when either graying or hiding is on, since tree nodes are
            // never hidden here, only recolored.
            bool useGrayOut = Program.GlobalConfig.GrayUnusedParam || Program.HideUnusedParam;

            // update color of menu tree items
            foreach (MenuElement menu in mcxData.MenuList)
            {
                // Menu IDs below 1 are skipped and keep their color.
                if (menu.MenuID >= 1)
                {
                    // Tree nodes are looked up by key "KEY_" plus the menu ID, searching all
                    // levels; menus with no node are skipped.
                    TreeNode[] n = treeViewMenu.Nodes.Find("KEY_" + menu.MenuID, true);
                    if (n.Length == 0)
                        continue;
                    TreeNode node = n[0];

                    // test visibility to be printed into menu tree
                    bool isVisible = UsefulFunctions.IsValidForDependence(mcxData, menu.Dependence);
                    // The three checks run in order and stop at the first failure: dependence,
                    // then the item's own visibility rule, then whether its parent menu is
                    // visible.
                    if (isVisible)
                        isVisible = UsefulFunctions.IsItemVisible(mcxData, menu.Visibility);
                    if (isVisible)
                        isVisible = UsefulFunctions.IsMenuVisible(mcxData, menu.ParentID);

                    if (isVisible || !useGrayOut)
                        node.ForeColor = TColorTheme.ColorTheme.TreeMenuActiveItemColor;
                    else
                        node.ForeColor = TColorTheme.ColorTheme.TreeMenuDisabledItemColor;
                }
            }
            // After every menu node has its own color, this pass also takes into account menus
            // with no visible content; it starts from the first root node, so the tree must have
            // one.
            DisableMenuWithNoVisibleFromMenuTree(treeViewMenu.Nodes[0]);

            // update color of menu tree items
            if (!Program.HideParamOnMenuTree)
            {
                foreach (Parameter par in mcxData.ParamList)
                {
                    TreeNode[] ns = treeViewMenu.Nodes.Find("PAR_" + par.ParamID, true);
                    if (ns.Length == 0)
                        continue;
                    TreeNode n = ns[0];

                    // A linked parameter's node uses the visibility rules of the parameter it is
                    // linked to, the same substitution the grid refresh makes.
                    Parameter linkedPar = mcxData.getLinkedParameter(par);
                    if (linkedPar == null)
                        linkedPar = par;
                    // test visibility to be printed into menu tree
                    bool isVisible = UsefulFunctions.IsValidForDependence(mcxData, linkedPar.Dependence);
                    if (isVisible)
                        isVisible = UsefulFunctions.IsItemVisible(mcxData, linkedPar.Visibility);
                    if (isVisible)
                        isVisible = UsefulFunctions.IsMenuVisible(mcxData, linkedPar.ParentID);

                    if (isVisible || !useGrayOut)
                        n.ForeColor = TColorTheme.ColorTheme.TreeMenuActiveItemColor;
                    else
                        n.ForeColor = TColorTheme.ColorTheme.TreeMenuDisabledItemColor;
                }
            }

            for (int i = 0; i < dataGridViewAlarms.Rows.Count; i++)
            {
                DataGridViewRow row = dataGridViewAlarms.Rows[i];
                // Alarm rows are matched to AlarmList by position, so the grid must hold the
                // alarms in list order and AlarmList must have at least as many items as there are
                // rows.
                Alarm al = mcxData.AlarmList[i];

                // Alarms are judged on dependence only; they have no item visibility or menu
                // check.
                bool isVisible = UsefulFunctions.IsValidForDependence(mcxData, al.Dependence);
                // Row visibility is changed under a lock on the grid, the same one the parameter
                // refresh takes.
                lock (dataGridViewAlarms)
                {
                    if (Program.HideUnusedParam)
                        row.Visible = isVisible;
                    else
                        row.Visible = true;
                }
                if (isVisible || !Program.GlobalConfig.GrayUnusedParam)
                    row.DefaultCellStyle.ForeColor = TColorTheme.ColorTheme.NormalParamStyle.ForeColor;
                else
                    row.DefaultCellStyle.ForeColor = TColorTheme.ColorTheme.DisabledParamStyle.ForeColor;
            }

            // The four I/O function grids are refreshed after the menu and alarm updates, reusing
            // the same visibility logic per grid.
            RefreshAppearanceAfterValueEditForIO(dataGridViewAIFunctions, mcxData.AnalogInputInstance.AIFunctionList);
            RefreshAppearanceAfterValueEditForIO(dataGridViewAOFunctions, mcxData.AnalogOutputInstance.AOFunctionList);
            RefreshAppearanceAfterValueEditForIO(dataGridViewDIFunctions, mcxData.DigitalInputInstance.DIFunctionList);
            RefreshAppearanceAfterValueEditForIO(dataGridViewDOFunctions, mcxData.DigitalOutputInstance.DOFunctionList);

            bool found = false;
            // Selects the row whose Tag matches the parameter ID that was current before the
            // refresh.
            for (int i = 0; i < dataGridViewParam.Rows.Count; i++)
            {
                DataGridViewRow row = dataGridViewParam.Rows[i];
                if((int)row.Tag == pastSelection)
                {
                    dataGridViewParam.CurrentCell = row.Cells[0];
                    found = true;
                    break;
                }
            }
          
            if(!found)
            {
                // If that row no longer exists, the first visible row takes the selection, so the
                // grid still has a current cell after rows were hidden.
                for (int i = 0; i < dataGridViewParam.Rows.Count; i++)
                {
                    DataGridViewRow row = dataGridViewParam.Rows[i];
                    if (row.Visible)
                    {
                        dataGridViewParam.CurrentCell = row.Cells[0];
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes visibility and color of every parameter row and returns the parameters that
        /// online mode should read. Rows with a positive Tag are parameters, rows with a negative
        /// Tag are section headers; a header is shown only while at least one row below it, up to
        /// the next header, is visible.
        /// </summary>
        private List<Parameter> RefreshDataGridViewData()
        {
            bool anyNewVisibleRow = false;
            // Hides the floating value combobox, because the row it was placed over may disappear
            // or move.
            comboBoxParam.Visible = false;

            List<Parameter> ParamList2Read = new List<Parameter>();
            // update visibility of grids
            for (int i = 0; i < dataGridViewParam.Rows.Count; i++)
            {
                DataGridViewRow row = dataGridViewParam.Rows[i];
                int pID = (int)row.Tag;

                if (pID > 0)
                {
                    // A Tag whose ID no longer matches a parameter is skipped, leaving that row as
                    // it was.
                    Parameter par = mcxData.getParameterFromID(pID);
                    if (par == null)
                        continue;
                    // Passed by ref, so par may be replaced by the parameter it is linked to; the
                    // returned list is filled only in online mode.
                    bool isVisible = dataGridViewParamCheckVisible(ParamList2Read, ref par);
                    
                    // Rows are hidden only when a hide option is on or the form is online;
                    // otherwise every parameter row is forced visible and only the color marks
                    // unused ones.
                    if (Program.HideUnusedParam || Program.HideUnusedIOFn || _OnlineMode)
                    {
                        lock (dataGridViewParam)
                        {
                            // anyNewVisibleRow records a change in either direction, and it
                            // triggers the header pass below only when needed.
                            if (row.Visible != isVisible)
                            {
                                row.Visible = isVisible;
                                anyNewVisibleRow = true;
                            }
                        }
                    }
                    else
                        row.Visible = true;

                    if (isVisible || !Program.GlobalConfig.GrayUnusedParam)
                        row.DefaultCellStyle.ApplyColorToGridStyle(TColorTheme.ColorTheme.NormalParamStyle);
                    else
                        row.DefaultCellStyle.ApplyColorToGridStyle(TColorTheme.ColorTheme.DisabledParamStyle);
                }
            }

            // Example: Tags [-1, 5 hidden, 6 visible, -2, 7 hidden] give header -1 visible and
            // header -2 hidden. Each header's state is known only once the next header or the end
            // of the grid is reached, hence the deferred assignment.
            if (anyNewVisibleRow)
            {
                // if there are hide/show line, assure hide/show header
                bool aRowIsVisible = false;
                DataGridViewRow headerRow = null;
                for (int i = 0; i < dataGridViewParam.Rows.Count; i++)
                {
                    DataGridViewRow row = dataGridViewParam.Rows[i];
                    int pID = (int)row.Tag;

                    // Rows with Tag 0 or above fall into the else branch and count as content of
                    // the current section.
                    if (pID < 0)
                    {
                        if (headerRow != null)
                            headerRow.Visible = aRowIsVisible;
                        headerRow = row;
                        aRowIsVisible = false;
                    }
                    else
                    {
                        if (row.Visible)
                            aRowIsVisible = true;
                    }
                }
                // The last section has no following header to close it, so its header is settled
                // after the loop.
                if (headerRow != null)
                    headerRow.Visible = aRowIsVisible;
            }
            return ParamList2Read;
        }

        /// <summary>
        /// Decides whether a parameter row is shown, and in online mode whether it is to be read. A
        /// linked parameter is replaced through the ref argument by the parameter it links to, so
        /// the rest of the checks, and the caller, see that one.
        /// </summary>
        private bool dataGridViewParamCheckVisible(List<Parameter> ParamList2Read, ref Parameter item)
        {
            Parameter Item2Check = mcxData.getLinkedParameter(item);
            if (Item2Check != null)
            {
                item = Item2Check;
            }
            bool isVisible = UsefulFunctions.IsValidForDependence(mcxData, item.Dependence);
            if (isVisible)
                isVisible = UsefulFunctions.IsItemVisible(mcxData, item.Visibility);
            if (isVisible)
                isVisible = UsefulFunctions.IsMenuVisible(mcxData, item.ParentID);

            // Online mode shows only one menu: m_SelectedParentID is latched to the ParentID of
            // the first visible parameter when it is not yet set. It stays set for later calls, so
            // the same menu is kept until another part of the form changes it.
            if (isVisible && _OnlineMode)
            {
                if (m_SelectedParentID <= 0)
                    m_SelectedParentID = item.ParentID;
                // Linked parameters are hidden online even inside the chosen menu, so each
                // parameter is listed and read only once.
                if (item.ParentID != m_SelectedParentID || Item2Check != null)
                {
                    isVisible = false;
                }
                else
                {
                    isVisible = true;
                    // Only parameters that pass every check in online mode are queued for reading.
                    ParamList2Read.Add(item);
                }
            }
            return isVisible;
        }


        /// <summary>
        /// Updates one I/O function grid from its function list, matched by position. Row 0 and
        /// list index 0 are skipped, and rows past the end of the list are left untouched. Each
        /// row's Tag is set to the assigned pin, or -1 when unused; drag_and_drop_DragStart reads
        /// that Tag.
        /// </summary>
        private void RefreshAppearanceAfterValueEditForIO(System.Windows.Forms.DataGridView grd, List<IOFunction> lst)
        {
            for (int i = 1; i < grd.Rows.Count; i++)
            {
                DataGridViewRow row = grd.Rows[i];
                if (i < lst.Count)
                {
                    IOFunction fn = lst[i];

                    // The Modbus index is written into the grid's own Modbus column; c is then
                    // pointed at that grid's config pin column for the status text below.
                    DataGridViewCell c = null;
                    if (grd == dataGridViewAIFunctions)
                    {
                        c = row.Cells[AIGridModbus.Index];
                        c.Value = fn.ModbusIndex;
                        c = row.Cells[AIGridConfigPin.Index];
                    }
                    else if (grd == dataGridViewAOFunctions)
                    {
                        c = row.Cells[AOGridModbus.Index];
                        c.Value = fn.ModbusIndex;
                        c = row.Cells[AOGridConfigPin.Index];
                    }
                    else if (grd == dataGridViewDIFunctions)
                    {
                        c = row.Cells[DIGridModbus.Index];
                        c.Value = fn.ModbusIndex;
                        c = row.Cells[DIGridConfigPin.Index];
                    }
                    else if (grd == dataGridViewDOFunctions)
                    {
                        c = row.Cells[DOGridModbus.Index];
                        c.Value = fn.ModbusIndex;
                        c = row.Cells[DOGridConfigPin.Index];
                    }

                    // I/O functions use only dependence and item visibility; there is no parent
                    // menu check as for parameters.
                    bool isVisible = UsefulFunctions.IsValidForDependence(mcxData, fn.Dependence);
                    if (isVisible)
                        isVisible = UsefulFunctions.IsItemVisible(mcxData, fn.Visibility);

                    // Hiding follows HideUnusedIOFn, while graying still follows GrayUnusedParam.
                    if (Program.HideUnusedIOFn)
                        row.Visible = isVisible;
                    else
                        row.Visible = true;

                    if (isVisible || !Program.GlobalConfig.GrayUnusedParam)
                    {
                        int pin;
                        IOCategoryEnum catEnum;
                        // Looks up the pin this function is assigned to in the I/O config; pin 3
                        // shows "OK (3)", and a pin of 0 or below shows "Missing".
                        UsefulFunctions.GetPin4VIO(mcxData, fn, out pin, out catEnum);
                        row.Tag = pin;
                        if (pin > 0)
                            c.Value = "OK (" + pin + ")";
                        else
                            c.Value = "Missing";

                        row.DefaultCellStyle.ApplyColorToGridStyle(TColorTheme.ColorTheme.NormalParamStyle);
                    }
                    else
                    {
                        // Unused functions get Tag -1, so with multiple assignment denied they
                        // cannot be dragged.
                        row.DefaultCellStyle.ApplyColorToGridStyle(TColorTheme.ColorTheme.DisabledIOFnStyle);
                        c.Value = "Not used";
                        row.Tag = -1;
                    }
                }
            }
        }
        /// <summary>
        /// Ctrl+V pastes one value only when the clipboard holds the current column's header text
        /// on the first line and the value on the second, e.g. "Min\r\n12" into the column headed
        /// "Min". A trailing newline gives three lines and the paste is ignored.
        /// </summary>
        private void dataGridViewParam_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Modifiers == Keys.Control && e.KeyCode == Keys.V)
            {
                // Suppressed first so the grid's default handling does not also act on the key.
                e.SuppressKeyPress = true;

                try
                {
                    string text = Clipboard.GetText();

                    // Windows line ends are normalized before splitting, so text with CRLF or LF
                    // both give the same lines.
                    string[] lines = text.Replace("\r\n", "\n").Split('\n');

                    if (dataGridViewParam.CurrentCell == null || dataGridViewParam.CurrentCell.ReadOnly)
                        return;

                    if (lines.Length != 2 || lines[0] != dataGridViewParam.Columns[dataGridViewParam.CurrentCell.ColumnIndex].HeaderText)
                        return;
                    dataGridViewParam.CurrentCell.Value = lines[1];

                    // Editing the enum list changes which cells of the row are editable, so the
                    // row is refreshed the same way a typed edit is.
                    if (dataGridViewParam.CurrentCell.ColumnIndex == ColumnEnumList.Index)
                        RefreshLineAppearanceAfterEnumListEdit(dataGridViewParam.CurrentRow);
                }
                catch (System.Exception te)
                {
                    // Clipboard and value errors are written to the console instead of stopping
                    // the form.
                    Console.WriteLine("error pasting data: " + te.Message);
                }

            }
            else
                if (e.Modifiers == 0 && e.KeyCode == Keys.Delete)
                {
                    // Delete clears only string cells; non-string cells are left as they are.
                    e.SuppressKeyPress = true;
                    try
                    {
                        if (dataGridViewParam.CurrentCell.Value is string)
                            dataGridViewParam.CurrentCell.Value = "";
                        if (dataGridViewParam.CurrentCell.ColumnIndex == ColumnEnumList.Index)
                            RefreshLineAppearanceAfterEnumListEdit(dataGridViewParam.CurrentRow);
                    }
                    catch
                    {
                        // probably the cell has boolean content, can not set ""
                    }
                }
        }
        /// <summary>
        /// Returns the description of the I/O function at index in the current description
        /// language, choosing the function list from which config grid is the sender. It returns ""
        /// when the function has no entry for that language or the sender is not one of the four
        /// config grids; index must be a valid position in that list.
        /// </summary>
        private string frmOne_getDescription4IOFunctionDescription(System.Object sender, int index)
        {
            string fnDescription = "";
            if (sender == dataGridViewAIConfig)
            {
                if (m_CurrentDescriptionLanguage < mcxData.AnalogInputInstance.AIFunctionList[index].LanguageDescriptionList.Count)
                    fnDescription = mcxData.AnalogInputInstance.AIFunctionList[index].LanguageDescriptionList[(int)m_CurrentDescriptionLanguage].Description;
            }
            else
                if (sender == dataGridViewAOConfig)
                {
                    if (m_CurrentDescriptionLanguage < mcxData.AnalogOutputInstance.AOFunctionList[index].LanguageDescriptionList.Count)
                        fnDescription = mcxData.AnalogOutputInstance.AOFunctionList[index].LanguageDescriptionList[(int)m_CurrentDescriptionLanguage].Description;
                }
                else
                    if (sender == dataGridViewDIConfig)
                    {
                        if (m_CurrentDescriptionLanguage < mcxData.DigitalInputInstance.DIFunctionList[index].LanguageDescriptionList.Count)
                            fnDescription = mcxData.DigitalInputInstance.DIFunctionList[index].LanguageDescriptionList[(int)m_CurrentDescriptionLanguage].Description;
                    }
                    else
                        if (sender == dataGridViewDOConfig)
                        {
                            if (m_CurrentDescriptionLanguage < mcxData.DigitalOutputInstance.DOFunctionList[index].LanguageDescriptionList.Count)
                                fnDescription = mcxData.DigitalOutputInstance.DOFunctionList[index].LanguageDescriptionList[(int)m_CurrentDescriptionLanguage].Description;
                        }
            return fnDescription;
        }

        /// <summary>
        /// Fills the combobox editor before it is shown. Type columns of AI and AO get the types
        /// the pin supports. Function columns, when hiding or graying is on, get the functions that
        /// may still be assigned to that pin.
        /// </summary>
        private void dataGridViewIOConfig_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // edit item type lists
            if (sender == dataGridViewAIConfig && ColumnOTAIType.Index == dataGridViewAIConfig.CurrentCell.ColumnIndex)
            {
                // The cast assumes the type columns use combobox cells.
                ComboBox editor = (ComboBox)e.Control;
                dataGridViewIOConfig_prepareAICombobox(editor);
            }
            else
                if (sender == dataGridViewAOConfig && ColumnOTAOType.Index == dataGridViewAOConfig.CurrentCell.ColumnIndex)
                {
                    ComboBox editor = (ComboBox)e.Control;
                    dataGridViewIOConfig_prepareAOCombobox(editor);
                }
            // edit item Function lists
            if (Program.HideUnusedIOFn || Program.GlobalConfig.GrayUnusedParam)
            {
                List<IOFunction> lst = null;
                IOCategoryEnum catEnum = IOCategoryEnum.DO;
                List<IOType> TypeList = null;
                int PinIndex = 0;
                if (sender == dataGridViewAIConfig && dataGridViewAIConfig.CurrentCell.ColumnIndex == AIConfigFunction.Index)
                {
                    lst = UsefulFunctions.GetValidFunctionListForAI(mcxData);
                    catEnum = IOCategoryEnum.AI;
                    // Config rows are zero-based while pins are numbered from 1, so row 0 is pin
                    // 1.
                    PinIndex = dataGridViewAIConfig.CurrentCell.RowIndex + 1;
                    TypeList = mcxData.AvailableAITypeList;
                }
                else
                    if (sender == dataGridViewAOConfig && dataGridViewAOConfig.CurrentCell.ColumnIndex == AOConfigFunction.Index)
                    {
                        lst = UsefulFunctions.GetValidFunctionListForAO(mcxData);
                        catEnum = IOCategoryEnum.AO;
                        PinIndex = dataGridViewAOConfig.CurrentCell.RowIndex + 1;
                        TypeList = mcxData.AvailableAOTypeList;
                    }
                    else
                        if (sender == dataGridViewDIConfig && dataGridViewDIConfig.CurrentCell.ColumnIndex == DIConfigFunctionColumn.Index)
                        {
                            lst = UsefulFunctions.GetValidFunctionListForDI(mcxData);
                            catEnum = IOCategoryEnum.DI;
                            PinIndex = dataGridViewDIConfig.CurrentCell.RowIndex + 1;
                            TypeList = mcxData.AvailableDITypeList;
                        }
                        else
                            if (sender == dataGridViewDOConfig && dataGridViewDOConfig.CurrentCell.ColumnIndex == DOConfigFunction.Index)
                            {
                                lst = UsefulFunctions.GetValidFunctionListForDO(mcxData);
                                catEnum = IOCategoryEnum.DO;
                                PinIndex = dataGridViewDOConfig.CurrentCell.RowIndex + 1;
                                TypeList = mcxData.AvailableDOTypeList;
                            }
                            else
                                return;

                ComboBox editor = (ComboBox)e.Control;
                // The current text is saved before Clear so the current choice can be selected
                // again after the list is rebuilt.
                string prevText = editor.Text;
                editor.Items.Clear();
                int ix = 0;
                foreach (IOFunction fn in lst)
                {
                    // The first function is always listed, as is the one matching the current
                    // text; every other function passes through the filter only when multiple
                    // virtual I/O assignment is denied. fn.FunctionID is used as an index into the
                    // same function list.
                    if (editor.Items.Count > 0 && prevText != fn.FunctionDescription && prevText != frmOne_getDescription4IOFunctionDescription(sender, fn.FunctionID) && mcxData.DenyMultipleVIOAssignment)
                    {
                        int pin;
                        IOCategoryEnum catEnumTmp;
                        // A function already assigned to a pin is left out, and so is one whose
                        // allowed types this pin cannot take.
                        if (UsefulFunctions.GetPin4VIO(mcxData, fn, out pin, out catEnumTmp))
                            continue;
                        if (!IsPinSupportIOVirtualFunction(fn.IOTypeAllowed, PinIndex, TypeList, catEnum))
                            continue;
                    }

                    string vioFunDescription = frmOne_getDescription4IOFunctionDescription(sender, fn.FunctionID);
                    // Falls back to the language-neutral description when no localized text
                    // exists, so the entry never shows blank.
                    if (string.IsNullOrEmpty(vioFunDescription))
                    {
                        vioFunDescription = fn.FunctionDescription;
                    }
                    editor.Items.Add(vioFunDescription);
                    if (prevText == vioFunDescription)
                        editor.SelectedIndex = editor.Items.Count - 1;
                    ix++;
                }
            }
        }

        /// <summary>
        /// Tells whether the pin can take at least one of the types in IOTypeAllowed, a
        /// ';'-separated list where blank entries are ignored. An empty or blank list means any
        /// type is fine. There is no device for the pin or no type list is given gives false.
        /// </summary>
        private bool IsPinSupportIOVirtualFunction(string IOTypeAllowed, int PinIndex, List<IOType> AvailableTypeList, IOCategoryEnum IOCatEnum)
        {
            // PinIndex is passed by ref, so the support check below receives the index as
            // GetDeviceSettingsFromPin left it.
            DeviceSettings dev = GetDeviceSettingsFromPin(IOCatEnum, ref PinIndex);
            if (dev == null)
                return false;

            if (AvailableTypeList == null)
                return false;

            if (!string.IsNullOrWhiteSpace(IOTypeAllowed))
            {
                string[] IOTypes = IOTypeAllowed.Split(';');
                foreach (string s in IOTypes)
                {
                    if (!string.IsNullOrWhiteSpace(s))
                    {
                        IOType ty = frmSelectIOType.GetIOTypeFromString(AvailableTypeList, s);
                        if (dev.IsIOTypeSupported(IOCatEnum, PinIndex, ty))
                        {
                            return true;
                        }
                    }
                }
            }
            else
                return true;

            return false;
        }

        /// <summary>
        /// Rebuilds the AI type combobox for the current config row. When the assigned function
        /// limits its types, the list is the first available type plus each allowed type the pin
        /// supports; otherwise it is every type valid for the pin. Items are cleared before the
        /// device check, so a pin with no device gets an empty list.
        /// </summary>
        private void dataGridViewIOConfig_prepareAICombobox(ComboBox cb)
        {
            string allowedIOType = null;
            if (cb == null || mcxData == null)
                return;
            cb.Items.Clear();
            int RowIndex = dataGridViewAIConfig.CurrentCell.RowIndex;
            AnalogInputConfig inputConfig = AIGridView_getAIConfigItem(RowIndex);
            DataGridViewComboBoxCell tCell = (DataGridViewComboBoxCell)dataGridViewAIConfig[AIConfigFunction.Index, RowIndex];
            int PinIndex = RowIndex + 1;
            DeviceSettings dev = GetDeviceSettingsFromPin(IOCategoryEnum.AI, ref PinIndex);
            if (dev == null)
                return;

            // The function assigned to this input is found by matching its define to the config's
            // variable name; with no match, allowedIOType stays null and the full valid list is
            // used.
            foreach (IOFunction varFun in mcxData.AnalogInputInstance.AIFunctionList)
            {
                if (varFun.FunctionDefine == inputConfig.VariableName)
                {
                    allowedIOType = varFun.IOTypeAllowed;
                    break;
                }
            }
            if (!string.IsNullOrWhiteSpace(allowedIOType))
            {
                string[] IOTypes = allowedIOType.Split(';');
                int ix = 0;
                // The first available type is always offered, so AvailableAITypeList must not be
                // empty.
                cb.Items.Add(mcxData.AvailableAITypeList[0].TypeCode);
                foreach (string s in IOTypes)
                {
                    if (!string.IsNullOrWhiteSpace(s))
                    {
                        IOType ty = frmSelectIOType.GetIOTypeFromString(mcxData.AvailableAITypeList, s);
                        if (dev.IsIOTypeSupported(IOCategoryEnum.AI, PinIndex, ty))
                            cb.Items.Add(s);
                    }
                    ix++;
                }
            }
            else
            {
                List<IOType> lst = UsefulFunctions.GetValidIOTypeForIO(mcxData, dev, IOCategoryEnum.AI, PinIndex);
                foreach (IOType ty in lst)
                {
                    cb.Items.Add(ty.TypeCode);
                }
            }
        }

        /// <summary>
        /// Same as the AI version for analog outputs, using the AO config, function and type lists.
        /// </summary>
        private void dataGridViewIOConfig_prepareAOCombobox(ComboBox cb)
        {
            string allowedIOType = null;
            if (cb == null || mcxData == null)
                return;
            cb.Items.Clear();
            int RowIndex = dataGridViewAOConfig.CurrentCell.RowIndex;
            AnalogOutputConfig outputConfig = AOGridView_getAOConfigItem(RowIndex);
            DataGridViewComboBoxCell tCell = (DataGridViewComboBoxCell)dataGridViewAOConfig[AOConfigFunction.Index, RowIndex];
            int PinIndex = RowIndex + 1;
            DeviceSettings dev = GetDeviceSettingsFromPin(IOCategoryEnum.AO, ref PinIndex);
            if (dev == null)
                return;

            foreach (IOFunction varFun in mcxData.AnalogOutputInstance.AOFunctionList)
            {
                if (varFun.FunctionDefine == outputConfig.VariableName)
                {
                    allowedIOType = varFun.IOTypeAllowed;
                    break;
                }
            }
            if (!string.IsNullOrWhiteSpace(allowedIOType))
            {
                string[] IOTypes = allowedIOType.Split(';');
                int ix = 0;
                // The first AO type is always offered, so AvailableAOTypeList must not be empty.
                cb.Items.Add(mcxData.AvailableAOTypeList[0].TypeCode);
                foreach (string s in IOTypes)
                {
                    if (!string.IsNullOrWhiteSpace(s))
                    {
                        IOType ty = frmSelectIOType.GetIOTypeFromString(mcxData.AvailableAOTypeList, s);
                        if (dev.IsIOTypeSupported(IOCategoryEnum.AO, PinIndex, ty))
                            cb.Items.Add(s);
                    }
                    ix++;
                }
            }
            else
            {
                List<IOType> lst = UsefulFunctions.GetValidIOTypeForIO(mcxData, dev, IOCategoryEnum.AO, PinIndex);
                foreach (IOType ty in lst)
                {
                    cb.Items.Add(ty.TypeCode);
                }
            }
        }

        private void toolStripMenuItemSearchParam_Click(object sender, EventArgs e)
        {
            SearchFrom.Search(dataGridViewParam);
        }

        private void toolStripMenuFindAlarm_Click(object sender, EventArgs e)
        {
            SearchFrom.Search(dataGridViewAlarms);
        }

        private void toolStripMenuFindString_Click(object sender, EventArgs e)
        {
            SearchFrom.Search(dataGridViewAppStrings);
        }

        /// <summary>
        /// Searches the function grid of whichever I/O tab is open; on any other tab nothing
        /// happens.
        /// </summary>
        private void toolStripMenuFindIOFn_Click(object sender, EventArgs e)
        {
            DataGridView grd = null;
            if (tabControlMcx.SelectedTab == tabPageDI) grd = dataGridViewDIFunctions;
            else
                if (tabControlMcx.SelectedTab == tabPageDO) grd = dataGridViewDOFunctions;
                else
                    if (tabControlMcx.SelectedTab == tabPageAI) grd = dataGridViewAIFunctions;
                    else
                        if (tabControlMcx.SelectedTab == tabPageAO) grd = dataGridViewAOFunctions;
            if (grd != null) SearchFrom.Search(grd);
        }

        private void toolStripMenuFindFunct_Click(object sender, EventArgs e)
        {
            SearchFrom.Search(dataGridViewFunctionalities);
        }

        /// <summary>
        /// Focuses the grid of the chosen tab, and in online mode starts reading live values for
        /// the I/O, alarm and menu tabs. The app strings and functionalities tabs only get focus.
        /// </summary>
        private void tabControlMcx_Click(object sender, EventArgs e)
        {
            DataGridView grd = null;
            if (tabControlMcx.SelectedTab == tabPageDI)
            {
                grd = dataGridViewDIConfig;
                if (_OnlineMode)
                {
                    DIGridViewStartReading();
                }
            }
            else
                if (tabControlMcx.SelectedTab == tabPageDO)
                {
                    grd = dataGridViewDOConfig;
                    if (_OnlineMode)
                    {
                        DOGridViewStartReading();
                    }
                }
                else
                    if (tabControlMcx.SelectedTab == tabPageAI)
                    {
                        grd = dataGridViewAIConfig;
                        if (_OnlineMode)
                        {
                            AIGridViewStartReading();
                        }
                    }
                    else
                        if (tabControlMcx.SelectedTab == tabPageAO)
                        {
                            grd = dataGridViewAOConfig;
                            if (_OnlineMode)
                            {
                                AOGridViewStartReading();
                            }
                        }
                        else
                            if (tabControlMcx.SelectedTab == tabPageAlm)
                            {
                                grd = dataGridViewAlarms;
                                if (_OnlineMode)
                                {
                                    alarmGridViewStartReading();
                                }
                            }
                            else
                                if (tabControlMcx.SelectedTab == tabPageMenu)
                                {
                                    grd = dataGridViewParam;
                                    if (_OnlineMode)
                                    {
                                        dataGridViewStartReading();
                                    }
                                }
                                else
                                    if (tabControlMcx.SelectedTab == tabPageAppStrings)
                                        grd = dataGridViewAppStrings;
                                    else
                                        if (tabControlMcx.SelectedTab == tabPageFunc)
                                            grd = dataGridViewFunctionalities;
            if (grd != null)
                grd.Focus();
        }

        /// <summary>
        /// Opens the application help page at the anchor named after the current parameter's
        /// variable name, e.g. help.html#VARNAME. Nothing happens with no current row, an empty
        /// name, or no help file under the startup folder for this application.
        /// </summary>
        private void mnuParamsHelp_Click(object sender, EventArgs e)
        {
            DataGridViewRow row = dataGridViewParam.CurrentRow;
            if (row == null)
                return;
            string varName = (string)row.Cells[ColumnVarName.Index].Value;
            if (string.IsNullOrEmpty(varName))
                return;

            string fullPath = Application.StartupPath + "\\help\\" + mcxData.AppName + "\\help.html";
            if (File.Exists(fullPath))
                frmHelp.ShowHelpPage(fullPath + "#" + varName);
        }

        private void mnuShowUnusedParamsGrayed_Click(object sender, EventArgs e)
        {
            Program.GlobalConfig.GrayUnusedParam  = mnuShowUnusedParamsGrayed.Checked;
            Program.GlobalConfig.ShowMLColumn     = mnuShowMLColumns.Checked;
            Program.GlobalConfig.HideUnusedParams = mnuHideUnusedParams.Checked;
            // The I/O hide option follows the parameter hide option, whose value is read after
            // HideUnusedParams was just stored.
            Program.HideUnusedIOFn = Program.HideUnusedParam;
            if (mcxData != null)
            {
                Cursor savCurs = this.Cursor;
                this.Cursor = Cursors.WaitCursor;
                // The data is reloaded and redrawn so that every grid picks up the new view
                // options; the wait cursor is shown meanwhile and then restored.
                GetMcxDataClass();
                DrawMcxData();
                this.Cursor = savCurs;
            }
        }

        private void mnuView_DropDownOpening(object sender, EventArgs e)
        {
            // Column show/hide applies only to the parameter grid, so it is enabled only on the
            // menu tab.
            if (tabControlMcx.SelectedTab == tabPageMenu)
                mnuShowHideColumn.Enabled = true;
            else
                mnuShowHideColumn.Enabled = false;
        }

        private void ApplyReadOnlyColor(DataGridView grd)
        {
            // An empty theme color means read-only cells keep their normal look, so no row is
            // touched.
            if (!TColorTheme.ColorTheme.ReadOnlyCellColor.IsEmpty)
                foreach (DataGridViewRow row in grd.Rows)
                {
                    ApplyReadOnlyColorRow(row);
                }
        }
        static private void ApplyReadOnlyColorRow(DataGridViewRow row)
        {
            // Compared as the same style object, so menu header rows keep their own look.
            if (row.DefaultCellStyle != TColorTheme.ColorTheme.ParamGridMenuRowStyle)
            {
                foreach (DataGridViewCell c in row.Cells)
                {
                    // Only cells with no own back color are tinted, so colors set elsewhere are
                    // kept. The reverse branch clears the tint from cells that became editable,
                    // which lets locking be undone.
                    if (c.ReadOnly && c.Style.BackColor.IsEmpty)
                        c.Style.BackColor = TColorTheme.ColorTheme.ReadOnlyCellColor;
                    else
                        if (!c.ReadOnly && c.Style.BackColor == TColorTheme.ColorTheme.ReadOnlyCellColor)
                            c.Style.BackColor = Color.Empty;
                }
            }
        }

        /// <summary>
        /// Locks or unlocks editing of the I/O config columns, then updates read-only tinting. With
        /// onSpecialCase set, a wider set of columns is locked, including ranges, filter,
        /// calibration and value. Otherwise only the type and function columns follow on. Columns
        /// set only in the special branch keep their state when called with it false.
        /// </summary>
        public void SetLockIOConfig(bool on, bool onSpecialCase)
        {
            if (onSpecialCase)
            {

                //AI Cfg
                ColumnAIType.ReadOnly = onSpecialCase;
                AIConfigFunction.ReadOnly = onSpecialCase;
                ColumnOTAIMin.ReadOnly = onSpecialCase;
                ColumnOTAIMax.ReadOnly = onSpecialCase;
                AIColumnRangeMax.ReadOnly = onSpecialCase;
                AIColumnRangeMin.ReadOnly = onSpecialCase;
                AIColumnOverRange.ReadOnly = onSpecialCase;
                ColumnFilter.ReadOnly = onSpecialCase;
                AICalibrationColumn.ReadOnly = onSpecialCase;
                AIValueColumn.ReadOnly = onSpecialCase;
                ColumnOTAIType.ReadOnly = onSpecialCase;

                //DI Cfg
                DIConfigFunctionColumn.ReadOnly = onSpecialCase;

                //DO Cfg
                DOConfigFunction.ReadOnly = onSpecialCase;

                //AO Cfg
                AOConfigFunction.ReadOnly = onSpecialCase;
                ColumnAOType.ReadOnly = onSpecialCase;
                ColumnDec.ReadOnly = onSpecialCase;
                ColumnOTAOType.ReadOnly = onSpecialCase;


                ApplyReadOnlyColor(dataGridViewAIConfig);
                ApplyReadOnlyColor(dataGridViewAOConfig);
                ApplyReadOnlyColor(dataGridViewDIConfig);
                ApplyReadOnlyColor(dataGridViewDOConfig);
            }
            else
            {
                ColumnAIType.ReadOnly = on;
                ColumnOTAIType.ReadOnly = on;
                AIConfigFunction.ReadOnly = on;
                ColumnOTAIMin.ReadOnly = on;
                ColumnOTAIMax.ReadOnly = on;
                //ao
                ColumnOTAOType.ReadOnly = on;
                AOConfigFunction.ReadOnly = on;
                //di
                DIConfigFunctionColumn.ReadOnly = on;
                //do
                DOConfigFunction.ReadOnly = on;
            }

            ApplyReadOnlyColor(dataGridViewAIConfig);
            ApplyReadOnlyColor(dataGridViewAOConfig);
            ApplyReadOnlyColor(dataGridViewDIConfig);
            ApplyReadOnlyColor(dataGridViewDOConfig);
        }

        /// <summary>
        /// Function grids are drag sources and the matching config grids are drop targets, one pair
        /// per I/O category, all served by one helper and its two handlers.
        /// </summary>
        private void SetupDragAndDropOnIOGrids()
        {
            drag_and_drop.HighlightFullRow = true;
            drag_and_drop.DragDrop += new DataGridDragAndDropHelper.DragDropEventHandler(drag_and_drop_DragDrop);
            drag_and_drop.DragStart += new DataGridDragAndDropHelper.DragStartEventHandler(drag_and_drop_DragStart);
            drag_and_drop.EnableDrag(dataGridViewAIFunctions);
            drag_and_drop.EnableDrop(dataGridViewAIConfig);
            drag_and_drop.EnableDrag(dataGridViewAOFunctions);
            drag_and_drop.EnableDrop(dataGridViewAOConfig);
            drag_and_drop.EnableDrag(dataGridViewDIFunctions);
            drag_and_drop.EnableDrop(dataGridViewDIConfig);
            drag_and_drop.EnableDrag(dataGridViewDOFunctions);
            drag_and_drop.EnableDrop(dataGridViewDOConfig);
        }

        /// <summary>
        /// Drags start only from a cell. With multiple assignment denied, only a row whose Tag is 0
        /// can be moved; that Tag is the pin number set by RefreshAppearanceAfterValueEditForIO,
        /// and rows with a pin or with -1 give None.
        /// </summary>
        private DragDropEffects drag_and_drop_DragStart(DataGridView Grid, DataGridView.HitTestInfo DragInfo)
        {
            if (DragInfo.Type == DataGridViewHitTestType.Cell)
            {
                DataGridViewCell c = DataGridDragAndDropHelper.GetCell(Grid, DragInfo);
                if ((int)c.OwningRow.Tag == 0 || !mcxData.DenyMultipleVIOAssignment)
                    return DragDropEffects.Move;
                else
                    return DragDropEffects.None;
            }
            else
                return DragDropEffects.None;
        }
    }

}
