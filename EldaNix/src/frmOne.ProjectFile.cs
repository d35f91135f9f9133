/*
 * Main-form code for device settings, window layout and the project file lifecycle: opening,
 * loading, checking, converting, saving and closing project files. The constructor builds the
 * device and expansion lists from an ini file next to the executable, fills the model combos and
 * starts a blank project. Menu and toolbar handlers send file work through OpenXmlFile,
 * SaveXmlFile and SaveAsXmlFile, which load or write the shared mcxData object. m_CurrentXmlFile
 * and m_CurrentCompilePath carry the current file location between these calls, and an empty
 * m_CurrentXmlFile means the project has no file yet. The exit paths compare a serialized snapshot
 * of mcxData with the last saved one to decide whether to ask about saving.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using EldaNix.Properties;

namespace EldaNix
{
    /// <summary>
    /// Main program form
    /// </summary>
    public partial class frmOne : Form
    {
        /// <summary>
        /// Starts at 1. No code in this part of the class reads or changes it.
        /// </summary>
        public int _addrConnected = 1;
        private int _paramEditingWaitingCounter = 0;
        /// <summary>
        /// Locker to be used for Post update on Main switch IO configuration.
        /// </summary>
        private Object _LockerUpdateIOConfig = new object();
        private bool _MainSwitchDialogOpened = false;
        /// <summary>
        /// Starts as null. Nothing in this part of the class fills it.
        /// </summary>
        private List<Parameter> _IOReadingList = null;
        /// <summary>
        /// Starts in the idle online state. Other code moves it through the ONLINE_MODE_STATE
        /// values.
        /// </summary>
        public ONLINE_MODE_STATE _curOnlineModeState = ONLINE_MODE_STATE.ONLINE_IDLE;
        private object _commLock = new object();

        private BackgroundWorker _commBackgroundWorker = null;

        /// <summary>
        /// Holds one cell value. It is paired with _commit_value below.
        /// </summary>
        private CellData _orig_value = new CellData();
        private CellData _commit_value = new CellData();
        private bool commStatus = false;
        /// <summary>
        /// Unsigned error counts. They start at zero and nothing here resets them.
        /// </summary>
        private uint _ReadErrCounter = 0;
        private uint _WriteErrCounter = 0;

        private string m_XlsImportFilename = string.Empty;
        /// <summary>
        /// Set in the constructor to the executable's folder. Devices.ini and the version history
        /// page are found through this path.
        /// </summary>
        private string m_CurrentWorkDirectory = string.Empty;
        private string m_CurrentLanguage = string.Empty;
        /// <summary>
        /// Path of the open project file. Empty means no file yet, so SaveXmlFile falls back to
        /// Save As. It is cleared again when a load fails or a new project starts.
        /// </summary>
        private string m_CurrentXmlFile = string.Empty;
        /// <summary>
        /// Folder of the current project file, worked out from m_CurrentXmlFile. The open and
        /// import dialogs start in this folder.
        /// </summary>
        private string m_CurrentCompilePath = string.Empty;
        private string m_CurrentAGFSubPath = string.Empty;
        private string m_MergeXmlFile = string.Empty;
        private byte m_CurrentImportType = 0;
        /// <summary>
        /// Default import settings. "NO" matches the code of the placeholder expansion entry that
        /// ReadDeviceSettingsFromIni adds first.
        /// </summary>
        private string m_CurrentImportMCX = "MCX20";
        private string m_CurrentImportExpansion = "NO";
        private int m_MaxMenuID = 0;
        private int m_MaxParamID = 0;
        /// <summary>
        /// Default row counts for the four IO kinds: 26 analog inputs, 16 analog outputs, 32
        /// digital inputs and 32 digital outputs.
        /// </summary>
        private int m_maxRowAI = 26;
        private int m_maxRowAO = 16;
        private int m_maxRowDI = 32;
        private int m_maxRowDO = 32;
        /// <summary>
        /// Totals for each IO kind. They start at zero.
        /// </summary>
        private int m_numTotAI = 0;
        private int m_numTotAO = 0;
        private int m_numTotDI = 0;
        private int m_numTotDO = 0;
        private bool m_IOCheckAI1 = false;
        private bool m_IOCheckAI2 = false;
        private bool m_IOCheckAO1 = false;
        private bool m_IOCheckAO2 = false;
        private bool m_IOCheckDI = false;
        private bool m_IOCheckDO = false;
        private bool m_IsLoadingParamCombo = false;
        private bool m_ChangeValueGridParameters = false;
        private bool m_ChangeValueGridAlarms = false;
        private bool m_ChangeValueGridStrings = false;
        private bool m_ChangeValueGridConfigIO = false;
        private string m_OptionsCompileBatchFileName = string.Empty;
        private bool m_MergeOverwriteMenuDescriptions = false;
        private bool m_MergeOverwriteParamsDescriptions = false;
        private bool m_MergeOverwriteAlarmsDescriptions = false;
        private bool m_MergeOverwriteStringsDescriptions = false;
        private bool m_MergeOverwriteIODescriptions = false;
        private bool m_MergeOverwriteLabels = false;
        /// <summary>
        /// These merge flags are public, so other classes can set which fields a merge overwrites.
        /// </summary>
        public bool m_MergeOverwriteLevel = false;
        public bool m_MergeOverwriteKappa = false;
        public bool m_MergeOverwriteVisibility = false;
        public bool m_MergeOverwriteRW = false;
        public bool m_MergeOverwriteModbusAddress = false;
        /// <summary>
        /// Image index for SelectImageMCX, valid from 0 to 6. The constructor sets it to 2.
        /// </summary>
        private byte m_CurrentImageMCX = 0;
        private byte m_CurrentDescriptionLanguage = 0;
        /// <summary>
        /// Set only in frmOne_FormClosing. It is true when the project is non-empty and differs
        /// from the last saved snapshot.
        /// </summary>
        private bool m_ProjectToSave = false;
        /// <summary>
        /// Main controller settings, one entry per code in Devices.ini. FindDeviceInIni can add
        /// more entries later.
        /// </summary>
        public List<DeviceSettings> m_DeviceSettingList = new List<DeviceSettings>();
        /// <summary>
        /// Expansion settings. Entry 0 is always the "NO" placeholder with zero IO. The real
        /// expansions follow in ini order.
        /// </summary>
        public List<DeviceSettings> m_ExpansionSettingList = new List<DeviceSettings>();
        /// <summary>
        /// These are true only while LoadDeviceAndExpansionCombo clears and refills the matching
        /// combo and selects its first item.
        /// </summary>
        private bool m_IsLoadingDeviceCombo = false;
        private bool m_IsLoadingExpansionCombo = false;
        private int m_AlarmFirstLanguageCol = ALM_COL_START_LANGUAGES_ID;
        /// <summary>
        /// Index of the first language column in the application strings grid. The alarms grid uses
        /// a named constant for the same purpose.
        /// </summary>
        private int m_AppStringsFirstLanguageCol = 3;
        private List<int> m_MenuParameterList = new List<int>();
        /// <summary>
        /// Set when the program runs without user interaction. Message boxes in LoadProjectFile and
        /// the close-time checks are then skipped.
        /// </summary>
        public bool CommandlineMode = false;
        public bool GenerateTouchConfigFile = false;
        public bool GenerateMCXWebConfigFile = false;
        private bool GenerateEnhancedED3 = false;
        private LandeTec.frmDataGridShowHideColumn ShowHideColumnParamGridForm = new LandeTec.frmDataGridShowHideColumn();
        private LandeTec.frmSearch SearchFrom = new LandeTec.frmSearch();
        private LandeTec.DataGridDragAndDropHelper drag_and_drop = new LandeTec.DataGridDragAndDropHelper();
        private IContainer components = null;
        private bool onlineMode = false;
        private bool ConfigOEMToolDefault = false;

        /// <summary>
        /// Startup order matters here. The ini files need m_CurrentWorkDirectory, the combos need
        /// the filled device lists, and the permissions are read before they are applied.
        /// </summary>
        public frmOne()
        {
            InitializeComponent();
            //fix "invisible" selection in dataGridViewParam
            LandeTec.DatatGridViewExtensions.PatchForInvisibleRowSelection(dataGridViewParam);

            // The name is changed before anything below reads Program.ProgramName.
            if (Program.OemToolVersion) { Program.ProgramName = "OEMTool"; }

            ReadKeyLocalMachine();
           
            //init form components to OEM tool mode;
            if (Program.OemToolVersion)
            {
                // OEM-specific setup runs after ReadKeyLocalMachine, so it sees the stored
                // settings.
                frmOemToolExtras.InitMainForm(this);
            }
            
            //show the param tabcontrol only at the "param variables" tab over the datagridview
            tabControlParamVar.Visible = false;
            // The grid and its combo move onto the tab control's parent, so they stay visible
            // while the tab control itself is hidden. BringToFront draws the combo above the grid.
            dataGridViewParam.Parent = tabControlParamVar.Parent;
            comboBoxParam.Parent = dataGridViewParam.Parent;
            comboBoxParam.BringToFront();

            // Records the number of grid columns as they are right after InitializeComponent. This
            // count is used as the first language column of the parameter grid.
            m_ParamFirstLanguageCol = dataGridViewParam.Columns.Count;

            //find mcx tool directory
            m_CurrentWorkDirectory = Application.StartupPath;

            // This must run after m_CurrentWorkDirectory is set, because the ini path is built
            // from it.
            ReadDeviceSettingsFromIni();

            LoadDeviceAndExpansionCombo();

            InitializeAppCfg();

            // Starts a blank project before user strings and permissions are applied to the
            // controls.
            InitializeNewProject();

            //get the user level permissions
            GetLevelPermissions();

            //and apply it
            ApplyStringsForLanguage();
            ApplyUserPermissions();

            // Picks image index 2 as the starting picture and label.
            m_CurrentImageMCX = 2;
            SelectImageMCX(m_CurrentImageMCX);
            
            //disable datagrid io mapping 
            if (Program.IsRunningIntoDesign)
            {
                // When Program.IsRunningIntoDesign is true, the IO mapping grids and both model
                // combos are disabled, so the user cannot change them.
                dataGridViewAIFunctions.Enabled = false;
                dataGridViewAIConfig.Enabled = false;
                dataGridViewAOFunctions.Enabled = false;
                dataGridViewAOConfig.Enabled = false;
                dataGridViewDIFunctions.Enabled = false;
                dataGridViewDIConfig.Enabled = false;
                dataGridViewDOFunctions.Enabled = false;
                dataGridViewDOConfig.Enabled = false;

                comboBoxMcxModel.Enabled = false;
                comboBoxMcxExpansion.Enabled = false;
                
            }
            
        }

        /// <summary>
        /// Rebuilds the language list view from mcxData.LanguageList, keeping each item's checked
        /// state, then sets the multilanguage controls.
        /// </summary>
        private void LoadLanguagesToListView()
        {
            listViewLanguages.HeaderStyle = ColumnHeaderStyle.None;

            listViewLanguages.Items.Clear();
            for (int i = 0; i < mcxData.LanguageList.Count; i++)
            {
                ListViewItem lvi = new ListViewItem(mcxData.LanguageList[i].Name, 0);
                lvi.Checked = mcxData.LanguageList[i].Checked;
                listViewLanguages.Items.Add(lvi);
            }

            if (mcxData.Multilanguages)
            {
                // Conversion type 2 becomes 3 when FirstLanguageID is non-zero. For example, type
                // 2 with FirstLanguageID 1 is stored back as 3 and shows the language panel.
                if (mcxData.MultilanguagesConversionType == 2 && mcxData.CompileData.FirstLanguageID != 0) mcxData.MultilanguagesConversionType = 3;

                if (mcxData.MultilanguagesConversionType == 3)
                {
                    labelLanguageList.Visible = true;
                    panelLanguageList.Visible = true;
                }
                else
                {
                    labelLanguageList.Visible = false;
                    panelLanguageList.Visible = false;
                }
                // The checkbox only shows the project's Multilanguages setting. It stays disabled
                // in both branches, so the user cannot toggle it here.
                checkBoxMultiLang.Checked = true;
                checkBoxMultiLang.Enabled = false;
            }
            else
            {
                labelLanguageList.Visible = false;
                panelLanguageList.Visible = false;
                checkBoxMultiLang.Checked = false;
                checkBoxMultiLang.Enabled = false;
            }

        }

        /// <summary>
        /// Rebuilds both settings lists from Devices.ini. The ELDANIX section holds the
        /// semicolon-separated codes, and each code names its own section with that device's
        /// settings.
        /// </summary>
        private void ReadDeviceSettingsFromIni()
        {
            string innerSectionTag = string.Empty;
            string sectionTag = string.Empty;
            string sectionDeviceList = string.Empty;
            string sectionExpansionList = string.Empty;
            string[] values;
            DeviceSettings deviceSetting;

            //set default list if .ini file not found
            sectionDeviceList = "mcx20b;mcx15b;mcx08m;mcx08m2;mcx06d;mcx06c;lcx06c;lcx06d;mcx061v;mcx152v;cstfr1;cstpmc;cstpcc";
            // Fallback lists used when the ini file or key is missing, because Read returns the
            // default passed to it.
            sectionExpansionList = "exc06d;mcx08m;mcx08m2;mcx15b;mcx20b";

            // Both lists are cleared, so calling this again replaces the entries rather than
            // adding to them.
            m_DeviceSettingList.Clear();
            m_ExpansionSettingList.Clear();

            INIFile iniParam = new INIFile(m_CurrentWorkDirectory + "\\Devices.ini");

            //Devices list
            //------------
            //ELDANIX
            //ELDANIX - Devices=mcx20b;mcx15b;mcx08;mcx06b;cstfr1;cstpmc;cstpcc

            //read all devices list
            innerSectionTag = "ELDANIX";
            sectionTag = "Devices";
            sectionDeviceList = iniParam.Read(innerSectionTag, sectionTag, sectionDeviceList);
            values = sectionDeviceList.Split(';');

            for (int i = 0; i < values.Length; i++)
            {
                deviceSetting = new DeviceSettings();
                // Codes are upper-cased before use, so "abc" in the list reads the section "ABC"
                // and appears as "ABC" in the combo.
                deviceSetting.Code = values[i].ToUpper();

                innerSectionTag = deviceSetting.Code;

                deviceSetting.ReadDeviceSettingsFromIni(m_CurrentWorkDirectory + "\\Devices.ini", innerSectionTag);

                m_DeviceSettingList.Add(deviceSetting);
            }

            innerSectionTag = "ELDANIX";
            sectionTag = "Expansions";
            sectionExpansionList = iniParam.Read(innerSectionTag, sectionTag, sectionExpansionList);

            // A fixed "NO" entry with zero IO counts goes first, so expansion index 0 always means
            // no expansion.
            deviceSetting = new DeviceSettings();
            deviceSetting.Code = "NO"; 
            deviceSetting.AINumber = 0;
            deviceSetting.AONumber = 0;
            deviceSetting.DINumber = 0;
            deviceSetting.DONumber = 0;
            deviceSetting.Description = "NO";

            m_ExpansionSettingList.Add(deviceSetting);

            string[] exp_values = sectionExpansionList.Split(';');

            for (int i = 0; i < exp_values.Length; i++)
            {
                deviceSetting = new DeviceSettings();
                deviceSetting.Code = exp_values[i].ToUpper();

                innerSectionTag = deviceSetting.Code;

                deviceSetting.ReadDeviceSettingsFromIni(m_CurrentWorkDirectory + "\\Devices.ini", innerSectionTag);

                m_ExpansionSettingList.Add(deviceSetting);
            }
 


        }

        /// <summary>
        /// Reads the settings for one model code from Devices.ini. The model is added to
        /// m_DeviceSettingList only when that read returns true.
        /// </summary>
        private bool FindDeviceInIni(string modelcode)
        {
            DeviceSettings deviceSettings = new DeviceSettings();
            if (deviceSettings.ReadDeviceSettingsFromIni(m_CurrentWorkDirectory + "\\Devices.ini", modelcode))
            {
                m_DeviceSettingList.Add(deviceSettings);
                return true;
            }
            else
                return false;
        }


        /// <summary>
        /// Refills both combos from the settings lists and selects the first item of each.
        /// </summary>
        private void LoadDeviceAndExpansionCombo()
        {
            m_IsLoadingDeviceCombo = true;
            comboBoxMcxModel.Items.Clear();
            if (m_DeviceSettingList.Count > 0)
            {
                bool devicePresent = false;
                //add the main controller
                for (int i = 0; i < m_DeviceSettingList.Count; i++)
                {
                    comboBoxMcxModel.Items.Add(m_DeviceSettingList[i].Code);
                    // With no project loaded, devicePresent is forced to true, so no extra lookup
                    // is made for a missing model.
                    if (mcxData != null)
                    {
                        if (m_DeviceSettingList[i].Code == mcxData.MCXModel)
                            devicePresent = true;
                    }
                    else devicePresent = true;
                }

                // If the project's model is not in the list, the ini file is searched for it. The
                // combo gets the model only when it is found.
                if (!devicePresent)
                {
                    if (FindDeviceInIni(mcxData.MCXModel))  //search the current chosen device in the .ini file and add the device setting
                        comboBoxMcxModel.Items.Add(mcxData.MCXModel);
                }

                // Always selects the first item, not the project's model.
                comboBoxMcxModel.SelectedIndex = 0;

            }
            m_IsLoadingDeviceCombo = false;

            m_IsLoadingExpansionCombo = true;
            comboBoxMcxExpansion.Items.Clear();
            if (m_ExpansionSettingList.Count > 0)
            {
                //add the expansions
                for (int i = 0; i < m_ExpansionSettingList.Count; i++)
                {
                    comboBoxMcxExpansion.Items.Add(m_ExpansionSettingList[i].Code);
                }

                comboBoxMcxExpansion.SelectedIndex = 0;
            }

            m_IsLoadingExpansionCombo = false;
        }

        /// <summary>
        /// Resize the MainForm and all the contained objects
        /// </summary>
        private void frmOne_Resize(object sender, EventArgs e)
        {
            // Keeps the window at least 1020 by 728 pixels. Every size below is measured from the
            // window size with fixed margins.
            if (this.Width < 1020) this.Width = 1020;
            if (this.Height < 728) this.Height = 728;

            tabControlMcx.Width = this.Width - 24;
            tabControlMcx.Height = this.Height - tabControlMcx.Top - 64;

            splitContainerMenu.Width = tabControlMcx.Width - 10;
            splitContainerMenu.Height = tabControlMcx.Height - 28;

            dataGridViewAlarms.Width = tabControlMcx.Width - 14;
            dataGridViewAlarms.Height = tabControlMcx.Height - 32;

            dataGridViewFunctionalities.Width = tabControlMcx.Width - 14;
            dataGridViewFunctionalities.Height = tabControlMcx.Height - 32;

            // Only the AI config grid changes width. The other IO grids change only their height
            // to fit the tab control.
            dataGridViewAIConfig.Width = tabControlMcx.Width - dataGridViewAIConfig.Left - 14;
            dataGridViewAIConfig.Height = tabControlMcx.Height - dataGridViewAIConfig.Top - 32;
            dataGridViewAIFunctions.Height = tabControlMcx.Height - dataGridViewAIFunctions.Top - 32;

            dataGridViewAOConfig.Height = tabControlMcx.Height - dataGridViewAOConfig.Top - 32;
            dataGridViewAOFunctions.Height = tabControlMcx.Height - dataGridViewAOFunctions.Top - 32;

            dataGridViewDIConfig.Height = tabControlMcx.Height - dataGridViewDIConfig.Top - 32;
            dataGridViewDIFunctions.Height = tabControlMcx.Height - dataGridViewDIFunctions.Top - 32;

            dataGridViewDOConfig.Height = tabControlMcx.Height - dataGridViewDOConfig.Top - 32;
            dataGridViewDOFunctions.Height = tabControlMcx.Height - dataGridViewDOFunctions.Top - 32;

            dataGridViewAppStrings.Width = tabControlMcx.Width - 14;
            dataGridViewAppStrings.Height = tabControlMcx.Height - 32;
        }

        /// <summary>
        /// Before closing EldaNix, check if you need to save if the current data is different from last save
        /// </summary>
        private void frmOne_FormClosing(object sender, FormClosingEventArgs e)
        {
            // In command-line mode this stays false, so the window closes without asking to save.
            m_ProjectToSave = false;
            if (!CommandlineMode)
            {
                // Asks only for a non-empty project that differs from the last saved snapshot.
                if (mcxData.MenuList.Count > 1)   //>1 is not a void project
                    m_ProjectToSave = CheckIfYouNeedToSaveMcxs();
            }

            if (mcxData.MenuList.Count > 1 && m_ProjectToSave)    //>1 is not a void project
            {
                DialogResult dlgr = MessageBox.Show("Do you want to save before exiting?", "EldaNix", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                // Yes saves and then closes. No closes without saving.
                if (dlgr == DialogResult.Yes) SaveXmlFile();
                else if (dlgr == DialogResult.Cancel)
                {
                    // Cancel keeps the window open and returns early, so SaveKeyLocalMachine does
                    // not run either.
                    e.Cancel = true;
                    return;
                }
            }

            if (!CommandlineMode)
            {
                // Stores settings on every interactive close that is not cancelled.
                SaveKeyLocalMachine();
            }
        }

        /// <summary>
        /// Sets the device picture and its caption label from an index from 0 to 6. Any other value
        /// leaves both unchanged.
        /// </summary>
        private void SelectImageMCX(byte index)
        {
            switch (index)
            {
                case 0:         //MCX06C1
                    pictureBoxMCX.Image = Resources.MCX06C1;
                    labelMCX.Text = "- MCX06C -";
                    break;
                case 1:         //MCX06D1
                    pictureBoxMCX.Image = Resources.MCX06D1;
                    labelMCX.Text = "- MCX06D -";
                    break;
                case 2:         //MCX08M
                    pictureBoxMCX.Image = Resources.MCX08M;
                    labelMCX.Text = "- MCX08 -";
                    break;
                case 3:         //MCX15B
                    pictureBoxMCX.Image = Resources.MCX15B;
                    labelMCX.Text = "- MCX15 -";
                    break;
                case 4:         //MCX20B
                    pictureBoxMCX.Image = Resources.MCX20B;
                    labelMCX.Text = "- MCX20 -";
                    break;
                case 5:          //LCX06C1
                    pictureBoxMCX.Image = Resources.LCX06C1;
                    labelMCX.Text = "- LCX06C -";
                    break;
                case 6:         //MCX061V
                    pictureBoxMCX.Image = Resources.MCX061V;
                    labelMCX.Text = "- MCX061V -";
                    break;
            }


        }

        /// <summary>
        /// File menu - Exit menu item
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// File menu - Open menu item
        /// </summary>
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenXmlFile();
        }

        /// <summary>
        /// File menu - Save menu item
        /// </summary>
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Saving is refused for an empty project, meaning one with at most one menu.
            if (mcxData.MenuList.Count > 1)     //>1 is not a void project
                SaveXmlFile();
            else
            {
                MessageBox.Show("No valid project!", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// File menu - Save as menu item
        /// </summary>
        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveAsXmlFile();
        }

        /// <summary>
        /// File menu - Merge menu item
        /// </summary>
        private void mergeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (mcxData.MenuList.Count > 1)     //>1 is not a void project
                MergeXmlFile();
            else
            {
                MessageBox.Show("No valid project!", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// File menu - New project menu item
        /// </summary>
        private void newProjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Choosing No leaves the current project and file path unchanged.
            DialogResult dlgr = MessageBox.Show("Do you want to create a new project?", "EldaNix", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dlgr == DialogResult.No) return;

            // Switches to the first tab and repaints before the reset starts.
            tabControlMcx.SelectedIndex = 0;
            Refresh();
            System.Threading.Thread.Sleep(1);

            InitializeNewProject();
            // Clearing the path makes the next Save ask for a file name.
            m_CurrentXmlFile = string.Empty;
            ApplyStringsForLanguage();
        }

        /// <summary>
        /// Extra menu - Options menu item
        /// </summary>
        private void optionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The batch file name is sent into the options dialog and taken back only when the
            // dialog closes with OK.
            frmOptions frmOpt = new frmOptions(m_OptionsCompileBatchFileName);

            DialogResult dlgr = frmOpt.ShowDialog(this);

            if (dlgr == DialogResult.OK)
            {
                m_OptionsCompileBatchFileName = frmOpt.CompileBatchFileName;
            }
        }

        /// <summary>
        /// Extra menu - Import menu item
        /// </summary>
        private void ImportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Imports a spreadsheet into the project. On success the converted data is written
            // straight to the current project file.
            OpenFileDialog openFileDialog1 = new OpenFileDialog();

            openFileDialog1.InitialDirectory = m_CurrentCompilePath;
            openFileDialog1.Filter = "XLS files (*.XLS)|*.XLS";
            openFileDialog1.FilterIndex = 2;
            openFileDialog1.RestoreDirectory = true;

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // The wait cursor is shown and the form repainted before the long import, so the
                // change appears at once.
                this.Cursor = Cursors.WaitCursor;
                Refresh();
                System.Threading.Thread.Sleep(1);

                // ImportXls returns -1 for a failed import and -2 when the application config file
                // is missing. Any other negative value restores the cursor without showing a
                // message.
                int retValue = ImportXls(openFileDialog1.FileName);
                if (retValue < 0)
                {
                    this.Cursor = Cursors.Default;
                    if (retValue == -1) MessageBox.Show("Import is not successful!", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    else if (retValue == -2) MessageBox.Show("File MCXShapAppCfg.xml not found: import is not possible!", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                    // Converts the imported data, writes it to m_CurrentXmlFile, then refreshes
                    // the strings and grids. This path does not show a save dialog.
                    CheckAndConvertMcxData();
                    SaveClassToXml(m_CurrentXmlFile);
                    ApplyStringsForLanguage();
                    DrawMcxData();

                    this.Cursor = Cursors.Default;
                    System.Windows.Forms.MessageBox.Show("Import successfully completed!");                    
                }
            }
        }

        /// <summary>
        /// Lets the user pick a project or XML file, loads it, and adds it to the recent-files
        /// list.
        /// </summary>
        private void OpenXmlFile()
        {

            OpenFileDialog openFileDialog1 = new OpenFileDialog();

            openFileDialog1.InitialDirectory = m_CurrentCompilePath;
            openFileDialog1.Filter = "MCX Shape files (*.mcxs)|*.mcxs|XML files (*.XML)|*.XML";
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.RestoreDirectory = true;

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                string filename = openFileDialog1.FileName;
                LoadProjectFile(filename);
                // The file is added to the recent-files list even when LoadProjectFile returns -1.
                Program.GlobalConfig.MRUFiles.AddFile(filename);
            }

        }


        /// <summary>
        /// Load the project from a file using a stream to be called also from other class
        /// </summary>
        /// <returns>0 no error, or error code</returns>
        public virtual int LoadProjectFile(Stream fileStream)
        {
            // Stream version of the loader. Unlike the path version, it does not check the file's
            // version, set m_CurrentXmlFile, or change RunningAsDeveloper after resetting it. It
            // returns 0 even when the conversion fails.
            tabControlMcx.SelectedIndex = 0;

            this.Cursor = Cursors.WaitCursor;
            Refresh();
            System.Threading.Thread.Sleep(1);

            // Developer mode is reset before permissions are worked out, so a stream load always
            // gets the normal user level.
            Program.RunningAsDeveloper = false;
            InitializeNewProject();
            
            this.GetLevelPermissions();
            this.ApplyUserPermissions();

            LoadXmlFile(fileStream);

            // If the loaded data cannot be converted from an older format, the project is reset to
            // blank and the file paths are cleared.
            if (!ConvertFromOlderFormat.ConvertFromPreviousVersion(this, mcxData))
            {
                InitializeNewProject();

                m_CurrentXmlFile = string.Empty;
                m_CurrentCompilePath = string.Empty;
                MessageBox.Show("File is not compatible whit the current version of EldaNix! Format is obsolete.", "Attention!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            ValidateProjectData(mcxData);
            ApplyStringsForLanguage();
            // These menu items follow flags in the loaded project, so each load turns them on or
            // off again.
            toolStripMenuItemResetModbusAddressForParameters.Enabled = mcxData.ParameterModbusAddressEditable;
            toolStripMenuItemResetModbusAddressForAlarms.Enabled = mcxData.ParameterModbusAddressEditable;
            mnuEditLanguages.Enabled = mcxData.Multilanguages;
            mnuShowMLColumns.Enabled = mcxData.Multilanguages;
            mnuEditEDFSettings.Enabled = mcxData.GatewayData.EnableEdfFileSaving;

        
            this.Cursor = Cursors.Default;
        

            return 0;
        }

        /// <summary>
        /// Load the project from a file 
        /// </summary>
        /// <returns>0 no error, or error code</returns>
        public virtual int LoadProjectFile(string filename)
        {
            tabControlMcx.SelectedIndex = 0;

            this.Cursor = Cursors.WaitCursor;
            Refresh();
            System.Threading.Thread.Sleep(1);

            Program.RunningAsDeveloper = false;
            InitializeNewProject();
            // Developer mode is on when a .cbp file is found in the project folder or in its BIN
            // or App subfolder. This is set before the permissions below are worked out.
            Program.RunningAsDeveloper = CheckIfProjectFileExist(filename);
            
            this.GetLevelPermissions();
            this.ApplyUserPermissions();

            LoadXmlFile(filename);

            // The file path is kept only when the version stored in the file passes
            // CheckEldaNixVersion.
            if (CheckEldaNixVersion(mcxData.EldaNixVersion))
            {
                m_CurrentXmlFile = filename;
                m_CurrentCompilePath = GetDirPathFromFilePath(m_CurrentXmlFile);
            }
            else
            {
                InitializeNewProject();

                m_CurrentXmlFile = string.Empty;
                m_CurrentCompilePath = string.Empty;
                this.Cursor = Cursors.Default;
                if (!CommandlineMode) MessageBox.Show("File is not compatible whit the current version of EldaNix! Please, install a newer version of EldaNix. Download it from www.mcx-tools.example/mcx.", "Attention!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return -1;
            }

            // After the version check, older formats are converted in place. A conversion failure
            // resets the project in the same way as a version failure.
            if (!ConvertFromOlderFormat.ConvertFromPreviousVersion(this, mcxData))
            {
                InitializeNewProject();

                m_CurrentXmlFile = string.Empty;
                m_CurrentCompilePath = string.Empty;
                this.Cursor = Cursors.Default;
                if (!CommandlineMode) MessageBox.Show("File is not compatible whit the current version of EldaNix! Format is obsolete.", "Attention!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return -1;
            }

            // Gives every parameter a positive ID before the data is used.
            ValidateProjectData(mcxData);

            // If CheckGatewayTemplateConfigFile returns true, the project is saved to its file at
            // once during the load.
            if (CheckGatewayTemplateConfigFile(filename)) SaveXmlFile();

            ApplyStringsForLanguage();
            toolStripMenuItemResetModbusAddressForParameters.Enabled = mcxData.ParameterModbusAddressEditable;
            toolStripMenuItemResetModbusAddressForAlarms.Enabled = mcxData.ParameterModbusAddressEditable;
            mnuEditEDFSettings.Enabled = mcxData.GatewayData.EnableEdfFileSaving;

            
            this.Cursor = Cursors.Default;
            

            return 0;
        }

        /// <summary>
        /// Finds the highest ParamID and numbers every parameter whose ID is below 1 after it. For
        /// IDs 0, 5, 3 and -1, the next ID starts at 6, so 0 becomes 6 and -1 becomes 7. An empty
        /// list is left as it is.
        /// </summary>
        private void ValidateProjectData(EldaNixData mcxData)
        {
            // estimate new ParamId
            int newParamId = 1;
            foreach (var item in mcxData.ParamList)
            {
                if (newParamId <= item.ParamID)
                    newParamId = item.ParamID + 1;
            }

            // set valid ParamID for vars having them not set (backward compatibility)
            foreach (var item in mcxData.ParamList)
            {
                if (item.ParamID < 1)
                    item.ParamID = newParamId++;
            }
        }

        /// <summary>
        /// Check if you need to save if the current data is different from last save
        /// </summary>
        /// <returns>true if you have to save</returns>
        public virtual bool CheckIfYouNeedToSaveMcxs()
        {
            // Only a project with more than one menu counts as non-empty. An empty project never
            // asks to be saved.
            if (mcxData.MenuList.Count <= 1) //>1 is not a void project
                return false;
            else
            {
                bool toSave = false;
                // GetMcxDataClass runs before mcxData is serialized, in the same order
                // SaveProjectFile uses.
                GetMcxDataClass();

                XmlSerializer WriteMcx = new XmlSerializer(typeof(EldaNixData));

                // The current state is serialized into a new memory stream and compared byte by
                // byte with mcxMemoryLast. Any difference in length or content means there are
                // unsaved changes.
                mcxMemoryCurr = new System.IO.MemoryStream();
                WriteMcx.Serialize(mcxMemoryCurr, mcxData);

                byte[] curr = mcxMemoryCurr.GetBuffer();
                byte[] last = mcxMemoryLast.GetBuffer();

                if (curr.Length == last.Length)
                {
                    for (int i = 0; i < curr.Length; i++)
                    {
                        if (curr[i] != last[i])
                        {
                            toSave = true;
                            break;
                        }
                    }
                }
                else
                    toSave = true;

                return toSave;
            }
        }


        /// <summary>
        /// Save the project to a file using the serialization of class
        /// </summary>
        public virtual void SaveProjectFile(string filename)
        {
            //restore the original CultureInfo to save data to file
            System.Threading.Thread.CurrentThread.CurrentCulture = Program.OriginalCurrentCulture;
            // Order matters: the data is gathered, then written, then drawn again.
            GetMcxDataClass();
            SaveClassToXml(filename);
            DrawMcxData();
        }

        /// <summary>
        /// Returns true when a .cbp file exists in the project file's folder, or in its BIN or App
        /// subfolder. The folders are checked in that order and the search stops at the first one
        /// that has a match.
        /// </summary>
        private bool CheckIfProjectFileExist(string mcxs_file)
        {
            //search for cbp file if dir exist
            FileInfo fi = new FileInfo(mcxs_file);
            if (fi.Directory.Exists)
            {
                if (fi.Directory.GetFiles("*.cbp").Length > 0)
                    return true;
            }

            //search for cbp file in BIN dir if exist
            DirectoryInfo di = new DirectoryInfo(fi.DirectoryName + "\\BIN");
            if (di.Exists)
            {
                if (di.GetFiles("*.cbp").Length > 0)
                    return true;
            }

            //search for cbp file in App dir if exist
            di = new DirectoryInfo(fi.DirectoryName + "\\App");
            if (di.Exists)
            {
                if (di.GetFiles("*.cbp").Length > 0)
                    return true;
            }

            return false;
        }

        private void SaveXmlFile()
        {
            // A project with no file yet is sent to Save As.
            if (m_CurrentXmlFile == string.Empty)
            {
                SaveAsXmlFile();
            }
            else
            {
                bool rename = false;
                string deletefilename = string.Empty;
                this.Cursor = Cursors.WaitCursor;
                Refresh();
                System.Threading.Thread.Sleep(1);

                // A project opened as .xml is saved as .mcxs. For example, "proj.xml" keeps
                // "proj." and becomes "proj.mcxs". The check ignores case, so ".XML" also matches.
                if (GetExtFromFileDirPath(m_CurrentXmlFile).ToUpper() == "XML")
                {
                    rename = true;
                    deletefilename = m_CurrentXmlFile;
                    int len = m_CurrentXmlFile.Length;
                    m_CurrentXmlFile = m_CurrentXmlFile.Substring(0, len - 3) + "mcxs";

                    MessageBox.Show("The current file (xml type) has been renamed to MCX Shape file (mcxs type)!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                // The new file is written first, and the old .xml file is deleted only after this
                // call returns.
                SaveProjectFile(m_CurrentXmlFile);

                if (rename)
                {
                    FileInfo fi = new FileInfo(deletefilename);
                    fi.Delete();
                }

                ApplyStringsForLanguage();
                this.Cursor = Cursors.Default;

            }
        }

        /// <summary>
        /// Asks for a new .mcxs file name and saves there. The chosen file then becomes the current
        /// project file, and its folder becomes the compile path.
        /// </summary>
        private void SaveAsXmlFile()
        {
            string newfile;
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();

            saveFileDialog1.Filter = "MCX Shape files (*.mcxs)|*.mcxs";
            saveFileDialog1.FilterIndex = 2;
            saveFileDialog1.RestoreDirectory = true;

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                this.Cursor = Cursors.WaitCursor;
                Refresh();
                System.Threading.Thread.Sleep(1);

                newfile = saveFileDialog1.FileName;
                // The file is saved before m_CurrentXmlFile is updated. Cancelling the dialog
                // leaves the current file and path unchanged.
                SaveProjectFile(newfile);
                m_CurrentXmlFile = newfile;

                m_CurrentCompilePath = GetDirPathFromFilePath(m_CurrentXmlFile);

                ApplyStringsForLanguage();
                this.Cursor = Cursors.Default;
            }

        }

        private void MenuItemVersionHistory_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the version history HTML page from the program folder with its default
                // handler. Any error while starting it is shown in a message box.
                Process version = new Process();
                version.EnableRaisingEvents = false;
                version.StartInfo.FileName = m_CurrentWorkDirectory + "\\EldaNixVersionHistory.html";
                version.StartInfo.Arguments = "";
                version.Start();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "Attention", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void MenuItemInformation_Click(object sender, EventArgs e)
        {
            Form aboutDialog = new frmAbout();
            aboutDialog.ShowDialog();
        }

        private void toolStripButtonOpen_Click(object sender, EventArgs e)
        {
            OpenXmlFile();
        }

        private void toolStripButtonSave_Click(object sender, EventArgs e)
        {
            if (mcxData.MenuList.Count > 1)      //>1 is not a void project
            {
                // The application name box gets focus before the same empty-project check and save
                // as the File menu's Save.
                textBoxAppName.Select();
                SaveXmlFile();
            }
            else
            {
                MessageBox.Show("No valid project!", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void toolStripButtonAbout_Click(object sender, EventArgs e)
        {
            Form aboutDialog = new frmAbout();
            aboutDialog.ShowDialog();
        }

        private void toolStripButtonHelp_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Help: work in progress...");
        }

        private void toolStripButtonPrint_Click(object sender, EventArgs e)
        {
            // Produces the library description report in output-file mode, with false as the third
            // argument.
            ReportPrintProcedure((byte)ClassReport.ReportType.LibDescription, (byte)ReportMode.Output_File, false);
        }
    }
}
