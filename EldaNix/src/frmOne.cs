/*
 * Holds the state of the application's main editing form as fields only: byte constants named for
 * columns of a parameter table and an alarm table, three independent sets of Excel interop
 * references, copy and paste row markers, two in-memory streams, two EldaNixData instances and an
 * EldaNixAppCfg, selection and permission values, and the Windows Forms controls and grid columns
 * that make up the window. Each field starts at its type's default or its initializer and changes
 * only when assigned. Some imported namespaces define the same type names, such as Application and
 * Timer, so those members are written with their full namespace.
 */
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using ICSharpCode.SharpZipLib.Zip;

using System.IO.Compression;

namespace EldaNix
{
    public partial class frmOne : Form
    {
        #region Private Fields
        /// <summary>
        /// Has no initializer, so it holds the default value of LIST2READ_TYPE until assigned.
        /// </summary>
        LIST2READ_TYPE _curList2ReadType;

        /// <summary>
        /// Private and const, so 100 is fixed at compile time and visible only inside this class;
        /// changing it affects this assembly alone.
        /// </summary>
        private const int _READ_INTERVAL = 100;

        #endregion

        #region Public Fields

        /// <summary>
        /// Public byte constants are copied at compile time into every assembly that reads them, so
        /// changing one here means rebuilding those assemblies too. The set runs 7, 8, 9, 10, 12,
        /// 13, 15, 16 and 17, skipping 11 and 14. Counting the Parameters GridView column fields in
        /// declaration order, with ColumnLabel as 0, each value lands on its like-named field:
        /// ColumnLevel is the eighth field, index 7. Declaration order alone does not fix a grid's
        /// column order, so check the grid's Columns collection before relying on this match.
        /// </summary>
        public const byte COL_LEVEL_ID = 7;
        public const byte COL_ENABLED_ID = 8;
        /// <summary>
        /// By the same count, 9 falls on WritebleInON, a checkbox column, so a cell at this
        /// position holds a checkbox value rather than text.
        /// </summary>
        public const byte COL_WRIT_IN_ON_ID = 9;
        public const byte COL_VISIB_ID = 10;
        /// <summary>
        /// 12 follows 10 with no constant for 11; in declaration order, 11 is ColumnEnumList, a
        /// text column between ColumnVisibility and ColumnBroadcast.
        /// </summary>
        public const byte COL_BROADCAST_ID = 12;
        public const byte COL_NOTES_ID = 13;
        /// <summary>
        /// 14 is skipped just before this value and falls on ColumnModbusAddr in declaration order;
        /// 15 itself is ColumnStatusVar, a checkbox column.
        /// </summary>
        public const byte COL_STATUS_VAR_ID = 15;
        public const byte COL_DATA_TYPE_ID = 16;
        /// <summary>
        /// 17 is the highest value in this set; the parameter column fields after ColumnGateway,
        /// from ColumnFunctionality (18) to AvoidBackupColumn (27), have no constant here.
        /// </summary>
        public const byte COL_GATEWAY_ID = 17;

        /// <summary>
        /// Alarm constants run without a gap from 0 to 18 and then jump to 20. Counting the twenty
        /// alarm column fields in declaration order from 0, from AlarmGridColumn1 through
        /// AlarmLiveStatus, they match by meaning. Index 0 is AlarmGridColumn1, and index 7 is
        /// AlarmGridColumn8, the first checkbox column, which is ALM_COL_ACTIVE_IN_OFF_ID.
        /// </summary>
        public const byte ALM_COL_LABEL_ID = 0;
        public const byte ALM_COL_DESCR_ID = 1;
        public const byte ALM_COL_ENABLE_ID = 2;
        public const byte ALM_COL_RESET_TYPE_ID = 3;
        public const byte ALM_COL_SEMIAUTO_PERIOD_ID = 4;
        public const byte ALM_COL_STURTUP_DELAY_ID = 5;
        public const byte ALM_COL_STEADY_DELAY_ID = 6;
        /// <summary>
        /// Values 7 through 10 fall on AlarmGridColumn8 to AlarmGridColumn11 in declaration order.
        /// These are the four checkbox columns of the alarm grid, so values at these positions are
        /// checkbox cell values.
        /// </summary>
        public const byte ALM_COL_ACTIVE_IN_OFF_ID = 7;
        public const byte ALM_COL_ALARM_RELAY_ID = 8;
        public const byte ALM_COL_WARNING_RELAY_ID = 9;
        public const byte ALM_COL_BUZZER_ID = 10;
        /// <summary>
        /// 11 falls on AlarmGridColumn19 in declaration order, not on AlarmGridColumn12. The
        /// suffixes of fields 11, 12 and 13 run 19, 18, 12, so a field's number is not its
        /// position.
        /// </summary>
        public const byte ALM_COL_MODBUS_ADDRESS_ID = 11;
        public const byte ALM_COL_DEPENDENCE_ID = 12;
        public const byte ALM_COL_VARIABLE_NAME_ID = 13;
        /// <summary>
        /// 14 to 18 fall on AlarmGridColumn13 to AlarmGridColumn17, the five combo box columns of
        /// the alarm grid.
        /// </summary>
        public const byte ALM_COL_CIRCUIT_SYSTEM_ID = 14;
        public const byte ALM_COL_COMPRESSORS_ID = 15;
        public const byte ALM_COL_FAN_PUMP_EVAPORATOR_ID = 16;
        public const byte ALM_COL_FAN_PUMP_CONDENSER_ID = 17;
        public const byte ALM_COL_HEATERS_ID = 18;
        /// <summary>
        /// Marks the first position past the fixed alarm columns. 19 has no constant: counting
        /// alarm column fields in declaration order, 19 is AlarmLiveStatus, the twentieth field, so
        /// 20 is the first index after all of them.
        /// </summary>
        public const byte ALM_COL_START_LANGUAGES_ID = 20;


        #endregion

        #region Data Fields

        /// <summary>
        /// Main set of Excel interop references, in the chain Application, Workbook, Sheets,
        /// Worksheet, all starting null. Application carries its full namespace because
        /// System.Windows.Forms, also imported, has its own Application class and the bare name
        /// would be ambiguous. Excel interop collection and cell indexes start at 1, unlike
        /// DataGridView column indexes, which start at 0.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Application objExcel = null;
        private Microsoft.Office.Interop.Excel.Workbook theWorkbook = null;
        private Microsoft.Office.Interop.Excel.Sheets theSheets = null;
        private Microsoft.Office.Interop.Excel.Worksheet worksheet = null;

        /// <summary>
        /// A second, independent set for a language workbook, so it can stay open while the main
        /// set points at another workbook. The field types alone do not stop both sets from
        /// referring to the same Application.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Application objExcelLanguage = null;
        private Microsoft.Office.Interop.Excel.Workbook theWorkbookLanguage = null;
        private Microsoft.Office.Interop.Excel.Sheets theSheetsLanguage = null;
        private Microsoft.Office.Interop.Excel.Worksheet worksheetLanguage = null;

        /// <summary>
        /// Third independent set, for a merge workbook. Setting any of these fields back to null
        /// drops only the .NET reference; it does not call Quit on Excel or close a workbook. Excel
        /// processes started through COM interop can keep running until their references are
        /// released.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Application objExcelMerge = null;
        private Microsoft.Office.Interop.Excel.Workbook theWorkbookMerge = null;
        private Microsoft.Office.Interop.Excel.Sheets theSheetsMerge = null;
        private Microsoft.Office.Interop.Excel.Worksheet worksheetMerge = null;

        /// <summary>
        /// Local copy of Copy/Paste functionalities row
        /// </summary>
        private int p_RowToCopy = 0;
        /// <summary>
        /// Starts at 0 like p_RowToCopy; 0 is also the index of a DataGridView's first row, so the
        /// initial value by itself looks the same as a chosen first row.
        /// </summary>
        private int p_RowToPaste = 0;

        /// <summary>
        /// Local copy of current row for xcluding rows cumulative checks
        /// </summary>
        int p_CurrRowParam = 0;

        /// <summary>
        /// Local copy of current col for xcluding rows cumulative checks
        /// </summary>
        int p_CurrColParam = 0;

        /// <summary>
        /// Shape Data
        /// </summary>
        public EldaNixData mcxData;

        /// <summary>
        /// No initializer, so null until assigned. A MemoryStream keeps its whole content in
        /// process memory and has one Position shared by reads and writes. After writing, Position
        /// must go back to 0 before the same content can be read from the start.
        /// </summary>
        private System.IO.MemoryStream mcxMemoryCurr;

        /// <summary>
        /// Also null until assigned and separate from mcxMemoryCurr. Assigning one stream to the
        /// other field shares the same object and its Position rather than making a copy.
        /// </summary>
        private System.IO.MemoryStream mcxMemoryLast;

        /// <summary>
        /// A second EldaNixData, separate from mcxData. Changes to one reach the other only when
        /// code copies them across.
        /// </summary>
        private EldaNixData mcxMerge;

        /// <summary>
        /// AppCfgData
        /// </summary>
        private EldaNixAppCfg mcxAppCfg;

        /// <summary>
        /// selected tree-view menu ID
        /// </summary>
        int m_SelectedParentID = -1;

        /// <summary>
        /// selected parameter ID
        /// </summary>
        int m_SelectedParamID = -1;

        /// <summary>
        /// current permission level
        /// </summary>
        int m_PermissionLevel;

        /// <summary>
        /// Parameters translations "first language" - column index
        /// </summary>
        int m_ParamFirstLanguageCol = 0;

        /// <summary>
        /// destination index -current selected index in the combo box translations (its stored)
        /// </summary>
        int m_indexDest = 0;

        #endregion

        #region Main Methods


        /// <summary>
        /// Apre un file caricandolo da riga di comando
        /// </summary>
        string LoadFileFromCommandLine = "";

        //Legge la riga di comando 
        /// <summary>
        /// Parameters passed to the application 
        /// </summary>
        public string[] args;

        /// <summary>
        /// Public and starting at 0, so any reader sees 0 until it is assigned another value.
        /// </summary>
        public int RetCode = 0;

        #endregion

        #region Controls

        /// <summary>
        /// Public, unlike the other grids declared here, so any code holding a reference to this
        /// form can read and change this grid directly.
        /// </summary>
        public System.Windows.Forms.DataGridView dataGridViewParam;
        private System.Windows.Forms.ImageList imgLstAlbero;
        private System.Windows.Forms.ToolStripButton toolStripButtonOpen;
        private System.Windows.Forms.ToolStripButton toolStripButtonAbout;
        private System.Windows.Forms.ToolStripButton toolStripButtonHelp;
        private System.Windows.Forms.StatusStrip statusStripOne;
        private System.Windows.Forms.TabPage tabPageDO;
        private System.Windows.Forms.TabPage tabPageAI;
        private System.Windows.Forms.TabPage tabPageDI;
        private System.Windows.Forms.Button btnSaveToC;
        private System.Windows.Forms.TabPage tabPageCompile;
        private System.Windows.Forms.TabPage tabPageAO;
        private System.Windows.Forms.TabPage tabPageAlm;
        private System.Windows.Forms.TabPage tabPageMenu;
        private System.Windows.Forms.TreeView treeViewMenu;
        private System.Windows.Forms.GroupBox groupBoxApp;
        private System.Windows.Forms.DataGridView dataGridViewAIFunctions;
        private System.Windows.Forms.DataGridView dataGridViewAIConfig;
        private System.Windows.Forms.DataGridView dataGridViewAOConfig;
        private System.Windows.Forms.DataGridView dataGridViewAOFunctions;
        private System.Windows.Forms.DataGridView dataGridViewAlarms;
        private System.Windows.Forms.DataGridView dataGridViewDIFunctions;
        private System.Windows.Forms.DataGridView dataGridViewDIConfig;
        private System.Windows.Forms.DataGridView dataGridViewDOConfig;
        private System.Windows.Forms.DataGridView dataGridViewDOFunctions;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripTree;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAddMenu;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRemove;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAddParam;
        private System.Windows.Forms.ContextMenuStrip contextMenuIOFunctions;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAdd;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCopy;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemPaste;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRem;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboBoxMcxModel;
        private System.Windows.Forms.TextBox textBoxAppName;
        private System.Windows.Forms.TextBox textBoxAppDescription;
        private System.Windows.Forms.TextBox textBoxAppVersion;
        private System.Windows.Forms.PictureBox pictureBoxLogo;
        private System.Windows.Forms.TabPage tabPageAppStrings;
        private System.Windows.Forms.DataGridView dataGridViewAppStrings;
        private System.Windows.Forms.ToolStripButton toolStripButtonSave;
        private System.Windows.Forms.ToolStripMenuItem MenuFile;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripStrings;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuStringsAdd;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuStringsCopy;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuStringsPaste;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuStringsRemove;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox comboBoxMcxExpansion;
        private System.Windows.Forms.ToolStripMenuItem newProjectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemUpdate;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemEspandi;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemComprimi;
        private System.Windows.Forms.ComboBox comboBoxLanguages;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripAlarms;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuAlarmsAdd;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuAlarmsCopy;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuAlarmsPaste;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuAlarmsRemove;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemEditMenu;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExpandNode;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCollapseNode;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAddSubMenu;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem ImportFiletoolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ExportFiletoolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemInsert;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuAlarmsInsert;
        private System.Windows.Forms.ComboBox comboBoxParam;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuCopyFirstElement;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuAlarmsCopyDesc;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem ExportMenutoolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mergeToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorMerge;
        private System.Windows.Forms.PictureBox pictureBoxMCX;
        /// <summary>
        /// A ToolStripProgressBar defaults to Minimum 0 and Maximum 100 and throws
        /// ArgumentOutOfRangeException when Value is set outside its range, so a progress figure
        /// must be scaled or clamped to the range in force.
        /// </summary>
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBarImport;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelImport;
        private System.Windows.Forms.ToolStripMenuItem ImportToolStripMenuItem;
        private System.Windows.Forms.Label labelMCX;
        /// <summary>
        /// Carries its full namespace because System.Threading, also imported, defines its own
        /// Timer. The Windows Forms Timer raises Tick on the UI thread, so its handler can touch
        /// controls directly but holds up the window while it runs.
        /// </summary>
        private System.Windows.Forms.Timer timerMCX;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripMenuItem GatewayConfigtoolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripButtonPrint;
        private System.Windows.Forms.ToolStripMenuItem printToolStripMenu;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripMenuItem PrintD_toolStripMenu;
        private System.Windows.Forms.ToolStripMenuItem PrintE_toolStripMenu;
        private System.Windows.Forms.ToolStripMenuItem PrintF_toolStripMenu;
        private System.Windows.Forms.TabPage tabPageFunc;
        private System.Windows.Forms.DataGridView dataGridViewFunctionalities;
        private System.Windows.Forms.Button btn_Upload;
        private System.Windows.Forms.Button btn_Simulator;
        private System.Windows.Forms.Button btn_Myk;
        private System.Windows.Forms.ToolStripMenuItem ProjectOptionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem MyKManagerToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator15;
        private System.Windows.Forms.ToolStripButton toolStripButtonMyKManager;
        private System.Windows.Forms.TabControl tabControlParamVar;
        private System.Windows.Forms.TabPage tabPageParam;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripStatusVar;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemStatusVarAdd;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemStatusVarInsert;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemStatusVarRemove;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemStatusVarAddToNewGroup;
        private System.Windows.Forms.ToolStripMenuItem mergeXLStoolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorXLS;
        private System.Windows.Forms.ContextMenuStrip contextMenuParameters;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSearchParam;
        /// <summary>
        /// From here some fields use bare type names such as ToolStripSeparator. These resolve
        /// through the System.Windows.Forms using directive, which works only while no other
        /// imported namespace defines the same name.
        /// </summary>
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripMenuItem toolStripMenuItemInitMenuVar;
        private ToolStripMenuItem PrintG_toolStripMenu;
        private ToolStripMenuItem PrintC_toolStripMenu;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripMenuItem PrintV_toolStripMenu;
        private ToolStripSeparator toolStripSeparator13;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSortParam;
        /// <summary>
        /// A SplitContainer throws when SplitterDistance is set so that either panel would drop
        /// below Panel1MinSize or Panel2MinSize, so distances set in code must fit the container's
        /// current size.
        /// </summary>
        private System.Windows.Forms.SplitContainer splitContainerMenu;
        private System.Windows.Forms.ToolStripMenuItem MenuInfo;
        private System.Windows.Forms.ToolStripMenuItem MenuItemVersionHistory;
        private System.Windows.Forms.ToolStripMenuItem MenuItemInformation;
        private System.Windows.Forms.ListView listViewLanguages;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.Label labelLanguageList;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Panel panelLanguageList;
        private System.Windows.Forms.CheckBox checkBoxMultiLang;
        private System.Windows.Forms.ToolStripButton toolStripButtonCompile;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator16;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator17;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator19;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSelectAllVar;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemUnselectAllVar;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator20;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSelectAllParam;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemUnselectAllParam;
        /// <summary>
        /// Public, like toolStripMainMenu and dataGridViewParam, so code outside this class can
        /// reach the main menu and its items.
        /// </summary>
        public System.Windows.Forms.MenuStrip menuStripMain;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAddParamLink;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.SplitContainer splitContainer4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator21;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemResetModbusAddressForParameters;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator22;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemResetModbusAddressForAlarms;
        private System.Windows.Forms.ToolStripMenuItem mnuEditLanguages;
        private System.Windows.Forms.ToolStripMenuItem mnuEditEDFSettings;
        private System.Windows.Forms.ToolStripMenuItem mnuEditMUnit;
        private System.Windows.Forms.TabControl tabControlMcx;
        private System.Windows.Forms.ToolStripMenuItem mnuShowMLColumns;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnAppStringVarName;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuFindAlarm;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuFindString;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuFindIOFn;
        private System.Windows.Forms.ToolStripMenuItem mnuRecentFiles;
        private System.Windows.Forms.ToolStripMenuItem mnuParamsHelp;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxDescription;
        private System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewCheckBoxEnabled;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxName;
        private System.Windows.Forms.DataGridViewTextBoxColumn DefineListDepends;
        private System.Windows.Forms.ToolStripMenuItem mnuView;
        private System.Windows.Forms.ToolStripMenuItem mnuShowHideColumn;
        private System.Windows.Forms.ToolStripMenuItem mnuShowUnusedParamsGrayed;
        private System.Windows.Forms.ToolStripMenuItem mnuHideUnusedParams;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripFunctionalities;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuFindFunct;
        private ToolStripMenuItem PrintEnum_MenuItem;
        /// <summary>
        /// Public, so code outside this class can reach this strip; the private toolbar buttons
        /// above are reachable from outside only through its Items collection.
        /// </summary>
        public ToolStrip toolStripMainMenu;
        #endregion

        #region GridView's Columns
        // Parametri DO
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn22;
        /// <summary>
        /// The combo box columns here accept a cell value only if it matches one of the column's
        /// items. A value outside that list makes the DataGridView raise its DataError event when
        /// the cell is formatted.
        /// </summary>
        private DataGridViewComboBoxColumn DOPolarityColumn;
        private DataGridViewComboBoxColumn DOConfigFunction;
        private DataGridViewComboBoxColumn DOOverrideColumn;
        private DataGridViewComboBoxColumn DOValueColumn;
        // Parametri DI
        private DataGridViewTextBoxColumn DINumberColumn;
        private DataGridViewComboBoxColumn DIPolarityColumn;
        private DataGridViewComboBoxColumn DIConfigFunctionColumn;
        private DataGridViewComboBoxColumn DIValueColumn;
        // Parameters GridView
        private DataGridViewTextBoxColumn ColumnLabel;
        private DataGridViewTextBoxColumn ColumnDescr;
        private DataGridViewTextBoxColumn ColumnParMin;
        private DataGridViewTextBoxColumn ColumnParMax;
        private DataGridViewTextBoxColumn ColumnValue;
        private DataGridViewTextBoxColumn ColumnUnit;
        /// <summary>
        /// ColumnParDecimals and ColumnLevel are combo box columns, so the same item-matching rule
        /// applies to decimals and level values; ColumnLevel is the field at COL_LEVEL_ID in
        /// declaration order.
        /// </summary>
        private DataGridViewComboBoxColumn ColumnParDecimals;
        private DataGridViewComboBoxColumn ColumnLevel;
        /// <summary>
        /// ColumnEnabled, WritebleInON, ColumnStatusVar, ColumnGateway, ColumnHistory, ColumnEDFRO
        /// and AvoidBackupColumn are checkbox columns. A checkbox cell that was never set can hold
        /// null rather than false, so reading it as a bool needs a null check.
        /// </summary>
        private DataGridViewCheckBoxColumn ColumnEnabled;
        private DataGridViewCheckBoxColumn WritebleInON;
        private DataGridViewTextBoxColumn ColumnVisibility;
        private DataGridViewTextBoxColumn ColumnEnumList;
        private DataGridViewComboBoxColumn ColumnBroadcast;
        private DataGridViewTextBoxColumn ColumnNotes;
        private DataGridViewTextBoxColumn ColumnModbusAddr;
        private DataGridViewCheckBoxColumn ColumnStatusVar;
        private DataGridViewComboBoxColumn ColumnDataType;
        private DataGridViewCheckBoxColumn ColumnGateway;
        private DataGridViewTextBoxColumn ColumnFunctionality;
        private DataGridViewTextBoxColumn ColumnVarName;
        private DataGridViewCheckBoxColumn ColumnHistory;
        private DataGridViewComboBoxColumn ColumnEDFGroup;
        private DataGridViewCheckBoxColumn ColumnEDFRO;
        private DataGridViewTextBoxColumn ColumnEDFXmlTag;
        private DataGridViewTextBoxColumn ColumnEDFAppMode;
        private DataGridViewTextBoxColumn ColumnEDFDescr;
        private DataGridViewTextBoxColumn OEMToolDefaultValueColumn;
        private DataGridViewCheckBoxColumn AvoidBackupColumn;
        // Parametri AO
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn10;
        private DataGridViewTextBoxColumn ColumnAOType;
        private DataGridViewComboBoxColumn AOConfigFunction;
        /// <summary>
        /// AOOverrideColumn is a combo box, while AOOverrideValueColumn beside it is plain text, so
        /// only the first is restricted to a list of items.
        /// </summary>
        private DataGridViewComboBoxColumn AOOverrideColumn;
        private DataGridViewTextBoxColumn AOOverrideValueColumn;
        private DataGridViewTextBoxColumn AOValueColumn;
        private DataGridViewComboBoxColumn ColumnOTAOType;

        // Alarms grid
        private DataGridViewTextBoxColumn AlarmGridColumn1;
        private DataGridViewTextBoxColumn AlarmGridColumn2;
        private DataGridViewTextBoxColumn AlarmGridColumn3;
        private DataGridViewTextBoxColumn AlarmGridColumn4;
        private DataGridViewTextBoxColumn AlarmGridColumn5;
        private DataGridViewTextBoxColumn AlarmGridColumn6;
        private DataGridViewTextBoxColumn AlarmGridColumn7;
        private DataGridViewCheckBoxColumn AlarmGridColumn8;
        private DataGridViewCheckBoxColumn AlarmGridColumn9;
        private DataGridViewCheckBoxColumn AlarmGridColumn10;
        private DataGridViewCheckBoxColumn AlarmGridColumn11;
        /// <summary>
        /// These numeric suffixes run 19, 18, 12, out of step with the surrounding fields. They are
        /// the twelfth to fourteenth alarm column fields, indexes 11 to 13 in declaration order,
        /// matching ALM_COL_MODBUS_ADDRESS_ID, ALM_COL_DEPENDENCE_ID and ALM_COL_VARIABLE_NAME_ID.
        /// </summary>
        private DataGridViewTextBoxColumn AlarmGridColumn19;
        private DataGridViewTextBoxColumn AlarmGridColumn18;
        private DataGridViewTextBoxColumn AlarmGridColumn12;
        private DataGridViewComboBoxColumn AlarmGridColumn13;
        private DataGridViewComboBoxColumn AlarmGridColumn14;
        private DataGridViewComboBoxColumn AlarmGridColumn15;
        private DataGridViewComboBoxColumn AlarmGridColumn16;
        private DataGridViewComboBoxColumn AlarmGridColumn17;
        /// <summary>
        /// Twentieth alarm column field and the only one without an ALM_COL constant; its
        /// declaration index is 19, just before ALM_COL_START_LANGUAGES_ID.
        /// </summary>
        private DataGridViewTextBoxColumn AlarmLiveStatus;
        // Colonne AI Parameters GridView
        private DataGridViewTextBoxColumn AIGridLabelColumn;
        private DataGridViewTextBoxColumn AIGridDescriptionColumn;
        private DataGridViewTextBoxColumn AIGridVariableNameColumn;
        private DataGridViewTextBoxColumn AIGridFunctionalityColumn;
        private DataGridViewTextBoxColumn AIGridVisibilityColumn;
        private DataGridViewComboBoxColumn AIGridDecimalsColumn;
        private DataGridViewTextBoxColumn AIGridUnitColumn;
        private DataGridViewTextBoxColumn AIGridIOTypeColumn;
        private DataGridViewComboBoxColumn AIGridDefaultTypeColumn;
        private DataGridViewTextBoxColumn AIGridDefaultMinColumn;
        private DataGridViewTextBoxColumn AIGridDefaultMaxColumn;
        private DataGridViewTextBoxColumn AIGridConfigPin;
        private DataGridViewTextBoxColumn AIGridConfigPriority;
        private DataGridViewTextBoxColumn AIGridConfigPreferredPin;
        private DataGridViewTextBoxColumn AIGridModbus;

        // Colonne DO Parameters GridView
        private DataGridViewTextBoxColumn DOGridLabelColumn;
        private DataGridViewTextBoxColumn DOGridDescriptionColumn;
        private DataGridViewTextBoxColumn DOGridVariableNameColumn;
        private DataGridViewTextBoxColumn DOGridFunctionalityColumn;
        private DataGridViewTextBoxColumn DOGridVisibilityColumn;
        private DataGridViewTextBoxColumn DOGridIOTypeColumn;
        private DataGridViewComboBoxColumn DOGridDefaultPolarityColumn;
        private DataGridViewTextBoxColumn DOGridConfigPin;
        private DataGridViewTextBoxColumn DOGridConfigPriority;
        private DataGridViewTextBoxColumn DOGridConfigPreferredPin;
        private DataGridViewTextBoxColumn DOGridModbus;
        // Colonne DI Parameters GridView
        private DataGridViewTextBoxColumn DIGridLabelColumn;
        private DataGridViewTextBoxColumn DIGridDescriptionColumn;
        private DataGridViewTextBoxColumn DIGridVariableNameColumn;
        private DataGridViewTextBoxColumn DIGridFunctionalityColumn;
        private DataGridViewTextBoxColumn DIGridVisibilityColumn;
        private DataGridViewComboBoxColumn DIGridDefaultPolarityColumn;
        private DataGridViewTextBoxColumn DIGridConfigPin;
        private DataGridViewTextBoxColumn DIGridConfigPriority;
        private DataGridViewTextBoxColumn DIGridConfigPreferredPin;
        private DataGridViewTextBoxColumn DIGridModbus;
        // Colonne AO Parameters GridView
        private DataGridViewTextBoxColumn AOGridLabelColumn;
        private DataGridViewTextBoxColumn AOGridDescriptionColumn;
        private DataGridViewTextBoxColumn AOGridVariableNameColumn;
        private DataGridViewTextBoxColumn AOGridFunctionalityColumn;
        private DataGridViewTextBoxColumn AOGridVisibilityColumn;
        private DataGridViewComboBoxColumn AOGridDecimalsColumn;
        private DataGridViewTextBoxColumn AOGridUnitColumn;
        private DataGridViewTextBoxColumn AOGridIOTypeColumn;
        private DataGridViewComboBoxColumn AOGridDefaultTypeColumn;
        private DataGridViewTextBoxColumn AOGridConfigPin;
        private DataGridViewTextBoxColumn AOGridConfigPriority;
        private DataGridViewTextBoxColumn AOGridConfigPreferredPin;
        private DataGridViewTextBoxColumn AOGridModbus;

        // Parametri AI
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private DataGridViewTextBoxColumn ColumnAIType;
        private DataGridViewComboBoxColumn AIConfigFunction;
        private DataGridViewTextBoxColumn ColumnOTAIMin;
        private DataGridViewTextBoxColumn ColumnOTAIMax;
        private DataGridViewComboBoxColumn ColumnDec;
        private DataGridViewTextBoxColumn AIColumnRangeMin;
        private DataGridViewTextBoxColumn AIColumnRangeMax;
        private DataGridViewCheckBoxColumn AIColumnOverRange;
        private DataGridViewTextBoxColumn ColumnFilter;
        private DataGridViewTextBoxColumn AICalibrationColumn;
        private DataGridViewTextBoxColumn AIValueColumn;
        private DataGridViewComboBoxColumn ColumnOTAIType;
        #endregion

        /// <summary>
        /// No initializer, so null until assigned. A form shown with Show rather than ShowDialog is
        /// disposed when it closes, so a reference kept here afterwards points at a disposed form,
        /// and using it throws ObjectDisposedException.
        /// </summary>
        private frmOemToolExtras OemToolExtraForm;
    }
}
