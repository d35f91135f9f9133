using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TColorTheme;
using LandeTec;
using EldaNix.OEMTool;
using EldaNix.OEMTool.Models;
using EldaNix.OEMTool.Utilities;
using static EldaNix.OEMTool.OEMToolOnline;
using EldaNix.OEMTool.Com;
using EldaNix.OEMTool.UI;
using static LandeTec.TFormTranslator;
using EldaNix.Properties;
using static LandeTec.ZipArchive;

namespace EldaNix
{
    public class frmOemToolExtras : Form
    {
        public static frmOemToolExtras OemToolExtras = new frmOemToolExtras();

        public EldaNix.OEMTool.PROPRAM_STATE _programState 
        { 
            get { return state; } 
            set { state = value; ProgramStateChangedHandler(); } 
        }
        public bool ShowOnlySetting 
        { 
            get { return Program.HideStatusVar; }
            set { Program.HideStatusVar = value; }
        }

        public EldaNix.OEMTool.Models.PackagesList _packagesList = new PackagesList();
        public OEMToolConfig _OEMToolConfig = new OEMToolConfig();
        private EldaNix.OEMTool.Models.SupportedProductList _supportedProductList = new SupportedProductList();
        private object _LockUpdateDeviceList = new object();
        private EldaNix.OEMTool.Models.projectInfo _curProject = new projectInfo();
        private static event ProgressInfoChangedHandler _ProgressInfoChangedNotifyList;

        private bool _comboBoxSoftwareVersion_ignoreIndexChange= false;

        EldaNix.OEMTool.PROPRAM_STATE state;
        private const int MAXDEVICELISTTRY = 10;
        private uint _DeviceListTryCount = 0;
        bool LanguagesViewReadOnly = true;

        public frmOne _mainForm;
        private System.Threading.SynchronizationContext synchronizationContext;

        string _controllerDefinitionDir;
        string _ProgramDefinitionDir;
        string _ImagesDir;
        string _TempDir;
        EventHandler eventRecentFiles;

        public frmOemToolExtras()
        {
            InitializeComponent();
            synchronizationContext = SynchronizationContext.Current; //should be called inside window related to UIThread
        }

        public static void InitMainForm(frmOne frm)
        {
            EldaNix.OEMTool.Com.MykDll._nodeListChangeNotifyList += new NodeListChangedHandler(OemToolExtras.NodeListChanged);

            string dataDirStr = Program.UserConfigDataPath;
            OemToolExtras._mainForm = frm;

            Program.GlobalConfig.ShowMLColumn = false;
            Program.HideUnusedIOFn = false;
            Program.GlobalConfig.GrayUnusedParam = true;
            Program.HideParamOnMenuTree = true; 

			//Controller Definition Files dir      
			// Joined as the file system names it: installed packages are looked up again by the
			// full names that GetFiles returns.
			OemToolExtras._controllerDefinitionDir = Path.Combine(dataDirStr, "app");
            if (!Directory.Exists(OemToolExtras._controllerDefinitionDir))
                Directory.CreateDirectory(OemToolExtras._controllerDefinitionDir);
            
            OemToolExtras._ProgramDefinitionDir = dataDirStr;
            if (!Directory.Exists(OemToolExtras._ProgramDefinitionDir))
            {
                Directory.CreateDirectory(OemToolExtras._ProgramDefinitionDir);
            }

            OemToolExtras._TempDir = dataDirStr + "\\temp";
            if (!Directory.Exists(OemToolExtras._TempDir))
            {
                Directory.CreateDirectory(OemToolExtras._TempDir);
            }

            //Controller Image Files dir
            OemToolExtras._ImagesDir = Path.Combine(OemToolExtras._controllerDefinitionDir, "images");
            if (!Directory.Exists(OemToolExtras._ImagesDir))
            {
                Directory.CreateDirectory(OemToolExtras._ImagesDir);
            }

            OemToolExtras.CheckandHandleNewInstalled();
            OemToolExtras.GenerateSupportedProductList();

            frm.InitForOemTool(OemToolExtras);
            OemToolExtras.GenerateNewMenuList();

            string translations = EldaNix.Properties.Resources.Translations;
            Translator.SetLanguage(translations, 1);
            Translator.TranslateForm(frm);

            OemToolExtras.eventRecentFiles = new EventHandler(OemToolExtras.RecentFileMenuItem_Click);
            OemToolExtras.loadConfigFile();
            OemToolExtras.LoadRecentFileMenu();

            OemToolExtras._programState = EldaNix.OEMTool.PROPRAM_STATE.STARTED;
            OemToolExtras.setTitleandIcon(frm);

            //Change some color for OEM Style
            TColorTheme.ColorTheme.IOConfigRow = System.Drawing.SystemColors.Window; 
            TColorTheme.ColorTheme.IOConfigRowExp = System.Drawing.SystemColors.Window; 
            TColorTheme.ColorTheme.GridBackColor = System.Drawing.SystemColors.Window; 

            TColorTheme.ColorTheme.TreeMenuBackColor = TColorTheme.ColorTheme.GridBackColor;
            TColorTheme.ColorTheme.IOConfigRow = TColorTheme.ColorTheme.GridBackColor;

            TColorTheme.ColorTheme.NormalParamStyle.BackColor = TColorTheme.ColorTheme.GridBackColor;
            TColorTheme.ColorTheme.SelectedParamRowColor = TColorTheme.ColorTheme.GridBackColor;
            TColorTheme.ColorTheme.SelectedParamGroupRowColor = TColorTheme.ColorTheme.GridBackColor;

            TColorTheme.ColorTheme.ReadOnlyCellColor = System.Drawing.Color.AliceBlue;

            OemToolExtras.frmOemToolExtras_refreshValidNode();
        }

        private void loadConfigFile()
        {
            OEMToolConfig iOEMToolConfig = new OEMToolConfig();
            string path = System.IO.Path.Combine(OemToolExtras._ProgramDefinitionDir, "config.xml");
            try
            {
                if (System.IO.File.Exists(path))
                {
                    UtilityXml.deserialize<OEMToolConfig>(path, ref iOEMToolConfig);
                    OemToolExtras._OEMToolConfig = iOEMToolConfig;
                }
                else
                {
                    OemToolExtras._OEMToolConfig.initRecentFilesList();
                    UtilityXml.serialize<OEMToolConfig>(path, OemToolExtras._OEMToolConfig);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            //Language Selection Dialog
            if (iOEMToolConfig._workingLanguage == null || string.IsNullOrEmpty(iOEMToolConfig._workingLanguage._Code))
            {
                preferenceToolStripMenuItem.PerformClick();
            }
        }

        private void LoopOnAllParams(EldaNixData mcxData)
        {
            StreamWriter sw = null;

            try
            {
            sw = new StreamWriter(_controllerDefinitionDir + "\\output.txt", false, Encoding.UTF8);

            sw.WriteLine("");
            foreach (Parameter par in mcxData.ParamList)
            {
                if (par.Link == -1 && !par.StatusVarSelected && par.Enabled &&
                    UsefulFunctions.IsValidForDependence(mcxData, par.Dependence))
                {
                    double val = ConversionBasic.GetParamValue(par.DefaultValue);
                    val *= Math.Pow(10, par.Decimals);
                    sw.WriteLine(par.ModbusIndex + "=" + val.ToString("0"));
                }
            }
            sw.WriteLine("");

            }
            finally
            {
                if (sw != null) sw.Close();
            }
        }

        public EldaNix.OEMTool.ERROR_CODE ProgramExit()
        {
            EldaNix.OEMTool.ERROR_CODE res = ERROR_CODE.FAILED;
            if(_programState != PROPRAM_STATE.STARTED)
            {
                string path = System.IO.Path.Combine(_ProgramDefinitionDir, "config.xml");
                res = UtilityXml.serialize<OEMToolConfig>(path, _OEMToolConfig);
            }
            EldaNix.OEMTool.Com.MykDll.Instance.closeConnection();

            return res;
        }

        private void comboBoxValidNodes_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private string GetErrorMessageText(EldaNix.OEMTool.ERROR_CODE err)
        {
            string res = "Failed to complete the operation";
            int ierr = (int)err;
            if (ierr < OEMToolErrorText.ErrorStr.Count())
                res = OEMToolErrorText.ErrorStr[ierr];
            return res;
        }

        public void ShowMessage(IWin32Window owner, EldaNix.OEMTool.ERROR_CODE res, string strSuccess = "", string strTextExt = "")
        {
            if (res == EldaNix.OEMTool.ERROR_CODE.SUCCEED)
            {
                MessageBox.Show(owner, strSuccess, "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show(owner, GetErrorMessageText(res) + strTextExt, "Attention", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        public void frmOemToolExtras_setButtonCopy2Ctrl(bool iVisible)
        {
            buttonCopy2Ctrl.Visible = iVisible;
            buttonCopy2Ctrl.Enabled = iVisible;
        }

        public void frmOemToolExtras_setButtonDisconnect(bool iVisible)
        {
            buttonDisconnect.Visible = iVisible;
            buttonDisconnect.Enabled = iVisible;
        }

        private void CheckandHandleNewInstalled()
        {
            try
            {
                if (File.Exists(System.IO.Path.Combine(_ProgramDefinitionDir, "OEMTools.pdes")))
                {
                    return;
                }
                string strFolderSource = Application.StartupPath + @"\Data\ControllerPackages";
                if (Directory.Exists(strFolderSource))
                {
                    string[] arrcontrollerPackageFolder = Directory.GetDirectories(strFolderSource); ;
                    foreach (var controllerPackageFolder in arrcontrollerPackageFolder)
                    {
                        DirectoryInfo di = new DirectoryInfo(controllerPackageFolder);
                        foreach (var file in di.GetFiles("*.cpf"))
                        {
                            string dstDir = Path.Combine(_controllerDefinitionDir, file.Name);
                            File.Copy(file.FullName, dstDir, true);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        private void GenerateSupportedProductList()
        {
            bool bUpdatePackagesList = false;
            string packagesPath = System.IO.Path.Combine(_ProgramDefinitionDir, "OEMTools.pdes");

            if (File.Exists(packagesPath))
            {
                UtilityXml.deserialize<PackagesList>(packagesPath, ref _packagesList);
            }
            else
            {
                UtilityXml.serialize<PackagesList>(packagesPath, _packagesList);
            }

            //Remove packages whose files are gone
            foreach (var pack in _packagesList._packages.ToList())
            {
                if (!File.Exists(pack._file))
                {
                    _packagesList._packages.Remove(pack);
                    bUpdatePackagesList = true;
                }
            }

            //Add packages found in the controller definition dir
            if (Directory.Exists(OemToolExtras._controllerDefinitionDir))
            {
                DirectoryInfo di = new DirectoryInfo(OemToolExtras._controllerDefinitionDir);
                foreach (var file in di.GetFiles("*.cpf"))
                {
                    EldaNix.OEMTool.Models.Package pack = _packagesList.findPackage(file.LastWriteTime.ToString(), file.FullName);
                    if (pack == null)
                    {
                        pack = new EldaNix.OEMTool.Models.Package();
                        if (EldaNix.OEMTool.Utilities.Unpack.GetPacakgeInfo(file.FullName, _controllerDefinitionDir, ref pack, ref _packagesList, ".mcxs") == ERROR_CODE.SUCCEED)
                        {
                            bUpdatePackagesList = true;
                        }
                    }
                }
            }

            foreach (var pack in _packagesList._packages.ToList())
            {
                _supportedProductList.addAppplication(pack._appFamilyName, pack._appName, pack._softwareVersion);
            }

            if (bUpdatePackagesList)
            {
                UtilityXml.serialize<PackagesList>(packagesPath, _packagesList);
            }
        }

        private void ChangeMenuAccordingToState()
        {
            switch (_programState)
            {
                case PROPRAM_STATE.STARTED:
                    saveToolStripMenuItem.Enabled = false;
                    saveAsToolStripMenuItem.Enabled = false;
                    printToolStripMenuItem.Enabled = false;
                    autoConfigureIOToolStripMenuItem.Enabled = false;
                    break;
                case PROPRAM_STATE.PROJECT_LOADED:
                case PROPRAM_STATE.PROJECT_SAVED:
                    saveToolStripMenuItem.Enabled = false;
                    saveAsToolStripMenuItem.Enabled = true;
                    connectingToolStripMenuItem.Enabled = true;
                    printToolStripMenuItem.Enabled = true;
                    if (!_mainForm._OnlineMode)
                        autoConfigureIOToolStripMenuItem.Enabled = true;
                    break;
                case PROPRAM_STATE.PROJECT_MODIFIED:
                    saveToolStripMenuItem.Enabled = true;
                    saveAsToolStripMenuItem.Enabled = true;
                    connectingToolStripMenuItem.Enabled = true;
                    printToolStripMenuItem.Enabled = true;
                    if (!_mainForm._OnlineMode)
                        autoConfigureIOToolStripMenuItem.Enabled = true;
                    break;
            }
        }

        public void ChangeMenuAccordingToOnlineMode()
        {
            if (_mainForm._OnlineMode)
            {
                saveToolStripMenuItem.Enabled = false;
                saveAsToolStripMenuItem.Enabled = false;
                connectingToolStripMenuItem.Enabled = false;
                toolStripMenuItemImportCtrl.Enabled = false;
                newProjectToolStripMenuItem.Enabled = false;
                onlineToolStripMenuItem.Enabled = false;
                toolStripRecentPrjMenu.Enabled = false;
                openToolStripMenuItem.Enabled = false;
                disconnectToolStripMenuItem.Enabled = true;
                buttonCopyPrj2Myk.Enabled = false;
                printToolStripMenuItem.Enabled = false;
                serviceAndTestToolStripMenuItem.Enabled = false;
                comboBoxSoftwareVersion.Enabled = false;
                autoConfigureIOToolStripMenuItem.Enabled = false;
                preferenceToolStripMenuItem.Enabled = false;
            }
            else
            {
                saveToolStripMenuItem.Enabled = true;
                saveAsToolStripMenuItem.Enabled = true;
                connectingToolStripMenuItem.Enabled = true;
                toolStripMenuItemImportCtrl.Enabled = true;
                newProjectToolStripMenuItem.Enabled = true;
                onlineToolStripMenuItem.Enabled = true;
                toolStripRecentPrjMenu.Enabled = true;
                openToolStripMenuItem.Enabled = true;
                printToolStripMenuItem.Enabled = true;
                serviceAndTestToolStripMenuItem.Enabled = true;
                disconnectToolStripMenuItem.Enabled = false;
                comboBoxSoftwareVersion.Enabled = true;
                autoConfigureIOToolStripMenuItem.Enabled = true;
                preferenceToolStripMenuItem.Enabled = true;
                ChangeMenuAccordingToState();
                ChangeLayoutAccordingToState();
            }
        }

        private void ChangeLayoutAccordingToState()
        {
            switch (_programState)
            {
                case PROPRAM_STATE.STARTED:
                    buttonCopyPrj2Myk.Enabled = false;
                    break;
                case PROPRAM_STATE.PROJECT_LOADED:
                case PROPRAM_STATE.PROJECT_SAVED:
                case PROPRAM_STATE.PROJECT_MODIFIED:
                    if (!string.IsNullOrEmpty(_curProject._currentProjectPath))
                        buttonCopyPrj2Myk.Enabled = true;
                    break;
            }
        }

        private void ProgramStateChangedHandler()
        {
            ChangeMenuAccordingToState();
            ChangeLayoutAccordingToState();
        }

        private void Add2LanguageList(EldaNixData mcxData)
        {
            bool bUpdateOEMToolConfig = false;
            foreach (LanguageElement le in mcxData.LanguageList)
            {
                if (le.Checked)
                {
                    // Add to languagelist only new languages
                    if (_OEMToolConfig.addlanguage(le.Code, le.Name))
                    {
                        bUpdateOEMToolConfig = true;
                    }
                }
            }
            if(bUpdateOEMToolConfig)
            {
                string path = System.IO.Path.Combine(_ProgramDefinitionDir, "config.xml");
                UtilityXml.serialize<OEMToolConfig>(path, _OEMToolConfig);
            }
		}

        private void GenerateNewMenuList()
        {
            int cnt = 0;

            newProjectToolStripMenuItem.DropDownItems.Clear();
            ToolStripMenuItem[] Menu1Items = new ToolStripMenuItem[_supportedProductList._sortedProductList.Count];
            foreach (var appFamiliy in _supportedProductList._sortedProductList)
            {
                Menu1Items[cnt] = new ToolStripMenuItem(appFamiliy.Key);
                foreach (var appName in appFamiliy.Value._productVersionList)
                {
                    ToolStripMenuItem Menu2aItem = new ToolStripMenuItem(appName.Key);
                    Menu2aItem.Click += new EventHandler(NewMenuItem_Click);
                    Menu1Items[cnt].DropDownItems.Add(Menu2aItem);
                }
                newProjectToolStripMenuItem.DropDownItems.Add(Menu1Items[cnt]);
                cnt++;
            }
        }

        private void LoadRecentFileMenu()
        {
            if (_OEMToolConfig._recentFilesList != null && _OEMToolConfig._recentFilesList.Count != 0)
            {
                for (int i = 1; i <= 5; i++)
                {
                    toolStripRecentPrjMenu.DropDownItems[("toolStripMenuItem" + i)].Text = _OEMToolConfig._recentFilesList[i - 1];
                    toolStripRecentPrjMenu.DropDownItems[("toolStripMenuItem" + i)].Click -= eventRecentFiles;
                    toolStripRecentPrjMenu.DropDownItems[("toolStripMenuItem" + i)].Click += eventRecentFiles;
                    if( _OEMToolConfig._recentFilesList[i - 1] != string.Empty)
                        toolStripRecentPrjMenu.DropDownItems[("toolStripMenuItem" + i)].Visible = true;
                    else
                        toolStripRecentPrjMenu.DropDownItems[("toolStripMenuItem" + i)].Visible = false;
                }
            }
            else
            {
                _OEMToolConfig.initRecentFilesList();
            }
        }


        private void LoadLanguagesToListView(EldaNixData mcxData)
        {
            listViewOEMLanguages.HeaderStyle = ColumnHeaderStyle.None;
            listViewOEMLanguages.Items.Clear();
            for (int i = 0; i < mcxData.LanguageList.Count; i++)
            {
                if (mcxData.LanguageList[i].Checked)
                {
                    ListViewItem item = new ListViewItem(mcxData.LanguageList[i].Name, 0);
                    item.Checked = mcxData.LanguageList[i].Checked;
                    listViewOEMLanguages.Items.Add(item);
                }
            }
        }

        void LoadcomboBoxValidNodes()
        {
            List<int> vSlaveList = EldaNix.OEMTool.Com.MykDll.Instance.getList(_curProject._controllerInfo);
            if (_programState == PROPRAM_STATE.STARTED)
            {
                vSlaveList = EldaNix.OEMTool.Com.MykDll.Instance.getList();
            }
            else
            {
                vSlaveList = EldaNix.OEMTool.Com.MykDll.Instance.getList(_curProject._controllerInfo);
            }
            comboBoxValidNodes.Items.Clear();
            foreach (var validNode in vSlaveList.ToList())
            {
                comboBoxValidNodes.Items.Add(validNode);
            }
            if (_mainForm._OnlineMode)
            {
                comboBoxValidNodes.SelectedIndex = comboBoxValidNodes.Items.IndexOf(_mainForm._addrConnected);
            }
            else
            {
                if (vSlaveList.Count > 0)
                {
                    comboBoxValidNodes.SelectedIndex = 0;
                }
                else
                {
                    comboBoxValidNodes.SelectedIndex = -1;
                }
            }
        }

        public void frmOemToolExtras_updateStatusStrip(bool Status)
        {
            try
            {
                synchronizationContext.Send(new SendOrPostCallback((state) =>
                {
                    if (Status == true)
                    {
                        toolStripStatusLabelOnlineStatus.BackColor = OEMToolColorTheme._COMMERR;
                    }
                    else
                    {
                        toolStripStatusLabelOnlineStatus.BackColor = OEMToolColorTheme._ONLINE;
                    }
                }), null);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        public void frmOemToolExtras_updateToolStripWorkingMode(bool workingmode)
        {
            if (workingmode)
            {
                toolStripStatusLabelOnline.Text = "WORKING ONLINE";
                toolStripStatusLabelOnlineStatus.Visible = true;
                timerStatusOnline.Enabled = true;
                frmOemToolExtras_updateStatusStrip(false);
            }
            else
            {
                toolStripStatusLabelOnline.Text = "WORKING OFFLINE";
                toolStripStatusLabelOnlineStatus.Visible = false;
                timerStatusOnline.Enabled = false;
                frmOemToolExtras_updateStatusStrip(true);
                _mainForm.FrmOne_StopReading();
                _mainForm._CommStatus = false;
            }
        }

        private void LoadMCXS(frmOne frm, string cPathname)
        {
			frm.LoadProjectFile(cPathname);
        }

        public EldaNix.OEMTool.ERROR_CODE loadTheMcxFile(EldaNix.OEMTool.Models.Package pack)
        {
            EldaNix.OEMTool.ERROR_CODE res = EldaNix.OEMTool.ERROR_CODE.FAILED;
            res = EldaNix.OEMTool.Utilities.Unpack.LoadEldaNixFile(pack._file, null, ref _mainForm, ".mcxs");
            if (res == EldaNix.OEMTool.ERROR_CODE.SUCCEED)
            {
                LoadLanguagesToListView(_mainForm.mcxData);
                Add2LanguageList(_mainForm.mcxData);
                SetApplicationData(pack);
                setTitleandIcon(_mainForm);
                frmOemToolExtras_refreshValidNode();
                checkEnablingComboBoxValidNodes();
                _mainForm.SetLockIOConfig(_mainForm.mcxData.LockIOConfig, (pack._appId == "59" || pack._appId == "48")); 
            }
            return res;
        }

        public EldaNix.OEMTool.ERROR_CODE loadProjectFile(string filepath)
        {
            EldaNix.OEMTool.ERROR_CODE res = EldaNix.OEMTool.ERROR_CODE.FAILED;
            backupData iBackupData = new backupData();
            EldaNix.OEMTool.PROPRAM_STATE prevState = _programState;
            string prevPath = _curProject._currentProjectPath;

            _curProject._currentProjectPath = null;

            _programState = PROPRAM_STATE.PROJECT_LOADING;
            saveDefaultPath(filepath);
            if (System.IO.File.Exists(filepath))
            {
                iBackupData.deserialize(filepath);
                if (iBackupData.getAppId() != null && iBackupData.getSoftVers() != null)
                {
                    EldaNix.OEMTool.Models.Package pack = _packagesList.findPackage(null, iBackupData.getAppId(), iBackupData.getSoftVers());
                    if (pack != null)
                    {
                        SetCurProjectData(pack, System.IO.Path.GetFileNameWithoutExtension(filepath), filepath);
                        res = loadTheMcxFile(pack);
                        loadTheBackupFile(iBackupData, _mainForm.mcxData);
                    }
                    else
                    {
                        res = EldaNix.OEMTool.ERROR_CODE.CANNOT_FIND_CTRL_FILE;
                    }
                    ShowMessage(_mainForm, res, "Project is loaded.", " --- App: " + iBackupData.getAppId() + " Version: " + iBackupData.getSoftVers());
                }
                else
                {
                    ShowMessage(_mainForm, res); 
                }
            }
            else
            {
                ShowMessage(_mainForm, res);
            }
            if (res != EldaNix.OEMTool.ERROR_CODE.SUCCEED)
            {
                _curProject._currentProjectPath = prevPath;
                _programState = prevState;
            }
            return res;
        }

        EldaNix.OEMTool.ERROR_CODE frmOemToolExtras_LoadProjectFile(string ControllerName, string AppId, string SoftwareVersion)
        {
            EldaNix.OEMTool.ERROR_CODE res = EldaNix.OEMTool.ERROR_CODE.FAILED;
            EldaNix.OEMTool.Models.Package pack = _packagesList.findPackage(ControllerName, AppId, SoftwareVersion);
            if (pack != null)
            {
                SetCurProjectData(pack, "New Project", null);
                loadTheMcxFile(pack);
                _mainForm.SelectNewLanguage(_OEMToolConfig._workingLanguage._Code);
                res = ERROR_CODE.SUCCEED;
            }
            else
            {
                res = EldaNix.OEMTool.ERROR_CODE.CANNOT_FIND_CTRL_FILE;
            }
            return res;
        }

        public void loadTheBackupFile(EldaNix.OEMTool.Models.ComPackage iComPackage, EldaNixData mcxData)
        {
            EldaNix.OEMTool.Utilities.UtilityParam.setEldaNixDataValues(iComPackage, mcxData);
        }

        private void loadTheBackupFile(backupData myBackupData, EldaNixData mcxData)
        {
            textBoxPrjDesc.Text = myBackupData.getProjectDesc();
            _curProject._projectDescription = textBoxPrjDesc.Text;
            UtilityParam.setEldaNixDataValues(myBackupData, mcxData);
            setTitleandIcon(_mainForm);
        }

        private EldaNix.OEMTool.ERROR_CODE saveTheBackupFile(string fileName, EldaNix.OEMTool.Models.projectInfo curPrj, EldaNixData mcxData)
        {
            EldaNix.OEMTool.ERROR_CODE res = EldaNix.OEMTool.ERROR_CODE.SUCCEED;

            _mainForm.GetMcxDataClass(); //for right value record

            if (string.IsNullOrEmpty(fileName))
            {
                res = saveAsTheBackupFile();
            }
            else
            {
                EldaNix.OEMTool.Models.backupData bakData;
                res = EldaNix.OEMTool.Models.backupData.generateBackupFile(curPrj, mcxData, out bakData);
                if (res == EldaNix.OEMTool.ERROR_CODE.SUCCEED)
                {
                    res = bakData.serialize(fileName);
                }
                _programState = PROPRAM_STATE.PROJECT_SAVED;
                ShowMessage(_mainForm, res, "Saving is completed.", "");
            }
            return res;
        }

        private EldaNix.OEMTool.ERROR_CODE saveAsTheBackupFile()
        {
            EldaNix.OEMTool.ERROR_CODE res = EldaNix.OEMTool.ERROR_CODE.SUCCEED;

            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.AddExtension = true;
            saveFileDialog1.DefaultExt = ".csf";
            saveFileDialog1.FilterIndex = 2;
            saveFileDialog1.Filter = "Backup files (*.csf)|*.csf";

            saveFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(
                (s, e) =>
                {
                    var fn = Path.GetFileNameWithoutExtension(saveFileDialog1.FileName);
                    if (fn.Length > 200)
                    {
                        System.Windows.Forms.MessageBox.Show("Please limit the filename's length to 8 characters");
                        e.Cancel = true;
                    }
                });

            if (saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string path = saveFileDialog1.FileName;
                _curProject._currentProjectPath = path;
                res = saveTheBackupFile(path, _curProject, _mainForm.mcxData);
                setTitleandIcon(_mainForm);
                changeTheRecentFileList(path);
            }
            return res;
        }

        public void setTitleandIcon(frmOne frm)
        {
            frm.Text = "AK-PT 50 --- " + _curProject._currentProjectPath;
            frm.Icon = EldaNix.OEMTool.ResourceOEMTool.favicon;
        }

        private void SetApplicationPicture(string hardwareModel)
        {
            if (!string.IsNullOrEmpty(hardwareModel))
            {
                string p = System.IO.Path.Combine(OemToolExtras._ImagesDir, hardwareModel + ".bmp");
                try
                {
                    if (File.Exists(p))
                    {
                        pictureBoxProductPict.Image = Image.FromFile(p);
                    }
                    else
                    {
                        pictureBoxProductPict.Image = null;
                    }
                }
                catch (System.Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }
        }

        public void SetCurProjectData(EldaNix.OEMTool.Models.Package pack, string projectName, string filepath)
        {
            textBoxPrjDesc.Text = "";
            _curProject._controllerInfo.softwareVersion = pack._softwareVersion;
            _curProject._controllerInfo.appId = pack._appId;
            _curProject._currentProjectPath = filepath;
        }

        private void SetApplicationData(EldaNix.OEMTool.Models.Package pack)
        {
            textBoxFamilyName.Text = pack._appFamilyName;
            textBoxProductName.Text = pack._appName;
            textBoxAppDescription.Text = pack._appDescription;
            SetApplicationPicture(pack._mcxHardwareModel);
            if (pack._productCode.Count > 0)
            {
                comboBoxCodeNo.Items.Clear();
                listViewCodeNo.Items.Clear();
                foreach (string ProductCode in pack._productCode)
                {
                  comboBoxCodeNo.Items.Add(ProductCode);   
                  comboBoxCodeNo.SelectedIndex = 0;
                  listViewCodeNo.Items.Add(ProductCode);
                }
            }
            //Software version 
            _comboBoxSoftwareVersion_ignoreIndexChange = true;
            EldaNix.OEMTool.Models.productVersionList plist = _supportedProductList._sortedProductList[pack._appFamilyName];
            comboBoxSoftwareVersion.Items.Clear();
            foreach (var swver in plist._productVersionList[pack._appName]._swVersionList)
            {
                comboBoxSoftwareVersion.Items.Add(UtilityConverter.convertVersion2String(swver));
            }
            comboBoxSoftwareVersion.SelectedIndex = comboBoxSoftwareVersion.Items.IndexOf(pack._softwareVersion);
            _comboBoxSoftwareVersion_ignoreIndexChange = false;
        }

        public DialogResult checkProjectNeedToSave()
        {
            if (_programState == PROPRAM_STATE.PROJECT_MODIFIED)
            {
                DialogResult res = MessageBox.Show("Do you want to save before exiting?", this.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (res == DialogResult.Yes)
                {
                    saveTheBackupFile(_curProject._currentProjectPath, _curProject, _mainForm.mcxData);
                }
                return res;
            }
            else return DialogResult.Yes;
        }

        public void checkEnablingComboBoxValidNodes()
        {
            lock (_LockUpdateDeviceList)
            {
                if (comboBoxValidNodes.SelectedIndex != -1
                    && _programState != PROPRAM_STATE.STARTED && comboBoxValidNodes.Items.Count > 0)
                {
                    buttonCopy2Ctrl.Enabled = true;
                    timerDeviceListUpdate.Enabled = false;
                    timerDeviceListUpdate.Stop();
                }
                else
                {
                    buttonCopy2Ctrl.Enabled = false;
                    timerDeviceListUpdate.Enabled = true;
                    timerDeviceListUpdate.Stop();
                    timerDeviceListUpdate.Start();
                }
            }
        }

        public bool frmOemToolExtras_refreshValidNode()
        {
            lock (_LockUpdateDeviceList)
            {
                comboBoxValidNodes.Items.Clear();
                if (EldaNix.OEMTool.Com.MykDll.Instance.IsOpened())
                {
                    LoadcomboBoxValidNodes();
                }
                if (comboBoxValidNodes.Items.Count == 0)
                {
                    _DeviceListTryCount++;
                    if (EldaNix.OEMTool.Com.MykDll.Instance.IsOpened())
                    {
                        LoadcomboBoxValidNodes();
                    }
                    else
                    {
                        // conenection failed, stop device list update
                        return true;
                    }
                    if (_DeviceListTryCount > MAXDEVICELISTTRY)
                    {
                        _DeviceListTryCount = 0;
                    }
                }
                else _DeviceListTryCount = 0;
            }
            return false;
        }

        public async Task<bool> frmOemToolExtras_Copy2Ctrl(int addrConnected)
        {
            EldaNix.OEMTool.ERROR_CODE res = EldaNix.OEMTool.ERROR_CODE.SUCCEED;
            string errText = "";
            var progressIndicator = new Progress<int>(ReportProgress);
            ComPackage data2Write = new ComPackage();

            data2Write._controllerInfo.addr = addrConnected;
            if (addrConnected != -1)
            {
                var cts = new CancellationTokenSource();
                var pgForm = new ProgressForm(_mainForm, ref cts);
                ProgressInfoChangedHandler ProgressInfoEvent;

                frmOemToolExtras_createInitProgressForm(data2Write, pgForm, out ProgressInfoEvent);

                comDataRec dataRec = new comDataRec(5002, "", 0);
                data2Write._data.Add(dataRec);
                dataRec = new comDataRec(2003, "", 0);
                data2Write._data.Add(dataRec);

                try
                {
                    data2Write = await EldaNix.OEMTool.Com.MykDll.Instance.ReadParameters(cts.Token, progressIndicator, data2Write);
                    res = ComPackage.convertResponseRes2ErrorCod(data2Write._result);
                    if (res != EldaNix.OEMTool.ERROR_CODE.SUCCEED)
                    {
                        errText = data2Write._lastError;
                    }
                }
                catch (OperationCanceledException)
                {
                    res = EldaNix.OEMTool.ERROR_CODE.FAILED;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    res = EldaNix.OEMTool.ERROR_CODE.FAILED;
                }

                try
                {
                    if (data2Write != null && res == EldaNix.OEMTool.ERROR_CODE.SUCCEED)
                    {
                        string appId = data2Write._data[0]._value.ToString(); //data[0] --- appId;  data[1] --- swver
                        string swVer = UtilityConverter.convertVersion2String((int)data2Write._data[1]._value);
                        data2Write._controllerInfo.appId = appId;
                        data2Write._controllerInfo.softwareVersion = swVer;
                        if (_curProject._controllerInfo == data2Write._controllerInfo)
                        {
                            data2Write._data.Clear();
                            
                            //check main switch
                            ConfigurationParameterList configParamList = ParameterListGenerator.GenerateParameterListWithoutStatusParam(_mainForm.mcxData, true);
                            res = CommUtilites.checkMainSwitch(data2Write._controllerInfo, configParamList._mainswitch, this.Text);
                            if (res == ERROR_CODE.SUCCEED)
                            {
                                frmOemToolExtras_convertToCommPackage(data2Write, configParamList);

                                if (!_mainForm.mcxData.LockIOConfig)
                                {
                                    pgForm.ProgressForm_SetStyle("Copy settings to controller", "Write parameter: ", PROGRESS_UPDATE_MODE.AUTO, 70, data2Write._data.Count);
                                    res = await frmOemToolExtras_writeParametersAsync(res, progressIndicator, data2Write, cts);
                                    if (res != EldaNix.OEMTool.ERROR_CODE.SUCCEED)
                                    {
                                        errText = data2Write._lastError;
                                    }
                                }
                                else
                                {
                                    pgForm.ProgressForm_SetStyle("Copy parameters to controller", "Write parameter: ", PROGRESS_UPDATE_MODE.AUTO, 70, data2Write._data.Count);
                                    res = await frmOemToolExtras_writeParametersAsync(res, progressIndicator, data2Write, cts);
                                    if (res != EldaNix.OEMTool.ERROR_CODE.SUCCEED)
                                    {
                                        errText = data2Write._lastError;
                                    }

                                    Thread.Sleep(4000);

                                    pgForm.ProgressForm_SetStyle("Copy IO settings to controller", "Write parameter: ", PROGRESS_UPDATE_MODE.AUTO, 70, data2Write._data.Count);
                                    res = await frmOemToolExtras_writeParametersAsync(res, progressIndicator, data2Write, cts);
                                    if (res != EldaNix.OEMTool.ERROR_CODE.SUCCEED)
                                    {
                                        errText = data2Write._lastError;
                                    }
                                }
                            }
                        }
                        else
                        {
                            res = EldaNix.OEMTool.ERROR_CODE.APPLY_SETTING_ERROR;
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    res = EldaNix.OEMTool.ERROR_CODE.FAILED;
                }   

                if (_ProgressInfoChangedNotifyList != null) _ProgressInfoChangedNotifyList -= ProgressInfoEvent;
                cts = null;
                pgForm.Close();
                pgForm.Dispose();
                pgForm = null;
            }
            else
            {
                res = EldaNix.OEMTool.ERROR_CODE.INVALID_ADDRESS;
            }
            ShowMessage(_mainForm, res, "Copy settings to controller is done.", errText);
            if(res == EldaNix.OEMTool.ERROR_CODE.SUCCEED)
            {
                return true;
            }
            return false;
        }

        private static  async Task<ERROR_CODE> frmOemToolExtras_writeParametersAsync(ERROR_CODE res, Progress<int> progressIndicator, ComPackage data2Write, CancellationTokenSource cts)
        {
            try
            {
                res = await EldaNix.OEMTool.Com.MykDll.Instance.WriteParameters(cts.Token, progressIndicator, data2Write);
                res = ComPackage.convertResponseRes2ErrorCod(data2Write._result);
            }
            catch (OperationCanceledException)
            {
                res = EldaNix.OEMTool.ERROR_CODE.FAILED;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                res = EldaNix.OEMTool.ERROR_CODE.FAILED;
            }
            return res;
        }

        private static void frmOemToolExtras_convertToCommPackage(ComPackage data2Write, ConfigurationParameterList configParamList)
        {
            foreach (var par in configParamList._paramList)
            {
                double val = UtilityParam.getIntValueFromParameter(par);
                data2Write._data.Add(new comDataRec(par.ModbusIndex, par.VarType, val));
            }
        }

        private void frmOemToolExtras_createInitProgressForm(ComPackage data2Write, ProgressForm pgForm, out ProgressInfoChangedHandler ProgressInfoEvent)
        {
            pgForm.ProgressForm_init();
            FormUtilities.CenterForm(_mainForm, pgForm);
            pgForm.ProgressForm_SetStyle("Copy settings to controller", "Write parameter: ", PROGRESS_UPDATE_MODE.MANUAL, 100, 0);
            pgForm.Show();
            pgForm.ProgressForm_SetProgress(30);
            ProgressInfoEvent = new ProgressInfoChangedHandler(pgForm.ProgressChanged);
            _ProgressInfoChangedNotifyList += ProgressInfoEvent;
        }

        private EldaNix.OEMTool.ERROR_CODE moveFilesToTempDir()
        {
            EldaNix.OEMTool.ERROR_CODE res = EldaNix.OEMTool.ERROR_CODE.SUCCEED;
            try
            {
                if (!string.IsNullOrEmpty(_curProject._currentProjectPath) && !string.IsNullOrEmpty(_curProject._fileName))
                {
                    File.Copy(_curProject._currentProjectPath, System.IO.Path.Combine(_TempDir, _curProject._fileName + ".csf"));
                }
                if (checkBoxAll.Checked)
                {
                    res = EldaNix.OEMTool.ERROR_CODE.FAILED;
                    EldaNix.OEMTool.Models.Package pack = _packagesList.findPackage(null, _curProject._controllerInfo.appId, _curProject._controllerInfo.softwareVersion);
                    if (pack != null)
                    {
                        res = EldaNix.OEMTool.Utilities.Unpack.unpackAppFile(pack._file, "", System.IO.Path.Combine(_TempDir, pack._appId + "_" + pack._softwareVersion));
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                res = EldaNix.OEMTool.ERROR_CODE.COPY_FILE_ERROR;
            }
            return res;
        }

        private void changeTheRecentFileList(string path)
        {
            _OEMToolConfig.AddToRecentFilesList(path);
            LoadRecentFileMenu();
        }

        private void RecentFileMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripItem menu = sender as ToolStripItem;

            if (DialogResult.Cancel == checkProjectNeedToSave()) { }
            else
            {
                if (menu == null)
                    return;

                string filepath = menu.Text;
                frmOemToolExtras_loadAndDraw(filepath);
            }
        }

        private void NewMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripItem menu = sender as ToolStripItem;
            ToolStripItem menuParent = menu.OwnerItem;
            _mainForm._OnlineMode = false;

            if (DialogResult.Cancel == checkProjectNeedToSave()) { }
            else
            {
                if (menu == null || menuParent == null)
                    return;

                string childText = menu.Text;
                string parentText = menuParent.Text;

                if (_supportedProductList._sortedProductList.ContainsKey(parentText))
                {
                    EldaNix.OEMTool.ERROR_CODE res = EldaNix.OEMTool.ERROR_CODE.FAILED;
                    productVersionList plist = _supportedProductList._sortedProductList[parentText];
                    if (plist._productVersionList.ContainsKey(childText))
                    {
                        string iSwVersion = plist.findNewestVersion(childText);
                        if (iSwVersion != null)
                        {
                            res = frmOemToolExtras_LoadProjectFile(childText, null, iSwVersion);
                        }
                    }
                }
                _mainForm._OnlineMode = false;
            }
        }

        private void aboutOEMToolToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Form form = new OemToolAbout();
            form.ShowDialog();
        }

        private void preferenceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OemToolPreference iOemToolPreference = new OemToolPreference(_OEMToolConfig._workingLanguage._Name, _OEMToolConfig.getLanguageList());
            iOemToolPreference.ShowDialog();
            if (iOemToolPreference._changed)
            {
                string path = System.IO.Path.Combine(_ProgramDefinitionDir, "config.xml");
                string lang = _OEMToolConfig.getLanguageCode(iOemToolPreference._bSelectedLanguage);
                if (lang != null)
                {
                    _OEMToolConfig._workingLanguage._Code = lang;
                    _OEMToolConfig._workingLanguage._Name = iOemToolPreference._bSelectedLanguage;
                    _mainForm.SelectNewLanguage(_OEMToolConfig._workingLanguage._Code);
                }
                else
                {
                    _mainForm.DrawMcxData();
                }

                UtilityXml.serialize<OEMToolConfig>(path, _OEMToolConfig);
            }
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            backupData iBackupData = new backupData();
            OpenFileDialog openFileDialog1 = new OpenFileDialog();

            if (DialogResult.Cancel == checkProjectNeedToSave()) { }
            else
            {
                openFileDialog1.Filter = "Backup files (*.csf)|*.csf";
                openFileDialog1.FilterIndex = 2;
                openFileDialog1.RestoreDirectory = true;

                if (openFileDialog1.ShowDialog() != DialogResult.OK)
                    return;
                string fileName = openFileDialog1.FileName;
                frmOemToolExtras_loadAndDraw(fileName);
                _mainForm._OnlineMode = false;
            }
        }


        public void frmOemToolExtras_loadAndDraw(string filepath)
        {
            if (loadProjectFile(filepath) == EldaNix.OEMTool.ERROR_CODE.SUCCEED)
            {
                _mainForm.DrawMcxData();
                _mainForm.SelectNewLanguage(_OEMToolConfig._workingLanguage._Code);
                Add2LanguageList(_mainForm.mcxData);
                changeTheRecentFileList(filepath);

                _programState = PROPRAM_STATE.PROJECT_LOADED;
            }
        }

        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            saveAsTheBackupFile();
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            saveTheBackupFile(_curProject._currentProjectPath, _curProject, _mainForm.mcxData);
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _mainForm.Close();
        }

        void saveDefaultPath(string path)
        {
            if (Directory.Exists(Path.GetDirectoryName(path)))
            {
                Settings.Default.DefaultPath = path;
                Settings.Default.Save();
            }
        }

        bool getVersionReady(string sData, int swversion)
        {
            bool bVersionReady = false;
            int majorVer;
            string[] swverStrings = sData.Split('.');

            if (swverStrings.Length > 0)
                if (int.TryParse(swverStrings[0], out majorVer))
                    if (majorVer >= swversion)
                    {
                        bVersionReady = true;
                    }
            return bVersionReady;
        }
        
        private void toolStripMenuItemImportCtrl_Click(object sender, EventArgs e)
        {
            OpenFileDialog openControllerDlg = new OpenFileDialog();

            if (DialogResult.Cancel == checkProjectNeedToSave()) { }
            else
            {
                openControllerDlg.Filter = "CDF (*.cdf)|*.cdf|Controller package files (*.cpf)|*.cpf";
                openControllerDlg.FilterIndex = 2;
                openControllerDlg.RestoreDirectory = true;

                if (openControllerDlg.ShowDialog() != DialogResult.OK)
                    return;
                string fileName = openControllerDlg.FileName;
                fileLoad(fileName);
            }
        }

        public void fileLoad(string fileNameCDF)
        {
                bool bNewInstall = true;
                ERROR_CODE res = ERROR_CODE.FAILED;
                EldaNix.OEMTool.Models.Package pack = new EldaNix.OEMTool.Models.Package();
                bool bCDFSource = false;
                saveDefaultPath(fileNameCDF);
                //extract cdf file out of cpf (zippedFolderPath) if needed --> make mcsp backup of cdf file --> extract info
                if (System.IO.Path.GetExtension(fileNameCDF).ToLower() == ".cpf")
                {
                    byte[] CDF = new byte[1];
                    string cdfFile = null;
                    ZipArchive iZipArchive = new ZipArchive();
                    List<ZipArchiveEntry> vCPFFiles = iZipArchive.GetDirectory(fileNameCDF);
                    foreach (var file in vCPFFiles)
                    {
                        if (!string.IsNullOrEmpty(file.Name) && file.Name.EndsWith(".cdf"))
                        {
                            cdfFile = file.Name;
                            break;
                        }
                    }
                    if (iZipArchive.ExtractZipFile(fileNameCDF, cdfFile, out CDF) == 1)
                    {
                        //check if we already have cdf source in cpf
                        res = EldaNix.OEMTool.Utilities.Unpack.GetProductInfoFromMcxsFile(fileNameCDF, null, ref pack, "_cdf.mcxs");
                        if (res != ERROR_CODE.SUCCEED)
                        {
                            byte[] cdfSource = new byte[1];
                            if (EldaNix.OEMTool.Utilities.Unpack.GetCDFInfoFromCpfFile(fileNameCDF, null, ref cdfSource, ".cdf") == ERROR_CODE.SUCCEED)
                            {
                                //Extract cdf files to the cdf folder next to the controller definition dir
                                if (Directory.Exists(OemToolExtras._controllerDefinitionDir + "cdf"))
                                    Directory.Delete(OemToolExtras._controllerDefinitionDir + "cdf", true);
                                iZipArchive.ExtractZip(fileNameCDF, OemToolExtras._controllerDefinitionDir + "cdf");
                                //generate cpf from cdf
                                CDFtoCPF.CreateCPF(fileNameCDF, cdfSource, _controllerDefinitionDir);
                                bCDFSource = true;
                            }
                        }
                    }
                }

                if (System.IO.Path.GetExtension(fileNameCDF).ToLower() == ".cdf")
                {
                    //Clear the cdf folder next to the controller definition dir
                    if (Directory.Exists(OemToolExtras._controllerDefinitionDir + "cdf"))
                        Directory.Delete(OemToolExtras._controllerDefinitionDir + "cdf", true);
                    CDFtoCPF.CreateCPF(fileNameCDF, null, _controllerDefinitionDir);
                    fileNameCDF = Path.Combine(_controllerDefinitionDir + "cdf", Path.GetFileNameWithoutExtension(fileNameCDF) + ".cpf");
                    bCDFSource = true;
                }

                res = EldaNix.OEMTool.Utilities.Unpack.GetProductInfoFromMcxsFile(fileNameCDF, null, ref pack, ".mcxs");
                if (res == ERROR_CODE.SUCCEED)
                {
                    if (!bCDFSource && getVersionReady(pack._EldaNixVersion, 4))
                    {
                        System.Windows.Forms.MessageBox.Show("File not compatible");
                    }
                    else
                    {
                        pack = _packagesList.findPackage(pack);
                        if (pack != null)
                        {
                            DialogResult result = DialogResult.No;
                            if (Program.CommandLineMode)
                                result = DialogResult.OK;
                            else
                                result = MessageBox.Show("The Controller file already exist. Do you want to import anyway?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                            if (result == DialogResult.No)
                            {
                                bNewInstall = false;
                            }
                            else
                            { 
                                //Remove previous version of package file
                                try
                                {
                                    if (System.IO.File.Exists(pack._file))
                                    {
                                        System.IO.File.Delete(pack._file);
                                    }
                                }
                                catch (Exception e)
                                {
                                    Console.WriteLine(e);
                                }

                                _packagesList.removePackage(pack);
                            }
                        }
                        else
                        {
                            pack = new EldaNix.OEMTool.Models.Package();
                        }

                        if (bNewInstall)
                        {
                            res = EldaNix.OEMTool.Utilities.Unpack.GetPacakgeInfo(fileNameCDF, _controllerDefinitionDir, ref pack, ref _packagesList, ".mcxs");
                            if (res == ERROR_CODE.SUCCEED)
                            {
                                res = UtilityXml.serialize<PackagesList>(System.IO.Path.Combine(_ProgramDefinitionDir, "OEMTools.pdes"), _packagesList);
                                _supportedProductList.addAppplication(pack._appFamilyName, pack._appName, pack._softwareVersion);
                                GenerateNewMenuList();
                            }
                            if (!Program.CommandLineMode)
                                ShowMessage(_mainForm, res, "Import is completed.");
                        }
                    }
                }
                else
                {
                    if (!Program.CommandLineMode)
                        ShowMessage(_mainForm, res);
                }
        }

        private void buttonCopyPrj2Myk_Click(object sender, EventArgs e)
        {
            ERROR_CODE res = ERROR_CODE.SUCCEED;
            int retVal = 0;

            try
            {
                //empty temp dir
                foreach (string file in System.IO.Directory.GetFiles(_TempDir))
                    System.IO.File.Delete(file);

                res = moveFilesToTempDir();
                if (res == EldaNix.OEMTool.ERROR_CODE.SUCCEED)
                {
                    retVal = _mainForm.CopyFilesToMyk(_TempDir, @"1:/" + (textBoxMykFolder?.Text));
                    if (retVal != 0)
                    {
                        res = EldaNix.OEMTool.ERROR_CODE.MYKFILE_COPY_ERROR;
                    }
                }

                foreach (string file in System.IO.Directory.GetFiles(_TempDir))
                    System.IO.File.Delete(file);
            }
            catch (Exception ex)
            {
                res = EldaNix.OEMTool.ERROR_CODE.MYKFILE_COPY_ERROR;
                Console.WriteLine(ex);
            }
            ShowMessage(_mainForm, res, "Copy file(s) to MyKey is complete.");
        }

        private void serviceAndTestToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmOEMToolExtras_UploadFromCtrlAndOnline();
        }

        private void frmOEMToolExtras_UploadFromCtrlAndOnline()
        {
            _mainForm._OnlineMode = false;
            _mainForm._curOnlineModeState = ONLINE_MODE_STATE.ONLINE_UPDATING;

            if (DialogResult.Cancel == checkProjectNeedToSave()) { }
            else if (!frmOemToolExtras_refreshValidNode())
            {
                var uploadDialog = new OemToolUpload(this, OnlineMode.UPLOADED);
                uploadDialog.ShowDialog();
                if (uploadDialog._IsOperationSuccess)
                {
                    _mainForm._OnlineMode = true;
                    _mainForm._curOnlineModeState = ONLINE_MODE_STATE.ONLINE_IDLE;
                    _mainForm._addrConnected = uploadDialog._addrConnected;
                    _mainForm.DrawMcxData();
                    _mainForm.SelectNewLanguage(_OEMToolConfig._workingLanguage._Code);
                }
            }
            else
            {
                ShowMessage(_mainForm, ERROR_CODE.MYK_CONNECTION_ERROR);
            }
        }

        private void disconnectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _mainForm._OnlineMode = false;
            _mainForm.DrawMcxData();
        }

        private void printToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DateTime dt = DateTime.Now;
            string sTextExtended = dt.ToString("f") + Environment.NewLine +
                "Product Family      : " + textBoxFamilyName.Text + Environment.NewLine +
                "Product Name        : " + textBoxProductName.Text + Environment.NewLine +
                "Software Version   : " + comboBoxSoftwareVersion.Text + Environment.NewLine +
                "Project Description: " + textBoxPrjDesc.Text;

            _mainForm.ReportPrintProcedure((byte)ClassReport.ReportType.OEMTool, (byte)ReportMode.Preview, false, "", sTextExtended);
        }

        private void OemToolExtras_connectingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_programState == PROPRAM_STATE.STARTED)
            {
                frmOEMToolExtras_UploadFromCtrlAndOnline();
            }
            else
            {
                var uploadDialog = new OemToolUpload(this, OnlineMode.CONNECTING);
                uploadDialog.ShowDialog();
                if (uploadDialog._IsOperationSuccess)
                {
                    _mainForm._OnlineMode = true;
                    _mainForm._curOnlineModeState = ONLINE_MODE_STATE.ONLINE_IDLE;
                    _mainForm._addrConnected = uploadDialog._addrConnected;
                    _mainForm.DrawMcxData();
                }
            }
        }

        private async void buttonCopy2Ctrl_Click_1(object sender, EventArgs e)
        {
            int addrConnected = -1;
            if (comboBoxValidNodes.SelectedIndex != -1)
            {
                addrConnected = Convert.ToInt16(comboBoxValidNodes.Text);
            }
            var res = await frmOemToolExtras_Copy2Ctrl(addrConnected);
        }

        private void buttonDisconnect_Click(object sender, EventArgs e)
        {
            _mainForm._OnlineMode = false;
            _mainForm.DrawMcxData();
        }

        public void NodeListChanged(object sender, EventArgs e)
        {
            try
            {
                synchronizationContext.Send(new SendOrPostCallback((state) =>
                {
                    frmOemToolExtras_refreshValidNode();
                    checkEnablingComboBoxValidNodes();
                }), null);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        private void comboBoxSoftwareVersion_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_comboBoxSoftwareVersion_ignoreIndexChange)
                return;
            if (comboBoxSoftwareVersion.SelectedIndex != -1)
            {
                if (comboBoxSoftwareVersion.SelectedItem.ToString() == _curProject._controllerInfo.softwareVersion)
                    return;
                else if (DialogResult.Cancel == checkProjectNeedToSave())
                {
                    comboBoxSoftwareVersion.SelectedIndex = comboBoxSoftwareVersion.Items.IndexOf(_curProject._controllerInfo.softwareVersion);
                }
                else
                    frmOemToolExtras_LoadProjectFile(null, _curProject._controllerInfo.appId, comboBoxSoftwareVersion.SelectedItem.ToString());
            }
        }

        private void listViewOEMLanguages_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (LanguagesViewReadOnly)
            {
                e.NewValue = CheckState.Checked;
            }
        }

        private void checkBoxOnlySetting_CheckedChanged(object sender, EventArgs e)
        {
            checkBoxAll.Checked = !checkBoxOnlySetting.Checked;
        }

        private void checkBoxAll_CheckedChanged(object sender, EventArgs e)
        {
            checkBoxOnlySetting.Checked = !checkBoxAll.Checked;
        }

        private void comboBoxCodeNo_SelectedIndexChanged(object sender, EventArgs e)
        {
            string code = null;
            if (comboBoxCodeNo.SelectedIndex >= 0)
                code = comboBoxCodeNo.Items[comboBoxCodeNo.SelectedIndex].ToString();
        }

        private void textBoxPrjDesc_TextChanged(object sender, EventArgs e)
        {
            if ((_mainForm.mcxData.ParamList.Count > 0) && (_programState != PROPRAM_STATE.PROJECT_LOADING))
                _programState = PROPRAM_STATE.PROJECT_MODIFIED;
            _curProject._projectDescription = textBoxPrjDesc.Text;
        }

        private void ReportProgress(int value)
        {
            if (_ProgressInfoChangedNotifyList != null) _ProgressInfoChangedNotifyList(this, value);
        }

        private void frmOemToolExtras_timerStatusOnline_Tick(object sender, EventArgs e)
        {
            if(toolStripStatusLabelOnlineStatus.BackColor == OEMToolColorTheme._COMMERR)
                toolStripStatusLabelOnlineStatus.BackColor = OEMToolColorTheme._IDLE;
            else
                frmOemToolExtras_updateStatusStrip(_mainForm._CommStatus);
        }

        private void timerDeviceListUpdate_Tick(object sender, EventArgs e)
        {
            frmOemToolExtras_refreshValidNode();
        }

        private void autoConfigureIOToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _mainForm.OEMToolPartialFrmOne_AutoSetupIO(false);
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuOEMToolMain = new System.Windows.Forms.MenuStrip();
            this.MenuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.newProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.onlineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.connectingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.serviceAndTestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.disconnectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripRecentPrjMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator18 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemImportCtrl = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.autoConfigureIOToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.preferenceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutOEMToolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.checkBoxMultiLang = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.panelLanguageList = new System.Windows.Forms.Panel();
            this.listViewLanguages = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.btnSaveToC = new System.Windows.Forms.Button();
            this.btn_Myk = new System.Windows.Forms.Button();
            this.labelLanguageList = new System.Windows.Forms.Label();
            this.btn_Upload = new System.Windows.Forms.Button();
            this.btn_Simulator = new System.Windows.Forms.Button();
            this.comboBoxLanguages = new System.Windows.Forms.ComboBox();
            this.labelMCX = new System.Windows.Forms.Label();
            this.tabControlOEMTool = new System.Windows.Forms.TabControl();
            this.tabOEMToolInfo = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.buttonDisconnect = new System.Windows.Forms.Button();
            this.comboBoxValidNodes = new System.Windows.Forms.ComboBox();
            this.buttonCopy2Ctrl = new System.Windows.Forms.Button();
            this.labelAddrOffline = new System.Windows.Forms.Label();
            this.groupBoxApp = new System.Windows.Forms.GroupBox();
            this.comboBoxSoftwareVersion = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.listViewOEMLanguages = new System.Windows.Forms.ListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.comboBoxCodeNo = new System.Windows.Forms.ComboBox();
            this.labelCodeNumber = new System.Windows.Forms.Label();
            this.pictureBoxProductPict = new System.Windows.Forms.PictureBox();
            this.textBoxFamilyName = new System.Windows.Forms.TextBox();
            this.labelFamilyName = new System.Windows.Forms.Label();
            this.textBoxAppDescription = new System.Windows.Forms.TextBox();
            this.textBoxProductName = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.listViewCodeNo = new System.Windows.Forms.ListView();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.groupBoxTool = new System.Windows.Forms.GroupBox();
            this.checkBoxAll = new System.Windows.Forms.CheckBox();
            this.checkBoxOnlySetting = new System.Windows.Forms.CheckBox();
            this.textBoxMykFolder = new System.Windows.Forms.TextBox();
            this.buttonCopyPrj2Myk = new System.Windows.Forms.Button();
            this.labelMyk = new System.Windows.Forms.Label();
            this.groupBoxProjectData = new System.Windows.Forms.GroupBox();
            this.labelProjectDescr = new System.Windows.Forms.Label();
            this.textBoxPrjDesc = new System.Windows.Forms.TextBox();
            this.pictureBoxDorrevia = new System.Windows.Forms.PictureBox();
            this.imgLogo = new System.Windows.Forms.PictureBox();
            this.pictureBoxMCX = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.statusStripOEMTool = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelOnline = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelOnlineStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.timerStatusOnline = new System.Windows.Forms.Timer(this.components);
            this.timerDeviceListUpdate = new System.Windows.Forms.Timer(this.components);
            this.menuOEMToolMain.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panelLanguageList.SuspendLayout();
            this.tabControlOEMTool.SuspendLayout();
            this.tabOEMToolInfo.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBoxApp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxProductPict)).BeginInit();
            this.groupBoxTool.SuspendLayout();
            this.groupBoxProjectData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDorrevia)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMCX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.statusStripOEMTool.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuOEMToolMain
            // 
            this.menuOEMToolMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuFile,
            this.toolStripMenuItem8,
            this.settingsToolStripMenuItem,
            this.MenuInfo});
            this.menuOEMToolMain.Location = new System.Drawing.Point(0, 0);
            this.menuOEMToolMain.Name = "menuOEMToolMain";
            this.menuOEMToolMain.Size = new System.Drawing.Size(1025, 24);
            this.menuOEMToolMain.TabIndex = 2;
            this.menuOEMToolMain.Text = "menuStrip1";
            // 
            // MenuFile
            // 
            this.MenuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newProjectToolStripMenuItem,
            this.openToolStripMenuItem,
            this.onlineToolStripMenuItem,
            this.serviceAndTestToolStripMenuItem,
            this.disconnectToolStripMenuItem,
            this.toolStripSeparator2,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.toolStripSeparator1,
            this.printToolStripMenuItem,
            this.toolStripSeparator12,
            this.toolStripRecentPrjMenu,
            this.toolStripSeparator18,
            this.exitToolStripMenuItem});
            this.MenuFile.Name = "MenuFile";
            this.MenuFile.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.F)));
            this.MenuFile.Size = new System.Drawing.Size(37, 20);
            this.MenuFile.Text = "File";
            // 
            // newProjectToolStripMenuItem
            // 
            this.newProjectToolStripMenuItem.Name = "newProjectToolStripMenuItem";
            this.newProjectToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
            this.newProjectToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.newProjectToolStripMenuItem.Text = "New ";
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.openToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.openToolStripMenuItem.Text = "Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // onlineToolStripMenuItem
            // 
            this.onlineToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.connectingToolStripMenuItem});
            this.onlineToolStripMenuItem.Name = "onlineToolStripMenuItem";
            this.onlineToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.onlineToolStripMenuItem.Text = "Online";
            this.onlineToolStripMenuItem.Visible = false;
            // 
            // connectingToolStripMenuItem
            // 
            this.connectingToolStripMenuItem.Name = "connectingToolStripMenuItem";
            this.connectingToolStripMenuItem.Size = new System.Drawing.Size(209, 22);
            this.connectingToolStripMenuItem.Text = "Connecting To Controller";
            this.connectingToolStripMenuItem.Visible = false;
            this.connectingToolStripMenuItem.Click += new System.EventHandler(this.OemToolExtras_connectingToolStripMenuItem_Click);
            // 
            // serviceAndTestToolStripMenuItem
            // 
            this.serviceAndTestToolStripMenuItem.Name = "serviceAndTestToolStripMenuItem";
            this.serviceAndTestToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.T)));
            this.serviceAndTestToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.serviceAndTestToolStripMenuItem.Text = "Service and Test";
            this.serviceAndTestToolStripMenuItem.Click += new System.EventHandler(this.serviceAndTestToolStripMenuItem_Click);
            // 
            // disconnectToolStripMenuItem
            // 
            this.disconnectToolStripMenuItem.Name = "disconnectToolStripMenuItem";
            this.disconnectToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D)));
            this.disconnectToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.disconnectToolStripMenuItem.Text = "Disconnect";
            this.disconnectToolStripMenuItem.Click += new System.EventHandler(this.disconnectToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(197, 6);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.saveToolStripMenuItem.Text = "Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Alt) 
            | System.Windows.Forms.Keys.S)));
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.saveAsToolStripMenuItem.Text = "Save as";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(197, 6);
            // 
            // printToolStripMenuItem
            // 
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            this.printToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
            this.printToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.printToolStripMenuItem.Text = "Print";
            this.printToolStripMenuItem.Click += new System.EventHandler(this.printToolStripMenuItem_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(197, 6);
            // 
            // toolStripRecentPrjMenu
            // 
            this.toolStripRecentPrjMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.toolStripMenuItem2,
            this.toolStripMenuItem3,
            this.toolStripMenuItem4,
            this.toolStripMenuItem5});
            this.toolStripRecentPrjMenu.Name = "toolStripRecentPrjMenu";
            this.toolStripRecentPrjMenu.Size = new System.Drawing.Size(200, 22);
            this.toolStripRecentPrjMenu.Text = "Recents Projects";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(101, 22);
            this.toolStripMenuItem1.Text = "File 1";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(101, 22);
            this.toolStripMenuItem2.Text = "File 2";
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(101, 22);
            this.toolStripMenuItem3.Text = "File 3";
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(101, 22);
            this.toolStripMenuItem4.Text = "File 4";
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(101, 22);
            this.toolStripMenuItem5.Text = "File 5";
            // 
            // toolStripSeparator18
            // 
            this.toolStripSeparator18.Name = "toolStripSeparator18";
            this.toolStripSeparator18.Size = new System.Drawing.Size(197, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemImportCtrl,
            this.toolStripSeparator5,
            this.autoConfigureIOToolStripMenuItem});
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.U)));
            this.toolStripMenuItem8.Size = new System.Drawing.Size(48, 20);
            this.toolStripMenuItem8.Text = "Tools";
            // 
            // toolStripMenuItemImportCtrl
            // 
            this.toolStripMenuItemImportCtrl.Name = "toolStripMenuItemImportCtrl";
            this.toolStripMenuItemImportCtrl.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.I)));
            this.toolStripMenuItemImportCtrl.Size = new System.Drawing.Size(227, 22);
            this.toolStripMenuItemImportCtrl.Text = "Import Controller File ";
            this.toolStripMenuItemImportCtrl.Click += new System.EventHandler(this.toolStripMenuItemImportCtrl_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(224, 6);
            // 
            // autoConfigureIOToolStripMenuItem
            // 
            this.autoConfigureIOToolStripMenuItem.Name = "autoConfigureIOToolStripMenuItem";
            this.autoConfigureIOToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.autoConfigureIOToolStripMenuItem.Size = new System.Drawing.Size(227, 22);
            this.autoConfigureIOToolStripMenuItem.Text = "Auto Configure IO";
            this.autoConfigureIOToolStripMenuItem.Click += new System.EventHandler(this.autoConfigureIOToolStripMenuItem_Click);
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.preferenceToolStripMenuItem});
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(61, 20);
            this.settingsToolStripMenuItem.Text = "Settings";
            // 
            // preferenceToolStripMenuItem
            // 
            this.preferenceToolStripMenuItem.Name = "preferenceToolStripMenuItem";
            this.preferenceToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Alt) 
            | System.Windows.Forms.Keys.P)));
            this.preferenceToolStripMenuItem.Size = new System.Drawing.Size(194, 22);
            this.preferenceToolStripMenuItem.Text = "Preference";
            this.preferenceToolStripMenuItem.Click += new System.EventHandler(this.preferenceToolStripMenuItem_Click);
            // 
            // MenuInfo
            // 
            this.MenuInfo.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator3,
            this.aboutOEMToolToolStripMenuItem});
            this.MenuInfo.Name = "MenuInfo";
            this.MenuInfo.Size = new System.Drawing.Size(44, 20);
            this.MenuInfo.Text = "Help";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(155, 6);
            // 
            // aboutOEMToolToolStripMenuItem
            // 
            this.aboutOEMToolToolStripMenuItem.Name = "aboutOEMToolToolStripMenuItem";
            this.aboutOEMToolToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            this.aboutOEMToolToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
            this.aboutOEMToolToolStripMenuItem.Text = "About...";
            this.aboutOEMToolToolStripMenuItem.Click += new System.EventHandler(this.aboutOEMToolToolStripMenuItem_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkBoxMultiLang);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.panelLanguageList);
            this.groupBox1.Controls.Add(this.btnSaveToC);
            this.groupBox1.Controls.Add(this.btn_Myk);
            this.groupBox1.Controls.Add(this.labelLanguageList);
            this.groupBox1.Controls.Add(this.btn_Upload);
            this.groupBox1.Controls.Add(this.btn_Simulator);
            this.groupBox1.Controls.Add(this.comboBoxLanguages);
            this.groupBox1.Location = new System.Drawing.Point(508, 2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(464, 287);
            this.groupBox1.TabIndex = 51;
            this.groupBox1.TabStop = false;
            // 
            // checkBoxMultiLang
            // 
            this.checkBoxMultiLang.AutoSize = true;
            this.checkBoxMultiLang.Checked = true;
            this.checkBoxMultiLang.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxMultiLang.Location = new System.Drawing.Point(31, 56);
            this.checkBoxMultiLang.Name = "checkBoxMultiLang";
            this.checkBoxMultiLang.Size = new System.Drawing.Size(92, 17);
            this.checkBoxMultiLang.TabIndex = 52;
            this.checkBoxMultiLang.Text = "Multilanguage";
            this.checkBoxMultiLang.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(29, 12);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(170, 13);
            this.label9.TabIndex = 42;
            this.label9.Text = "Select working language";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelLanguageList
            // 
            this.panelLanguageList.BackColor = System.Drawing.Color.Gainsboro;
            this.panelLanguageList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelLanguageList.Controls.Add(this.listViewLanguages);
            this.panelLanguageList.Location = new System.Drawing.Point(31, 90);
            this.panelLanguageList.Name = "panelLanguageList";
            this.panelLanguageList.Size = new System.Drawing.Size(170, 191);
            this.panelLanguageList.TabIndex = 51;
            // 
            // listViewLanguages
            // 
            this.listViewLanguages.BackColor = System.Drawing.Color.Beige;
            this.listViewLanguages.CheckBoxes = true;
            this.listViewLanguages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.listViewLanguages.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listViewLanguages.Location = new System.Drawing.Point(3, 3);
            this.listViewLanguages.Name = "listViewLanguages";
            this.listViewLanguages.Size = new System.Drawing.Size(162, 183);
            this.listViewLanguages.TabIndex = 49;
            this.listViewLanguages.UseCompatibleStateImageBehavior = false;
            this.listViewLanguages.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Language";
            this.columnHeader1.Width = 130;
            // 
            // btnSaveToC
            // 
            this.btnSaveToC.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSaveToC.Location = new System.Drawing.Point(256, 51);
            this.btnSaveToC.Name = "btnSaveToC";
            this.btnSaveToC.Size = new System.Drawing.Size(187, 42);
            this.btnSaveToC.TabIndex = 28;
            this.btnSaveToC.Text = "Generate  &&  Compile";
            this.btnSaveToC.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSaveToC.UseVisualStyleBackColor = true;
            // 
            // btn_Myk
            // 
            this.btn_Myk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_Myk.Location = new System.Drawing.Point(256, 195);
            this.btn_Myk.Name = "btn_Myk";
            this.btn_Myk.Size = new System.Drawing.Size(187, 42);
            this.btn_Myk.TabIndex = 46;
            this.btn_Myk.TabStop = false;
            this.btn_Myk.Text = "Copy Application To MyK";
            this.btn_Myk.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btn_Myk.UseVisualStyleBackColor = true;
            // 
            // labelLanguageList
            // 
            this.labelLanguageList.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLanguageList.Location = new System.Drawing.Point(29, 74);
            this.labelLanguageList.Name = "labelLanguageList";
            this.labelLanguageList.Size = new System.Drawing.Size(169, 16);
            this.labelLanguageList.TabIndex = 50;
            this.labelLanguageList.Text = "Select one or more languages";
            this.labelLanguageList.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btn_Upload
            // 
            this.btn_Upload.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_Upload.Location = new System.Drawing.Point(256, 147);
            this.btn_Upload.Name = "btn_Upload";
            this.btn_Upload.Size = new System.Drawing.Size(187, 42);
            this.btn_Upload.TabIndex = 45;
            this.btn_Upload.TabStop = false;
            this.btn_Upload.Text = "Upload Into Device";
            this.btn_Upload.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btn_Upload.UseVisualStyleBackColor = true;
            // 
            // btn_Simulator
            // 
            this.btn_Simulator.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_Simulator.Location = new System.Drawing.Point(256, 99);
            this.btn_Simulator.Name = "btn_Simulator";
            this.btn_Simulator.Size = new System.Drawing.Size(187, 42);
            this.btn_Simulator.TabIndex = 44;
            this.btn_Simulator.Text = "Start PC Simulator";
            this.btn_Simulator.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btn_Simulator.UseVisualStyleBackColor = true;
            // 
            // comboBoxLanguages
            // 
            this.comboBoxLanguages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLanguages.FormattingEnabled = true;
            this.comboBoxLanguages.Location = new System.Drawing.Point(31, 27);
            this.comboBoxLanguages.Name = "comboBoxLanguages";
            this.comboBoxLanguages.Size = new System.Drawing.Size(170, 21);
            this.comboBoxLanguages.TabIndex = 40;
            // 
            // labelMCX
            // 
            this.labelMCX.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMCX.Location = new System.Drawing.Point(380, 442);
            this.labelMCX.Name = "labelMCX";
            this.labelMCX.Size = new System.Drawing.Size(211, 11);
            this.labelMCX.TabIndex = 43;
            this.labelMCX.Text = "- MCX08 -";
            this.labelMCX.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tabControlOEMTool
            // 
            this.tabControlOEMTool.Controls.Add(this.tabOEMToolInfo);
            this.tabControlOEMTool.Location = new System.Drawing.Point(15, 77);
            this.tabControlOEMTool.Name = "tabControlOEMTool";
            this.tabControlOEMTool.SelectedIndex = 0;
            this.tabControlOEMTool.Size = new System.Drawing.Size(994, 651);
            this.tabControlOEMTool.TabIndex = 3;
            // 
            // tabOEMToolInfo
            // 
            this.tabOEMToolInfo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.tabOEMToolInfo.Controls.Add(this.groupBox2);
            this.tabOEMToolInfo.Controls.Add(this.groupBoxApp);
            this.tabOEMToolInfo.Controls.Add(this.groupBoxTool);
            this.tabOEMToolInfo.Controls.Add(this.groupBoxProjectData);
            this.tabOEMToolInfo.Location = new System.Drawing.Point(4, 22);
            this.tabOEMToolInfo.Name = "tabOEMToolInfo";
            this.tabOEMToolInfo.Padding = new System.Windows.Forms.Padding(3);
            this.tabOEMToolInfo.Size = new System.Drawing.Size(986, 625);
            this.tabOEMToolInfo.TabIndex = 6;
            this.tabOEMToolInfo.Text = "Project Data";
            this.tabOEMToolInfo.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.buttonDisconnect);
            this.groupBox2.Controls.Add(this.comboBoxValidNodes);
            this.groupBox2.Controls.Add(this.buttonCopy2Ctrl);
            this.groupBox2.Controls.Add(this.labelAddrOffline);
            this.groupBox2.Location = new System.Drawing.Point(510, 7);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(472, 69);
            this.groupBox2.TabIndex = 54;
            this.groupBox2.TabStop = false;
            // 
            // buttonDisconnect
            // 
            this.buttonDisconnect.Enabled = false;
            this.buttonDisconnect.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonDisconnect.Location = new System.Drawing.Point(289, 21);
            this.buttonDisconnect.Name = "buttonDisconnect";
            this.buttonDisconnect.Size = new System.Drawing.Size(136, 37);
            this.buttonDisconnect.TabIndex = 59;
            this.buttonDisconnect.TabStop = false;
            this.buttonDisconnect.Text = "Disconnect";
            this.buttonDisconnect.UseVisualStyleBackColor = true;
            this.buttonDisconnect.Visible = false;
            this.buttonDisconnect.Click += new System.EventHandler(this.buttonDisconnect_Click);
            // 
            // comboBoxValidNodes
            // 
            this.comboBoxValidNodes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxValidNodes.Enabled = false;
            this.comboBoxValidNodes.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.comboBoxValidNodes.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboBoxValidNodes.FormattingEnabled = true;
            this.comboBoxValidNodes.Location = new System.Drawing.Point(9, 35);
            this.comboBoxValidNodes.Name = "comboBoxValidNodes";
            this.comboBoxValidNodes.Size = new System.Drawing.Size(89, 23);
            this.comboBoxValidNodes.TabIndex = 58;
            this.comboBoxValidNodes.SelectedIndexChanged += new System.EventHandler(this.comboBoxValidNodes_SelectedIndexChanged);
            // 
            // buttonCopy2Ctrl
            // 
            this.buttonCopy2Ctrl.Enabled = false;
            this.buttonCopy2Ctrl.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonCopy2Ctrl.Location = new System.Drawing.Point(289, 21);
            this.buttonCopy2Ctrl.Name = "buttonCopy2Ctrl";
            this.buttonCopy2Ctrl.Size = new System.Drawing.Size(136, 37);
            this.buttonCopy2Ctrl.TabIndex = 56;
            this.buttonCopy2Ctrl.TabStop = false;
            this.buttonCopy2Ctrl.Text = "Copy To Controller";
            this.buttonCopy2Ctrl.UseVisualStyleBackColor = true;
            this.buttonCopy2Ctrl.Click += new System.EventHandler(this.buttonCopy2Ctrl_Click_1);
            // 
            // labelAddrOffline
            // 
            this.labelAddrOffline.AutoSize = true;
            this.labelAddrOffline.Location = new System.Drawing.Point(6, 19);
            this.labelAddrOffline.Name = "labelAddrOffline";
            this.labelAddrOffline.Size = new System.Drawing.Size(82, 13);
            this.labelAddrOffline.TabIndex = 54;
            this.labelAddrOffline.Text = "Device Address";
            // 
            // groupBoxApp
            // 
            this.groupBoxApp.Controls.Add(this.comboBoxSoftwareVersion);
            this.groupBoxApp.Controls.Add(this.label1);
            this.groupBoxApp.Controls.Add(this.listViewOEMLanguages);
            this.groupBoxApp.Controls.Add(this.comboBoxCodeNo);
            this.groupBoxApp.Controls.Add(this.labelCodeNumber);
            this.groupBoxApp.Controls.Add(this.pictureBoxProductPict);
            this.groupBoxApp.Controls.Add(this.textBoxFamilyName);
            this.groupBoxApp.Controls.Add(this.labelFamilyName);
            this.groupBoxApp.Controls.Add(this.textBoxAppDescription);
            this.groupBoxApp.Controls.Add(this.textBoxProductName);
            this.groupBoxApp.Controls.Add(this.label8);
            this.groupBoxApp.Controls.Add(this.label7);
            this.groupBoxApp.Controls.Add(this.label4);
            this.groupBoxApp.Controls.Add(this.listViewCodeNo);
            this.groupBoxApp.Location = new System.Drawing.Point(6, 87);
            this.groupBoxApp.Name = "groupBoxApp";
            this.groupBoxApp.Size = new System.Drawing.Size(496, 532);
            this.groupBoxApp.TabIndex = 52;
            this.groupBoxApp.TabStop = false;
            // 
            // comboBoxSoftwareVersion
            // 
            this.comboBoxSoftwareVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSoftwareVersion.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboBoxSoftwareVersion.FormattingEnabled = true;
            this.comboBoxSoftwareVersion.Location = new System.Drawing.Point(208, 91);
            this.comboBoxSoftwareVersion.Name = "comboBoxSoftwareVersion";
            this.comboBoxSoftwareVersion.Size = new System.Drawing.Size(90, 22);
            this.comboBoxSoftwareVersion.TabIndex = 57;
            this.comboBoxSoftwareVersion.SelectedIndexChanged += new System.EventHandler(this.comboBoxSoftwareVersion_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 189);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 13);
            this.label1.TabIndex = 56;
            this.label1.Text = "Languages";
            // 
            // listViewOEMLanguages
            // 
            this.listViewOEMLanguages.BackColor = System.Drawing.Color.Beige;
            this.listViewOEMLanguages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2});
            this.listViewOEMLanguages.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listViewOEMLanguages.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewOEMLanguages.HideSelection = false;
            this.listViewOEMLanguages.Location = new System.Drawing.Point(9, 210);
            this.listViewOEMLanguages.Name = "listViewOEMLanguages";
            this.listViewOEMLanguages.Size = new System.Drawing.Size(162, 316);
            this.listViewOEMLanguages.TabIndex = 50;
            this.listViewOEMLanguages.UseCompatibleStateImageBehavior = false;
            this.listViewOEMLanguages.View = System.Windows.Forms.View.Details;
            this.listViewOEMLanguages.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listViewOEMLanguages_ItemCheck);
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Language";
            this.columnHeader2.Width = 130;
            // 
            // comboBoxCodeNo
            // 
            this.comboBoxCodeNo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCodeNo.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboBoxCodeNo.FormattingEnabled = true;
            this.comboBoxCodeNo.Location = new System.Drawing.Point(324, 92);
            this.comboBoxCodeNo.Name = "comboBoxCodeNo";
            this.comboBoxCodeNo.Size = new System.Drawing.Size(90, 22);
            this.comboBoxCodeNo.TabIndex = 54;
            this.comboBoxCodeNo.Visible = false;
            this.comboBoxCodeNo.SelectedIndexChanged += new System.EventHandler(this.comboBoxCodeNo_SelectedIndexChanged);
            // 
            // labelCodeNumber
            // 
            this.labelCodeNumber.AutoSize = true;
            this.labelCodeNumber.ForeColor = System.Drawing.Color.Black;
            this.labelCodeNumber.Location = new System.Drawing.Point(321, 73);
            this.labelCodeNumber.Name = "labelCodeNumber";
            this.labelCodeNumber.Size = new System.Drawing.Size(72, 13);
            this.labelCodeNumber.TabIndex = 53;
            this.labelCodeNumber.Text = "Code Number";
            // 
            // pictureBoxProductPict
            // 
            this.pictureBoxProductPict.Location = new System.Drawing.Point(189, 210);
            this.pictureBoxProductPict.Name = "pictureBoxProductPict";
            this.pictureBoxProductPict.Size = new System.Drawing.Size(299, 154);
            this.pictureBoxProductPict.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBoxProductPict.TabIndex = 53;
            this.pictureBoxProductPict.TabStop = false;
            // 
            // textBoxFamilyName
            // 
            this.textBoxFamilyName.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxFamilyName.Location = new System.Drawing.Point(9, 33);
            this.textBoxFamilyName.Name = "textBoxFamilyName";
            this.textBoxFamilyName.ReadOnly = true;
            this.textBoxFamilyName.ShortcutsEnabled = false;
            this.textBoxFamilyName.Size = new System.Drawing.Size(172, 22);
            this.textBoxFamilyName.TabIndex = 50;
            // 
            // labelFamilyName
            // 
            this.labelFamilyName.AutoSize = true;
            this.labelFamilyName.Location = new System.Drawing.Point(6, 15);
            this.labelFamilyName.Name = "labelFamilyName";
            this.labelFamilyName.Size = new System.Drawing.Size(76, 13);
            this.labelFamilyName.TabIndex = 49;
            this.labelFamilyName.Text = "Product Family";
            // 
            // textBoxAppDescription
            // 
            this.textBoxAppDescription.BackColor = System.Drawing.SystemColors.Control;
            this.textBoxAppDescription.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxAppDescription.Location = new System.Drawing.Point(9, 150);
            this.textBoxAppDescription.Name = "textBoxAppDescription";
            this.textBoxAppDescription.ReadOnly = true;
            this.textBoxAppDescription.ShortcutsEnabled = false;
            this.textBoxAppDescription.Size = new System.Drawing.Size(481, 22);
            this.textBoxAppDescription.TabIndex = 48;
            // 
            // textBoxProductName
            // 
            this.textBoxProductName.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxProductName.Location = new System.Drawing.Point(9, 91);
            this.textBoxProductName.Name = "textBoxProductName";
            this.textBoxProductName.ReadOnly = true;
            this.textBoxProductName.ShortcutsEnabled = false;
            this.textBoxProductName.Size = new System.Drawing.Size(172, 22);
            this.textBoxProductName.TabIndex = 46;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(5, 132);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(60, 13);
            this.label8.TabIndex = 45;
            this.label8.Text = "Description";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.Location = new System.Drawing.Point(205, 73);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(42, 13);
            this.label7.TabIndex = 44;
            this.label7.Text = "Version";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 73);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(75, 13);
            this.label4.TabIndex = 40;
            this.label4.Text = "Product Name";
            // 
            // listViewCodeNo
            // 
            this.listViewCodeNo.BackColor = System.Drawing.Color.Beige;
            this.listViewCodeNo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3});
            this.listViewCodeNo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listViewCodeNo.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewCodeNo.HideSelection = false;
            this.listViewCodeNo.Location = new System.Drawing.Point(324, 92);
            this.listViewCodeNo.Name = "listViewCodeNo";
            this.listViewCodeNo.Size = new System.Drawing.Size(162, 52);
            this.listViewCodeNo.TabIndex = 58;
            this.listViewCodeNo.UseCompatibleStateImageBehavior = false;
            this.listViewCodeNo.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Language";
            this.columnHeader3.Width = 130;
            // 
            // groupBoxTool
            // 
            this.groupBoxTool.Controls.Add(this.checkBoxAll);
            this.groupBoxTool.Controls.Add(this.checkBoxOnlySetting);
            this.groupBoxTool.Controls.Add(this.textBoxMykFolder);
            this.groupBoxTool.Controls.Add(this.buttonCopyPrj2Myk);
            this.groupBoxTool.Controls.Add(this.labelMyk);
            this.groupBoxTool.Location = new System.Drawing.Point(508, 7);
            this.groupBoxTool.Name = "groupBoxTool";
            this.groupBoxTool.Size = new System.Drawing.Size(472, 70);
            this.groupBoxTool.TabIndex = 51;
            this.groupBoxTool.TabStop = false;
            this.groupBoxTool.Visible = false;
            // 
            // checkBoxAll
            // 
            this.checkBoxAll.AutoSize = true;
            this.checkBoxAll.Location = new System.Drawing.Point(197, 44);
            this.checkBoxAll.Name = "checkBoxAll";
            this.checkBoxAll.Size = new System.Drawing.Size(37, 17);
            this.checkBoxAll.TabIndex = 57;
            this.checkBoxAll.Text = "All";
            this.checkBoxAll.UseVisualStyleBackColor = true;
            this.checkBoxAll.CheckedChanged += new System.EventHandler(this.checkBoxAll_CheckedChanged);
            // 
            // checkBoxOnlySetting
            // 
            this.checkBoxOnlySetting.AutoSize = true;
            this.checkBoxOnlySetting.Checked = true;
            this.checkBoxOnlySetting.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxOnlySetting.Location = new System.Drawing.Point(196, 15);
            this.checkBoxOnlySetting.Name = "checkBoxOnlySetting";
            this.checkBoxOnlySetting.Size = new System.Drawing.Size(102, 17);
            this.checkBoxOnlySetting.TabIndex = 56;
            this.checkBoxOnlySetting.Text = "Only Setting File";
            this.checkBoxOnlySetting.UseVisualStyleBackColor = true;
            this.checkBoxOnlySetting.CheckedChanged += new System.EventHandler(this.checkBoxOnlySetting_CheckedChanged);
            // 
            // textBoxMykFolder
            // 
            this.textBoxMykFolder.BackColor = System.Drawing.SystemColors.Control;
            this.textBoxMykFolder.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxMykFolder.Location = new System.Drawing.Point(13, 32);
            this.textBoxMykFolder.Name = "textBoxMykFolder";
            this.textBoxMykFolder.ReadOnly = true;
            this.textBoxMykFolder.Size = new System.Drawing.Size(138, 22);
            this.textBoxMykFolder.TabIndex = 55;
            this.textBoxMykFolder.Text = "OEMTool";
            // 
            // buttonCopyPrj2Myk
            // 
            this.buttonCopyPrj2Myk.Enabled = false;
            this.buttonCopyPrj2Myk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonCopyPrj2Myk.Location = new System.Drawing.Point(330, 24);
            this.buttonCopyPrj2Myk.Name = "buttonCopyPrj2Myk";
            this.buttonCopyPrj2Myk.Size = new System.Drawing.Size(136, 37);
            this.buttonCopyPrj2Myk.TabIndex = 46;
            this.buttonCopyPrj2Myk.TabStop = false;
            this.buttonCopyPrj2Myk.Text = "Copy To MyK";
            this.buttonCopyPrj2Myk.UseVisualStyleBackColor = true;
            this.buttonCopyPrj2Myk.Click += new System.EventHandler(this.buttonCopyPrj2Myk_Click);
            // 
            // labelMyk
            // 
            this.labelMyk.AutoSize = true;
            this.labelMyk.Location = new System.Drawing.Point(10, 17);
            this.labelMyk.Name = "labelMyk";
            this.labelMyk.Size = new System.Drawing.Size(117, 13);
            this.labelMyk.TabIndex = 54;
            this.labelMyk.Text = "Myk Folder on SD Card";
            // 
            // groupBoxProjectData
            // 
            this.groupBoxProjectData.Controls.Add(this.labelProjectDescr);
            this.groupBoxProjectData.Controls.Add(this.textBoxPrjDesc);
            this.groupBoxProjectData.Location = new System.Drawing.Point(6, 7);
            this.groupBoxProjectData.Name = "groupBoxProjectData";
            this.groupBoxProjectData.Size = new System.Drawing.Size(496, 70);
            this.groupBoxProjectData.TabIndex = 53;
            this.groupBoxProjectData.TabStop = false;
            // 
            // labelProjectDescr
            // 
            this.labelProjectDescr.AutoSize = true;
            this.labelProjectDescr.Location = new System.Drawing.Point(5, 15);
            this.labelProjectDescr.Name = "labelProjectDescr";
            this.labelProjectDescr.Size = new System.Drawing.Size(96, 13);
            this.labelProjectDescr.TabIndex = 57;
            this.labelProjectDescr.Text = "Project Description";
            // 
            // textBoxPrjDesc
            // 
            this.textBoxPrjDesc.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxPrjDesc.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxPrjDesc.Location = new System.Drawing.Point(8, 32);
            this.textBoxPrjDesc.Name = "textBoxPrjDesc";
            this.textBoxPrjDesc.ShortcutsEnabled = false;
            this.textBoxPrjDesc.Size = new System.Drawing.Size(480, 22);
            this.textBoxPrjDesc.TabIndex = 56;
            this.textBoxPrjDesc.TextChanged += new System.EventHandler(this.textBoxPrjDesc_TextChanged);
            // 
            // pictureBoxDorrevia
            // 
            this.pictureBoxDorrevia.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxDorrevia.BackColor = System.Drawing.SystemColors.Highlight;
            this.pictureBoxDorrevia.Location = new System.Drawing.Point(924, 27);
            this.pictureBoxDorrevia.MinimumSize = new System.Drawing.Size(85, 0);
            this.pictureBoxDorrevia.Name = "pictureBoxDorrevia";
            this.pictureBoxDorrevia.Size = new System.Drawing.Size(85, 35);
            this.pictureBoxDorrevia.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxDorrevia.TabIndex = 4;
            this.pictureBoxDorrevia.TabStop = false;
            // 
            // imgLogo
            // 
            this.imgLogo.BackColor = System.Drawing.SystemColors.Highlight;
            this.imgLogo.Location = new System.Drawing.Point(-87, 27);
            this.imgLogo.MinimumSize = new System.Drawing.Size(912, 0);
            this.imgLogo.Name = "imgLogo";
            this.imgLogo.Size = new System.Drawing.Size(1013, 35);
            this.imgLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.imgLogo.TabIndex = 0;
            this.imgLogo.TabStop = false;
            // 
            // pictureBoxMCX
            // 
            this.pictureBoxMCX.Image = global::EldaNix.Properties.Resources.MCX06C1;
            this.pictureBoxMCX.Location = new System.Drawing.Point(380, 295);
            this.pictureBoxMCX.Name = "pictureBoxMCX";
            this.pictureBoxMCX.Size = new System.Drawing.Size(211, 141);
            this.pictureBoxMCX.TabIndex = 40;
            this.pictureBoxMCX.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox2.ErrorImage = null;
            this.pictureBox2.Location = new System.Drawing.Point(6, 8);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(496, 281);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 39;
            this.pictureBox2.TabStop = false;
            // 
            // statusStripOEMTool
            // 
            this.statusStripOEMTool.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelOnline,
            this.toolStripStatusLabelOnlineStatus});
            this.statusStripOEMTool.Location = new System.Drawing.Point(0, 722);
            this.statusStripOEMTool.Name = "statusStripOEMTool";
            this.statusStripOEMTool.Size = new System.Drawing.Size(1025, 22);
            this.statusStripOEMTool.TabIndex = 5;
            this.statusStripOEMTool.Text = "statusStrip1";
            // 
            // toolStripStatusLabelOnline
            // 
            this.toolStripStatusLabelOnline.Name = "toolStripStatusLabelOnline";
            this.toolStripStatusLabelOnline.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.toolStripStatusLabelOnline.Size = new System.Drawing.Size(96, 17);
            this.toolStripStatusLabelOnline.Text = "Online Mode";
            // 
            // toolStripStatusLabelOnlineStatus
            // 
            this.toolStripStatusLabelOnlineStatus.AutoSize = false;
            this.toolStripStatusLabelOnlineStatus.Name = "toolStripStatusLabelOnlineStatus";
            this.toolStripStatusLabelOnlineStatus.Size = new System.Drawing.Size(118, 17);
            // 
            // timerStatusOnline
            // 
            this.timerStatusOnline.Interval = 250;
            this.timerStatusOnline.Tick += new System.EventHandler(this.frmOemToolExtras_timerStatusOnline_Tick);
            // 
            // timerDeviceListUpdate
            // 
            this.timerDeviceListUpdate.Interval = 2000;
            this.timerDeviceListUpdate.Tick += new System.EventHandler(this.timerDeviceListUpdate_Tick);
            // 
            // frmOemToolExtras
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1025, 744);
            this.Controls.Add(this.statusStripOEMTool);
            this.Controls.Add(this.pictureBoxDorrevia);
            this.Controls.Add(this.tabControlOEMTool);
            this.Controls.Add(this.menuOEMToolMain);
            this.Controls.Add(this.imgLogo);
            this.Name = "frmOemToolExtras";
            this.Text = " ";
            this.menuOEMToolMain.ResumeLayout(false);
            this.menuOEMToolMain.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panelLanguageList.ResumeLayout(false);
            this.tabControlOEMTool.ResumeLayout(false);
            this.tabOEMToolInfo.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBoxApp.ResumeLayout(false);
            this.groupBoxApp.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxProductPict)).EndInit();
            this.groupBoxTool.ResumeLayout(false);
            this.groupBoxTool.PerformLayout();
            this.groupBoxProjectData.ResumeLayout(false);
            this.groupBoxProjectData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDorrevia)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMCX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.statusStripOEMTool.ResumeLayout(false);
            this.statusStripOEMTool.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public System.Windows.Forms.PictureBox imgLogo;
        public System.Windows.Forms.MenuStrip menuOEMToolMain;
        public System.Windows.Forms.TabPage tabOEMToolInfo;
        public System.Windows.Forms.TabControl tabControlOEMTool;
        public System.Windows.Forms.ToolStripMenuItem newProjectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem MenuFile;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripMenuItem toolStripRecentPrjMenu;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator18;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem MenuInfo;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem aboutOEMToolToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem8;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemImportCtrl;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox checkBoxMultiLang;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Panel panelLanguageList;
        private System.Windows.Forms.ListView listViewLanguages;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.Button btnSaveToC;
        private System.Windows.Forms.Button btn_Myk;
        private System.Windows.Forms.Label labelLanguageList;
        private System.Windows.Forms.Button btn_Upload;
        private System.Windows.Forms.Button btn_Simulator;
        private System.Windows.Forms.ComboBox comboBoxLanguages;
        private System.Windows.Forms.Label labelMCX;
        private System.Windows.Forms.PictureBox pictureBoxMCX;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.GroupBox groupBoxApp;
        private System.Windows.Forms.TextBox textBoxAppDescription;
        private System.Windows.Forms.TextBox textBoxProductName;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxFamilyName;
        private System.Windows.Forms.Label labelFamilyName;
        private System.Windows.Forms.GroupBox groupBoxProjectData;
        private System.Windows.Forms.PictureBox pictureBoxProductPict;
        private System.Windows.Forms.ComboBox comboBoxCodeNo;
        private System.Windows.Forms.Label labelCodeNumber;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem preferenceToolStripMenuItem;
        public System.Windows.Forms.PictureBox pictureBoxDorrevia;
        private System.Windows.Forms.GroupBox groupBoxTool;
        private System.Windows.Forms.TextBox textBoxMykFolder;
        private System.Windows.Forms.Button buttonCopyPrj2Myk;
        private System.Windows.Forms.Label labelMyk;
        private System.Windows.Forms.CheckBox checkBoxAll;
        private System.Windows.Forms.CheckBox checkBoxOnlySetting;
        private System.Windows.Forms.TextBox textBoxPrjDesc;
        private System.Windows.Forms.Label labelProjectDescr;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label labelAddrOffline;
        private System.Windows.Forms.ListView listViewOEMLanguages;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Button buttonCopy2Ctrl;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxValidNodes;
        private System.Windows.Forms.ToolStripMenuItem onlineToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem connectingToolStripMenuItem;
        public System.Windows.Forms.StatusStrip statusStripOEMTool;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelOnline;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelOnlineStatus;
        private System.Windows.Forms.ToolStripMenuItem disconnectToolStripMenuItem;
        private System.Windows.Forms.Timer timerStatusOnline;
        private System.Windows.Forms.ToolStripMenuItem printToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem serviceAndTestToolStripMenuItem;
        private System.Windows.Forms.Timer timerDeviceListUpdate;
        private System.Windows.Forms.Button buttonDisconnect;
        private System.Windows.Forms.ComboBox comboBoxSoftwareVersion;
        private System.Windows.Forms.ListView listViewCodeNo;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ToolStripMenuItem autoConfigureIOToolStripMenuItem;
    }
}
