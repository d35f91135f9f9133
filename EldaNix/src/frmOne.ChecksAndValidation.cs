/*
 * Part of the main form that keeps the in-memory project model (mcxData, and mcxMerge for merged
 * data) consistent with its editing grids. It moves gateway index settings between the project and
 * a gateway template, fills empty fields from a GatewayTemplateConfig.xml file, and keeps Define
 * items locked while the item they depend on is disabled. It rewrites parameter and alarm fields
 * that hold a parameter label into that parameter's variable name, and it renumbers alarm Modbus
 * addresses. Most grid and menu handlers first change mcxData or a grid cell, then call a Draw or
 * Refresh method so the grids show the new state.
 */
using LandeTec;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace EldaNix {
    # region GateWayTemplate

    public partial class frmOne : Form {

        /// <summary>
        /// Builds a new gateway template config from the current project settings. The parameter
        /// timeout is fixed at 10 rather than taken from the project. HideVars and LonWorksExport
        /// get new template-side element objects with the fields copied, so the returned config
        /// holds no list items that belong to mcxData.
        /// </summary>
        NetBiterTemplate.NetBiterTemplateConfig GetGatewayTemplateClass() {
            NetBiterTemplate.NetBiterTemplateConfig nbtc = new NetBiterTemplate.NetBiterTemplateConfig();
            nbtc.BaseDIIndex = mcxData.BaseDIIndex;
            nbtc.BaseDOIndex = mcxData.BaseDOIndex;
            nbtc.BaseAIIndex = mcxData.BaseAIIndex;
            nbtc.BaseAOIndex = mcxData.BaseAOIndex;
            nbtc.BaseAlarmIndex = mcxData.BaseAlarmIndex;
            nbtc.BaseParamIndex = mcxData.BaseParamIndex;
            nbtc.iParamTimeout = 10;
            nbtc.DecimalsOnAO = mcxData.DecimalsOnAO;
            nbtc.ExportAlarmsAsCoil = mcxData.ExportAlarmsAsPackedArrayRBit;
            nbtc.ExportAlarmsAsPackedArray = mcxData.ExportAlarmsAsPackedArray;
            nbtc.ExportAlarmsAsPackedArrayRBit = mcxData.ExportAlarmsAsPackedArrayRBit;
            nbtc.HideVars.Clear();
            foreach (THideVar hv in mcxData.HideVars) {
                NetBiterTemplate.THideVar nbt_hv = new NetBiterTemplate.THideVar();
                nbt_hv.address = hv.address;
                nbt_hv.count = hv.count;
                nbtc.HideVars.Add(nbt_hv);
            }
            nbtc.LonWorksExport.Clear();
            foreach (TExportedVar ev in mcxData.LonWorksExport) {
                NetBiterTemplate.TExportedVar nbt_ev = new NetBiterTemplate.TExportedVar();
                nbt_ev.VariableName = ev.VariableName;
                nbtc.LonWorksExport.Add(nbt_ev);
            }
            return nbtc;
        }

        /// <summary>
        /// Looks for GatewayTemplateConfig.xml in the folder of the given project file and returns
        /// whether it exists. If it does, its values only fill project fields that are still unset:
        /// an index of 0 or a false flag. A value of 0 therefore counts as "not set", and an index
        /// deliberately set to 0 gets overwritten by the file. Values the project already has
        /// always win.
        /// </summary>
        bool CheckGatewayTemplateConfigFile(string filename) {
            string fileGateConfig = GetDirPathFromFilePath(filename) + "\\GatewayTemplateConfig.xml";
            if (UsefulFunctions.FileExist(fileGateConfig)) {
                NetBiterTemplate gate = new NetBiterTemplate();
                gate.Config = Utils.LoadXMLParams<NetBiterTemplate.NetBiterTemplateConfig>(fileGateConfig, gate.Config);

                if (mcxData.BaseDIIndex == 0) mcxData.BaseDIIndex = gate.Config.BaseDIIndex;
                if (mcxData.BaseDOIndex == 0) mcxData.BaseDOIndex = gate.Config.BaseDOIndex;
                if (mcxData.BaseAIIndex == 0) mcxData.BaseAIIndex = gate.Config.BaseAIIndex;
                if (mcxData.BaseAOIndex == 0) mcxData.BaseAOIndex = gate.Config.BaseAOIndex;
                if (mcxData.BaseAlarmIndex == 0) mcxData.BaseAlarmIndex = gate.Config.BaseAlarmIndex;
                if (mcxData.BaseParamIndex == 0) mcxData.BaseParamIndex = gate.Config.BaseParamIndex;
                if (!mcxData.ExportAlarmsAsPackedArray) mcxData.ExportAlarmsAsPackedArray = gate.Config.ExportAlarmsAsPackedArray;
                if (!mcxData.ExportAlarmsAsPackedArrayRBit) mcxData.ExportAlarmsAsPackedArrayRBit = gate.Config.ExportAlarmsAsPackedArrayRBit;

                return true;

            } else return false;
        }

        /// <summary>
        /// Only column 1, the enable checkbox, is handled. EditedFormattedValue is read instead of
        /// Value because the checkbox change is not committed yet when this event fires. Making the
        /// row the current cell first means CurrentCell points at the clicked checkbox.
        /// </summary>
        void dataGridViewFunctionalities_CellContentClick(object sender, DataGridViewCellEventArgs e) {
            if (e.ColumnIndex != 1) return; // nothing changes
            dataGridViewFunctionalities.CurrentCell = dataGridViewFunctionalities[1, e.RowIndex];

            bool bNewValue = Convert.ToBoolean(dataGridViewFunctionalities.CurrentCell.EditedFormattedValue);
            int ii = e.RowIndex;
            mcxData.DefineList[ii].Enabled = bNewValue;

            // Handles Define dependences and locked status
            if (bNewValue) {// Newly enabled Define Item
                for (int i = 0; i < mcxData.DefineList.Count; i++) {
                    if (mcxData.DefineList[i].Dependence == mcxData.DefineList[ii].Name) {
                        mcxData.DefineList[i].LockedFromDependence = false; // Set REMOVE-LOCK-STATUS
                    }
                }
            } else { // Currently disabled Define Item
                // Disabling turns off and locks every item whose Dependence equals this item's
                // Name. Items further down a chain are handled by the full recompute below.
                for (int i = 0; i < mcxData.DefineList.Count; i++) {
                    if (mcxData.DefineList[i].Dependence == mcxData.DefineList[ii].Name) { // Locking applicable for this item (i)
                        mcxData.DefineList[i].Enabled = false; // Disable the item
                        mcxData.DefineList[i].LockedFromDependence = true; // Set LOCK-STATUS
                    }
                }
            }

            // Redraws definitions
            InitLockedFromDependence();
            DrawFuctionalitiesPage();
            RefreshAppearanceAfterValueEdit();
        }

        /// <summary>
        /// Single forward pass over DefineList. Each item's lock is cleared, then set again only if
        /// the item named in its Dependence exists and is disabled, and in that case the item is
        /// also disabled. Enabled is never set back to true here. A disabled state moves down a
        /// chain only in list order: if A is disabled, B depends on A and C depends on B, the order
        /// A,B,C locks both B and C. The order C,B,A locks only B, because C was checked while B
        /// was still enabled.
        /// </summary>
        void InitLockedFromDependence() {
            for (int i = 0; i < mcxData.DefineList.Count; i++) {
                mcxData.DefineList[i].LockedFromDependence = false;
                int iii = mcxData.DefineList.FindIndex(item => item.Name == mcxData.DefineList[i].Dependence);
                if (iii >= 0) {
                    if (!mcxData.DefineList[iii].Enabled) {
                        // Locking applicable for this item (i)
                        mcxData.DefineList[i].Enabled = false; // Disable the item
                        mcxData.DefineList[i].LockedFromDependence = true; // Set LOCK-STATUS
                    }
                }
            }
        }

        # endregion

        # region Check & convert Mcx

        /// <summary>
        /// Resolves references in parameters and alarms of mcxData. Fields that already parse as
        /// numbers stay as they are. Fields holding a parameter Label are replaced with that
        /// parameter's VariableName. Fields matching no label stay unchanged. Labels are looked up
        /// only in mcxData.ParamList.
        /// </summary>
        void CheckAndConvertMcxData() {
            // Number format used to decide whether Min and Max are literal numbers. With the en-GB
            // culture and AllowThousands, a value such as "1,000.5" is accepted, but commas are
            // turned into dots first (see below).
            NumberStyles sti = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
                   NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign |
                   NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowCurrencySymbol;
            CultureInfo ci = CultureInfo.CreateSpecificCulture("en-GB");

            foreach (Parameter param in mcxData.ParamList) {
                double dd = 0;
                string sMin = param.Min, sMax = param.Max;
                // Replace is called on Min and Max directly, so both must be non-null. Only the
                // local copy gets the comma-to-dot change: "2,5" becomes "2.5", parses, and
                // param.Min keeps "2,5". A label lookup also uses the changed text, so a label
                // containing a comma can never match.
                sMin = sMin.Replace(",", ".");
                if (!double.TryParse(sMin, sti, ci, out dd)) {// std conversion failed
                    int i0 = mcxData.ParamList.FindIndex(p => p.Label == sMin); // search for param label
                    if (i0 >= 0) param.Min = mcxData.ParamList[i0].VariableName; // set param variable name
                }
                sMax = sMax.Replace(",", ".");
                if (!double.TryParse(sMax, sti, ci, out dd)) {// std conversion failed
                    int i1 = mcxData.ParamList.FindIndex(p => p.Label == sMax); // search for param label
                    if (i1 >= 0) param.Max = mcxData.ParamList[i1].VariableName; // set param variable name
                }
                // The visibility rule is stored in standardized form even when TranslateRule
                // reports failure. Only a successful translation replaces it with sNewValue.
                if (param.Visibility != null && param.Visibility != string.Empty) {
                    string sNewValue = string.Empty;
                    param.Visibility = ConversionBasic.StandardizeRule(param.Visibility);
                    bool conversion = ConversionBasic.TranslateRule(mcxData.ParamList, param.Visibility, 0, ref sNewValue);
                    if (conversion) param.Visibility = sNewValue;
                }
            }

            // The five alarm fields are tested with int.TryParse using the current culture, so "5"
            // is kept, while "5.0" or a label such as "Delay" is looked up as a parameter Label
            // and replaced by its VariableName when found.
            foreach (Alarm itemAlarm in mcxData.AlarmList) {
                int conv = 0;
                if (!int.TryParse(itemAlarm.AlarmEnabled, out conv)) {
                    int i = mcxData.ParamList.FindIndex(param => param.Label == itemAlarm.AlarmEnabled);
                    if (i >= 0) itemAlarm.AlarmEnabled = mcxData.ParamList[i].VariableName;
                }
                conv = 0;
                if (!int.TryParse(itemAlarm.ResetType, out conv)) {
                    int i = mcxData.ParamList.FindIndex(param => param.Label == itemAlarm.ResetType);
                    if (i >= 0) itemAlarm.ResetType = mcxData.ParamList[i].VariableName;
                }
                conv = 0;
                if (!int.TryParse(itemAlarm.SemiAutoPeriod, out conv)) {
                    int i = mcxData.ParamList.FindIndex(param => param.Label == itemAlarm.SemiAutoPeriod);
                    if (i >= 0) itemAlarm.SemiAutoPeriod = mcxData.ParamList[i].VariableName;
                }
                conv = 0;
                if (!int.TryParse(itemAlarm.StartupDelay, out conv)) {
                    int i = mcxData.ParamList.FindIndex(param => param.Label == itemAlarm.StartupDelay);
                    if (i >= 0) itemAlarm.StartupDelay = mcxData.ParamList[i].VariableName;
                }
                conv = 0;
                if (!int.TryParse(itemAlarm.SteadyDelay, out conv)) {
                    int i = mcxData.ParamList.FindIndex(param => param.Label == itemAlarm.SteadyDelay);
                    if (i >= 0) itemAlarm.SteadyDelay = mcxData.ParamList[i].VariableName;
                }
            }
        }

        /// <summary>
        /// Same resolution as CheckAndConvertMcxData, applied to mcxMerge. Labels are resolved only
        /// against mcxMerge.ParamList, so a merged item that refers to a parameter that exists only
        /// in mcxData keeps its label text.
        /// </summary>
        void CheckAndConvertMcxMerge() {
            NumberStyles sti = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
                   NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign |
                   NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowCurrencySymbol;
            CultureInfo ci = CultureInfo.CreateSpecificCulture("en-GB");

            foreach (Parameter param in mcxMerge.ParamList) {
                double dd = 0;
                string sMin = param.Min, sMax = param.Max;
                // Min and Max must be non-null here as well. Only the local copy gets the
                // comma-to-dot change.
                sMin = sMin.Replace(",", ".");
                if (!double.TryParse(sMin, sti, ci, out dd)) {// std conversion failed
                    int i0 = mcxMerge.ParamList.FindIndex(p => p.Label == sMin); // search for param label
                    if (i0 >= 0) param.Min = mcxMerge.ParamList[i0].VariableName; // set param variable name
                }
                sMax = sMax.Replace(",", ".");
                if (!double.TryParse(sMax, sti, ci, out dd)) {// std conversion failed
                    int i1 = mcxMerge.ParamList.FindIndex(p => p.Label == sMax); // search for param label
                    if (i1 >= 0) param.Max = mcxMerge.ParamList[i1].VariableName; // set param variable name
                }
                if (param.Visibility != null && param.Visibility != string.Empty) {
                    string sNewValue = string.Empty;
                    param.Visibility = ConversionBasic.StandardizeRule(param.Visibility);
                    bool conversion = ConversionBasic.TranslateRule(mcxMerge.ParamList, param.Visibility, 0, ref sNewValue);
                    if (conversion) param.Visibility = sNewValue;
                }
            }

            foreach (Alarm itemAlarm in mcxMerge.AlarmList) {
                int conv = 0;
                if (!int.TryParse(itemAlarm.AlarmEnabled, out conv)) {
                    int i = mcxMerge.ParamList.FindIndex(param => param.Label == itemAlarm.AlarmEnabled);
                    if (i >= 0) itemAlarm.AlarmEnabled = mcxMerge.ParamList[i].VariableName;
                }
                conv = 0;
                if (!int.TryParse(itemAlarm.ResetType, out conv)) {
                    int i = mcxMerge.ParamList.FindIndex(param => param.Label == itemAlarm.ResetType);
                    if (i >= 0) itemAlarm.ResetType = mcxMerge.ParamList[i].VariableName;
                }
                conv = 0;
                if (!int.TryParse(itemAlarm.SemiAutoPeriod, out conv)) {
                    int i = mcxMerge.ParamList.FindIndex(param => param.Label == itemAlarm.SemiAutoPeriod);
                    if (i >= 0) itemAlarm.SemiAutoPeriod = mcxMerge.ParamList[i].VariableName;
                }
                conv = 0;
                if (!int.TryParse(itemAlarm.StartupDelay, out conv)) {
                    int i = mcxMerge.ParamList.FindIndex(param => param.Label == itemAlarm.StartupDelay);
                    if (i >= 0) itemAlarm.StartupDelay = mcxMerge.ParamList[i].VariableName;
                }
                conv = 0;
                if (!int.TryParse(itemAlarm.SteadyDelay, out conv)) {
                    int i = mcxMerge.ParamList.FindIndex(param => param.Label == itemAlarm.SteadyDelay);
                    if (i >= 0) itemAlarm.SteadyDelay = mcxMerge.ParamList[i].VariableName;
                }
            }
        }

        /// <summary>
        /// Returns the input unchanged if it reads as a number after commas become dots ("1,5"
        /// returns "1,5"). Otherwise it returns the VariableName of the parameter in mcxData whose
        /// Label equals the text. If no label matches, it returns an empty string, so callers
        /// cannot tell "no match" from an empty result.
        /// </summary>
        string CheckParameterValue(string sValue) {
            string sVarName = string.Empty;
            NumberStyles sti = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
                   NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign |
                   NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowCurrencySymbol;
            CultureInfo ci = CultureInfo.CreateSpecificCulture("en-GB");

            string strVal = sValue.Replace(",", ".");
            double dd = 0;
            if (!double.TryParse(strVal, sti, ci, out dd)) {// std conversion failed
                int i0 = mcxData.ParamList.FindIndex(param => param.Label == strVal); // search for param label
                if (i0 >= 0) sVarName = mcxData.ParamList[i0].VariableName; // set param variable name
            } else {
                sVarName = sValue;
            }

            return sVarName;
        }

        /// <summary>
        /// Integer version of CheckParameterValue. "12" returns "12". "1.5" fails int.TryParse and
        /// is looked up as a label, returning a VariableName or an empty string.
        /// </summary>
        string CheckIntegerValue(string sValue) {
            string sVarName = string.Empty;

            int iii = 0;
            if (!int.TryParse(sValue, out iii)) {// std conversion failed
                int i0 = mcxData.ParamList.FindIndex(param => param.Label == sValue); // search for param label
                if (i0 >= 0) sVarName = mcxData.ParamList[i0].VariableName; // set param variable name
            } else {
                sVarName = sValue;
            }

            return sVarName;
        }

        # endregion

        /// <summary>
        /// True only when multilanguage is switched on and the model is neither LCX06C nor LCX06D.
        /// For those two models the languages are not compiled, even if the project has them.
        /// </summary>
        bool IsMultilanguageForCompiling() {
            if (mcxData.Multilanguages && mcxData.MCXModel != "LCX06C" && mcxData.MCXModel != "LCX06D") return true;
            return false;
        }

        #region frmOne Event Handlers

        /// <summary>
        /// Fills the given menu with the recently used files and routes each item's click to
        /// mnuLoadMRU_Click, which opens that project file.
        /// </summary>
        public void SetMRUFileMenu(ToolStripMenuItem mnu) {
            Program.GlobalConfig.MRUFiles.SetMRUFileMenu(mnu, new TMRUListHelper.OnClickEvent(mnuLoadMRU_Click));
        }

        private void mnuLoadMRU_Click(String cFile) {
            LoadProjectFile(cFile);
        }

        /// <summary>
        /// Callback of the web version check. Nothing is shown unless a newer version is reported.
        /// Only the Yes answer opens the page, and No and Cancel both do nothing. The URL is read
        /// from NewVersionHelper.GetWebVersion(), not from the VersionInfo argument. Any exception
        /// from starting the browser is caught and shown as an error box.
        /// </summary>
        private void VersionInformationAvailable(bool NotifyNewVer, TWebVersionChecker VersionInfo) {
            if (!NotifyNewVer) return;
            DialogResult vDlg = MessageBox.Show("There is a new version available! Do you want to go to the web site?", Program.ProgramName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (vDlg == DialogResult.Yes) {
                try {
                    Process.Start(NewVersionHelper.GetWebVersion().MoreInfoUrl);
                } catch {
                    MessageBox.Show("Can't start the browser!", Program.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Changes the model, not the grid cells, then redraws the parameter grid so the checkboxes
        /// follow the data.
        /// </summary>
        private void toolStripMenuItemSelectAllParam_Click(object sender, EventArgs e) {
            foreach (Parameter item in mcxData.ParamList) {
                item.GatewaySelected = true;
            }
            DrawParameterGrid();
        }

        private void toolStripMenuItemUnselectAllParam_Click(object sender, EventArgs e) {
            foreach (Parameter item in mcxData.ParamList) {
                item.GatewaySelected = false;
            }
            DrawParameterGrid();
        }

        /// <summary>
        /// For the status-variable and level columns the edit is committed as soon as the cell
        /// becomes dirty. Otherwise the new value would reach the value-changed handler only when
        /// the cell loses focus.
        /// </summary>
        private void dataGridViewParam_CurrentCellDirtyStateChanged(object sender, EventArgs e) {
            if (((dataGridViewParam.CurrentCell.ColumnIndex == COL_STATUS_VAR_ID) || (dataGridViewParam.CurrentCell.ColumnIndex == COL_LEVEL_ID)) && dataGridViewParam.IsCurrentCellDirty) {
                // This fires the cell value changed handler
                dataGridViewParam.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Warns when an EDF Xml tag is already used by another parameter. Tags are compared
        /// case-insensitively ("Temp" equals "TEMP"). Empty tags, the current row, read-only cells
        /// and non-string values are skipped. One message is shown for each matching row. e.Cancel
        /// is not set, so the typed value is still accepted.
        /// </summary>
        private void dataGridViewParam_CellValidating(object sender, DataGridViewCellValidatingEventArgs e) {
            // Verifica unicità EDF Xml Tag
            if (e.ColumnIndex == ColumnEDFXmlTag.Index && dataGridViewParam.CurrentCell.EditedFormattedValue is string && !dataGridViewParam.CurrentCell.ReadOnly) {
                string sTagValue = (string)dataGridViewParam.CurrentCell.EditedFormattedValue;
                if (sTagValue != "") {
                    sTagValue = sTagValue.ToLower();
                    foreach (DataGridViewRow row in dataGridViewParam.Rows) {
                        if (row != dataGridViewParam.CurrentRow && !row.Cells[ColumnEDFXmlTag.Index].ReadOnly && row.Cells[ColumnEDFXmlTag.Index].Value is string && sTagValue == ((string)row.Cells[ColumnEDFXmlTag.Index].Value).ToLower()) {
                            MessageBox.Show("Tag already used for parameter " + (string)row.Cells[ColumnVarName.Index].Value, "EDF Xml Tag", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Used when an IO function description is renamed. The config grid's function column shows
        /// these descriptions as combo items, so the matching combo item and every config row
        /// showing the old text are changed to the new text. For example, renaming "Pump" to "Pump
        /// 1" updates the combo list and all config rows that showed "Pump". Matching is exact and
        /// case-sensitive. The config grid must have a column named like the combo column.
        /// </summary>
        private void dataGridViewIOFunctions_CellValidating(DataGridViewCellValidatingEventArgs e, DataGridView grdFN, DataGridView grdCFG, DataGridViewComboBoxColumn grd_cbo_FN, string ColName) {
            if (grdFN.Columns[e.ColumnIndex].Name == ColName) {
                string oldval = (string)grdFN.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                string newval = (string)e.FormattedValue;
                if (oldval != newval) {
                    // go edit the combo box item
                    for (int i = 0; i < grd_cbo_FN.Items.Count; i++)
                        if ((string)grd_cbo_FN.Items[i] == oldval) grd_cbo_FN.Items[i] = newval;
                    // go edit the config menu
                    for (int i = 0; i < grdCFG.Rows.Count; i++) if ((string)grdCFG.Rows[i].Cells[grd_cbo_FN.Name].Value == oldval) grdCFG.Rows[i].Cells[grd_cbo_FN.Name].Value = newval;
                }
            }
        }

        private void dataGridViewAIFunctions_CellValidating(object sender, DataGridViewCellValidatingEventArgs e) {
            if (dataGridViewAIFunctions.Columns[e.ColumnIndex].Name == "AIGridDecimalsColumn") {
                // The edit is rejected when the text is neither empty (read as 0) nor a number
                // from 0 to 255. The parsed value is not used afterwards.
                byte iNewDecimals;
                string sNewDecimals = Convert.ToString(e.FormattedValue);
                if (sNewDecimals != "" && !byte.TryParse(sNewDecimals, out iNewDecimals)) e.Cancel = true;
            } else dataGridViewIOFunctions_CellValidating(e, dataGridViewAIFunctions, dataGridViewAIConfig, AIConfigFunction, "AIGridDescriptionColumn");
        }

        /// <summary>
        /// The DI, DO and AO function grids have no extra columns to check, so they only pass their
        /// description column and config grid to the shared rename handler.
        /// </summary>
        private void dataGridViewDIFunctions_CellValidating(object sender, DataGridViewCellValidatingEventArgs e) {
            dataGridViewIOFunctions_CellValidating(e, dataGridViewDIFunctions, dataGridViewDIConfig, DIConfigFunctionColumn, "DIGridDescriptionColumn");
        }

        private void dataGridViewDOFunctions_CellValidating(object sender, DataGridViewCellValidatingEventArgs e) {
            dataGridViewIOFunctions_CellValidating(e, dataGridViewDOFunctions, dataGridViewDOConfig, DOConfigFunction, "DOGridDescriptionColumn");
        }
        private void dataGridViewAOFunctions_CellValidating(object sender, DataGridViewCellValidatingEventArgs e) {
            dataGridViewIOFunctions_CellValidating(e, dataGridViewAOFunctions, dataGridViewAOConfig, AOConfigFunction, "AOGridDescriptionColumn");
        }
        /// <summary>
        /// In online mode the cell's value and position are saved in _orig_value before editing
        /// starts, so the original value stays available later. For the type column, the grid's own
        /// editor is replaced by a list of type codes valid for this pin.
        /// </summary>
        private void dataGridViewAIConfig_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e) {
            if (_OnlineMode) {
                string actual_value = (string)dataGridViewAIConfig.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                _orig_value.CellData_set(actual_value, e.ColumnIndex, e.RowIndex);
            }
            if (e.ColumnIndex == ColumnAIType.Index) {
                List<string> RULES_2_SHOW = new List<string>();

                // Pins are 1-based, so row 0 is pin 1. tmp_pin is passed by ref, and whatever
                // GetDeviceSettingsFromPin leaves in it is the pin passed to GetValidIOTypeForIO.
                int tmp_pin = e.RowIndex + 1;
                DeviceSettings ds = GetDeviceSettingsFromPin(IOCategoryEnum.AI, ref tmp_pin);

                List<IOType> AvailableAiTypeList = UsefulFunctions.GetValidIOTypeForIO(mcxData, ds, IOCategoryEnum.AI, tmp_pin);

                foreach (IOType item in AvailableAiTypeList) RULES_2_SHOW.Add(item.TypeCode);
                LandeTec.ComboBoxForDataGridView.OpenListBox((DataGridView)sender, RULES_2_SHOW, null);
                // Cancelling stops the grid's own editor; the value is chosen through the opened
                // list box instead.
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Same flow as the AI config grid. The saved position is read from CurrentCell rather than
        /// from the event arguments.
        /// </summary>
        private void dataGridViewAOConfig_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e) {
            if (_OnlineMode) {
                _orig_value.CellData_set((string)dataGridViewAOConfig.Rows[dataGridViewAOConfig.CurrentCell.RowIndex].Cells[dataGridViewAOConfig.CurrentCell.ColumnIndex].Value, dataGridViewAOConfig.CurrentCell.ColumnIndex, dataGridViewAOConfig.CurrentCell.RowIndex);
            }
            if (e.ColumnIndex == ColumnAOType.Index) {

                List<string> RULES_2_SHOW = new List<string>();

                int tmp_pin = e.RowIndex + 1;
                DeviceSettings ds = GetDeviceSettingsFromPin(IOCategoryEnum.AO, ref tmp_pin);

                List<IOType> AvailableAoTypeList = UsefulFunctions.GetValidIOTypeForIO(mcxData, ds, IOCategoryEnum.AO, tmp_pin);

                foreach (IOType item in AvailableAoTypeList) RULES_2_SHOW.Add(item.TypeCode);
                LandeTec.ComboBoxForDataGridView.OpenListBox((DataGridView)sender, RULES_2_SHOW, null);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The IO type column is edited through a selection dialog. cs is passed by ref and written
        /// back, so the cell takes whatever the dialog leaves in it. The built-in edit is cancelled
        /// for this column even when it is read-only, so a read-only type cell cannot be edited at
        /// all.
        /// </summary>
        private void dataGridViewAIFunctions_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e) {
            if (e.ColumnIndex == AIGridIOTypeColumn.Index) {
                // new types dialog
                if (!AIGridIOTypeColumn.ReadOnly) {
                    string cs = (string)dataGridViewAIFunctions.Rows[e.RowIndex].Cells[AIGridIOTypeColumn.Index].Value;
                    frmSelectIOType frm = new frmSelectIOType();
                    frm.UpdateIOTypeSelection(mcxData.AvailableAITypeList, ref cs);
                    dataGridViewAIFunctions.Rows[e.RowIndex].Cells[AIGridIOTypeColumn.Index].Value = cs;
                }
                e.Cancel = true;
            }
        }
        private void dataGridViewAOFunctions_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e) {
            if (e.ColumnIndex == AOGridIOTypeColumn.Index) {
                // new types dialog
                if (!AOGridIOTypeColumn.ReadOnly) {
                    string cs = (string)dataGridViewAOFunctions.Rows[e.RowIndex].Cells[AOGridIOTypeColumn.Index].Value;
                    frmSelectIOType frm = new frmSelectIOType();
                    frm.UpdateIOTypeSelection(mcxData.AvailableAOTypeList, ref cs);
                    dataGridViewAOFunctions.Rows[e.RowIndex].Cells[AOGridIOTypeColumn.Index].Value = cs;
                }
                e.Cancel = true;
            }
        }
        /// <summary>
        /// DO version of the type dialog. The column is found by name rather than by index.
        /// </summary>
        private void dataGridViewDOFunctions_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e) {
            if (dataGridViewDOFunctions.Columns[e.ColumnIndex].Name == "DOGridIOTypeColumn") {
                // new types dialog
                if (!DOGridIOTypeColumn.ReadOnly) {
                    string cs = (string)dataGridViewDOFunctions.Rows[e.RowIndex].Cells["DOGridIOTypeColumn"].Value;
                    frmSelectIOType frm = new frmSelectIOType();
                    frm.UpdateIOTypeSelection(mcxData.AvailableDOTypeList, ref cs);
                    dataGridViewDOFunctions.Rows[e.RowIndex].Cells["DOGridIOTypeColumn"].Value = cs;
                }
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Position of a combo cell's current value in its item list. Returns 0 for non-combo cells
        /// and for values not in the list, so a 0 result can also mean the first item.
        /// </summary>
        public int GetListBoxIndex(DataGridViewCell cell) {
            if (cell is DataGridViewComboBoxCell) {
                DataGridViewComboBoxCell dgListBox = ((DataGridViewComboBoxCell)cell);
                int intCurrentSelectIndex = dgListBox.Items.IndexOf(dgListBox.Value);
                if (intCurrentSelectIndex >= 0) return intCurrentSelectIndex; else return 0;
            } else return 0;
        }

        /// <summary>
        /// Asks for confirmation first; with YesNo buttons, any answer except No goes on. The
        /// redraw afterwards shows the new addresses.
        /// </summary>
        private void toolStripMenuItemResetModbusAddressForParameters_Click(object sender, EventArgs e) {
            DialogResult chk_result = MessageBox.Show("Do you want to reset the modbus address for all parameters?", "Attention",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (chk_result == DialogResult.No) return;

            ResetModbusAddressForAllParameters();
            DrawMcxData();
        }

        private void toolStripMenuItemResetModbusAddressForAlarms_Click(object sender, EventArgs e) {
            DialogResult chk_result = MessageBox.Show("Do you want to reset the modbus address for all alarms?", "Attention",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (chk_result == DialogResult.No) return;

            ResetModbusAddressForAllAlarms();
            DrawMcxData();
        }

        /// <summary>
        /// Gives alarms consecutive Modbus addresses from BaseAlarmIndex, using the list order.
        /// start_word always equals the alarm's position i. Without packing, alarm i gets
        /// BaseAlarmIndex + i and no mask.
        /// </summary>
        private void ResetModbusAddressForAllAlarms() {
            int start_word = 0;
            for (int i = 0; i < mcxData.AlarmList.Count; i++) {
                if (mcxData.ExportAlarmsAsPackedArray) {
                    // Packed with RBit: 16 alarms share a word, and the word offset is swapped
                    // within each pair (0 and 1, 2 and 3), then shifted by 1. Alarm 0 gets Base+2
                    // with mask "00", alarm 16 gets Base+1 with mask "00", and alarm 20 gets
                    // Base+1 with mask "04".
                    if (mcxData.ExportAlarmsAsPackedArrayRBit) {
                        int indirizzo = start_word / 16;
                        if (indirizzo % 2 == 0) indirizzo += 1; else indirizzo -= 1;
                        mcxData.AlarmList[i].ModbusIndex = mcxData.BaseAlarmIndex + indirizzo + 1;
                        int vmask = start_word % 16;
                        mcxData.AlarmList[i].VarMask = vmask.ToString("00");
                    } else {
                        // Packed without RBit: the word is Base + i/16 + 1, and the bit is moved
                        // by 8 within the word, which swaps its two bytes. Alarm 0 gets mask "08",
                        // alarm 7 gets "15", alarm 8 gets 16 wrapped to "00", and alarm 15 gets 23
                        // wrapped to "07".
                        mcxData.AlarmList[i].ModbusIndex = mcxData.BaseAlarmIndex + start_word / 16 + 1;
                        int vmask = start_word % 16 + 8; if (vmask > 15) vmask %= 16;
                        mcxData.AlarmList[i].VarMask = vmask.ToString("00");
                    }
                    start_word++;
                } else {
                    mcxData.AlarmList[i].ModbusIndex = mcxData.BaseAlarmIndex + start_word;
                    mcxData.AlarmList[i].VarMask = string.Empty;
                    start_word++;
                }
            }
        }

        /// <summary>
        /// Does nothing unless the project is multilanguage. GetMcxDataClass runs before the dialog
        /// and the redraw after it, so the dialog and the grids both work on current data. The
        /// language list is passed by ref, so the dialog edits it in place.
        /// </summary>
        private void mnuEditLanguages_Click(object sender, EventArgs e) {
            if (!mcxData.Multilanguages) return;
            GetMcxDataClass();
            frmEditList frm = new frmEditList();
            frm.EditLanguage(ref mcxData.LanguageList);
            FixMissingDescriptions();
            LoadLanguagesToListView();
            DrawMcxData();
        }

        /// <summary>
        /// The dialog changes mcxData directly. A wait cursor is shown only while the grids are
        /// redrawn.
        /// </summary>
        private void mnuEditEDFSettings_Click(object sender, EventArgs e) {
            GetMcxDataClass();
            TEditEDFSettings FrmEdf = new TEditEDFSettings();
            FrmEdf.SetMCXData(mcxData);
            FrmEdf.ShowDialog();
            this.Cursor = Cursors.WaitCursor;
            DrawMcxData();
            this.Cursor = Cursors.Default;
        }

        private void mnuEditMUnit_Click(object sender, EventArgs e) {
            GetMcxDataClass();
            frmEditList frm = new frmEditList();
            frm.EditMUnit(mcxData);
            DrawMcxData();
        }

        /// <summary>
        /// Each editable special column opens its own editor instead of the grid's text box, and
        /// the grid edit is cancelled after it.
        /// </summary>
        private void dataGridViewParam_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e) {
            if (e.ColumnIndex == ColumnEnumList.Index) {
                frmEditList fel = new frmEditList();
                string sValue = (string)dataGridViewParam.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                string sOldValue = sValue;
                // Enum texts come from the second block of language columns, which starts
                // LanguageList.Count columns after m_ParamFirstLanguageCol. With 3 languages and a
                // first column of 10, the texts are read from columns 13, 14 and 15.
                List<string> sTextValues = new List<string>();
                for (int i = 0; i < mcxData.LanguageList.Count; i++) {
                    sTextValues.Add((string)dataGridViewParam.Rows[e.RowIndex].Cells[m_ParamFirstLanguageCol + mcxData.LanguageList.Count + i].Value);
                }
                if (fel.EditEnumList(mcxData, ref sValue, sTextValues)) {
                    ApplyNewTextValues(dataGridViewParam.Rows[e.RowIndex], sValue, sTextValues);
                    RefreshLineAppearanceAfterEnumListEdit(dataGridViewParam.Rows[e.RowIndex]);
                    // The offer to update other parameters appears only when both the old and new
                    // enum names are non-empty. Only rows whose enum cell still holds the old name
                    // are changed.
                    if (sOldValue != null && sOldValue != "" && sValue != null && sValue != "") {
                        DialogResult res = MessageBox.Show("Do you want to update this enum on other parameters using it?", "Enum list updated", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (res == DialogResult.Yes) {
                            foreach (DataGridViewRow r in dataGridViewParam.Rows) {
                                if (r.Cells[ColumnEnumList.Index].Value is string && (string)r.Cells[ColumnEnumList.Index].Value == sOldValue) {
                                    ApplyNewTextValues(r, sValue, sTextValues);
                                }
                            }
                        }
                    }
                }
                e.Cancel = true;
            } else if (e.ColumnIndex == ColumnEDFXmlTag.Index) {
                if (sender is DataGridView) {
                    List<string> RULES = new List<string>();
                    List<string> RULES_2_SHOW = new List<string>();
                    foreach (TOpenXmlTagItem toti in EDFTemplate.OpenXmlTagList.Tags) {
                        RULES.Add(toti.TagName);
                        RULES_2_SHOW.Add(toti.TagName + " (" + toti.TagDescr + ")");
                    }
                    LandeTec.ComboBoxForDataGridView.OpenComboBox((DataGridView)sender, RULES, RULES_2_SHOW);
                    e.Cancel = true;
                }
            } else if (e.ColumnIndex == ColumnValue.Index) {
                if (_OnlineMode) {
                    string actual_value = (string)dataGridViewParam.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                    _orig_value.CellData_set(actual_value, e.ColumnIndex, e.RowIndex);
                }
                if (ComboboxOnCellManager(e.RowIndex, e.ColumnIndex, true)) e.Cancel = true;
            }
        }

        #endregion

    }
}
