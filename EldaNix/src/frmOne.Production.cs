/*
 * Production-mode actions and navigation for the main form. It covers a CRC check, moving the
 * configuration into production or pre-production (an FTP download gate, I/O locking, commit,
 * save), a full controller reset, and redrawing all grids. It also handles table selection, the
 * merge dialog, resetting I/O to defaults, backup and restore of parameter values, and closing a
 * merge file. m_SelectedParentID is the shared view state: each menu action sets a code, and
 * frmOneSelectTable shows the matching table. mcxData is the configuration every action reads and
 * changes; most actions end with SaveXmlFile or DrawMcxData.
 */
using EldaNix.Controls;
using EldaNix.OEMTool;
using EldaNix.OEMTool.ModbusElementEditor;
using EldaNix.OEMTool.Utilities;
using EldaNix.OEMTool.Utilities.Compilers;
using EldaNix.OEMTool.Xml;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EldaNix
{
    public partial class frmOne
    {        
        //Unitary Actions
        private void CalculateAllCrc32()
        {
            // Returns without any message when Compiler.CheckAllDone fails. Otherwise the
            // calculated CRC is cut to its low 16 bits for SetCrc, so 0x1234ABCD is stored as
            // 0xABCD. The message shows both full 32-bit values as eight hex digits.
            uint crc;
            uint crcCalc;
            if (!Compiler.CheckAllDone(mcxData, out crc, out crcCalc)) return;
            SetCrc((ushort) crcCalc);
            var msg =
                LabelFinder.LabelFind("CRC_CONTROLLER_SOFTWARE_MESSAGE");
            MessageBox.Show(
                      msg + " = " + string.Format("0x{0:X8}", crc) + "\nCalc = " + string.Format("0x{0:X8}", crcCalc),
                      @"Info",
                      MessageBoxButtons.OK, MessageBoxIcon.Information);
        }                

        /// <summary>
        /// Does nothing unless the error check passes. If the FTP download step returns false, the
        /// procedure stops before any flag changes. After that, the production flags, buttons and
        /// I/O locks are set, the FTP commit runs, and the file is saved last, so the saved XML
        /// records the new mode.
        /// </summary>
        public void ExecutePutInProductionProcedure()
        {
            if (!CheckForSuccessfulErrorChecking()) return;
            CloseTable();

            if (!FtpUtilities.FtpUtilityOnDownloadMode(mcxData.BaseFilesPathFtp, m_CurrentCompilePath, mcxData)) return;
            EnabledPNDsBuild();

            mcxData.EnabledPreProductionMode = false;
            mcxData.EnabledPostProductionMode = true;
            SetLockProdButton();
            SetLockPostProdButton();

            IoConfigurationLock();
            ControllerConfigurationEnabled();

            FtpUtilities.FtpUtilityCommitProdAndPostProd(mcxData.BaseFilesPathFtp, m_CurrentCompilePath);
            SaveXmlFile();
        }
        /// <summary>
        /// The parameter checks only warn and never stop the procedure; the loop ends at the first
        /// offending parameter, so at most one warning appears. For example, an INTEGRAL_TIME
        /// default of "300" warns while "600" passes. INTERVAL is compared as text against "0.0"
        /// exactly, so a default of "0" does not warn.
        /// </summary>
        public void PutInPreProductionModeProcedure()
        {
            CloseTable();
            foreach (var param in mcxData.ParamList)
            {
                if (param.Class == "INTEGRAL_TIME")
                {
                    if (param.DefaultValue != "600")
                    {
                        MessageBox.Show(@"Check all FSP Integral Times before entering in production.", @"WARNING",
                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;
                    }
                } else if (param.Class == "INTERVAL" && param.DefaultValue == "0.0")
                {
                    MessageBox.Show(@"Check all IOEV Intervals before entering in production.", @"WARNING",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    break;
                }
            }
            // Any of the three F_IO file names returned triggers the warning; any other return
            // value continues silently.
            var msg = FtpUtilities.FtpUtilityCheckPostProdFilesPresence(mcxData.BaseFilesPathFtp, m_CurrentCompilePath);
            switch (msg)
            {
                case "F_IO.cpp":
                case "F_IO.o":
                case "F_IO.d":
                    MessageBox.Show(@"File F_IO.cpp, F_IO.o and F_IO.d are on the WAFER server. If you can change the setting of AIOAV|DIOAV selections the system could be unavailable.", @"WARNING",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    break;
            }
                        
            // Uses the same download gate and mode flags as ExecutePutInProductionProcedure. It
            // does not call SetLockProdButton or SetLockPostProdButton, but it does copy the
            // SYSTEM_ID default into SystemIDin when that parameter exists.
            if (!FtpUtilities.FtpUtilityOnDownloadMode(mcxData.BaseFilesPathFtp, m_CurrentCompilePath, mcxData)) return;
            EnabledPNDsBuild();

            mcxData.EnabledPreProductionMode = false;
            mcxData.EnabledPostProductionMode = true;
            IoConfigurationLock();
            ControllerConfigurationEnabled();
            var id = mcxData.ParamList.FindIndex(s => s.VariableName == "SYSTEM_ID");
            if (id > -1)
            {
                // Convert.ToInt16 needs integer text here; a default such as "3" gives 3.
                mcxData.SystemIDin = (int)Convert.ToInt16(mcxData.ParamList[id].DefaultValue);
            }
            FtpUtilities.FtpUtilityCommitProdAndPostProd(mcxData.BaseFilesPathFtp, m_CurrentCompilePath);
            SaveXmlFile();
        }

        /// <summary>
        /// Runs only after OK is confirmed. The special reset happens first, then the controller
        /// reset command, whose returned text is shown only after the string reset has finished.
        /// </summary>
        public void AllReset()
        {
            if (MessageBox.Show(@"Are you sure ?", @"Dorrevia Tool - Reset",
                                MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK) return;
            Compiler.ProductionModeSpecialAllReset(mcxData);
            var msgReset = frmOne_ControllerResetCommand();
            Compiler.StdStringAllReset(mcxData);
            MessageBox.Show(msgReset, @"Dorrevia Tool - Reset",
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Rebuilds every grid from mcxData and rechecks the Modbus ranges. It then puts the app
        /// version and current file in the title and focuses the table. Call it after any wholesale
        /// change to mcxData.
        /// </summary>
        private void DrawMcxData()
        {
            frmOneInfoParameterLoad();
            frmOneParameterLoad();
            frmOneGeneralStringLoad();
            frmOneAlarmParameterLoad();
            frmOneDigitalInputLoad();
            frmOneDigitalOutputLoad();

            frmOneAnalogInputLoad();
            frmOneAnalogOutputLoad();

            CheckModbusParameterRange();

            Text = @"EldaNix - OEMTool - AKT 50 - App Version. " + mcxData.AppVersion + " [ " + m_CurrentXmlFile + @" ]";
            dataGridViewTable.Focus();
        }

        /// <summary>
        /// Only a dialog closed with OK changes the language; the redraw then shows labels in the
        /// new language.
        /// </summary>
        public void LanguageSelection()
        {
            var m = new frmLanguage();
            if (m.ShowDialog() != DialogResult.OK) return;
            mcxData.Language = m.m_LanguageActive;

            DrawMcxData();
        }

        /// <summary>
        /// Toggles a view. Choosing the view already shown closes the table; otherwise the view ID
        /// is set and the table is selected. The following menu methods use the same pattern with
        /// fixed IDs from -1 to -11.
        /// </summary>
        public void GeneralViewMenuSelection()
        {
            if (m_SelectedParentID == 0) CloseTable();
            else
            {
                    m_SelectedParentID = 0;
                    frmOneSelectTable();
            }
        }


        private void ParameterListSelection()
        {
            // ID -1 is the parameter list.
            if (m_SelectedParentID == -1) CloseTable();
            else
            {
                m_SelectedParentID = -1;
                frmOneSelectTable();
            }
        }
        private void ParameterTableToolStripMenuItemClick(object sender, EventArgs e)
        {
            // ID -2 is the parameter table.
            if (m_SelectedParentID == -2) CloseTable();
            else
            {
                m_SelectedParentID = -2;
                frmOneSelectTable();

            }
        }

        private void GeneralStringListSelection()
        {
            // ID -3 is the general string list.
            if (m_SelectedParentID == -3) CloseTable();
            else
            {
                m_SelectedParentID = -3;
                frmOneSelectTable();
            }
        }

        private void DefineListSelection()
        {
            // ID -4 is the define list.
            if (m_SelectedParentID == -4) CloseTable();
            else
            {
                m_SelectedParentID = -4;
                frmOneSelectTable();
            }
        }

        private void decimalNumberToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // ID -5 is the decimal-number table.
            if (m_SelectedParentID == -5) CloseTable();
            else
            {
                m_SelectedParentID = -5;
                frmOneSelectTable();
            }
        }

        private void AlarmParameterListSelection()
        {
            // ID -6 is the alarm list.
            if (m_SelectedParentID == -6) CloseTable();
            else
            {
                m_SelectedParentID = -6;
                frmOneSelectTable();
            }
        }

        private void DigitalInputListSelection()
        {
            // ID -7 is the digital input list.
            if (m_SelectedParentID == -7) CloseTable();
            else
            {
                m_SelectedParentID = -7;
                frmOneSelectTable();
            }
        }
        
        private void FunctionListSelection()
        {
            // ID -8 is the function list.
            if (m_SelectedParentID == -8) CloseTable();
            else
            {
                m_SelectedParentID = -8;
                frmOneSelectTable();
            }
        }

        private void AnalogInputListSelection()
        {
            // ID -9 is the analog input list.
            if (m_SelectedParentID == -9) CloseTable();
            else
            {
                m_SelectedParentID = -9;
                frmOneSelectTable();
            }
        }

        private void AnalogOutputListSelection()
        {
            // ID -10 is the analog output list.
            if (m_SelectedParentID == -10) CloseTable();
            else
            {
                m_SelectedParentID = -10;
                frmOneSelectTable();
            }
        }

        private void FunctionListAOSelection()
        {
            // ID -11 is the AO function list.
            if (m_SelectedParentID == -11) CloseTable();
            else
            {
                m_SelectedParentID = -11;
                frmOneSelectTable();
            }
        }

// ReSharper disable once InconsistentNaming
        private void IOConifgListSelect(string list)
        {
            // Config-list views encode the list index in the ID: I/O lists use -1000-k, AO lists
            // -1100-k, DI lists -1200-k and DO lists -1300-k. For example, the third I/O list (k =
            // 2) becomes -1002. These selections do not toggle, and an unknown name leaves the
            // current view unchanged.
            var k = mcxData.ExportIoConfigList.FindIndex(item => item.VariableName == list);
            if (k <= -1) return;

            m_SelectedParentID = -1000 - k;
            frmOneSelectTable();
            
        }

        private void AOConifgListSelect(string list)
        {
            var k = mcxData.ExportAoConfigList.FindIndex(item => item.VariableName == list);
            if (k <= -1) return;

            m_SelectedParentID = -1100 - k;
            frmOneSelectTable();

        }

        private void DIConifgListSelect(string list)
        {
            var k = mcxData.ExportDigitalInputConfigList.FindIndex(item => item.VariableName == list);
            if (k <= -1) return;

            m_SelectedParentID = -1200 - k;
            frmOneSelectTable();

        }

        private void DOConifgListSelect(string list)
        {
            var k = mcxData.ExportDigitalOutputConfigList.FindIndex(item => item.VariableName == list);
            if (k <= -1) return;

            m_SelectedParentID = -1300 - k;
            frmOneSelectTable();

        }

        /// <summary>
        /// The dialog is pre-filled from the current merge flags. Any result other than Cancel
        /// stores the flags, loads the chosen file into mcxMerge and runs MergeProcedure. The
        /// optional base file is generated after the merge, so it reflects the merged data.
        /// </summary>
        public void MergeSelection()
        {
            var f = new frmMerge
                               {
                                   overwriteMenuDescriptionCheckBox = {Checked = m_MergeOverwriteMenuDescriptions},
                                   overwriteParamsDescriptionCheckBox = {Checked = m_MergeOverwriteParamsDescriptions},
                                   overwriteStringsDescriptionCheckBox = {Checked = m_MergeOverwriteStringsDescriptions},
                                   overwriteAlarmsDescriptionCheckBox = {Checked = m_MergeOverwriteAlarmsDescriptions},
                                   overwriteIODescriptionCheckBox = {Checked = m_MergeOverwriteIODescriptions},
                                   overwriteLabelCheckBox = {Checked = m_MergeOverwriteLabels},
                                   overwriteLevelCheckBox = {Checked = m_MergeOverwriteLevel},
                                   overwriteKappaCheckBox = {Checked = m_MergeOverwriteKappa},
                                   overwriteVisibilityCheckBox = { Checked = m_MergeOverwriteVisibility },
                                   overwriteRwCheckBox = { Checked = m_MergeOverwriteRW },
                                   overwriteModbusAddressCheckbox = {Checked = m_MergeOverwriteModbusAddress},
                                   openFileDialog = {InitialDirectory = m_CurrentCompilePath}
                               };

            if (f.ShowDialog() != DialogResult.Cancel)
            {
                m_MergeOverwriteMenuDescriptions = f.overwriteMenuDescriptionCheckBox.Checked;
                m_MergeOverwriteParamsDescriptions = f.overwriteParamsDescriptionCheckBox.Checked;
                m_MergeOverwriteAlarmsDescriptions = f.overwriteAlarmsDescriptionCheckBox.Checked;
                m_MergeOverwriteStringsDescriptions = f.overwriteStringsDescriptionCheckBox.Checked;
                m_MergeOverwriteIODescriptions = f.overwriteIODescriptionCheckBox.Checked;
                m_MergeOverwriteLabels = f.overwriteLabelCheckBox.Checked;
                m_MergeOverwriteLevel = f.overwriteLevelCheckBox.Checked;
                m_MergeOverwriteKappa = f.overwriteKappaCheckBox.Checked;
                m_MergeOverwriteVisibility = f.overwriteVisibilityCheckBox.Checked;
                m_MergeOverwriteRW = f.overwriteRwCheckBox.Checked;
                m_MergeOverwriteModbusAddress = f.overwriteModbusAddressCheckbox.Checked;
                m_MergeXmlFile = f.openFileDialog.FileName;
                mcxMerge = null;
                // ReadConfigurationFile returns a loader function; File.ReadAllText is passed in
                // as the way to read the file text.
                mcxMerge = ShapeConfigurationFile.ReadConfigurationFile(file => File.ReadAllText(file))(m_MergeXmlFile);
                MergeProcedure();
                if (f.generateBaseFileCheckBox.Checked)
                {
                    var mODBUSBASEFILE3Instance = new MODBUSBASEFILE3(mcxData);
                    mODBUSBASEFILE3Instance.WriteModbusBaseFile3File();
                }
            }
            else
            {
                MessageBox.Show(@"Merge OPERATION CANCELED BY USER", @"Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Each I/O kind goes through the same steps: load it into dataGridViewIoConfig, apply
        /// defaults in the grid, commit the grid to mcxData, and reload. All four kinds share the
        /// one grid, so a kind must be loaded before its defaults are applied. The selected view ID
        /// is restored at the end, whatever the table loads set.
        /// </summary>
        private void IOAllAsDefault()
        {
            var rowAlreadySelected = m_SelectedParentID;
            DITableLoad();
            //DI
            AllDIAsDefault(dataGridViewIoConfig);
            DIConfigurationCommit();
            DITableLoad();

            //DO
            DOTableLoad();
            AllDOAsDefault(dataGridViewIoConfig);
            DOConfigurationCommit();
            DOTableLoad();

            //AI
            AITableLoad();
            AllAIAsDefault(dataGridViewIoConfig);
            AIConfigurationCommit();
            AITableLoad();
            
            //AO
            AOTableLoad();
            AllAOAsDefault(dataGridViewIoConfig);
            AOConfigurationCommit();
            AOTableLoad();

            m_SelectedParentID = rowAlreadySelected;
        }
        
        public void GenerateBaseFile3()
        {
            var mODBUSBASEFILE3Instance = new MODBUSBASEFILE3(mcxData);
            mODBUSBASEFILE3Instance.WriteModbusBaseFile3File();
        }



        /// <summary>
        /// Writes one "VariableName;DefaultValue" line for each exported parameter whose
        /// ModbusAddress is not in ManParamTable. The list holds clones, so removing entries does
        /// not touch mcxData.
        /// </summary>
        private void ParameterBackupNoManualParamTable()
        {
            //set backup name
            var file = m_CurrentXmlFile + @".bck";
            SaveFileDialog dlgSaveXmlFile = new SaveFileDialog
            {
                Title = @"Backup XML-File",
                FileName = file,
                Filter = @"Backup Files|*.bck|XML Files|*.xml|All Files|*.*",
                FilterIndex = 1,
                InitialDirectory = m_CurrentCompilePath
            };
            if (dlgSaveXmlFile.ShowDialog() != DialogResult.OK) return;
            
            //Generate list
            var paramList = mcxData.ExportParamList.Select(item => (Parameter) item.Clone()).ToList();
            // Walks backwards so that RemoveAt does not shift entries not yet visited.
            for (var i = paramList.Count - 1; i >= 0; i--)
            {
                var j = mcxData.ManParamTable.FindIndex(item => item.ModbusAddress == paramList[i].ModbusAddress);
                if (j > -1)
                {
                    paramList.RemoveAt(i);
                }
            }
                     
            //Generate backup file
            var sw = new StreamWriter(dlgSaveXmlFile.FileName, false);
            foreach (var p in paramList)
            {
                var line = p.VariableName + @";" + p.DefaultValue;
                sw.WriteLine(line);
            }
            sw.Close();
            
        }
        /// <summary>
        /// File layout: the first line is AppManualParameterNumber=N, then a blank line from the
        /// leading line break, a "HID&lt;tab&gt;Value" header, and one address-tab-value line per
        /// table entry.
        /// </summary>
        private void ParameterBackupManualParamTable()
        {
            //set backup name
            var file = m_CurrentXmlFile + @".bck";
            SaveFileDialog dlgSaveXmlFile = new SaveFileDialog
            {
                Title = @"Backup Manual Param List",
                FileName = file,
                Filter = @"Backup Files|*.bck|XML Files|*.xml|All Files|*.*",
                FilterIndex = 1,
                InitialDirectory = m_CurrentCompilePath
            };
            if (dlgSaveXmlFile.ShowDialog() != DialogResult.OK) return;

            //Generate backup
            var sw = new StreamWriter(dlgSaveXmlFile.FileName, false);
            var line = "AppManualParameterNumber=" + mcxData.AppManualParameterNumber;
            sw.WriteLine(line);
            line = "\r\nHID\tValue";
            sw.WriteLine(line);
            foreach (var param in mcxData.ManParamTable)
            {
                line = param.ModbusAddress + "\t" + param.Value;
                sw.WriteLine(line);
            }
            sw.Close();

        }
        /// <summary>
        /// Restores in two passes. The first counts names missing from ParamList, and any missing
        /// name cancels the whole restore with nothing changed. The second sets each DefaultValue
        /// from the text after the semicolon, so "SYSTEM_ID;3" sets "3". Blank lines are skipped,
        /// and unlike the manual-table restore, this method does not save the XML.
        /// </summary>
        private void ParameterRestoreNoManualParamTable()
        {
            var dlgOpenXmlFile = new OpenFileDialog
            {
                Title = @"Restore Param List",
                InitialDirectory = m_CurrentCompilePath,
                CheckFileExists = true,
                Filter = @"Backup Files|*.bck|XML Files|*.xml|All Files|*.*",
                FilterIndex = 1
            };
            if (dlgOpenXmlFile.ShowDialog() != DialogResult.OK) return;

            //Check file compatibility
            var allReadLines = File.ReadAllLines(dlgOpenXmlFile.FileName);
            var countMissingParam = 0;
            foreach (var line in allReadLines)
            {
                if (line == string.Empty) continue;
                var strings = line.Split(';');
                var j = mcxData.ParamList.FindIndex(item => item.VariableName == strings[0]);
                if (j < 0)
                {
                    countMissingParam++;
                }
            }
            if (countMissingParam > 0)
            {
                MessageBox.Show(@"Backup file is incompatible with this xml file! Operation is canceled", @"To notice",
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            } else
            {
                foreach (var line in allReadLines)
                {
                    if (line == string.Empty) continue;
                    var strings = line.Split(';');
                    var j = mcxData.ParamList.FindIndex(item => item.VariableName == strings[0]);
                    if (j <= -1) continue;
                    var status = strings[1];
                    mcxData.ParamList[j].DefaultValue = status;
                }
                MessageBox.Show(@"End operation", @"To notice", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        /// <summary>
        /// Expects the layout written by ParameterBackupManualParamTable. If the count line does
        /// not match AppManualParameterNumber, the restore stops; in those files the count line
        /// comes first, so nothing has changed yet. The header line is skipped, and addresses not
        /// found in ManParamTable are ignored. The file is saved only when every line is processed.
        /// </summary>
        private void ParameterRestoreManualParamTable()
        {
            var dlgOpenXmlFile = new OpenFileDialog
            {
                Title = @"Restore Manual Param List",
                InitialDirectory = m_CurrentCompilePath,
                CheckFileExists = true,
                Filter = @"Backup Files|*.bck|XML Files|*.xml|All Files|*.*",
                FilterIndex = 1
            };
            if (dlgOpenXmlFile.ShowDialog() != DialogResult.OK) return;

            //Check file compatibility
            int appManualParameterNumber;
            var allReadLines = File.ReadAllLines(dlgOpenXmlFile.FileName);
            foreach (var line in allReadLines)
            {
                if (line == string.Empty) continue;
                var strings = line.Split('=');
                if (strings[0] == "AppManualParameterNumber")
                {
                    appManualParameterNumber = Convert.ToInt16(strings[1]);
                    if (appManualParameterNumber != mcxData.AppManualParameterNumber)
                    {
                        MessageBox.Show(@"Backup file is incompatible with this xml file! Operation is canceled", @"To notice",
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    continue;
                }
                else
                {
                    //Backup file is only a xml file with Modbus and Value
                    //Only for Files DB in service Machine for Product Installation
                    //Not for Backup
                    var strings2 = line.Split('\t');
                    if (strings2[0] == "HID")
                    {
                        continue;
                    }
                    // Each data line is split on a tab into a short address and an int value, for
                    // example "40\t7" sets entry 40 to 7.
                    var Hid = Convert.ToInt16(strings2[0]);
                    var value = Convert.ToInt32(strings2[1]);
                    var i = mcxData.ManParamTable.FindIndex(item => item.ModbusAddress == Hid);
                    if (i > -1)
                    {
                        mcxData.ManParamTable[i].Value = value;
                    }
                }
            }
            SaveXmlFile();
            MessageBox.Show(@"End of Restore", @"To notice", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// The dialog's Command holds the label key of the choice, which selects the backup
        /// routine; any other command shows an error.
        /// </summary>
        private void BackupParameterList()
        {
            var msg1 = LabelFinder.LabelFind("PARAM_LIST");
            var msg2 = LabelFinder.LabelFind("MODBUS_MANUAL_PARAM_TABLE");
            BackupAndRestoreChoice choice = new BackupAndRestoreChoice("Backup", msg1, msg2);
            if (choice.ShowDialog() != DialogResult.OK) return;
            switch (choice.Command)
            {
                case "PARAM_LIST":
                    ParameterBackupNoManualParamTable();
                    break;
                case "MODBUS_MANUAL_PARAM_TABLE":
                    ParameterBackupManualParamTable();
                    break;
                default:
                    MessageBox.Show(@"Error! Command not available", @"Backup Parameter List",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
            }
        }
        /// <summary>
        /// Same choice dialog as the backup, routed to the matching restore routine.
        /// </summary>
        private void RestoreParameterList()
        {
            var msg1 = LabelFinder.LabelFind("PARAM_LIST");
            var msg2 = LabelFinder.LabelFind("MODBUS_MANUAL_PARAM_TABLE");
            BackupAndRestoreChoice choice = new BackupAndRestoreChoice("Restore", msg1, msg2);
            if (choice.ShowDialog() != DialogResult.OK) return;
            switch (choice.Command)
            {
                case "PARAM_LIST":
                    ParameterRestoreNoManualParamTable();
                    break;
                case "MODBUS_MANUAL_PARAM_TABLE":
                    ParameterRestoreManualParamTable();
                    break;
                default:
                    MessageBox.Show(@"Error! Command not available", @"Backup Parameter List",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
            }
        }

        /// <summary>
        /// Does nothing only when m_MergeXmlFile is null. Otherwise it drops the merge data and
        /// deletes MODBUSBASEFILE3.h from the compile folder. It then reloads mcxData from the
        /// current XML on disk, so in-memory changes not yet saved, including list merges, are
        /// discarded. Because the name is set to empty rather than null, later calls still pass the
        /// first check.
        /// </summary>
        public void CloseMergeXmlFile()
        {
            if (m_MergeXmlFile == null) return;
            var file = m_CurrentXmlFile;
            m_MergeXmlFile = string.Empty;
            mcxMerge = null;
            
            if (File.Exists(m_CurrentCompilePath + @"\MODBUSBASEFILE3.h"))
            {
                File.Delete(m_CurrentCompilePath + @"\MODBUSBASEFILE3.h");
            }

            mcxData = null;
            mcxData = ShapeConfigurationFile.ReadConfigurationFile(path => File.ReadAllText(path))(file);

            m_SelectedParentID = 0;
            DrawMcxData();
        }


    }
}
