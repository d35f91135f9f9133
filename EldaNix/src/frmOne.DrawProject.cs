/*
 * Builds a blank controller project and redraws the whole form from the project data.
 * InitializeAppCfg and InitializeLanguageListAppCfg fill the tool configuration, and
 * InitializeNewProject copies its language and IO type lists into a fresh mcxData before calling
 * DrawMcxData. DrawMcxData loads the project into text boxes and combos, sizes and colors the IO
 * configuration grids, redraws every grid, and shows or hides columns by permission level and
 * application type. For analog inputs, the functions grid is filled before the configuration rows,
 * because row drawing reads decimals back from it in online mode.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using EldaNix.OEMTool.Utilities;
using TColorTheme;
using System.IO.Ports;

#pragma warning disable 0618

namespace EldaNix
{
    public partial class frmOne : Form
    {
        /// <summary>
        /// Replaces mcxData with a default project: one model, no expansion, one root menu, empty
        /// parameter, alarm and string lists, and a single placeholder function in each IO
        /// category. It ends by refreshing the language list view and redrawing everything from the
        /// new data.
        /// </summary>
        private void InitializeNewProject()
        {
            mcxData = new EldaNixData();
            mcxData.EldaNixVersion = Program.ProgramVer;
            mcxData.AppName = "MCXApp";
            mcxData.AppVersion = "1.0.0";
            mcxData.AppID = "0";
            mcxData.AppDescription = "New application";
            mcxData.MCXModel = "MCX06C";
            mcxData.MCXExpansion = "NO";
            mcxData.ApplicationType = (int) MCXApplicationType.mApNormal;  // 0 = SW/UD, 1 = ComfortApp, 2 = HVAC, 3 = Generica
            mcxData.ApplicationSubtype = (int)TApplicationSubType.mApStGarage;
            mcxData.Multilanguages = true;
            mcxData.MultilanguagesConversionType = 3; // 0 = numeric, 1 = text, 2 = nothing, 3 old Format
            mcxData.SelectedLanguage = 0;  //english
            // The description language used by the grid drawing follows the project's selected
            // language, so both start at index 0.
            m_CurrentDescriptionLanguage = mcxData.SelectedLanguage;
            mcxData.MyKFilesPath = "0:/MyKFiles";

            mcxData.GatewayData = new GatewayConfig();
            mcxData.GatewayData.EnableNetBiterFileSaving = false;
            mcxData.GatewayData.EnableLonWorksFileSaving = false;
            mcxData.GatewayData.EnableEWONFileSaving = false;
            mcxData.GatewayData.EnableCanRs485FileSaving = false;
            mcxData.GatewayData.EnableBACnetFileSaving = false;
            mcxData.GatewayData.EnableBACnetEdeFileSaving = false;
            mcxData.GatewayData.BacnetSerialNumberEDE = "";
            mcxData.GatewayData.EnableWebFileSaving = false;
            mcxData.GatewayData.BacnetSerialBaudrate = "19200";
            mcxData.GatewayData.BacnetSerialSettings = "8;N;1";
            mcxData.GatewayData.BacnetTypeOfConnection = "MSTP";
            mcxData.GatewayData.BacnetEnableMultiUnit = false;
            mcxData.GatewayData.BacnetUnitList = string.Empty;
            mcxData.GatewayData.LonWorksEnableMultiUnit = false;
            mcxData.GatewayData.LonWorksUnitList = string.Empty;
            mcxData.GatewayData.SWeWonSelection = 0;

            // The project takes its language and IO type lists from mcxAppCfg. Index 0 must exist;
            // InitializeLanguageListAppCfg provides it as English.
            mcxData.LanguageList = mcxAppCfg.LanguageList;
            mcxData.LanguageList[0].Checked = true;
            mcxData.AvailableAITypeList = mcxAppCfg.AvailableAITypeList;
            mcxData.AvailableAOTypeList = mcxAppCfg.AvailableAOTypeList;
            
            // The root menu has ID 1 and parent 0, and it gets one description per configured
            // language, each starting as the text "MAIN MENU".
            mcxData.MenuList.Clear();
            MenuElement newMenu = new MenuElement();
            newMenu.Label = "---";
            newMenu.Description = "MAIN MENU";
            newMenu.MenuID = 1;
            newMenu.ParentID = 0;
            newMenu.LanguageDescriptionList.Clear();
            for (int i = 0; i < mcxData.LanguageList.Count; i++)
            {
                LanguageDescription lknew = new LanguageDescription();
                lknew.LanguageID = GetLanguageCode(i);
                lknew.Description = newMenu.Description;
                newMenu.LanguageDescriptionList.Add(lknew);
            }

            mcxData.MenuList.Add(newMenu);
            mcxData.ParamList.Clear();
            mcxData.AlarmList.Clear();

            // Each IO category gets a single "NO" function as entry 0. DrawMcxData later hides row
            // 0 of every functions grid, so this placeholder is never shown as a row, though it
            // still appears in the configuration combos.
            IOFunction f, g, h, n;

            f = new IOFunction();
            f.FunctionCode = "NO";
            f.FunctionDescription = "----------------";
            f.FunctionDefine = "AI_Not_Used";
            mcxData.AnalogInputInstance.AIFunctionList.Clear();
            mcxData.AnalogInputInstance.AIFunctionList.Add(f);
            mcxData.AnalogInputInstance.AIConfigList.Clear();
            n = new IOFunction();
            n.FunctionCode = "NO";
            n.FunctionDescription = "----------------";
            n.FunctionDefine = "DI_Not_Used";
            mcxData.DigitalInputInstance.DIFunctionList.Clear();
            mcxData.DigitalInputInstance.DIFunctionList.Add(n);
            mcxData.DigitalInputInstance.DIConfigList.Clear();
            g = new IOFunction();
            g.FunctionCode = "NO";
            g.FunctionDescription = "----------------";
            g.FunctionDefine = "AO_Not_Used";
            mcxData.AnalogOutputInstance.AOFunctionList.Clear();
            mcxData.AnalogOutputInstance.AOFunctionList.Add(g);
            mcxData.AnalogOutputInstance.AOConfigList.Clear();
            h = new IOFunction();
            h.FunctionCode = "NO";
            h.FunctionDescription = "----------------";
            h.FunctionDefine = "DO_Not_Used";
            mcxData.DigitalOutputInstance.DOFunctionList.Clear();
            mcxData.DigitalOutputInstance.DOFunctionList.Add(h);
            mcxData.DigitalOutputInstance.DOConfigList.Clear();
            mcxData.GeneralStringsInstance.AppStringList.Clear();
            // Runs last, after all lists are reset, so the form shows the new project and not the
            // previous one.
            LoadLanguagesToListView();
            DrawMcxData();
          }         // End of InitNewPrj()

        /// <summary>
        /// Leaves English as the only language in the tool configuration. InitializeNewProject
        /// depends on index 0 existing when it marks the first language as checked.
        /// </summary>
        private void InitializeLanguageListAppCfg()
        {
            mcxAppCfg.LanguageList.Clear();

            LanguageElement newlang = new LanguageElement();

            newlang.Code = "EN";
            newlang.Name = "English";
            mcxAppCfg.LanguageList.Add(newlang);
        }
        /// <summary>
        /// Creates a new tool configuration with fixed defaults, its language list and the
        /// available AI and AO type lists. These are the lists InitializeNewProject copies into
        /// each new project.
        /// </summary>
        private void InitializeAppCfg()
        {
            mcxAppCfg = new EldaNixAppCfg();

            mcxAppCfg.EldaNixVersion = "1.2.9";  //Version  1.2.9 the file version after 1.2.9 doesn't contain sw version
            mcxAppCfg.AppName = "GENERIC";

            mcxAppCfg.MCXModel = "MCX06C";
            mcxAppCfg.MCXExpansion = "NO"; //2 bytes for example MCX06D
            mcxAppCfg.DecodeXlsType = 2; // 0 =SW/UD , 1 = ComfortAppConfig , 2 = IAO6²/HVAC ,3 = Generica   (Name must be updated to prevent an old application doesn't take this new value)
            mcxAppCfg.DecodeXlsSubType = 0;
            mcxAppCfg.ApplicationType = 2; // 0 = SW/UD, 1 = ComfortApp, 2 = HVAC, 3 = Generica   (Name must be updated to prevent an old application doesn't take this new value)
            mcxAppCfg.ApplicationSubtype = 0;
            mcxAppCfg.Multilanguages = false;
            mcxAppCfg.SelectedLanguage = 0;  //english
            // This call must come after mcxAppCfg is created on the first line, because it clears
            // and fills that object's language list.
            InitializeLanguageListAppCfg();

            // Default Ouput Type and AI Input lists for configuration 
            ConvertFromOlderFormat.InitializeIOTypeList(ref mcxAppCfg.AvailableAITypeList, ref mcxAppCfg.AvailableAOTypeList);
        }

        /// <summary>
        /// Sets the number of rows in each of the four IO configuration grids to the model's pins
        /// plus the expansion's pins, capped by the compile limits. Base pins and expansion pins
        /// then get different row colors.
        /// </summary>
        private void SetNumberIOConfig()
        {
            int m;
            int numberAi = 0;
            int numberAo = 0;
            int numberDi = 0;
            int numberDo = 0;
            int numberExpansionAi = 0;
            int numberExpansionAo = 0;
            int numberExpansionDi = 0;
            int numberExpansionDo = 0;

            // Both combo indexes are used directly as indexes into the settings lists. Each combo
            // therefore needs a selection whose position matches its list, because a SelectedIndex
            // of -1 would fail here.
            int mcxSelIndex = comboBoxMcxModel.SelectedIndex;

            numberAi = m_DeviceSettingList[mcxSelIndex].AINumber;
            numberAo = m_DeviceSettingList[mcxSelIndex].AONumber;
            numberDi = m_DeviceSettingList[mcxSelIndex].DINumber;
            numberDo = m_DeviceSettingList[mcxSelIndex].DONumber;

            int mcxExpArrayIndex = comboBoxMcxExpansion.SelectedIndex;

            numberExpansionAi = m_ExpansionSettingList[mcxExpArrayIndex].AINumber;
            numberExpansionAo = m_ExpansionSettingList[mcxExpArrayIndex].AONumber;
            numberExpansionDi = m_ExpansionSettingList[mcxExpArrayIndex].DINumber;
            numberExpansionDo = m_ExpansionSettingList[mcxExpArrayIndex].DONumber;

            // A compile limit of 0 means no limit was given. In that case the fixed defaults
            // apply: 26 AI, 16 AO, 32 DI and 32 DO.
            if (mcxData.CompileData.MaxNumberOfAnalogInputs != 0)
                m_maxRowAI = mcxData.CompileData.MaxNumberOfAnalogInputs;
            else
                m_maxRowAI = 26;

            if (mcxData.CompileData.MaxNumberOfAnalogOutputs != 0)
                m_maxRowAO = mcxData.CompileData.MaxNumberOfAnalogOutputs ;
            else
                m_maxRowAO = 16;

            if (mcxData.CompileData.MaxNumberOfDigitalInputs != 0)
                m_maxRowDI = mcxData.CompileData.MaxNumberOfDigitalInputs;
            else
                m_maxRowDI = 32;

            if (mcxData.CompileData.MaxNumberOfDigitalOutputs != 0)
                m_maxRowDO = mcxData.CompileData.MaxNumberOfDigitalOutputs;
            else
                m_maxRowDO = 32;

            // For example, 10 device AIs plus 8 expansion AIs under a limit of 26 gives 18 rows.
            // With 20 plus 10, the total is cut to 26.
            m_numTotAI = Math.Min(numberAi + numberExpansionAi, m_maxRowAI);
            m_numTotAO = Math.Min(numberAo + numberExpansionAo, m_maxRowAO);
            m_numTotDI = Math.Min(numberDi + numberExpansionDi, m_maxRowDI);
            m_numTotDO = Math.Min(numberDo + numberExpansionDo, m_maxRowDO);
            // The flag stays false while the row counts and colors change, and it is set back to
            // true only after the last coloring loop.
            m_ChangeValueGridConfigIO = false;
            dataGridViewAIConfig.RowCount = m_numTotAI;
            dataGridViewAOConfig.RowCount = m_numTotAO;
            dataGridViewDIConfig.RowCount = m_numTotDI;
            dataGridViewDOConfig.RowCount = m_numTotDO;
            // If the DI functions grid has no rows yet, the method stops after sizing the grids
            // and skips the coloring. The flag also stays false in that case.
            if (dataGridViewDIFunctions.RowCount < 1)
                return;

            //AI

            for (m = 0; m < dataGridViewAIConfig.RowCount; m++)
            {
                DataGridViewRow row = dataGridViewAIConfig.Rows[m];

                // Rows below the device's own pin count belong to the base unit; the rest belong
                // to the expansion. With 10 device AIs, rows 0 to 9 get IOConfigRow and row 10
                // onward gets IOConfigRowExp.
                if (m < numberAi)
                {
                    dataGridViewAIConfig.Rows[m].DefaultCellStyle.BackColor = ColorTheme.IOConfigRow;
                }
                else
                {
                    dataGridViewAIConfig.Rows[m].DefaultCellStyle.BackColor = ColorTheme.IOConfigRowExp;
                }
            }

            //AO

            for (m = 0; m < dataGridViewAOConfig.RowCount; m++)
            {
                DataGridViewRow row = dataGridViewAOConfig.Rows[m];

                if (m < numberAo)
                {
                    row.DefaultCellStyle.BackColor = ColorTheme.IOConfigRow;
                }
                else
                {
                    row.DefaultCellStyle.BackColor = ColorTheme.IOConfigRowExp;
                }
            }

            //DI

            for (m = 0; m < dataGridViewDIConfig.RowCount; m++)
            {
                DataGridViewRow row = dataGridViewDIConfig.Rows[m];

                if (m < numberDi)
                {
                    row.DefaultCellStyle.BackColor = ColorTheme.IOConfigRow;
                }
                else
                {
                    row.DefaultCellStyle.BackColor = ColorTheme.IOConfigRowExp;
                }
            }

            //DO

            for (m = 0; m < dataGridViewDOConfig.RowCount; m++)
            {
                DataGridViewRow row = dataGridViewDOConfig.Rows[m];
                if (m < numberDo)
                {
                    row.DefaultCellStyle.BackColor = ColorTheme.IOConfigRow;
                }
                else
                {
                    row.DefaultCellStyle.BackColor = ColorTheme.IOConfigRowExp;
                }
            }
            m_ChangeValueGridConfigIO = true;
        }
        /// <summary>
        /// Redraws the whole form from mcxData. Old short model and expansion codes are rewritten
        /// to their current forms before they reach the combos. The IO grids are sized, every grid
        /// is redrawn, and then permission and application type decide which columns are visible,
        /// editable or colored as read-only.
        /// </summary>
        public void DrawMcxData() 
        { 
            textBoxAppName.Text = mcxData.AppName;
            textBoxAppVersion.Text = mcxData.AppVersion;
            textBoxAppDescription.Text = mcxData.AppDescription;
            // Temporary code to ensure that the IF shall accept v1.2.5 or earlier file version
            if (mcxData.MCXModel == "MCX08") mcxData.MCXModel = "MCX08M";
            else if (mcxData.MCXModel == "MCX15") mcxData.MCXModel = "MCX15B";
            else if (mcxData.MCXModel == "MCX20") mcxData.MCXModel = "MCX20B";
             m_CurrentDescriptionLanguage = mcxData.SelectedLanguage;

            // The model and expansion combo text is set before SetNumberIOConfig runs, because
            // that method reads the combos' SelectedIndex to look up pin counts.
            comboBoxMcxModel.Text = mcxData.MCXModel;

            // Temporary code to ensure that the IF shall accept v1.2.5 or earlier file version
            if (mcxData.MCXExpansion == "EXC") mcxData.MCXExpansion = "EXC06D";
            if (mcxData.MCXExpansion != null) comboBoxMcxExpansion.Text = mcxData.MCXExpansion;
            else comboBoxMcxExpansion.Text = "NO"; // ensure default value if no Expansion File (first starting)

            int i; 
            // The language combo is rebuilt from the project list. SelectedLanguage must be a
            // valid index into that list, or setting SelectedIndex throws.
            comboBoxLanguages.Items.Clear();
            for (i = 0; i < mcxData.LanguageList.Count; i++)
                comboBoxLanguages.Items.Add(mcxData.LanguageList[i].Name);

            comboBoxLanguages.SelectedIndex = (int)mcxData.SelectedLanguage;

            for (i = 0; i < mcxData.LanguageList.Count; i++)
                if (mcxData.LanguageList[i].Name.Contains("Engl"))
                {
                    break;
                }
            comboBoxLanguages.Enabled = false; // HVACML always English

            // Descriptions are switched to the current language before any grid is drawn, so the
            // grids pick up the translated texts.
            SetAllDescriptionForLanguage();

            SetNumberIOConfig();

            DrawMenuTreeView();

            DrawParameterGrid();

            DrawDIFunctionsGrid();

            DrawDOFunctionsGrid();

            DrawAIFunctionsGrid();

            DrawAOFunctionsGrid();

            DrawAlarmGrid();

            DrawAppStringsGrid();

            DrawFuctionalitiesPage();
            
            // Most extra columns are shown only at the Development permission level. Some also
            // require the generic application type, or EDF file saving and custom EDF groups.
            ColumnFunctionality.Visible = m_PermissionLevel == PermissionLevelEnum.Development;
            ColumnHistory.Visible = m_PermissionLevel == PermissionLevelEnum.Development;
            dataGridViewParam.Columns[AvoidBackupColumn.Index].Visible = (mcxData.ApplicationType == (int)MCXApplicationType.mApGeneric) && m_PermissionLevel == PermissionLevelEnum.Development;
            dataGridViewParam.Columns[COL_BROADCAST_ID].Visible = !mcxData.HideBroadcastColumn && m_PermissionLevel == PermissionLevelEnum.Development;
            ColumnEDFXmlTag.Visible = mcxData.GatewayData.EnableEdfFileSaving && m_PermissionLevel == PermissionLevelEnum.Development;
            ColumnEDFRO.Visible = ColumnEDFXmlTag.Visible;
            ColumnEDFAppMode.Visible = ColumnEDFXmlTag.Visible;
            ColumnEDFGroup.Visible = mcxData.GatewayData.EnableEdfFileSaving && mcxData.GatewayData.CustomEDFGroups && m_PermissionLevel == PermissionLevelEnum.Development;
            ColumnModbusAddr.Visible = m_PermissionLevel == PermissionLevelEnum.Development;
            ColumnParDecimals.Visible = m_PermissionLevel == PermissionLevelEnum.Development;
            ColumnEnumList.Visible = m_PermissionLevel == PermissionLevelEnum.Development;
            WritebleInON.Visible = m_PermissionLevel == PermissionLevelEnum.Development;
            ColumnVisibility.Visible = m_PermissionLevel == PermissionLevelEnum.Development;
            ColumnStatusVar.Visible = m_PermissionLevel == PermissionLevelEnum.Development;
            ColumnDataType.Visible = m_PermissionLevel == PermissionLevelEnum.Development;
            ColumnVarName.Visible = m_PermissionLevel == PermissionLevelEnum.Development;
            
            // Row 0 of each functions grid is the "NO" placeholder function, so it is hidden
            // whenever the grid has rows.
            if (dataGridViewAIFunctions.RowCount > 0)
                dataGridViewAIFunctions.Rows[0].Visible = false;
            if (dataGridViewAOFunctions.RowCount > 0)
                dataGridViewAOFunctions.Rows[0].Visible = false;
            if (dataGridViewDIFunctions.RowCount > 0)
                dataGridViewDIFunctions.Rows[0].Visible = false;
            if (dataGridViewDOFunctions.RowCount > 0)
                dataGridViewDOFunctions.Rows[0].Visible = false;

            DIGridConfigPriority.Visible = (mcxData.ApplicationType == (int)MCXApplicationType.mApGeneric) && (m_PermissionLevel == PermissionLevelEnum.Development); //on custom and development
            AIGridConfigPriority.Visible = (mcxData.ApplicationType == (int)MCXApplicationType.mApGeneric) && (m_PermissionLevel == PermissionLevelEnum.Development); //on custom and development
            DOGridConfigPriority.Visible = (mcxData.ApplicationType == (int)MCXApplicationType.mApGeneric) && (m_PermissionLevel == PermissionLevelEnum.Development); //on custom and development
            AOGridConfigPriority.Visible = (mcxData.ApplicationType == (int)MCXApplicationType.mApGeneric) && (m_PermissionLevel == PermissionLevelEnum.Development); //on custom and development
            DIGridConfigPreferredPin.Visible = (mcxData.ApplicationType == (int)MCXApplicationType.mApGeneric) && (m_PermissionLevel == PermissionLevelEnum.Development); //on custom and development
            AIGridConfigPreferredPin.Visible = (mcxData.ApplicationType == (int)MCXApplicationType.mApGeneric) && (m_PermissionLevel == PermissionLevelEnum.Development); //on custom and development
            DOGridConfigPreferredPin.Visible = (mcxData.ApplicationType == (int)MCXApplicationType.mApGeneric) && (m_PermissionLevel == PermissionLevelEnum.Development); //on custom and development
            AOGridConfigPreferredPin.Visible = (mcxData.ApplicationType == (int)MCXApplicationType.mApGeneric) && (m_PermissionLevel == PermissionLevelEnum.Development); //on custom and development

            // These two calls run after the permission-based column settings above, and the user's
            // saved hidden columns are applied last of the two.
            ShowHideColumnParamGridForm.SetHiddenColumn(dataGridViewParam);
            ShowHideColumnParamGridForm.SetUserHiddenColumns(dataGridViewParam, Program.GlobalConfig.ParamsHiddenColumns);

            // Alarm grid columns 11 to 13 are selected by position, so reordering the alarm
            // columns changes which ones this hides.
            dataGridViewAlarms.Columns[12].Visible = m_PermissionLevel == PermissionLevelEnum.Development;
            dataGridViewAlarms.Columns[13].Visible = m_PermissionLevel == PermissionLevelEnum.Development;
            dataGridViewAlarms.Columns[11].Visible = m_PermissionLevel == PermissionLevelEnum.Development;

            ColumnAppStringVarName.Visible = m_PermissionLevel == PermissionLevelEnum.Development;
            ColumnCode.ReadOnly = m_PermissionLevel != PermissionLevelEnum.Development;
            dataGridViewFunctionalities.Columns[dataGridViewTextBoxName.Index].Visible = m_PermissionLevel == PermissionLevelEnum.Development;
            dataGridViewFunctionalities.Columns[DefineListDepends.Index].Visible = m_PermissionLevel == PermissionLevelEnum.Development;

            // In the OEM tool build, columns and menus get an extra refresh before the appearance
            // refresh and the read-only coloring.
            if (Program.OemToolVersion)
            {
                RefreshVisibleColumnAndMenus();
            }
            RefreshAppearanceAfterValueEdit();

            ApplyReadOnlyColor(dataGridViewParam);
            ApplyReadOnlyColor(dataGridViewAlarms);
            ApplyReadOnlyColor(dataGridViewAppStrings);
            ApplyReadOnlyColor(dataGridViewFunctionalities);
            ApplyReadOnlyColor(dataGridViewAIConfig);
            ApplyReadOnlyColor(dataGridViewAOConfig);
            ApplyReadOnlyColor(dataGridViewDIConfig);
            ApplyReadOnlyColor(dataGridViewDOConfig);
            ApplyReadOnlyColor(dataGridViewAIFunctions);
            ApplyReadOnlyColor(dataGridViewAOFunctions);
            ApplyReadOnlyColor(dataGridViewDIFunctions);
            ApplyReadOnlyColor(dataGridViewDOFunctions);

            // A locked IO configuration triggers the automatic IO setup as the final step, after
            // all grids are drawn.
            if (mcxData.LockIOConfig)
            {
                OEMToolPartialFrmOne_AutoSetupIO(true);
            }
        }





        /// <summary>
        /// Rebuilds the analog input type and function combo lists and the AI functions grid, then
        /// redraws every AI configuration row and sets which AI columns are visible. Any exception
        /// is reported in a message box, and the change flag is still restored afterward.
        /// </summary>
        private void DrawAIFunctionsGrid()
        {
            int i;
            int f = 0;
            m_ChangeValueGridConfigIO = false;
            dataGridViewAIConfig.BackgroundColor = ColorTheme.GridBackColor;
            dataGridViewAIFunctions.BackgroundColor = ColorTheme.TreeMenuBackColor;
            // Only the default type column is cleared before the type codes are added again.
            AIGridDefaultTypeColumn.Items.Clear();
            foreach (IOType item in mcxData.AvailableAITypeList)
            {
                AIGridDefaultTypeColumn.Items.Add(item.TypeCode);
                ColumnOTAIType.Items.Add(item.TypeCode);
            }

            try
            {
                // Column 2 of the AI configuration grid is the function combo. It lists only
                // functions that pass the dependence check, so its item positions can differ from
                // positions in AIFunctionList.
                DataGridViewComboBoxColumn c = (DataGridViewComboBoxColumn)dataGridViewAIConfig.Columns[2];
                c.Items.Clear();

                for (i = 0; i < mcxData.AnalogInputInstance.AIFunctionList.Count; i++)
                {
                    if (UsefulFunctions.IsValidForDependence(mcxData, mcxData.AnalogInputInstance.AIFunctionList[i].Dependence)) 
                    {
                        string functDescr = "";
                        // The description in the current language is used when one exists and is
                        // not empty. Otherwise the function's plain FunctionDescription is used.
                        if (m_CurrentDescriptionLanguage < mcxData.AnalogInputInstance.AIFunctionList[i].LanguageDescriptionList.Count)
                            functDescr = mcxData.AnalogInputInstance.AIFunctionList[i].LanguageDescriptionList[(int)m_CurrentDescriptionLanguage].Description;

                        if (string.IsNullOrEmpty(functDescr))
                            functDescr = mcxData.AnalogInputInstance.AIFunctionList[i].FunctionDescription;

                        c.Items.Add(functDescr);
                    }
                }

                // Clearing the current cell before the row count changes leaves no active cell on
                // a row that is being rewritten.
                dataGridViewAIFunctions.CurrentCell = null;
                // Rows are added one at a time, so row f-1 always matches the f-th function in
                // AIFunctionList.
                foreach (IOFunction element in mcxData.AnalogInputInstance.AIFunctionList)
                {
                    f++;
                    dataGridViewAIFunctions.RowCount = f;
                    DataGridViewRow ro = dataGridViewAIFunctions.Rows[f - 1];
                    ro.Cells[0].Value = element.FunctionCode;
                    ro.Cells[1].Value = element.FunctionDescription;
                    ro.Cells[2].Value = element.FunctionDefine;
                    // A null Dependence is stored back into the model as an empty string, so later
                    // code sees a non-null value.
                    if (element.Dependence == null) element.Dependence = string.Empty;
                    ro.Cells[3].Value = element.Dependence;
                    string intToStringResult = "";
                    // The numeric visibility rule is turned into readable text using the parameter
                    // list, and that text is shown in the visibility column.
                    ConversionBasic.TranslateRule(mcxData.ParamList, element.Visibility, 1, ref intToStringResult);
                    ro.Cells[AIGridVisibilityColumn.Index].Value = intToStringResult;

                    ro.Cells[AIGridDecimalsColumn.Index].Value = element.Decimals.ToString() ?? "";
                    ro.Cells[AIGridUnitColumn.Index].Value = element.Unit;
                    ro.Cells[AIGridIOTypeColumn.Index].Value = element.IOTypeAllowed;
                    ro.Cells[AIGridDefaultMinColumn.Index].Value = UsefulFunctions.FormatIntWithDecimal(element.DefaultMin, (int)element.Decimals);
                    ro.Cells[AIGridDefaultMaxColumn.Index].Value = UsefulFunctions.FormatIntWithDecimal(element.DefaultMax, (int)element.Decimals);
                    ro.Cells[AIGridDefaultTypeColumn.Index].Value = element.DefaultType ?? "";
                    // A wizard priority or preferred pin of 0 is shown as an empty cell.
                    ro.Cells[AIGridConfigPriority.Index].Value = element.WizardPriority != 0 ? element.WizardPriority.ToString() : "";
                    ro.Cells[AIGridConfigPreferredPin.Index].Value = element.WizardPreferredPin != 0 ? element.WizardPreferredPin.ToString() : "";
                }

                // Column 6 holds RangeMinPerc. Its header reads "Range Min%" only for HVAC
                // applications, and "Percent %" for all other types.
                if (mcxData.ApplicationType != (int)MCXApplicationType.mApHVAC)
                    dataGridViewAIConfig.Columns[6].HeaderText = "Percent %";
                else
                    dataGridViewAIConfig.Columns[6].HeaderText = "Range Min%";

                UpdateVIOMultilanguageColumn(dataGridViewAIFunctions, mcxData.AnalogInputInstance.AIFunctionList);
				
                // This runs after the functions grid is filled, because AIGridSetItemDecimals may
                // read decimals from that grid. Each call returns the 1-based number of the row it
                // drew, which is also the 0-based index of the next row.
                f = 0;
                foreach (DataGridViewRow row in dataGridViewAIConfig.Rows)
                {
                    f = AIGridDrawRow(f, row);
                }

                // Moving the visibility column to the functionality column's display position puts
                // it in that slot.
                AIGridVisibilityColumn.Visible = (mcxData.ApplicationType == (int)MCXApplicationType.mApGeneric) && (m_PermissionLevel == PermissionLevelEnum.Development); //on custom and development
                AIGridVisibilityColumn.DisplayIndex = AIGridFunctionalityColumn.DisplayIndex;

                AIGridDecimalsColumn.Visible = AIGridVisibilityColumn.Visible; //same condition
                AIGridUnitColumn.Visible = (mcxData.ApplicationType == (int)MCXApplicationType.mApGeneric);
                AIGridUnitColumn.ReadOnly = m_PermissionLevel != PermissionLevelEnum.Development;
                AIGridIOTypeColumn.Visible = AIGridUnitColumn.Visible;
                AIGridDefaultMinColumn.Visible = AIGridVisibilityColumn.Visible;
                AIGridDefaultMaxColumn.Visible = AIGridVisibilityColumn.Visible;
                AIGridDefaultTypeColumn.Visible = AIGridVisibilityColumn.Visible;
                ColumnDec.Visible = !AIGridDecimalsColumn.Visible  && m_PermissionLevel == PermissionLevelEnum.Development;
                AIGridFunctionalityColumn.Visible = m_PermissionLevel == PermissionLevelEnum.Development;
                AIColumnRangeMax.Visible = mcxData.ApplicationType == (int)MCXApplicationType.mApHVAC;
                ColumnFilter.Visible = mcxData.ApplicationType == (int)MCXApplicationType.mApHVAC || mcxData.FilteredAnalogInputs;
                AIGridVariableNameColumn.Visible = m_PermissionLevel == PermissionLevelEnum.Development;
                AIGridIOTypeColumn.Visible = AIGridUnitColumn.Visible;
                AIGridIOTypeColumn.ReadOnly = m_PermissionLevel != PermissionLevelEnum.Development;
            }
            catch (Exception ex) { MessageBox.Show("DrawAIFunctionsGrid: " + ex.Message); }
            m_ChangeValueGridConfigIO = true;
        }
        /// <summary>
        /// Draws one AI configuration row from the stored item, or from a default item when none
        /// exists. It fills min, max, calibration, value, decimals, range, overrange and filter,
        /// picks the type and function combo values, and colors or hides the row depending on which
        /// IO types the pin allows.
        /// </summary>
        private int AIGridDrawRow(int numRow, DataGridViewRow row)
        {
            int index;
            AnalogInputConfig item;
            DataGridViewComboBoxCell c;
            int lastIndexFound;
            // Decimals are applied to the item before any value is formatted, because every
            // formatted cell depends on DecimalNumber.
            item = AIGridView_getAIConfigItem(numRow);
            AIGridSetItemDecimals(numRow, item);

          
            // From here on, numRow is 1-based. Cell 0 shows that number, and grid indexes use
            // numRow-1.
            numRow++;

            DataGridViewRow ro = row;
            ro.Cells[0].Value = numRow;
            ro.Cells[3].Value = UsefulFunctions.FormatIntWithDecimal(item.MinValue, item.DecimalNumber);
            ro.Cells[4].Value = UsefulFunctions.FormatIntWithDecimal(item.MaxValue, item.DecimalNumber);
            // An empty calibration value or value is stored back into the item as "0" before it is
            // formatted.
            if (string.IsNullOrWhiteSpace(item.CalibrationValue))
            {
                item.CalibrationValue = "0";
            }
            dataGridViewAIConfig.Rows[numRow - 1].Cells[AICalibrationColumn.Index].Value = UsefulFunctions.FormatIntWithDecimal(item.CalibrationValue, item.DecimalNumber);
            if (string.IsNullOrWhiteSpace(item.Value))
            {
                item.Value = "0";
            }

            // The converter may rewrite item.Value. When it returns true, the value is shown as is
            // rather than being formatted with decimals.
            if (UtilityIOParam.IsNANConverter(item.Value, ref item.Value)) 
            {
                dataGridViewAIConfig.Rows[numRow - 1].Cells[AIValueColumn.Index].Value = item.Value;
            }
            else
            {
                dataGridViewAIConfig.Rows[numRow - 1].Cells[AIValueColumn.Index].Value = UsefulFunctions.FormatIntWithDecimal(item.Value, item.DecimalNumber);
            }

            // Column 5 is the decimals combo. The item whose text equals DecimalNumber is
            // selected; for example, 2 picks the item "2", and a missing match falls back to the
            // first item.
            c = (DataGridViewComboBoxCell)ro.Cells[5];
            int index1 = -1;
            lastIndexFound = 0;
            for (index=0; index < c.Items.Count; index++)
                if (item.DecimalNumber.ToString() == c.Items[index].ToString())
                {
                    index1 = index;
                    break;
                }
            if (index1 > -1) c.Value = c.Items[index1];
            else c.Value = c.Items[0];    

            dataGridViewAIConfig[6, numRow-1].Value = item.RangeMinPerc;
            dataGridViewAIConfig[7, numRow-1].Value = item.RangeMaxPerc;
            dataGridViewAIConfig[8, numRow-1].Value = item.Overrange;
            dataGridViewAIConfig[9, numRow-1].Value = item.Filter;                            
            // An item stored as "NTC" is switched to "NTC-10K" only when the pin rejects "NTC" and
            // accepts "NTC-10K". An empty type becomes "NO".
            if ((item.TypeCode == "NTC") && (AnalogInputTypeVerify(numRow, item.TypeCode) == 0) && (AnalogInputTypeVerify(numRow, "NTC-10K") == 1))
            {
                item.TypeCode = "NTC-10K";
            }
            else if (string.IsNullOrEmpty(item.TypeCode)) item.TypeCode = "NO";

            ro.Cells[ColumnAIType.Index].Value = item.TypeCode;

            // If the type code is not among the type column's items, the combo falls back to its
            // first item.
            c = (DataGridViewComboBoxCell)ro.Cells[ColumnOTAIType.Index];
            if (ColumnOTAIType.Items.Contains(item.TypeCode))
                c.Value = item.TypeCode;
            else
                c.Value = c.Items[0];
            
            dataGridViewAIConfig_validateTypeAndSetColor(c);

            // Any result other than 1 from the type check marks the type cell with the
            // invalid-type color.
            if (AnalogInputTypeVerify(numRow, item.TypeCode) == 1) { }
            else ro.Cells[ColumnOTAIType.Index].Style.BackColor = ColorTheme.IOInvalidType;

            // The position is counted only over functions that pass the dependence check, which is
            // the same filter used to build this combo. For example, with functions NO, A (not
            // valid) and B, a variable named after B gets position 1.
            c = (DataGridViewComboBoxCell)dataGridViewAIConfig[2, numRow-1];
            index1 = -1;
            lastIndexFound = 0;
            foreach (IOFunction analogInput in mcxData.AnalogInputInstance.AIFunctionList)
            {
                if (UsefulFunctions.IsValidForDependence(mcxData, analogInput.Dependence))
                {
                    if (analogInput.FunctionDefine == item.VariableName) { index1 = lastIndexFound; break; }
                    lastIndexFound++;
                }
            }
            // With no match, the combo shows its first item, or "---" if the combo has no items at
            // all.
            if (index1 > -1) c.Value = c.Items[index1];
            else if (c.Items.Count > 0) c.Value = c.Items[0];
            else c.Value = "---";

            // The 1-based pin number is passed by reference, and GetDeviceSettingsFromPin may
            // change it before the type lookup uses it.
            var iD = numRow;
            var deviceSettings = GetDeviceSettingsFromPin(IOCategoryEnum.AI, ref iD);
            if (deviceSettings != null)
            {
                var type = UsefulFunctions.GetValidIOTypeForIO(mcxData, deviceSettings, IOCategoryEnum.AI, iD);
                // A pin whose only allowed IO type has TypeID 0 cannot be configured. Its row is
                // greyed out and hidden when HideUnconfigurableIO is set; every other row is shown
                // with the normal color.
                if (type.Count == 1 && type[0].TypeID == 0)
                {
                    row.DefaultCellStyle.ForeColor = ColorTheme.DisabledParamStyle.ForeColor;
                    if (Program.HideUnconfigurableIO) row.Visible = false;
                }
                else
                {
                    row.DefaultCellStyle.ForeColor = ColorTheme.NormalParamStyle.ForeColor;
                    row.Visible = true;
                }
            }

            dataGridViewAI_setMinMaxColumnReadOnlyOnType(item.TypeCode, numRow - 1);
            // Returns the 1-based row number, which the caller uses as the next 0-based index.
            return numRow;
        }

        /// <summary>
        /// Set the dataGridViewAIConfig DECIMALS column to an enforced number when in online mode 
        /// </summary>
        /// <param name="numRow"></param>
        /// <param name="item"></param>
        private void AIGridSetItemDecimals(int numRow, AnalogInputConfig item)
        {
            // A value of -1 means no decimals were found, so the item's DecimalNumber is left
            // unchanged. Outside online mode, this method never changes the item.
            int decimals = -1;
            if (onlineMode)
            {
                int functionIndex = 0;
                DataGridViewComboBoxCell c = (DataGridViewComboBoxCell)dataGridViewAIConfig.Rows[numRow].Cells[AIConfigFunction.Index];
                functionIndex = c.Items.IndexOf(c.Value);
                // The combo holds only functions that pass the dependence check, so its index is
                // mapped to the matching position in AIFunctionList, which the functions grid follows.
                if (functionIndex >= 0)
                    functionIndex = FunctionRowFromComboIndex(mcxData.AnalogInputInstance.AIFunctionList, functionIndex);
                // The cell text is converted to a byte, so a value of "2" sets DecimalNumber to 2.
                // The bounds check skips combo values that are not found and rows beyond the grid.
                if (functionIndex >= 0 && functionIndex < dataGridViewAIFunctions.RowCount)
                {
                    DataGridViewRow row = dataGridViewAIFunctions.Rows[functionIndex];
                    decimals = Convert.ToByte((string)row.Cells[AIGridDecimalsColumn.Index].Value);
                }
            }

            if (decimals != -1) item.DecimalNumber = decimals;
        }

        /// <summary>
        /// Returns the stored config for a 0-based row when the list has one. For rows past the end
        /// of the list, it returns a new default item (0 to 100, no decimals, filter 1) that is not
        /// added to AIConfigList here.
        /// </summary>
        private AnalogInputConfig AIGridView_getAIConfigItem(int numRow)
        {
            AnalogInputConfig item;

            if (numRow < mcxData.AnalogInputInstance.AIConfigList.Count)
                item = mcxData.AnalogInputInstance.AIConfigList[numRow];
            else
            {
                item = new AnalogInputConfig();
                item.MinValue = "0";
                item.MaxValue = "100";
                item.DecimalNumber = 0;
                item.Filter = 1;
                item.Overrange = false;
                item.RangeMaxPerc = 100.0f;
                item.RangeMinPerc = 0.0f;
                item.TypeCode = "";
                item.VariableName = "";
                item.CalibrationValue = "0";
                item.Value = "0";
            }
            return item;
        }
    }
}
