/*
 * Adapts the main form into an OEM tool screen that is driven by a companion frmOemToolExtras form
 * held in OemToolExtraForm. InitForOemTool rebuilds the tab set, reparents banner, menu and status
 * controls from the companion form, and limits each grid to a few visible, editable columns. It
 * also swaps the closing handler and hooks cell-change handlers so that user edits move the
 * companion's program state to PROJECT_MODIFIED. Setting _OnlineMode shows or hides the live-value
 * and override columns and updates the companion's tool strip and menus. The auto-setup methods
 * run only offline and with data loaded: they reassign IO pin functions by wizard priority, then
 * redraw the grids with m_ChangeValueGridConfigIO held false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Linq;

using EldaNix.OEMTool;
using System.Drawing;


using TColorTheme;
using LandeTec;

namespace EldaNix
{
    public partial class frmOne
    {
        /// <summary>
        /// Each assignment, even of the current value, stores the flag and then pushes it to the
        /// companion form and to the grid columns, so it needs OemToolExtraForm to be assigned
        /// first.
        /// </summary>
        public bool _OnlineMode
        {
            get
            {
                return onlineMode;
            }
            set
            {
                onlineMode = value;
                // Update tool strip OEM working mode
                OemToolExtraForm.frmOemToolExtras_updateToolStripWorkingMode(onlineMode);
                OemToolExtraForm.ChangeMenuAccordingToOnlineMode();
                // Visibility is recomputed from the value just stored, after the companion form's
                // tool strip and menus have been switched.
                partialFrmOne_HideShowByOnline(onlineMode);
            }
        }

        /// <summary>
        /// Perform view change to make it suitable for OEM Tool and initialization
        /// - remove unnecessary column from grid view
        /// - remove tab page that is not suitable for OEM Tool
        /// - register OEM Tool own event handler
        /// </summary>
        public void InitForOemTool(frmOemToolExtras f)
        {
            // Assigned before anything else because the _OnlineMode assignment below calls into
            // OemToolExtraForm, and the edit and closing handlers hooked later also read it.
            OemToolExtraForm = f;

            // hide functions menu on non-standalone mode
            mnuParamsHelp.Visible = false;
            toolStripMainMenu.Visible = false;
            menuStripMain.Visible = false;
            // Going through the property rather than the field starts the tool offline and runs
            // the offline branch of partialFrmOne_HideShowByOnline, which hides the live and
            // override columns and blanks the alarm live-status cells.
            _OnlineMode = false;
            Program.HideUnconfigurableIO = true;

            // remove other tab pages
            while (tabControlMcx.TabPages.Count > 0)
            {
                // Removing index 0 until Count is 0 empties the control whatever the number of
                // pages, including none.
                tabControlMcx.TabPages.RemoveAt(0);
            }

            pictureBoxLogo.Visible = false;
            groupBoxApp.Visible = false;

            // OEM Version banner at left pane
            Controls.Add(f.imgLogo);
            // Adding these controls to this form's Controls moves them off their parent on the
            // companion form, so from here on they are shown only on this form.
            Controls.Add(f.pictureBoxDorrevia);
            Controls.Add(f.menuOEMToolMain);

            // The hidden pictureBoxLogo serves only as a position reference, so the OEM menu and
            // left banner take the place of the original logo.
            f.menuOEMToolMain.Top = pictureBoxLogo.Top;

            f.imgLogo.Left = pictureBoxLogo.Left;
            f.imgLogo.Image = ResourceOEMTool.banner_left;

            f.pictureBoxDorrevia.Image = ResourceOEMTool.banner;
            // Places the tab control one pixel below the banner; for example, a banner with Top 10
            // and Height 60 gives a tab Top of 71.
            tabControlMcx.Top = f.imgLogo.Top + f.imgLogo.Height + 1;

            f.menuOEMToolMain.Visible = true;

            // new tab page info added
            tabControlMcx.TabPages.Add(f.tabOEMToolInfo);

            // Remove original status step bar
            statusStripOne.Visible = false;
            Controls.Add(f.statusStripOEMTool);
            // The companion status strip takes the exact place of the hidden statusStripOne.
            f.statusStripOEMTool.Top = statusStripOne.Top;
            f.statusStripOEMTool.Left = statusStripOne.Left;

            // Starts with menu page that will fills in later.
            tabControlMcx.Controls.Add(this.tabPageMenu);
            // Each page is added first and its Init method then narrows its grid, so the tab order
            // is info, menu, alarm, DI, AI, DO, AO.
            InitTabPageMenu(f);

            // add new tab for Alarm
            tabControlMcx.Controls.Add(this.tabPageAlm);
            InitTabPageAlm(f);

            // tab digital input
            tabControlMcx.Controls.Add(this.tabPageDI);
            InitTabDI(f);

            // tab Analog input
            tabControlMcx.Controls.Add(this.tabPageAI);
            InitTabAI(f);

            // tab Digital Output
            tabControlMcx.Controls.Add(this.tabPageDO);
            InitTabDO(f);

            // tab Analog Output
            tabControlMcx.Controls.Add(this.tabPageAO);
            InitTabAO(f);

            //Disable editing of function grid rows under OEM Tool
            dataGridViewDIFunctions.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // Together with AllowDrop off and the all-read-only columns set in the InitTab
            // methods, this makes the function grids display-only lists.
            dataGridViewDOFunctions.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridViewAIFunctions.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridViewAOFunctions.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            dataGridViewDIFunctions.AllowDrop = false;
            dataGridViewDOFunctions.AllowDrop = false;
            dataGridViewAIFunctions.AllowDrop = false;
            dataGridViewAOFunctions.AllowDrop = false;

            // need to programmatically set height, cannot through Designer
            dataGridViewDIFunctions.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewDOFunctions.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewAIFunctions.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewAOFunctions.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;

            // The standard closing handler is detached and frm_FormClosing takes its place, so
            // closing runs the OEM save check instead; removing a handler that is not attached
            // does nothing.
            FormClosing -= frmOne_FormClosing;
            FormClosing += frm_FormClosing;

            mnuShowMLColumns.Checked = false;
            // Every config grid reports edits through SomethingChange; only the parameter handler
            // filters by column first.
            dataGridViewParam.CellValueChanged += paramSomethingChangedHandler;
            dataGridViewAIConfig.CellValueChanged += AISomethingChangedHandler;
            dataGridViewAOConfig.CellValueChanged += AOSomethingChangedHandler;
            dataGridViewDIConfig.CellValueChanged += DISomethingChangedHandler;
            dataGridViewDOConfig.CellValueChanged += DOSomethingChangedHandler;

            dataGridViewAIConfig.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewAOConfig.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewDIConfig.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewDOConfig.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;

            timerMCX.Enabled = false;
            contextMenuStripTree.Visible = false;
            // With no context menu and drag-and-drop off, the tree offers no right-click or drag
            // editing in this mode.
            treeViewMenu.ContextMenuStrip = null;

            treeViewMenu.AllowDrop = false;
        }


        /// <summary>
        /// Marks the project modified only for an edit to a cell that is editable at the column,
        /// cell and visibility levels. It does nothing for the header row (index -1) or while no
        /// parameters are loaded. A PROJECT_LOADING state is never overwritten, so values written
        /// into the grids while a file loads do not flag the project. For example, a change in a
        /// visible, writable value cell while the project is loaded sets PROJECT_MODIFIED.
        /// </summary>
        private void SomethingChange(int row, int col, DataGridView dgView)
        {
            if (mcxData.ParamList.Count <= 0 || row < 0)
            {
                return;
            }

            // Changes made in code to hidden or read-only cells are not counted as user edits.
            if (!dgView.Columns[col].ReadOnly && dgView.Columns[col].Visible && !dgView.Rows[row].Cells[col].ReadOnly )
            {
                if (OemToolExtraForm._programState != PROPRAM_STATE.PROJECT_LOADING)
                    OemToolExtraForm._programState = PROPRAM_STATE.PROJECT_MODIFIED;
            }
        }

        /// <summary>
        /// Event handler that relay any cell value changes in grid view Parameter
        /// </summary>
        public void paramSomethingChangedHandler(object sender, DataGridViewCellEventArgs e)
        {
            // Changes to any other column of the parameter grid never mark the project modified.
            if (e.ColumnIndex != ColumnValue.Index)
            {
                return;
            }

            SomethingChange(e.RowIndex, e.ColumnIndex, dataGridViewParam);
        }

        /// <summary>
        /// Event handler that relay any cell value changes in grid view AO Config
        /// </summary>
        public void AOSomethingChangedHandler(object sender, DataGridViewCellEventArgs e)
        {
            // The AO, AI, DO and DI handlers pass every column through, so SomethingChange's
            // read-only and visibility tests alone decide what counts as an edit.
            SomethingChange(e.RowIndex, e.ColumnIndex, dataGridViewAOConfig);
        }

        /// <summary>
        /// Event handler that relay any cell value changes in grid view AI Config
        /// </summary>
        public void AISomethingChangedHandler(object sender, DataGridViewCellEventArgs e)
        {
            SomethingChange(e.RowIndex, e.ColumnIndex, dataGridViewAIConfig);
        }

        /// <summary>
        /// Event handler that relay any cell value changes in grid view DO Config
        /// </summary>
        public void DOSomethingChangedHandler(object sender, DataGridViewCellEventArgs e)
        {
            SomethingChange(e.RowIndex, e.ColumnIndex, dataGridViewDOConfig);
        }

        /// <summary>
        /// Event handler that relay any cell value changes in grid view DI Config
        /// </summary>
        public void DISomethingChangedHandler(object sender, DataGridViewCellEventArgs e)
        {
            SomethingChange(e.RowIndex, e.ColumnIndex, dataGridViewDIConfig);
        }

        /// <summary>
        /// Generic form cleanup tasks
        /// </summary>
        private void frm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Writes the translator's NotFound entries to MissingTranslation.txt beside the
            // executing assembly, replacing any earlier file; when the list is empty, nothing is
            // written.
            var result = LandeTec.TFormTranslator.Translator.NotFound.Count;
            if (result > 0)
            {
                string missingTranslationPath;
                missingTranslationPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)
                    + @"\MissingTranslation.txt";
                File.WriteAllLines(missingTranslationPath, LandeTec.TFormTranslator.Translator.NotFound.ToArray());
            }
        }

        /// <summary>
        /// Call check file need to save
        /// </summary>
        private void frm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The missing-translation file is written before the save prompt, so it is produced
            // even when the user then cancels closing.
            var result = TFormTranslator.Translator.NotFound.Count;
            if (result > 0)
            {
                string missingTranslationPath;
                missingTranslationPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)
                    + @"\MissingTranslation.txt";
                File.WriteAllLines(missingTranslationPath, TFormTranslator.Translator.NotFound.ToArray());
            }

            // A Cancel from the companion's save check keeps the form open. Otherwise
            // SaveKeyLocalMachine runs and then ProgramExit, in that order.
            if (DialogResult.Cancel == OemToolExtraForm.checkProjectNeedToSave())
            {
                e.Cancel = true;
                return;
            }

            SaveKeyLocalMachine();
            OemToolExtraForm.ProgramExit();
            return;
        }

        /// <summary>
        /// Handling of command line argument if present, which also set the command line mode.
        /// </summary>
        private int HandleCommandLineForOemTool()
        {
            // Start analyzing arguments
            bool autoGenerate = false;
            // i = 0 is self program name
            int i = 0;

            // Returns 0 for a normal start, meaning no arguments or a first argument other than
            // "-auto". It returns 1 after switching to command-line mode and hiding the form,
            // which tells the caller not to show the main screen.
            if (args.Length == 0)
            {
                return 0;
            }

            if ((args.Length == 0) || (args[0] != "-auto"))
            {
                return 0;
            }

            // Hide Main Form
            Program.CommandLineMode = true;
            Hide();

            // The scan starts at index 0, which the guard has shown holds "-auto", so that entry
            // matches neither option. For each "-load" the following argument is consumed as the
            // path, so the last "-load" wins, and a trailing "-load" with no path is ignored. For
            // example, {"-auto","-load","p.csf"} loads the full path of p.csf.
            for (i = 0; i < args.Length; i++)
            {
                if (args[i] == "-generate")
                {
                    autoGenerate = true;
                }
                else if (args[i] == "-load")
                {
                    if ((i + 1) < args.Length)
                    {
                        LoadFileFromCommandLine = args[++i];
                    }
                }
            }

            // Load file
            if (!string.IsNullOrEmpty(LoadFileFromCommandLine))
            {
                // FileInfo turns a relative path into a full one based on the current directory
                // before it is handed to fileLoad.
                FileInfo fileinfo = new FileInfo(LoadFileFromCommandLine);
                OemToolExtraForm.fileLoad(fileinfo.FullName);
            }

            // Prevent main screen form pop up
            return 1;

        }

        /// <summary>
        /// Only an existing path that ends in ".csf" is loaded and drawn. The match is
        /// case-sensitive, so "A.CSF" is not loaded. Every other path just refreshes the form's
        /// title and icon.
        /// </summary>
        private void LoadProjectFileForOemToolVersion(string cFileName)
        {
            // Load will perform check whether it is project file type or establish file type.
            if (File.Exists(cFileName) && cFileName.EndsWith(".csf"))
            {
                OemToolExtraForm.frmOemToolExtras_loadAndDraw(cFileName);
                return;
            }

            OemToolExtraForm.setTitleandIcon(this);
        }

        /// <summary>
        /// Reapplies the alarm column limits, then hides the Modbus address column and the select
        /// and unselect menu items. It recomputes which parameter value cells are editable and
        /// removes the context menus from the function grids.
        /// </summary>
        public void RefreshVisibleColumnAndMenus()
        {
            InitTabPageAlm(OemToolExtraForm);

            // Runs once, guarded by ConfigOEMToolDefault: the default-value column takes the value
            // column's display position, the columns in between shift by one, and later calls
            // leave the order alone.
            if (!ConfigOEMToolDefault)
            {
                OEMToolDefaultValueColumn.DisplayIndex = ColumnValue.DisplayIndex;
                ConfigOEMToolDefault = true;
            }
            ColumnModbusAddr.Visible = false;

            setValueColumnProperty();

            Utils.SetMenuVisibility(toolStripMenuItemSelectAllParam, false);
            Utils.SetMenuVisibility(toolStripMenuItemUnselectAllParam, false);

            dataGridViewAIFunctions.ContextMenuStrip = null;
            dataGridViewAOFunctions.ContextMenuStrip = null;
            dataGridViewDIFunctions.ContextMenuStrip = null;
            dataGridViewDOFunctions.ContextMenuStrip = null;
            return;
        }

        /// <summary>
        /// Adjust the tab page Parameter grid menu for OEM Tool
        /// </summary>
        private void InitTabPageMenu(frmOemToolExtras f)
        {
            // hide all paramater, then make eligible to show column
            for (int i = 0; i < dataGridViewParam.ColumnCount; i++)
            {
                dataGridViewParam.Columns[i].Visible = false;

                // also set all to readonly first
                dataGridViewParam.Columns[i].ReadOnly = true;
            }

            ColumnLabel.Visible = true;
            ColumnDescr.Visible = true;
            ColumnParMin.Visible = true;
            ColumnParMin.ReadOnly = true;
            ColumnParMax.Visible = true;
            ColumnParMax.ReadOnly = true;
            ColumnUnit.Visible = true;

            ColumnValue.Visible = true;
            ColumnValue.ReadOnly = false;

            OEMToolDefaultValueColumn.Visible = true;
        }

        /// <summary>
        /// Adjust the tab page DI grid menu for OEM Tool
        /// </summary>
        private void InitTabDI(frmOemToolExtras f)
        {
            /* Only Show Pin and Function name */
            for (int i = 0; i < dataGridViewDIConfig.ColumnCount; i++)
            {
                dataGridViewDIConfig.Columns[i].Visible = false;

                // also set all to readonly first
                dataGridViewDIConfig.Columns[i].ReadOnly = true;
            }

            DINumberColumn.Visible = true;
            DIPolarityColumn.Visible = true;
            DIPolarityColumn.ReadOnly = false;
            DIConfigFunctionColumn.Visible = true;
            DIConfigFunctionColumn.ReadOnly = false;

            // Locks every column of the DI function list so it can only be viewed.
            for (int i = 0; i < dataGridViewDIFunctions.ColumnCount; i++)
            {
                dataGridViewDIFunctions.Columns[i].ReadOnly = true;
            }

            DIGridConfigPin.Visible = true;
        }

        /// <summary>
        /// Adjust the tab page AI grid menu for OEM Tool
        /// </summary>
        private void InitTabAI(frmOemToolExtras f)
        {
            /* Only show pin and function name */
            for (int i = 0; i < dataGridViewAIConfig.ColumnCount; i++)
            {
                dataGridViewAIConfig.Columns[i].Visible = false;

                // also set all to readonly first
                dataGridViewAIConfig.Columns[i].ReadOnly = true;
            }

            dataGridViewTextBoxColumn5.Visible = true;
            ColumnDec.Visible = false;
            ColumnOTAIType.Visible = true;
            // When data is loaded, the AI type column is locked exactly when the project's IO
            // configuration is locked; without data it stays editable.
            if (mcxData != null)
                ColumnOTAIType.ReadOnly = mcxData.LockIOConfig;
            else
                ColumnOTAIType.ReadOnly = false;

            // Puts the OEM type column in the display slot of ColumnAIType, which the loop has
            // hidden, so it appears in its place.
            ColumnOTAIType.DisplayIndex = ColumnAIType.DisplayIndex;

            AIConfigFunction.Visible = true;
            AIConfigFunction.ReadOnly = false;

            // The OEM min, max and calibration columns can be edited;
            // partialFrmOne_HideShowByOnline later decides whether min and max are shown.
            ColumnOTAIMin.Visible = true;
            ColumnOTAIMin.ReadOnly = false;
            ColumnOTAIMax.Visible = true;
            ColumnOTAIMax.ReadOnly = false;
            AICalibrationColumn.Visible = true;
            AICalibrationColumn.ReadOnly = false;

            for (var i = 0; i < dataGridViewAIFunctions.ColumnCount; i++)
            {
                dataGridViewAIFunctions.Columns[i].ReadOnly = true;
            }

            AIGridConfigPin.Visible = true;
        }

        /// <summary>
        /// Adjust the tab page DO grid menu for OEM Tool
        /// </summary>
        private void InitTabDO(frmOemToolExtras f)
        {
            /* Only show pin and function name */
            for (int i = 0; i < dataGridViewDOConfig.ColumnCount; i++)
            {
                dataGridViewDOConfig.Columns[i].Visible = false;

                // also set all to readonly first
                dataGridViewDOConfig.Columns[i].ReadOnly = true;
            }

            // Polarity and function are the editable DO columns. The value column stays hidden and
            // locked here and is shown only online.
            DOPolarityColumn.Visible = true;
            DOPolarityColumn.ReadOnly = false;
            DOConfigFunction.Visible = true;
            DOConfigFunction.ReadOnly = false;
            DOValueColumn.Visible = false;
            DOValueColumn.ReadOnly = true;
            
            // The override column becomes editable but stays hidden; only the online branch of
            // partialFrmOne_HideShowByOnline shows it.
            DOOverrideColumn.ReadOnly = false;

            dataGridViewTextBoxColumn22.Visible = true;

            for (int i = 0; i < dataGridViewDOFunctions.ColumnCount; i++)
            {
                dataGridViewDOFunctions.Columns[i].ReadOnly = true;
            }
            DOGridConfigPin.Visible = true;
        }

        /// <summary>
        /// Adjust the tab page AO grid menu for OEM Tool
        /// </summary>
        private void InitTabAO(frmOemToolExtras f)
        {
            /* Only show pin and function name */
            for (int i = 1; i < dataGridViewAOConfig.ColumnCount; i++)
            {
                dataGridViewAOConfig.Columns[i].Visible = false;

                // also set all to readonly first
                dataGridViewAOConfig.Columns[i].ReadOnly = true;
            }

            AOConfigFunction.Visible = true;
            AOConfigFunction.ReadOnly = false;
  
            // Enable Override Column and Override Value Column
            AOOverrideColumn.ReadOnly = false;
            AOOverrideValueColumn.ReadOnly = false;


            ColumnOTAOType.Visible = true;
            // The AO type column follows the same lock rule as the AI type column: it is locked
            // when LockIOConfig is set and editable when no data is loaded.
            if (mcxData != null)
                ColumnOTAOType.ReadOnly = mcxData.LockIOConfig;
            else
                ColumnOTAOType.ReadOnly = false;

            ColumnOTAOType.DisplayIndex = ColumnAOType.DisplayIndex;

            dataGridViewTextBoxColumn10.Visible = true;

            for (int i = 0; i < dataGridViewAOFunctions.ColumnCount; i++)
            {
                dataGridViewAOFunctions.Columns[i].ReadOnly = true;
            }
            AOGridConfigPin.Visible = true;
        }

        /// <summary>
        /// Also set Alarm to read only for OEM Tool
        /// </summary>
        private void InitTabPageAlm(frmOemToolExtras f)
        {
            /* Only show Alarm No and description */
            for (int i = 0; i < dataGridViewAlarms.ColumnCount; i++)
            {
                dataGridViewAlarms.Columns[i].Visible = false;

                // also set all to readonly first
                dataGridViewAlarms.Columns[i].ReadOnly = true;         
            }

            dataGridViewAlarms.Columns[0].Visible = true;
            dataGridViewAlarms.Columns[1].Visible = true;
            dataGridViewAlarms.Columns[1].ReadOnly = true;

            //Enable new column for Alarms 
            AlarmLiveStatus.Visible = true;
        }

        private void partialFrmOne_HideShowByOnline(bool online)
        {
            // Online, all live-value and override columns and the AI type, min and max columns are
            // shown. Offline, they are hidden, and the AI type, min and max columns are shown only
            // when the IO configuration is not locked. The companion's node combo box and
            // disconnect button are updated in both branches.
            if (online)
            {
                // need to enable column that do not want to show
                AIValueColumn.Visible = true;
                AOValueColumn.Visible = true;
                DIValueColumn.Visible = true;
                DOValueColumn.Visible = true;
                AlarmLiveStatus.Visible = true;


                AOOverrideColumn.Visible = true;
                DOOverrideColumn.Visible = true;
                
                AOOverrideColumn.Visible = true;
                AOOverrideValueColumn.Visible = true;

                OemToolExtraForm.checkEnablingComboBoxValidNodes();
                OemToolExtraForm.frmOemToolExtras_setButtonDisconnect(true);

                // With no data loaded, the AI type, min and max columns keep their current
                // visibility in either mode.
                if (mcxData != null)
                {
                    ColumnOTAIType.Visible = true;
                    ColumnOTAIMin.Visible = true;
                    ColumnOTAIMax.Visible = true;
                }
            }
            else
            {

                AIValueColumn.Visible = false;
                AOValueColumn.Visible = false;
                DIValueColumn.Visible = false;
                DOValueColumn.Visible = false;
                AOOverrideColumn.Visible = false;
                DOOverrideColumn.Visible = false;
                   
                AOOverrideColumn.Visible = false;
                AOOverrideValueColumn.Visible = false;

                OemToolExtraForm.checkEnablingComboBoxValidNodes();
                OemToolExtraForm.frmOemToolExtras_setButtonDisconnect(false);

                // Live-status cells are blanked before the column is hidden, so old readings do
                // not show if the column is made visible again.
                for (int i = 0; i < dataGridViewAlarms.Rows.Count; i++)
                {
                    // refresh alarm onlive status with empty string value
                    dataGridViewAlarms.Rows[i].Cells[AlarmLiveStatus.Index].Value = "";
                }

                AlarmLiveStatus.Visible = false;
                if (mcxData != null)
                {
                    if (mcxData.LockIOConfig)
                    {
                        ColumnOTAIType.Visible = false;
                        ColumnOTAIMin.Visible = false;
                        ColumnOTAIMax.Visible = false;
                    }
                    else
                    {
                        ColumnOTAIType.Visible = true;
                        ColumnOTAIMin.Visible = true;
                        ColumnOTAIMax.Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Set dataGridViewParam Column values according to certain criteria
        /// </summary>
        public void setValueColumnProperty()
        {
            // A value cell becomes read-only and gets the disabled colour when its status flag is
            // true, or its avoid-backup flag is true, or its colour already differs from the
            // normal colour; otherwise it is editable and normal. For example, false, false and
            // normal colour leave the cell editable. Once disabled, a cell stays disabled on later
            // calls, and rows whose status cell is null are skipped.
            foreach (DataGridViewRow seletedRow in dataGridViewParam.Rows)
            {
                if (seletedRow.Cells[ColumnStatusVar.Index].Value != null)
                {
                    if (!((!(bool)seletedRow.Cells[ColumnStatusVar.Index].Value)
                        && !((bool)seletedRow.Cells[AvoidBackupColumn.Index].Value))
                        || (seletedRow.Cells[ColumnValue.Index].Style.ForeColor != ColorTheme.NormalParamStyle.ForeColor))
                    {
                        seletedRow.Cells[ColumnValue.Index].Style.ForeColor = ColorTheme.DisabledParamStyle.ForeColor;
                        seletedRow.Cells[ColumnValue.Index].ReadOnly = true;
                    }
                    else
                    {
                        seletedRow.Cells[ColumnValue.Index].Style.ForeColor = ColorTheme.NormalParamStyle.ForeColor;
                        seletedRow.Cells[ColumnValue.Index].ReadOnly = false;
                    }
                }
            }
        }

        /// <summary>
        /// Wrapper function that set auto configuration for 4 types of IO.
        /// This function is called when user control the valid IO that is displayed on form.
        /// </summary>
        public void OEMToolPartialFrmOne_AutoSetupIO(bool initialFileLoad = false)
        {
            // Runs in the order DI, DO, AO, AI. AO is always passed false, so its pin assignment
            // is redone even on an initial file load.
            OEMToolPartialFrmOne_AutoSetupDIConfig(initialFileLoad);
            OEMToolPartialFrmOne_AutoSetupDOConfig(initialFileLoad);
            OEMToolPartialFrmOne_AutoSetupAOConfig(false);
            OEMToolPartialFrmOne_AutoSetupAIConfig(initialFileLoad);
        }

        /// <summary>
        /// Autosetup configuration for AI
        /// </summary>
        private void OEMToolPartialFrmOne_AutoSetupAIConfig(bool initialFileLoad = false)
        {
            if (mcxData == null)
                return ;

            // Both in online mode and with no data loaded, nothing is reassigned or redrawn.
            if (!_OnlineMode)
            {
                OEMToolPartialFrmOne_setAIConfigDependOnParam(initialFileLoad);

                var i = 0;
                // The flag stays false while the rows are redrawn and becomes true again only
                // after the loop.
                m_ChangeValueGridConfigIO = false;

                foreach (DataGridViewRow DgRw in dataGridViewAIConfig.Rows)
                {
                    // The counter returned by AIGridDrawRow is fed into the call for the next row.
                    i = AIGridDrawRow(i, DgRw);

                    // On an initial file load the loaded min and max values are kept instead of
                    // being reset from each row's function.
                    if (!initialFileLoad)
                    {
                        dataGridViewAIConfig_ChangeMinMaxAccording2Func(DgRw.Index);
                    }
                }

                m_ChangeValueGridConfigIO = true;

                RefreshAppearanceAfterValueEditForIO(dataGridViewAIFunctions, mcxData.AnalogInputInstance.AIFunctionList);
            }
        }

        private void OEMToolPartialFrmOne_setAIConfigDependOnParam(bool initialFileLoad = false)
        {
            List<IOFunction> list = null;
            list = UsefulFunctions.GetValidFunctionListForAI(mcxData);
            // remove function 0 not in use, wizard priority for that is not set, so it should be ignore.
            var notUseFunc = list.Find(func => func.FunctionID == 0);
            if (notUseFunc != null)
                list.Remove(notUseFunc);
            var sortedList = from element in list
                             orderby element.WizardPriority
                             select element;
            // Sorts by priority with 0 mapped to int.MaxValue, so unprioritised functions go last;
            // for example, priorities {0,2,1} are handled in the order 1, 2, 0. The sort is
            // stable, so equal priorities keep their list order.
            sortedList = from element in sortedList
                         orderby element.WizardPriority == 0 ? int.MaxValue : element.WizardPriority
                         select element;


            // First step make all to no use
            foreach(var aiCfg in mcxData.AnalogInputInstance.AIConfigList)
            {
                aiCfg.VariableName = notUseFunc.FunctionDefine;
            }

            // Second loop through all the func, fill in preferred pin first
            foreach(var ioFunc in sortedList)
            {
                // The preferred pin is 1-based and must lie within the slot count; for example,
                // pin 3 maps to ElementAt(2). It is taken only if no function with higher priority
                // already holds it.
                if ((ioFunc.WizardPreferredPin > 0) &&
                    (ioFunc.WizardPreferredPin <= mcxData.AnalogInputInstance.AIConfigList.Count))
                {
                    AnalogInputConfig aiCfg =
                        mcxData.AnalogInputInstance.AIConfigList.ElementAt(ioFunc.WizardPreferredPin - 1);
                    if (aiCfg.VariableName == notUseFunc.FunctionDefine)
                    {
                        aiCfg.VariableName = ioFunc.FunctionDefine;
                        aiCfg.TypeCode = ioFunc.DefaultType;
                        if (!initialFileLoad)
                        {
                            // Calibration is reset only outside an initial load, while type, min
                            // and max always take the function's defaults.
                            aiCfg.CalibrationValue = "0";
                        }
                        aiCfg.MaxValue = ioFunc.DefaultMax.ToString();
                        aiCfg.MinValue = ioFunc.DefaultMin.ToString();
                        continue;
                    }
                }
                AnalogInputConfig aiConfig = null;
                // A function whose preferred pin is absent, out of range or taken goes to the
                // first free compatible slot, where only its name and type are set. If no slot
                // fits, the function is left without a pin.
                aiConfig = OemToolPartialFrmOne_AIFindFreeSlot(notUseFunc, ioFunc);
                if (aiConfig != null)
                {
                    aiConfig.VariableName = ioFunc.FunctionDefine;
                    aiConfig.TypeCode = ioFunc.DefaultType;
                }
            }
        }

        private AnalogInputConfig OemToolPartialFrmOne_AIFindFreeSlot(IOFunction notUseFunc, IOFunction ioFunc)
        {
            AnalogInputConfig aiConfig = null;
            // The 1-based pin counter advances alongside the enumeration, so ElementAt(pin - 1) is
            // the slot being checked. A match needs a free slot whose pin supports one of the
            // function's allowed AI types; otherwise the result is null.
            int pin = 1;

            foreach(AnalogInputConfig aicfg in mcxData.AnalogInputInstance.AIConfigList)
            {
                if(aicfg.VariableName == notUseFunc.FunctionDefine )
                {
                    if (OemToolPartialFrmOne_IsIOFuncSupportOnThePin(pin, ioFunc.IOTypeAllowed,
                        mcxData.AvailableAITypeList, IOCategoryEnum.AI))
                    {
                        aiConfig = mcxData.AnalogInputInstance.AIConfigList.ElementAt(pin - 1);
                        break;
                    }
                }
                pin++;
            }
            return aiConfig;
        }

        /// <summary>
        /// Auto set AO based on user selections in mcx parameter config
        /// </summary>
        private void OEMToolPartialFrmOne_AutoSetupAOConfig(bool initialFileLoad = false)
        {
            if (mcxData == null)
                return;

            if (!_OnlineMode)
            {
                if (!initialFileLoad)
                {
                    // The AO pins are reassigned from the function priorities unless this is an
                    // initial load; the grid is redrawn either way.
                    OEMToolPartialFrmOne_setAOConfigDependOnParam();
                }

                var i = 0;

                m_ChangeValueGridConfigIO = false;

                foreach (DataGridViewRow DgRw in dataGridViewAOConfig.Rows)
                {
                    i = AOGridDrawRow(i, DgRw);
                }

                m_ChangeValueGridConfigIO = true;

                RefreshAppearanceAfterValueEditForIO(dataGridViewAOFunctions, mcxData.AnalogOutputInstance.AOFunctionList);
            }
        }

        private void OEMToolPartialFrmOne_setAOConfigDependOnParam()
        {
            List<IOFunction> list = null;
            list = UsefulFunctions.GetValidFunctionListForAO(mcxData);
            // remove function 0 not in use, wizard priority for that is not set, so it should be ignore.
            var notUseFunc = list.Find(func => func.FunctionID == 0);
            if (notUseFunc != null)
                list.Remove(notUseFunc);
            var sortedList = from element in list
                             orderby element.WizardPriority
                             select element;
            // Same ordering as for AI: ascending priority, with priority 0 moved to the end.
            sortedList = from element in sortedList
                         orderby element.WizardPriority == 0 ? int.MaxValue : element.WizardPriority
                         select element;


            // First step make all to no use
            foreach (var aoCfg in mcxData.AnalogOutputInstance.AOConfigList)
            {
                aoCfg.VariableName = notUseFunc.FunctionDefine;
            }

            // Second loop through all the func, fill in preferred pin first
            foreach (var ioFunc in sortedList)
            {
                if ((ioFunc.WizardPreferredPin > 0) &&
                    (ioFunc.WizardPreferredPin <= mcxData.AnalogOutputInstance.AOConfigList.Count))
                {
                    AnalogOutputConfig aoCfg =
                        mcxData.AnalogOutputInstance.AOConfigList.ElementAt(ioFunc.WizardPreferredPin - 1);
                    // A preferred AO pin is taken only while it is still "not used"; only name and
                    // type are set, since no AO defaults for min, max or calibration are applied
                    // here.
                    if (aoCfg.VariableName == notUseFunc.FunctionDefine)
                    {
                        aoCfg.VariableName = ioFunc.FunctionDefine;
                        aoCfg.TypeCode = ioFunc.DefaultType;
                        continue;
                    }
                }

                AnalogOutputConfig aoConfig = null;
                aoConfig = OemToolPartialFrmOne_AOFindFreeSlot(notUseFunc, ioFunc);
                if (aoConfig != null)
                {
                    aoConfig.VariableName = ioFunc.FunctionDefine;
                    aoConfig.TypeCode = ioFunc.DefaultType;
                }
            }
        }

        private AnalogOutputConfig OemToolPartialFrmOne_AOFindFreeSlot(IOFunction notUseFunc, IOFunction ioFunc)
        {
            AnalogOutputConfig aoConfig = null;
            // Returns the first "not used" AO slot whose pin supports the function's allowed
            // types, or null when none does; pins are counted from 1.
            int pin = 1;

            foreach(AnalogOutputConfig aoCfg in mcxData.AnalogOutputInstance.AOConfigList)
            {
                if(aoCfg.VariableName == notUseFunc.FunctionDefine)
                {
                    if (OemToolPartialFrmOne_IsIOFuncSupportOnThePin(pin, ioFunc.IOTypeAllowed,
                        mcxData.AvailableAOTypeList, IOCategoryEnum.AO))
                    {
                        aoConfig = mcxData.AnalogOutputInstance.AOConfigList.ElementAt(pin - 1);
                        break;
                    }
                }
                pin++;
            }
            return aoConfig;
        }


        /// <summary>
        /// Auto set DO based on user selections in mcx parameter config
        /// </summary>
        private void OEMToolPartialFrmOne_AutoSetupDOConfig(bool initialFileLoad = false)
        {
            if (mcxData == null)
                return ;

            if (!_OnlineMode)
            {
                // Unlike AO, the DO pins are reassigned even on an initial load; the flag only
                // decides whether polarity is reset.
                OEMToolPartialFrmOne_setDOConfigDependOnParam(initialFileLoad);
                var i = 0;
                m_ChangeValueGridConfigIO = false;

                foreach (DataGridViewRow DgRw in dataGridViewDOConfig.Rows)
                {
                    i = frmOne_DOGridDrawRow(i, DgRw);
                    if (!initialFileLoad)
                    {
                        // Outside an initial load, each row's polarity is adjusted to its function
                        // after the row is redrawn.
                        dataGridViewDOConfig_ChangePolarityAccording2Func(DgRw.Index);
                    }
                }
                m_ChangeValueGridConfigIO = true;

                RefreshAppearanceAfterValueEditForIO(dataGridViewDOFunctions, mcxData.DigitalOutputInstance.DOFunctionList);
            }
        }

        private void OEMToolPartialFrmOne_setDOConfigDependOnParam(bool initialFileLoad = false)
        {
            List<IOFunction> list = null;
            list = UsefulFunctions.GetValidFunctionListForDO(mcxData);
            // remove function 0 not in use, wizard priority for that is not set, so it should be ignore.
            var notUseFunc = list.Find(func => func.FunctionID == 0);
            if (notUseFunc != null)
                list.Remove(notUseFunc);
            var sortedList = from element in list
                             orderby element.WizardPriority
                             select element;
            sortedList = from element in sortedList
                         orderby element.WizardPriority == 0 ? int.MaxValue : element.WizardPriority
                         select element;


            // First step make all to no use
            foreach (var doCfg in mcxData.DigitalOutputInstance.DOConfigList)
            {
                doCfg.VariableName = notUseFunc.FunctionDefine;
            }

            // Second loop through all the func, fill in preferred pin first
            foreach (var ioFunc in sortedList)
            {
                if ((ioFunc.WizardPreferredPin > 0) &&
                    (ioFunc.WizardPreferredPin <= mcxData.DigitalOutputInstance.DOConfigList.Count))
                {
                    DigitalIOConfig doCfg =
                        mcxData.DigitalOutputInstance.DOConfigList.ElementAt(ioFunc.WizardPreferredPin - 1);
                    if (doCfg.VariableName == notUseFunc.FunctionDefine)
                    {
                        doCfg.VariableName = ioFunc.FunctionDefine;
                        if (!initialFileLoad)
                        {
                            // The function's DefaultMin, cast to byte, serves as the default
                            // polarity, and it is applied only outside an initial load so loaded
                            // polarities are kept.
                            doCfg.Polarity = (byte)ioFunc.DefaultMin;
                        }
                        continue;
                    }
                }

                DigitalIOConfig doConfig = null;
                // The fallback slot gets the same polarity rule as a preferred pin.
                doConfig = OemToolPartialFrmOne_DOFindFreeSlot(notUseFunc, ioFunc);
                if (doConfig != null)
                {
                    doConfig.VariableName = ioFunc.FunctionDefine;
                    if (!initialFileLoad)
                    {
                        doConfig.Polarity = (byte)ioFunc.DefaultMin;
                    }
                }
            }
        }

        private DigitalIOConfig OemToolPartialFrmOne_DOFindFreeSlot(IOFunction notUseFunc, IOFunction ioFunc)
        {
            DigitalIOConfig doConfig = null;
            // Returns the first "not used" DO slot, counting pins from 1, whose pin supports the
            // function's allowed types, or null.
            int pin = 1;

            foreach(DigitalIOConfig doCfg in mcxData.DigitalOutputInstance.DOConfigList)
            {
                if(doCfg.VariableName == notUseFunc.FunctionDefine)
                {
                    if (OemToolPartialFrmOne_IsIOFuncSupportOnThePin(pin, ioFunc.IOTypeAllowed,
                        mcxData.AvailableDOTypeList, IOCategoryEnum.DO))
                    {
                        doConfig = mcxData.DigitalOutputInstance.DOConfigList.ElementAt(pin - 1);
                        break;
                    }
                }
                pin++;
            }
            return doConfig;
        }


        /// <summary>
        /// Auto Setup DI Configuration based on mcx parameter config user selection.
        /// </summary>
        private void OEMToolPartialFrmOne_AutoSetupDIConfig(bool initialFileLoad = false)
        {
            if (mcxData == null)
                return ;

            if (!_OnlineMode)
            {
                // DI follows the same pattern as DO: reassign the pins, redraw each row with the
                // flag held false, and reset polarity unless this is an initial load.
                OEMToolPartialFrmOne_setDIConfigDependOnParam(initialFileLoad);
                var i = 0;
                m_ChangeValueGridConfigIO = false;

                foreach (DataGridViewRow DgRw in dataGridViewDIConfig.Rows)
                {
                    i = frmOne_DIConfigGridDrawRow(i, DgRw);

                    if (!initialFileLoad)
                    {
                        dataGridViewDIConfig_ChangePolarityAccording2Func(DgRw.Index);
                    }
                }
                m_ChangeValueGridConfigIO = true;

                RefreshAppearanceAfterValueEditForIO(dataGridViewDIFunctions, mcxData.DigitalInputInstance.DIFunctionList);
            }
        }
    }
}
