/*
 * Handles edits in the form's grids (parameters, alarms, the four I/O configuration grids and
 * application strings), checks analog pin types against the selected master and expansion devices,
 * fills the functionalities grid, and handles drag-and-drop in the parameter menu tree. Most grid
 * handlers first check an m_ChangeValueGrid* flag and return when it is cleared, so code that
 * changes cells can keep them from running. Edits are pushed into mcxData, and in online mode,
 * except while reading, a changed cell is compared with _orig_value and written to the device only
 * when it differs. Tree drops reorder mcxData.ParamList and mcxData.MenuList, then redraw the tree
 * and the parameter grid from that data.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EldaNix
{
    public partial class frmOne : Form
    {
        #region DataGridView parameter events
        /// <summary>
        /// Handles a parameter cell change in steps: rebuild the Parameter from the row, clamp its
        /// default for numeric columns, redraw the row, optionally write it to the device, and then
        /// mirror linked columns. A negative RowIndex returns at once. noNeedToWrite lets a caller
        /// update the grid without sending anything to the device.
        /// </summary>
        private void dataGridViewParam_CellValueChanged_Handler(int RowIndex, int ColumnIndex, bool noNeedToWrite)
        {
            if (RowIndex < 0)
                return;

            DataGridViewRow row = dataGridViewParam.Rows[RowIndex];
            // ReloadParamRowData builds the Parameter from the row's cells. A null result skips
            // the value handling below, but the appearance refresh and column mirroring further
            // down still run.
            Parameter parameter = ReloadParamRowData(row);
            DataGridViewCell cell;
            if (parameter != null)
            {
                if ((ColumnIndex == ColumnValue.Index) || (ColumnIndex == ColumnOTAIMin.Index)
                    || (ColumnIndex == ColumnOTAIMax.Index) || (ColumnIndex == ColumnParDecimals.Index))
                {
                    // Parameters with a non-empty TextValues skip the numeric clamp and keep their
                    // DefaultValue text unchanged.
                    if (String.IsNullOrEmpty(parameter.TextValues))
                    {
                        // min and max come from GetParamAbsoluteMinMax for this parameter and
                        // mcxData. The clamp below keeps DefaultValue inside this range.
                        ConversionBasic.GetParamAbsoluteMinMax(mcxData, parameter, out double min, out double max);

                        double value = 0;
                        System.Globalization.NumberStyles numStyle = System.Globalization.NumberStyles.Number;
                        // The en-GB culture fixes '.' as the decimal separator and ',' as the
                        // group separator, so the text parses the same on any machine culture.
                        // NumberStyles.Number also accepts a sign and group separators.
                        System.Globalization.CultureInfo cul = System.Globalization.CultureInfo.CreateSpecificCulture("en-GB");
                        // The TryParse result is ignored. On a parse failure value is 0, and the
                        // clamp below then applies. Example: "abc" with min 5 gives 0, then 5.
                        // "12.5" with max 10 gives 10.
                        double.TryParse(parameter.DefaultValue, numStyle, cul, out value);

                        if (value < min)
                            value = min;

                        if (value > max)
                            value = max;

                        // Written back with the same culture, so the stored text parses the same
                        // way the next time through.
                        parameter.DefaultValue = value.ToString(cul);
                    }

                    DrawSingleParameter(row, parameter);

                    // In online mode a device write is considered for these columns. Nothing is
                    // written offline or while the state is ONLINE_READING.
                    if (_OnlineMode && _curOnlineModeState != ONLINE_MODE_STATE.ONLINE_READING)  // reading the parameter is not a thing to execute for tbe online mode
                    {
                        if (noNeedToWrite == false)
                        {
                            bool sameAsOriginal = false;
                            // The lock on the grid object serializes the comparison and write with
                            // any other code that locks the same object.
                            lock (dataGridViewParam)
                            {
                                // The write below runs only when CellData_isDataTheSame returns
                                // false, that is, when the cell differs from the value read from
                                // the device.
                                if (_orig_value.CellData_isDataTheSame(
                                    (string)dataGridViewParam.Rows[RowIndex].Cells[ColumnIndex].Value, ColumnIndex, RowIndex))
                                    sameAsOriginal = true;

                                if (!sameAsOriginal)
                                {
                                    // FrmOne_commWrite receives a Clone of the parameter rather
                                    // than the instance shown in the grid.
                                    Parameter origparam = (Parameter)parameter.Clone();
                                    FrmOne_commWrite(origparam);
                                }
                            }
                        }
                    }

                    if (ColumnIndex == ColumnValue.Index)
                    {
                        // Only an edit in the Value column reaches this check. When
                        // mcxData.LockIOConfig is set, OEMToolPartialFrmOne_AutoSetupIO runs with
                        // false.
                        if (mcxData.LockIOConfig)
                        {
                            OEMToolPartialFrmOne_AutoSetupIO(false);
                        }
                    }
                }
            }
            // Runs whether or not a Parameter was rebuilt. Edits to value, visibility or
            // functionality columns refresh the grid's appearance.
            if ((ColumnIndex == ColumnValue.Index) || (ColumnIndex == COL_VISIB_ID) || (ColumnIndex == ColumnFunctionality.Index))
            {
                RefreshAppearanceAfterValueEdit();
            }

            // Here we manage crossed links between columns
            cell = dataGridViewParam[ColumnIndex, RowIndex];
            if (ColumnIndex == COL_LEVEL_ID)
            {
                // The level text maps to a read/write code. 0 makes the write-in-on cell in the
                // same row editable and clears the tooltip. Any other code locks that cell and
                // marks the level cell as read-only.
                byte rw = LevelEnum.GetItemRW((string)cell.Value);

                DataGridViewCell wCell = dataGridViewParam[COL_WRIT_IN_ON_ID, RowIndex];
                if (rw == 0)
                {
                    wCell.ReadOnly = false;
                    cell.ToolTipText = "";
                }
                else
                {
                    wCell.ReadOnly = true;
                    cell.ToolTipText = "This is a read-only variable.";
                }
            }
            
            else if (ColumnIndex == COL_STATUS_VAR_ID)
            {
                DataGridViewCell dCell = dataGridViewParam[COL_DATA_TYPE_ID, RowIndex];
                // The status-variable cell must hold a bool, because the cast fails on any other
                // value. When it is checked, the data type cell becomes editable and uses the
                // normal color. Otherwise it is locked and drawn in the disabled color.
                if ((bool)cell.Value)
                {
                    dCell.ReadOnly = false;
                    dCell.Style.ForeColor = TColorTheme.ColorTheme.NormalParamStyle.ForeColor;
                }
                else
                {
                    dCell.ReadOnly = true;
                    dCell.Style.ForeColor = TColorTheme.ColorTheme.DisabledParamStyle.ForeColor;
                }
            }
            
            else if (ColumnIndex == ColumnDescr.Index)
            {
                string descr = (string)cell.Value;
                cell = dataGridViewParam[(m_CurrentDescriptionLanguage + m_ParamFirstLanguageCol), RowIndex];
                cell.Value = descr;
            }
            else if (ColumnIndex == (m_CurrentDescriptionLanguage + m_ParamFirstLanguageCol))
            {
                string descrCell = (string)cell.Value;
                cell = dataGridViewParam[ColumnDescr.Index, RowIndex];
                cell.Value = descrCell;
            }
            else if (ColumnIndex == ColumnEnumList.Index)
            {
                string enumTextList = (string)cell.Value;
                // Enum text columns follow all the language description columns, so they are
                // offset by LanguageList.Count. Example: first language column 20, language 2 and
                // 3 languages give column 25.
                cell = dataGridViewParam[(m_CurrentDescriptionLanguage + m_ParamFirstLanguageCol + mcxData.LanguageList.Count), RowIndex];
                cell.Value = enumTextList;
            }
            else if (ColumnIndex == (m_CurrentDescriptionLanguage + m_ParamFirstLanguageCol + mcxData.LanguageList.Count))
            {
                string enumcellTextList = (string)cell.Value;
                cell = dataGridViewParam[ColumnEnumList.Index, RowIndex];
                cell.Value = enumcellTextList;
            }

        }
        #endregion

        #region DataGridView alarms events
        /// <summary>
        /// Keeps the alarm text in column 1 and the current language's column in step, copying
        /// whichever was edited into the other. It does nothing while m_ChangeValueGridAlarms is
        /// false or when another column changed.
        /// </summary>
        private void dataGridViewAlarms_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if(!m_ChangeValueGridAlarms)
                return;

            if (e.ColumnIndex != 1 && e.ColumnIndex != (m_CurrentDescriptionLanguage + m_AlarmFirstLanguageCol))
                return;

            DataGridViewRow currentRow = dataGridViewAlarms.Rows[e.RowIndex];
            string currentCellText = (string)currentRow.Cells[e.ColumnIndex].Value;

            if (e.ColumnIndex == 1)
            {
                currentRow.Cells[(m_CurrentDescriptionLanguage + m_AlarmFirstLanguageCol)].Value = currentCellText;
            }
            else if (e.ColumnIndex == (m_CurrentDescriptionLanguage + m_AlarmFirstLanguageCol))
            {
                currentRow.Cells[1].Value = currentCellText;
            }

        }
        #endregion

        #region DataGridViewI/O configuration events
        /// <summary>
        /// Digital input configuration edit. The grid is copied into mcxData first. A function
        /// change then sets the row's polarity from the function grid and refreshes that grid. In
        /// online mode a changed cell is written to the controller. Last, the edit is committed.
        /// </summary>
        private void dataGridViewDIConfig_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!m_ChangeValueGridConfigIO)
                return;

            // mcxData's digital input data is reloaded from the grid before the polarity logic and
            // the device write run.
            GetMcxData_DigitalInput();

            // If he changes the function we will found the correct polarity registered
            // inside the board of fimware
            if (e.ColumnIndex == DIConfigFunctionColumn.Index)
            {
                dataGridViewDIConfig_ChangePolarityAccording2Func(e.RowIndex);
                RefreshAppearanceAfterValueEditForIO(dataGridViewDIFunctions, mcxData.DigitalInputInstance.DIFunctionList);
            }

            if (_OnlineMode && (_curOnlineModeState != ONLINE_MODE_STATE.ONLINE_READING))
            {
                bool sameAsOriginal = false;
                sameAsOriginal = dataGridViewIOConfig_isSameAsOriginal(dataGridViewDIConfig, e.ColumnIndex, e.RowIndex);

                if (!sameAsOriginal)
                {
                    frmOne_dataGridViewDIWrite2Ctrl(sender);
                }
            }

            // Clearing the flag around EndEdit keeps value changes raised while committing the
            // edit from re-entering this handler. The flag is set again afterwards.
            m_ChangeValueGridConfigIO = false;
            dataGridViewDIConfig.EndEdit();
            m_ChangeValueGridConfigIO = true;
        }

        /// <summary>
        /// Analog input configuration edit. The order differs from the digital handlers: type
        /// validation or function defaults come first, then mcxData is updated and the row redrawn
        /// with the flag cleared, and the device write comes last, so it compares the cell after
        /// the redraw.
        /// </summary>
        private void dataGridViewAIConfig_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if ((!m_ChangeValueGridConfigIO) || (e.RowIndex < 0))
                return;

            // A type change re-validates the cell against the pin's device and updates which
            // min/max cells are editable.
            if (e.ColumnIndex == ColumnAIType.Index)
            {
                DataGridViewCell cell = dataGridViewAIConfig[1, e.RowIndex];
                dataGridViewAIConfig_validateTypeAndSetColor(cell);
            }
            else
            if (e.ColumnIndex == ColumnOTAIType.Index)
            {
                DataGridViewCell cell = dataGridViewAIConfig[ColumnOTAIType.Index, e.RowIndex];
                dataGridViewAIConfig_validateTypeAndSetColor(cell);
            }
            else 
            if (e.ColumnIndex == AIConfigFunction.Index)
            {
                // If he changes the function we will change the Default Min and Max
                // inside the board of firmware
                dataGridViewAIConfig_ChangeMinMaxAccording2Func(e.RowIndex);
            }


            // Runs for every column that passes the guard, so mcxData always reflects the grid
            // before the row is redrawn and written.
            GetMcxData_AnalogInput();
            if (e.ColumnIndex == AIConfigFunction.Index)
                RefreshAppearanceAfterValueEditForIO(dataGridViewAIFunctions, mcxData.AnalogInputInstance.AIFunctionList);

            m_ChangeValueGridConfigIO = false;
            dataGridViewAIConfig.EndEdit();

            // If I change Type or function I will force going into the draw function to 
            // Adjust unit of measure and everything is connected
            AIGridDrawRow(e.RowIndex, dataGridViewAIConfig.Rows[e.RowIndex]);

            m_ChangeValueGridConfigIO = true;

            if (_OnlineMode && (_curOnlineModeState != ONLINE_MODE_STATE.ONLINE_READING))
            {
                bool sameAsOriginal = false;
                sameAsOriginal = dataGridViewIOConfig_isSameAsOriginal(dataGridViewAIConfig, e.ColumnIndex, e.RowIndex);

                if (!sameAsOriginal)
                {
                    frmOne_dataGridViewAIWrite2Ctrl(sender);
                }
            }
        }

        /// <summary>
        /// The function combos hold only the functions that pass the dependence check, while the
        /// function grids hold them all: maps a combo item index to the function's grid row. An
        /// index past the valid functions is returned as it is.
        /// </summary>
        private int FunctionRowFromComboIndex(List<IOFunction> functions, int comboIndex)
        {
            List<IOFunction> valid = functions.FindAll(fn => UsefulFunctions.IsValidForDependence(mcxData, fn.Dependence));
            // FindAll keeps list order, so the k-th combo item is the k-th valid function.
            // Example: A (valid), B (not valid), C (valid) with combo index 1 gives valid[1] = C,
            // and IndexOf gives grid row 2.
            return comboIndex < valid.Count ? functions.IndexOf(valid[comboIndex]) : comboIndex;
        }

        /// <summary>
        /// Offline only: copies the default polarity of the selected function into the row's
        /// polarity cell. In online mode the field is left as received from the device.
        /// </summary>
        private void dataGridViewDIConfig_ChangePolarityAccording2Func(int RowIndex)
        {
            if (!_OnlineMode)
            {
                int index = 0;
                DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell)dataGridViewDIConfig.Rows[RowIndex].Cells[DIConfigFunctionColumn.Index];
                // The function combo holds only functions that pass the dependence check, so the
                // item index is mapped to the function's row in the function grid. IndexOf returns
                // -1 when the value is not in the list, and then nothing changes.
                index = cell.Items.IndexOf(cell.Value);
                if (index >= 0)
                {
                    index = FunctionRowFromComboIndex(mcxData.DigitalInputInstance.DIFunctionList, index);
                    DataGridViewRow funrow = dataGridViewDIFunctions.Rows[index];
                    dataGridViewDIConfig.Rows[RowIndex].Cells[DIPolarityColumn.Index].Value = funrow.Cells[DIGridDefaultPolarityColumn.Index].Value;
                }
            }
        }

        /// <summary>
        /// Digital output counterpart of the digital input polarity update. The selected function's
        /// default polarity comes from dataGridViewDOFunctions.
        /// </summary>
        private void dataGridViewDOConfig_ChangePolarityAccording2Func(int RowIndex)
        {
            if (!_OnlineMode) // We don't change the fields if is in online mode. We receive them from the device.
            {
                int index = 0;
                DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell)dataGridViewDOConfig.Rows[RowIndex].Cells[DOConfigFunction.Index];
                index = cell.Items.IndexOf(cell.Value);
                if (index >= 0)
                {
                    index = FunctionRowFromComboIndex(mcxData.DigitalOutputInstance.DOFunctionList, index);
                    DataGridViewRow funrow = dataGridViewDOFunctions.Rows[index];
                    dataGridViewDOConfig.Rows[RowIndex].Cells[DOPolarityColumn.Index].Value = funrow.Cells[DOGridDefaultPolarityColumn.Index].Value;
                }
            }
        }

        /// <summary>
        /// Offline only: when an analog input function is chosen, the row takes that function's
        /// decimals, default min, default max and default type from the function grid.
        /// </summary>
        private void dataGridViewAIConfig_ChangeMinMaxAccording2Func(int RowIndex)
        {
            if (!_OnlineMode)
            {
                int index = 0;
                DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell)dataGridViewAIConfig.Rows[RowIndex].Cells[AIConfigFunction.Index];
                index = cell.Items.IndexOf(cell.Value);
                if (index >= 0)
                {
                    index = FunctionRowFromComboIndex(mcxData.AnalogInputInstance.AIFunctionList, index);
                    DataGridViewRow funrow = dataGridViewAIFunctions.Rows[index];
                    // The decimals text must parse as a byte, 0 to 255. Non-numeric or
                    // out-of-range text throws, and a null string gives 0.
                    int value = System.Convert.ToByte((string)funrow.Cells[AIGridDecimalsColumn.Index].Value);
                    dataGridViewAIConfig.Rows[RowIndex].Cells[ColumnDec.Index].Value = value;

                    dataGridViewAIConfig.Rows[RowIndex].Cells[ColumnOTAIMin.Index].Value = funrow.Cells[AIGridDefaultMinColumn.Index].Value;
                    dataGridViewAIConfig.Rows[RowIndex].Cells[ColumnOTAIMax.Index].Value = funrow.Cells[AIGridDefaultMaxColumn.Index].Value;

                    DataGridViewComboBoxCell typeCell = (DataGridViewComboBoxCell)dataGridViewAIConfig.Rows[RowIndex].Cells[ColumnOTAIType.Index];
                    // The type comes from the function grid. The check below replaces an empty or
                    // whitespace type with "NO".
                    typeCell.Value = funrow.Cells[AIGridDefaultTypeColumn.Index].Value;
                    //assume no type if function has not specified any type 
                    if (string.IsNullOrWhiteSpace((string)typeCell.Value))
                        typeCell.Value = "NO";
                }
            }
        }

        /// <summary>
        /// Colors a type cell by whether the row's pin supports the type, then sets the min/max
        /// editability for that type. Pins are 1-based, hence RowIndex + 1. The cell's Value must
        /// be non-null for ToString.
        /// </summary>
        private void dataGridViewAIConfig_validateTypeAndSetColor(DataGridViewCell cella)
        {
            // A result of 1 means supported and restores the row's default back color. 0, which
            // also covers "no device found", shows the invalid-type color.
            if (AnalogInputTypeVerify(cella.RowIndex + 1, cella.Value.ToString()) == 1)
                cella.Style.BackColor = dataGridViewAIConfig.Rows[cella.RowIndex].DefaultCellStyle.BackColor;
            else
                cella.Style.BackColor = TColorTheme.ColorTheme.IOInvalidType;

            dataGridViewAI_setMinMaxColumnReadOnlyOnType(cella.Value.ToString(), cella.RowIndex);
        }

        /// <summary>
        /// Min and max are editable only when the I/O configuration is not locked and the type code
        /// is one of the pressure types. ApplyReadOnlyColorRow then recolors the row to match.
        /// </summary>
        private void dataGridViewAI_setMinMaxColumnReadOnlyOnType(string typeCode, int RowIndex)
        {
            if ((mcxData.LockIOConfig) || (!AnalogInputIsTypeAPressureType(typeCode)))
            {
                dataGridViewAIConfig.Rows[RowIndex].Cells[ColumnOTAIMin.Index].ReadOnly = true;
                dataGridViewAIConfig.Rows[RowIndex].Cells[ColumnOTAIMax.Index].ReadOnly = true;
            }
            else
            {
                dataGridViewAIConfig.Rows[RowIndex].Cells[ColumnOTAIMin.Index].ReadOnly = false;
                dataGridViewAIConfig.Rows[RowIndex].Cells[ColumnOTAIMax.Index].ReadOnly = false;
            }
            ApplyReadOnlyColorRow(dataGridViewAIConfig.Rows[RowIndex]);
        }

        /// <summary>
        /// Digital output counterpart of the digital input handler, in the same order: update
        /// mcxData, apply function defaults, write online if changed, commit the edit with the flag
        /// cleared.
        /// </summary>
        private void dataGridViewDOConfig_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!m_ChangeValueGridConfigIO)
                return;

            GetMcxData_DigitalOutput();

            // If he changes the function we will found the correct polarity registered
            // inside the board of fimware
            if (e.ColumnIndex == DOConfigFunction.Index)
            {
                dataGridViewDOConfig_ChangePolarityAccording2Func(e.RowIndex);
                RefreshAppearanceAfterValueEditForIO(dataGridViewDOFunctions, mcxData.DigitalOutputInstance.DOFunctionList);
            }

            if (_OnlineMode && (_curOnlineModeState != ONLINE_MODE_STATE.ONLINE_READING))
            {
                bool sameAsOriginal = false;
                sameAsOriginal = dataGridViewIOConfig_isSameAsOriginal(dataGridViewDOConfig, e.ColumnIndex, e.RowIndex);

                if (!sameAsOriginal)
                {
                    frmOne_dataGridViewDOWrite2Ctrl(sender);
                }
            }

            m_ChangeValueGridConfigIO = false;
            dataGridViewDOConfig.EndEdit();
            m_ChangeValueGridConfigIO = true;
        }

        /// <summary>
        /// Analog output configuration edit. A type change recolors the cell by pin support. A
        /// function change, offline only, copies the function's default type, with "NO" for an
        /// empty default. mcxData is then updated, the write is sent online if the cell changed,
        /// and the edit is committed.
        /// </summary>
        private void dataGridViewAOConfig_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if ((!m_ChangeValueGridConfigIO) || (e.RowIndex < 0))
                return;

            if (e.ColumnIndex == ColumnAOType.Index)
            {
                DataGridViewCell cell = dataGridViewAOConfig[e.ColumnIndex, e.RowIndex];
                // Same 1-based pin numbering as the analog input check: grid row 0 is pin 1.
                if (AnalogOutputTypeVerify(e.RowIndex+1, cell.Value.ToString()) == 1)
                    cell.Style.BackColor = dataGridViewAOConfig.Rows[e.RowIndex].DefaultCellStyle.BackColor;
                else
                    cell.Style.BackColor = TColorTheme.ColorTheme.IOInvalidType;
            }
            else
            if (e.ColumnIndex == AOConfigFunction.Index)
            {
                // If he changes the function we will found the correct type registered
                // inside the board of fimware
                if (!_OnlineMode) // We don't change the fields if is in online mode. We receive them from the device.
                {

                    int index = 0;
                    DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell)dataGridViewAOConfig.Rows[e.RowIndex].Cells[AOConfigFunction.Index];
                    index = cell.Items.IndexOf(cell.Value);
                    if (index >= 0)
                    {
                        index = FunctionRowFromComboIndex(mcxData.AnalogOutputInstance.AOFunctionList, index);
                        DataGridViewRow funrow = dataGridViewAOFunctions.Rows[index];
                        dataGridViewAOConfig.Rows[e.RowIndex].Cells[ColumnAOType.Index].Value = funrow.Cells[AOGridDefaultTypeColumn.Index].Value;
                        if (String.IsNullOrEmpty((string)dataGridViewAOConfig.Rows[e.RowIndex].Cells[ColumnAOType.Index].Value))
                            dataGridViewAOConfig.Rows[e.RowIndex].Cells[ColumnAOType.Index].Value = "NO";
                    }
                }
            }

            GetMcxData_AnalogOutput();
            if (e.ColumnIndex == AOConfigFunction.Index)
                RefreshAppearanceAfterValueEditForIO(dataGridViewAOFunctions, mcxData.AnalogOutputInstance.AOFunctionList);

            if (_OnlineMode && (_curOnlineModeState != ONLINE_MODE_STATE.ONLINE_READING))
            {
                bool sameAsOriginal = false;
                sameAsOriginal = dataGridViewIOConfig_isSameAsOriginal(dataGridViewAOConfig, e.ColumnIndex, e.RowIndex);

                if (!sameAsOriginal)
                {
                    if (frmOne_dataGridViewAOWrite2Ctrl(sender)) 
                    {
                    }
                }
            }

            m_ChangeValueGridConfigIO = false;
            dataGridViewAOConfig.EndEdit();
            m_ChangeValueGridConfigIO = true;
        }
        /// <summary>
        /// Reports whether a configuration cell still equals the value read from the device, using
        /// _orig_value keyed by column and row. The cell value is cast to string, so a non-string
        /// value throws. A null value is passed on to the comparison as null.
        /// </summary>
        private bool dataGridViewIOConfig_isSameAsOriginal(DataGridView view, int ColumnIndex, int RowIndex)
        {
            bool sameAsOriginal = false;
            string cellText = (string)view.Rows[RowIndex].Cells[ColumnIndex].Value;
            if (view.Rows[RowIndex].Cells[ColumnIndex] is DataGridViewComboBoxCell)
            {
                DataGridViewComboBoxCell wCell = (DataGridViewComboBoxCell)view.Rows[RowIndex].Cells[ColumnIndex];
                cellText = (string)wCell.Value;
            }
            if (_orig_value.CellData_isDataTheSame(cellText, ColumnIndex, RowIndex))
                sameAsOriginal = true;
            return sameAsOriginal;
        }


        #endregion

        #region DataGridViewAppStrings events
        /// <summary>
        /// Same mirroring as the alarm grid: column 1 and the current language's column in
        /// dataGridViewAppStrings copy each other, guarded by m_ChangeValueGridStrings.
        /// </summary>
        private void dataGridViewAppStrings_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!m_ChangeValueGridStrings)
                return;

            if (e.ColumnIndex != 1 && e.ColumnIndex != (m_CurrentDescriptionLanguage + m_AppStringsFirstLanguageCol))
                return;

            DataGridViewRow currentRow = dataGridViewAppStrings.Rows[e.RowIndex];
            string currentCellText = (string)currentRow.Cells[e.ColumnIndex].Value;

            if (e.ColumnIndex == 1)
            {
                currentRow.Cells[(m_CurrentDescriptionLanguage + m_AppStringsFirstLanguageCol)].Value = currentCellText;
            }
            else if (e.ColumnIndex == (m_CurrentDescriptionLanguage + m_AppStringsFirstLanguageCol))
            {
                currentRow.Cells[1].Value = currentCellText;
            }
        }
        #endregion

        #region Pin Type Verification
        /// <summary>
        /// Looks up a device by Code in the master device list first, then in the expansion list.
        /// Returns null when neither has a match, and an exact, case-sensitive match is required.
        /// </summary>
        private DeviceSettings GetDeviceSettingsFromName(string sDevice)
        {
            DeviceSettings deviceSettings = null;
            deviceSettings = m_DeviceSettingList.Find(
                delegate (DeviceSettings item) { return item.Code == sDevice; }
            );

            if (deviceSettings == null)
                deviceSettings = m_ExpansionSettingList.Find(
                    delegate (DeviceSettings item) { return item.Code == sDevice; }
                );

            return deviceSettings;

        }
        /// <summary>
        /// Pins are numbered from 1 across the master's pins and then the expansion's. A pin within
        /// the master's count for the category returns the master. A higher pin returns the
        /// expansion, and IOPin is renumbered relative to it. Returns null when no master model
        /// matches.
        /// </summary>
        private DeviceSettings GetDeviceSettingsFromPin(IOCategoryEnum IOCategory, ref int IOPin)
        {
            DeviceSettings deviceSettings1, deviceSettings2;

            deviceSettings1 = GetDeviceSettingsFromName(comboBoxMcxModel.Text);
            deviceSettings2 = GetDeviceSettingsFromName(comboBoxMcxExpansion.Text);

            if (deviceSettings1 == null) // No Master selected, no pin verification
                return null;

            int numIO = 0;

            switch (IOCategory)
            {
                case IOCategoryEnum.AI:
                    numIO = deviceSettings1.AINumber;
                    break;

                case IOCategoryEnum.AO:
                    numIO = deviceSettings1.AONumber;
                    break;

                case IOCategoryEnum.DI:
                    numIO = deviceSettings1.DINumber;
                    break;

                case IOCategoryEnum.DO:
                    numIO = deviceSettings1.DONumber;
                    break;
            };

            // IOPin < numIO + 1 means IOPin <= numIO. Example: a master with 8 AI gives pins 1 to
            // 8 on the master.
            if (IOPin < (numIO + 1))
            {
                return deviceSettings1;
            }
            else
            {
                // The expression reduces to IOPin - numIO. Example: pin 10 with 8 master inputs
                // becomes expansion pin 2. The expansion settings may be null, which the callers
                // treat as unsupported.
                IOPin = IOPin - (numIO + 1) + 1;
                return deviceSettings2;
            }
        }

        /// <summary>
        /// Check if an analog input type code is referred to one of "pressure types"
        /// </summary>
        /// <param name="typeCode">the code of type</param>
        /// <returns>true is the analog input type is ref to a pressure sensor, false otherwise</returns>
        private bool AnalogInputIsTypeAPressureType(string typeCode)
        {
            // The match is exact and case-sensitive, so "4-20 mA" must appear with the same
            // spacing and case.
            List<string> pressureTypeCodes = new List<string>();
            pressureTypeCodes.Add("AKS32R");
            pressureTypeCodes.Add("AKS32");   // legacy
            pressureTypeCodes.Add("AKS33");
            pressureTypeCodes.Add("4-20 mA"); // legacy
            pressureTypeCodes.Add("0-20 mA"); // legacy
            if (pressureTypeCodes.Contains(typeCode))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns 1 when the pin's device supports the type and 0 otherwise, including when no
        /// device is found. PinIndex is passed by ref, so an expansion pin reaches
        /// IsIOTypeSupported already renumbered.
        /// </summary>
        private int AnalogInputTypeVerify(int PinIndex, string typeCode)
        {
            DeviceSettings deviceSettings = GetDeviceSettingsFromPin(IOCategoryEnum.AI, ref PinIndex);

            if (deviceSettings == null)
                return 0;

            // The type code text is resolved against mcxData.AvailableAITypeList before the
            // support check.
            IOType ioType = frmSelectIOType.GetIOTypeFromString(mcxData.AvailableAITypeList, typeCode);
            if (deviceSettings.IsIOTypeSupported(IOCategoryEnum.AI, PinIndex, ioType))
                return 1;
            else
                return 0;
        }
        
        /// <summary>
        /// Analog output counterpart of AnalogInputTypeVerify, resolving the code against
        /// mcxData.AvailableAOTypeList.
        /// </summary>
        private int AnalogOutputTypeVerify(int PinIndex, string typeCode)
        {
            DeviceSettings deviceSettings = GetDeviceSettingsFromPin(IOCategoryEnum.AO, ref PinIndex);

            if (deviceSettings == null)
                return 0;

            IOType ioType = frmSelectIOType.GetIOTypeFromString(mcxData.AvailableAOTypeList, typeCode);
            if (deviceSettings.IsIOTypeSupported(IOCategoryEnum.AO, PinIndex, ioType))
                return 1;
            else
                return 0;

        }
        #endregion

        #region DataGridView functionalities events
        /// <summary>
        /// Rebuilds the functionalities grid from mcxData.DefineList, one row per define, in list
        /// order. Columns are 0 description, 1 enabled, 2 value, 3 name and 4 dependence. Only
        /// columns 1 and 2 are editable, and only for defines that are available and not locked by
        /// a dependence.
        /// </summary>
        private void DrawFuctionalitiesPage()
        {
            int i = 0;

            dataGridViewFunctionalities.BackgroundColor = TColorTheme.ColorTheme.GridBackColor;

            dataGridViewFunctionalities.Columns[0].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewFunctionalities.Columns[1].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewFunctionalities.Columns[2].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewFunctionalities.Columns[3].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewFunctionalities.Columns[4].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;

            // i is 0 here, so setting RowCount clears all rows before the rebuild adds them back
            // one by one.
            dataGridViewFunctionalities.RowCount = i;

            foreach (DefineElement define in mcxData.DefineList)
            {
                i++;
                dataGridViewFunctionalities.RowCount = i;
                DataGridViewRow tmpRow = dataGridViewFunctionalities.Rows[(i - 1)];

                // Unavailable or dependence-locked defines are drawn in the disabled color. Others
                // use the normal color, with TreeMenuFont when enabled and TreeParamFont when not.
                if (define.Available)
                {
                    if (define.LockedFromDependence)
                    {
                        tmpRow.DefaultCellStyle.ForeColor = TColorTheme.ColorTheme.DisabledParamStyle.ForeColor;
                    }
                    else
                    {
                        if (define.Enabled)
                            tmpRow.DefaultCellStyle.Font = TColorTheme.ColorTheme.TreeMenuFont;
                        else
                            tmpRow.DefaultCellStyle.Font = TColorTheme.ColorTheme.TreeParamFont;
                        tmpRow.DefaultCellStyle.ForeColor = TColorTheme.ColorTheme.NormalParamStyle.ForeColor;
                    }
                }
                else
                    tmpRow.DefaultCellStyle.ForeColor = TColorTheme.ColorTheme.DisabledParamStyle.ForeColor;

                DataGridViewCell cell = tmpRow.Cells[0];
                cell.Value = define.Description;
                cell.ReadOnly = true;

                cell = tmpRow.Cells[1];
                cell.Value = define.Enabled;
                if ((define.Available == true) && (!define.LockedFromDependence))
                    cell.ReadOnly = false;
                else
                    cell.ReadOnly = true;

                cell = tmpRow.Cells[2];
                cell.Value = define.Value;
                if ((define.Available == true) && (!define.LockedFromDependence))
                    cell.ReadOnly = false;
                else
                    cell.ReadOnly = true; ;

                cell = tmpRow.Cells[3];
                cell.Value = define.Name;
                cell.ReadOnly = true;

                cell = tmpRow.Cells[4];
                cell.Value = define.Dependence;
                cell.ReadOnly = true;
            }
        }
        #endregion

        #region Parameter Menu Tree events

        /// <summary>
        /// Starts a drag only for a left-button drag of an actual node. Copy, Move and Link are all
        /// allowed, and DragOver chooses between them.
        /// </summary>
        private void treeViewMenu_ItemDrag(object sender, ItemDragEventArgs e)
        {
            if ((e.Item == null) || (e.Button != MouseButtons.Left))
                return;

            treeViewMenu.DoDragDrop(e.Item, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link);
        }

        /// <summary>
        /// Applies a drop to the data lists. Node names are a 4-character prefix, "PAR_" for
        /// parameters or "KEY_" for menus, followed by a numeric ID that Substring(4) extracts.
        /// Parameters are copied or moved in ParamList, and menus are moved in MenuList with their
        /// parameters. Both trees are then redrawn.
        /// </summary>
        private void treeViewMenu_DragDrop(object sender, DragEventArgs e)
        {
            bool copy_flag = false;
            bool insert_flag = false;

            // KeyState bit 8 is the Ctrl key and bit 32 is the Alt key. Ctrl means insert before
            // the target, and Alt means copy.
            const int KeyStateCtrl = 8;
            const int KeyStateAlt = 32;
            if ((e.KeyState & KeyStateCtrl) != 0)
                insert_flag = true;

            if ((e.KeyState & KeyStateAlt) != 0)
                copy_flag = true;

            // e.X and e.Y are in screen coordinates, so they are converted to client coordinates
            // to find the node under the cursor.
            TreeNode TargetNode = treeViewMenu.GetNodeAt(treeViewMenu.PointToClient(new System.Drawing.Point(e.X, e.Y)));
            TreeNode MyDroppedNode = (TreeNode)e.Data.GetData(typeof(TreeNode));
            if (TargetNode == null)
                return;

            TreeNodeCollection MyDroppedNodes = MyDroppedNode.Parent == null ? MyDroppedNode.TreeView.Nodes : MyDroppedNode.Parent.Nodes;

            // m_indexDest is the ParamList position later used by MoveMenuElement when a menu's
            // parameters are relocated.
            m_indexDest = CalculateParameterPosition((int)MyDroppedNode.Tag, Convert.ToInt32(TargetNode.Name.Substring(4)), insert_flag);


            // Sanity Check: if is operator menu don't accept to be inserted inside an other parameter
            if (MyDroppedNode.Name.Substring(0, 4) == "KEY_")
            {
                if (TargetNode.Name.Substring(0, 4) == "PAR_")
                {
                    System.Windows.Forms.MessageBox.Show("Here you can not add a menu!", "Attention!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    return;
                }
                else
                if (IsNodeWithParameterSubNodes(TargetNode) && (!insert_flag))
                {
                    System.Windows.Forms.MessageBox.Show("Here you can not add a menu!", "Attention!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    return;
                }
            }
            // Sanity Check: if is a parameter dropped into a sub-operator menu don't accept it
            else
            if (MyDroppedNode.Name.Substring(0, 4) == "PAR_")
            {
                // A parameter dropped onto a node with menu sub-nodes is ignored without a
                // message.
                if (IsNodeWithMenuSubNodes(TargetNode, 0))
                    return;
            }


            if (MyDroppedNode.Name.Substring(0, 4) == "PAR_")
            {
                int destIndex = -1;
                int SourceIndex = FindParameterIndex(Convert.ToInt32(MyDroppedNode.Name.Substring(4)));

                if (copy_flag)
                {
                    // A copy is a new Parameter with the next ID after m_MaxParamID. Its Link
                    // points at the dragged parameter's ID, and it takes its parent from the
                    // target: the target's parent menu when dropped on a parameter, otherwise the
                    // target menu itself.
                    int nextParamId = m_MaxParamID + 1;
                    Parameter NewParam = new Parameter();
                    NewParam.ParamID = nextParamId;
                    NewParam.Link = Convert.ToInt32(MyDroppedNode.Name.Substring(4));
                    if (TargetNode.Name.Substring(0, 4) == "PAR_")
                    {
                        NewParam.ParentID = Convert.ToInt32(TargetNode.Parent.Name.Substring(4));
                        // Dropped on a parameter, the new entry goes right before that parameter.
                        // Dropped on a menu, destIndex stays -1 and CalculateParameterIndex picks
                        // the position for that parent.
                        destIndex = FindParameterIndex(Convert.ToInt32(TargetNode.Name.Substring(4)));
                    }
                    else
                    {
                        NewParam.ParentID = Convert.ToInt32(TargetNode.Name.Substring(4));
                    }

                    if (destIndex < 0)
                        destIndex = CalculateParameterIndex(NewParam.ParentID);

                    mcxData.ParamList.Insert(destIndex, NewParam);
                }
                else
                {
                    if (TargetNode.Name.Substring(0, 4) == "PAR_")
                    {
                        mcxData.ParamList[SourceIndex].ParentID = Convert.ToInt32(TargetNode.Parent.Name.Substring(4));
                        destIndex = FindParameterIndex(Convert.ToInt32(TargetNode.Name.Substring(4)));
                        // Removing the source shifts every later item left by one, so a target
                        // after the source moves down. Example: source 2 and target 5 give an
                        // insert at 4, just before the target.
                        if (destIndex > SourceIndex)
                            destIndex--;
                    }
                    else
                    {
                        mcxData.ParamList[SourceIndex].ParentID = Convert.ToInt32(TargetNode.Name.Substring(4));
                    }

                    Parameter TmpParam = mcxData.ParamList[SourceIndex];
                    mcxData.ParamList.RemoveAt(SourceIndex);

                    if (destIndex < 0)
                        destIndex = CalculateParameterIndex(TmpParam.ParentID);

                    mcxData.ParamList.Insert(destIndex, TmpParam);
                }
            }
            else if (MyDroppedNode.Name.Substring(0, 4) == "KEY_")
            {
                // With Ctrl held, the menu is placed right before the target in MenuList and takes
                // the target's parent. A drop onto KEY_1 in this mode changes nothing in MenuList.
                if (insert_flag)
                {
                    if (TargetNode.Name != "KEY_1")
                    {
                        int index1, index2, parentID;
                        index1 = FindMenuIndex(Convert.ToInt32(MyDroppedNode.Name.Substring(4)));
                        index2 = FindMenuIndex(Convert.ToInt32(TargetNode.Name.Substring(4)));

                        // Temporary save the next parent ID
                        parentID = mcxData.MenuList[index2].ParentID;

                        MenuElement TmpMenu = mcxData.MenuList[index1];
                        mcxData.MenuList.RemoveAt(index1);

                        // Assign the undelying parent to the moving menu
                        TmpMenu.ParentID = parentID;

                        // The target's index is looked up again because RemoveAt may have shifted
                        // it down by one.
                        index2 = FindMenuIndex(Convert.ToInt32(TargetNode.Name.Substring(4)));
                        mcxData.MenuList.Insert(index2, TmpMenu);
                    }
                }
                else
                {
                    int index = FindMenuIndex(Convert.ToInt32(MyDroppedNode.Name.Substring(4)));
                    MenuElement TmpMenu = mcxData.MenuList[index];

                    mcxData.MenuList.RemoveAt(index);

                    // Without Ctrl, the menu becomes a child of the target (its Tag) and is
                    // appended to the end of MenuList.
                    TmpMenu.ParentID = (int)TargetNode.Tag;
                    mcxData.MenuList.Add(TmpMenu);
                }

                // Runs for both menu branches to relocate the parameters under the dragged menu to
                // m_indexDest.
                MoveMenuElement(MyDroppedNode, TargetNode, insert_flag);
            }

            DrawMenuTreeView();
            DrawParameterGrid();
        }

        /// <summary>
        /// Moves the parameters of a menu subtree to m_indexDest in ParamList. A node that holds
        /// parameters has all its parameters taken out in order and reinserted as one block.
        /// Otherwise each child menu is moved to the end of MenuList and handled recursively, so
        /// nested parameters come out in tree order.
        /// </summary>
        private void MoveMenuElement(TreeNode sourceNode, TreeNode targetNode, bool insertFlag)
        {
            List<Parameter> ParamList = new List<Parameter>();

            if (IsNodeWithParameterSubNodes(sourceNode))
            {
                // Is a menu
                ParamList.Clear();
                int tmpParentID;

                tmpParentID = (int)sourceNode.Tag;

                int nextIndex;
                while (true)
                {
                    // Each pass removes one match, so the loop ends once no parameter has this
                    // parent ID.
                    nextIndex = mcxData.ParamList.FindIndex(
                                            delegate (Parameter param)
                                            { return param.ParentID == tmpParentID; });
                    if (nextIndex < 0)
                    {
                        break;
                    }
                    else
                    {
                        ParamList.Add(mcxData.ParamList[nextIndex]);
                        mcxData.ParamList.RemoveAt(nextIndex);
                        // A removal before the destination shifts it left. Example: parameters at
                        // 1 and 4 with m_indexDest 6: removing 1 gives 5, the second is now at 3
                        // and its removal gives 4, and the pair is inserted at 4 and 5.
                        if (nextIndex < m_indexDest)
                            m_indexDest--;
                    }
                }

                int i = 0;
                foreach (Parameter param in ParamList)
                {
                    mcxData.ParamList.Insert(m_indexDest + i, param);
                    i++;
                }
                // m_indexDest is advanced past the inserted block, so the next sibling menu's
                // parameters land right after it.
                m_indexDest += i;
            }
            else
            {
                foreach (TreeNode theNode in sourceNode.Nodes)
                {
                    if (theNode.Name.Substring(0, 4) == "KEY_")
                    {
                        int index = FindMenuIndex(Convert.ToInt32(theNode.Name.Substring(4)));
                        MenuElement TmpMenu = mcxData.MenuList[index];

                        mcxData.MenuList.RemoveAt(index);

                        // The child keeps the source node's Tag as its parent ID. Only its
                        // position in MenuList changes, to the end.
                        TmpMenu.ParentID = (int)sourceNode.Tag;
                        mcxData.MenuList.Add(TmpMenu);

                        MoveMenuElement(theNode, targetNode, insertFlag);
                    }
                }
            }

        }

        /// <summary>
        /// Accepts only TreeNode data. It selects the node under the cursor to show the drop target
        /// and refuses a drop onto the dragged node itself. Alt shows Link, which DragDrop treats
        /// as a copy through its own Alt check, and otherwise Move is shown.
        /// </summary>
        private void treeViewMenu_DragOver(object sender, DragEventArgs e)
        {
            if (!e.Data.GetDataPresent(typeof(TreeNode)))
            {   
                e.Effect = DragDropEffects.None;
            }
            else
            {
                treeViewMenu.Focus();
                TreeNode MyDraggedNode = (TreeNode)e.Data.GetData(typeof(TreeNode));
                TreeNode TargetNode = treeViewMenu.GetNodeAt(treeViewMenu.PointToClient(new System.Drawing.Point(e.X, e.Y)));
                if (TargetNode != null)
                    TargetNode.TreeView.SelectedNode = TargetNode;

                if (TargetNode == MyDraggedNode)
                {
                    e.Effect = DragDropEffects.None; /* Drop this out */
                }
                else
                {
                    const int KeyStateAlt = 32;
                    if ((e.KeyState & KeyStateAlt) != 0)
                        e.Effect = DragDropEffects.Link;    // I used as copy
                    else
                        e.Effect = DragDropEffects.Move;
                }
            }
        }

        /// <summary>
        /// Sets SelectedNode to the clicked node before calling ProcedureOnSelectNode, so the
        /// selection already holds that node when the procedure runs.
        /// </summary>
        private void treeViewMenu_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            treeViewMenu.SelectedNode = e.Node;
            ProcedureOnSelectNode();
        }

        #endregion

    }

}
