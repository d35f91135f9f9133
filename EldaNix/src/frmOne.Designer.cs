using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq.Expressions;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

using VelneLin;

namespace EldaNix
{
    public partial class frmOne : Form
    {
        /// <summary>
        /// Builds every control; layout stays suspended until all are configured.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmOne));
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle8 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle9 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle10 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle11 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle12 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle13 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle14 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle15 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle16 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle17 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle18 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle19 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle20 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle21 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle22 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle23 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle24 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle25 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle26 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle27 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle28 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle29 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle30 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle31 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle32 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle33 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle34 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle35 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle36 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle37 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle38 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle39 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle40 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle41 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle42 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle43 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle44 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle45 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle46 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle47 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle48 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle49 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle50 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle51 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle52 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle53 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle54 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle55 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle56 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle57 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle58 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle59 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle60 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle61 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle62 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle63 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle64 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle65 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle66 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle67 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle68 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle69 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle70 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle71 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle72 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle73 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle74 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle75 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle76 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle77 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle78 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle79 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle80 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle81 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle82 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle83 = new DataGridViewCellStyle();
            imgLstAlbero = new ImageList(components);
            menuStripMain = new MenuStrip();
            MenuFile = new ToolStripMenuItem();
            newProjectToolStripMenuItem = new ToolStripMenuItem();
            openToolStripMenuItem = new ToolStripMenuItem();
            saveToolStripMenuItem = new ToolStripMenuItem();
            saveAsToolStripMenuItem = new ToolStripMenuItem();
            mnuRecentFiles = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
            printToolStripMenu = new ToolStripMenuItem();
            PrintV_toolStripMenu = new ToolStripMenuItem();
            toolStripSeparator13 = new ToolStripSeparator();
            PrintD_toolStripMenu = new ToolStripMenuItem();
            PrintC_toolStripMenu = new ToolStripMenuItem();
            toolStripSeparator10 = new ToolStripSeparator();
            PrintE_toolStripMenu = new ToolStripMenuItem();
            PrintF_toolStripMenu = new ToolStripMenuItem();
            PrintG_toolStripMenu = new ToolStripMenuItem();
            PrintEnum_MenuItem = new ToolStripMenuItem();
            toolStripSeparator12 = new ToolStripSeparator();
            mergeToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparatorMerge = new ToolStripSeparator();
            ImportToolStripMenuItem = new ToolStripMenuItem();
            mergeXLStoolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparatorXLS = new ToolStripSeparator();
            exitToolStripMenuItem = new ToolStripMenuItem();
            mnuView = new ToolStripMenuItem();
            mnuShowHideColumn = new ToolStripMenuItem();
            mnuShowMLColumns = new ToolStripMenuItem();
            mnuShowUnusedParamsGrayed = new ToolStripMenuItem();
            mnuHideUnusedParams = new ToolStripMenuItem();
            toolsToolStripMenuItem = new ToolStripMenuItem();
            MyKManagerToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator6 = new ToolStripSeparator();
            mnuEditLanguages = new ToolStripMenuItem();
            ImportFiletoolStripMenuItem = new ToolStripMenuItem();
            ExportFiletoolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator8 = new ToolStripSeparator();
            ExportMenutoolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator11 = new ToolStripSeparator();
            optionsToolStripMenuItem = new ToolStripMenuItem();
            ProjectOptionsToolStripMenuItem = new ToolStripMenuItem();
            GatewayConfigtoolStripMenuItem = new ToolStripMenuItem();
            mnuEditEDFSettings = new ToolStripMenuItem();
            toolStripSeparator7 = new ToolStripSeparator();
            mnuEditMUnit = new ToolStripMenuItem();
            MenuInfo = new ToolStripMenuItem();
            MenuItemVersionHistory = new ToolStripMenuItem();
            MenuItemInformation = new ToolStripMenuItem();
            toolStripMainMenu = new ToolStrip();
            toolStripButtonOpen = new ToolStripButton();
            toolStripButtonSave = new ToolStripButton();
            toolStripButtonPrint = new ToolStripButton();
            toolStripSeparator15 = new ToolStripSeparator();
            toolStripButtonCompile = new ToolStripButton();
            toolStripSeparator16 = new ToolStripSeparator();
            toolStripButtonMyKManager = new ToolStripButton();
            toolStripSeparator17 = new ToolStripSeparator();
            toolStripButtonAbout = new ToolStripButton();
            toolStripButtonHelp = new ToolStripButton();
            statusStripOne = new StatusStrip();
            toolStripStatusLabelImport = new ToolStripStatusLabel();
            toolStripProgressBarImport = new ToolStripProgressBar();
            tabPageDO = new TabPage();
            splitContainer3 = new SplitContainer();
            dataGridViewDOFunctions = new DataGridView();
            DOGridLabelColumn = new DataGridViewTextBoxColumn();
            DOGridDescriptionColumn = new DataGridViewTextBoxColumn();
            DOGridVariableNameColumn = new DataGridViewTextBoxColumn();
            DOGridFunctionalityColumn = new DataGridViewTextBoxColumn();
            DOGridVisibilityColumn = new DataGridViewTextBoxColumn();
            DOGridIOTypeColumn = new DataGridViewTextBoxColumn();
            DOGridDefaultPolarityColumn = new DataGridViewComboBoxColumn();
            DOGridConfigPin = new DataGridViewTextBoxColumn();
            DOGridConfigPriority = new DataGridViewTextBoxColumn();
            DOGridConfigPreferredPin = new DataGridViewTextBoxColumn();
            DOGridModbus = new DataGridViewTextBoxColumn();
            contextMenuIOFunctions = new ContextMenuStrip(components);
            toolStripMenuFindIOFn = new ToolStripMenuItem();
            toolStripMenuItemAdd = new ToolStripMenuItem();
            toolStripMenuItemInsert = new ToolStripMenuItem();
            toolStripMenuItemCopy = new ToolStripMenuItem();
            toolStripMenuItemPaste = new ToolStripMenuItem();
            toolStripMenuItemRem = new ToolStripMenuItem();
            toolStripMenuItemUpdate = new ToolStripMenuItem();
            dataGridViewDOConfig = new DataGridView();
            dataGridViewTextBoxColumn22 = new DataGridViewTextBoxColumn();
            DOPolarityColumn = new DataGridViewComboBoxColumn();
            DOConfigFunction = new DataGridViewComboBoxColumn();
            DOOverrideColumn = new DataGridViewComboBoxColumn();
            DOValueColumn = new DataGridViewComboBoxColumn();
            tabPageAI = new TabPage();
            splitContainer1 = new SplitContainer();
            dataGridViewAIFunctions = new DataGridView();
            AIGridLabelColumn = new DataGridViewTextBoxColumn();
            AIGridDescriptionColumn = new DataGridViewTextBoxColumn();
            AIGridVariableNameColumn = new DataGridViewTextBoxColumn();
            AIGridFunctionalityColumn = new DataGridViewTextBoxColumn();
            AIGridVisibilityColumn = new DataGridViewTextBoxColumn();
            AIGridDecimalsColumn = new DataGridViewComboBoxColumn();
            AIGridUnitColumn = new DataGridViewTextBoxColumn();
            AIGridIOTypeColumn = new DataGridViewTextBoxColumn();
            AIGridDefaultTypeColumn = new DataGridViewComboBoxColumn();
            AIGridDefaultMinColumn = new DataGridViewTextBoxColumn();
            AIGridDefaultMaxColumn = new DataGridViewTextBoxColumn();
            AIGridConfigPin = new DataGridViewTextBoxColumn();
            AIGridConfigPriority = new DataGridViewTextBoxColumn();
            AIGridConfigPreferredPin = new DataGridViewTextBoxColumn();
            AIGridModbus = new DataGridViewTextBoxColumn();
            dataGridViewAIConfig = new DataGridView();
            dataGridViewTextBoxColumn5 = new DataGridViewTextBoxColumn();
            ColumnAIType = new DataGridViewTextBoxColumn();
            AIConfigFunction = new DataGridViewComboBoxColumn();
            ColumnOTAIMin = new DataGridViewTextBoxColumn();
            ColumnOTAIMax = new DataGridViewTextBoxColumn();
            ColumnDec = new DataGridViewComboBoxColumn();
            AIColumnRangeMin = new DataGridViewTextBoxColumn();
            AIColumnRangeMax = new DataGridViewTextBoxColumn();
            AIColumnOverRange = new DataGridViewCheckBoxColumn();
            ColumnFilter = new DataGridViewTextBoxColumn();
            AICalibrationColumn = new DataGridViewTextBoxColumn();
            AIValueColumn = new DataGridViewTextBoxColumn();
            ColumnOTAIType = new DataGridViewComboBoxColumn();
            tabPageDI = new TabPage();
            splitContainer2 = new SplitContainer();
            dataGridViewDIFunctions = new DataGridView();
            DIGridLabelColumn = new DataGridViewTextBoxColumn();
            DIGridDescriptionColumn = new DataGridViewTextBoxColumn();
            DIGridVariableNameColumn = new DataGridViewTextBoxColumn();
            DIGridFunctionalityColumn = new DataGridViewTextBoxColumn();
            DIGridVisibilityColumn = new DataGridViewTextBoxColumn();
            DIGridDefaultPolarityColumn = new DataGridViewComboBoxColumn();
            DIGridConfigPin = new DataGridViewTextBoxColumn();
            DIGridConfigPriority = new DataGridViewTextBoxColumn();
            DIGridConfigPreferredPin = new DataGridViewTextBoxColumn();
            DIGridModbus = new DataGridViewTextBoxColumn();
            dataGridViewDIConfig = new DataGridView();
            DINumberColumn = new DataGridViewTextBoxColumn();
            DIPolarityColumn = new DataGridViewComboBoxColumn();
            DIConfigFunctionColumn = new DataGridViewComboBoxColumn();
            DIValueColumn = new DataGridViewComboBoxColumn();
            btnSaveToC = new Button();
            tabControlMcx = new TabControl();
            tabPageCompile = new TabPage();
            groupBox1 = new GroupBox();
            checkBoxMultiLang = new CheckBox();
            label9 = new Label();
            panelLanguageList = new Panel();
            listViewLanguages = new ListView();
            columnHeader1 = new ColumnHeader();
            btn_Myk = new Button();
            labelLanguageList = new Label();
            btn_Upload = new Button();
            btn_Simulator = new Button();
            comboBoxLanguages = new ComboBox();
            labelMCX = new Label();
            pictureBoxMCX = new PictureBox();
            pictureBox2 = new PictureBox();
            tabPageMenu = new TabPage();
            splitContainerMenu = new SplitContainer();
            treeViewMenu = new TreeView();
            contextMenuStripTree = new ContextMenuStrip(components);
            toolStripMenuItemAddMenu = new ToolStripMenuItem();
            toolStripMenuItemAddSubMenu = new ToolStripMenuItem();
            toolStripMenuItemEditMenu = new ToolStripMenuItem();
            toolStripSeparator4 = new ToolStripSeparator();
            toolStripMenuItemAddParam = new ToolStripMenuItem();
            toolStripMenuItemAddParamLink = new ToolStripMenuItem();
            toolStripMenuItemRemove = new ToolStripMenuItem();
            toolStripSeparator3 = new ToolStripSeparator();
            toolStripMenuItemExpandNode = new ToolStripMenuItem();
            toolStripMenuItemCollapseNode = new ToolStripMenuItem();
            toolStripMenuItemEspandi = new ToolStripMenuItem();
            toolStripMenuItemComprimi = new ToolStripMenuItem();
            toolStripSeparator9 = new ToolStripSeparator();
            toolStripMenuItemSortParam = new ToolStripMenuItem();
            toolStripMenuItemInitMenuVar = new ToolStripMenuItem();
            tabControlParamVar = new TabControl();
            tabPageParam = new TabPage();
            comboBoxParam = new ComboBox();
            dataGridViewParam = new DataGridView();
            ColumnLabel = new DataGridViewTextBoxColumn();
            ColumnDescr = new DataGridViewTextBoxColumn();
            ColumnParMin = new DataGridViewTextBoxColumn();
            ColumnParMax = new DataGridViewTextBoxColumn();
            ColumnValue = new DataGridViewTextBoxColumn();
            ColumnUnit = new DataGridViewTextBoxColumn();
            ColumnParDecimals = new DataGridViewComboBoxColumn();
            ColumnLevel = new DataGridViewComboBoxColumn();
            ColumnEnabled = new DataGridViewCheckBoxColumn();
            WritebleInON = new DataGridViewCheckBoxColumn();
            ColumnVisibility = new DataGridViewTextBoxColumn();
            ColumnEnumList = new DataGridViewTextBoxColumn();
            ColumnBroadcast = new DataGridViewComboBoxColumn();
            ColumnNotes = new DataGridViewTextBoxColumn();
            ColumnModbusAddr = new DataGridViewTextBoxColumn();
            ColumnStatusVar = new DataGridViewCheckBoxColumn();
            ColumnDataType = new DataGridViewComboBoxColumn();
            ColumnGateway = new DataGridViewCheckBoxColumn();
            ColumnFunctionality = new DataGridViewTextBoxColumn();
            ColumnVarName = new DataGridViewTextBoxColumn();
            ColumnHistory = new DataGridViewCheckBoxColumn();
            ColumnEDFGroup = new DataGridViewComboBoxColumn();
            ColumnEDFRO = new DataGridViewCheckBoxColumn();
            ColumnEDFXmlTag = new DataGridViewTextBoxColumn();
            ColumnEDFAppMode = new DataGridViewTextBoxColumn();
            ColumnEDFDescr = new DataGridViewTextBoxColumn();
            OEMToolDefaultValueColumn = new DataGridViewTextBoxColumn();
            AvoidBackupColumn = new DataGridViewCheckBoxColumn();
            contextMenuParameters = new ContextMenuStrip(components);
            toolStripMenuItemSearchParam = new ToolStripMenuItem();
            toolStripSeparator20 = new ToolStripSeparator();
            toolStripMenuItemSelectAllParam = new ToolStripMenuItem();
            toolStripMenuItemUnselectAllParam = new ToolStripMenuItem();
            toolStripSeparator21 = new ToolStripSeparator();
            toolStripMenuItemResetModbusAddressForParameters = new ToolStripMenuItem();
            mnuParamsHelp = new ToolStripMenuItem();
            tabPageAlm = new TabPage();
            dataGridViewAlarms = new DataGridView();
            AlarmGridColumn1 = new DataGridViewTextBoxColumn();
            AlarmGridColumn2 = new DataGridViewTextBoxColumn();
            AlarmGridColumn3 = new DataGridViewTextBoxColumn();
            AlarmGridColumn4 = new DataGridViewTextBoxColumn();
            AlarmGridColumn5 = new DataGridViewTextBoxColumn();
            AlarmGridColumn6 = new DataGridViewTextBoxColumn();
            AlarmGridColumn7 = new DataGridViewTextBoxColumn();
            AlarmGridColumn8 = new DataGridViewCheckBoxColumn();
            AlarmGridColumn9 = new DataGridViewCheckBoxColumn();
            AlarmGridColumn10 = new DataGridViewCheckBoxColumn();
            AlarmGridColumn11 = new DataGridViewCheckBoxColumn();
            AlarmGridColumn19 = new DataGridViewTextBoxColumn();
            AlarmGridColumn18 = new DataGridViewTextBoxColumn();
            AlarmGridColumn12 = new DataGridViewTextBoxColumn();
            AlarmGridColumn13 = new DataGridViewComboBoxColumn();
            AlarmGridColumn14 = new DataGridViewComboBoxColumn();
            AlarmGridColumn15 = new DataGridViewComboBoxColumn();
            AlarmGridColumn16 = new DataGridViewComboBoxColumn();
            AlarmGridColumn17 = new DataGridViewComboBoxColumn();
            AlarmLiveStatus = new DataGridViewTextBoxColumn();
            contextMenuStripAlarms = new ContextMenuStrip(components);
            toolStripMenuFindAlarm = new ToolStripMenuItem();
            toolStripMenuAlarmsAdd = new ToolStripMenuItem();
            toolStripMenuAlarmsInsert = new ToolStripMenuItem();
            toolStripMenuAlarmsCopy = new ToolStripMenuItem();
            toolStripMenuAlarmsPaste = new ToolStripMenuItem();
            toolStripMenuAlarmsRemove = new ToolStripMenuItem();
            toolStripMenuAlarmsCopyDesc = new ToolStripMenuItem();
            toolStripSeparator22 = new ToolStripSeparator();
            toolStripMenuItemResetModbusAddressForAlarms = new ToolStripMenuItem();
            tabPageAO = new TabPage();
            splitContainer4 = new SplitContainer();
            dataGridViewAOFunctions = new DataGridView();
            AOGridLabelColumn = new DataGridViewTextBoxColumn();
            AOGridDescriptionColumn = new DataGridViewTextBoxColumn();
            AOGridVariableNameColumn = new DataGridViewTextBoxColumn();
            AOGridFunctionalityColumn = new DataGridViewTextBoxColumn();
            AOGridVisibilityColumn = new DataGridViewTextBoxColumn();
            AOGridDecimalsColumn = new DataGridViewComboBoxColumn();
            AOGridUnitColumn = new DataGridViewTextBoxColumn();
            AOGridIOTypeColumn = new DataGridViewTextBoxColumn();
            AOGridDefaultTypeColumn = new DataGridViewComboBoxColumn();
            AOGridConfigPin = new DataGridViewTextBoxColumn();
            AOGridConfigPriority = new DataGridViewTextBoxColumn();
            AOGridConfigPreferredPin = new DataGridViewTextBoxColumn();
            AOGridModbus = new DataGridViewTextBoxColumn();
            dataGridViewAOConfig = new DataGridView();
            dataGridViewTextBoxColumn10 = new DataGridViewTextBoxColumn();
            ColumnAOType = new DataGridViewTextBoxColumn();
            AOConfigFunction = new DataGridViewComboBoxColumn();
            AOOverrideColumn = new DataGridViewComboBoxColumn();
            AOOverrideValueColumn = new DataGridViewTextBoxColumn();
            AOValueColumn = new DataGridViewTextBoxColumn();
            ColumnOTAOType = new DataGridViewComboBoxColumn();
            tabPageAppStrings = new TabPage();
            dataGridViewAppStrings = new DataGridView();
            ColumnCode = new DataGridViewTextBoxColumn();
            ColumnName = new DataGridViewTextBoxColumn();
            ColumnAppStringVarName = new DataGridViewTextBoxColumn();
            contextMenuStripStrings = new ContextMenuStrip(components);
            toolStripMenuFindString = new ToolStripMenuItem();
            toolStripMenuStringsAdd = new ToolStripMenuItem();
            toolStripMenuStringsCopy = new ToolStripMenuItem();
            toolStripMenuStringsPaste = new ToolStripMenuItem();
            toolStripMenuStringsRemove = new ToolStripMenuItem();
            toolStripMenuCopyFirstElement = new ToolStripMenuItem();
            tabPageFunc = new TabPage();
            dataGridViewFunctionalities = new DataGridView();
            dataGridViewTextBoxDescription = new DataGridViewTextBoxColumn();
            dataGridViewCheckBoxEnabled = new DataGridViewCheckBoxColumn();
            dataGridViewTextBoxValue = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxName = new DataGridViewTextBoxColumn();
            DefineListDepends = new DataGridViewTextBoxColumn();
            contextMenuStripFunctionalities = new ContextMenuStrip(components);
            toolStripMenuFindFunct = new ToolStripMenuItem();
            contextMenuStripStatusVar = new ContextMenuStrip(components);
            toolStripMenuItemStatusVarAdd = new ToolStripMenuItem();
            toolStripMenuItemStatusVarAddToNewGroup = new ToolStripMenuItem();
            toolStripMenuItemStatusVarInsert = new ToolStripMenuItem();
            toolStripMenuItemStatusVarRemove = new ToolStripMenuItem();
            toolStripSeparator19 = new ToolStripSeparator();
            toolStripMenuItemSelectAllVar = new ToolStripMenuItem();
            toolStripMenuItemUnselectAllVar = new ToolStripMenuItem();
            pictureBoxLogo = new PictureBox();
            groupBoxApp = new GroupBox();
            label5 = new Label();
            comboBoxMcxExpansion = new ComboBox();
            textBoxAppDescription = new TextBox();
            textBoxAppVersion = new TextBox();
            textBoxAppName = new TextBox();
            label8 = new Label();
            label7 = new Label();
            label4 = new Label();
            label3 = new Label();
            comboBoxMcxModel = new ComboBox();
            timerMCX = new System.Windows.Forms.Timer(components);
            menuStripMain.SuspendLayout();
            toolStripMainMenu.SuspendLayout();
            statusStripOne.SuspendLayout();
            tabPageDO.SuspendLayout();
            ((ISupportInitialize)splitContainer3).BeginInit();
            splitContainer3.Panel1.SuspendLayout();
            splitContainer3.Panel2.SuspendLayout();
            splitContainer3.SuspendLayout();
            ((ISupportInitialize)dataGridViewDOFunctions).BeginInit();
            contextMenuIOFunctions.SuspendLayout();
            ((ISupportInitialize)dataGridViewDOConfig).BeginInit();
            tabPageAI.SuspendLayout();
            ((ISupportInitialize)splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            ((ISupportInitialize)dataGridViewAIFunctions).BeginInit();
            ((ISupportInitialize)dataGridViewAIConfig).BeginInit();
            tabPageDI.SuspendLayout();
            ((ISupportInitialize)splitContainer2).BeginInit();
            splitContainer2.Panel1.SuspendLayout();
            splitContainer2.Panel2.SuspendLayout();
            splitContainer2.SuspendLayout();
            ((ISupportInitialize)dataGridViewDIFunctions).BeginInit();
            ((ISupportInitialize)dataGridViewDIConfig).BeginInit();
            tabControlMcx.SuspendLayout();
            tabPageCompile.SuspendLayout();
            groupBox1.SuspendLayout();
            panelLanguageList.SuspendLayout();
            ((ISupportInitialize)pictureBoxMCX).BeginInit();
            ((ISupportInitialize)pictureBox2).BeginInit();
            tabPageMenu.SuspendLayout();
            ((ISupportInitialize)splitContainerMenu).BeginInit();
            splitContainerMenu.Panel1.SuspendLayout();
            splitContainerMenu.Panel2.SuspendLayout();
            splitContainerMenu.SuspendLayout();
            contextMenuStripTree.SuspendLayout();
            tabControlParamVar.SuspendLayout();
            tabPageParam.SuspendLayout();
            ((ISupportInitialize)dataGridViewParam).BeginInit();
            contextMenuParameters.SuspendLayout();
            tabPageAlm.SuspendLayout();
            ((ISupportInitialize)dataGridViewAlarms).BeginInit();
            contextMenuStripAlarms.SuspendLayout();
            tabPageAO.SuspendLayout();
            ((ISupportInitialize)splitContainer4).BeginInit();
            splitContainer4.Panel1.SuspendLayout();
            splitContainer4.Panel2.SuspendLayout();
            splitContainer4.SuspendLayout();
            ((ISupportInitialize)dataGridViewAOFunctions).BeginInit();
            ((ISupportInitialize)dataGridViewAOConfig).BeginInit();
            tabPageAppStrings.SuspendLayout();
            ((ISupportInitialize)dataGridViewAppStrings).BeginInit();
            contextMenuStripStrings.SuspendLayout();
            tabPageFunc.SuspendLayout();
            ((ISupportInitialize)dataGridViewFunctionalities).BeginInit();
            contextMenuStripFunctionalities.SuspendLayout();
            contextMenuStripStatusVar.SuspendLayout();
            ((ISupportInitialize)pictureBoxLogo).BeginInit();
            groupBoxApp.SuspendLayout();
            this.SuspendLayout();
            // 
            // imgLstAlbero
            // 
            imgLstAlbero.ImageStream = (ImageListStreamer)resources.GetObject("imgLstAlbero.ImageStream");
            imgLstAlbero.TransparentColor = Color.Transparent;
            imgLstAlbero.Images.SetKeyName(0, "Mondo.ico");
            imgLstAlbero.Images.SetKeyName(1, "Casa.ico");
            imgLstAlbero.Images.SetKeyName(2, "Strada.ICO");
            imgLstAlbero.Images.SetKeyName(3, "Archivio.ICO");
            imgLstAlbero.Images.SetKeyName(4, "UtilityText.ico");
            imgLstAlbero.Images.SetKeyName(5, "repair.ico");
            imgLstAlbero.Images.SetKeyName(6, "otheroptions.ico");
            imgLstAlbero.Images.SetKeyName(7, "ITDE - GD - Icona EldaNix 16x16.ico");
            imgLstAlbero.Images.SetKeyName(8, "ITDE - GD - Icona menu 16x16..ico");
            imgLstAlbero.Images.SetKeyName(9, "ITDE - GD - Icona parametro 16x16.ico");
            imgLstAlbero.Images.SetKeyName(10, "MainMenuSphere.ico");
            imgLstAlbero.Images.SetKeyName(11, "MenuBlue.ico");
            imgLstAlbero.Images.SetKeyName(12, "ParamViolet.ico");
            imgLstAlbero.Images.SetKeyName(13, "ParamLink.ico");
            // 
            // menuStripMain
            // 
            menuStripMain.Items.AddRange(new ToolStripItem[] { MenuFile, mnuView, toolsToolStripMenuItem, MenuInfo });
            menuStripMain.Location = new Point(0, 0);
            menuStripMain.Name = "menuStripMain";
            menuStripMain.Size = new Size(1004, 24);
            menuStripMain.TabIndex = 1;
            menuStripMain.Text = "menuStrip1";
            // 
            // MenuFile
            // 
            MenuFile.DropDownItems.AddRange(new ToolStripItem[] { newProjectToolStripMenuItem, openToolStripMenuItem, saveToolStripMenuItem, saveAsToolStripMenuItem, mnuRecentFiles, toolStripSeparator1, printToolStripMenu, toolStripSeparator12, mergeToolStripMenuItem, toolStripSeparatorMerge, ImportToolStripMenuItem, mergeXLStoolStripMenuItem, toolStripSeparatorXLS, exitToolStripMenuItem });
            MenuFile.Name = "MenuFile";
            MenuFile.Size = new Size(37, 20);
            MenuFile.Text = "File";
            // 
            // newProjectToolStripMenuItem
            // 
            newProjectToolStripMenuItem.Image = (Image)resources.GetObject("newProjectToolStripMenuItem.Image");
            newProjectToolStripMenuItem.Name = "newProjectToolStripMenuItem";
            newProjectToolStripMenuItem.Size = new Size(186, 22);
            newProjectToolStripMenuItem.Text = "New Project";
            newProjectToolStripMenuItem.Click += new EventHandler(newProjectToolStripMenuItem_Click);
            // 
            // openToolStripMenuItem
            // 
            openToolStripMenuItem.Image = (Image)resources.GetObject("openToolStripMenuItem.Image");
            openToolStripMenuItem.Name = "openToolStripMenuItem";
            openToolStripMenuItem.Size = new Size(186, 22);
            openToolStripMenuItem.Text = "Open...";
            openToolStripMenuItem.Click += new EventHandler(openToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem
            // 
            saveToolStripMenuItem.Image = (Image)resources.GetObject("saveToolStripMenuItem.Image");
            saveToolStripMenuItem.ImageTransparentColor = Color.Magenta;
            saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            saveToolStripMenuItem.Size = new Size(186, 22);
            saveToolStripMenuItem.Text = "Save";
            saveToolStripMenuItem.Click += new EventHandler(saveToolStripMenuItem_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            saveAsToolStripMenuItem.Size = new Size(186, 22);
            saveAsToolStripMenuItem.Text = "Save as...";
            saveAsToolStripMenuItem.Click += new EventHandler(saveAsToolStripMenuItem_Click);
            // 
            // mnuRecentFiles
            // 
            mnuRecentFiles.Name = "mnuRecentFiles";
            mnuRecentFiles.Size = new Size(186, 22);
            mnuRecentFiles.Text = "Recent projects";
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(183, 6);
            // 
            // printToolStripMenu
            // 
            printToolStripMenu.DropDownItems.AddRange(new ToolStripItem[] { PrintV_toolStripMenu, toolStripSeparator13, PrintD_toolStripMenu, PrintC_toolStripMenu, toolStripSeparator10, PrintE_toolStripMenu, PrintF_toolStripMenu, PrintG_toolStripMenu, PrintEnum_MenuItem });
            printToolStripMenu.Image = (Image)resources.GetObject("printToolStripMenu.Image");
            printToolStripMenu.Name = "printToolStripMenu";
            printToolStripMenu.Size = new Size(186, 22);
            printToolStripMenu.Text = "Print";
            // 
            // PrintV_toolStripMenu
            // 
            PrintV_toolStripMenu.Name = "PrintV_toolStripMenu";
            PrintV_toolStripMenu.Size = new Size(361, 22);
            PrintV_toolStripMenu.Text = "Print Variable List";
            PrintV_toolStripMenu.Click += new EventHandler(PrintV_toolStripMenu_Click);
            // 
            // toolStripSeparator13
            // 
            toolStripSeparator13.Name = "toolStripSeparator13";
            toolStripSeparator13.Size = new Size(358, 6);
            // 
            // PrintD_toolStripMenu
            // 
            PrintD_toolStripMenu.Name = "PrintD_toolStripMenu";
            PrintD_toolStripMenu.Size = new Size(361, 22);
            PrintD_toolStripMenu.Text = "Print Parameter List";
            PrintD_toolStripMenu.Click += new EventHandler(PrintD_toolStripMenu_Click);
            // 
            // PrintC_toolStripMenu
            // 
            PrintC_toolStripMenu.Name = "PrintC_toolStripMenu";
            PrintC_toolStripMenu.Size = new Size(361, 22);
            PrintC_toolStripMenu.Text = "Print Parameter List Without Modbus Address Column";
            PrintC_toolStripMenu.Click += new EventHandler(PrintC_toolStripMenu_Click);
            // 
            // toolStripSeparator10
            // 
            toolStripSeparator10.Name = "toolStripSeparator10";
            toolStripSeparator10.Size = new Size(358, 6);
            // 
            // PrintE_toolStripMenu
            // 
            PrintE_toolStripMenu.Name = "PrintE_toolStripMenu";
            PrintE_toolStripMenu.Size = new Size(361, 22);
            PrintE_toolStripMenu.Text = "Print Input/Output Configuration";
            PrintE_toolStripMenu.Click += new EventHandler(PrintE_toolStripMenu_Click);
            // 
            // PrintF_toolStripMenu
            // 
            PrintF_toolStripMenu.Name = "PrintF_toolStripMenu";
            PrintF_toolStripMenu.Size = new Size(361, 22);
            PrintF_toolStripMenu.Text = "Print Alarm List";
            PrintF_toolStripMenu.Click += new EventHandler(PrintF_toolStripMenu_Click);
            // 
            // PrintG_toolStripMenu
            // 
            PrintG_toolStripMenu.Name = "PrintG_toolStripMenu";
            PrintG_toolStripMenu.Size = new Size(361, 22);
            PrintG_toolStripMenu.Text = "Print Status Variable List";
            PrintG_toolStripMenu.Click += new EventHandler(PrintG_toolStripMenu_Click);
            // 
            // PrintEnum_MenuItem
            // 
            PrintEnum_MenuItem.Name = "PrintEnum_MenuItem";
            PrintEnum_MenuItem.Size = new Size(361, 22);
            PrintEnum_MenuItem.Text = "Print Enum List";
            PrintEnum_MenuItem.Click += new EventHandler(PrintEnum_MenuItem_Click);
            // 
            // toolStripSeparator12
            // 
            toolStripSeparator12.Name = "toolStripSeparator12";
            toolStripSeparator12.Size = new Size(183, 6);
            // 
            // mergeToolStripMenuItem
            // 
            mergeToolStripMenuItem.Name = "mergeToolStripMenuItem";
            mergeToolStripMenuItem.Size = new Size(186, 22);
            mergeToolStripMenuItem.Text = "Merge...";
            mergeToolStripMenuItem.Click += new EventHandler(mergeToolStripMenuItem_Click);
            // 
            // toolStripSeparatorMerge
            // 
            toolStripSeparatorMerge.Name = "toolStripSeparatorMerge";
            toolStripSeparatorMerge.Size = new Size(183, 6);
            // 
            // ImportToolStripMenuItem
            // 
            ImportToolStripMenuItem.Name = "ImportToolStripMenuItem";
            ImportToolStripMenuItem.Size = new Size(186, 22);
            ImportToolStripMenuItem.Text = "Import XLS File...";
            ImportToolStripMenuItem.Click += new EventHandler(ImportToolStripMenuItem_Click);
            // 
            // mergeXLStoolStripMenuItem
            // 
            mergeXLStoolStripMenuItem.Name = "mergeXLStoolStripMenuItem";
            mergeXLStoolStripMenuItem.Size = new Size(186, 22);
            mergeXLStoolStripMenuItem.Text = "Merge with XLS File...";
            mergeXLStoolStripMenuItem.Click += new EventHandler(mergeXLStoolStripMenuItem_Click);
            // 
            // toolStripSeparatorXLS
            // 
            toolStripSeparatorXLS.Name = "toolStripSeparatorXLS";
            toolStripSeparatorXLS.Size = new Size(183, 6);
            // 
            // exitToolStripMenuItem
            // 
            exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            exitToolStripMenuItem.Size = new Size(186, 22);
            exitToolStripMenuItem.Text = "Exit";
            exitToolStripMenuItem.Click += new EventHandler(exitToolStripMenuItem_Click);
            // 
            // mnuView
            // 
            mnuView.DropDownItems.AddRange(new ToolStripItem[] { mnuShowHideColumn, mnuShowMLColumns, mnuShowUnusedParamsGrayed, mnuHideUnusedParams });
            mnuView.Name = "mnuView";
            mnuView.Size = new Size(44, 20);
            mnuView.Text = "View";
            mnuView.DropDownOpening += new EventHandler(mnuView_DropDownOpening);
            // 
            // mnuShowHideColumn
            // 
            mnuShowHideColumn.Name = "mnuShowHideColumn";
            mnuShowHideColumn.Size = new Size(247, 22);
            mnuShowHideColumn.Text = "Show/Hide column..";
            mnuShowHideColumn.Click += new EventHandler(mnuShowHideColumn_Click);
            // 
            // mnuShowMLColumns
            // 
            mnuShowMLColumns.Checked = true;
            mnuShowMLColumns.CheckOnClick = true;
            mnuShowMLColumns.CheckState = CheckState.Checked;
            mnuShowMLColumns.Name = "mnuShowMLColumns";
            mnuShowMLColumns.Size = new Size(247, 22);
            mnuShowMLColumns.Text = "Show multilanguage columns";
            mnuShowMLColumns.Click += new EventHandler(mnuShowUnusedParamsGrayed_Click);
            // 
            // mnuShowUnusedParamsGrayed
            // 
            mnuShowUnusedParamsGrayed.CheckOnClick = true;
            mnuShowUnusedParamsGrayed.Name = "mnuShowUnusedParamsGrayed";
            mnuShowUnusedParamsGrayed.Size = new Size(247, 22);
            mnuShowUnusedParamsGrayed.Text = "Show unused params grayed out";
            mnuShowUnusedParamsGrayed.Click += new EventHandler(mnuShowUnusedParamsGrayed_Click);
            // 
            // mnuHideUnusedParams
            // 
            mnuHideUnusedParams.CheckOnClick = true;
            mnuHideUnusedParams.Name = "mnuHideUnusedParams";
            mnuHideUnusedParams.Size = new Size(247, 22);
            mnuHideUnusedParams.Text = "Hide unused params";
            mnuHideUnusedParams.Click += new EventHandler(mnuShowUnusedParamsGrayed_Click);
            // 
            // toolsToolStripMenuItem
            // 
            toolsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { MyKManagerToolStripMenuItem, toolStripSeparator6, mnuEditLanguages, ImportFiletoolStripMenuItem, ExportFiletoolStripMenuItem, toolStripSeparator8, ExportMenutoolStripMenuItem, toolStripSeparator11, optionsToolStripMenuItem, ProjectOptionsToolStripMenuItem, GatewayConfigtoolStripMenuItem, mnuEditEDFSettings, toolStripSeparator7, mnuEditMUnit });
            toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            toolsToolStripMenuItem.Size = new Size(46, 20);
            toolsToolStripMenuItem.Text = "Tools";
            // 
            // MyKManagerToolStripMenuItem
            // 
            MyKManagerToolStripMenuItem.Image = (Image)resources.GetObject("MyKManagerToolStripMenuItem.Image");
            MyKManagerToolStripMenuItem.Name = "MyKManagerToolStripMenuItem";
            MyKManagerToolStripMenuItem.Size = new Size(208, 22);
            MyKManagerToolStripMenuItem.Text = "Launch MyK Manager";
            MyKManagerToolStripMenuItem.Click += new EventHandler(MyKManagerToolStripMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            toolStripSeparator6.Name = "toolStripSeparator6";
            toolStripSeparator6.Size = new Size(205, 6);
            // 
            // mnuEditLanguages
            // 
            mnuEditLanguages.Name = "mnuEditLanguages";
            mnuEditLanguages.Size = new Size(208, 22);
            mnuEditLanguages.Text = "Edit languages...";
            mnuEditLanguages.Click += new EventHandler(mnuEditLanguages_Click);
            // 
            // ImportFiletoolStripMenuItem
            // 
            ImportFiletoolStripMenuItem.Name = "ImportFiletoolStripMenuItem";
            ImportFiletoolStripMenuItem.Size = new Size(208, 22);
            ImportFiletoolStripMenuItem.Text = "Import Language File ...";
            ImportFiletoolStripMenuItem.Click += new EventHandler(ImportFiletoolStripMenuItem_Click);
            // 
            // ExportFiletoolStripMenuItem
            // 
            ExportFiletoolStripMenuItem.Name = "ExportFiletoolStripMenuItem";
            ExportFiletoolStripMenuItem.Size = new Size(208, 22);
            ExportFiletoolStripMenuItem.Text = "Export Language File...";
            ExportFiletoolStripMenuItem.Click += new EventHandler(ExportFiletoolStripMenuItem_Click);
            // 
            // toolStripSeparator8
            // 
            toolStripSeparator8.Name = "toolStripSeparator8";
            toolStripSeparator8.Size = new Size(205, 6);
            // 
            // ExportMenutoolStripMenuItem
            // 
            ExportMenutoolStripMenuItem.Name = "ExportMenutoolStripMenuItem";
            ExportMenutoolStripMenuItem.Size = new Size(208, 22);
            ExportMenutoolStripMenuItem.Text = "Export menu structure...";
            ExportMenutoolStripMenuItem.Click += new EventHandler(ExportMenutoolStripMenuItem_Click);
            // 
            // toolStripSeparator11
            // 
            toolStripSeparator11.Name = "toolStripSeparator11";
            toolStripSeparator11.Size = new Size(205, 6);
            // 
            // optionsToolStripMenuItem
            // 
            optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            optionsToolStripMenuItem.Size = new Size(208, 22);
            optionsToolStripMenuItem.Text = "Options";
            optionsToolStripMenuItem.Click += new EventHandler(optionsToolStripMenuItem_Click);
            // 
            // ProjectOptionsToolStripMenuItem
            // 
            ProjectOptionsToolStripMenuItem.Name = "ProjectOptionsToolStripMenuItem";
            ProjectOptionsToolStripMenuItem.Size = new Size(208, 22);
            ProjectOptionsToolStripMenuItem.Text = "Project Options";
            ProjectOptionsToolStripMenuItem.Click += new EventHandler(ProjectOptionsToolStripMenuItem_Click);
            // 
            // GatewayConfigtoolStripMenuItem
            // 
            GatewayConfigtoolStripMenuItem.Name = "GatewayConfigtoolStripMenuItem";
            GatewayConfigtoolStripMenuItem.Size = new Size(208, 22);
            GatewayConfigtoolStripMenuItem.Text = "Gateway Configuration";
            GatewayConfigtoolStripMenuItem.Click += new EventHandler(GatewayConfigtoolStripMenuItem_Click);
            // 
            // mnuEditEDFSettings
            // 
            mnuEditEDFSettings.Enabled = false;
            mnuEditEDFSettings.Name = "mnuEditEDFSettings";
            mnuEditEDFSettings.Size = new Size(208, 22);
            mnuEditEDFSettings.Text = "Edit EDF settings...";
            mnuEditEDFSettings.Visible = false;
            mnuEditEDFSettings.Click += new EventHandler(mnuEditEDFSettings_Click);
            // 
            // toolStripSeparator7
            // 
            toolStripSeparator7.Name = "toolStripSeparator7";
            toolStripSeparator7.Size = new Size(205, 6);
            // 
            // mnuEditMUnit
            // 
            mnuEditMUnit.Name = "mnuEditMUnit";
            mnuEditMUnit.Size = new Size(208, 22);
            mnuEditMUnit.Text = "Edit measurement units...";
            mnuEditMUnit.Click += new EventHandler(mnuEditMUnit_Click);
            // 
            // MenuInfo
            // 
            MenuInfo.DropDownItems.AddRange(new ToolStripItem[] { MenuItemVersionHistory, MenuItemInformation });
            MenuInfo.Name = "MenuInfo";
            MenuInfo.Size = new Size(24, 20);
            MenuInfo.Text = "?";
            // 
            // MenuItemVersionHistory
            // 
            MenuItemVersionHistory.Name = "MenuItemVersionHistory";
            MenuItemVersionHistory.Size = new Size(153, 22);
            MenuItemVersionHistory.Text = "Version History";
            MenuItemVersionHistory.Click += new EventHandler(MenuItemVersionHistory_Click);
            // 
            // MenuItemInformation
            // 
            MenuItemInformation.Image = (Image)resources.GetObject("MenuItemInformation.Image");
            MenuItemInformation.Name = "MenuItemInformation";
            MenuItemInformation.Size = new Size(153, 22);
            MenuItemInformation.Text = "Information";
            MenuItemInformation.Click += new EventHandler(MenuItemInformation_Click);
            // 
            // toolStripMainMenu
            // 
            toolStripMainMenu.Items.AddRange(new ToolStripItem[] { toolStripButtonOpen, toolStripButtonSave, toolStripButtonPrint, toolStripSeparator15, toolStripButtonCompile, toolStripSeparator16, toolStripButtonMyKManager, toolStripSeparator17, toolStripButtonAbout, toolStripButtonHelp });
            toolStripMainMenu.Location = new Point(0, 24);
            toolStripMainMenu.Name = "toolStripMainMenu";
            toolStripMainMenu.Size = new Size(1004, 25);
            toolStripMainMenu.TabIndex = 2;
            toolStripMainMenu.Text = "toolStrip1";
            // 
            // toolStripButtonOpen
            // 
            toolStripButtonOpen.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButtonOpen.Image = (Image)resources.GetObject("toolStripButtonOpen.Image");
            toolStripButtonOpen.ImageTransparentColor = Color.Magenta;
            toolStripButtonOpen.Name = "toolStripButtonOpen";
            toolStripButtonOpen.Size = new Size(23, 22);
            toolStripButtonOpen.Text = "toolStripButton1";
            toolStripButtonOpen.ToolTipText = "Open Configuration File";
            toolStripButtonOpen.Click += new EventHandler(toolStripButtonOpen_Click);
            // 
            // toolStripButtonSave
            // 
            toolStripButtonSave.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButtonSave.Image = (Image)resources.GetObject("toolStripButtonSave.Image");
            toolStripButtonSave.ImageTransparentColor = Color.Magenta;
            toolStripButtonSave.Name = "toolStripButtonSave";
            toolStripButtonSave.Size = new Size(23, 22);
            toolStripButtonSave.Text = "toolStripButtonSave";
            toolStripButtonSave.ToolTipText = "Save Configuration File";
            toolStripButtonSave.Click += new EventHandler(toolStripButtonSave_Click);
            // 
            // toolStripButtonPrint
            // 
            toolStripButtonPrint.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButtonPrint.Image = (Image)resources.GetObject("toolStripButtonPrint.Image");
            toolStripButtonPrint.ImageTransparentColor = Color.Magenta;
            toolStripButtonPrint.Name = "toolStripButtonPrint";
            toolStripButtonPrint.Size = new Size(23, 22);
            toolStripButtonPrint.Text = "toolStripButton1";
            toolStripButtonPrint.ToolTipText = "Print Variable List";
            toolStripButtonPrint.Click += new EventHandler(toolStripButtonPrint_Click);
            // 
            // toolStripSeparator15
            // 
            toolStripSeparator15.Name = "toolStripSeparator15";
            toolStripSeparator15.Size = new Size(6, 25);
            // 
            // toolStripButtonCompile
            // 
            toolStripButtonCompile.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButtonCompile.Image = (Image)resources.GetObject("toolStripButtonCompile.Image");
            toolStripButtonCompile.ImageTransparentColor = Color.Magenta;
            toolStripButtonCompile.Name = "toolStripButtonCompile";
            toolStripButtonCompile.Size = new Size(23, 22);
            toolStripButtonCompile.Text = "Generate and Compile";
            toolStripButtonCompile.Click += new EventHandler(toolStripButtonCompile_Click);
            // 
            // toolStripSeparator16
            // 
            toolStripSeparator16.Name = "toolStripSeparator16";
            toolStripSeparator16.Size = new Size(6, 25);
            // 
            // toolStripButtonMyKManager
            // 
            toolStripButtonMyKManager.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButtonMyKManager.Image = (Image)resources.GetObject("toolStripButtonMyKManager.Image");
            toolStripButtonMyKManager.ImageTransparentColor = Color.Magenta;
            toolStripButtonMyKManager.Name = "toolStripButtonMyKManager";
            toolStripButtonMyKManager.Size = new Size(23, 22);
            toolStripButtonMyKManager.Text = "Launch MyK Manager";
            toolStripButtonMyKManager.Click += new EventHandler(toolStripButtonMyKManager_Click);
            // 
            // toolStripSeparator17
            // 
            toolStripSeparator17.Name = "toolStripSeparator17";
            toolStripSeparator17.Size = new Size(6, 25);
            // 
            // toolStripButtonAbout
            // 
            toolStripButtonAbout.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButtonAbout.Image = (Image)resources.GetObject("toolStripButtonAbout.Image");
            toolStripButtonAbout.ImageTransparentColor = Color.Magenta;
            toolStripButtonAbout.Name = "toolStripButtonAbout";
            toolStripButtonAbout.Size = new Size(23, 22);
            toolStripButtonAbout.Text = "toolStripButton2";
            toolStripButtonAbout.ToolTipText = "Information";
            toolStripButtonAbout.Click += new EventHandler(toolStripButtonAbout_Click);
            // 
            // toolStripButtonHelp
            // 
            toolStripButtonHelp.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButtonHelp.Image = (Image)resources.GetObject("toolStripButtonHelp.Image");
            toolStripButtonHelp.ImageTransparentColor = Color.Magenta;
            toolStripButtonHelp.Name = "toolStripButtonHelp";
            toolStripButtonHelp.Size = new Size(23, 22);
            toolStripButtonHelp.Text = "toolStripButton3";
            toolStripButtonHelp.ToolTipText = "Help";
            toolStripButtonHelp.Visible = false;
            toolStripButtonHelp.Click += new EventHandler(toolStripButtonHelp_Click);
            // 
            // statusStripOne
            // 
            statusStripOne.Items.AddRange(new ToolStripItem[] { toolStripStatusLabelImport, toolStripProgressBarImport });
            statusStripOne.Location = new Point(0, 672);
            statusStripOne.Name = "statusStripOne";
            statusStripOne.Size = new Size(1004, 22);
            statusStripOne.TabIndex = 3;
            statusStripOne.Text = "statusStrip1";
            // 
            // toolStripStatusLabelImport
            // 
            toolStripStatusLabelImport.BackColor = Color.Transparent;
            toolStripStatusLabelImport.Name = "toolStripStatusLabelImport";
            toolStripStatusLabelImport.Size = new Size(84, 17);
            toolStripStatusLabelImport.Text = "Import Status: ";
            toolStripStatusLabelImport.Visible = false;
            // 
            // toolStripProgressBarImport
            // 
            toolStripProgressBarImport.BackColor = SystemColors.ButtonFace;
            toolStripProgressBarImport.Name = "toolStripProgressBarImport";
            toolStripProgressBarImport.Size = new Size(200, 16);
            toolStripProgressBarImport.Visible = false;
            // 
            // tabPageDO
            // 
            tabPageDO.Controls.Add(splitContainer3);
            tabPageDO.Location = new Point(4, 22);
            tabPageDO.Name = "tabPageDO";
            tabPageDO.Size = new Size(986, 475);
            tabPageDO.TabIndex = 3;
            tabPageDO.Text = "Digital Output";
            tabPageDO.UseVisualStyleBackColor = true;
            // 
            // splitContainer3
            // 
            splitContainer3.Dock = DockStyle.Fill;
            splitContainer3.Location = new Point(0, 0);
            splitContainer3.Name = "splitContainer3";
            splitContainer3.Panel1.Controls.Add(dataGridViewDOFunctions);
            splitContainer3.Panel2.Controls.Add(dataGridViewDOConfig);
            splitContainer3.Size = new Size(986, 475);
            splitContainer3.SplitterDistance = 328;
            splitContainer3.TabIndex = 20;
            // 
            // dataGridViewDOFunctions
            // 
            dataGridViewDOFunctions.AllowUserToAddRows = false;
            dataGridViewDOFunctions.AllowUserToDeleteRows = false;
            dataGridViewDOFunctions.AllowUserToResizeRows = false;
            dataGridViewDOFunctions.BackgroundColor = Color.Ivory;
            dataGridViewDOFunctions.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            dataGridViewDOFunctions.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            dataGridViewDOFunctions.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dataGridViewDOFunctions.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewDOFunctions.Columns.AddRange(new DataGridViewColumn[] { DOGridLabelColumn, DOGridDescriptionColumn, DOGridVariableNameColumn, DOGridFunctionalityColumn, DOGridVisibilityColumn, DOGridIOTypeColumn, DOGridDefaultPolarityColumn, DOGridConfigPin, DOGridConfigPriority, DOGridConfigPreferredPin, DOGridModbus });
            dataGridViewDOFunctions.ContextMenuStrip = contextMenuIOFunctions;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = SystemColors.Window;
            dataGridViewCellStyle2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            dataGridViewDOFunctions.DefaultCellStyle = dataGridViewCellStyle2;
            dataGridViewDOFunctions.Dock = DockStyle.Fill;
            dataGridViewDOFunctions.Location = new Point(0, 0);
            dataGridViewDOFunctions.MultiSelect = false;
            dataGridViewDOFunctions.Name = "dataGridViewDOFunctions";
            dataGridViewDOFunctions.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = SystemColors.Control;
            dataGridViewCellStyle3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle3.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            dataGridViewDOFunctions.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            dataGridViewDOFunctions.RowHeadersVisible = false;
            dataGridViewDOFunctions.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewDOFunctions.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dataGridViewDOFunctions.Size = new Size(328, 475);
            dataGridViewDOFunctions.TabIndex = 18;
            dataGridViewDOFunctions.CellBeginEdit += new DataGridViewCellCancelEventHandler(dataGridViewDOFunctions_CellBeginEdit);
            dataGridViewDOFunctions.CellValidating += new DataGridViewCellValidatingEventHandler(dataGridViewDOFunctions_CellValidating);
            // 
            // DOGridLabelColumn
            // 
            DOGridLabelColumn.Frozen = true;
            DOGridLabelColumn.HeaderText = "Label";
            DOGridLabelColumn.Name = "DOGridLabelColumn";
            DOGridLabelColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            DOGridLabelColumn.Width = 50;
            // 
            // DOGridDescriptionColumn
            // 
            DOGridDescriptionColumn.HeaderText = "Description";
            DOGridDescriptionColumn.Name = "DOGridDescriptionColumn";
            DOGridDescriptionColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            DOGridDescriptionColumn.Width = 200;
            // 
            // DOGridVariableNameColumn
            // 
            DOGridVariableNameColumn.HeaderText = "Variable Name";
            DOGridVariableNameColumn.Name = "DOGridVariableNameColumn";
            DOGridVariableNameColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            DOGridVariableNameColumn.Width = 130;
            // 
            // DOGridFunctionalityColumn
            // 
            DOGridFunctionalityColumn.HeaderText = "Functionality";
            DOGridFunctionalityColumn.Name = "DOGridFunctionalityColumn";
            DOGridFunctionalityColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            DOGridFunctionalityColumn.Width = 150;
            // 
            // DOGridVisibilityColumn
            // 
            DOGridVisibilityColumn.HeaderText = "Visibility";
            DOGridVisibilityColumn.Name = "DOGridVisibilityColumn";
            DOGridVisibilityColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            DOGridVisibilityColumn.Visible = false;
            // 
            // DOGridIOTypeColumn
            // 
            DOGridIOTypeColumn.HeaderText = "I/O Type";
            DOGridIOTypeColumn.Name = "DOGridIOTypeColumn";
            DOGridIOTypeColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            DOGridIOTypeColumn.Visible = false;
            DOGridIOTypeColumn.Width = 50;
            // 
            // DOGridDefaultPolarityColumn
            // 
            DOGridDefaultPolarityColumn.FlatStyle = FlatStyle.Popup;
            DOGridDefaultPolarityColumn.HeaderText = "Polarity";
            DOGridDefaultPolarityColumn.Items.AddRange(new object[] { "N.O.", "N.C." });
            DOGridDefaultPolarityColumn.Name = "DOGridDefaultPolarityColumn";
            DOGridDefaultPolarityColumn.Visible = false;
            DOGridDefaultPolarityColumn.Width = 50;
            // 
            // DOGridConfigPin
            // 
            DOGridConfigPin.HeaderText = "Config";
            DOGridConfigPin.Name = "DOGridConfigPin";
            DOGridConfigPin.ReadOnly = true;
            DOGridConfigPin.Visible = false;
            // 
            // DOGridConfigPriority
            // 
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleRight;
            DOGridConfigPriority.DefaultCellStyle = dataGridViewCellStyle4;
            DOGridConfigPriority.HeaderText = "Priority";
            DOGridConfigPriority.Name = "DOGridConfigPriority";
            DOGridConfigPriority.Visible = false;
            DOGridConfigPriority.Width = 50;
            // 
            // DOGridConfigPreferredPin
            // 
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleRight;
            DOGridConfigPreferredPin.DefaultCellStyle = dataGridViewCellStyle5;
            DOGridConfigPreferredPin.HeaderText = "Pin";
            DOGridConfigPreferredPin.Name = "DOGridConfigPreferredPin";
            DOGridConfigPreferredPin.Visible = false;
            DOGridConfigPreferredPin.Width = 50;
            // 
            // DOGridModbus
            // 
            DOGridModbus.HeaderText = "Modbus";
            DOGridModbus.Name = "DOGridModbus";
            DOGridModbus.ReadOnly = true;
            DOGridModbus.Visible = false;
            // 
            // contextMenuIOFunctions
            // 
            contextMenuIOFunctions.Items.AddRange(new ToolStripItem[] { toolStripMenuFindIOFn, toolStripMenuItemAdd, toolStripMenuItemInsert, toolStripMenuItemCopy, toolStripMenuItemPaste, toolStripMenuItemRem, toolStripMenuItemUpdate });
            contextMenuIOFunctions.Name = "contextMenuStripGrid";
            contextMenuIOFunctions.Size = new Size(174, 158);
            // 
            // toolStripMenuFindIOFn
            // 
            toolStripMenuFindIOFn.Name = "toolStripMenuFindIOFn";
            toolStripMenuFindIOFn.ShortcutKeys = Keys.Control | Keys.F;
            toolStripMenuFindIOFn.Size = new Size(173, 22);
            toolStripMenuFindIOFn.Text = "Find...";
            toolStripMenuFindIOFn.Click += new EventHandler(toolStripMenuFindIOFn_Click);
            // 
            // toolStripMenuItemAdd
            // 
            toolStripMenuItemAdd.Name = "toolStripMenuItemAdd";
            toolStripMenuItemAdd.Size = new Size(173, 22);
            toolStripMenuItemAdd.Text = "Add Row";
            toolStripMenuItemAdd.Click += new EventHandler(toolStripMenuItemAdd_Click);
            // 
            // toolStripMenuItemInsert
            // 
            toolStripMenuItemInsert.Name = "toolStripMenuItemInsert";
            toolStripMenuItemInsert.Size = new Size(173, 22);
            toolStripMenuItemInsert.Text = "Insert && Copy Row";
            toolStripMenuItemInsert.Click += new EventHandler(toolStripMenuItemInsert_Click);
            // 
            // toolStripMenuItemCopy
            // 
            toolStripMenuItemCopy.Name = "toolStripMenuItemCopy";
            toolStripMenuItemCopy.Size = new Size(173, 22);
            toolStripMenuItemCopy.Text = "Copy Row";
            toolStripMenuItemCopy.Click += new EventHandler(toolStripMenuItemCopy_Click);
            // 
            // toolStripMenuItemPaste
            // 
            toolStripMenuItemPaste.Name = "toolStripMenuItemPaste";
            toolStripMenuItemPaste.Size = new Size(173, 22);
            toolStripMenuItemPaste.Text = "Paste Row";
            toolStripMenuItemPaste.Click += new EventHandler(toolStripMenuItemPaste_Click);
            // 
            // toolStripMenuItemRem
            // 
            toolStripMenuItemRem.Name = "toolStripMenuItemRem";
            toolStripMenuItemRem.Size = new Size(173, 22);
            toolStripMenuItemRem.Text = "Remove Row";
            toolStripMenuItemRem.Click += new EventHandler(toolStripMenuItemRem_Click);
            // 
            // toolStripMenuItemUpdate
            // 
            toolStripMenuItemUpdate.Name = "toolStripMenuItemUpdate";
            toolStripMenuItemUpdate.Size = new Size(173, 22);
            toolStripMenuItemUpdate.Text = "Update";
            toolStripMenuItemUpdate.Click += new EventHandler(toolStripMenuItemUpdate_Click);
            // 
            // dataGridViewDOConfig
            // 
            dataGridViewDOConfig.AllowUserToAddRows = false;
            dataGridViewDOConfig.AllowUserToDeleteRows = false;
            dataGridViewDOConfig.AllowUserToResizeRows = false;
            dataGridViewDOConfig.BackgroundColor = Color.Honeydew;
            dataGridViewDOConfig.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            dataGridViewDOConfig.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = SystemColors.Control;
            dataGridViewCellStyle6.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle6.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle6.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = DataGridViewTriState.True;
            dataGridViewDOConfig.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle6;
            dataGridViewDOConfig.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewDOConfig.Columns.AddRange(new DataGridViewColumn[] { dataGridViewTextBoxColumn22, DOPolarityColumn, DOConfigFunction, DOOverrideColumn, DOValueColumn });
            dataGridViewCellStyle7.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle7.BackColor = SystemColors.Window;
            dataGridViewCellStyle7.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle7.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle7.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = DataGridViewTriState.False;
            dataGridViewDOConfig.DefaultCellStyle = dataGridViewCellStyle7;
            dataGridViewDOConfig.Dock = DockStyle.Fill;
            dataGridViewDOConfig.Location = new Point(0, 0);
            dataGridViewDOConfig.MultiSelect = false;
            dataGridViewDOConfig.Name = "dataGridViewDOConfig";
            dataGridViewDOConfig.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle8.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle8.BackColor = SystemColors.Control;
            dataGridViewCellStyle8.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle8.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle8.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle8.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle8.WrapMode = DataGridViewTriState.True;
            dataGridViewDOConfig.RowHeadersDefaultCellStyle = dataGridViewCellStyle8;
            dataGridViewDOConfig.RowHeadersVisible = false;
            dataGridViewDOConfig.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewDOConfig.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dataGridViewDOConfig.Size = new Size(654, 475);
            dataGridViewDOConfig.TabIndex = 19;
            dataGridViewDOConfig.CellBeginEdit += new DataGridViewCellCancelEventHandler(dataGridViewDOConfig_CellBeginEdit);
            dataGridViewDOConfig.CellValueChanged += new DataGridViewCellEventHandler(dataGridViewDOConfig_CellValueChanged);
            dataGridViewDOConfig.CurrentCellDirtyStateChanged += new EventHandler(dataGridViewDOConfig_CurrentCellDirtyStateChanged);
            dataGridViewDOConfig.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(dataGridViewIOConfig_EditingControlShowing);
            // 
            // dataGridViewTextBoxColumn22
            // 
            dataGridViewCellStyle9.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewTextBoxColumn22.DefaultCellStyle = dataGridViewCellStyle9;
            dataGridViewTextBoxColumn22.HeaderText = "Number";
            dataGridViewTextBoxColumn22.Name = "dataGridViewTextBoxColumn22";
            dataGridViewTextBoxColumn22.ReadOnly = true;
            dataGridViewTextBoxColumn22.SortMode = DataGridViewColumnSortMode.NotSortable;
            dataGridViewTextBoxColumn22.Width = 60;
            // 
            // DOPolarityColumn
            // 
            DOPolarityColumn.FlatStyle = FlatStyle.Flat;
            DOPolarityColumn.HeaderText = "Polarity";
            DOPolarityColumn.Items.AddRange(new object[] { "N.O.", "N.C." });
            DOPolarityColumn.Name = "DOPolarityColumn";
            // 
            // DOConfigFunction
            // 
            DOConfigFunction.FlatStyle = FlatStyle.Flat;
            DOConfigFunction.HeaderText = "Function";
            DOConfigFunction.Name = "DOConfigFunction";
            DOConfigFunction.Width = 240;
            // 
            // DOOverrideColumn
            // 
            DOOverrideColumn.FlatStyle = FlatStyle.Popup;
            DOOverrideColumn.HeaderText = "Override Mode";
            DOOverrideColumn.Items.AddRange(new object[] { "AUTO", "OFF", "ON" });
            DOOverrideColumn.Name = "DOOverrideColumn";
            DOOverrideColumn.Visible = false;
            // 
            // DOValueColumn
            // 
            DOValueColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            DOValueColumn.HeaderText = "Value";
            DOValueColumn.Items.AddRange(new object[] { "OFF", "ON" });
            DOValueColumn.Name = "DOValueColumn";
            DOValueColumn.ReadOnly = true;
            DOValueColumn.Resizable = DataGridViewTriState.True;
            DOValueColumn.Visible = false;
            // 
            // tabPageAI
            // 
            tabPageAI.Controls.Add(splitContainer1);
            tabPageAI.Location = new Point(4, 22);
            tabPageAI.Name = "tabPageAI";
            tabPageAI.Size = new Size(986, 475);
            tabPageAI.TabIndex = 2;
            tabPageAI.Text = "Analog Input";
            tabPageAI.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            splitContainer1.Dock = DockStyle.Fill;
            splitContainer1.Location = new Point(0, 0);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Panel1.Controls.Add(dataGridViewAIFunctions);
            splitContainer1.Panel2.Controls.Add(dataGridViewAIConfig);
            splitContainer1.Size = new Size(986, 475);
            splitContainer1.SplitterDistance = 513;
            splitContainer1.TabIndex = 17;
            // 
            // dataGridViewAIFunctions
            // 
            dataGridViewAIFunctions.AllowUserToAddRows = false;
            dataGridViewAIFunctions.AllowUserToDeleteRows = false;
            dataGridViewAIFunctions.AllowUserToResizeRows = false;
            dataGridViewAIFunctions.BackgroundColor = Color.Ivory;
            dataGridViewAIFunctions.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            dataGridViewAIFunctions.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle10.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle10.BackColor = SystemColors.Control;
            dataGridViewCellStyle10.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle10.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle10.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle10.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle10.WrapMode = DataGridViewTriState.True;
            dataGridViewAIFunctions.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle10;
            dataGridViewAIFunctions.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewAIFunctions.Columns.AddRange(new DataGridViewColumn[] { AIGridLabelColumn, AIGridDescriptionColumn, AIGridVariableNameColumn, AIGridFunctionalityColumn, AIGridVisibilityColumn, AIGridDecimalsColumn, AIGridUnitColumn, AIGridIOTypeColumn, AIGridDefaultTypeColumn, AIGridDefaultMinColumn, AIGridDefaultMaxColumn, AIGridConfigPin, AIGridConfigPriority, AIGridConfigPreferredPin, AIGridModbus });
            dataGridViewAIFunctions.ContextMenuStrip = contextMenuIOFunctions;
            dataGridViewCellStyle11.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle11.BackColor = SystemColors.Window;
            dataGridViewCellStyle11.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle11.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle11.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle11.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle11.WrapMode = DataGridViewTriState.False;
            dataGridViewAIFunctions.DefaultCellStyle = dataGridViewCellStyle11;
            dataGridViewAIFunctions.Dock = DockStyle.Fill;
            dataGridViewAIFunctions.Location = new Point(0, 0);
            dataGridViewAIFunctions.MultiSelect = false;
            dataGridViewAIFunctions.Name = "dataGridViewAIFunctions";
            dataGridViewAIFunctions.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle12.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle12.BackColor = SystemColors.Control;
            dataGridViewCellStyle12.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle12.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle12.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle12.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle12.WrapMode = DataGridViewTriState.True;
            dataGridViewAIFunctions.RowHeadersDefaultCellStyle = dataGridViewCellStyle12;
            dataGridViewAIFunctions.RowHeadersVisible = false;
            dataGridViewAIFunctions.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewAIFunctions.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dataGridViewAIFunctions.Size = new Size(513, 475);
            dataGridViewAIFunctions.TabIndex = 15;
            dataGridViewAIFunctions.CellBeginEdit += new DataGridViewCellCancelEventHandler(dataGridViewAIFunctions_CellBeginEdit);
            dataGridViewAIFunctions.CellValidating += new DataGridViewCellValidatingEventHandler(dataGridViewAIFunctions_CellValidating);
            // 
            // AIGridLabelColumn
            // 
            AIGridLabelColumn.Frozen = true;
            AIGridLabelColumn.HeaderText = "Label";
            AIGridLabelColumn.Name = "AIGridLabelColumn";
            AIGridLabelColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            AIGridLabelColumn.Width = 50;
            // 
            // AIGridDescriptionColumn
            // 
            AIGridDescriptionColumn.HeaderText = "Description";
            AIGridDescriptionColumn.Name = "AIGridDescriptionColumn";
            AIGridDescriptionColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            AIGridDescriptionColumn.Width = 200;
            // 
            // AIGridVariableNameColumn
            // 
            AIGridVariableNameColumn.HeaderText = "Variable Name";
            AIGridVariableNameColumn.Name = "AIGridVariableNameColumn";
            AIGridVariableNameColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            AIGridVariableNameColumn.Width = 120;
            // 
            // AIGridFunctionalityColumn
            // 
            AIGridFunctionalityColumn.HeaderText = "Functionality";
            AIGridFunctionalityColumn.Name = "AIGridFunctionalityColumn";
            AIGridFunctionalityColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            AIGridFunctionalityColumn.Width = 120;
            // 
            // AIGridVisibilityColumn
            // 
            AIGridVisibilityColumn.HeaderText = "Visibility";
            AIGridVisibilityColumn.Name = "AIGridVisibilityColumn";
            AIGridVisibilityColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            AIGridVisibilityColumn.Visible = false;
            // 
            // AIGridDecimalsColumn
            // 
            dataGridViewCellStyle13.Alignment = DataGridViewContentAlignment.MiddleCenter;
            AIGridDecimalsColumn.DefaultCellStyle = dataGridViewCellStyle13;
            AIGridDecimalsColumn.FlatStyle = FlatStyle.Popup;
            AIGridDecimalsColumn.HeaderText = "Decimals";
            AIGridDecimalsColumn.Items.AddRange(new object[] { "0", "1", "2", "3" });
            AIGridDecimalsColumn.Name = "AIGridDecimalsColumn";
            AIGridDecimalsColumn.Visible = false;
            AIGridDecimalsColumn.Width = 50;
            // 
            // AIGridUnitColumn
            // 
            dataGridViewCellStyle14.Alignment = DataGridViewContentAlignment.MiddleCenter;
            AIGridUnitColumn.DefaultCellStyle = dataGridViewCellStyle14;
            AIGridUnitColumn.HeaderText = "Unit";
            AIGridUnitColumn.Name = "AIGridUnitColumn";
            AIGridUnitColumn.Resizable = DataGridViewTriState.True;
            AIGridUnitColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            AIGridUnitColumn.Visible = false;
            AIGridUnitColumn.Width = 50;
            // 
            // AIGridIOTypeColumn
            // 
            AIGridIOTypeColumn.HeaderText = "I/O Type";
            AIGridIOTypeColumn.Name = "AIGridIOTypeColumn";
            AIGridIOTypeColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            AIGridIOTypeColumn.Visible = false;
            AIGridIOTypeColumn.Width = 50;
            // 
            // AIGridDefaultTypeColumn
            // 
            AIGridDefaultTypeColumn.FlatStyle = FlatStyle.Popup;
            AIGridDefaultTypeColumn.HeaderText = "Def.Type";
            AIGridDefaultTypeColumn.Name = "AIGridDefaultTypeColumn";
            AIGridDefaultTypeColumn.Visible = false;
            AIGridDefaultTypeColumn.Width = 70;
            // 
            // AIGridDefaultMinColumn
            // 
            dataGridViewCellStyle15.Alignment = DataGridViewContentAlignment.MiddleRight;
            AIGridDefaultMinColumn.DefaultCellStyle = dataGridViewCellStyle15;
            AIGridDefaultMinColumn.HeaderText = "Min";
            AIGridDefaultMinColumn.Name = "AIGridDefaultMinColumn";
            AIGridDefaultMinColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            AIGridDefaultMinColumn.Visible = false;
            AIGridDefaultMinColumn.Width = 50;
            // 
            // AIGridDefaultMaxColumn
            // 
            dataGridViewCellStyle16.Alignment = DataGridViewContentAlignment.MiddleRight;
            AIGridDefaultMaxColumn.DefaultCellStyle = dataGridViewCellStyle16;
            AIGridDefaultMaxColumn.HeaderText = "Max";
            AIGridDefaultMaxColumn.Name = "AIGridDefaultMaxColumn";
            AIGridDefaultMaxColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            AIGridDefaultMaxColumn.Visible = false;
            AIGridDefaultMaxColumn.Width = 50;
            // 
            // AIGridConfigPin
            // 
            AIGridConfigPin.HeaderText = "Config";
            AIGridConfigPin.Name = "AIGridConfigPin";
            AIGridConfigPin.ReadOnly = true;
            AIGridConfigPin.Visible = false;
            // 
            // AIGridConfigPriority
            // 
            dataGridViewCellStyle17.Alignment = DataGridViewContentAlignment.MiddleRight;
            AIGridConfigPriority.DefaultCellStyle = dataGridViewCellStyle17;
            AIGridConfigPriority.HeaderText = "Priority";
            AIGridConfigPriority.Name = "AIGridConfigPriority";
            AIGridConfigPriority.Visible = false;
            AIGridConfigPriority.Width = 50;
            // 
            // AIGridConfigPreferredPin
            // 
            dataGridViewCellStyle18.Alignment = DataGridViewContentAlignment.MiddleRight;
            AIGridConfigPreferredPin.DefaultCellStyle = dataGridViewCellStyle18;
            AIGridConfigPreferredPin.HeaderText = "Pin";
            AIGridConfigPreferredPin.Name = "AIGridConfigPreferredPin";
            AIGridConfigPreferredPin.Visible = false;
            AIGridConfigPreferredPin.Width = 50;
            // 
            // AIGridModbus
            // 
            AIGridModbus.HeaderText = "Modbus";
            AIGridModbus.Name = "AIGridModbus";
            AIGridModbus.ReadOnly = true;
            AIGridModbus.Visible = false;
            // 
            // dataGridViewAIConfig
            // 
            dataGridViewAIConfig.AllowUserToAddRows = false;
            dataGridViewAIConfig.AllowUserToDeleteRows = false;
            dataGridViewAIConfig.AllowUserToResizeRows = false;
            dataGridViewAIConfig.BackgroundColor = Color.Honeydew;
            dataGridViewAIConfig.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            dataGridViewAIConfig.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle19.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle19.BackColor = SystemColors.Control;
            dataGridViewCellStyle19.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle19.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle19.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle19.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle19.WrapMode = DataGridViewTriState.True;
            dataGridViewAIConfig.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle19;
            dataGridViewAIConfig.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewAIConfig.Columns.AddRange(new DataGridViewColumn[] { dataGridViewTextBoxColumn5, ColumnAIType, AIConfigFunction, ColumnOTAIMin, ColumnOTAIMax, ColumnDec, AIColumnRangeMin, AIColumnRangeMax, AIColumnOverRange, ColumnFilter, AICalibrationColumn, AIValueColumn, ColumnOTAIType });
            dataGridViewCellStyle20.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle20.BackColor = SystemColors.Window;
            dataGridViewCellStyle20.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle20.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle20.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle20.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle20.WrapMode = DataGridViewTriState.False;
            dataGridViewAIConfig.DefaultCellStyle = dataGridViewCellStyle20;
            dataGridViewAIConfig.Dock = DockStyle.Fill;
            dataGridViewAIConfig.Location = new Point(0, 0);
            dataGridViewAIConfig.MultiSelect = false;
            dataGridViewAIConfig.Name = "dataGridViewAIConfig";
            dataGridViewAIConfig.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle21.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle21.BackColor = SystemColors.Control;
            dataGridViewCellStyle21.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle21.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle21.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle21.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle21.WrapMode = DataGridViewTriState.True;
            dataGridViewAIConfig.RowHeadersDefaultCellStyle = dataGridViewCellStyle21;
            dataGridViewAIConfig.RowHeadersVisible = false;
            dataGridViewAIConfig.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewAIConfig.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dataGridViewAIConfig.Size = new Size(469, 475);
            dataGridViewAIConfig.TabIndex = 16;
            dataGridViewAIConfig.CellBeginEdit += new DataGridViewCellCancelEventHandler(dataGridViewAIConfig_CellBeginEdit);
            dataGridViewAIConfig.CellValidating += new DataGridViewCellValidatingEventHandler(dataGridViewAIConfig_CellValidating);
            dataGridViewAIConfig.CellValueChanged += new DataGridViewCellEventHandler(dataGridViewAIConfig_CellValueChanged);
            dataGridViewAIConfig.CurrentCellDirtyStateChanged += new EventHandler(dataGridViewAIConfig_CurrentCellDirtyStateChanged);
            dataGridViewAIConfig.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(dataGridViewIOConfig_EditingControlShowing);
            // 
            // dataGridViewTextBoxColumn5
            // 
            dataGridViewCellStyle22.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewTextBoxColumn5.DefaultCellStyle = dataGridViewCellStyle22;
            dataGridViewTextBoxColumn5.HeaderText = "Number";
            dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            dataGridViewTextBoxColumn5.ReadOnly = true;
            dataGridViewTextBoxColumn5.SortMode = DataGridViewColumnSortMode.NotSortable;
            dataGridViewTextBoxColumn5.Width = 50;
            // 
            // ColumnAIType
            // 
            dataGridViewCellStyle23.Alignment = DataGridViewContentAlignment.MiddleCenter;
            ColumnAIType.DefaultCellStyle = dataGridViewCellStyle23;
            ColumnAIType.HeaderText = "Type";
            ColumnAIType.Name = "ColumnAIType";
            ColumnAIType.Resizable = DataGridViewTriState.True;
            ColumnAIType.SortMode = DataGridViewColumnSortMode.NotSortable;
            ColumnAIType.Width = 90;
            // 
            // AIConfigFunction
            // 
            AIConfigFunction.FlatStyle = FlatStyle.Flat;
            AIConfigFunction.HeaderText = "Function";
            AIConfigFunction.Name = "AIConfigFunction";
            AIConfigFunction.Width = 150;
            // 
            // ColumnOTAIMin
            // 
            dataGridViewCellStyle24.Alignment = DataGridViewContentAlignment.MiddleRight;
            ColumnOTAIMin.DefaultCellStyle = dataGridViewCellStyle24;
            ColumnOTAIMin.HeaderText = "Min";
            ColumnOTAIMin.Name = "ColumnOTAIMin";
            ColumnOTAIMin.SortMode = DataGridViewColumnSortMode.NotSortable;
            ColumnOTAIMin.Width = 50;
            // 
            // ColumnOTAIMax
            // 
            dataGridViewCellStyle25.Alignment = DataGridViewContentAlignment.MiddleRight;
            ColumnOTAIMax.DefaultCellStyle = dataGridViewCellStyle25;
            ColumnOTAIMax.HeaderText = "Max";
            ColumnOTAIMax.Name = "ColumnOTAIMax";
            ColumnOTAIMax.SortMode = DataGridViewColumnSortMode.NotSortable;
            ColumnOTAIMax.Width = 50;
            // 
            // ColumnDec
            // 
            dataGridViewCellStyle26.Alignment = DataGridViewContentAlignment.MiddleCenter;
            ColumnDec.DefaultCellStyle = dataGridViewCellStyle26;
            ColumnDec.FlatStyle = FlatStyle.Flat;
            ColumnDec.HeaderText = "Decimals";
            ColumnDec.Items.AddRange(new object[] { "0", "1", "2" });
            ColumnDec.Name = "ColumnDec";
            ColumnDec.Width = 60;
            // 
            // AIColumnRangeMin
            // 
            dataGridViewCellStyle27.Alignment = DataGridViewContentAlignment.MiddleCenter;
            AIColumnRangeMin.DefaultCellStyle = dataGridViewCellStyle27;
            AIColumnRangeMin.HeaderText = "Range Min%";
            AIColumnRangeMin.Name = "AIColumnRangeMin";
            AIColumnRangeMin.SortMode = DataGridViewColumnSortMode.NotSortable;
            AIColumnRangeMin.Width = 75;
            // 
            // AIColumnRangeMax
            // 
            dataGridViewCellStyle28.Alignment = DataGridViewContentAlignment.MiddleCenter;
            AIColumnRangeMax.DefaultCellStyle = dataGridViewCellStyle28;
            AIColumnRangeMax.HeaderText = "Range Max%";
            AIColumnRangeMax.Name = "AIColumnRangeMax";
            AIColumnRangeMax.SortMode = DataGridViewColumnSortMode.NotSortable;
            AIColumnRangeMax.Width = 80;
            // 
            // AIColumnOverRange
            // 
            AIColumnOverRange.HeaderText = "Over Range";
            AIColumnOverRange.Name = "AIColumnOverRange";
            AIColumnOverRange.Resizable = DataGridViewTriState.True;
            AIColumnOverRange.Width = 80;
            // 
            // ColumnFilter
            // 
            dataGridViewCellStyle29.Alignment = DataGridViewContentAlignment.MiddleCenter;
            ColumnFilter.DefaultCellStyle = dataGridViewCellStyle29;
            ColumnFilter.HeaderText = "Filter";
            ColumnFilter.Name = "ColumnFilter";
            ColumnFilter.SortMode = DataGridViewColumnSortMode.NotSortable;
            ColumnFilter.Width = 40;
            // 
            // AICalibrationColumn
            // 
            AICalibrationColumn.HeaderText = "Calibration";
            AICalibrationColumn.Name = "AICalibrationColumn";
            AICalibrationColumn.Visible = false;
            // 
            // AIValueColumn
            // 
            AIValueColumn.HeaderText = "Value";
            AIValueColumn.Name = "AIValueColumn";
            AIValueColumn.ReadOnly = true;
            AIValueColumn.Visible = false;
            // 
            // ColumnOTAIType
            // 
            dataGridViewCellStyle30.Alignment = DataGridViewContentAlignment.MiddleCenter;
            ColumnOTAIType.DefaultCellStyle = dataGridViewCellStyle30;
            ColumnOTAIType.FlatStyle = FlatStyle.Flat;
            ColumnOTAIType.HeaderText = "Type";
            ColumnOTAIType.Name = "ColumnOTAIType";
            ColumnOTAIType.Visible = false;
            // 
            // tabPageDI
            // 
            tabPageDI.Controls.Add(splitContainer2);
            tabPageDI.Location = new Point(4, 22);
            tabPageDI.Name = "tabPageDI";
            tabPageDI.Padding = new Padding(3);
            tabPageDI.Size = new Size(986, 475);
            tabPageDI.TabIndex = 1;
            tabPageDI.Text = "Digital Input";
            tabPageDI.UseVisualStyleBackColor = true;
            // 
            // splitContainer2
            // 
            splitContainer2.Dock = DockStyle.Fill;
            splitContainer2.Location = new Point(3, 3);
            splitContainer2.Name = "splitContainer2";
            splitContainer2.Panel1.Controls.Add(dataGridViewDIFunctions);
            splitContainer2.Panel2.Controls.Add(dataGridViewDIConfig);
            splitContainer2.Size = new Size(980, 469);
            splitContainer2.SplitterDistance = 341;
            splitContainer2.TabIndex = 19;
            // 
            // dataGridViewDIFunctions
            // 
            dataGridViewDIFunctions.AllowUserToAddRows = false;
            dataGridViewDIFunctions.AllowUserToDeleteRows = false;
            dataGridViewDIFunctions.AllowUserToResizeRows = false;
            dataGridViewDIFunctions.BackgroundColor = Color.Ivory;
            dataGridViewDIFunctions.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            dataGridViewDIFunctions.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle31.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle31.BackColor = SystemColors.Control;
            dataGridViewCellStyle31.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle31.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle31.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle31.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle31.WrapMode = DataGridViewTriState.True;
            dataGridViewDIFunctions.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle31;
            dataGridViewDIFunctions.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewDIFunctions.Columns.AddRange(new DataGridViewColumn[] { DIGridLabelColumn, DIGridDescriptionColumn, DIGridVariableNameColumn, DIGridFunctionalityColumn, DIGridVisibilityColumn, DIGridDefaultPolarityColumn, DIGridConfigPin, DIGridConfigPriority, DIGridConfigPreferredPin, DIGridModbus });
            dataGridViewDIFunctions.ContextMenuStrip = contextMenuIOFunctions;
            dataGridViewCellStyle32.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle32.BackColor = SystemColors.Window;
            dataGridViewCellStyle32.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle32.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle32.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle32.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle32.WrapMode = DataGridViewTriState.False;
            dataGridViewDIFunctions.DefaultCellStyle = dataGridViewCellStyle32;
            dataGridViewDIFunctions.Dock = DockStyle.Fill;
            dataGridViewDIFunctions.Location = new Point(0, 0);
            dataGridViewDIFunctions.MultiSelect = false;
            dataGridViewDIFunctions.Name = "dataGridViewDIFunctions";
            dataGridViewDIFunctions.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle33.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle33.BackColor = SystemColors.Control;
            dataGridViewCellStyle33.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle33.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle33.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle33.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle33.WrapMode = DataGridViewTriState.True;
            dataGridViewDIFunctions.RowHeadersDefaultCellStyle = dataGridViewCellStyle33;
            dataGridViewDIFunctions.RowHeadersVisible = false;
            dataGridViewDIFunctions.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewDIFunctions.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dataGridViewDIFunctions.Size = new Size(341, 469);
            dataGridViewDIFunctions.TabIndex = 17;
            dataGridViewDIFunctions.CellValidating += new DataGridViewCellValidatingEventHandler(dataGridViewDIFunctions_CellValidating);
            // 
            // DIGridLabelColumn
            // 
            DIGridLabelColumn.Frozen = true;
            DIGridLabelColumn.HeaderText = "Label";
            DIGridLabelColumn.Name = "DIGridLabelColumn";
            DIGridLabelColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            DIGridLabelColumn.Width = 50;
            // 
            // DIGridDescriptionColumn
            // 
            DIGridDescriptionColumn.HeaderText = "Description";
            DIGridDescriptionColumn.Name = "DIGridDescriptionColumn";
            DIGridDescriptionColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            DIGridDescriptionColumn.Width = 200;
            // 
            // DIGridVariableNameColumn
            // 
            DIGridVariableNameColumn.HeaderText = "Variable Name";
            DIGridVariableNameColumn.Name = "DIGridVariableNameColumn";
            DIGridVariableNameColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            DIGridVariableNameColumn.Width = 130;
            // 
            // DIGridFunctionalityColumn
            // 
            DIGridFunctionalityColumn.HeaderText = "Functionality";
            DIGridFunctionalityColumn.Name = "DIGridFunctionalityColumn";
            DIGridFunctionalityColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            DIGridFunctionalityColumn.Width = 150;
            // 
            // DIGridVisibilityColumn
            // 
            DIGridVisibilityColumn.HeaderText = "Visibility";
            DIGridVisibilityColumn.Name = "DIGridVisibilityColumn";
            DIGridVisibilityColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            DIGridVisibilityColumn.Visible = false;
            // 
            // DIGridDefaultPolarityColumn
            // 
            DIGridDefaultPolarityColumn.FlatStyle = FlatStyle.Popup;
            DIGridDefaultPolarityColumn.HeaderText = "Polarity";
            DIGridDefaultPolarityColumn.Items.AddRange(new object[] { "N.C.", "N.O." });
            DIGridDefaultPolarityColumn.Name = "DIGridDefaultPolarityColumn";
            DIGridDefaultPolarityColumn.Visible = false;
            DIGridDefaultPolarityColumn.Width = 50;
            // 
            // DIGridConfigPin
            // 
            DIGridConfigPin.HeaderText = "Config";
            DIGridConfigPin.Name = "DIGridConfigPin";
            DIGridConfigPin.ReadOnly = true;
            DIGridConfigPin.Visible = false;
            // 
            // DIGridConfigPriority
            // 
            dataGridViewCellStyle34.Alignment = DataGridViewContentAlignment.MiddleRight;
            DIGridConfigPriority.DefaultCellStyle = dataGridViewCellStyle34;
            DIGridConfigPriority.HeaderText = "Priority";
            DIGridConfigPriority.Name = "DIGridConfigPriority";
            DIGridConfigPriority.Visible = false;
            DIGridConfigPriority.Width = 50;
            // 
            // DIGridConfigPreferredPin
            // 
            dataGridViewCellStyle35.Alignment = DataGridViewContentAlignment.MiddleRight;
            DIGridConfigPreferredPin.DefaultCellStyle = dataGridViewCellStyle35;
            DIGridConfigPreferredPin.HeaderText = "Pin";
            DIGridConfigPreferredPin.Name = "DIGridConfigPreferredPin";
            DIGridConfigPreferredPin.Visible = false;
            DIGridConfigPreferredPin.Width = 50;
            // 
            // DIGridModbus
            // 
            DIGridModbus.HeaderText = "Modbus";
            DIGridModbus.Name = "DIGridModbus";
            DIGridModbus.Visible = false;
            // 
            // dataGridViewDIConfig
            // 
            dataGridViewDIConfig.AllowUserToAddRows = false;
            dataGridViewDIConfig.AllowUserToDeleteRows = false;
            dataGridViewDIConfig.AllowUserToResizeRows = false;
            dataGridViewDIConfig.BackgroundColor = Color.Honeydew;
            dataGridViewDIConfig.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            dataGridViewDIConfig.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle36.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle36.BackColor = SystemColors.Control;
            dataGridViewCellStyle36.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle36.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle36.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle36.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle36.WrapMode = DataGridViewTriState.True;
            dataGridViewDIConfig.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle36;
            dataGridViewDIConfig.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewDIConfig.Columns.AddRange(new DataGridViewColumn[] { DINumberColumn, DIPolarityColumn, DIConfigFunctionColumn, DIValueColumn });
            dataGridViewCellStyle37.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle37.BackColor = SystemColors.Window;
            dataGridViewCellStyle37.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle37.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle37.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle37.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle37.WrapMode = DataGridViewTriState.False;
            dataGridViewDIConfig.DefaultCellStyle = dataGridViewCellStyle37;
            dataGridViewDIConfig.Dock = DockStyle.Fill;
            dataGridViewDIConfig.Location = new Point(0, 0);
            dataGridViewDIConfig.MultiSelect = false;
            dataGridViewDIConfig.Name = "dataGridViewDIConfig";
            dataGridViewDIConfig.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle38.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle38.BackColor = SystemColors.Control;
            dataGridViewCellStyle38.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle38.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle38.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle38.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle38.WrapMode = DataGridViewTriState.True;
            dataGridViewDIConfig.RowHeadersDefaultCellStyle = dataGridViewCellStyle38;
            dataGridViewDIConfig.RowHeadersVisible = false;
            dataGridViewDIConfig.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewDIConfig.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dataGridViewDIConfig.Size = new Size(635, 469);
            dataGridViewDIConfig.TabIndex = 18;
            dataGridViewDIConfig.CellBeginEdit += new DataGridViewCellCancelEventHandler(dataGridViewDIConfig_CellBeginEdit);
            dataGridViewDIConfig.CellValueChanged += new DataGridViewCellEventHandler(dataGridViewDIConfig_CellValueChanged);
            dataGridViewDIConfig.CurrentCellDirtyStateChanged += new EventHandler(dataGridViewDIConfig_CurrentCellDirtyStateChanged);
            dataGridViewDIConfig.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(dataGridViewIOConfig_EditingControlShowing);
            // 
            // DINumberColumn
            // 
            dataGridViewCellStyle39.Alignment = DataGridViewContentAlignment.MiddleCenter;
            DINumberColumn.DefaultCellStyle = dataGridViewCellStyle39;
            DINumberColumn.HeaderText = "Number";
            DINumberColumn.Name = "DINumberColumn";
            DINumberColumn.ReadOnly = true;
            DINumberColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            DINumberColumn.Width = 60;
            // 
            // DIPolarityColumn
            // 
            DIPolarityColumn.FlatStyle = FlatStyle.Flat;
            DIPolarityColumn.HeaderText = "Polarity";
            DIPolarityColumn.Items.AddRange(new object[] { "N.C.", "N.O." });
            DIPolarityColumn.Name = "DIPolarityColumn";
            // 
            // DIConfigFunctionColumn
            // 
            DIConfigFunctionColumn.FlatStyle = FlatStyle.Flat;
            DIConfigFunctionColumn.HeaderText = "Function";
            DIConfigFunctionColumn.Name = "DIConfigFunctionColumn";
            DIConfigFunctionColumn.Width = 240;
            // 
            // DIValueColumn
            // 
            DIValueColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            DIValueColumn.HeaderText = "Value";
            DIValueColumn.Items.AddRange(new object[] { "OFF", "ON" });
            DIValueColumn.Name = "DIValueColumn";
            DIValueColumn.ReadOnly = true;
            DIValueColumn.Resizable = DataGridViewTriState.True;
            DIValueColumn.Visible = false;
            // 
            // btnSaveToC
            // 
            btnSaveToC.Image = (Image)resources.GetObject("btnSaveToC.Image");
            btnSaveToC.ImageAlign = ContentAlignment.MiddleLeft;
            btnSaveToC.Location = new Point(256, 51);
            btnSaveToC.Name = "btnSaveToC";
            btnSaveToC.Size = new Size(187, 42);
            btnSaveToC.TabIndex = 28;
            btnSaveToC.Text = "Generate  &&  Compile";
            btnSaveToC.TextAlign = ContentAlignment.MiddleRight;
            btnSaveToC.UseVisualStyleBackColor = true;
            btnSaveToC.Click += new EventHandler(btnSaveToC_Click);
            // 
            // tabControlMcx
            // 
            tabControlMcx.Controls.Add(tabPageCompile);
            tabControlMcx.Controls.Add(tabPageMenu);
            tabControlMcx.Controls.Add(tabPageAlm);
            tabControlMcx.Controls.Add(tabPageDI);
            tabControlMcx.Controls.Add(tabPageAI);
            tabControlMcx.Controls.Add(tabPageDO);
            tabControlMcx.Controls.Add(tabPageAO);
            tabControlMcx.Controls.Add(tabPageAppStrings);
            tabControlMcx.Controls.Add(tabPageFunc);
            tabControlMcx.Location = new Point(6, 160);
            tabControlMcx.Name = "tabControlMcx";
            tabControlMcx.SelectedIndex = 0;
            tabControlMcx.Size = new Size(994, 501);
            tabControlMcx.TabIndex = 0;
            tabControlMcx.Click += new EventHandler(tabControlMcx_Click);
            // 
            // tabPageCompile
            // 
            tabPageCompile.BackgroundImageLayout = ImageLayout.Center;
            tabPageCompile.Controls.Add(groupBox1);
            tabPageCompile.Controls.Add(labelMCX);
            tabPageCompile.Controls.Add(pictureBoxMCX);
            tabPageCompile.Controls.Add(pictureBox2);
            tabPageCompile.Location = new Point(4, 22);
            tabPageCompile.Name = "tabPageCompile";
            tabPageCompile.Padding = new Padding(3);
            tabPageCompile.Size = new Size(986, 475);
            tabPageCompile.TabIndex = 6;
            tabPageCompile.Text = "Compile & Upload";
            tabPageCompile.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(checkBoxMultiLang);
            groupBox1.Controls.Add(label9);
            groupBox1.Controls.Add(panelLanguageList);
            groupBox1.Controls.Add(btnSaveToC);
            groupBox1.Controls.Add(btn_Myk);
            groupBox1.Controls.Add(labelLanguageList);
            groupBox1.Controls.Add(btn_Upload);
            groupBox1.Controls.Add(btn_Simulator);
            groupBox1.Controls.Add(comboBoxLanguages);
            groupBox1.Location = new Point(508, 2);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(464, 287);
            groupBox1.TabIndex = 51;
            groupBox1.TabStop = false;
            // 
            // checkBoxMultiLang
            // 
            checkBoxMultiLang.AutoSize = true;
            checkBoxMultiLang.Checked = true;
            checkBoxMultiLang.CheckState = CheckState.Checked;
            checkBoxMultiLang.Location = new Point(31, 56);
            checkBoxMultiLang.Name = "checkBoxMultiLang";
            checkBoxMultiLang.Size = new Size(92, 17);
            checkBoxMultiLang.TabIndex = 52;
            checkBoxMultiLang.Text = "Multilanguage";
            checkBoxMultiLang.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            label9.Location = new Point(29, 12);
            label9.Name = "label9";
            label9.Size = new Size(170, 13);
            label9.TabIndex = 42;
            label9.Text = "Select working language";
            label9.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // panelLanguageList
            // 
            panelLanguageList.BackColor = Color.Gainsboro;
            panelLanguageList.BorderStyle = BorderStyle.FixedSingle;
            panelLanguageList.Controls.Add(listViewLanguages);
            panelLanguageList.Location = new Point(31, 90);
            panelLanguageList.Name = "panelLanguageList";
            panelLanguageList.Size = new Size(170, 191);
            panelLanguageList.TabIndex = 51;
            // 
            // listViewLanguages
            // 
            listViewLanguages.BackColor = Color.Beige;
            listViewLanguages.CheckBoxes = true;
            listViewLanguages.Columns.AddRange(new ColumnHeader[] { columnHeader1 });
            listViewLanguages.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            listViewLanguages.HideSelection = false;
            listViewLanguages.Location = new Point(3, 3);
            listViewLanguages.Name = "listViewLanguages";
            listViewLanguages.Size = new Size(162, 183);
            listViewLanguages.TabIndex = 49;
            listViewLanguages.UseCompatibleStateImageBehavior = false;
            listViewLanguages.View = View.Details;
            // 
            // columnHeader1
            // 
            columnHeader1.Text = "Language";
            columnHeader1.Width = 130;
            // 
            // btn_Myk
            // 
            btn_Myk.Image = (Image)resources.GetObject("btn_Myk.Image");
            btn_Myk.ImageAlign = ContentAlignment.MiddleLeft;
            btn_Myk.Location = new Point(256, 195);
            btn_Myk.Name = "btn_Myk";
            btn_Myk.Size = new Size(187, 42);
            btn_Myk.TabIndex = 46;
            btn_Myk.TabStop = false;
            btn_Myk.Text = "Copy Application To MyK";
            btn_Myk.TextAlign = ContentAlignment.MiddleRight;
            btn_Myk.UseVisualStyleBackColor = true;
            btn_Myk.Click += new EventHandler(btn_Myk_Click);
            // 
            // labelLanguageList
            // 
            labelLanguageList.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            labelLanguageList.Location = new Point(29, 74);
            labelLanguageList.Name = "labelLanguageList";
            labelLanguageList.Size = new Size(169, 16);
            labelLanguageList.TabIndex = 50;
            labelLanguageList.Text = "Select one or more languages";
            labelLanguageList.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // btn_Upload
            // 
            btn_Upload.Image = (Image)resources.GetObject("btn_Upload.Image");
            btn_Upload.ImageAlign = ContentAlignment.MiddleLeft;
            btn_Upload.Location = new Point(256, 147);
            btn_Upload.Name = "btn_Upload";
            btn_Upload.Size = new Size(187, 42);
            btn_Upload.TabIndex = 45;
            btn_Upload.TabStop = false;
            btn_Upload.Text = "Upload Into Device";
            btn_Upload.TextAlign = ContentAlignment.MiddleRight;
            btn_Upload.UseVisualStyleBackColor = true;
            btn_Upload.Click += new EventHandler(btn_Upload_Click);
            // 
            // btn_Simulator
            // 
            btn_Simulator.Image = (Image)resources.GetObject("btn_Simulator.Image");
            btn_Simulator.ImageAlign = ContentAlignment.MiddleLeft;
            btn_Simulator.Location = new Point(256, 99);
            btn_Simulator.Name = "btn_Simulator";
            btn_Simulator.Size = new Size(187, 42);
            btn_Simulator.TabIndex = 44;
            btn_Simulator.Text = "Start PC Simulator";
            btn_Simulator.TextAlign = ContentAlignment.MiddleRight;
            btn_Simulator.UseVisualStyleBackColor = true;
            btn_Simulator.Click += new EventHandler(btn_Simulator_Click);
            // 
            // comboBoxLanguages
            // 
            comboBoxLanguages.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxLanguages.FormattingEnabled = true;
            comboBoxLanguages.Location = new Point(31, 27);
            comboBoxLanguages.Name = "comboBoxLanguages";
            comboBoxLanguages.Size = new Size(170, 21);
            comboBoxLanguages.TabIndex = 40;
            comboBoxLanguages.SelectedIndexChanged += new EventHandler(comboBoxLanguages_SelectedIndexChanged);
            // 
            // labelMCX
            // 
            labelMCX.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            labelMCX.Location = new Point(380, 442);
            labelMCX.Name = "labelMCX";
            labelMCX.Size = new Size(211, 11);
            labelMCX.TabIndex = 43;
            labelMCX.Text = "- MCX08 -";
            labelMCX.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // pictureBoxMCX
            // 
            pictureBoxMCX.Image = EldaNix.Properties.Resources.MCX06C1;
            pictureBoxMCX.Location = new Point(380, 295);
            pictureBoxMCX.Name = "pictureBoxMCX";
            pictureBoxMCX.Size = new Size(211, 141);
            pictureBoxMCX.TabIndex = 40;
            pictureBoxMCX.TabStop = false;
            // 
            // pictureBox2
            // 
            pictureBox2.BorderStyle = BorderStyle.FixedSingle;
            pictureBox2.ErrorImage = null;
            pictureBox2.Image = (Image)resources.GetObject("pictureBox2.Image");
            pictureBox2.Location = new Point(6, 8);
            pictureBox2.Name = "pictureBox2";
            pictureBox2.Size = new Size(496, 281);
            pictureBox2.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBox2.TabIndex = 39;
            pictureBox2.TabStop = false;
            // 
            // tabPageMenu
            // 
            tabPageMenu.Controls.Add(splitContainerMenu);
            tabPageMenu.Location = new Point(4, 22);
            tabPageMenu.Name = "tabPageMenu";
            tabPageMenu.Padding = new Padding(3);
            tabPageMenu.Size = new Size(986, 475);
            tabPageMenu.TabIndex = 0;
            tabPageMenu.Text = "Menu & Parameters";
            tabPageMenu.UseVisualStyleBackColor = true;
            // 
            // splitContainerMenu
            // 
            splitContainerMenu.Location = new Point(0, 0);
            splitContainerMenu.Name = "splitContainerMenu";
            splitContainerMenu.Panel1.Controls.Add(treeViewMenu);
            splitContainerMenu.Panel2.Controls.Add(tabControlParamVar);
            splitContainerMenu.Size = new Size(992, 475);
            splitContainerMenu.SplitterDistance = 330;
            splitContainerMenu.TabIndex = 17;
            // 
            // treeViewMenu
            // 
            treeViewMenu.AllowDrop = true;
            treeViewMenu.BackColor = Color.Ivory;
            treeViewMenu.ContextMenuStrip = contextMenuStripTree;
            treeViewMenu.Dock = DockStyle.Fill;
            treeViewMenu.Font = new Font("Tahoma", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            treeViewMenu.ForeColor = Color.Black;
            treeViewMenu.HideSelection = false;
            treeViewMenu.ImageIndex = 0;
            treeViewMenu.ImageList = imgLstAlbero;
            treeViewMenu.Location = new Point(0, 0);
            treeViewMenu.Name = "treeViewMenu";
            treeViewMenu.SelectedImageIndex = 0;
            treeViewMenu.ShowNodeToolTips = true;
            treeViewMenu.Size = new Size(330, 475);
            treeViewMenu.TabIndex = 13;
            treeViewMenu.ItemDrag += new ItemDragEventHandler(treeViewMenu_ItemDrag);
            treeViewMenu.NodeMouseClick += new TreeNodeMouseClickEventHandler(treeViewMenu_NodeMouseClick);
            treeViewMenu.DragDrop += new DragEventHandler(treeViewMenu_DragDrop);
            treeViewMenu.DragOver += new DragEventHandler(treeViewMenu_DragOver);
            // 
            // contextMenuStripTree
            // 
            contextMenuStripTree.Items.AddRange(new ToolStripItem[] { toolStripMenuItemAddMenu, toolStripMenuItemAddSubMenu, toolStripMenuItemEditMenu, toolStripSeparator4, toolStripMenuItemAddParam, toolStripMenuItemAddParamLink, toolStripMenuItemRemove, toolStripSeparator3, toolStripMenuItemExpandNode, toolStripMenuItemCollapseNode, toolStripMenuItemEspandi, toolStripMenuItemComprimi, toolStripSeparator9, toolStripMenuItemSortParam, toolStripMenuItemInitMenuVar });
            contextMenuStripTree.Name = "contextMenuStripTree";
            contextMenuStripTree.Size = new Size(211, 286);
            // 
            // toolStripMenuItemAddMenu
            // 
            toolStripMenuItemAddMenu.Name = "toolStripMenuItemAddMenu";
            toolStripMenuItemAddMenu.Size = new Size(210, 22);
            toolStripMenuItemAddMenu.Text = "Add menu";
            toolStripMenuItemAddMenu.Click += new EventHandler(toolStripMenuItemAddMenu_Click);
            // 
            // toolStripMenuItemAddSubMenu
            // 
            toolStripMenuItemAddSubMenu.Name = "toolStripMenuItemAddSubMenu";
            toolStripMenuItemAddSubMenu.Size = new Size(210, 22);
            toolStripMenuItemAddSubMenu.Text = "Add submenu";
            toolStripMenuItemAddSubMenu.Click += new EventHandler(toolStripMenuItemAddSubMenu_Click);
            // 
            // toolStripMenuItemEditMenu
            // 
            toolStripMenuItemEditMenu.Name = "toolStripMenuItemEditMenu";
            toolStripMenuItemEditMenu.Size = new Size(210, 22);
            toolStripMenuItemEditMenu.Text = "Edit menu";
            toolStripMenuItemEditMenu.Click += new EventHandler(toolStripMenuItemEditMenu_Click);
            // 
            // toolStripSeparator4
            // 
            toolStripSeparator4.Name = "toolStripSeparator4";
            toolStripSeparator4.Size = new Size(207, 6);
            // 
            // toolStripMenuItemAddParam
            // 
            toolStripMenuItemAddParam.Name = "toolStripMenuItemAddParam";
            toolStripMenuItemAddParam.Size = new Size(210, 22);
            toolStripMenuItemAddParam.Text = "Add Parameter";
            toolStripMenuItemAddParam.Click += new EventHandler(toolStripMenuItemAddParam_Click);
            // 
            // toolStripMenuItemAddParamLink
            // 
            toolStripMenuItemAddParamLink.Name = "toolStripMenuItemAddParamLink";
            toolStripMenuItemAddParamLink.Size = new Size(210, 22);
            toolStripMenuItemAddParamLink.Text = "Link Parameter";
            toolStripMenuItemAddParamLink.Click += new EventHandler(toolStripMenuItemAddParamLink_Click);
            // 
            // toolStripMenuItemRemove
            // 
            toolStripMenuItemRemove.Name = "toolStripMenuItemRemove";
            toolStripMenuItemRemove.Size = new Size(210, 22);
            toolStripMenuItemRemove.Text = "Remove menu/parameter";
            toolStripMenuItemRemove.Click += new EventHandler(toolStripMenuItemRemove_Click);
            // 
            // toolStripSeparator3
            // 
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new Size(207, 6);
            // 
            // toolStripMenuItemExpandNode
            // 
            toolStripMenuItemExpandNode.Name = "toolStripMenuItemExpandNode";
            toolStripMenuItemExpandNode.Size = new Size(210, 22);
            toolStripMenuItemExpandNode.Text = "Expand Selected Node";
            toolStripMenuItemExpandNode.Click += new EventHandler(toolStripMenuItemExpandNode_Click);
            // 
            // toolStripMenuItemCollapseNode
            // 
            toolStripMenuItemCollapseNode.Name = "toolStripMenuItemCollapseNode";
            toolStripMenuItemCollapseNode.Size = new Size(210, 22);
            toolStripMenuItemCollapseNode.Text = "Collapse Selected Node";
            toolStripMenuItemCollapseNode.Click += new EventHandler(toolStripMenuItemCollapseNode_Click);
            // 
            // toolStripMenuItemEspandi
            // 
            toolStripMenuItemEspandi.Name = "toolStripMenuItemEspandi";
            toolStripMenuItemEspandi.Size = new Size(210, 22);
            toolStripMenuItemEspandi.Text = "Expand all";
            toolStripMenuItemEspandi.Click += new EventHandler(toolStripMenuItemEspandi_Click);
            // 
            // toolStripMenuItemComprimi
            // 
            toolStripMenuItemComprimi.Name = "toolStripMenuItemComprimi";
            toolStripMenuItemComprimi.Size = new Size(210, 22);
            toolStripMenuItemComprimi.Text = "Collapse all";
            toolStripMenuItemComprimi.Click += new EventHandler(toolStripMenuItemComprimi_Click);
            // 
            // toolStripSeparator9
            // 
            toolStripSeparator9.Name = "toolStripSeparator9";
            toolStripSeparator9.Size = new Size(207, 6);
            // 
            // toolStripMenuItemSortParam
            // 
            toolStripMenuItemSortParam.Name = "toolStripMenuItemSortParam";
            toolStripMenuItemSortParam.Size = new Size(210, 22);
            toolStripMenuItemSortParam.Text = "Sort Parameter List";
            toolStripMenuItemSortParam.Click += new EventHandler(toolStripMenuItemSortParam_Click);
            // 
            // toolStripMenuItemInitMenuVar
            // 
            toolStripMenuItemInitMenuVar.Name = "toolStripMenuItemInitMenuVar";
            toolStripMenuItemInitMenuVar.Size = new Size(210, 22);
            toolStripMenuItemInitMenuVar.Text = "Initialize Menu Variables";
            toolStripMenuItemInitMenuVar.Click += new EventHandler(toolStripMenuItemInitMenuVar_Click);
            // 
            // tabControlParamVar
            // 
            tabControlParamVar.Controls.Add(tabPageParam);
            tabControlParamVar.Location = new Point(3, 3);
            tabControlParamVar.Name = "tabControlParamVar";
            tabControlParamVar.SelectedIndex = 0;
            tabControlParamVar.Size = new Size(334, 285);
            tabControlParamVar.TabIndex = 16;
            // 
            // tabPageParam
            // 
            tabPageParam.Controls.Add(comboBoxParam);
            tabPageParam.Controls.Add(dataGridViewParam);
            tabPageParam.Location = new Point(4, 22);
            tabPageParam.Name = "tabPageParam";
            tabPageParam.Padding = new Padding(3);
            tabPageParam.Size = new Size(326, 259);
            tabPageParam.TabIndex = 0;
            tabPageParam.Text = "Parameters";
            tabPageParam.UseVisualStyleBackColor = true;
            // 
            // comboBoxParam
            // 
            comboBoxParam.BackColor = Color.White;
            comboBoxParam.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxParam.FlatStyle = FlatStyle.Popup;
            comboBoxParam.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            comboBoxParam.ForeColor = Color.Black;
            comboBoxParam.FormattingEnabled = true;
            comboBoxParam.Location = new Point(114, 74);
            comboBoxParam.Name = "comboBoxParam";
            comboBoxParam.Size = new Size(95, 21);
            comboBoxParam.TabIndex = 15;
            comboBoxParam.Visible = false;
            comboBoxParam.SelectedIndexChanged += new EventHandler(comboBoxParam_SelectedIndexChanged);
            // 
            // dataGridViewParam
            // 
            dataGridViewParam.AllowUserToAddRows = false;
            dataGridViewParam.AllowUserToDeleteRows = false;
            dataGridViewParam.AllowUserToResizeRows = false;
            dataGridViewParam.BackgroundColor = Color.MintCream;
            dataGridViewParam.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            dataGridViewParam.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle40.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle40.BackColor = SystemColors.Control;
            dataGridViewCellStyle40.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle40.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle40.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle40.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle40.WrapMode = DataGridViewTriState.True;
            dataGridViewParam.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle40;
            dataGridViewParam.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewParam.Columns.AddRange(new DataGridViewColumn[] { ColumnLabel, ColumnDescr, ColumnParMin, ColumnParMax, ColumnValue, ColumnUnit, ColumnParDecimals, ColumnLevel, ColumnEnabled, WritebleInON, ColumnVisibility, ColumnEnumList, ColumnBroadcast, ColumnNotes, ColumnModbusAddr, ColumnStatusVar, ColumnDataType, ColumnGateway, ColumnFunctionality, ColumnVarName, ColumnHistory, ColumnEDFGroup, ColumnEDFRO, ColumnEDFXmlTag, ColumnEDFAppMode, ColumnEDFDescr, OEMToolDefaultValueColumn, AvoidBackupColumn });
            dataGridViewParam.ContextMenuStrip = contextMenuParameters;
            dataGridViewCellStyle41.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle41.BackColor = SystemColors.Window;
            dataGridViewCellStyle41.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle41.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle41.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle41.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle41.WrapMode = DataGridViewTriState.False;
            dataGridViewParam.DefaultCellStyle = dataGridViewCellStyle41;
            dataGridViewParam.Dock = DockStyle.Fill;
            dataGridViewParam.Location = new Point(3, 3);
            dataGridViewParam.MultiSelect = false;
            dataGridViewParam.Name = "dataGridViewParam";
            dataGridViewParam.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle42.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle42.BackColor = SystemColors.Control;
            dataGridViewCellStyle42.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle42.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle42.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle42.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle42.WrapMode = DataGridViewTriState.True;
            dataGridViewParam.RowHeadersDefaultCellStyle = dataGridViewCellStyle42;
            dataGridViewParam.RowHeadersVisible = false;
            dataGridViewParam.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewParam.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dataGridViewParam.Size = new Size(320, 253);
            dataGridViewParam.TabIndex = 14;
            dataGridViewParam.CellBeginEdit += new DataGridViewCellCancelEventHandler(dataGridViewParam_CellBeginEdit);
            dataGridViewParam.CellEnter += new DataGridViewCellEventHandler(dataGridViewParam_CellEnter);
            dataGridViewParam.CellMouseDoubleClick += new DataGridViewCellMouseEventHandler(dataGridViewParam_CellMouseDoubleClick);
            dataGridViewParam.CellMouseDown += new DataGridViewCellMouseEventHandler(dataGridViewParam_CellMouseDown);
            dataGridViewParam.CellValidating += new DataGridViewCellValidatingEventHandler(dataGridViewParam_CellValidating);
            dataGridViewParam.CellValueChanged += new DataGridViewCellEventHandler(dataGridViewParam_CellValueChanged);
            dataGridViewParam.ColumnWidthChanged += new DataGridViewColumnEventHandler(dataGridViewParam_ColumnWidthChanged);
            dataGridViewParam.CurrentCellDirtyStateChanged += new EventHandler(dataGridViewParam_CurrentCellDirtyStateChanged);
            dataGridViewParam.Scroll += new ScrollEventHandler(dataGridViewParam_Scroll);
            dataGridViewParam.KeyDown += new KeyEventHandler(dataGridViewParam_KeyDown);
            // 
            // ColumnLabel
            // 
            dataGridViewCellStyle43.Alignment = DataGridViewContentAlignment.MiddleLeft;
            ColumnLabel.DefaultCellStyle = dataGridViewCellStyle43;
            ColumnLabel.Frozen = true;
            ColumnLabel.HeaderText = "Label";
            ColumnLabel.MaxInputLength = 4;
            ColumnLabel.Name = "ColumnLabel";
            ColumnLabel.SortMode = DataGridViewColumnSortMode.NotSortable;
            ColumnLabel.Width = 50;
            // 
            // ColumnDescr
            // 
            ColumnDescr.Frozen = true;
            ColumnDescr.HeaderText = "Description";
            ColumnDescr.Name = "ColumnDescr";
            ColumnDescr.SortMode = DataGridViewColumnSortMode.NotSortable;
            ColumnDescr.Width = 210;
            // 
            // ColumnParMin
            // 
            dataGridViewCellStyle44.Alignment = DataGridViewContentAlignment.MiddleCenter;
            ColumnParMin.DefaultCellStyle = dataGridViewCellStyle44;
            ColumnParMin.HeaderText = "Min";
            ColumnParMin.Name = "ColumnParMin";
            ColumnParMin.SortMode = DataGridViewColumnSortMode.NotSortable;
            ColumnParMin.Width = 50;
            // 
            // ColumnParMax
            // 
            dataGridViewCellStyle45.Alignment = DataGridViewContentAlignment.MiddleCenter;
            ColumnParMax.DefaultCellStyle = dataGridViewCellStyle45;
            ColumnParMax.HeaderText = "Max";
            ColumnParMax.Name = "ColumnParMax";
            ColumnParMax.SortMode = DataGridViewColumnSortMode.NotSortable;
            ColumnParMax.Width = 50;
            // 
            // ColumnValue
            // 
            dataGridViewCellStyle46.Alignment = DataGridViewContentAlignment.MiddleCenter;
            ColumnValue.DefaultCellStyle = dataGridViewCellStyle46;
            ColumnValue.HeaderText = "Value";
            ColumnValue.Name = "ColumnValue";
            ColumnValue.Resizable = DataGridViewTriState.True;
            ColumnValue.SortMode = DataGridViewColumnSortMode.NotSortable;
            ColumnValue.Width = 90;
            // 
            // ColumnUnit
            // 
            dataGridViewCellStyle47.Alignment = DataGridViewContentAlignment.MiddleCenter;
            ColumnUnit.DefaultCellStyle = dataGridViewCellStyle47;
            ColumnUnit.HeaderText = "Unit";
            ColumnUnit.Name = "ColumnUnit";
            ColumnUnit.SortMode = DataGridViewColumnSortMode.NotSortable;
            ColumnUnit.Width = 50;
            // 
            // ColumnParDecimals
            // 
            dataGridViewCellStyle48.Alignment = DataGridViewContentAlignment.MiddleCenter;
            ColumnParDecimals.DefaultCellStyle = dataGridViewCellStyle48;
            ColumnParDecimals.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            ColumnParDecimals.FlatStyle = FlatStyle.Popup;
            ColumnParDecimals.HeaderText = "Decimals";
            ColumnParDecimals.Items.AddRange(new object[] { "0", "1", "2", "3" });
            ColumnParDecimals.Name = "ColumnParDecimals";
            ColumnParDecimals.Width = 60;
            // 
            // ColumnLevel
            // 
            dataGridViewCellStyle49.Alignment = DataGridViewContentAlignment.MiddleCenter;
            ColumnLevel.DefaultCellStyle = dataGridViewCellStyle49;
            ColumnLevel.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            ColumnLevel.FlatStyle = FlatStyle.Popup;
            ColumnLevel.HeaderText = "Level (R - W)";
            ColumnLevel.Name = "ColumnLevel";
            ColumnLevel.Width = 80;
            // 
            // ColumnEnabled
            // 
            ColumnEnabled.HeaderText = "Enabled";
            ColumnEnabled.Name = "ColumnEnabled";
            ColumnEnabled.Resizable = DataGridViewTriState.True;
            ColumnEnabled.Width = 50;
            // 
            // WritebleInON
            // 
            WritebleInON.HeaderText = "Writeb. in ON";
            WritebleInON.Name = "WritebleInON";
            WritebleInON.Width = 80;
            // 
            // ColumnVisibility
            // 
            ColumnVisibility.HeaderText = "Visibility";
            ColumnVisibility.Name = "ColumnVisibility";
            ColumnVisibility.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // ColumnEnumList
            // 
            ColumnEnumList.HeaderText = "Enumeration";
            ColumnEnumList.Name = "ColumnEnumList";
            ColumnEnumList.Resizable = DataGridViewTriState.True;
            ColumnEnumList.SortMode = DataGridViewColumnSortMode.NotSortable;
            ColumnEnumList.Width = 150;
            // 
            // ColumnBroadcast
            // 
            ColumnBroadcast.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            ColumnBroadcast.FlatStyle = FlatStyle.Flat;
            ColumnBroadcast.HeaderText = "Broadcast";
            ColumnBroadcast.Items.AddRange(new object[] { "0", "1" });
            ColumnBroadcast.Name = "ColumnBroadcast";
            ColumnBroadcast.Width = 60;
            // 
            // ColumnNotes
            // 
            ColumnNotes.HeaderText = "Notes";
            ColumnNotes.Name = "ColumnNotes";
            ColumnNotes.SortMode = DataGridViewColumnSortMode.NotSortable;
            ColumnNotes.Width = 200;
            // 
            // ColumnModbusAddr
            // 
            dataGridViewCellStyle50.Alignment = DataGridViewContentAlignment.MiddleCenter;
            ColumnModbusAddr.DefaultCellStyle = dataGridViewCellStyle50;
            ColumnModbusAddr.HeaderText = "Modbus Address (ADU)";
            ColumnModbusAddr.Name = "ColumnModbusAddr";
            ColumnModbusAddr.SortMode = DataGridViewColumnSortMode.NotSortable;
            ColumnModbusAddr.Width = 130;
            // 
            // ColumnStatusVar
            // 
            ColumnStatusVar.HeaderText = "Status Var";
            ColumnStatusVar.Name = "ColumnStatusVar";
            ColumnStatusVar.Width = 80;
            // 
            // ColumnDataType
            // 
            ColumnDataType.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            ColumnDataType.FlatStyle = FlatStyle.Popup;
            ColumnDataType.HeaderText = "Data Type";
            ColumnDataType.Name = "ColumnDataType";
            ColumnDataType.Width = 80;
            // 
            // ColumnGateway
            // 
            ColumnGateway.HeaderText = "Gateway";
            ColumnGateway.Name = "ColumnGateway";
            ColumnGateway.Width = 80;
            // 
            // ColumnFunctionality
            // 
            dataGridViewCellStyle51.Alignment = DataGridViewContentAlignment.MiddleCenter;
            ColumnFunctionality.DefaultCellStyle = dataGridViewCellStyle51;
            ColumnFunctionality.HeaderText = "Functionality";
            ColumnFunctionality.Name = "ColumnFunctionality";
            ColumnFunctionality.SortMode = DataGridViewColumnSortMode.NotSortable;
            ColumnFunctionality.Width = 160;
            // 
            // ColumnVarName
            // 
            ColumnVarName.HeaderText = "Variable Name";
            ColumnVarName.Name = "ColumnVarName";
            ColumnVarName.SortMode = DataGridViewColumnSortMode.NotSortable;
            ColumnVarName.Width = 160;
            // 
            // ColumnHistory
            // 
            ColumnHistory.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            ColumnHistory.HeaderText = "History";
            ColumnHistory.Name = "ColumnHistory";
            ColumnHistory.Visible = false;
            // 
            // ColumnEDFGroup
            // 
            ColumnEDFGroup.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            ColumnEDFGroup.FlatStyle = FlatStyle.Popup;
            ColumnEDFGroup.HeaderText = "EDF Group";
            ColumnEDFGroup.Name = "ColumnEDFGroup";
            ColumnEDFGroup.Visible = false;
            ColumnEDFGroup.Width = 66;
            // 
            // ColumnEDFRO
            // 
            ColumnEDFRO.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            ColumnEDFRO.HeaderText = "EDF r/o";
            ColumnEDFRO.Name = "ColumnEDFRO";
            ColumnEDFRO.Resizable = DataGridViewTriState.True;
            ColumnEDFRO.Visible = false;
            // 
            // ColumnEDFXmlTag
            // 
            ColumnEDFXmlTag.HeaderText = "XML Tag";
            ColumnEDFXmlTag.Name = "ColumnEDFXmlTag";
            ColumnEDFXmlTag.SortMode = DataGridViewColumnSortMode.NotSortable;
            ColumnEDFXmlTag.Visible = false;
            // 
            // ColumnEDFAppMode
            // 
            ColumnEDFAppMode.HeaderText = "EDF AppMode";
            ColumnEDFAppMode.Name = "ColumnEDFAppMode";
            ColumnEDFAppMode.SortMode = DataGridViewColumnSortMode.NotSortable;
            ColumnEDFAppMode.Visible = false;
            // 
            // ColumnEDFDescr
            // 
            ColumnEDFDescr.HeaderText = "EDF Description";
            ColumnEDFDescr.Name = "ColumnEDFDescr";
            ColumnEDFDescr.SortMode = DataGridViewColumnSortMode.NotSortable;
            ColumnEDFDescr.Visible = false;
            // 
            // OEMToolDefaultValueColumn
            // 
            dataGridViewCellStyle52.Alignment = DataGridViewContentAlignment.MiddleCenter;
            OEMToolDefaultValueColumn.DefaultCellStyle = dataGridViewCellStyle52;
            OEMToolDefaultValueColumn.HeaderText = "Default";
            OEMToolDefaultValueColumn.Name = "OEMToolDefaultValueColumn";
            OEMToolDefaultValueColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            OEMToolDefaultValueColumn.Visible = false;
            // 
            // AvoidBackupColumn
            // 
            AvoidBackupColumn.HeaderText = "Avoid Backup";
            AvoidBackupColumn.Name = "AvoidBackupColumn";
            AvoidBackupColumn.Resizable = DataGridViewTriState.True;
            AvoidBackupColumn.Visible = false;
            // 
            // contextMenuParameters
            // 
            contextMenuParameters.Items.AddRange(new ToolStripItem[] { toolStripMenuItemSearchParam, toolStripSeparator20, toolStripMenuItemSelectAllParam, toolStripMenuItemUnselectAllParam, toolStripSeparator21, toolStripMenuItemResetModbusAddressForParameters, mnuParamsHelp });
            contextMenuParameters.Name = "contextMenuParameters";
            contextMenuParameters.Size = new Size(290, 126);
            // 
            // toolStripMenuItemSearchParam
            // 
            toolStripMenuItemSearchParam.Name = "toolStripMenuItemSearchParam";
            toolStripMenuItemSearchParam.ShortcutKeys = Keys.Control | Keys.F;
            toolStripMenuItemSearchParam.Size = new Size(289, 22);
            toolStripMenuItemSearchParam.Text = "Find...";
            toolStripMenuItemSearchParam.Click += new EventHandler(toolStripMenuItemSearchParam_Click);
            // 
            // toolStripSeparator20
            // 
            toolStripSeparator20.Name = "toolStripSeparator20";
            toolStripSeparator20.Size = new Size(286, 6);
            // 
            // toolStripMenuItemSelectAllParam
            // 
            toolStripMenuItemSelectAllParam.Name = "toolStripMenuItemSelectAllParam";
            toolStripMenuItemSelectAllParam.Size = new Size(289, 22);
            toolStripMenuItemSelectAllParam.Text = "Select All Parameters for Gateway";
            toolStripMenuItemSelectAllParam.Click += new EventHandler(toolStripMenuItemSelectAllParam_Click);
            // 
            // toolStripMenuItemUnselectAllParam
            // 
            toolStripMenuItemUnselectAllParam.Name = "toolStripMenuItemUnselectAllParam";
            toolStripMenuItemUnselectAllParam.Size = new Size(289, 22);
            toolStripMenuItemUnselectAllParam.Text = "Unselect All Parameters for Gateway";
            toolStripMenuItemUnselectAllParam.Click += new EventHandler(toolStripMenuItemUnselectAllParam_Click);
            // 
            // toolStripSeparator21
            // 
            toolStripSeparator21.Name = "toolStripSeparator21";
            toolStripSeparator21.Size = new Size(286, 6);
            // 
            // toolStripMenuItemResetModbusAddressForParameters
            // 
            toolStripMenuItemResetModbusAddressForParameters.Name = "toolStripMenuItemResetModbusAddressForParameters";
            toolStripMenuItemResetModbusAddressForParameters.Size = new Size(289, 22);
            toolStripMenuItemResetModbusAddressForParameters.Text = "Reset Modbus Address for all Parameters";
            toolStripMenuItemResetModbusAddressForParameters.Click += new EventHandler(toolStripMenuItemResetModbusAddressForParameters_Click);
            // 
            // mnuParamsHelp
            // 
            mnuParamsHelp.Name = "mnuParamsHelp";
            mnuParamsHelp.Size = new Size(289, 22);
            mnuParamsHelp.Text = "Help";
            mnuParamsHelp.Visible = false;
            mnuParamsHelp.Click += new EventHandler(mnuParamsHelp_Click);
            // 
            // tabPageAlm
            // 
            tabPageAlm.Controls.Add(dataGridViewAlarms);
            tabPageAlm.Location = new Point(4, 22);
            tabPageAlm.Name = "tabPageAlm";
            tabPageAlm.Size = new Size(986, 475);
            tabPageAlm.TabIndex = 8;
            tabPageAlm.Text = "Alarms";
            tabPageAlm.UseVisualStyleBackColor = true;
            // 
            // dataGridViewAlarms
            // 
            dataGridViewAlarms.AllowDrop = true;
            dataGridViewAlarms.AllowUserToAddRows = false;
            dataGridViewAlarms.AllowUserToDeleteRows = false;
            dataGridViewAlarms.AllowUserToResizeRows = false;
            dataGridViewAlarms.BackgroundColor = Color.MintCream;
            dataGridViewAlarms.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            dataGridViewAlarms.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle53.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle53.BackColor = SystemColors.Control;
            dataGridViewCellStyle53.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle53.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle53.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle53.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle53.WrapMode = DataGridViewTriState.True;
            dataGridViewAlarms.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle53;
            dataGridViewAlarms.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewAlarms.Columns.AddRange(new DataGridViewColumn[] { AlarmGridColumn1, AlarmGridColumn2, AlarmGridColumn3, AlarmGridColumn4, AlarmGridColumn5, AlarmGridColumn6, AlarmGridColumn7, AlarmGridColumn8, AlarmGridColumn9, AlarmGridColumn10, AlarmGridColumn11, AlarmGridColumn19, AlarmGridColumn18, AlarmGridColumn12, AlarmGridColumn13, AlarmGridColumn14, AlarmGridColumn15, AlarmGridColumn16, AlarmGridColumn17, AlarmLiveStatus });
            dataGridViewAlarms.ContextMenuStrip = contextMenuStripAlarms;
            dataGridViewCellStyle54.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle54.BackColor = SystemColors.Window;
            dataGridViewCellStyle54.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle54.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle54.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle54.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle54.WrapMode = DataGridViewTriState.False;
            dataGridViewAlarms.DefaultCellStyle = dataGridViewCellStyle54;
            dataGridViewAlarms.Location = new Point(1, 2);
            dataGridViewAlarms.MultiSelect = false;
            dataGridViewAlarms.Name = "dataGridViewAlarms";
            dataGridViewAlarms.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle55.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle55.BackColor = SystemColors.Control;
            dataGridViewCellStyle55.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle55.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle55.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle55.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle55.WrapMode = DataGridViewTriState.True;
            dataGridViewAlarms.RowHeadersDefaultCellStyle = dataGridViewCellStyle55;
            dataGridViewAlarms.RowHeadersVisible = false;
            dataGridViewAlarms.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewAlarms.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dataGridViewAlarms.Size = new Size(986, 469);
            dataGridViewAlarms.TabIndex = 17;
            dataGridViewAlarms.CellValueChanged += new DataGridViewCellEventHandler(dataGridViewAlarms_CellValueChanged);
            dataGridViewAlarms.SelectionChanged += new EventHandler(dataGridViewAlarms_SelectionChanged);
            // 
            // AlarmGridColumn1
            // 
            AlarmGridColumn1.Frozen = true;
            AlarmGridColumn1.HeaderText = "Code";
            AlarmGridColumn1.Name = "AlarmGridColumn1";
            AlarmGridColumn1.SortMode = DataGridViewColumnSortMode.NotSortable;
            AlarmGridColumn1.Width = 50;
            // 
            // AlarmGridColumn2
            // 
            AlarmGridColumn2.HeaderText = "Description";
            AlarmGridColumn2.Name = "AlarmGridColumn2";
            AlarmGridColumn2.SortMode = DataGridViewColumnSortMode.NotSortable;
            AlarmGridColumn2.Width = 230;
            // 
            // AlarmGridColumn3
            // 
            AlarmGridColumn3.HeaderText = "Enable";
            AlarmGridColumn3.Name = "AlarmGridColumn3";
            AlarmGridColumn3.Resizable = DataGridViewTriState.True;
            AlarmGridColumn3.SortMode = DataGridViewColumnSortMode.NotSortable;
            AlarmGridColumn3.Width = 60;
            // 
            // AlarmGridColumn4
            // 
            AlarmGridColumn4.HeaderText = "Reset Type";
            AlarmGridColumn4.Name = "AlarmGridColumn4";
            AlarmGridColumn4.SortMode = DataGridViewColumnSortMode.NotSortable;
            AlarmGridColumn4.Width = 60;
            // 
            // AlarmGridColumn5
            // 
            AlarmGridColumn5.HeaderText = "Period";
            AlarmGridColumn5.Name = "AlarmGridColumn5";
            AlarmGridColumn5.SortMode = DataGridViewColumnSortMode.NotSortable;
            AlarmGridColumn5.Width = 60;
            // 
            // AlarmGridColumn6
            // 
            AlarmGridColumn6.HeaderText = "Startup Delay";
            AlarmGridColumn6.Name = "AlarmGridColumn6";
            AlarmGridColumn6.SortMode = DataGridViewColumnSortMode.NotSortable;
            AlarmGridColumn6.Width = 60;
            // 
            // AlarmGridColumn7
            // 
            AlarmGridColumn7.HeaderText = "Steady Delay";
            AlarmGridColumn7.Name = "AlarmGridColumn7";
            AlarmGridColumn7.SortMode = DataGridViewColumnSortMode.NotSortable;
            AlarmGridColumn7.Width = 60;
            // 
            // AlarmGridColumn8
            // 
            AlarmGridColumn8.HeaderText = "Active in OFF";
            AlarmGridColumn8.Name = "AlarmGridColumn8";
            AlarmGridColumn8.Width = 80;
            // 
            // AlarmGridColumn9
            // 
            AlarmGridColumn9.HeaderText = "Alarm Relay";
            AlarmGridColumn9.Name = "AlarmGridColumn9";
            AlarmGridColumn9.Width = 80;
            // 
            // AlarmGridColumn10
            // 
            AlarmGridColumn10.HeaderText = "Warning Relay";
            AlarmGridColumn10.Name = "AlarmGridColumn10";
            AlarmGridColumn10.Width = 80;
            // 
            // AlarmGridColumn11
            // 
            AlarmGridColumn11.HeaderText = "Buzzer";
            AlarmGridColumn11.Name = "AlarmGridColumn11";
            AlarmGridColumn11.Width = 80;
            // 
            // AlarmGridColumn19
            // 
            dataGridViewCellStyle56.Alignment = DataGridViewContentAlignment.MiddleCenter;
            AlarmGridColumn19.DefaultCellStyle = dataGridViewCellStyle56;
            AlarmGridColumn19.HeaderText = "Modbus Address (ADU)";
            AlarmGridColumn19.Name = "AlarmGridColumn19";
            AlarmGridColumn19.SortMode = DataGridViewColumnSortMode.NotSortable;
            AlarmGridColumn19.Width = 160;
            // 
            // AlarmGridColumn18
            // 
            dataGridViewCellStyle57.Alignment = DataGridViewContentAlignment.MiddleCenter;
            AlarmGridColumn18.DefaultCellStyle = dataGridViewCellStyle57;
            AlarmGridColumn18.HeaderText = "Functionality";
            AlarmGridColumn18.Name = "AlarmGridColumn18";
            AlarmGridColumn18.SortMode = DataGridViewColumnSortMode.NotSortable;
            AlarmGridColumn18.Width = 160;
            // 
            // AlarmGridColumn12
            // 
            AlarmGridColumn12.HeaderText = "Variable Name";
            AlarmGridColumn12.Name = "AlarmGridColumn12";
            AlarmGridColumn12.SortMode = DataGridViewColumnSortMode.NotSortable;
            AlarmGridColumn12.Width = 160;
            // 
            // AlarmGridColumn13
            // 
            dataGridViewCellStyle58.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle58.BackColor = Color.Lavender;
            AlarmGridColumn13.DefaultCellStyle = dataGridViewCellStyle58;
            AlarmGridColumn13.FlatStyle = FlatStyle.Flat;
            AlarmGridColumn13.HeaderText = "Circuit/System";
            AlarmGridColumn13.Items.AddRange(new object[] { "NO", "SYSTEM", "CIRCUIT", "CIRCUIT 1", "CIRCUIT 2", "CIRCUIT 3", "CIRCUIT 4", "CIRCUIT 5", "CIRCUIT 6", "CIRCUIT 7", "CIRCUIT 8" });
            AlarmGridColumn13.Name = "AlarmGridColumn13";
            AlarmGridColumn13.Resizable = DataGridViewTriState.True;
            AlarmGridColumn13.Width = 110;
            // 
            // AlarmGridColumn14
            // 
            dataGridViewCellStyle59.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle59.BackColor = Color.Lavender;
            AlarmGridColumn14.DefaultCellStyle = dataGridViewCellStyle59;
            AlarmGridColumn14.FlatStyle = FlatStyle.Flat;
            AlarmGridColumn14.HeaderText = "Compressors";
            AlarmGridColumn14.Items.AddRange(new object[] { "-", "OFF", "INTERLOCK" });
            AlarmGridColumn14.Name = "AlarmGridColumn14";
            AlarmGridColumn14.Resizable = DataGridViewTriState.True;
            AlarmGridColumn14.Width = 110;
            // 
            // AlarmGridColumn15
            // 
            dataGridViewCellStyle60.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle60.BackColor = Color.Lavender;
            AlarmGridColumn15.DefaultCellStyle = dataGridViewCellStyle60;
            AlarmGridColumn15.FlatStyle = FlatStyle.Flat;
            AlarmGridColumn15.HeaderText = "Fan/Pump Evap.";
            AlarmGridColumn15.Items.AddRange(new object[] { "-", "OFF" });
            AlarmGridColumn15.Name = "AlarmGridColumn15";
            AlarmGridColumn15.Resizable = DataGridViewTriState.True;
            AlarmGridColumn15.Width = 110;
            // 
            // AlarmGridColumn16
            // 
            dataGridViewCellStyle61.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle61.BackColor = Color.Lavender;
            AlarmGridColumn16.DefaultCellStyle = dataGridViewCellStyle61;
            AlarmGridColumn16.FlatStyle = FlatStyle.Flat;
            AlarmGridColumn16.HeaderText = "Fan/Pump Cond.";
            AlarmGridColumn16.Items.AddRange(new object[] { "-", "OFF" });
            AlarmGridColumn16.Name = "AlarmGridColumn16";
            AlarmGridColumn16.Resizable = DataGridViewTriState.True;
            AlarmGridColumn16.Width = 110;
            // 
            // AlarmGridColumn17
            // 
            dataGridViewCellStyle62.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle62.BackColor = Color.Lavender;
            AlarmGridColumn17.DefaultCellStyle = dataGridViewCellStyle62;
            AlarmGridColumn17.FlatStyle = FlatStyle.Flat;
            AlarmGridColumn17.HeaderText = "Heaters";
            AlarmGridColumn17.Items.AddRange(new object[] { "-", "OFF" });
            AlarmGridColumn17.Name = "AlarmGridColumn17";
            AlarmGridColumn17.Resizable = DataGridViewTriState.True;
            AlarmGridColumn17.Width = 110;
            // 
            // AlarmLiveStatus
            // 
            AlarmLiveStatus.HeaderText = "Status";
            AlarmLiveStatus.Name = "AlarmLiveStatus";
            AlarmLiveStatus.ReadOnly = true;
            AlarmLiveStatus.SortMode = DataGridViewColumnSortMode.NotSortable;
            AlarmLiveStatus.Visible = false;
            // 
            // contextMenuStripAlarms
            // 
            contextMenuStripAlarms.Items.AddRange(new ToolStripItem[] { toolStripMenuFindAlarm, toolStripMenuAlarmsAdd, toolStripMenuAlarmsInsert, toolStripMenuAlarmsCopy, toolStripMenuAlarmsPaste, toolStripMenuAlarmsRemove, toolStripMenuAlarmsCopyDesc, toolStripSeparator22, toolStripMenuItemResetModbusAddressForAlarms });
            contextMenuStripAlarms.Name = "contextMenuStripGrid";
            contextMenuStripAlarms.Size = new Size(268, 186);
            // 
            // toolStripMenuFindAlarm
            // 
            toolStripMenuFindAlarm.Name = "toolStripMenuFindAlarm";
            toolStripMenuFindAlarm.ShortcutKeys = Keys.Control | Keys.F;
            toolStripMenuFindAlarm.Size = new Size(267, 22);
            toolStripMenuFindAlarm.Text = "Find...";
            toolStripMenuFindAlarm.Click += new EventHandler(toolStripMenuFindAlarm_Click);
            // 
            // toolStripMenuAlarmsAdd
            // 
            toolStripMenuAlarmsAdd.Name = "toolStripMenuAlarmsAdd";
            toolStripMenuAlarmsAdd.Size = new Size(267, 22);
            toolStripMenuAlarmsAdd.Text = "Add Row";
            toolStripMenuAlarmsAdd.Click += new EventHandler(toolStripMenuAlarmsAdd_Click);
            // 
            // toolStripMenuAlarmsInsert
            // 
            toolStripMenuAlarmsInsert.Name = "toolStripMenuAlarmsInsert";
            toolStripMenuAlarmsInsert.Size = new Size(267, 22);
            toolStripMenuAlarmsInsert.Text = "Insert && Copy Row";
            toolStripMenuAlarmsInsert.Click += new EventHandler(toolStripMenuAlarmsInsert_Click);
            // 
            // toolStripMenuAlarmsCopy
            // 
            toolStripMenuAlarmsCopy.Name = "toolStripMenuAlarmsCopy";
            toolStripMenuAlarmsCopy.Size = new Size(267, 22);
            toolStripMenuAlarmsCopy.Text = "Copy Row";
            toolStripMenuAlarmsCopy.Click += new EventHandler(toolStripMenuAlarmsCopy_Click);
            // 
            // toolStripMenuAlarmsPaste
            // 
            toolStripMenuAlarmsPaste.Name = "toolStripMenuAlarmsPaste";
            toolStripMenuAlarmsPaste.Size = new Size(267, 22);
            toolStripMenuAlarmsPaste.Text = "Paste Row";
            toolStripMenuAlarmsPaste.Click += new EventHandler(toolStripMenuAlarmsPaste_Click);
            // 
            // toolStripMenuAlarmsRemove
            // 
            toolStripMenuAlarmsRemove.Name = "toolStripMenuAlarmsRemove";
            toolStripMenuAlarmsRemove.Size = new Size(267, 22);
            toolStripMenuAlarmsRemove.Text = "Remove Row";
            toolStripMenuAlarmsRemove.Click += new EventHandler(toolStripMenuAlarmsRemove_Click);
            // 
            // toolStripMenuAlarmsCopyDesc
            // 
            toolStripMenuAlarmsCopyDesc.Name = "toolStripMenuAlarmsCopyDesc";
            toolStripMenuAlarmsCopyDesc.Size = new Size(267, 22);
            toolStripMenuAlarmsCopyDesc.Text = "Copy Description To Fields";
            toolStripMenuAlarmsCopyDesc.Click += new EventHandler(toolStripMenuAlarmsCopyDesc_Click);
            // 
            // toolStripSeparator22
            // 
            toolStripSeparator22.Name = "toolStripSeparator22";
            toolStripSeparator22.Size = new Size(264, 6);
            // 
            // toolStripMenuItemResetModbusAddressForAlarms
            // 
            toolStripMenuItemResetModbusAddressForAlarms.Name = "toolStripMenuItemResetModbusAddressForAlarms";
            toolStripMenuItemResetModbusAddressForAlarms.Size = new Size(267, 22);
            toolStripMenuItemResetModbusAddressForAlarms.Text = "Reset Modbus Address for all Alarms";
            toolStripMenuItemResetModbusAddressForAlarms.Click += new EventHandler(toolStripMenuItemResetModbusAddressForAlarms_Click);
            // 
            // tabPageAO
            // 
            tabPageAO.Controls.Add(splitContainer4);
            tabPageAO.Location = new Point(4, 22);
            tabPageAO.Name = "tabPageAO";
            tabPageAO.Padding = new Padding(3);
            tabPageAO.Size = new Size(986, 475);
            tabPageAO.TabIndex = 7;
            tabPageAO.Text = "Analog Output";
            tabPageAO.UseVisualStyleBackColor = true;
            // 
            // splitContainer4
            // 
            splitContainer4.Dock = DockStyle.Fill;
            splitContainer4.Location = new Point(3, 3);
            splitContainer4.Name = "splitContainer4";
            splitContainer4.Panel1.Controls.Add(dataGridViewAOFunctions);
            splitContainer4.Panel2.Controls.Add(dataGridViewAOConfig);
            splitContainer4.Size = new Size(980, 469);
            splitContainer4.SplitterDistance = 326;
            splitContainer4.TabIndex = 18;
            // 
            // dataGridViewAOFunctions
            // 
            dataGridViewAOFunctions.AllowUserToAddRows = false;
            dataGridViewAOFunctions.AllowUserToDeleteRows = false;
            dataGridViewAOFunctions.AllowUserToResizeRows = false;
            dataGridViewAOFunctions.BackgroundColor = Color.Ivory;
            dataGridViewAOFunctions.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            dataGridViewAOFunctions.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle63.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle63.BackColor = SystemColors.Control;
            dataGridViewCellStyle63.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle63.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle63.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle63.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle63.WrapMode = DataGridViewTriState.True;
            dataGridViewAOFunctions.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle63;
            dataGridViewAOFunctions.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewAOFunctions.Columns.AddRange(new DataGridViewColumn[] { AOGridLabelColumn, AOGridDescriptionColumn, AOGridVariableNameColumn, AOGridFunctionalityColumn, AOGridVisibilityColumn, AOGridDecimalsColumn, AOGridUnitColumn, AOGridIOTypeColumn, AOGridDefaultTypeColumn, AOGridConfigPin, AOGridConfigPriority, AOGridConfigPreferredPin, AOGridModbus });
            dataGridViewAOFunctions.ContextMenuStrip = contextMenuIOFunctions;
            dataGridViewCellStyle64.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle64.BackColor = SystemColors.Window;
            dataGridViewCellStyle64.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle64.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle64.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle64.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle64.WrapMode = DataGridViewTriState.False;
            dataGridViewAOFunctions.DefaultCellStyle = dataGridViewCellStyle64;
            dataGridViewAOFunctions.Dock = DockStyle.Fill;
            dataGridViewAOFunctions.Location = new Point(0, 0);
            dataGridViewAOFunctions.MultiSelect = false;
            dataGridViewAOFunctions.Name = "dataGridViewAOFunctions";
            dataGridViewAOFunctions.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle65.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle65.BackColor = SystemColors.Control;
            dataGridViewCellStyle65.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle65.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle65.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle65.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle65.WrapMode = DataGridViewTriState.True;
            dataGridViewAOFunctions.RowHeadersDefaultCellStyle = dataGridViewCellStyle65;
            dataGridViewAOFunctions.RowHeadersVisible = false;
            dataGridViewAOFunctions.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewAOFunctions.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dataGridViewAOFunctions.Size = new Size(326, 469);
            dataGridViewAOFunctions.TabIndex = 16;
            dataGridViewAOFunctions.CellBeginEdit += new DataGridViewCellCancelEventHandler(dataGridViewAOFunctions_CellBeginEdit);
            dataGridViewAOFunctions.CellValidating += new DataGridViewCellValidatingEventHandler(dataGridViewAOFunctions_CellValidating);
            dataGridViewAOFunctions.DataError += new DataGridViewDataErrorEventHandler(dataGridViewAOFunctions_DataError);
            // 
            // AOGridLabelColumn
            // 
            AOGridLabelColumn.Frozen = true;
            AOGridLabelColumn.HeaderText = "Label";
            AOGridLabelColumn.Name = "AOGridLabelColumn";
            AOGridLabelColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            AOGridLabelColumn.Width = 50;
            // 
            // AOGridDescriptionColumn
            // 
            AOGridDescriptionColumn.HeaderText = "Description";
            AOGridDescriptionColumn.Name = "AOGridDescriptionColumn";
            AOGridDescriptionColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            AOGridDescriptionColumn.Width = 210;
            // 
            // AOGridVariableNameColumn
            // 
            AOGridVariableNameColumn.HeaderText = "Variable Name";
            AOGridVariableNameColumn.Name = "AOGridVariableNameColumn";
            AOGridVariableNameColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            AOGridVariableNameColumn.Width = 140;
            // 
            // AOGridFunctionalityColumn
            // 
            AOGridFunctionalityColumn.HeaderText = "Functionality";
            AOGridFunctionalityColumn.Name = "AOGridFunctionalityColumn";
            AOGridFunctionalityColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            AOGridFunctionalityColumn.Width = 130;
            // 
            // AOGridVisibilityColumn
            // 
            AOGridVisibilityColumn.HeaderText = "Visibility";
            AOGridVisibilityColumn.Name = "AOGridVisibilityColumn";
            AOGridVisibilityColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            AOGridVisibilityColumn.Visible = false;
            // 
            // AOGridDecimalsColumn
            // 
            dataGridViewCellStyle66.Alignment = DataGridViewContentAlignment.MiddleCenter;
            AOGridDecimalsColumn.DefaultCellStyle = dataGridViewCellStyle66;
            AOGridDecimalsColumn.FlatStyle = FlatStyle.Popup;
            AOGridDecimalsColumn.HeaderText = "Decimals";
            AOGridDecimalsColumn.Items.AddRange(new object[] { "0", "1", "2", "3" });
            AOGridDecimalsColumn.Name = "AOGridDecimalsColumn";
            AOGridDecimalsColumn.Visible = false;
            AOGridDecimalsColumn.Width = 50;
            // 
            // AOGridUnitColumn
            // 
            dataGridViewCellStyle67.Alignment = DataGridViewContentAlignment.MiddleCenter;
            AOGridUnitColumn.DefaultCellStyle = dataGridViewCellStyle67;
            AOGridUnitColumn.HeaderText = "Unit";
            AOGridUnitColumn.Name = "AOGridUnitColumn";
            AOGridUnitColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            AOGridUnitColumn.Visible = false;
            AOGridUnitColumn.Width = 50;
            // 
            // AOGridIOTypeColumn
            // 
            AOGridIOTypeColumn.HeaderText = "I/O Type";
            AOGridIOTypeColumn.Name = "AOGridIOTypeColumn";
            AOGridIOTypeColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            AOGridIOTypeColumn.Width = 50;
            // 
            // AOGridDefaultTypeColumn
            // 
            AOGridDefaultTypeColumn.FlatStyle = FlatStyle.Popup;
            AOGridDefaultTypeColumn.HeaderText = "Def.Type";
            AOGridDefaultTypeColumn.Name = "AOGridDefaultTypeColumn";
            AOGridDefaultTypeColumn.Visible = false;
            // 
            // AOGridConfigPin
            // 
            AOGridConfigPin.HeaderText = "Config";
            AOGridConfigPin.Name = "AOGridConfigPin";
            AOGridConfigPin.ReadOnly = true;
            AOGridConfigPin.Visible = false;
            // 
            // AOGridConfigPriority
            // 
            dataGridViewCellStyle68.Alignment = DataGridViewContentAlignment.MiddleRight;
            AOGridConfigPriority.DefaultCellStyle = dataGridViewCellStyle68;
            AOGridConfigPriority.HeaderText = "Priority";
            AOGridConfigPriority.Name = "AOGridConfigPriority";
            AOGridConfigPriority.Visible = false;
            AOGridConfigPriority.Width = 50;
            // 
            // AOGridConfigPreferredPin
            // 
            dataGridViewCellStyle69.Alignment = DataGridViewContentAlignment.MiddleRight;
            AOGridConfigPreferredPin.DefaultCellStyle = dataGridViewCellStyle69;
            AOGridConfigPreferredPin.HeaderText = "Pin";
            AOGridConfigPreferredPin.Name = "AOGridConfigPreferredPin";
            AOGridConfigPreferredPin.Visible = false;
            AOGridConfigPreferredPin.Width = 50;
            // 
            // AOGridModbus
            // 
            AOGridModbus.HeaderText = "AOGridModbus";
            AOGridModbus.Name = "AOGridModbus";
            AOGridModbus.ReadOnly = true;
            AOGridModbus.Visible = false;
            // 
            // dataGridViewAOConfig
            // 
            dataGridViewAOConfig.AllowUserToAddRows = false;
            dataGridViewAOConfig.AllowUserToDeleteRows = false;
            dataGridViewAOConfig.AllowUserToResizeRows = false;
            dataGridViewAOConfig.BackgroundColor = Color.Honeydew;
            dataGridViewAOConfig.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            dataGridViewAOConfig.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle70.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle70.BackColor = SystemColors.Control;
            dataGridViewCellStyle70.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle70.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle70.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle70.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle70.WrapMode = DataGridViewTriState.True;
            dataGridViewAOConfig.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle70;
            dataGridViewAOConfig.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewAOConfig.Columns.AddRange(new DataGridViewColumn[] { dataGridViewTextBoxColumn10, ColumnAOType, AOConfigFunction, AOOverrideColumn, AOOverrideValueColumn, AOValueColumn, ColumnOTAOType });
            dataGridViewCellStyle71.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle71.BackColor = SystemColors.Window;
            dataGridViewCellStyle71.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle71.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle71.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle71.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle71.WrapMode = DataGridViewTriState.False;
            dataGridViewAOConfig.DefaultCellStyle = dataGridViewCellStyle71;
            dataGridViewAOConfig.Dock = DockStyle.Fill;
            dataGridViewAOConfig.Location = new Point(0, 0);
            dataGridViewAOConfig.MultiSelect = false;
            dataGridViewAOConfig.Name = "dataGridViewAOConfig";
            dataGridViewAOConfig.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle72.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle72.BackColor = SystemColors.Control;
            dataGridViewCellStyle72.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle72.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle72.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle72.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle72.WrapMode = DataGridViewTriState.True;
            dataGridViewAOConfig.RowHeadersDefaultCellStyle = dataGridViewCellStyle72;
            dataGridViewAOConfig.RowHeadersVisible = false;
            dataGridViewAOConfig.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewAOConfig.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dataGridViewAOConfig.Size = new Size(650, 469);
            dataGridViewAOConfig.TabIndex = 17;
            dataGridViewAOConfig.CellBeginEdit += new DataGridViewCellCancelEventHandler(dataGridViewAOConfig_CellBeginEdit);
            dataGridViewAOConfig.CellValidating += new DataGridViewCellValidatingEventHandler(dataGridViewAOConfig_CellValidating);
            dataGridViewAOConfig.CellValueChanged += new DataGridViewCellEventHandler(dataGridViewAOConfig_CellValueChanged);
            dataGridViewAOConfig.CurrentCellDirtyStateChanged += new EventHandler(dataGridViewAOConfig_CurrentCellDirtyStateChanged);
            dataGridViewAOConfig.DataError += new DataGridViewDataErrorEventHandler(dataGridViewAOConfig_DataError);
            dataGridViewAOConfig.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(dataGridViewIOConfig_EditingControlShowing);
            // 
            // dataGridViewTextBoxColumn10
            // 
            dataGridViewCellStyle73.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewTextBoxColumn10.DefaultCellStyle = dataGridViewCellStyle73;
            dataGridViewTextBoxColumn10.HeaderText = "Number";
            dataGridViewTextBoxColumn10.Name = "dataGridViewTextBoxColumn10";
            dataGridViewTextBoxColumn10.ReadOnly = true;
            dataGridViewTextBoxColumn10.SortMode = DataGridViewColumnSortMode.NotSortable;
            dataGridViewTextBoxColumn10.Width = 60;
            // 
            // ColumnAOType
            // 
            ColumnAOType.HeaderText = "Type";
            ColumnAOType.Name = "ColumnAOType";
            ColumnAOType.Resizable = DataGridViewTriState.True;
            ColumnAOType.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // AOConfigFunction
            // 
            AOConfigFunction.FlatStyle = FlatStyle.Popup;
            AOConfigFunction.HeaderText = "Function";
            AOConfigFunction.Name = "AOConfigFunction";
            AOConfigFunction.Width = 255;
            // 
            // AOOverrideColumn
            // 
            AOOverrideColumn.FlatStyle = FlatStyle.Popup;
            AOOverrideColumn.HeaderText = "Override Mode";
            AOOverrideColumn.Items.AddRange(new object[] { "AUTO", "MANUAL" });
            AOOverrideColumn.Name = "AOOverrideColumn";
            AOOverrideColumn.Visible = false;
            // 
            // AOOverrideValueColumn
            // 
            AOOverrideValueColumn.HeaderText = "Override Value";
            AOOverrideValueColumn.Name = "AOOverrideValueColumn";
            AOOverrideValueColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            AOOverrideValueColumn.Visible = false;
            // 
            // AOValueColumn
            // 
            AOValueColumn.HeaderText = "Value";
            AOValueColumn.Name = "AOValueColumn";
            AOValueColumn.ReadOnly = true;
            AOValueColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            AOValueColumn.Visible = false;
            // 
            // ColumnOTAOType
            // 
            dataGridViewCellStyle74.Alignment = DataGridViewContentAlignment.MiddleCenter;
            ColumnOTAOType.DefaultCellStyle = dataGridViewCellStyle74;
            ColumnOTAOType.FlatStyle = FlatStyle.Flat;
            ColumnOTAOType.HeaderText = "Type";
            ColumnOTAOType.Name = "ColumnOTAOType";
            ColumnOTAOType.Resizable = DataGridViewTriState.True;
            ColumnOTAOType.Visible = false;
            // 
            // tabPageAppStrings
            // 
            tabPageAppStrings.Controls.Add(dataGridViewAppStrings);
            tabPageAppStrings.Location = new Point(4, 22);
            tabPageAppStrings.Name = "tabPageAppStrings";
            tabPageAppStrings.Size = new Size(986, 475);
            tabPageAppStrings.TabIndex = 9;
            tabPageAppStrings.Text = "Application Strings";
            tabPageAppStrings.UseVisualStyleBackColor = true;
            // 
            // dataGridViewAppStrings
            // 
            dataGridViewAppStrings.AllowUserToAddRows = false;
            dataGridViewAppStrings.AllowUserToDeleteRows = false;
            dataGridViewAppStrings.AllowUserToResizeRows = false;
            dataGridViewAppStrings.BackgroundColor = Color.Ivory;
            dataGridViewAppStrings.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            dataGridViewAppStrings.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle75.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle75.BackColor = SystemColors.Control;
            dataGridViewCellStyle75.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle75.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle75.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle75.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle75.WrapMode = DataGridViewTriState.True;
            dataGridViewAppStrings.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle75;
            dataGridViewAppStrings.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewAppStrings.Columns.AddRange(new DataGridViewColumn[] { ColumnCode, ColumnName, ColumnAppStringVarName });
            dataGridViewAppStrings.ContextMenuStrip = contextMenuStripStrings;
            dataGridViewCellStyle76.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle76.BackColor = SystemColors.Window;
            dataGridViewCellStyle76.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle76.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle76.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle76.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle76.WrapMode = DataGridViewTriState.False;
            dataGridViewAppStrings.DefaultCellStyle = dataGridViewCellStyle76;
            dataGridViewAppStrings.Location = new Point(3, 3);
            dataGridViewAppStrings.MultiSelect = false;
            dataGridViewAppStrings.Name = "dataGridViewAppStrings";
            dataGridViewAppStrings.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle77.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle77.BackColor = SystemColors.Control;
            dataGridViewCellStyle77.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle77.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle77.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle77.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle77.WrapMode = DataGridViewTriState.True;
            dataGridViewAppStrings.RowHeadersDefaultCellStyle = dataGridViewCellStyle77;
            dataGridViewAppStrings.RowHeadersVisible = false;
            dataGridViewAppStrings.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewAppStrings.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dataGridViewAppStrings.Size = new Size(986, 469);
            dataGridViewAppStrings.TabIndex = 19;
            dataGridViewAppStrings.CellValueChanged += new DataGridViewCellEventHandler(dataGridViewAppStrings_CellValueChanged);
            // 
            // ColumnCode
            // 
            ColumnCode.Frozen = true;
            ColumnCode.HeaderText = "Code";
            ColumnCode.Name = "ColumnCode";
            ColumnCode.SortMode = DataGridViewColumnSortMode.NotSortable;
            ColumnCode.Width = 50;
            // 
            // ColumnName
            // 
            ColumnName.HeaderText = "Description";
            ColumnName.Name = "ColumnName";
            ColumnName.SortMode = DataGridViewColumnSortMode.NotSortable;
            ColumnName.Width = 210;
            // 
            // ColumnAppStringVarName
            // 
            ColumnAppStringVarName.HeaderText = "Variable name";
            ColumnAppStringVarName.Name = "ColumnAppStringVarName";
            // 
            // contextMenuStripStrings
            // 
            contextMenuStripStrings.Items.AddRange(new ToolStripItem[] { toolStripMenuFindString, toolStripMenuStringsAdd, toolStripMenuStringsCopy, toolStripMenuStringsPaste, toolStripMenuStringsRemove, toolStripMenuCopyFirstElement });
            contextMenuStripStrings.Name = "contextMenuStripGrid";
            contextMenuStripStrings.Size = new Size(172, 136);
            // 
            // toolStripMenuFindString
            // 
            toolStripMenuFindString.Name = "toolStripMenuFindString";
            toolStripMenuFindString.ShortcutKeys = Keys.Control | Keys.F;
            toolStripMenuFindString.Size = new Size(171, 22);
            toolStripMenuFindString.Text = "Find...";
            toolStripMenuFindString.Click += new EventHandler(toolStripMenuFindString_Click);
            // 
            // toolStripMenuStringsAdd
            // 
            toolStripMenuStringsAdd.Name = "toolStripMenuStringsAdd";
            toolStripMenuStringsAdd.Size = new Size(171, 22);
            toolStripMenuStringsAdd.Text = "Add Row";
            toolStripMenuStringsAdd.Click += new EventHandler(toolStripMenuStringsAdd_Click);
            // 
            // toolStripMenuStringsCopy
            // 
            toolStripMenuStringsCopy.Name = "toolStripMenuStringsCopy";
            toolStripMenuStringsCopy.Size = new Size(171, 22);
            toolStripMenuStringsCopy.Text = "Copy Row";
            toolStripMenuStringsCopy.Click += new EventHandler(toolStripMenuStringsCopy_Click);
            // 
            // toolStripMenuStringsPaste
            // 
            toolStripMenuStringsPaste.Name = "toolStripMenuStringsPaste";
            toolStripMenuStringsPaste.Size = new Size(171, 22);
            toolStripMenuStringsPaste.Text = "Paste Row";
            toolStripMenuStringsPaste.Click += new EventHandler(toolStripMenuStringsPaste_Click);
            // 
            // toolStripMenuStringsRemove
            // 
            toolStripMenuStringsRemove.Name = "toolStripMenuStringsRemove";
            toolStripMenuStringsRemove.Size = new Size(171, 22);
            toolStripMenuStringsRemove.Text = "Remove Row";
            toolStripMenuStringsRemove.Click += new EventHandler(toolStripMenuStringsRemove_Click);
            // 
            // toolStripMenuCopyFirstElement
            // 
            toolStripMenuCopyFirstElement.Name = "toolStripMenuCopyFirstElement";
            toolStripMenuCopyFirstElement.Size = new Size(171, 22);
            toolStripMenuCopyFirstElement.Text = "Copy first element";
            toolStripMenuCopyFirstElement.Click += new EventHandler(toolStripMenuCopyFirstElement_Click);
            // 
            // tabPageFunc
            // 
            tabPageFunc.Controls.Add(dataGridViewFunctionalities);
            tabPageFunc.Location = new Point(4, 22);
            tabPageFunc.Name = "tabPageFunc";
            tabPageFunc.Size = new Size(986, 475);
            tabPageFunc.TabIndex = 10;
            tabPageFunc.Text = "Functionalities";
            tabPageFunc.UseVisualStyleBackColor = true;
            // 
            // dataGridViewFunctionalities
            // 
            dataGridViewFunctionalities.AllowDrop = true;
            dataGridViewFunctionalities.AllowUserToAddRows = false;
            dataGridViewFunctionalities.AllowUserToDeleteRows = false;
            dataGridViewFunctionalities.AllowUserToResizeRows = false;
            dataGridViewFunctionalities.BackgroundColor = Color.Ivory;
            dataGridViewFunctionalities.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            dataGridViewFunctionalities.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle78.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle78.BackColor = SystemColors.Control;
            dataGridViewCellStyle78.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle78.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle78.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle78.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle78.WrapMode = DataGridViewTriState.True;
            dataGridViewFunctionalities.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle78;
            dataGridViewFunctionalities.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewFunctionalities.Columns.AddRange(new DataGridViewColumn[] { dataGridViewTextBoxDescription, dataGridViewCheckBoxEnabled, dataGridViewTextBoxValue, dataGridViewTextBoxName, DefineListDepends });
            dataGridViewFunctionalities.ContextMenuStrip = contextMenuStripFunctionalities;
            dataGridViewCellStyle79.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle79.BackColor = SystemColors.Window;
            dataGridViewCellStyle79.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle79.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle79.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle79.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle79.WrapMode = DataGridViewTriState.False;
            dataGridViewFunctionalities.DefaultCellStyle = dataGridViewCellStyle79;
            dataGridViewFunctionalities.Location = new Point(3, 3);
            dataGridViewFunctionalities.MultiSelect = false;
            dataGridViewFunctionalities.Name = "dataGridViewFunctionalities";
            dataGridViewFunctionalities.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle80.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle80.BackColor = SystemColors.Control;
            dataGridViewCellStyle80.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle80.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle80.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle80.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle80.WrapMode = DataGridViewTriState.True;
            dataGridViewFunctionalities.RowHeadersDefaultCellStyle = dataGridViewCellStyle80;
            dataGridViewFunctionalities.RowHeadersVisible = false;
            dataGridViewFunctionalities.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewFunctionalities.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dataGridViewFunctionalities.Size = new Size(986, 415);
            dataGridViewFunctionalities.TabIndex = 18;
            dataGridViewFunctionalities.CellContentClick += new DataGridViewCellEventHandler(dataGridViewFunctionalities_CellContentClick);
            // 
            // dataGridViewTextBoxDescription
            // 
            dataGridViewTextBoxDescription.HeaderText = "Description";
            dataGridViewTextBoxDescription.Name = "dataGridViewTextBoxDescription";
            dataGridViewTextBoxDescription.SortMode = DataGridViewColumnSortMode.NotSortable;
            dataGridViewTextBoxDescription.Width = 400;
            // 
            // dataGridViewCheckBoxEnabled
            // 
            dataGridViewCheckBoxEnabled.HeaderText = "Selected";
            dataGridViewCheckBoxEnabled.Name = "dataGridViewCheckBoxEnabled";
            dataGridViewCheckBoxEnabled.Width = 80;
            // 
            // dataGridViewTextBoxValue
            // 
            dataGridViewCellStyle81.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewTextBoxValue.DefaultCellStyle = dataGridViewCellStyle81;
            dataGridViewTextBoxValue.HeaderText = "Value";
            dataGridViewTextBoxValue.Name = "dataGridViewTextBoxValue";
            dataGridViewTextBoxValue.SortMode = DataGridViewColumnSortMode.NotSortable;
            dataGridViewTextBoxValue.Width = 200;
            // 
            // dataGridViewTextBoxName
            // 
            dataGridViewCellStyle82.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewTextBoxName.DefaultCellStyle = dataGridViewCellStyle82;
            dataGridViewTextBoxName.HeaderText = "Functionality Define";
            dataGridViewTextBoxName.Name = "dataGridViewTextBoxName";
            dataGridViewTextBoxName.ReadOnly = true;
            dataGridViewTextBoxName.SortMode = DataGridViewColumnSortMode.NotSortable;
            dataGridViewTextBoxName.Width = 250;
            // 
            // DefineListDepends
            // 
            dataGridViewCellStyle83.Alignment = DataGridViewContentAlignment.MiddleCenter;
            DefineListDepends.DefaultCellStyle = dataGridViewCellStyle83;
            DefineListDepends.HeaderText = "Depends on the functionality";
            DefineListDepends.Name = "DefineListDepends";
            DefineListDepends.Width = 250;
            // 
            // contextMenuStripFunctionalities
            // 
            contextMenuStripFunctionalities.Items.AddRange(new ToolStripItem[] { toolStripMenuFindFunct });
            contextMenuStripFunctionalities.Name = "contextMenuStripFunctionalities";
            contextMenuStripFunctionalities.Size = new Size(147, 26);
            // 
            // toolStripMenuFindFunct
            // 
            toolStripMenuFindFunct.Name = "toolStripMenuFindFunct";
            toolStripMenuFindFunct.ShortcutKeys = Keys.Control | Keys.F;
            toolStripMenuFindFunct.Size = new Size(146, 22);
            toolStripMenuFindFunct.Text = "Find...";
            toolStripMenuFindFunct.Click += new EventHandler(toolStripMenuFindFunct_Click);
            // 
            // contextMenuStripStatusVar
            // 
            contextMenuStripStatusVar.Items.AddRange(new ToolStripItem[] { toolStripMenuItemStatusVarAdd, toolStripMenuItemStatusVarAddToNewGroup, toolStripMenuItemStatusVarInsert, toolStripMenuItemStatusVarRemove, toolStripSeparator19, toolStripMenuItemSelectAllVar, toolStripMenuItemUnselectAllVar });
            contextMenuStripStatusVar.Name = "contextMenuStripStatusVar";
            contextMenuStripStatusVar.Size = new Size(68, 142);
            // 
            // toolStripMenuItemStatusVarAdd
            // 
            toolStripMenuItemStatusVarAdd.Name = "toolStripMenuItemStatusVarAdd";
            toolStripMenuItemStatusVarAdd.Size = new Size(67, 22);
            // 
            // toolStripMenuItemStatusVarAddToNewGroup
            // 
            toolStripMenuItemStatusVarAddToNewGroup.Name = "toolStripMenuItemStatusVarAddToNewGroup";
            toolStripMenuItemStatusVarAddToNewGroup.Size = new Size(67, 22);
            // 
            // toolStripMenuItemStatusVarInsert
            // 
            toolStripMenuItemStatusVarInsert.Name = "toolStripMenuItemStatusVarInsert";
            toolStripMenuItemStatusVarInsert.Size = new Size(67, 22);
            // 
            // toolStripMenuItemStatusVarRemove
            // 
            toolStripMenuItemStatusVarRemove.Name = "toolStripMenuItemStatusVarRemove";
            toolStripMenuItemStatusVarRemove.Size = new Size(67, 22);
            // 
            // toolStripSeparator19
            // 
            toolStripSeparator19.Name = "toolStripSeparator19";
            toolStripSeparator19.Size = new Size(64, 6);
            // 
            // toolStripMenuItemSelectAllVar
            // 
            toolStripMenuItemSelectAllVar.Name = "toolStripMenuItemSelectAllVar";
            toolStripMenuItemSelectAllVar.Size = new Size(67, 22);
            // 
            // toolStripMenuItemUnselectAllVar
            // 
            toolStripMenuItemUnselectAllVar.Name = "toolStripMenuItemUnselectAllVar";
            toolStripMenuItemUnselectAllVar.Size = new Size(67, 22);
            // 
            // pictureBoxLogo
            // 
            pictureBoxLogo.BorderStyle = BorderStyle.FixedSingle;
            pictureBoxLogo.Image = (Image)resources.GetObject("pictureBoxLogo.Image");
            pictureBoxLogo.Location = new Point(7, 55);
            pictureBoxLogo.Name = "pictureBoxLogo";
            pictureBoxLogo.Size = new Size(95, 99);
            pictureBoxLogo.SizeMode = PictureBoxSizeMode.AutoSize;
            pictureBoxLogo.TabIndex = 4;
            pictureBoxLogo.TabStop = false;
            // 
            // groupBoxApp
            // 
            groupBoxApp.Controls.Add(label5);
            groupBoxApp.Controls.Add(comboBoxMcxExpansion);
            groupBoxApp.Controls.Add(textBoxAppDescription);
            groupBoxApp.Controls.Add(textBoxAppVersion);
            groupBoxApp.Controls.Add(textBoxAppName);
            groupBoxApp.Controls.Add(label8);
            groupBoxApp.Controls.Add(label7);
            groupBoxApp.Controls.Add(label4);
            groupBoxApp.Controls.Add(label3);
            groupBoxApp.Controls.Add(comboBoxMcxModel);
            groupBoxApp.Location = new Point(109, 64);
            groupBoxApp.Name = "groupBoxApp";
            groupBoxApp.Size = new Size(887, 81);
            groupBoxApp.TabIndex = 36;
            groupBoxApp.TabStop = false;
            groupBoxApp.Text = "Application Data";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(356, 19);
            label5.Name = "label5";
            label5.Size = new Size(56, 13);
            label5.TabIndex = 50;
            label5.Text = "Expansion";
            // 
            // comboBoxMcxExpansion
            // 
            comboBoxMcxExpansion.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxMcxExpansion.Font = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            comboBoxMcxExpansion.FormattingEnabled = true;
            comboBoxMcxExpansion.Items.AddRange(new object[] { "NO", "EXC06D", "EXC12M", "MCX08M", "MCX15B", "MCX20B" });
            comboBoxMcxExpansion.Location = new Point(359, 37);
            comboBoxMcxExpansion.Name = "comboBoxMcxExpansion";
            comboBoxMcxExpansion.Size = new Size(88, 22);
            comboBoxMcxExpansion.TabIndex = 49;
            comboBoxMcxExpansion.SelectedIndexChanged += new EventHandler(comboBoxMcxExpansion_SelectedIndexChanged);
            // 
            // textBoxAppDescription
            // 
            textBoxAppDescription.BackColor = Color.White;
            textBoxAppDescription.Font = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            textBoxAppDescription.Location = new Point(453, 37);
            textBoxAppDescription.Name = "textBoxAppDescription";
            textBoxAppDescription.Size = new Size(428, 22);
            textBoxAppDescription.TabIndex = 48;
            // 
            // textBoxAppVersion
            // 
            textBoxAppVersion.BackColor = Color.White;
            textBoxAppVersion.Font = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            textBoxAppVersion.Location = new Point(186, 37);
            textBoxAppVersion.Name = "textBoxAppVersion";
            textBoxAppVersion.Size = new Size(71, 22);
            textBoxAppVersion.TabIndex = 47;
            // 
            // textBoxAppName
            // 
            textBoxAppName.Font = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            textBoxAppName.Location = new Point(9, 37);
            textBoxAppName.Name = "textBoxAppName";
            textBoxAppName.Size = new Size(172, 22);
            textBoxAppName.TabIndex = 46;
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new Point(450, 19);
            label8.Name = "label8";
            label8.Size = new Size(60, 13);
            label8.TabIndex = 45;
            label8.Text = "Description";
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.ForeColor = Color.Black;
            label7.Location = new Point(183, 19);
            label7.Name = "label7";
            label7.Size = new Size(42, 13);
            label7.TabIndex = 44;
            label7.Text = "Version";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(6, 21);
            label4.Name = "label4";
            label4.Size = new Size(35, 13);
            label4.TabIndex = 40;
            label4.Text = "Name";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(260, 21);
            label3.Name = "label3";
            label3.Size = new Size(62, 13);
            label3.TabIndex = 39;
            label3.Text = "MCX Model";
            // 
            // comboBoxMcxModel
            // 
            comboBoxMcxModel.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxMcxModel.Font = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            comboBoxMcxModel.FormattingEnabled = true;
            comboBoxMcxModel.Items.AddRange(new object[] { "MCX20", "MCX15", "MCX08", "MCX06D", "MCX06C", "LCX06C", "CSTFR1", "MCX061V" });
            comboBoxMcxModel.Location = new Point(263, 37);
            comboBoxMcxModel.Name = "comboBoxMcxModel";
            comboBoxMcxModel.Size = new Size(90, 22);
            comboBoxMcxModel.TabIndex = 38;
            comboBoxMcxModel.SelectedIndexChanged += new EventHandler(comboBoxMcxModel_SelectedIndexChanged);
            // 
            // timerMCX
            // 
            timerMCX.Enabled = true;
            timerMCX.Interval = 3000;
            timerMCX.Tick += new EventHandler(timerMCX_Tick);
            // 
            // frmOne
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(1004, 694);
            this.Controls.Add(statusStripOne);
            this.Controls.Add(toolStripMainMenu);
            this.Controls.Add(menuStripMain);
            this.Controls.Add(pictureBoxLogo);
            this.Controls.Add(tabControlMcx);
            this.Controls.Add(groupBoxApp);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MainMenuStrip = menuStripMain;
            this.Name = "frmOne";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "MCX Shape";
            this.WindowState = FormWindowState.Maximized;
            this.FormClosing += new FormClosingEventHandler(frmOne_FormClosing);
            this.Load += new EventHandler(frmOne_Load);
            this.Resize += new EventHandler(frmOne_Resize);
            menuStripMain.ResumeLayout(false);
            menuStripMain.PerformLayout();
            toolStripMainMenu.ResumeLayout(false);
            toolStripMainMenu.PerformLayout();
            statusStripOne.ResumeLayout(false);
            statusStripOne.PerformLayout();
            tabPageDO.ResumeLayout(false);
            splitContainer3.Panel1.ResumeLayout(false);
            splitContainer3.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainer3).EndInit();
            splitContainer3.ResumeLayout(false);
            ((ISupportInitialize)dataGridViewDOFunctions).EndInit();
            contextMenuIOFunctions.ResumeLayout(false);
            ((ISupportInitialize)dataGridViewDOConfig).EndInit();
            tabPageAI.ResumeLayout(false);
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            ((ISupportInitialize)dataGridViewAIFunctions).EndInit();
            ((ISupportInitialize)dataGridViewAIConfig).EndInit();
            tabPageDI.ResumeLayout(false);
            splitContainer2.Panel1.ResumeLayout(false);
            splitContainer2.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainer2).EndInit();
            splitContainer2.ResumeLayout(false);
            ((ISupportInitialize)dataGridViewDIFunctions).EndInit();
            ((ISupportInitialize)dataGridViewDIConfig).EndInit();
            tabControlMcx.ResumeLayout(false);
            tabPageCompile.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            panelLanguageList.ResumeLayout(false);
            ((ISupportInitialize)pictureBoxMCX).EndInit();
            ((ISupportInitialize)pictureBox2).EndInit();
            tabPageMenu.ResumeLayout(false);
            splitContainerMenu.Panel1.ResumeLayout(false);
            splitContainerMenu.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainerMenu).EndInit();
            splitContainerMenu.ResumeLayout(false);
            contextMenuStripTree.ResumeLayout(false);
            tabControlParamVar.ResumeLayout(false);
            tabPageParam.ResumeLayout(false);
            ((ISupportInitialize)dataGridViewParam).EndInit();
            contextMenuParameters.ResumeLayout(false);
            tabPageAlm.ResumeLayout(false);
            ((ISupportInitialize)dataGridViewAlarms).EndInit();
            contextMenuStripAlarms.ResumeLayout(false);
            tabPageAO.ResumeLayout(false);
            splitContainer4.Panel1.ResumeLayout(false);
            splitContainer4.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainer4).EndInit();
            splitContainer4.ResumeLayout(false);
            ((ISupportInitialize)dataGridViewAOFunctions).EndInit();
            ((ISupportInitialize)dataGridViewAOConfig).EndInit();
            tabPageAppStrings.ResumeLayout(false);
            ((ISupportInitialize)dataGridViewAppStrings).EndInit();
            contextMenuStripStrings.ResumeLayout(false);
            tabPageFunc.ResumeLayout(false);
            ((ISupportInitialize)dataGridViewFunctionalities).EndInit();
            contextMenuStripFunctionalities.ResumeLayout(false);
            contextMenuStripStatusVar.ResumeLayout(false);
            ((ISupportInitialize)pictureBoxLogo).EndInit();
            groupBoxApp.ResumeLayout(false);
            groupBoxApp.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
