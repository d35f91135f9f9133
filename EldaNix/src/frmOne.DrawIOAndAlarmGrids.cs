/*
 * Fills the form's analog output, digital input, digital output and alarm grids from mcxData and
 * sets which columns are shown or editable, mostly from the application type and
 * m_PermissionLevel. Each IO draw method first loads the function-selector combo column of its
 * config grid with the functions whose Dependence passes IsValidForDependence, then rebuilds the
 * function list grid one row per function, then passes every existing config row to a per-row
 * helper. The helper uses the matching config entry, or a default object when the config list is
 * shorter than the grid, and selects combo items by index. The helpers count functions with the
 * same filter, so they must run after the combo items are loaded. m_ChangeValueGridConfigIO or
 * m_ChangeValueGridAlarms is held false while cells are written and set true at the end.
 */
using LandeTec;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace EldaNix
{
    public partial class frmOne : Form
    {
        /// <summary>
        /// Config rows are not added here: only the rows dataGridViewAOConfig already has are
        /// walked, while the functions grid is resized to hold exactly one row per entry of
        /// AOFunctionList.
        /// </summary>
        private void DrawAOFunctionsGrid()
        {
            int i;
            int numRow = 0;

            dataGridViewAOConfig.BackgroundColor = TColorTheme.ColorTheme.GridBackColor;
            dataGridViewAOFunctions.BackgroundColor = TColorTheme.ColorTheme.TreeMenuBackColor;

            // Cleared before any cell is written and set back after the catch block, so it returns
            // to true even when drawing stops on an exception.
            m_ChangeValueGridConfigIO = false;

            // Both type combo columns get the same type codes in AvailableAOTypeList order; this
            // runs before the try, so an exception here is not turned into the message box below.
            AOGridDefaultTypeColumn.Items.Clear();
            ColumnOTAOType.Items.Clear();
            foreach (IOType type in mcxData.AvailableAOTypeList)
            {
                AOGridDefaultTypeColumn.Items.Add(type.TypeCode);
                ColumnOTAOType.Items.Add(type.TypeCode);
            }

            try
            {
                // Column 2 of the config grid is the function selector, found by position. Its
                // items are only the functions passing IsValidForDependence, so an item's position
                // differs from its AOFunctionList index once any function is filtered out.
                DataGridViewComboBoxColumn comboBoxColumn = (DataGridViewComboBoxColumn)dataGridViewAOConfig.Columns[2];
                comboBoxColumn.Items.Clear();
                if (mcxData.AnalogOutputInstance.AOFunctionList.Count > 0)
                {
                    for (i = 0; i < mcxData.AnalogOutputInstance.AOFunctionList.Count; i++)
                    {
                        string txt = "";

                        // Description fallback, for example: with m_CurrentDescriptionLanguage 2
                        // and two language descriptions the index is out of range, txt stays empty
                        // and FunctionDescription is used; an empty translated description falls
                        // back the same way.
                        if (UsefulFunctions.IsValidForDependence(mcxData, mcxData.AnalogOutputInstance.AOFunctionList[i].Dependence))
                        {
                            //insert Description string
                            if (m_CurrentDescriptionLanguage < mcxData.AnalogOutputInstance.AOFunctionList[i].LanguageDescriptionList.Count)
                                txt = mcxData.AnalogOutputInstance.AOFunctionList[i].LanguageDescriptionList[m_CurrentDescriptionLanguage].Description;
                            if (string.IsNullOrEmpty(txt))
                                txt = mcxData.AnalogOutputInstance.AOFunctionList[i].FunctionDescription;
                            comboBoxColumn.Items.Add(txt);
                        }
                    }
                }

                dataGridViewAOFunctions.CurrentCell = null;
                // RowCount 0 empties the functions grid; it then grows by one per function, so
                // numRow - 1 is always the zero-based index of the row just added.
                dataGridViewAOFunctions.RowCount = numRow;
                foreach (IOFunction f in mcxData.AnalogOutputInstance.AOFunctionList)
                {
                    numRow++;
                    dataGridViewAOFunctions.RowCount = numRow;
                    DataGridViewRow row = dataGridViewAOFunctions.Rows[numRow - 1];
                    row.Cells[0].Value = f.FunctionCode;
                    row.Cells[1].Value = f.FunctionDescription;
                    row.Cells[2].Value = f.FunctionDefine;
                    // A null Dependence is replaced on the function object itself, so mcxData
                    // keeps the empty string after drawing.
                    if (f.Dependence == null)
                        f.Dependence = string.Empty;
                    row.Cells[3].Value = f.Dependence;
                    string sVisibility = "";
                    // TranslateRule returns the translated visibility rule through the ref
                    // argument; sVisibility stays empty if it writes nothing.
                    ConversionBasic.TranslateRule(mcxData.ParamList, f.Visibility, 1, ref sVisibility);
                    row.Cells[AOGridVisibilityColumn.Index].Value = sVisibility;
                    row.Cells[AOGridDecimalsColumn.Index].Value = f.Decimals.ToString() ?? "";
                    row.Cells[AOGridUnitColumn.Index].Value = f.Unit;
                    row.Cells[AOGridIOTypeColumn.Index].Value = f.IOTypeAllowed;
                    row.Cells[AOGridDefaultTypeColumn.Index].Value = f.DefaultType ?? "";
                    // A priority or preferred pin of 0 is shown as an empty cell instead of "0".
                    row.Cells[AOGridConfigPriority.Index].Value = (f.WizardPriority != 0) ? f.WizardPriority.ToString() : "";
                    row.Cells[AOGridConfigPreferredPin.Index].Value = (f.WizardPreferredPin != 0) ? f.WizardPreferredPin.ToString() : "";
                }
                // Update multilagnuage column headers
                UpdateVIOMultilanguageColumn(dataGridViewAOFunctions, mcxData.AnalogOutputInstance.AOFunctionList);

                // numRow is reused for the config grid: each call receives the zero-based row
                // index and returns it plus one, so after the loop it equals the number of config
                // rows.
                numRow = 0;
                foreach (DataGridViewRow row in dataGridViewAOConfig.Rows)
                {
                    numRow = AOGridDrawRow(numRow, row);
                }

                // Visibility, decimals and default-type columns are shown only for a remote unit
                // at permission level 4; the unit and IO type columns need only a remote unit but
                // are editable only at level 4. The visibility column takes the functionality
                // column's display position.
                this.AOGridVisibilityColumn.Visible = mcxData.ApplicationType == (int)AppTypeEnum.RemoteUnit && m_PermissionLevel == 4;
                this.AOGridVisibilityColumn.DisplayIndex = this.AOGridFunctionalityColumn.DisplayIndex;
                this.AOGridDecimalsColumn.Visible = this.AOGridVisibilityColumn.Visible;
                this.AOGridUnitColumn.Visible = mcxData.ApplicationType == (int)AppTypeEnum.RemoteUnit; // only remote units
                this.AOGridUnitColumn.ReadOnly = !(m_PermissionLevel == 4); // non-read only for write permission only 
                this.AOGridIOTypeColumn.Visible = mcxData.ApplicationType == (int)AppTypeEnum.RemoteUnit; // only remote units
                this.AOGridIOTypeColumn.ReadOnly = !(m_PermissionLevel == 4); // non-read only for write permission only 
                this.AOGridDefaultTypeColumn.Visible = this.AOGridVisibilityColumn.Visible;
                this.AOGridFunctionalityColumn.Visible = m_PermissionLevel == 4;
                this.AOGridVariableNameColumn.Visible = m_PermissionLevel == 4;
            }
            catch (Exception ex)
            {
                // An exception ends filling at the point reached; rows already written keep their
                // values and the message names the method.
                MessageBox.Show("DrawAOFunctionsGrid: " + ex.Message);
            }

            m_ChangeValueGridConfigIO = true;
        }

        /// <summary>
        /// Fills one AO config row for zero-based index numRow and returns numRow + 1, the
        /// one-based number written to column 0; after the increment, numRow - 1 addresses this
        /// row.
        /// </summary>
        private int AOGridDrawRow(int numRow, DataGridViewRow row)
        {
            int i;

            AnalogOutputConfig curAnalogOutput = AOGridView_getAOConfigItem(numRow);
            numRow++;

            #region Override
            // Override, override value and current value cells are written only while the override
            // column is visible; otherwise they keep whatever they held.
            if (this.AOOverrideColumn.Visible)
            {
                DataGridViewComboBoxCell cellComboBox = (DataGridViewComboBoxCell)dataGridViewAOConfig.Rows[numRow - 1].Cells[this.AOOverrideColumn.Index];
                int flags = curAnalogOutput.OverrideEnable;

                // OverrideEnable is used directly as the item index; a value equal to or above the
                // item count leaves the cell's previous value.
                if (flags < cellComboBox.Items.Count)
                {
                    cellComboBox.Value = cellComboBox.Items[flags];
                }

                // The stored override value and current value are converted to integer text and
                // passed to FormatIntWithDecimal with 1 as its decimals argument.
                dataGridViewAOConfig.Rows[numRow - 1].Cells[this.AOOverrideValueColumn.Index].Value = UsefulFunctions.FormatIntWithDecimal(curAnalogOutput.OverrideValue.ToString(), 1);

                dataGridViewAOConfig.Rows[numRow - 1].Cells[this.AOValueColumn.Index].Value = UsefulFunctions.FormatIntWithDecimal(curAnalogOutput.Value.ToString(), 1);
            }
            #endregion
            row.Cells[0].Value = numRow;

            // An empty or null TypeCode is rewritten to "NO" on the config object; for an entry
            // taken from AOConfigList the change stays in mcxData.
            if (string.IsNullOrEmpty(curAnalogOutput.TypeCode))
                curAnalogOutput.TypeCode = "NO";
            row.Cells[this.ColumnAOType.Index].Value = curAnalogOutput.TypeCode;
            // A result of 1 from AnalogOutputTypeVerify keeps the row's normal background; any
            // other result paints the type cell with the invalid-type colour. The same check
            // colours ColumnOTAOType below.
            if (AnalogOutputTypeVerify(numRow, curAnalogOutput.TypeCode) == 1)
                row.Cells[this.ColumnAOType.Index].Style.BackColor = row.DefaultCellStyle.BackColor;
            else
                row.Cells[this.ColumnAOType.Index].Style.BackColor = TColorTheme.ColorTheme.IOInvalidType;
            
            row.Cells[this.ColumnOTAOType.Index].Value = curAnalogOutput.TypeCode;
            if (AnalogOutputTypeVerify(numRow, curAnalogOutput.TypeCode) == 1)
                row.Cells[this.ColumnOTAOType.Index].Style.BackColor = row.DefaultCellStyle.BackColor;
            else
                row.Cells[this.ColumnOTAOType.Index].Style.BackColor = TColorTheme.ColorTheme.IOInvalidType;

            // Column 2 is the function selector loaded by DrawAOFunctionsGrid, which must already
            // hold the filtered function descriptions.
            DataGridViewComboBoxCell comboBoxCell = (DataGridViewComboBoxCell)dataGridViewAOConfig[2, numRow - 1];
            int index = -1;
            i = 0;
            // i counts only functions passing IsValidForDependence, in list order, matching how
            // the combo items were added. Example: list A (valid), B (not valid), C (valid) and
            // VariableName equal to C's FunctionDefine; i is 1 when C is reached and Items[1] is
            // C's description.
            foreach (IOFunction analogFunction in mcxData.AnalogOutputInstance.AOFunctionList)
            {
                // If this analog output has the variable name that is configured here (and the dependence is on), select it!
                if (UsefulFunctions.IsValidForDependence(mcxData, analogFunction.Dependence))
                {
                    if (analogFunction.FunctionDefine == curAnalogOutput.VariableName)
                    {
                        index = i;
                        break;
                    }
                    i++;
                }
            }
            // With no matching function the first item is selected, and "---" is set only when the
            // combo has no items at all.
            if (index > -1)
                comboBoxCell.Value = comboBoxCell.Items[index];
            else if (comboBoxCell.Items.Count > 0)
                comboBoxCell.Value = comboBoxCell.Items[0];
            else
                comboBoxCell.Value = "---";

            // pinRow is passed by ref, so GetDeviceSettingsFromPin may change it; the value after
            // the call, not numRow, is what GetValidIOTypeForIO receives.
            int pinRow = numRow;
            DeviceSettings deviceSettings = GetDeviceSettingsFromPin(IOCategoryEnum.AO, ref pinRow);
            if (deviceSettings != null)
            {
                var aoValidTypes = UsefulFunctions.GetValidIOTypeForIO(mcxData, deviceSettings, IOCategoryEnum.AO, pinRow);
                // A valid-type list holding only NotUsed greys the row and, with
                // Program.HideUnconfigurableIO, hides it; any other list restores the normal
                // colour and shows the row. A null deviceSettings leaves colour and visibility as
                // they were.
                if (aoValidTypes.Count == 1 && aoValidTypes[0].TypeID == (int)IOTypesEnum.NotUsed) // invalid device, show it greyed
                {
                    row.DefaultCellStyle.ForeColor = TColorTheme.ColorTheme.DisabledParamStyle.ForeColor;
                    if (Program.HideUnconfigurableIO)
                    {
                        row.Visible = false;
                    }
                }
                else
                {
                    row.DefaultCellStyle.ForeColor = TColorTheme.ColorTheme.NormalParamStyle.ForeColor;
                    row.Visible = true; //reset - could it be hidden because it was previously unknown?
                }
            }


            return (numRow);
        }

        /// <summary>
        /// Get an AnalogOutputConfig item. If not present, create one and return default values.
        /// </summary>
        /// <param name="numRow">Zero-indexed row</param>
        /// <returns></returns>
        private AnalogOutputConfig AOGridView_getAOConfigItem(int numRow)
        {
            AnalogOutputConfig curAnalogOutput;

            // The default object is returned without being added to AOConfigList, so changes made
            // to it while drawing, such as TypeCode becoming "NO", are not stored in mcxData.
            if (numRow < mcxData.AnalogOutputInstance.AOConfigList.Count)
                curAnalogOutput = mcxData.AnalogOutputInstance.AOConfigList[numRow];
            else
            {
                //create new AO config based on defaults
                curAnalogOutput = new AnalogOutputConfig();
                curAnalogOutput.TypeCode = "";
                curAnalogOutput.VariableName = "";
                curAnalogOutput.OverrideEnable = 0;
                curAnalogOutput.OverrideValue = 0;
            }
            return curAnalogOutput;
        }
        /// <summary>
        /// Same three steps as DrawAOFunctionsGrid for digital inputs, without type columns; the
        /// functions grid shows a default polarity combo instead.
        /// </summary>
        private void DrawDIFunctionsGrid()
        {
            int i;
            int numRow = 0;

            dataGridViewDIConfig.BackgroundColor = TColorTheme.ColorTheme.GridBackColor;
            dataGridViewDIFunctions.BackgroundColor = TColorTheme.ColorTheme.TreeMenuBackColor;

            m_ChangeValueGridConfigIO = false;

            try
            {
                // Column 2 is the function selector; frmOne_DIConfigGridDrawRow relies on these
                // items being in filtered list order.
                DataGridViewComboBoxColumn comboBoxColumn = (DataGridViewComboBoxColumn)dataGridViewDIConfig.Columns[2];
                comboBoxColumn.Items.Clear();
                if (mcxData.DigitalInputInstance.DIFunctionList.Count > 0)
                {
                    for (i = 0; i < mcxData.DigitalInputInstance.DIFunctionList.Count; i++)
                    {
                        if (UsefulFunctions.IsValidForDependence(mcxData, mcxData.DigitalInputInstance.DIFunctionList[i].Dependence))
                        {
                            string txt = "";

                            //insert Description string
                            if (m_CurrentDescriptionLanguage < mcxData.DigitalInputInstance.DIFunctionList[i].LanguageDescriptionList.Count)
                                txt = mcxData.DigitalInputInstance.DIFunctionList[i].LanguageDescriptionList[m_CurrentDescriptionLanguage].Description;
                            if (string.IsNullOrEmpty(txt))
                                txt = mcxData.DigitalInputInstance.DIFunctionList[i].FunctionDescription;
                            comboBoxColumn.Items.Add(txt);
                        }
                    }
                }

                // Emptying and regrowing one row at a time keeps numRow - 1 as the index of the
                // row being filled.
                dataGridViewDIFunctions.CurrentCell = null;
                dataGridViewDIFunctions.RowCount = numRow;
                foreach (IOFunction f in mcxData.DigitalInputInstance.DIFunctionList)
                {
                    numRow++;
                    dataGridViewDIFunctions.RowCount = numRow;
                    DataGridViewRow row = dataGridViewDIFunctions.Rows[numRow - 1];
                    row.Cells[0].Value = f.FunctionCode;
                    row.Cells[1].Value = f.FunctionDescription;
                    row.Cells[2].Value = f.FunctionDefine;
                    // A null Dependence is replaced on the function object, so the empty string
                    // stays in mcxData.
                    if (f.Dependence == null)
                        f.Dependence = string.Empty;
                    row.Cells[3].Value = f.Dependence;
                    string sVisibility = "";
                    ConversionBasic.TranslateRule(mcxData.ParamList, f.Visibility, 1, ref sVisibility);
                    row.Cells[DIGridVisibilityColumn.Index].Value = sVisibility;
                    // DefaultMin is used directly as the index into the default polarity combo
                    // items; a value outside the item range throws, and the catch below ends
                    // drawing with a message.
                    DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell)row.Cells[DIGridDefaultPolarityColumn.Index];
                    cell.Value = cell.Items[f.DefaultMin];
                    // Zero priority or preferred pin shows as an empty cell.
                    row.Cells[this.DIGridConfigPriority.Index].Value = (f.WizardPriority != 0) ? f.WizardPriority.ToString() : "";
                    row.Cells[this.DIGridConfigPreferredPin.Index].Value = (f.WizardPreferredPin != 0) ? f.WizardPreferredPin.ToString() : "";
                }
                // Update multilagnuage column headers
                UpdateVIOMultilanguageColumn(dataGridViewDIFunctions, mcxData.DigitalInputInstance.DIFunctionList);

                // numRow restarts at 0 so the row helper gets zero-based indexes and writes
                // one-based numbers.
                numRow = 0;
                foreach (DataGridViewRow row in dataGridViewDIConfig.Rows)
                {
                    numRow = frmOne_DIConfigGridDrawRow(numRow, row);
                }

                // Functionality and variable-name columns need only permission level 4; visibility
                // and default polarity also need a remote unit.
                this.DIGridFunctionalityColumn.Visible = m_PermissionLevel == 4;
                this.DIGridVisibilityColumn.Visible = mcxData.ApplicationType == (int)AppTypeEnum.RemoteUnit && m_PermissionLevel == 4;
                this.DIGridVisibilityColumn.DisplayIndex = this.DIGridFunctionalityColumn.DisplayIndex;
                this.DIGridDefaultPolarityColumn.Visible = mcxData.ApplicationType == (int)AppTypeEnum.RemoteUnit && m_PermissionLevel == 4;
                this.DIGridVariableNameColumn.Visible = m_PermissionLevel == 4;
            }
            catch (Exception ex)
            {
                MessageBox.Show("DrawDIFunctionsGrid: " + ex.Message);
            }
            m_ChangeValueGridConfigIO = true;
        }

        /// <summary>
        /// Fills one DI config row for zero-based index numRow and returns numRow + 1. A default
        /// DigitalIOConfig is used when DIConfigList has fewer entries than the grid has rows; it
        /// is not added to the list.
        /// </summary>
        private int frmOne_DIConfigGridDrawRow(int numRow, DataGridViewRow row)
        {
            int i;
            DigitalIOConfig curDigitalInput;
            if (numRow < mcxData.DigitalInputInstance.DIConfigList.Count)
                curDigitalInput = mcxData.DigitalInputInstance.DIConfigList[numRow];
            else
            {
                //create new DI config based on defaults
                curDigitalInput = new DigitalIOConfig();
                curDigitalInput.Polarity = 0;
                curDigitalInput.VariableName = "";
                curDigitalInput.OverrideEnable = 0;
                curDigitalInput.OverrideValue = 0;
            }
            numRow++;

            // Column 0 gets the one-based input number.
            row.Cells[0].Value = numRow;

            // Polarity and Value are cast to int and used directly as indexes into their combo
            // items. The default object's Value is not set here, so it keeps whatever
            // DigitalIOConfig's constructor gives it.
            DataGridViewComboBoxCell comboBoxCell = (DataGridViewComboBoxCell)dataGridViewDIConfig[DIPolarityColumn.Index, numRow - 1];
            comboBoxCell.Value = comboBoxCell.Items[(int)curDigitalInput.Polarity];

            comboBoxCell = (DataGridViewComboBoxCell)dataGridViewDIConfig.Rows[numRow - 1].Cells[this.DIValueColumn.Index];
            comboBoxCell.Value = comboBoxCell.Items[(int)curDigitalInput.Value];

            // DIConfigFunctionColumn holds the function descriptions loaded by
            // DrawDIFunctionsGrid.
            comboBoxCell = (DataGridViewComboBoxCell)dataGridViewDIConfig[DIConfigFunctionColumn.Index, numRow - 1];
            int index = -1;
            i = 0;
            // i counts only functions passing IsValidForDependence, so index matches the position
            // of the function's description in the filtered combo items.
            foreach (IOFunction digitalFunction in mcxData.DigitalInputInstance.DIFunctionList)
            {
                // If this digital input has the variable name that is configured here (and the dependence is on), select it!
                if (UsefulFunctions.IsValidForDependence(mcxData, digitalFunction.Dependence))
                {
                    if (digitalFunction.FunctionDefine == curDigitalInput.VariableName)
                    {
                        index = i;
                        break;
                    }
                    i++;
                }
            }
            // No match selects the first item; "---" is used only for an empty combo.
            if (index > -1)
                comboBoxCell.Value = comboBoxCell.Items[index];
            else if (comboBoxCell.Items.Count > 0)
                comboBoxCell.Value = comboBoxCell.Items[0];
            else
                comboBoxCell.Value = "---";

            return numRow;
        }
        /// <summary>
        /// Same three steps as DrawAOFunctionsGrid for digital outputs; the IO type column is shown
        /// only when there are DO types to pick from.
        /// </summary>
        private void DrawDOFunctionsGrid()
        {
            int i;
            int numRow = 0;

            dataGridViewDOConfig.BackgroundColor = TColorTheme.ColorTheme.GridBackColor;
            dataGridViewDOFunctions.BackgroundColor = TColorTheme.ColorTheme.TreeMenuBackColor;

            m_ChangeValueGridConfigIO = false;

            try
            {
                // add the functions to the combo box -> model of the functionality configuration
                DataGridViewComboBoxColumn comboBoxColumn = (DataGridViewComboBoxColumn)dataGridViewDOConfig.Columns[2];
                // Items are rebuilt from scratch on every draw, so functions whose dependence
                // stopped being valid drop out of the selector.
                comboBoxColumn.Items.Clear();
                if (mcxData.DigitalOutputInstance.DOFunctionList.Count > 0)
                {
                    for (i = 0; i < mcxData.DigitalOutputInstance.DOFunctionList.Count; i++)
                    {
                        if (UsefulFunctions.IsValidForDependence(mcxData, mcxData.DigitalOutputInstance.DOFunctionList[i].Dependence))
                        {
                            string txt = "";

                            //insert Description string
                            if (m_CurrentDescriptionLanguage < mcxData.DigitalOutputInstance.DOFunctionList[i].LanguageDescriptionList.Count)
                                txt = mcxData.DigitalOutputInstance.DOFunctionList[i].LanguageDescriptionList[m_CurrentDescriptionLanguage].Description;
                            if (string.IsNullOrEmpty(txt))
                                txt = mcxData.DigitalOutputInstance.DOFunctionList[i].FunctionDescription;
                            comboBoxColumn.Items.Add(txt);
                        }
                    }
                }

                dataGridViewDOFunctions.CurrentCell = null;
                dataGridViewDOFunctions.RowCount = numRow;
                foreach (IOFunction f in mcxData.DigitalOutputInstance.DOFunctionList)
                {
                    numRow++;
                    dataGridViewDOFunctions.RowCount = numRow;
                    DataGridViewRow row = dataGridViewDOFunctions.Rows[numRow - 1];
                    row.Cells[0].Value = f.FunctionCode;
                    row.Cells[1].Value = f.FunctionDescription;
                    row.Cells[2].Value = f.FunctionDefine;
                    // A null Dependence is replaced on the function object and kept in mcxData.
                    if (f.Dependence == null)
                        f.Dependence = string.Empty;
                    row.Cells[3].Value = f.Dependence;
                    string sVisibility = "";
                    ConversionBasic.TranslateRule(mcxData.ParamList, f.Visibility, 1, ref sVisibility);
                    row.Cells[DOGridVisibilityColumn.Index].Value = sVisibility;
                    row.Cells[DOGridIOTypeColumn.Index].Value = f.IOTypeAllowed;

                    DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell)row.Cells[DOGridDefaultPolarityColumn.Index];
                    // DefaultMin is used directly as the polarity item index; a value outside the
                    // item range throws into the catch below.
                    cell.Value = cell.Items[f.DefaultMin];
                    row.Cells[this.DOGridConfigPriority.Index].Value = (f.WizardPriority != 0) ? f.WizardPriority.ToString() : "";
                    row.Cells[this.DOGridConfigPreferredPin.Index].Value = (f.WizardPreferredPin != 0) ? f.WizardPreferredPin.ToString() : "";
                }
                // Update multilagnuage column headers
                UpdateVIOMultilanguageColumn(dataGridViewDOFunctions, mcxData.DigitalOutputInstance.DOFunctionList);

                // numRow restarts at 0 for the config rows, each helper call returning the next
                // one-based number.
                numRow = 0;
                foreach (DataGridViewRow row in dataGridViewDOConfig.Rows)
                {
                    numRow = frmOne_DOGridDrawRow(numRow, row);
                }

                // Functionality and variable-name columns need permission level 4; visibility and
                // default polarity also need a remote unit.
                this.DOGridFunctionalityColumn.Visible = m_PermissionLevel == 4;
                this.DOGridVisibilityColumn.Visible = mcxData.ApplicationType == (int)AppTypeEnum.RemoteUnit && m_PermissionLevel == 4;
                this.DOGridVisibilityColumn.DisplayIndex = this.DOGridFunctionalityColumn.DisplayIndex;
                this.DOGridDefaultPolarityColumn.Visible = mcxData.ApplicationType == (int)AppTypeEnum.RemoteUnit && m_PermissionLevel == 4;
                this.DOGridVariableNameColumn.Visible = m_PermissionLevel == 4;

                // The IO type column is shown only when the visibility column is shown and
                // AvailableDOTypeList is non-null and non-empty; it is editable only at permission
                // level 4.
                if (this.DOGridVisibilityColumn.Visible && mcxData.AvailableDOTypeList != null && mcxData.AvailableDOTypeList.Count > 0)
                {
                    this.DOGridIOTypeColumn.Visible = true;
                }
                else
                    this.DOGridIOTypeColumn.Visible = false;
                this.DOGridIOTypeColumn.ReadOnly = !(m_PermissionLevel == 4); // non-read only for write permission only 
            }
            catch (Exception ex)
            {
                MessageBox.Show("DrawDOFunctionsGrid: " + ex.Message);
            }
            m_ChangeValueGridConfigIO = true;
        }
        /// <summary>
        /// Fills one DO config row for zero-based index numRow and returns numRow + 1. When
        /// DOConfigList is too short a default object is used, not added to the list, and its
        /// override fields keep their constructor values.
        /// </summary>
        private int frmOne_DOGridDrawRow(int numRow, DataGridViewRow row)
        {
            int i;

            DigitalIOConfig curDigitalOutput;
            if (numRow < mcxData.DigitalOutputInstance.DOConfigList.Count)
                curDigitalOutput = mcxData.DigitalOutputInstance.DOConfigList[numRow];
            else
            {
                //create new DO config based on defaults
                curDigitalOutput = new DigitalIOConfig();
                curDigitalOutput.Polarity = 0;
                curDigitalOutput.VariableName = "";
                curDigitalOutput.Value = 0;
            }
            numRow++;

            DataGridViewComboBoxCell cellComboBox = (DataGridViewComboBoxCell)dataGridViewDOConfig.Rows[numRow - 1].Cells[this.DOOverrideColumn.Index];
            // Override combo index is 0 unless OverrideEnable is above 0, then OverrideEnable +
            // OverrideValue. Example: enable 1 and value 0 select item 1; enable 1 and value 1
            // select item 2. An index at or past the item count leaves the cell unchanged.
            int index = 0;
            if (curDigitalOutput.OverrideEnable > 0)
            {
                index = curDigitalOutput.OverrideEnable + curDigitalOutput.OverrideValue;
            }
            if (index < cellComboBox.Items.Count)
            {
                cellComboBox.Value = cellComboBox.Items[index];
            }

            cellComboBox = (DataGridViewComboBoxCell)dataGridViewDOConfig.Rows[numRow - 1].Cells[this.DOValueColumn.Index];
            // Value is cast to int and used directly as the item index.
            cellComboBox.Value = cellComboBox.Items[(int)curDigitalOutput.Value];

            row.Cells[0].Value = numRow;

            // Columns 1 and 2 are addressed by position: 1 is polarity, 2 is the function selector
            // loaded by DrawDOFunctionsGrid.
            cellComboBox = (DataGridViewComboBoxCell)dataGridViewDOConfig[1, numRow - 1];
            cellComboBox.Value = cellComboBox.Items[(int)curDigitalOutput.Polarity];

            cellComboBox = (DataGridViewComboBoxCell)dataGridViewDOConfig[2, numRow - 1];
            index = -1;
            i = 0;
            // i counts only functions passing IsValidForDependence, so index points at the
            // matching description among the filtered combo items.
            foreach (IOFunction digitalFunction in mcxData.DigitalOutputInstance.DOFunctionList)
            {
                // If this digital output has the variable name that is configured here (and the dependence is on), select it!
                if (UsefulFunctions.IsValidForDependence(mcxData, digitalFunction.Dependence))
                {
                    if (digitalFunction.FunctionDefine == curDigitalOutput.VariableName)
                    {
                        index = i;
                        break;
                    }
                    i++;
                }
            }
            // No match selects the first item; "---" is used only when the combo is empty.
            if (index > -1)
                cellComboBox.Value = cellComboBox.Items[index];
            else if (cellComboBox.Items.Count > 0)
                cellComboBox.Value = cellComboBox.Items[0];
            else
                cellComboBox.Value = "---";

            return numRow;
        }
        /// <summary>
        /// Rebuilds the alarm grid: first it adjusts the number of language columns, then column
        /// visibility and read-only state, then one row per alarm in mcxData.AlarmList, normalising
        /// some alarm fields in place.
        /// </summary>
        private void DrawAlarmGrid()
        {
            // Fixed column positions; column COL_COMPRESSORS - 1, which is 14, holds the
            // circuit/system combo, shown whenever at least one of the four action columns is
            // shown.
            const int COL_COMPRESSORS = 15;
            const int COL_FAN_PUMP_EVAP = 16;
            const int COL_FAN_PUMP_COND = 17;
            const int COL_HEATERS = 18;

            int numRow = 0;

            dataGridViewAlarms.BackgroundColor = TColorTheme.ColorTheme.GridBackColor;
            m_ChangeValueGridAlarms = false;

            // Language columns start at m_AlarmFirstLanguageCol, one per entry of LanguageList;
            // columns are added or removed so the total equals m_AlarmFirstLanguageCol +
            // LanguageList.Count.
            int m_DataGridCountColumns = dataGridViewAlarms.Columns.Count;

            DataGridViewColumn column;
            if (m_DataGridCountColumns < m_AlarmFirstLanguageCol + mcxData.LanguageList.Count)
            {
                // Added columns are named after their one-based position. Example: 20 columns,
                // first language column 18, three languages: 21 are needed, so one column named
                // AlarmGridColumn21 is added.
                for (int j = 0; j < mcxData.LanguageList.Count - (m_DataGridCountColumns - m_AlarmFirstLanguageCol); j++)
                {
                    column = new DataGridViewTextBoxColumn();
                    column.Name = "AlarmGridColumn" + (m_DataGridCountColumns + 1 + j).ToString();
                    column.HeaderText = "Column" + (m_DataGridCountColumns + 1 + j).ToString(); //setted properly after
                    column.SortMode = DataGridViewColumnSortMode.NotSortable;
                    column.Resizable = DataGridViewTriState.True;
                    column.Width = 230;
                    dataGridViewAlarms.Columns.Add(column);
                }
            }
            else if (m_DataGridCountColumns > m_AlarmFirstLanguageCol + mcxData.LanguageList.Count)
            {
                // Removal uses the same naming. Example: 22 columns, first language column 18,
                // three languages: one column is removed, named AlarmGridColumn(18 + 1 + 3 + 0),
                // which is AlarmGridColumn22, the last one.
                for (int j = 0; j < m_DataGridCountColumns - (m_AlarmFirstLanguageCol + mcxData.LanguageList.Count); j++)
                {
                    dataGridViewAlarms.Columns.Remove("AlarmGridColumn" + (m_AlarmFirstLanguageCol + 1 + mcxData.LanguageList.Count + j).ToString());
                }
            }
            for (int j = 0; j < mcxData.LanguageList.Count; j++)
            {
                // Every language column follows Program.GlobalConfig.ShowMLColumn.
                dataGridViewAlarms.Columns[m_AlarmFirstLanguageCol + j].Visible = Program.GlobalConfig.ShowMLColumn;
            }

            // For an air-cooled condenser all five columns 14 to 18 are hidden and their cells are
            // not filled below.
            if (mcxData.ApplicationType == (int)AppTypeEnum.AirCooledCondenser)
            {
                dataGridViewAlarms.Columns[COL_COMPRESSORS - 1].Visible = false;
                dataGridViewAlarms.Columns[COL_COMPRESSORS].Visible = false;
                dataGridViewAlarms.Columns[COL_FAN_PUMP_EVAP].Visible = false;
                dataGridViewAlarms.Columns[COL_FAN_PUMP_COND].Visible = false;
                dataGridViewAlarms.Columns[COL_HEATERS].Visible = false;
            }
            else
            {
                // The circuit/system column stays visible while any of the four action columns is
                // not hidden; each action column then follows its own Hide flag.
                if (!mcxData.HideAlarmCompressorsColumn || !mcxData.HideAlarmFanPumpEvapColumn || !mcxData.HideAlarmFanPumpCondColumn || !mcxData.HideAlarmHeatersColumn)
                    dataGridViewAlarms.Columns[COL_COMPRESSORS - 1].Visible = true;
                else
                    dataGridViewAlarms.Columns[COL_COMPRESSORS - 1].Visible = false;

                if (mcxData.HideAlarmCompressorsColumn)
                    dataGridViewAlarms.Columns[COL_COMPRESSORS].Visible = false;
                else
                    dataGridViewAlarms.Columns[COL_COMPRESSORS].Visible = true;

                if (mcxData.HideAlarmFanPumpEvapColumn)
                    dataGridViewAlarms.Columns[COL_FAN_PUMP_EVAP].Visible = false;
                else
                    dataGridViewAlarms.Columns[COL_FAN_PUMP_EVAP].Visible = true;

                if (mcxData.HideAlarmFanPumpCondColumn)
                    dataGridViewAlarms.Columns[COL_FAN_PUMP_COND].Visible = false;
                else
                    dataGridViewAlarms.Columns[COL_FAN_PUMP_COND].Visible = true;

                if (mcxData.HideAlarmHeatersColumn)
                    dataGridViewAlarms.Columns[COL_HEATERS].Visible = false;
                else
                    dataGridViewAlarms.Columns[COL_HEATERS].Visible = true;
            }

            // Headers are set after the add/remove step, replacing the placeholder "ColumnN" text
            // with the language names.
            for (int j = 0; j < mcxData.LanguageList.Count; j++)
                dataGridViewAlarms.Columns[m_AlarmFirstLanguageCol + j].HeaderText = mcxData.LanguageList[j].Name;

            // Column 11 always stays read-only; columns 12 and 13 become editable only at
            // permission level 4.
            dataGridViewAlarms.Columns[11].ReadOnly = true;
            if (m_PermissionLevel == 4) // write permission only 
            {
                dataGridViewAlarms.Columns[12].ReadOnly = false;
                dataGridViewAlarms.Columns[13].ReadOnly = false;
            }
            else
            {
                dataGridViewAlarms.Columns[12].ReadOnly = true;
                dataGridViewAlarms.Columns[13].ReadOnly = true;
            }

            // numRow is 0 here, so this empties the grid; rows are then added one per alarm and
            // numRow - 1 is the row being filled.
            dataGridViewAlarms.RowCount = numRow;
            foreach (Alarm alarm in mcxData.AlarmList)
            {
                numRow++;
                dataGridViewAlarms.RowCount = numRow;

                // Alarms whose dependence is not valid are still listed but take the disabled
                // colour style.
                if (UsefulFunctions.IsValidForDependence(mcxData, alarm.Dependence))
                    dataGridViewAlarms.Rows[numRow - 1].DefaultCellStyle.ApplyColorToGridStyle(TColorTheme.ColorTheme.NormalParamStyle);
                else
                    dataGridViewAlarms.Rows[numRow - 1].DefaultCellStyle.ApplyColorToGridStyle(TColorTheme.ColorTheme.DisabledParamStyle);

                dataGridViewAlarms[0, numRow - 1].Value = alarm.Label;
                dataGridViewAlarms[1, numRow - 1].Value = alarm.Description;
                // Columns 2 to 6 are passed through FormatParameterValue with 0 as its second
                // argument; columns 7 to 10 take the raw alarm values.
                dataGridViewAlarms[2, numRow - 1].Value = FormatParameterValue(alarm.AlarmEnabled, 0);
                dataGridViewAlarms[3, numRow - 1].Value = FormatParameterValue(alarm.ResetType, 0);
                dataGridViewAlarms[4, numRow - 1].Value = FormatParameterValue(alarm.SemiAutoPeriod, 0);
                dataGridViewAlarms[5, numRow - 1].Value = FormatParameterValue(alarm.StartupDelay, 0);
                dataGridViewAlarms[6, numRow - 1].Value = FormatParameterValue(alarm.SteadyDelay, 0);


                dataGridViewAlarms[7, numRow - 1].Value = alarm.ActiveWithUnitOff;
                dataGridViewAlarms[8, numRow - 1].Value = alarm.AlarmRele;
                dataGridViewAlarms[9, numRow - 1].Value = alarm.WarningRele;
                dataGridViewAlarms[10, numRow - 1].Value = alarm.Buzzer;
                // A ModbusIndex above 0 is shown as its number, followed by " ." and VarMask when
                // alarms are exported as a packed array and VarMask is non-empty; 0 or below shows
                // "...".
                if (alarm.ModbusIndex > 0)
                {
                    if (!mcxData.ExportAlarmsAsPackedArray || string.IsNullOrEmpty(alarm.VarMask))
                        dataGridViewAlarms[11, numRow - 1].Value = alarm.ModbusIndex.ToString();
                    else
                        dataGridViewAlarms[11, numRow - 1].Value = alarm.ModbusIndex.ToString() + " ." + alarm.VarMask;
                }
                else
                    dataGridViewAlarms[11, numRow - 1].Value = "...";
                // A null Dependence is replaced on the alarm object, so the empty string stays in
                // mcxData.
                if (alarm.Dependence == null)
                    alarm.Dependence = string.Empty;
                dataGridViewAlarms[12, numRow - 1].Value = alarm.Dependence;
                dataGridViewAlarms[13, numRow - 1].Value = alarm.VariableName;

                // The four action fields are rewritten on the alarm object to a fixed set: null
                // becomes "-", then an uppercase text containing "OFF" becomes "OFF". Only
                // Compressors can also become "INTERLOCK"; anything else becomes "-".
                if (mcxData.ApplicationType != (int)AppTypeEnum.AirCooledCondenser)
                {
                    if (alarm.Compressors == null)
                        alarm.Compressors = "-";
                    if (alarm.FanOrPumpEvap == null)
                        alarm.FanOrPumpEvap = "-";
                    if (alarm.FanOrPumpCond == null)
                        alarm.FanOrPumpCond = "-";
                    if (alarm.Heaters == null)
                        alarm.Heaters = "-";
                    string s = alarm.Compressors.ToUpper();
                    // "OFF" is tested first, so a text containing both words, such as "interlock
                    // off", ends up as "OFF".
                    if (s.IndexOf("OFF") >= 0)
                        alarm.Compressors = "OFF";
                    else if (s.IndexOf("INTERLOCK") >= 0)
                        alarm.Compressors = "INTERLOCK";
                    else
                        alarm.Compressors = "-";

                    s = alarm.FanOrPumpEvap.ToUpper();
                    if (s.IndexOf("OFF") >= 0)
                        alarm.FanOrPumpEvap = "OFF";
                    else
                        alarm.FanOrPumpEvap = "-";

                    s = alarm.FanOrPumpCond.ToUpper();
                    if (s.IndexOf("OFF") >= 0)
                        alarm.FanOrPumpCond = "OFF";
                    else
                        alarm.FanOrPumpCond = "-";

                    s = alarm.Heaters.ToUpper();
                    if (s.IndexOf("OFF") >= 0)
                        alarm.Heaters = "OFF";
                    else
                        alarm.Heaters = "-";

                    if (!mcxData.HideAlarmCompressorsColumn || !mcxData.HideAlarmFanPumpEvapColumn || !mcxData.HideAlarmFanPumpCondColumn || !mcxData.HideAlarmHeatersColumn)
                    {
                        // CircuitOrSystem is cast to int and used directly as the item index of
                        // the circuit/system combo.
                        DataGridViewComboBoxCell cellCombo = (DataGridViewComboBoxCell)dataGridViewAlarms[COL_COMPRESSORS - 1, numRow - 1];
                        cellCombo.Value = cellCombo.Items[(int)alarm.CircuitOrSystem];
                    }

                    // Items are chosen by position: "-" selects item 0, "OFF" item 1 and, for
                    // compressors only, "INTERLOCK" item 2; normalisation above guarantees one of
                    // these values.
                    if (!mcxData.HideAlarmCompressorsColumn)
                    {
                        DataGridViewComboBoxCell cellCombo = (DataGridViewComboBoxCell)dataGridViewAlarms[COL_COMPRESSORS, numRow - 1];
                        if (alarm.Compressors == "-")
                            cellCombo.Value = cellCombo.Items[0];
                        else if (alarm.Compressors == "OFF")
                            cellCombo.Value = cellCombo.Items[1];
                        else if (alarm.Compressors == "INTERLOCK")
                            cellCombo.Value = cellCombo.Items[2];
                    }

                    if (!mcxData.HideAlarmFanPumpEvapColumn)
                    {
                        DataGridViewComboBoxCell cellCombo = (DataGridViewComboBoxCell)dataGridViewAlarms[COL_FAN_PUMP_EVAP, numRow - 1];
                        if (alarm.FanOrPumpEvap == "-")
                            cellCombo.Value = cellCombo.Items[0];
                        else if (alarm.FanOrPumpEvap == "OFF")
                            cellCombo.Value = cellCombo.Items[1];
                    }

                    if (!mcxData.HideAlarmFanPumpCondColumn)
                    {
                        DataGridViewComboBoxCell cellCombo = (DataGridViewComboBoxCell)dataGridViewAlarms[COL_FAN_PUMP_COND, numRow - 1];
                        if (alarm.FanOrPumpCond == "-")
                            cellCombo.Value = cellCombo.Items[0];
                        else if (alarm.FanOrPumpCond == "OFF")
                            cellCombo.Value = cellCombo.Items[1];
                    }

                    if (!mcxData.HideAlarmHeatersColumn)
                    {
                        DataGridViewComboBoxCell cellCombo = (DataGridViewComboBoxCell)dataGridViewAlarms[COL_HEATERS, numRow - 1];
                        if (alarm.Heaters == "-")
                            cellCombo.Value = cellCombo.Items[0];
                        else if (alarm.Heaters == "OFF")
                            cellCombo.Value = cellCombo.Items[1];
                    }
                }

                // An alarm with fewer language descriptions than LanguageList gets empty cells in
                // the remaining language columns.
                for (int j = 0; j < mcxData.LanguageList.Count; j++)
                {
                    if (j < alarm.LanguageDescriptionList.Count)
                        dataGridViewAlarms[m_AlarmFirstLanguageCol + j, numRow - 1].Value = alarm.LanguageDescriptionList[j].Description;
                    else
                        dataGridViewAlarms[m_AlarmFirstLanguageCol + j, numRow - 1].Value = string.Empty;
                }
                // The row keeps a reference to its Alarm object in Tag.
                dataGridViewAlarms.Rows[numRow - 1].Tag = alarm;
            }

            // When at least one alarm was added, the description cell of the first row becomes
            // current; an empty grid gets no current cell.
            if (numRow > 0)
                dataGridViewAlarms.CurrentCell = dataGridViewAlarms[1, 0];

            // Set true only here, after every row is written; drawing alarms has no catch, so an
            // exception leaves it false.
            m_ChangeValueGridAlarms = true;
        }
    }
}
