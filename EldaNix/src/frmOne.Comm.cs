/*
 * Merges a second loaded configuration (mcxMerge) into the open one (mcxData) and drives live
 * communication with a controller. The merge first checks that the two files are compatible. It
 * then copies the header fields and walks menus, parameters, alarms, general strings, I/O
 * functions and configs, and defines, matching items by name or code and copying only the fields
 * that the m_MergeOverwrite* flags allow. Afterwards it redraws the form and writes a timestamped
 * log, which it opens in Notepad. The communication half runs a BackgroundWorker that polls a
 * parameter or record list every _READ_INTERVAL ms. Writes go through FrmOne_commWrite under
 * _commLock, and _curOnlineModeState, the error counters and _CommStatus are shared between reads,
 * writes and the status strip.
 */
using EldaNix.OEMTool;
using EldaNix.OEMTool.Models;
using EldaNix.OEMTool.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Media;
using System.Threading;
using System.Windows.Forms;

namespace EldaNix
{
    public partial class frmOne : Form
    {
        #region Alignment

        #region MERGE

        /// <summary>
        /// Expects mcxMerge to be already loaded; MergeSelection reads it from disk just before
        /// calling this. When either compatibility check fails, a warning is shown and mcxData is
        /// left untouched. Once past the checks, the header changes are saved at the SaveXmlFile
        /// call below. The item merges that follow are not saved again by this method; they only
        /// reach the grids through DrawMcxData.
        /// </summary>
        private void MergeProcedure()
        {
            // Files built for a different application are refused before any field of mcxData
            // changes.
            if (mcxMerge.AppName != mcxData.AppName)
            {
                MessageBox.Show(@"File to merge is not compatible with the source file!", @"Attention!",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (!CheckEldaNixVersion(mcxMerge.EldaNixVersion))
            {
                MessageBox.Show(
                    @"File is not compatible whit the current version of EldaNix! Please, install a newer version of EldaNix. Download it from www.dorrevia.com/mcx.",
                    @"Attention!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Merge files whose recorded version compares lower than 1.9.0 are converted in place
            // before any of their data is read.
            if (ConvertFromOlderFormat.GetVersionValue(mcxMerge.EldaNixVersion, 2) < ConvertFromOlderFormat.GetVersionValue("1.9.0", 2)) 
                CheckAndConvertMcxMerge();
            mcxData.AppDescription = mcxMerge.AppDescription;
            // Legacy model names are mapped to their suffixed names before copying. For example, a
            // merge file saying "MCX15" sets the model to "MCX15B", while any other name passes
            // through unchanged.
            if (mcxMerge.MCXModel == "MCX08") mcxMerge.MCXModel = "MCX08M";
            else if (mcxMerge.MCXModel == "MCX15") mcxMerge.MCXModel = "MCX15B";
            else if (mcxMerge.MCXModel == "MCX20") mcxMerge.MCXModel = "MCX20B";
            mcxData.MCXModel = mcxMerge.MCXModel;
            mcxData.MCXExpansion = mcxMerge.MCXExpansion;
            // The path is copied only when it is non-blank, so a merge file without a path keeps
            // the current one.
            if (mcxMerge.MyKFilesPath != null && mcxMerge.MyKFilesPath.Trim() != string.Empty) 
                mcxData.MyKFilesPath = mcxMerge.MyKFilesPath;

            textBoxAppDescription.Text = mcxData.AppDescription;

            comboBoxMcxModel.Text = mcxData.MCXModel;
            comboBoxMcxExpansion.Text = mcxData.MCXExpansion;

            // Runs after the new model and expansion have been written both to mcxData and to the
            // combo boxes.
            SetNumberIOConfig();

            // This save holds only the header changes made so far; the list merges below happen
            // afterwards in memory.
            SaveXmlFile();

            //Menu
            foreach (var item in mcxData.MenuList)
            {
                // Menu items match on VariableName. Source items without a name are skipped, and
                // the first merge item with the same name is used because of the break. Only
                // Level, Label and the descriptions can change, each under its own flag.
                if (item.VariableName != null && item.VariableName != string.Empty)
                {
                    foreach (var itemMerge in mcxMerge.MenuList)
                    {
                        if (itemMerge.VariableName != null)
                        {
                            if (itemMerge.VariableName == item.VariableName)
                            {
                                if (m_MergeOverwriteLevel) item.Level = itemMerge.Level;
                                if (m_MergeOverwriteLabels)
                                {
                                    item.Label = itemMerge.Label;
                                }
                                if (m_MergeOverwriteMenuDescriptions)
                                {
                                    item.Description = itemMerge.Description;
                                    item.LanguageDescriptionList = itemMerge.LanguageDescriptionList;
                                }
                                break;
                            }
                        }
                    }
                }
            }
            
            //Params 
            var paramDefValueRangeChange = new List<Parameter>();
            // paramDefValueRangeChange collects parameters whose merged default had to be clamped
            // to Min or Max. paramDefValueChange collects those whose default text differs from
            // the merged one. Both lists are used only for the log at the end.
            paramDefValueRangeChange.Clear();
            var paramDefValueChange = new List<Parameter>();
            paramDefValueChange.Clear();
            // Tracks the highest ModbusIndex taken from the merge file, so that unmatched
            // parameters can be numbered after it.
            var maxModbusAddress =  0;
            foreach (var itemSource in mcxData.ParamList)
            {
                // Linked parameters (Link >= 0) and status variables are skipped on both sides, so
                // they keep their own ModbusIndex and all other fields.
                if (itemSource.Link >= 0) continue;     //Overcome
                if (itemSource.StatusVarSelected) continue;

                // The index is reset to 0 before the search. Only the Modbus-overwrite branch
                // below sets it again, and zero is the marker the renumbering pass looks for.
                itemSource.ModbusIndex = 0;
                foreach (var itemMerge in mcxMerge.ParamList)
                {
                    if (itemMerge.Link >= 0) continue;     //Overcome
                    if (itemMerge.StatusVarSelected) continue;

                    if (itemMerge.VariableName == itemSource.VariableName)
                    {
                        if (m_MergeOverwriteLabels)
                        {
                            itemSource.Label = itemMerge.Label;
                        }
                        if (m_MergeOverwriteParamsDescriptions)
                        {
                            itemSource.Description = itemMerge.Description;
                            itemSource.LanguageDescriptionList = itemMerge.LanguageDescriptionList;
                        }
                        // Min and Max are copied only for numeric parameters, where TextValues is
                        // empty. Text-list parameters keep their own range, and their merged
                        // default is forced into it further down.
                        if (itemSource.TextValues == string.Empty)
                        {
                            itemSource.Min = itemMerge.Min;
                            itemSource.Max = itemMerge.Max;
                        }
                        var strDefVal = itemMerge.DefaultValue;
                        // Replaces the current culture's decimal separator with a dot. For
                        // example, on a machine using a comma, "1,5" becomes "1.5", so stored
                        // defaults never depend on the locale of the machine doing the merge.
                        strDefVal = strDefVal.Replace(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");

                        // The comparison uses the normalized value, so a default differing only by
                        // its decimal separator is not reported as changed.
                        if (itemSource.DefaultValue != strDefVal) paramDefValueChange.Add(itemSource);
                        itemSource.DefaultValue = strDefVal; 
                        // For text-list parameters the default is an integer index. For example,
                        // with Min "0", Max "3" and a merged default "5", the default becomes "3"
                        // and the parameter is logged as not selectable.
                        if (itemSource.TextValues != string.Empty)
                        {
                            if ( Convert.ToInt16(itemSource.DefaultValue) < Convert.ToInt16(itemSource.Min) )
                            {
                                itemSource.DefaultValue = itemSource.Min;
                                paramDefValueRangeChange.Add(itemSource);
                            }
                            if (Convert.ToInt16(itemSource.DefaultValue) > Convert.ToInt16(itemSource.Max))
                            {
                                itemSource.DefaultValue = itemSource.Max;
                                paramDefValueRangeChange.Add(itemSource);
                            }
                        }

                        // Decimals are copied on every match, unlike the flag-controlled fields
                        // around it.
                        itemSource.Decimals = itemMerge.Decimals;
                        if (m_MergeOverwriteLevel) itemSource.Level = itemMerge.Level;
                        // Enabled is taken from the merge file only when the Kappa flag is set and
                        // the source parameter is not EnablingLocked.
                        if (m_MergeOverwriteKappa)
                            if (!itemSource.EnablingLocked)
                                itemSource.Enabled = itemMerge.Enabled;
                        if (m_MergeOverwriteRW) itemSource.RW = itemMerge.RW;
                        if (m_MergeOverwriteVisibility) itemSource.Visibility = itemMerge.Visibility;
                        if (m_MergeOverwriteModbusAddress)
                        {
                            itemSource.ModbusIndex = itemMerge.ModbusIndex;
                            if (itemSource.ModbusIndex > maxModbusAddress) maxModbusAddress = itemSource.ModbusIndex;
                        }
                        break;
                    }
                }
            }
            // Every processed parameter still at 0 gets a consecutive index after the highest
            // merged one, in list order. For example, with a maximum of 120 and two unmatched
            // parameters, they get 121 and 122.
            if (m_MergeOverwriteModbusAddress)
            {
                var count = 0;
                foreach (var itemSource in mcxData.ParamList)
                {
                    if (itemSource.Link >= 0) continue;     //Overcome
                    if (itemSource.StatusVarSelected) continue;

                    if (itemSource.ModbusIndex == 0)
                    {
                        count++;
                        itemSource.ModbusIndex = maxModbusAddress + count;
                    }
                }
            }

            //Alarms
            var i = 0;
            // First alarm pass: merge alarms missing from mcxData are copied in, disabled, with
            // Dependence set to IMPORTED_FOR_COMPATIBILITY. Each is inserted at its position i in
            // the merge list. For example, with merge alarms [A, B, C] and source [A, C], B is
            // inserted at index 1, giving [A, B, C].
            foreach (var itemMerge in mcxMerge.AlarmList)
            {
                var index = mcxData.AlarmList.FindIndex(itemAlm => itemAlm.VariableName == itemMerge.VariableName);
                if (index < 0)
                {
                    var itemAlarm = new Alarm();
                    itemAlarm = CopyAlarmItem(itemMerge);
                    itemAlarm.AlarmEnabled = @"0";
                    itemAlarm.Dependence = @"IMPORTED_FOR_COMPATIBILITY";
                    mcxData.AlarmList.Insert(i, itemAlarm);
                }
                i++;
            }
            // Starts at -1 so that the first alarm counted with an address makes it 0; it then
            // counts alarms holding a positive ModbusIndex.
            var upperIndex = -1;
            foreach (var itemSource in mcxData.AlarmList)
            {
                // Every alarm first loses its address and mask. Only matched alarms with the
                // Modbus-overwrite flag set get them back from the merge file.
                itemSource.ModbusIndex = 0;
                itemSource.VarMask = @"";
                var index = mcxMerge.AlarmList.FindIndex(itemAlm => itemAlm.VariableName == itemSource.VariableName);
                if (index >= 0)
                {
                    var itemMerge = new Alarm();
                    itemMerge = mcxMerge.AlarmList[index];
                    if (m_MergeOverwriteLabels)
                    {
                        itemSource.Label = itemMerge.Label;
                    }
                    if (m_MergeOverwriteAlarmsDescriptions)
                    {
                        itemSource.Description = itemMerge.Description;
                        itemSource.LanguageDescriptionList = itemMerge.LanguageDescriptionList;
                    }
                    // For matched alarms the behavioural fields are always copied: enable, reset
                    // type, delays, relays, buzzer and the affected circuits and loads. Only
                    // labels, descriptions and Modbus data depend on flags.
                    itemSource.AlarmEnabled = itemMerge.AlarmEnabled;
                    itemSource.ResetType = itemMerge.ResetType;
                    itemSource.SemiAutoPeriod = itemMerge.SemiAutoPeriod;
                    itemSource.StartupDelay = itemMerge.StartupDelay;
                    itemSource.SteadyDelay = itemMerge.SteadyDelay;
                    itemSource.ActiveWithUnitOff = itemMerge.ActiveWithUnitOff;
                    itemSource.AlarmRele = itemMerge.AlarmRele;
                    itemSource.WarningRele = itemMerge.WarningRele;
                    itemSource.Buzzer = itemMerge.Buzzer;
                    itemSource.CircuitOrSystem = itemMerge.CircuitOrSystem;
                    itemSource.Compressors = itemMerge.Compressors;
                    itemSource.FanOrPumpEvap = itemMerge.FanOrPumpEvap;
                    itemSource.FanOrPumpCond = itemMerge.FanOrPumpCond;
                    itemSource.Heaters = itemMerge.Heaters;
                    if (m_MergeOverwriteModbusAddress)
                    {
                        itemSource.ModbusIndex = itemMerge.ModbusIndex;
                        itemSource.VarMask = itemMerge.VarMask;
                    }
                }
                // Counts alarms that already have an address, so new slots continue after them.
                if (itemSource.ModbusIndex > 0) upperIndex++;
            }
            // Each alarm still at 0 takes the next slot number, which
            // CalculateNextAlarmModbusAddress turns into an address and a bit mask using the
            // packed-array settings and BaseAlarmIndex. A negative mask is stored as empty;
            // otherwise it is stored as two-digit text, so 5 becomes "05".
            if (m_MergeOverwriteModbusAddress)
            {
                foreach (var itemSource in mcxData.AlarmList)
                {
                    if (itemSource.ModbusIndex == 0)
                    {
                        upperIndex++;
                        int modbusAddress;
                        int varMask;
                        CalculateNextAlarmModbusAddress(mcxData.ExportAlarmsAsPackedArray, mcxData.ExportAlarmsAsPackedArrayRBit, mcxData.BaseAlarmIndex, upperIndex, out modbusAddress, out varMask);
                        itemSource.ModbusIndex = modbusAddress;
                        if (varMask >= 0) itemSource.VarMask = varMask.ToString(@"00");
                        else itemSource.VarMask = string.Empty;
                    }
                }
            }

            //GeneralStrings
            if (m_MergeOverwriteStringsDescriptions)
            {
                // General strings match on CodeID. There is no break here, so if several merge
                // strings share a CodeID, the last one is the one kept.
                foreach (var itemSource in mcxData.GeneralStringsInstance.AppStringList)
                {
                    foreach (var itemMerge in mcxMerge.GeneralStringsInstance.AppStringList)
                    {
                        if (itemMerge.CodeID != itemSource.CodeID) continue;
                        itemSource.Name = itemMerge.Name;
                        itemSource.LanguageDescriptionList = itemMerge.LanguageDescriptionList;
                    }
                }
            }

            //AI
            if (m_MergeOverwriteIODescriptions || m_MergeOverwriteLabels)
            {
                // AI functions match on FunctionDefine. The label flag copies FunctionCode, and
                // the continue skips the descriptions when only labels were chosen. As with
                // strings, the last matching merge entry wins.
                foreach (var itemSource in mcxData.AnalogInputInstance.AIFunctionList)
                {
                    foreach (var itemMerge in mcxMerge.AnalogInputInstance.AIFunctionList)
                    {
                        if (itemMerge.FunctionDefine != itemSource.FunctionDefine) continue;
                        if (m_MergeOverwriteLabels) itemSource.FunctionCode = itemMerge.FunctionCode;
                        if (!m_MergeOverwriteIODescriptions) continue;
                        itemSource.FunctionDescription = itemMerge.FunctionDescription;
                        itemSource.LanguageDescriptionList = itemMerge.LanguageDescriptionList;
                    }
                }
            }
            // AI configs are paired by position and the loop stops at the shorter list. A merge
            // slot whose VariableName names a function present in mcxData takes over that slot.
            // Otherwise the slot is reset to an unused input: type "NO", range 0 to 100, no
            // decimals, full range percentages, no overrange, filter 1.
            for (var j = 0; j < mcxMerge.AnalogInputInstance.AIConfigList.Count; j++)
            {
                if (j >= mcxData.AnalogInputInstance.AIConfigList.Count) break;
                var found = false;
                foreach (var function in mcxData.AnalogInputInstance.AIFunctionList)
                {
                    if (function.FunctionDefine != mcxMerge.AnalogInputInstance.AIConfigList[j].VariableName) continue;
                    found = true;
                    break;
                }
                if (found)
                {
                    mcxData.AnalogInputInstance.AIConfigList[j] = mcxMerge.AnalogInputInstance.AIConfigList[j];
                }
                else
                {
                    mcxData.AnalogInputInstance.AIConfigList[j].TypeCode = @"NO";
                    mcxData.AnalogInputInstance.AIConfigList[j].VariableName = "AI_Not_Used";
                    mcxData.AnalogInputInstance.AIConfigList[j].MinValue = "0";
                    mcxData.AnalogInputInstance.AIConfigList[j].MaxValue = "100";
                    mcxData.AnalogInputInstance.AIConfigList[j].DecimalNumber = 0;
                    mcxData.AnalogInputInstance.AIConfigList[j].RangeMinPerc = 0;
                    mcxData.AnalogInputInstance.AIConfigList[j].RangeMaxPerc = 100;
                    mcxData.AnalogInputInstance.AIConfigList[j].Overrange = false;
                    mcxData.AnalogInputInstance.AIConfigList[j].Filter = 1;
                }
            }
            
            //AO
            if (m_MergeOverwriteIODescriptions || m_MergeOverwriteLabels)
            {
                foreach (var itemSource in mcxData.AnalogOutputInstance.AOFunctionList)
                {
                    foreach (var itemMerge in mcxMerge.AnalogOutputInstance.AOFunctionList)
                    {
                        if (itemMerge.FunctionDefine != itemSource.FunctionDefine) continue;
                        if (m_MergeOverwriteLabels) itemSource.FunctionCode = itemMerge.FunctionCode;
                        if (!m_MergeOverwriteIODescriptions) continue;
                        itemSource.FunctionDescription = itemMerge.FunctionDescription;
                        itemSource.LanguageDescriptionList = itemMerge.LanguageDescriptionList;
                    }
                }
            }
            // Same positional pairing as for AI. An unmatched output slot only gets type "NO" and
            // the AO_Not_Used name; its other fields keep their values.
            for (var j = 0; j < mcxMerge.AnalogOutputInstance.AOConfigList.Count; j++)
            {
                if (j >= mcxData.AnalogOutputInstance.AOConfigList.Count) break;
                var found = false;
                foreach (var function in mcxData.AnalogOutputInstance.AOFunctionList)
                {
                    if (function.FunctionDefine != mcxMerge.AnalogOutputInstance.AOConfigList[j].VariableName) continue;
                    found = true;
                    break;
                }
                if (found)
                {
                    mcxData.AnalogOutputInstance.AOConfigList[j] = mcxMerge.AnalogOutputInstance.AOConfigList[j];
                }
                else
                {
                    mcxData.AnalogOutputInstance.AOConfigList[j].TypeCode = @"NO";
                    mcxData.AnalogOutputInstance.AOConfigList[j].VariableName = "AO_Not_Used";
                }
            }

            //DI
            if (m_MergeOverwriteIODescriptions || m_MergeOverwriteLabels)
            {
                foreach (var itemSource in mcxData.DigitalInputInstance.DIFunctionList)
                {
                    foreach (var itemMerge in mcxMerge.DigitalInputInstance.DIFunctionList)
                    {
                        if (itemMerge.FunctionDefine != itemSource.FunctionDefine) continue;
                        if (m_MergeOverwriteLabels) itemSource.FunctionCode = itemMerge.FunctionCode;
                        if (!m_MergeOverwriteIODescriptions) continue;
                        itemSource.FunctionDescription = itemMerge.FunctionDescription;
                        itemSource.LanguageDescriptionList = itemMerge.LanguageDescriptionList;
                    }
                }
            }
            // Same positional pairing for digital inputs. An unmatched slot gets polarity 0 and
            // the DI_Not_Used name.
            for (var j = 0; j < mcxMerge.DigitalInputInstance.DIConfigList.Count; j++)
            {
                if (j >= mcxData.DigitalInputInstance.DIConfigList.Count) break;
                var found = false;
                foreach (var function in mcxData.DigitalInputInstance.DIFunctionList)
                {
                    if (function.FunctionDefine != mcxMerge.DigitalInputInstance.DIConfigList[j].VariableName) continue;
                    found = true;
                    break;
                }
                if (found)
                {
                    mcxData.DigitalInputInstance.DIConfigList[j] = mcxMerge.DigitalInputInstance.DIConfigList[j];
                }
                else
                {
                    mcxData.DigitalInputInstance.DIConfigList[j].Polarity = 0;
                    mcxData.DigitalInputInstance.DIConfigList[j].VariableName = "DI_Not_Used";
                }
            }

            //DO
            if (m_MergeOverwriteIODescriptions || m_MergeOverwriteLabels)
            {
                foreach (var itemSource in mcxData.DigitalOutputInstance.DOFunctionList)
                {
                    foreach (var itemMerge in mcxMerge.DigitalOutputInstance.DOFunctionList)
                    {
                        if (itemMerge.FunctionDefine != itemSource.FunctionDefine) continue;
                        if (m_MergeOverwriteLabels) itemSource.FunctionCode = itemMerge.FunctionCode;
                        if (!m_MergeOverwriteIODescriptions) continue;
                        itemSource.FunctionDescription = itemMerge.FunctionDescription;
                        itemSource.LanguageDescriptionList = itemMerge.LanguageDescriptionList;
                    }
                }
            }
            // Same positional pairing for digital outputs. An unmatched slot gets polarity 0 and
            // the DO_Not_Used name.
            for (var j = 0; j < mcxMerge.DigitalOutputInstance.DOConfigList.Count; j++)
            {
                if (j >= mcxData.DigitalOutputInstance.DOConfigList.Count) break;
                var found = false;
                foreach (var function in mcxData.DigitalOutputInstance.DOFunctionList)
                {
                    if (function.FunctionDefine != mcxMerge.DigitalOutputInstance.DOConfigList[j].VariableName) continue;
                    found = true;
                    break;
                }
                if (found)
                {
                    mcxData.DigitalOutputInstance.DOConfigList[j] = mcxMerge.DigitalOutputInstance.DOConfigList[j];
                }
                else
                {
                    mcxData.DigitalOutputInstance.DOConfigList[j].Polarity = 0;
                    mcxData.DigitalOutputInstance.DOConfigList[j].VariableName = "DO_Not_Used";
                }
            }
                        
            //Defines
            foreach (var itemSource in mcxData.DefineList)
            {
                // Defines match on Name, and Enabled is always copied. Value is copied only when
                // both sides are non-empty, so a define without a value never gains one and a
                // blank merge value never clears an existing one.
                foreach (var itemMerge in mcxMerge.DefineList)
                {
                    if (itemMerge.Name != itemSource.Name) continue;
                    itemSource.Enabled = itemMerge.Enabled;
                    if (itemSource.Value != null && itemSource.Value != string.Empty)
                    {
                        if (itemMerge.Value != null && itemMerge.Value != string.Empty)
                        {
                            itemSource.Value = itemMerge.Value;
                        }
                    }
                    break;
                }
            }
            
            // ID 0 is the general view (see GeneralViewMenuSelection). The redraw reloads every
            // grid from the merged data.
            m_SelectedParentID = 0;
            DrawMcxData();

            //generate Log File
            var paramNotPresent = new List<Parameter>();
            paramNotPresent.Clear();
            // Lists merge parameters whose VariableName does not exist in mcxData. Unlike the
            // merge loop, this check does not skip linked or status parameters.
            foreach (var itemMerge in mcxMerge.ParamList)
            {
                var index = mcxData.ParamList.FindIndex(param => param.VariableName == itemMerge.VariableName);
                if (index < 0) paramNotPresent.Add(itemMerge);
            }

            StreamWriter sw = null;
            var s = string.Empty;
            var now = DateTime.Now;
            // The log goes to the compile folder as Merge_YYYYMMDD_HHMMSS.log, with month, day,
            // hour, minute and second padded to two digits. Two merges within the same second
            // write to the same name, and the second overwrites the first.
            var mergeLogFile = m_CurrentCompilePath + @"\Merge_";
            mergeLogFile += now.Year.ToString() + now.Month.ToString("00") + now.Day.ToString("00") + @"_";
            mergeLogFile += now.Hour.ToString("00")  + now.Minute.ToString("00") + now.Second.ToString("00") + @".log";
                        
            sw = new StreamWriter(mergeLogFile, false);

            if (sw != null)
            {
                s = string.Empty;
                sw.WriteLine(s);

                s = @"New File: " + m_CurrentXmlFile;
                sw.WriteLine(s);
                s = @"Old File: " + m_MergeXmlFile;
                sw.WriteLine(s);
                s = string.Empty;
                sw.WriteLine(s);
                s = string.Empty;
                sw.WriteLine(s);

                if (paramNotPresent.Count > 0)
                {
                    s = @"The following parameters are not present in the new file:";
                    sw.WriteLine(s);
                    s = string.Empty;
                    sw.WriteLine(s);
                    foreach (var param in paramNotPresent)
                    {
                        s = param.Label + @" - " + param.Description;
                        // Pads the label and description to 50 characters so the bracketed
                        // variable names line up. Longer text is kept whole and simply pushes its
                        // bracket further right.
                        FillString(ref s, 50);
                        s = s + @"[" + param.VariableName + @"]";
                        sw.WriteLine(s);
                    }
                }
                else
                {
                    s = @"All the parameters are present in the new file.";
                    sw.WriteLine(s);
                    s = string.Empty;
                    sw.WriteLine(s);
                }

                s = string.Empty;
                sw.WriteLine(s);
                s = string.Empty;
                sw.WriteLine(s);

                // This section is written only when some default was clamped. An empty list leaves
                // just the blank separator lines, with no header.
                if (paramDefValueRangeChange.Count > 0)
                {
                    s = @"The value of these parameters can not be selected into the new file:";
                    sw.WriteLine(s);
                    s = string.Empty;
                    sw.WriteLine(s);
                    foreach (var param in paramDefValueRangeChange)
                    {
                        s = param.Label + @" - " + param.Description; 
                        FillString(ref s, 50); 
                        s = s + @"[" + param.VariableName + @"]";
                        sw.WriteLine(s);
                    }
                }
                s = string.Empty;
                sw.WriteLine(s);
                s = string.Empty;
                sw.WriteLine(s);

                if (paramDefValueChange.Count > 0)
                {
                    s = @"The value of the following parameters are changed after this operation:";
                    sw.WriteLine(s);
                    s = string.Empty;
                    sw.WriteLine(s);
                    foreach (var param in paramDefValueChange)
                    {
                        s = param.Label + @" - " + param.Description;
                        FillString(ref s, 50);
                        s = s + @"[" + param.VariableName + @"]";
                        sw.WriteLine(s);
                    }
                }

                s = string.Empty;
                sw.WriteLine(s);

                sw.Close();
            }
            // Opens the log in Notepad with the compile folder as working directory. A start
            // failure is reported in a message box, and the merge results stay in place.
            try
            {
                var process = new System.Diagnostics.Process
                                  {
                                      StartInfo =
                                          {
                                              UseShellExecute = false,
                                              FileName = @"notepad.exe",
                                              WorkingDirectory = m_CurrentCompilePath,
                                              Arguments = mergeLogFile
                                          }
                                  };
                process.Start();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Right-pads s with spaces up to len. For example, "ABC" with len 5 becomes "ABC  ";
        /// strings already at or over len are returned unchanged.
        /// </summary>
        private void FillString(ref string s, int len)
        {
            if (s.Length >= len) return;
            var l = len - s.Length;
            for (var j = 0; j < l; j++) s = s + " ";
        }

        #endregion MERGE

        #endregion Alignment

        #region TableLoad

        /// <summary>
        /// The setter also pushes the flag to the extras form's status strip. commIncrCommError
        /// sets it true on any error, and commResetCommError clears it after a good write.
        /// </summary>
        public Boolean _CommStatus
        {
            get
            {
                return commStatus;
            }
            set
            {
                commStatus = value;
                OemToolExtraForm.frmOemToolExtras_updateStatusStrip(commStatus);
            }
        }

        #region READ_WRITE
        /// <summary>
        /// Each call builds a brand-new worker with cancellation and progress reporting, which
        /// replaces _commBackgroundWorker. Exactly one grid progress handler, chosen by list type,
        /// is attached to it.
        /// </summary>
        private void OemToolPartialFrmOneComm_init(LIST2READ_TYPE list2Read_Type)
        {
            _commBackgroundWorker = new BackgroundWorker();
            _commBackgroundWorker.DoWork += new DoWorkEventHandler(commBackgroundWorker_DoWork);
            _commBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(commBackgroundWorker_RunWorkerCompleted);
            _commBackgroundWorker.WorkerSupportsCancellation = true;
            _commBackgroundWorker.WorkerReportsProgress = true;
            comm_SetProgressChangedCallBack(list2Read_Type);
        }
        /// <summary>
        /// Counts an error for the given direction and raises _CommStatus. A read error is only
        /// counted. A write error also warns the user, drops to offline mode by clearing
        /// _OnlineMode, and redraws, so later writes return early until online mode is set again.
        /// </summary>
        private void commIncrCommError( OEMToolComm.ComDirection commType, Parameter Param)
        {
            switch (commType) {
                case OEMToolComm.ComDirection.READ:
                    _ReadErrCounter++;
                    _CommStatus = true;
                    break;
                case OEMToolComm.ComDirection.WRITE:
                    _WriteErrCounter++;
                    _CommStatus = true;
                    System.Windows.Forms.MessageBox.Show( "Parameter updating operation is failed. Work continues in offline mode", "Attention", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    _OnlineMode = false;
                    DrawMcxData();
                    break;
                default: break; }
        }
        /// <summary>
        /// Called after a successful write; it clears both counters and the status flag.
        /// </summary>
        private void commResetCommError() { this._ReadErrCounter = 0; this._WriteErrCounter = 0; this._CommStatus = false; }
        /// <summary>
        /// Returns true when this cell must not be refreshed right now. That is the case if it is
        /// the current cell and is being edited, or if the main-switch dialog is open. Otherwise a
        /// current cell is skipped three times and then refreshed once. For example, with the
        /// counter at 0, calls one to three return true, and the fourth returns false and resets
        /// the counter to 0. The edit and dialog cases do not advance the counter.
        /// </summary>
        private bool commBackgroundWorker_ignoreCurrentRow(DataGridView view, int RowIndex, int ColumnIndex)
        {
            DataGridView gridView = view;
            if (gridView != null && gridView.CurrentCell != null)
            {
                if (gridView.CurrentCell.RowIndex == RowIndex && gridView.CurrentCell.ColumnIndex == ColumnIndex)
                {
                   if (gridView.IsCurrentCellInEditMode) return true;
                   else if (_MainSwitchDialogOpened) return true;
                   if (_paramEditingWaitingCounter < 3)
                   {
                    _paramEditingWaitingCounter++;
                    return true;
                   }
                   else
                   {
                        _paramEditingWaitingCounter = 0;
                   }
                }
            }
            return false;
        }

        /// <summary>
        /// Requires both online mode and the idle state; a read or write in progress makes this
        /// false.
        /// </summary>
        private bool isConnectionReady()
        {
            return _OnlineMode && _curOnlineModeState == ONLINE_MODE_STATE.ONLINE_IDLE;
        }

        /// <summary>
        /// Builds the I/O parameter list and looks for entries named VariableName. For a bitwise
        /// variable the first match is written; otherwise it is the RowNo-th match, with count
        /// counting matches only. A match with an empty config value is passed over. The return
        /// follows FrmOne_commWrite (false means written), and it is true when nothing was written.
        /// Clearing WritebleInOn when checkMainSwitch is set makes the write ask for the main
        /// switch first.
        /// </summary>
        private bool commBackgroundWorker_IOWriteHelper(String[] ParamStringList, string VariableName, bool checkMainSwitch, int RowNo)
        {
            List<Parameter> IOList = ParameterListGenerator.GenerateIOParameterList(mcxData, ParamStringList);

            if (IOList.Count <= 0) return true;
            //Iterate
            int count = 0;
            foreach (var item in IOList)
            {
                Parameter _iocurrenParam = (Parameter)item.Clone();
                if (_iocurrenParam.VariableName == VariableName)
                {
                    if (UtilityIOParam.IsBitWise(VariableName) || count == RowNo)
                    {
                        string config = UtilityIOParam.getIOConfigValue(VariableName, RowNo, mcxData);
                        if (!string.IsNullOrWhiteSpace(config))
                        {
                            _iocurrenParam.DefaultValue = config;
                            _iocurrenParam.WritebleInOn = !checkMainSwitch;                            
                            return this.FrmOne_commWrite(_iocurrenParam);
                        }
                    }
                    count++;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns false only after a confirmed write. It returns true when offline or given null,
        /// when the main-switch check is cancelled or fails, when the write is rejected, and on any
        /// exception.
        /// </summary>
        private bool FrmOne_commWrite(Parameter Param)
        {
            ERROR_CODE retStatus = ERROR_CODE.COM_TIMEOUT;
            Boolean resultOK;
            ComPackage Package = new ComPackage();

            //if paramater select comms
            if (Param != null && _OnlineMode)
            {
                try
                {
                // Waits for _commLock in 2-second attempts, repeating until it is acquired. Every
                // path inside the lock returns, so the loop ends after the first successful
                // TryEnter.
                while (true)
                {
                    if (Monitor.TryEnter(_commLock, 2000))
                    {
                        // Marks the connection as busy, so reads (which need ONLINE_IDLE) do not
                        // start while the write runs.
                        _curOnlineModeState = ONLINE_MODE_STATE.ONLINE_WRITING;
                        Package._controllerInfo.addr = _addrConnected;

                        // This list is built here only to supply the _mainswitch entry for the
                        // check below.
                        ConfigurationParameterList _configurationParameterList = ParameterListGenerator.GenerateParameterListWithoutStatusParam(mcxData, true);

                        //Check main switch off item required                        
                        if (!Param.WritebleInOn)
                        {
                            // The flag makes commBackgroundWorker_ignoreCurrentRow hold back grid
                            // refreshes while the main-switch dialog is up. A user cancel returns
                            // without counting an error.
                            _MainSwitchDialogOpened = true;
                            retStatus = OEMTool.Com.CommUtilites.checkMainSwitch(Package._controllerInfo,
                                                                        _configurationParameterList._mainswitch, Text);
                            _MainSwitchDialogOpened = false;
                            if (retStatus != ERROR_CODE.SUCCEED)
                            {
                                if (retStatus != ERROR_CODE.USER_REQ_CANCEL) commIncrCommError(OEMToolComm.ComDirection.WRITE, null);
                                _curOnlineModeState = ONLINE_MODE_STATE.ONLINE_IDLE;
                                return true;
                            }
                        }
                        // The parameter value is truncated to a long. The register number is
                        // ModbusIndex minus 1, so a parameter with ModbusIndex 121 is written to
                        // register 120.
                        double val = UtilityParam.getIntValueFromParameter(Param);
                        resultOK = OEMTool.Com.MykDll.Instance.WriteParam(Convert.ToByte(Package._controllerInfo.addr),
                                                                   (ushort)(Param.ModbusIndex - 1), (long)val);
                        if (resultOK)
                        {
                            retStatus = ERROR_CODE.SUCCEED;
                            _curOnlineModeState = ONLINE_MODE_STATE.ONLINE_IDLE;
                            commResetCommError();
                            return false;
                        }
                        else
                        {
                            // A rejected write goes through the WRITE error path, which switches
                            // the form to offline mode.
                            commIncrCommError(OEMToolComm.ComDirection.WRITE, Param);
                        }
                        return true;
                    }
                }
                }
                catch (Exception ex)
                {
                    // Any exception is logged to the console and the state returns to idle, so
                    // reads can start again.
                    _curOnlineModeState = ONLINE_MODE_STATE.ONLINE_IDLE;
                    Console.WriteLine(ex);
                }
                finally
                {
                    Monitor.Exit(_commLock);
                }
                return true;
            }
            else { return true; }
        }

        /// <summary>
        /// Starts polling a list. It does nothing unless the connection is idle and the list is
        /// non-empty. The first call creates the worker; later calls cancel the running one. When
        /// the list type changes, it waits 500 ms for the old loop to notice the cancel. A fresh
        /// worker with the right progress handler replaces the old one if it is still busy or the
        /// type changed. Only List&lt;Parameter&gt; or List&lt;comDataRec&gt; give DoWork something
        /// to read.
        /// </summary>
        private void OemToolPartialFrmOne_commRead<T>(List<T> ParamList2Read, LIST2READ_TYPE list2Read_Type) 
        { 
            if (_curOnlineModeState != ONLINE_MODE_STATE.ONLINE_IDLE) return;
            if (ParamList2Read == null) return;
            if (ParamList2Read.Count <=0) return;

            if (_commBackgroundWorker == null)
            {
                OemToolPartialFrmOneComm_init(list2Read_Type);
            }else{
            FrmOne_StopReading();
            }

            
            if (_curList2ReadType != list2Read_Type)
            {
                Thread.Sleep(500);
            }

            if (_commBackgroundWorker.IsBusy || (_curList2ReadType != list2Read_Type))
            {
            OemToolPartialFrmOneComm_init(list2Read_Type);
            }
            _curList2ReadType = list2Read_Type;

            try
            {
                _curOnlineModeState = ONLINE_MODE_STATE.ONLINE_READING;
                if (_commBackgroundWorker == null) { 
                    OemToolPartialFrmOneComm_init(list2Read_Type);
                }
                if (!_commBackgroundWorker.IsBusy)
                {
                    _commBackgroundWorker.RunWorkerAsync(ParamList2Read);                    
                }                
                // The state is READING only while the worker is being started. The polling itself
                // runs on the worker thread, and the state is back to IDLE so that writes can take
                // the lock.
                _curOnlineModeState = ONLINE_MODE_STATE.ONLINE_IDLE;
            }
            catch(Exception ex)
            {
                _curOnlineModeState = ONLINE_MODE_STATE.ONLINE_IDLE;
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Only requests cancellation. DoWork checks CancellationPending between 2 ms sleeps, so
        /// the loop ends before its next read.
        /// </summary>
        public void FrmOne_StopReading()
        {
            if(_commBackgroundWorker != null)
             { 
                _commBackgroundWorker.CancelAsync(); 
            }
        }
        /// <summary>
        /// Any list type not listed here attaches no handler, so reads for it update no grid.
        /// Because init creates a new worker each time, each worker gets exactly one handler.
        /// </summary>
        private void comm_SetProgressChangedCallBack(LIST2READ_TYPE list2Read_Type)
        {
            //special selection
            switch (list2Read_Type)
            {
                case LIST2READ_TYPE.PARAM_GRID_LIST:
                    _commBackgroundWorker.ProgressChanged += new ProgressChangedEventHandler(commBackgroundWorker_ParamGrid_ProgressChanged);
                    break;
                case LIST2READ_TYPE.ALARM_LIST:                    
                    _commBackgroundWorker.ProgressChanged += new ProgressChangedEventHandler(commBackgroundWorker_AlarmGrid_ProgressChanged);
                    break;
                case LIST2READ_TYPE.DI_LIST:
                     _commBackgroundWorker.ProgressChanged += new ProgressChangedEventHandler(commBackgroundWorker_DIGrid_ProgressChanged);
                    break;
                case LIST2READ_TYPE.DO_LIST:
                    _commBackgroundWorker.ProgressChanged += new ProgressChangedEventHandler(commBackgroundWorker_DOGrid_ProgressChanged);
                    break;
                case LIST2READ_TYPE.AI_LIST:
                    _commBackgroundWorker.ProgressChanged += new ProgressChangedEventHandler(commBackgroundWorker_AIGrid_ProgressChanged);
                    break;
                case LIST2READ_TYPE.AO_LIST:
                    _commBackgroundWorker.ProgressChanged += new ProgressChangedEventHandler(commBackgroundWorker_AOGrid_ProgressChanged);
                    break;
            }        
        }
        /// <summary>
        /// Both the cancelled and the failed outcomes are left unhandled; nothing is reset when the
        /// loop ends.
        /// </summary>
        private void commBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Check to see if error occurred in background process.
            if (e.Cancelled)
            {
            }
            else if (e.Error != null)
            {
               return;
            }
        }
        /// <summary>
        /// Treats the argument as a List&lt;Parameter&gt; first, and falls back to
        /// List&lt;comDataRec&gt;. The first pass reads at once because sendPackage starts true.
        /// Later passes wait _READ_INTERVAL ms in 2 ms steps; with 500 ms, that is about 250 sleeps
        /// between reads. The loop ends only on cancellation, or when an exception reaches the
        /// BackgroundWorker, which reports it in RunWorkerCompleted.
        /// </summary>
        private void commBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            List<comDataRec> ParamList2ReadDataRec = null;
            List<Parameter> ParamList2Read = e.Argument as List<Parameter>;
            Boolean sendPackage = true;

            if (ParamList2Read == null) ParamList2ReadDataRec = e.Argument as List<comDataRec>;

            BackgroundWorker commBackgroundWorker = sender as BackgroundWorker;

            Stopwatch serialTimer = new Stopwatch();

            while (true)
            {
                serialTimer.Start();

                // The body runs at least once, so cancellation is checked even on the immediate
                // first pass.
                do
                {
                    if (commBackgroundWorker.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }
                    Thread.Sleep(2);
                } while (serialTimer.ElapsedMilliseconds < _READ_INTERVAL && !sendPackage);
                sendPackage = false;
                serialTimer.Stop();
                serialTimer.Reset();

                if (commBackgroundWorker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                else
                {
                    if (ParamList2Read != null)
                    {
                        commUpdateParameterReadList(e, ParamList2Read, commBackgroundWorker);
                    }
                    else if(ParamList2ReadDataRec != null)
                    {
                        commUpdateCommDataRecReadList(e, ParamList2ReadDataRec, commBackgroundWorker);
                    }
                }
            }
        }
        #endregion
        #endregion TableLoad

    }
}
