/*
 * Copies what the user edited in the form's grids back into the shared mcxData model (analog and
 * digital output setup, application strings, alarms, parameters and functionality flags), then
 * numbers Modbus addresses and serializes mcxData to XML. Each GetMcxData_ routine clears or
 * overwrites its part of mcxData and refills it row by row, so grid columns and
 * mcxData.LanguageList must line up. GetMcxData_DigitalOutput rebuilds DOFunctionList before
 * calling frmOne_updateDOcfgFromGridView, which resolves variable names against that fresh list.
 * GetMcxData_Parameters reloads rows, runs AssignModbusAddress, then checks counts and duplicates.
 */
#region USING DIRECTIVES

using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Xml;
using System.Text;

using TColorTheme;

using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;

using System.Globalization;
using Microsoft.Win32;


#endregion


namespace EldaNix
{
    public partial class frmOne : System.Windows.Forms.Form
    {
        /// <summary>
        /// Rebuilds AOConfigList from scratch, one entry per grid row with a 1-based Index, so rows
        /// removed from the grid disappear from mcxData; the variable name is resolved by matching
        /// the row's description cell (fixed column 2) against the AOFunctionList descriptions as
        /// they stand when this runs.
        /// </summary>
        private void frmOne_updateAOcfgFromGridView()
	    {
            mcxData.AnalogOutputInstance.AOConfigList.Clear();

            AnalogOutputConfig aocfg;
            for (int i = 0; i < dataGridViewAOConfig.RowCount; i++)
            {
                aocfg = new AnalogOutputConfig();

                aocfg.Index = i + 1;
                
                DataGridViewRow row = dataGridViewAOConfig.Rows[i];
                // The type code is read as a string from the ColumnOTAOType cell, so that cell
                // must hold a string or null.
                aocfg.TypeCode = (string)row.Cells[ColumnOTAOType.Index].Value;

                // Recupero il codice della possibile variabile associata tramite la lista di IOFunction di sistema
                string stDescription = (string)row.Cells[2].Value;
                // Starts with the first function as a fallback; a description that matches nothing
                // keeps this one, and an empty function list leaves the name empty.
                aocfg.VariableName = mcxData.AnalogOutputInstance.AOFunctionList.Count > 0 ? mcxData.AnalogOutputInstance.AOFunctionList[0].FunctionDefine : "";
                foreach (IOFunction iof in mcxData.AnalogOutputInstance.AOFunctionList)
                {
                    if (iof.FunctionDescription == stDescription)
                    {
                        aocfg.VariableName = iof.FunctionDefine;
                        break;
                    }
                }
                
                // Override
                DataGridViewComboBoxCell comboCell = (DataGridViewComboBoxCell)row.Cells[AOOverrideColumn.Index];
                // A null override cell leaves OverrideEnable at whatever a new AnalogOutputConfig
                // starts with; combo item 0 means disabled and item 1 enabled, and any other item
                // also leaves it untouched.
                if(comboCell.Value!=null)
                {
                    if(comboCell.Value.Equals(comboCell.Items[0]))
                    {
                        aocfg.OverrideEnable = 0;
                    }
                    else if(comboCell.Value.Equals(comboCell.Items[1]))
                    {
                        aocfg.OverrideEnable = 1;
                    }
                }
                // The override value is clamped to 0..1000 after parsing: for example 1200 becomes
                // 1000 and -5 becomes 0.
                aocfg.OverrideValue = UsefulFunctions.ParseIntWithDecimal((string)row.Cells[AOOverrideValueColumn.Index].Value);
                if (aocfg.OverrideValue > 1000) aocfg.OverrideValue = 1000;
                if (aocfg.OverrideValue < 0) aocfg.OverrideValue = 0;

                mcxData.AnalogOutputInstance.AOConfigList.Add(aocfg);
            }
	    }

        
        /// <summary>
        /// Rebuilds DOFunctionList from the function grid and then refreshes the DO configuration,
        /// which looks up names in this list. FunctionID is the grid row index, so rows skipped by
        /// the check below leave gaps in the IDs.
        /// </summary>
        private void GetMcxData_DigitalOutput()
        {
            mcxData.DigitalOutputInstance.DOFunctionList.Clear();

            IOFunction iof;
            for (int i = 0; i < dataGridViewDOFunctions.RowCount; i++)
            {
                DataGridViewRow row = dataGridViewDOFunctions.Rows[i];

                iof = new IOFunction();
                iof.FunctionID = i;
                iof.FunctionCode = (string)row.Cells[DOGridLabelColumn.Index].Value;
                iof.FunctionDescription = (string)row.Cells[DOGridDescriptionColumn.Index].Value;

                string stVar = (string)row.Cells[DOGridVariableNameColumn.Index].Value;
                // Row 0 is the not-used function: unless mcxData.UseCustomDefineForNotUsedIO is
                // set, its define is forced to DO_Not_Used whatever the grid holds.
                if (i == 0 && !mcxData.UseCustomDefineForNotUsedIO) stVar = "DO_Not_Used";
                
                iof.FunctionDefine = stVar;
                iof.Dependence = (string)row.Cells[DOGridFunctionalityColumn.Index].Value;
                iof.ModbusIndex = 0;
                // ModbusIndex stays 0 when the cell is empty; otherwise the cell must hold a boxed
                // int, since the cast unboxes it.
                if (row.Cells[DOGridModbus.Index].Value != null) iof.ModbusIndex = (int)row.Cells[DOGridModbus.Index].Value;
                string st = (string)row.Cells[DOGridVisibilityColumn.Index].Value;
                // The visibility rule is standardized and then translated in place against
                // mcxData.ParamList; an empty result is stored as null rather than as an empty
                // string.
                st = ConversionBasic.StandardizeRule(st);
                ConversionBasic.TranslateRule(mcxData.ParamList, st, 0, ref st);
                if (st != "") iof.Visibility = st;
                else iof.Visibility = null;

                // Traduzioni
                for (int j = 0; j < mcxData.LanguageList.Count; j++)
                {
                    // One translation per configured language, read by name from the
                    // MLDescriptionColumn_<j> columns, so such a column must exist for every entry
                    // of LanguageList.
                    LanguageDescription ld = new LanguageDescription();
                    ld.LanguageID = mcxData.LanguageList[j].Code;
                    ld.Description = (string)row.Cells["MLDescriptionColumn_" + j.ToString()].Value;

                    iof.LanguageDescriptionList.Add(ld);
                }

                // In generale tutte le applicazioni con MLDescription:
                // Se FunctionDescription NON risulta definita, la faccio corrispondere
                // alle traduzione in lingua 0
                if ((iof.FunctionDescription == null || iof.FunctionDescription == "") && iof.LanguageDescriptionList.Count >= 1)
                    iof.FunctionDescription = iof.LanguageDescriptionList[0].Description;


                iof.IOTypeAllowed = (string)row.Cells[DOGridIOTypeColumn.Index].Value;

                // UTILIZZO DOPPIO CAMPO PER LA POLARITA' E LO STATO DEL BIT
                // DEFAULTMIN e DEFAULTMAX per il valore attuale -> Impostiamo il valore in MIN
                iof.DefaultMin = GetListBoxIndex(row.Cells[DOGridDefaultPolarityColumn.Index]);

                // Wizard priority and preferred pin both go through
                // UsefulFunctions.ParseIntWithDecimal on the raw cell text.
                iof.WizardPriority = UsefulFunctions.ParseIntWithDecimal((string)row.Cells[DOGridConfigPriority.Index].Value);
                iof.WizardPreferredPin = UsefulFunctions.ParseIntWithDecimal((string)row.Cells[DOGridConfigPreferredPin.Index].Value);
                
                // A function is kept only when code, description and define are all non-empty;
                // because the description may have just been filled from the language-0
                // translation, a row with an empty description cell can still qualify.
                if (iof.FunctionCode != null && iof.FunctionDescription != null && iof.FunctionDefine != null &&
                    iof.FunctionCode != string.Empty && iof.FunctionDescription != string.Empty && iof.FunctionDefine != string.Empty)
                {
                    mcxData.DigitalOutputInstance.DOFunctionList.Add(iof);
                }
            }

            // Records the DO count from m_numTotDO alongside the rebuilt list, before the
            // configuration grid is read.
            mcxData.DigitalOutputInstance.AvailableDigitalOutputNumber = m_numTotDO;

            frmOne_updateDOcfgFromGridView();
        }


        /// <summary>
        /// Rebuilds DOConfigList with a 1-based Index per row. Polarity comes from column 1: text
        /// equal to N.O. after trimming and upper-casing gives 0, anything else, including an empty
        /// cell, gives 1.
        /// </summary>
        private void frmOne_updateDOcfgFromGridView()
        {
            mcxData.DigitalOutputInstance.DOConfigList.Clear();

            DigitalIOConfig dio;
            for (int i = 0; i < dataGridViewDOConfig.RowCount; i++)
            {
                dio = new DigitalIOConfig();

                dio.Index = i + 1;
                
                DataGridViewRow row = dataGridViewDOConfig.Rows[i];
                string stPol = (string)row.Cells[1].Value;
                if (!string.IsNullOrEmpty(stPol) && stPol.ToUpper().Trim() == "N.O.") dio.Polarity = 0; else dio.Polarity = 1;

                // Recupero il codice della possibile variabile associata tramite la lista di IOFunction di sistema
                string stDescription = (string)row.Cells[2].Value;
                // Same first-function fallback as the analog outputs, and the same empty name for an
                // empty DO function list.
                dio.VariableName = mcxData.DigitalOutputInstance.DOFunctionList.Count > 0 ? mcxData.DigitalOutputInstance.DOFunctionList[0].FunctionDefine : "";
                // Resolution is by description text and stops at the first match, so two functions
                // sharing a description resolve to the earlier one in the list.
                foreach (IOFunction iof in mcxData.DigitalOutputInstance.DOFunctionList)
                {
                    if (iof.FunctionDescription == stDescription)
                    {
                        dio.VariableName = iof.FunctionDefine;
                        break;
                    }
                }
                
                // Override
                DataGridViewComboBoxCell comboCell = (DataGridViewComboBoxCell)row.Cells[DOOverrideColumn.Index];
                // The three combo items map to (OverrideEnable, OverrideValue) pairs: item 0 to
                // (0,0), item 1 to (1,0) and item 2 to (1,1); a null value keeps the
                // DigitalIOConfig defaults.
                if(comboCell.Value!=null)
                {
                    if(comboCell.Value.Equals(comboCell.Items[0]))
                    {
                        dio.OverrideEnable = 0;
                        dio.OverrideValue = 0;
                    }
                    else if(comboCell.Value.Equals(comboCell.Items[1]))
                    {
                        dio.OverrideEnable = 1;
                        dio.OverrideValue = 0;
                    }
                    else if(comboCell.Value.Equals(comboCell.Items[2]))
                    {
                        dio.OverrideEnable = 1;
                        dio.OverrideValue = 1;
                    }
                }

                mcxData.DigitalOutputInstance.DOConfigList.Add(dio);
            }
        }


        /// <summary>
        /// Rebuilds AppStringList from the strings grid, dropping rows where both name and variable
        /// name are empty. nextUnusedCodeID tracks the highest CodeID seen, and kept rows without a
        /// positive CodeID are collected in dsws and numbered after the loop, so their IDs never
        /// collide with the ones typed in the grid.
        /// </summary>
        private void GetMcxData_GeneralStrings()
        {
            int nextUnusedCodeID = 0;
            DescriptionStructure ds;
            LanguageDescription ld;
            List<DescriptionStructure> dsws = new List<DescriptionStructure>();

            mcxData.GeneralStringsInstance.AppStringList.Clear();
            for (int i = 0; i < dataGridViewAppStrings.RowCount; i++)
            {
                ds = new DescriptionStructure();
                ds.CodeID = 0;
                // La row puo' anche essere vuota, quindi se non riescì ad estrarre il numero, assegno zero
                int.TryParse(Convert.ToString(dataGridViewAppStrings[0, i].Value), out ds.CodeID);
                ds.Name = (string)dataGridViewAppStrings[1, i].Value;
                ds.VariableName = (string)dataGridViewAppStrings[2, i].Value;

                for (int j = 0; j < mcxData.LanguageList.Count; j++)
                {
                    ld = new LanguageDescription();
                    ld.LanguageID = GetLanguageCode(j);
                    // Language columns start at grid column 3, one per entry of LanguageList, in
                    // the same order as GetLanguageCode(j).
                    ld.Description = (string)dataGridViewAppStrings[3 + j, i].Value;

                    ds.LanguageDescriptionList.Add(ld);
                }

                if (String.IsNullOrEmpty(ds.VariableName) && String.IsNullOrEmpty(ds.Name))
                {
                    // Stringa vuota
                }
                else
                {
                    // Stringa non vuota: tengo

                    // Se riempio' in modo sbagliato e non è numerica
                    // setto un ID progressivo
                    if (ds.CodeID <= 0)
                        dsws.Add(ds);
                    
                    // Scorro cmq per rilevare il massimo utilizzato
                    if (ds.CodeID > nextUnusedCodeID)
                        nextUnusedCodeID = ds.CodeID;

                    // Se la VariableName è ancora vuota metto io un placeholder automatico
                    if (String.IsNullOrEmpty(ds.VariableName))
                    {
                        string stVarNameAuto = "";
                        // Builds a placeholder from the name: ASCII digits and letters are kept as
                        // typed, everything else, including spaces and accented letters, becomes
                        // an underscore; for example Set point 1 gives DESCR_Set_point_1.
                        foreach (char c in ds.Name)
                        {
                            // Se è una cifra num o lettera la metto (maiuscolo/minuscolo) e se non lo
                            // è, metto un underscore.
                            if ((c >= '0' && c <= '9') ||
                                (Char.ToLower(c) >= 'a' && Char.ToLower(c) <= 'z'))
                            {
                                stVarNameAuto += c.ToString();
                            }
                            else
                            {
                                stVarNameAuto += "_";
                            }
                        }
                        ds.VariableName = "DESCR_" + stVarNameAuto;
                    }

                    mcxData.GeneralStringsInstance.AppStringList.Add(ds);
                }
            }

            // The foreach variable's field is assigned, so DescriptionStructure is a reference
            // type and renumbering here updates the same objects already in AppStringList.
            // Example: rows with CodeID 5, 0 and 7 leave the maximum at 7, so the row with 0
            // receives 8; a second such row would receive 9.
            foreach (DescriptionStructure ds1 in dsws)
            {
                // Riassegno i CodeID mancanti in modo che riparta da quello
                // massimo corrente
                ds1.CodeID = ++nextUnusedCodeID;
            }
        }


        /// <summary>
        /// Rebuilds AlarmList from the alarm grid using fixed column positions (0-13, optional
        /// 14-18, translations from m_AlarmFirstLanguageCol). The Modbus address is either parsed
        /// from column 11 when addresses are editable or computed from alarmsActiveCnt, which
        /// counts only alarms whose dependence is valid for the current configuration.
        /// </summary>
        private void GetMcxData_Alarms()
        {
            Alarm alr;
            LanguageDescription ld;
            int alarmsActiveCnt = 0;
            

            mcxData.AlarmList.Clear();
            for(int i = 0; i < dataGridViewAlarms.RowCount; i++)
            {
                DataGridViewRow row = dataGridViewAlarms.Rows[i];

                alr = new Alarm();
                alr.Label = (string)row.Cells[0].Value;
                alr.Description = (string)row.Cells[1].Value;

                string st = string.Empty;

                st = (string)row.Cells[2].Value;
                // The numeric alarm fields in columns 2 to 6 are read as strings and passed
                // through CheckIntegerValue one by one.
                alr.AlarmEnabled = CheckIntegerValue(st);

                st = (string)row.Cells[3].Value;
                alr.ResetType = CheckIntegerValue(st);

                st = (string)row.Cells[4].Value;
                alr.SemiAutoPeriod = CheckIntegerValue(st);

                st = (string)row.Cells[5].Value;
                alr.StartupDelay = CheckIntegerValue(st);

                st = (string)row.Cells[6].Value;
                alr.SteadyDelay = CheckIntegerValue(st);

                // Convert.ToBoolean maps a null cell to false, so an empty check box cell and an
                // unchecked one both give false.
                alr.ActiveWithUnitOff = Convert.ToBoolean(row.Cells[7].Value);
                alr.AlarmRele = Convert.ToBoolean(row.Cells[8].Value);
                alr.WarningRele = Convert.ToBoolean(row.Cells[9].Value);
                alr.Buzzer = Convert.ToBoolean(row.Cells[10].Value);

                alr.Dependence = (string)row.Cells[12].Value;
                alr.VariableName = (string)row.Cells[13].Value;


                // ModBus index
                if (mcxData.ParameterModbusAddressEditable)
                {
                    // indirizzo manuale
                    if (mcxData.ExportAlarmsAsPackedArray)
                    {
                        // Indirizzo a bit
                        if (row.Cells[11].Value != null)
                        {
                            string stA = (string)row.Cells[11].Value;
                            // A packed bit address is written as word.bit: for example 12.3 gives
                            // ModbusIndex 12 and VarMask 03. Text without a dot, or starting with
                            // a dot, falls back to 0 and 00; a part that does not parse becomes 0.
                            int ii = stA.IndexOf(".");
                            if (ii > 0)
                            {
                                int j; int.TryParse(stA.Substring(0, ii), out j);
                                alr.ModbusIndex = j;

                                j = 0; int.TryParse(stA.Substring(ii + 1), out j);
                                alr.VarMask = j.ToString("00");
                            }
                            else
                            {
                                alr.ModbusIndex = 0;
                                alr.VarMask = "00";
                            }
                        }
                        else
                        {
                            alr.ModbusIndex = 0;
                            alr.VarMask = "00";
                        }
                    }
                    else
                    {
                        // Indirizzo a word
                        if (row.Cells[11].Value != null)
                        {
                            // Word addressing: the whole cell is the address and no bit mask is
                            // used; text that does not parse gives 0.
                            string stA = (string)row.Cells[11].Value;
                            int j;
                            int.TryParse(stA, out j);
                            alr.ModbusIndex = j;
                            alr.VarMask = string.Empty;
                        }
                        else
                        {
                            alr.ModbusIndex = 0;
                            alr.VarMask = string.Empty;
                        }
                    }
                }
                else
                {
                    // indirizzo automatico
                    if (UsefulFunctions.IsValidForDependence(mcxData, alr.Dependence))
                    {
                        // Only alarms valid for the current dependence get an automatic slot; the
                        // others get address 0 and do not consume one. In packed mode 16 alarms
                        // share one word counted from mcxData.BaseAlarmIndex.
                        if (mcxData.ExportAlarmsAsPackedArray)
                        {
                            if (mcxData.ExportAlarmsAsPackedArrayRBit)
                            {
                                // Word con ordine invertito a coppie
                                int bvar = alarmsActiveCnt / 16;
                                // Reversed-bit packing swaps words in pairs: counter 0 is in word
                                // 0, which becomes 1, so address BaseAlarmIndex+2 and mask 00;
                                // counter 17 is in word 1, which becomes 0, so address
                                // BaseAlarmIndex+1 and mask 01.
                                if (bvar % 2 == 0)
                                    bvar++;
                                else
                                    bvar--;

                                alr.ModbusIndex = mcxData.BaseAlarmIndex + bvar + 1;

                                int mask = alarmsActiveCnt % 16;
                                alr.VarMask = mask.ToString("00");
                            }
                            else
                            {
                                alr.ModbusIndex = mcxData.BaseAlarmIndex + (alarmsActiveCnt / 16) + 1;

                                // Plain packing adds 8 to the bit and wraps at 16, swapping the
                                // two bytes of the word: counter 3 gives bit 11, counter 9 gives
                                // 17 wrapped to 1, both in word BaseAlarmIndex+1.
                                int mask = (alarmsActiveCnt % 16) + 8;
                                if (mask > 15)
                                    mask %= 16;
                                alr.VarMask = mask.ToString("00");
                            }
                        }
                        else
                        {
                            // One word per alarm: the first valid alarm gets BaseAlarmIndex+1, the
                            // next BaseAlarmIndex+2, and so on.
                            alr.ModbusIndex = mcxData.BaseAlarmIndex + alarmsActiveCnt + 1;
                            alr.VarMask = string.Empty;
                        }

                        alarmsActiveCnt++;
                    }
                    else
                    {
                        alr.ModbusIndex = 0;
                        alr.VarMask = string.Empty;
                    }
                }


                // Colonne opzionali, puo' essere che non esistano -> se non ci sono setto un valore innocuo che facilita successivamente i test
                // e guardo se il flag di visibilità risulta abilitato in quel caso uso quel flag per discriminare se esportare o meno
                // il valore. Se invece il flag vale falso posso esportare il placeholder innocuo
                if (mcxData.ApplicationType != 2)
                {
                    // Columns 14 to 18 are read only while visible; a hidden column, or an empty
                    // cell in a visible one, gives the neutral value 0 or a dash.
                    if (dataGridViewAlarms.Columns[14].Visible)
                    {
                        string stEx = (string)row.Cells[14].Value;
                        if (stEx == null) stEx = "NO";
                        // Text is compared upper-cased and trimmed, so circuit 2 maps to 4; text
                        // matching none of the listed values leaves CircuitOrSystem at the Alarm
                        // default.
                        if (stEx.ToUpper().Trim() == "NO") alr.CircuitOrSystem = 0;
                        else if (stEx.ToUpper().Trim() == "SYSTEM") alr.CircuitOrSystem = 1;
                        else if (stEx.ToUpper().Trim() == "CIRCUIT") alr.CircuitOrSystem = 2;
                        else if (stEx.ToUpper().Trim() == "CIRCUIT 1") alr.CircuitOrSystem = 3;
                        else if (stEx.ToUpper().Trim() == "CIRCUIT 2") alr.CircuitOrSystem = 4;
                        else if (stEx.ToUpper().Trim() == "CIRCUIT 3") alr.CircuitOrSystem = 5;
                        else if (stEx.ToUpper().Trim() == "CIRCUIT 4") alr.CircuitOrSystem = 6;
                        else if (stEx.ToUpper().Trim() == "CIRCUIT 5") alr.CircuitOrSystem = 7;
                        else if (stEx.ToUpper().Trim() == "CIRCUIT 6") alr.CircuitOrSystem = 8;
                        else if (stEx.ToUpper().Trim() == "CIRCUIT 7") alr.CircuitOrSystem = 9;
                        else if (stEx.ToUpper().Trim() == "CIRCUIT 8") alr.CircuitOrSystem = 10;
                    }
                    else
                        alr.CircuitOrSystem = 0;

                    if (dataGridViewAlarms.Columns[15].Visible)
                    {
                        alr.Compressors = (string)row.Cells[15].Value;
                        if (alr.Compressors == null) alr.Compressors = "-";
                    }
                    else
                        alr.Compressors = "-";

                    if (dataGridViewAlarms.Columns[16].Visible)
                    {
                        alr.FanOrPumpEvap = (string)row.Cells[16].Value;
                        if (alr.FanOrPumpEvap == null) alr.FanOrPumpEvap = "-";
                    }
                    else
                        alr.FanOrPumpEvap = "-";

                    if (dataGridViewAlarms.Columns[17].Visible)
                    {
                        alr.FanOrPumpCond = (string)row.Cells[17].Value;
                        if (alr.FanOrPumpCond == null) alr.FanOrPumpCond = "-";
                    }
                    else
                        alr.FanOrPumpCond = "-";

                    if (dataGridViewAlarms.Columns[18].Visible)
                    {
                        alr.Heaters = (string)row.Cells[18].Value;
                        if (alr.Heaters == null) alr.Heaters = "-";
                    }
                    else
                        alr.Heaters = "-";  
                }
                else
                {
                    // Caso particolare per le applicazioni a caldaia che non possiedono nessuna funzione di gestione di allarme
                    // specifico chiller
                    alr.CircuitOrSystem = 0;
                    alr.Compressors = string.Empty;
                    alr.FanOrPumpEvap = string.Empty;
                    alr.FanOrPumpCond = string.Empty;
                    alr.Heaters = string.Empty;
                }

                for (int j = 0; j < mcxData.LanguageList.Count; j++)
                {
                    ld = new LanguageDescription();
                    ld.LanguageID = GetLanguageCode(j);
                    // Translations are read by column index from m_AlarmFirstLanguageCol, one
                    // column per language, in the order of LanguageList.
                    ld.Description = (string)dataGridViewAlarms[m_AlarmFirstLanguageCol + j, i].Value;

                    alr.LanguageDescriptionList.Add(ld);
                }

                // Se variabile non è valida
                if (alr.VariableName == null || alr.VariableName == "")
                {
                    // A row without a variable name shows one error box per such row and is left
                    // out of AlarmList; the loop then goes on with the next row.
                    MessageBox.Show("Invalid alarm variable name", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                    mcxData.AlarmList.Add(alr);
            }
        }


        /// <summary>
        /// Refreshes the parameter list from the grid, then assigns Modbus addresses and runs three
        /// checks that only warn: the count of enabled parameters, duplicate labels and duplicate
        /// Modbus addresses. Nothing in mcxData is undone when a check fails.
        /// </summary>
        private void GetMcxData_Parameters()
        {
            int ind = 0;
	        
            /* ***************************************** */
            /* Aggiornamento mcxData a partire dalla GUI */
            /* ***************************************** */
            for (int k = 0; k < dataGridViewParam.RowCount; k++)
            {
                DataGridViewRow row = dataGridViewParam.Rows[k];
                // Each grid row carries its ParamID in Tag as a boxed int; the cast requires that,
                // and rows with a tag of 0 or less are not matched to any parameter.
                int tagID = (int)row.Tag;
                
                // Salvo esclusivamente righe abilitate

                if (row.Cells[ColumnValue.Index].Style.ForeColor != ColorTheme.DisabledParamStyle.ForeColor)
                {
                    // Rows whose value cell uses the disabled-parameter fore color never get here,
                    // so their parameters keep the values already held in mcxData.
                    if (tagID > 0)
                    {
                        ind = mcxData.ParamList.FindIndex(delegate(Parameter param)
                        {
                            return param.ParamID == tagID;
                        });
                        
                        if (ind >= 0)
                        {
                            Parameter prm = mcxData.ParamList[ind];
                            
                            // The parameter is reloaded through a ref local and stored back at the
                            // same index, so the list entry is replaced whether Parameter is a
                            // class or a struct.
                            ReloadParamRowData(row, ref prm);

                            mcxData.ParamList[ind] = prm;
                        }
                    }
                }
            }


            // *******************************
            // INDIRIZZI MODBUS PER PARAMETRI
            // *******************************
            AssignModbusAddress();

            // *********************************************
            // CONTROLLO: DECINE PARAMETRI ABILITATI PER VER
            // *********************************************
            int tot = 0;
            // Counts parameters that are enabled, valid for the current dependence and not status
            // variables, after the row refresh above.
            for (ind = 0; ind < mcxData.ParamList.Count; ind++)
                if (mcxData.ParamList[ind].Enabled && UsefulFunctions.IsValidForDependence(mcxData, mcxData.ParamList[ind].Dependence) && !mcxData.ParamList[ind].StatusVarSelected)
                    tot++;

            // More than 255 only warns, and only when AllowMoreThan255Params is off; with 260
            // counted parameters the message asks to disable 5.
            if (mcxData.AllowMoreThan255Params == false && tot > 255)
                MessageBox.Show("Too many enabled parameters! Please disable at least " + (tot - 255).ToString() + " parameters!", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            // *******************************
            // GUARDO CASI DUPLICAZIONE LABEL
            // *******************************
            int duplLabelInd = -1;
            // Each non-linked, non-status-variable parameter is compared with every earlier
            // parameter whose Link is -1; the first later index whose label repeats an earlier one
            // ends the search.
            for (int j = 1; j < mcxData.ParamList.Count; j++)
            {
                // Non controllo variabili di stato né parametri linkati
                if (mcxData.ParamList[j].Link < 0 && !mcxData.ParamList[j].StatusVarSelected)
                {
                    for (int i = 0; i < j; i++)
                    {
                        if (mcxData.ParamList[i].Label == mcxData.ParamList[j].Label &&
                            mcxData.ParamList[i].Link == -1 &&
                            !mcxData.ParamList[j].StatusVarSelected)
                        {
                            duplLabelInd = j;
                            break;
                        }
                    }

                    //esco se ho trovato almeno una duplicazione
                    if (duplLabelInd >= 0)
                    {
                        // La duplicazione viene segnalata solo con livello di permesso 4
                        if (m_PermissionLevel == 4)
                            MessageBox.Show("Label <" + mcxData.ParamList[duplLabelInd].Label + "> is duplicated in Parameter List!",
                                "Attention", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        // This break leaves the outer loop, so at most one label is reported per
                        // call, and only users at permission level 4 see it.
                        break;
                    }
                }
            }


            // ****************************************
            // GUARDO CASI DUPLICAZIONE MODBUS ADDRESS 
            // *****************************************
            int duplModbAddrInd = -1;
            // Same scan for Modbus addresses: linked parameters at j are skipped, only earlier
            // parameters with Link -1 count, and address 0 means unassigned so it never matches.
            for (int j = 1; j < mcxData.ParamList.Count; j++)
            {
                // Non per i parametri linkati (che non contano ai fini della duplicazione)
                if (mcxData.ParamList[j].Link >= 0)
                    continue;
                                    
                for (int i = 0; i < j; i++)
                {
                    if (mcxData.ParamList[j].ModbusIndex != 0 &&
                        mcxData.ParamList[i].ModbusIndex == mcxData.ParamList[j].ModbusIndex &&
                        mcxData.ParamList[i].Link == -1)
                    {
                        duplModbAddrInd = j;
                        break;
                    }
                }
    
                // Esco se ho trovato almeno una duplicazione
                if (duplModbAddrInd >= 0)
                {
                    // The return below ends the method after the first duplicate address, so only
                    // one message appears per call.
                    MessageBox.Show("Parameter <" + mcxData.ParamList[duplModbAddrInd].Label + ">: Modbus Address is duplicated in Parameter List!",
                        "Attention", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                    // Basta una sola notifica: alla prima duplicazione trovata esco
                    return;
                }
            }
        }


        /// <summary>
        /// Copies every editable field of one parameter row into p. Most empty cells get neutral
        /// values (empty strings, 0, S16), but the history and EDF read-only cells at the end are
        /// unboxed directly as bool.
        /// </summary>
        private void ReloadParamRowData(DataGridViewRow gridRow, ref Parameter p)
        {
            if (gridRow.Cells[ColumnLabel.Index].Value != null)
                p.Label = (string)gridRow.Cells[ColumnLabel.Index].Value; 
            else
                p.Label = string.Empty;

            if (gridRow.Cells[ColumnDescr.Index].Value != null)
                p.Description = (string)gridRow.Cells[ColumnDescr.Index].Value; 
            else
                p.Description = string.Empty;

            // Estrazione dei valori Min e Max
            if (gridRow.Cells[ColumnParDecimals.Index].Value != null)
                p.Decimals = System.Convert.ToByte((string)gridRow.Cells[ColumnParDecimals.Index].Value);
            else
                p.Decimals = 0;

            // Min and Max are switched to a dot as decimal separator before CheckParameterValue,
            // so 1,5 typed under a culture using a comma becomes 1.5.
            if (gridRow.Cells[ColumnParMin.Index].Value != null)
            {
                string st = (string)gridRow.Cells[ColumnParMin.Index].Value;
                //Uso il separatore globale
                st = st.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");
                p.Min = CheckParameterValue(st);
            }
            else
                p.Min = string.Empty;

            if (gridRow.Cells[ColumnParMax.Index].Value != null)
            {
                string st = (string)gridRow.Cells[ColumnParMax.Index].Value;
                //Uso il separatore globale
                st = st.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");
                p.Max = CheckParameterValue(st);
            }
            else
                p.Max = string.Empty;

            // DefaultValue
            if (gridRow.Cells[ColumnValue.Index].Value != null)
            {
                string st = string.Empty;
                st = (string)gridRow.Cells[ColumnValue.Index].Value;

                // Ho scoperto che p.DefaultValue e' utilizzato sia in caso di campi complessi che non
                // infatti nella stringa viene passato il nome del campo da modificare
                // devo gestire questo aspetto pero'
                // Caso particolare stringa ADD = 
                int ind = st.IndexOf("=");
                if (ind > 0)
                {
                    // A value containing an equals sign keeps only the text before it, minus the
                    // character just before it, then trimmed: ADD = 5 leaves ADD. An equals sign
                    // at position 0 does not take this path.
                    p.DefaultValue = st.Substring(0, ind - 1).Trim();
                }
                else
                {
                    //Separatore virgola per numeri non enum
                    st = st.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");
                    p.DefaultValue = st;
                }
            }
            else
                p.DefaultValue = "0";
    
            // Unita' di misura
            if (gridRow.Cells[ColumnUnit.Index].Value != null)
                p.Unit = (string)gridRow.Cells[ColumnUnit.Index].Value; 
            else
                p.Unit = string.Empty;

            // Livello di accesso
            p.Level = LevelEnum.GetItemIndex((string)gridRow.Cells[COL_LEVEL_ID].Value);
            // Level and RW both come from the same level cell through LevelEnum, keyed by its
            // text.
            p.RW = LevelEnum.GetItemRW((string)gridRow.Cells[COL_LEVEL_ID].Value);

            // Abilitazione
            p.Enabled = Convert.ToBoolean(gridRow.Cells[COL_ENABLED_ID].Value);
            
            // Wrbile in ON o OFF
            p.WritebleInOn = Convert.ToBoolean(gridRow.Cells[COL_WRIT_IN_ON_ID].Value);
            
            if (gridRow.Cells[COL_VISIB_ID].Value != null)
            {
                string st = string.Empty;
                // The visibility rule is trimmed, standardized and translated against
                // mcxData.ParamList into st; unlike the DO visibility, an empty result stays an
                // empty string here.
                string stParRef = ((string)gridRow.Cells[COL_VISIB_ID].Value).Trim();
                stParRef = ConversionBasic.StandardizeRule(stParRef);

                ConversionBasic.TranslateRule(mcxData.ParamList, stParRef, 0, ref st);
                p.Visibility = st;
            }
            else
                p.Visibility = string.Empty;

            // A non-empty enum list turns the parameter into an enum: the block below forces
            // Decimals to 0 and Unit to empty and rebuilds Min and Max from the list.
            if (gridRow.Cells[ColumnEnumList.Index].Value != null)
                p.TextValues = Conversion.NormalizeEnumList((string)gridRow.Cells[ColumnEnumList.Index].Value);
            else
                p.TextValues = "";

            // Se sono valori di tipo Enum, il Min e Max li imposto io partendo da TextValues
            if (p.TextValues != "")
            {
                // Devo anche forzare Unit e Decimal in quanto NON utilizzabili con stringe enum
                p.Decimals = 0;
                p.Unit = "";

                // Forzo a mano min e max
                int lmin = 0;
                int lmax = 0;
                // Min and Max start at 0, so the range always includes 0: StartIndex values 1, 2
                // and 3 give Min 0 and Max 3; a null split result leaves both at 0.
                List<ParamTextValue> ptvList = Conversion.SplitEnumList(p.TextValues);
                if (ptvList != null)
                {
                    foreach (ParamTextValue ptv in ptvList)
                    {
                        if (ptv.StartIndex < lmin)
                            lmin = ptv.StartIndex;
                        if (ptv.StartIndex > lmax)
                            lmax = ptv.StartIndex;
                    }
                }

                p.Min = lmin.ToString();
                p.Max = lmax.ToString();
            }

            p.AvoidBackup = Convert.ToBoolean(gridRow.Cells[AvoidBackupColumn.Index].Value);

            // Broadcast (sistemo come campo numerico da 0 a 3)
            if (gridRow.Cells[COL_BROADCAST_ID].Value != null)
                p.Broadcast = Convert.ToByte((string)gridRow.Cells[COL_BROADCAST_ID].Value);
            else
                p.Broadcast = 0;
            
            // Note
            if (gridRow.Cells[COL_NOTES_ID].Value != null)
                p.Notes = (string)gridRow.Cells[COL_NOTES_ID].Value; 
            else
                p.Notes = string.Empty;

            p.StatusVarSelected = Convert.ToBoolean(gridRow.Cells[COL_STATUS_VAR_ID].Value);

            // Indirizzo modbus
            if (gridRow.Cells[ColumnModbusAddr.Index].Value != null)
            {
                // An address that does not parse becomes 0, which AssignModbusAddress treats as
                // unassigned in manual mode.
                string st = (string)gridRow.Cells[ColumnModbusAddr.Index].Value;
                int j;
                int.TryParse(st, out j);
                p.ModbusIndex = j;
            }
            else
                p.ModbusIndex = 0;

            // I campi sottostanti non hanno senso di esistere se non per la Wiper che serve una cosa che esiste da qui
            if (gridRow.Cells[COL_DATA_TYPE_ID].Value != null)
                p.VarType = (string)gridRow.Cells[COL_DATA_TYPE_ID].Value;
            else
                p.VarType = "S16";

            p.GatewaySelected = Convert.ToBoolean(gridRow.Cells[COL_GATEWAY_ID].Value);


            if (gridRow.Cells[ColumnFunctionality.Index].Value != null)
                p.Dependence = (string)gridRow.Cells[ColumnFunctionality.Index].Value;
            else
                p.Dependence = string.Empty;

            if (gridRow.Cells[ColumnVarName.Index].Value != null)
                p.VariableName = (string)gridRow.Cells[ColumnVarName.Index].Value;
            else
                p.VariableName = string.Empty;
            
            // Traduzioni
            p.LanguageDescriptionList.Clear();
            // The translation list is cleared and refilled, one entry per language starting at
            // m_ParamFirstLanguageCol; the enum translations sit in the next block of columns,
            // after all description columns.
            for (int j = 0; j < mcxData.LanguageList.Count; j++)
            {
                LanguageDescription ld = new LanguageDescription();
                ld.LanguageID = GetLanguageCode(j);
                if (gridRow.Cells[m_ParamFirstLanguageCol + j].Value != null)
                    ld.Description = (string)gridRow.Cells[m_ParamFirstLanguageCol + j].Value;
                else
                    ld.Description = string.Empty;
                p.LanguageDescriptionList.Add(ld);
            }

            // Traduzioni TextValue --> Solo per parametri di tipo enum
            if (p.TextValues != "")
            {
                p.LanguageTextValueList = new List<LanguageDescription>();
                for (int j = 0; j < mcxData.LanguageList.Count; j++)
                {
                    LanguageDescription ld = new LanguageDescription();
                    ld.LanguageID = GetLanguageCode(j);
                    // The translated enum column for language j is m_ParamFirstLanguageCol +
                    // LanguageList.Count + j; with 3 languages and a first column of 20, language
                    // 1 reads column 24.
                    if (gridRow.Cells[m_ParamFirstLanguageCol + mcxData.LanguageList.Count + j].Value != null)
                        ld.Description = Conversion.NormalizeTranslatedEnumList(p.TextValues, (string)gridRow.Cells[m_ParamFirstLanguageCol + mcxData.LanguageList.Count + j].Value);
                    else
                        ld.Description = string.Empty;
                    p.LanguageTextValueList.Add(ld);
                }
            }
            else
                // Per evitare scritture inutili in XML
                p.LanguageTextValueList = null;


            // These cells are cast directly, so the bool cells must hold non-null bools; an empty
            // EDF XML tag is turned into null.
            p.AutoHistoryMode = (bool)gridRow.Cells[ColumnHistory.Index].Value ? 1 : 0;
            p.EDFGroup = (string)gridRow.Cells[ColumnEDFGroup.Index].Value;
            p.EDFForceRO = (bool)gridRow.Cells[ColumnEDFRO.Index].Value;
            p.EDFXmlTag = (string)gridRow.Cells[ColumnEDFXmlTag.Index].Value;
            if (p.EDFXmlTag == "") p.EDFXmlTag = null;
            p.EDFAppMode = (string)gridRow.Cells[ColumnEDFAppMode.Index].Value;
        }


        /// <summary>Dato un riferimento alla singola row di dataGridViewParam
        ///          utilizza il codice per identificare il parametro
        ///          corrispondente in mcxData e ne aggiorna i valori
        ///          col contenuto della GridRow
        /// </summary>
        private Parameter ReloadParamRowData(DataGridViewRow gridRow)
        {
            // Returns null when the row's tag is not positive or no parameter has that ParamID;
            // otherwise returns the reloaded parameter after writing it back into the list.
            Parameter par = null;

            int tagID = (int)gridRow.Tag;
            if (tagID > 0)
            {
                int i = 0;
                
                for (i = 0; mcxData.ParamList.Count > i; i++)
                {
                    if (mcxData.ParamList[i].ParamID == tagID)
                    {
                        par = mcxData.ParamList[i];
                        
                        ReloadParamRowData(gridRow, ref par);

                        mcxData.ParamList[i] = par;
                        
                        return par;
                    }
                }
            }

            return par;
        }


        /// <summary>
        /// Walks ParamList in order and gives addresses to non-linked parameters, with two running
        /// counters starting at BaseParamIndex and BaseStatusVarIndex. Auto mode applies when
        /// addresses are not editable for ordinary parameters, or when AutoAssignStatusVarAddr is
        /// set for status variables; otherwise only parameters without an address get the next free
        /// one.
        /// </summary>
        private void AssignModbusAddress()
        {
            int AddrReadInd = mcxData.BaseParamIndex;
            int AddrReadVar = mcxData.BaseStatusVarIndex;

            for (int i = 0; i < mcxData.ParamList.Count; i++)
            {
                Parameter prm = mcxData.ParamList[i];

                if (prm.Link != -1)
                    continue;


                int ind; //ind interno
                int sum = 1;
                // Types of 4 or more bytes take two registers. With BaseParamIndex 100, a smaller
                // parameter takes 100 and gets ModbusIndex 101, a following 4-byte one takes 101
                // and gets 102, and the next starts at 103.
                if (TypeEnum.GetTypeByteSize(prm.VarType) >= 4)
                    sum = 2;
    
                if ((!mcxData.ParameterModbusAddressEditable && !prm.StatusVarSelected) ||
                    (mcxData.AutoAssignStatusVarAddr && prm.StatusVarSelected)
                   )
                {
                    // AUTO
                    if (UsefulFunctions.IsValidForDependence(mcxData, prm.Dependence))
                    {
                        // Status variables share the parameter counter when BaseStatusVarIndex is
                        // 0.
                        if (!prm.StatusVarSelected || mcxData.BaseStatusVarIndex == 0)
                        {
                            ind = AddrReadInd;
                            AddrReadInd += sum;
                        }
                        else
                        {                        
                            ind = AddrReadVar;
                            AddrReadVar += sum;
                        }
                    }
                    else
                    {
                        // A parameter not valid for the current dependence gets -1, stored as
                        // ModbusIndex 0, and advances neither counter.
                        ind = -1; //parametro abilitato non per questa forma
                    }

                    prm.ModbusIndex = ind + 1;
                }
                else
                {
                    // MANUALE

                    // Assegnerò l'indirizzo modbus in questo caso solo se il parametro in esame
                    // non ha alcun indirizzo assegnato (per permettere l'inserimento di nuovi parametri)

                    if (prm.ModbusIndex <= 0)
                    {
                        // The search result gets 1 added here: with BaseParamIndex 100 and one
                        // ordinary parameter under 4 bytes at ModbusIndex 101, the search returns
                        // 102 and this parameter gets 103.
                        int newAddr = FindNextAvailableModbusAddress(prm.StatusVarSelected);
                        prm.ModbusIndex = newAddr + 1;
                    }
                }
            }
        }


        /// <summary>Reset degli indirizzi modbus per tutti i parametri.
        ///          Fingendo di trovarsi in modalità automatica, a prescindere dai
        ///          parametri attuali setto i valori per tutti i Modbus address in
        ///          maniera automatica
        /// </summary>
        private void ResetModbusAddressForAllParameters()
        {
            // Partendo dai valori di basse come in modalità automatica, ma
            // forzando sempre a prescindere dal valore attuale

            int AddrReadInd = mcxData.BaseParamIndex;
            // Unlike AssignModbusAddress, dependence and manual mode are ignored: every non-linked
            // parameter is numbered from the bases, overwriting any address already set.
            int AddrReadVar = mcxData.BaseStatusVarIndex;

            for (int i = 0; i < mcxData.ParamList.Count; i++)
            {
                Parameter prm = mcxData.ParamList[i];

                if(prm.Link != -1)
                    continue;

                int ind; //ind interno
                int sum = 1;
                if (TypeEnum.GetTypeByteSize(prm.VarType) >= 4)
                    sum = 2;

                // Same counter choice, and the same two-register step for 4-byte types, as in
                // automatic assignment.
                if (!prm.StatusVarSelected || mcxData.BaseStatusVarIndex == 0)
                {
                    ind = AddrReadInd;
                    AddrReadInd += sum;
                }
                else
                {                        
                    ind = AddrReadVar;
                    AddrReadVar += sum;
                }
    
                prm.ModbusIndex = ind + 1;
            }
        }


        /// <summary>Cerca il prossimo indirizzo Modus libero in base
        ///          a solo parametro o solo var di stato
        /// </summary>
        /// <returns></returns>
        private int FindNextAvailableModbusAddress(bool StatusVar)
        {
            // Starts at the base for the requested kind and moves past every same-kind, non-linked
            // parameter whose address is at or above the current candidate, one more for 4-byte
            // types. The scan follows list order, so a parameter skipped earlier is not checked
            // again after the candidate moves.
            int avail;
            if (StatusVar)
                avail = mcxData.BaseStatusVarIndex;
            else
                avail = mcxData.BaseParamIndex;

            foreach (Parameter prm in mcxData.ParamList)
            {
                // I parametri linkati li salto, per convenzione
                if (prm.Link != -1)
                    continue;

                // Deve essere un valore dello stesso tipo (SV o NON SV)
                // e >= al valore disponibile attuale
                if (prm.StatusVarSelected == StatusVar && prm.ModbusIndex >= avail)
                {
                    avail = prm.ModbusIndex + 1;

                    // Se è una word lo incremento di uno in piu'
                    if (TypeEnum.GetTypeByteSize(prm.VarType) >= 4)
                        avail++;
                }
            }

            return avail;
        }


        /// <summary>
        /// Pads each menu's translation list to the number of languages with empty entries, then
        /// sets each LanguageID up to that number from GetLanguageCode; entries beyond the language
        /// count are left as they are.
        /// </summary>
        private void UpgradeLanguageCodesMcxData_Menu()
        {
            for(int i = 0; i < mcxData.MenuList.Count; i++)
            {
                for(int j = 0; j < mcxData.LanguageList.Count; j++)
                {
                    if (j >= mcxData.MenuList[i].LanguageDescriptionList.Count)
                    {
                        LanguageDescription ld = new LanguageDescription();

                        ld.LanguageID = string.Empty;
                        ld.Description = string.Empty;

                        //aggiungo
                        mcxData.MenuList[i].LanguageDescriptionList.Add(ld);
                    }

                    //assegno
                    mcxData.MenuList[i].LanguageDescriptionList[j].LanguageID = GetLanguageCode(j);
                }
            }
        }
        
        /// <summary>
        /// Copies the enabled flag (column 1) and value (column 2) of each define, matching grid
        /// row j to DefineList[j], so the grid needs at least as many rows as DefineList; a null
        /// value becomes an empty string.
        /// </summary>
        private void GetMcxData_Functionalities()
        {
            string stValue = string.Empty;

            if (mcxData.DefineList.Count > 0)
            {
                for (int j = 0; j < mcxData.DefineList.Count; j++)
                {
                    mcxData.DefineList[j].Enabled = Convert.ToBoolean(dataGridViewFunctionalities[1, j].Value);
                    stValue = (string)dataGridViewFunctionalities[2, j].Value;
                    if (stValue == null) stValue = string.Empty;

                    mcxData.DefineList[j].Value = stValue;
                }
            }
        }

        
        /// <summary>
        /// Writes mcxData as indented UTF-8 XML to filename under the en-US culture, so numbers are
        /// formatted the same whatever the user's culture, then restores the previous culture.
        /// </summary>
        private void SaveClassToXml(string filename)
        {
            CultureInfo savedCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US", false);

            XmlTextWriter t = null;
            try
            {
                t = new XmlTextWriter(filename, Encoding.UTF8);
                t.Formatting = Formatting.Indented;
                t.Indentation = 4;
                XmlSerializer s = new XmlSerializer(typeof(EldaNixData));
                s.Serialize(t, mcxData);

                //Serializzo in memoria per memorizzare il file informativo del risultati da presentare all'utente finale
                XmlSerializer u = new XmlSerializer(typeof(EldaNixData));
                // A second serialization into a new MemoryStream keeps the last saved content in
                // mcxMemoryLast; the stream's position is left at its end after writing.
                mcxMemoryLast = new MemoryStream();
                u.Serialize(mcxMemoryLast, mcxData);
            }
            catch (Exception ex)
            {
                // Failures are reported only through a message box and not rethrown; because the
                // exception is caught, the culture restore after the block still runs.
                MessageBox.Show("Serialize: " + ex.Message);
            }
            finally
            {
                // The writer is closed in finally so the file handle is released even when
                // serialization fails.
                if (t != null)
                    t.Close();
            }
            System.Threading.Thread.CurrentThread.CurrentCulture = savedCulture;
        }
    }
}
