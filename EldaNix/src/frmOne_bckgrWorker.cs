/*
 * Reads device values for the form's parameter, alarm and I/O grids, draws them as they arrive,
 * and writes edited I/O cells. Each ...StartReading method builds a list: Parameter objects for
 * the parameter and I/O grids, or comDataRec register records for alarms. When the connection is
 * ready, it passes that list with a list type to OemToolPartialFrmOne_commRead. The two read loops
 * fetch each entry through MykDll.Instance.ReadParam, convert the raw 32-bit value by its variable
 * type and report the updated object through _commBackgroundWorker.ReportProgress, stopping at the
 * first failed read or on cancellation. The ProgressChanged handlers take that object back, store
 * it into mcxData where needed and redraw the matching row; the I/O handlers index the
 * _IOReadingList field set by the latest I/O StartReading call, and the *_write methods map an
 * edited column to a variable name for commBackgroundWorker_IOWriteHelper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using EldaNix.OEMTool.Com;
using static EldaNix.OEMTool.OEMToolComm;
using EldaNix.OEMTool.Utilities;
using EldaNix.OEMTool.Models;

namespace EldaNix
{
    public partial class frmOne : Form
    {

        // -------------------- COMM ---------------------
        private void commUpdateParameterReadList(DoWorkEventArgs e, List<Parameter> parameterReadList, BackgroundWorker worker)
        {
            {
                // Reads each parameter in turn from the connected device and stores the result as
                // the parameter's display string. Each successful read is reported as progress so
                // the grid can redraw it. The loop ends early, leaving later parameters unread,
                // when cancellation is requested (e.Cancel is then set so the worker run counts as
                // cancelled) or as soon as any read fails.
                foreach (Parameter Param in parameterReadList)
                {
                    if (worker.CancellationPending == true)
                    {
                        e.Cancel = true;
                        break;
                    }
                    else
                    {
                        // The record starts with the parameter's current value and its type; only
                        // _value is replaced after a good read, so the type given here decides how
                        // the raw register is converted.
                        double read_value = UtilityParam.getIntValueFromParameter(Param);
                        comDataRec dataRec = new comDataRec(Param.ModbusIndex, Param.VarType, read_value);

                        uint param_value = 0;

                        // ModbusIndex 0 marks a parameter with no register; it is passed over
                        // without touching the error count, and because the address sent is
                        // ModbusIndex - 1, skipping it also keeps the ushort cast from wrapping -1
                        // to 65535.
                        if (Param.ModbusIndex == 0) continue;
                        // Addresses sent to the DLL are zero-based while ModbusIndex is one-based:
                        // a parameter with ModbusIndex 120 is read from address 119.
                        // _addrConnected must lie between 0 and 255, as Convert.ToByte throws
                        // OverflowException outside that range.
                        bool isRead = MykDll.Instance.ReadParam(Convert.ToByte(_addrConnected), (ushort)(Param.ModbusIndex - 1), ref param_value);

                        if (isRead == false)
                        {
                            // A failed read counts one READ error against this parameter and ends
                            // the whole pass, so no later parameter is read until the next pass is
                            // started.
                            commIncrCommError(ComDirection.READ, Param);
                            break;
                        }

                        // The raw unsigned value is reinterpreted by VarType; the comDataRec loop
                        // below uses the same conversion, so both paths read registers the same
                        // way.
                        dataRec._value = UtilityParam.convertUIntToDouble(Param.VarType, param_value);

                        // SmartData
                        string str_Val = UtilityParam.convertIntValueToString(Param, dataRec._value.ToString());
                        // DefaultValue is overwritten with the formatted read value, so after a
                        // pass the model holds what the device reported rather than its earlier
                        // value.
                        Param.DefaultValue = str_Val;

                        // Drawing
                        if (Param != null)
                            _commBackgroundWorker.ReportProgress(0, Param);
                        commResetCommError();
                    }
                }
            }
        }
        /// <summary>
        /// Same pass as above for bare register records, as built for the alarm grid: address and
        /// type come from the record itself, the converted value is written back into it, and the
        /// record object is what the ProgressChanged handler receives. There is no ModbusIndex 0
        /// check here, so each record is expected to carry an address of at least 1.
        /// </summary>
        void commUpdateCommDataRecReadList(DoWorkEventArgs e, List<comDataRec> parameterReadList, BackgroundWorker worker)
        {
            {
                foreach (comDataRec dataRec in parameterReadList)
                {
                    if (worker.CancellationPending == true)
                    {
                        e.Cancel = true;
                        break;
                    }
                    else
                    {
                        uint param_value = 0;

                        bool isRead = MykDll.Instance.ReadParam(Convert.ToByte(_addrConnected), (ushort)(dataRec._addr - 1), ref param_value);

                        if (isRead == false)
                        {
                            // No Parameter exists for a bare register, so the error is counted
                            // with null.
                            commIncrCommError(ComDirection.READ, null);
                            break;
                        }

                        dataRec._value = UtilityParam.convertUIntToDouble(dataRec._type, param_value);

                        // Drawing
                        _commBackgroundWorker.ReportProgress(0, dataRec);
                        commResetCommError();
                    }
                }
            }
        }

        /// <summary>
        /// Runs for each Parameter reported by the read loop. The parameter must still be in
        /// mcxData.ParamList (matched by ParamID) and have a row in the grid; a row that
        /// commBackgroundWorker_ignoreCurrentRow flags for the value column is left as it is, so
        /// the incoming value does not overwrite it.
        /// </summary>
        void commBackgroundWorker_ParamGrid_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            Parameter Param = e.UserState as Parameter;
            if (Param == null) return;

            Parameter tmpParam = mcxData.ParamList.Find(r => r.ParamID == Param.ParamID);
            if (tmpParam != null)
            {
                int row_index = FindParameterRow(Param.ParamID);
                if (commBackgroundWorker_ignoreCurrentRow(dataGridViewParam, row_index, ColumnValue.Index)) {

                    return;
                }

                // FindParameterRow's result is used directly as a Rows index, so it is checked
                // against both ends; an index outside the grid would throw
                // ArgumentOutOfRangeException.
                if (row_index < dataGridViewParam.Rows.Count && row_index >= 0)
                {
                    DataGridViewRow row = dataGridViewParam.Rows[row_index];

                    // The state is ONLINE_READING only while this row is drawn and the change
                    // handler runs, and is set back to ONLINE_IDLE afterwards, so everything
                    // called from here sees the change as coming from a device read.
                    _curOnlineModeState = ONLINE_MODE_STATE.ONLINE_READING;
                    // Mono raises CellValueChanged also for an equal value, so a forced draw ran
                    // the handler at the first cell drawn, and it reloaded the row's old value;
                    // the handler runs once the row is drawn, when the value shown changed.
                    object shownValue = row.Cells[ColumnValue.Index].Value;
                    DrawSingleParameter(row, Param);
                    // Equals compares the boxed cell values by content; == on two object
                    // references would treat two equal numbers as different and run the handler
                    // every time.
                    if (!Equals(shownValue, row.Cells[ColumnValue.Index].Value))
                        dataGridViewParam_CellValueChanged_Handler(row_index, ColumnValue.Index, true);
                    _curOnlineModeState = ONLINE_MODE_STATE.ONLINE_IDLE;

                }
            }
        }

        #region Parameter Grid

        /// <summary>
        /// Walks every parameter grid row and hands each parameter that mcxData knows, together
        /// with the list, to dataGridViewParamCheckVisible; the list is changed only through that
        /// call. Each row's Tag must hold a boxed int, because the unboxing cast throws for null or
        /// any other type. Rows with an ID of 0 or below are passed over.
        /// </summary>
        void dataGidViewGenerateParameterList(ref List<Parameter> ParamList2Read)
        {
            for (int i = 0; i < dataGridViewParam.Rows.Count; i++)
            {
                DataGridViewRow row = dataGridViewParam.Rows[i];
                int param_id = (int)row.Tag;
                if (param_id > 0)
                {
                    Parameter Param = mcxData.getParameterFromID(param_id);
                    if (Param != null)
                    {
                        dataGridViewParamCheckVisible(ParamList2Read, ref Param);
                    }
                }
            }
        }


        /// <summary>
        /// Starts a read of the parameter grid: resets _paramEditingWaitingCounter and gathers the
        /// parameters. It calls OemToolPartialFrmOne_commRead only when the list is not empty and
        /// isConnectionReady() returns true; otherwise nothing is started.
        /// </summary>
        void dataGridViewStartReading()
        {
            _paramEditingWaitingCounter = 0;
            List<Parameter> parameterReadList = new List<Parameter>();

            dataGidViewGenerateParameterList(ref parameterReadList);

            if (parameterReadList.Count <= 0) return;

            if (isConnectionReady())
            {
                OemToolPartialFrmOne_commRead<Parameter>(parameterReadList, LIST2READ_TYPE.PARAM_GRID_LIST);
            }
        }

        #endregion

        #region Alarm Grid

        // Fonction Callback
        void commBackgroundWorker_AlarmGrid_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

            // Colours the live-status cell of each alarm row whose register matches the record
            // just read. Records arriving while another list type is being read are ignored, since
            // the match below compares nothing but the register address.
            comDataRec dataRec = e.UserState as comDataRec;
            if (dataRec == null) return;


            if (_curList2ReadType != LIST2READ_TYPE.ALARM_LIST) return;

            for (int i = 0; i < dataGridViewAlarms.RowCount; i++)
            {
                Alarm alarm;
                int bitIndex = 0;
                DataGridViewRow row = dataGridViewAlarms.Rows[i];
                // Rows without a Tag are skipped; a non-null Tag must be an Alarm, as this cast
                // sits outside the try below and an invalid cast would leave the handler.
                if (row.Tag != null)
                    alarm = (Alarm)row.Tag;
                else
                    continue;

                // Any exception inside this block is swallowed, leaving this row's colour as it
                // was and moving on to the next row.
                try
                {
                    // Convert.ToInt32 rounds the double to the nearest integer, with halves going
                    // to even. A value beyond int range, such as 3000000000, throws
                    // OverflowException, and the catch then skips the row.
                    int value = Convert.ToInt32(dataRec._value);
                    int modbusIndex32 = alarm.ModbusIndex32;

                    // Packed-array exports use ModbusBit, otherwise ModbusBit32. When
                    // Use16bitAlarmRegisters is set, both register and bit switch to the 16-bit
                    // pair whatever the export mode, matching the U16 records built in
                    // alarmGridViewGeneratecomDataRecList.
                    if (mcxData.ExportAlarmsAsPackedArray)
                        bitIndex = alarm.ModbusBit; else
                        bitIndex = alarm.ModbusBit32;

                    if (mcxData.Use16bitAlarmRegisters)
                    {
                        modbusIndex32 = alarm.ModbusIndex;
                        bitIndex = alarm.ModbusBit;
                    }

                    if (modbusIndex32 == dataRec._addr)
                    {
                        // getNormalBitValue reduces the register to the state of one bit. Only the
                        // result 1 paints the alarm colour and any other result restores the
                        // read-only colour, so an alarm that has cleared loses its highlight on
                        // the next read.
                        value = UtilityBit.getNormalBitValue(bitIndex, value);
                        if (value == 1)
                        {
                            row.Cells[AlarmLiveStatus.Index].Style.BackColor = TColorTheme.ColorTheme.HasAlarm;
                        }
                        else
                        {
                            row.Cells[AlarmLiveStatus.Index].Style.BackColor = TColorTheme.ColorTheme.ReadOnlyCellColor;
                        }
                        // Mono doesn't repaint a cell for its new colour by itself.
                        dataGridViewAlarms.InvalidateCell(row.Cells[AlarmLiveStatus.Index]);
                    }
                }
                catch (Exception)
                {

                }
            }

        }


        /// <summary>
        /// Builds one read record per alarm register rather than per alarm, since several alarms
        /// share a register as separate bits. Only consecutive repeats are merged: alarms on 32-bit
        /// registers 10, 10, 11, 10 give records for 10, 11 and 10, so the order returned by
        /// GetAlarmList decides how many reads are made. currentIndex32 starts at 0, so an alarm on
        /// register 0 produces no record.
        /// </summary>
        void alarmGridViewGeneratecomDataRecList(ref List<comDataRec> comDataRecList2Read)
        {
            TAppModelTemplate model = new TAppModelTemplate(mcxData);
            List<Alarm> alarmList = model.GetAlarmList();

            int currentIndex32 = 0;
            foreach (Alarm alarm in alarmList)
            {
                // The register field and type follow Use16bitAlarmRegisters, the same switch the
                // alarm handler uses to choose which register to match, so records and matching
                // agree; the starting value 0 is replaced by the read.
                if (mcxData.Use16bitAlarmRegisters)
                {
                    if (currentIndex32 != alarm.ModbusIndex)
                    {
                        comDataRecList2Read.Add(new comDataRec(alarm.ModbusIndex, "U16", 0));
                        currentIndex32 = alarm.ModbusIndex;

                    }
                }
                else
                {
                    if (currentIndex32 != alarm.ModbusIndex32)
                    {
                        comDataRecList2Read.Add(new comDataRec(alarm.ModbusIndex32, "U32", 0));
                        currentIndex32 = alarm.ModbusIndex32;
                    }
                }

            }

        }

        /// <summary>
        /// Starts an alarm read with the register records; as with the parameter grid, nothing
        /// starts for an empty list or when isConnectionReady() is false.
        /// </summary>
        void alarmGridViewStartReading()
        {
            List<comDataRec> comDataRecList2Read = new List<comDataRec>();

            alarmGridViewGeneratecomDataRecList(ref comDataRecList2Read);

            if (comDataRecList2Read.Count <= 0) return;

            if (isConnectionReady())
            {
                OemToolPartialFrmOne_commRead<comDataRec>(comDataRecList2Read, LIST2READ_TYPE.ALARM_LIST);
            }
        }
        #endregion

        #region DI Functions

        void commBackgroundWorker_DIGrid_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

            // Handles one DI Parameter reported by the read loop. It locates the parameter in
            // _IOReadingList, stores its value into the digital input model of mcxData, redraws
            // that one DI config row and refreshes the DI function grid. _IOReadingList must be
            // the list passed to the current read, because the index found in it addresses both
            // the list and the grid rows.
            Parameter Param = e.UserState as Parameter;
            if (Param == null || _IOReadingList == null) return;

            string fieldName = Param.VariableName;
            int iParam = 0;

            // column_index is -1 for variables other than DIConfigFn and DIConfigPol and is passed
            // on as it is.
            int column_index = commBackgroundWorker_DIFindColumn(Param);
            // Only the index set through ref is used below; the returned Parameter is not read.
            Parameter parameter = UtilityParam.FindIOParamAndIndex(_IOReadingList, Param, ref iParam);

            // For a row flagged for this column, neither the model nor the grid is updated.
            if (commBackgroundWorker_ignoreCurrentRow(this.dataGridViewDIConfig, iParam, column_index)) return;


            // --- Patch to manage the attribution of Parameter found with tag VariableName to the proper 
            // index in the DataGridview
            if (mcxData.ApplicationTypeE < APPLICATION_TYPE.PROCESS_TANGO_OBD)
            {
                // For application types below PROCESS_TANGO_OBD, the list index is replaced by the
                // position of the DIConfigList entry with the same VariableName, and the value is
                // stored as DIValueInt. Example: list entry 2 whose name equals DIConfigList[5]
                // updates config 5 and redraws row 5. If no entry matches, the list index and the
                // original field name stay.
                for (int i = 0; i < mcxData.DigitalInputInstance.DIConfigList.Count; i++)
                {
                    if (_IOReadingList[iParam].VariableName == mcxData.DigitalInputInstance.DIConfigList[i].VariableName)
                    {
                        iParam = i;
                        fieldName = "DIValueInt";
                        break;
                    }
                }

            }

            // Any exception ends the handler without a message; if setIOConfigValue succeeded
            // first, the model keeps the new value even when the draw fails.
            try
            {

                // Only indices below AvailableDigitalInputNumber are stored and drawn, except
                // parameters whose ArraySize is NUMBER_VIRTUAL_DI, which pass whatever their
                // index.
                if (iParam < mcxData.DigitalInputInstance.AvailableDigitalInputNumber || Param.ArraySize == "NUMBER_VIRTUAL_DI")
                {
                    UtilityIOParam.setIOConfigValue(fieldName, iParam, Param, mcxData);

                    // Drawing
                    int nIndex = 0;
                    // Rows are counted to reach row iParam, and the loop stops after drawing it,
                    // so at most one row is drawn per report.
                    foreach (DataGridViewRow row in this.dataGridViewDIConfig.Rows)
                    {
                        if (iParam == nIndex)
                        {
                            // ONLINE_READING and the cleared m_ChangeValueGridConfigIO flag last
                            // only for the row draw and are restored inside the lock, so other
                            // code taking _LockerUpdateIOConfig sees them only at their idle
                            // values.
                            lock (_LockerUpdateIOConfig)
                            {
                                _curOnlineModeState = ONLINE_MODE_STATE.ONLINE_READING;
                                m_ChangeValueGridConfigIO = false;
                                nIndex = frmOne_DIConfigGridDrawRow(nIndex, row);
                                m_ChangeValueGridConfigIO = true;
                                _curOnlineModeState = ONLINE_MODE_STATE.ONLINE_IDLE;
                            }
                            RefreshAppearanceAfterValueEditForIO(dataGridViewDIFunctions, mcxData.DigitalInputInstance.DIFunctionList);
                            break;
                        }
                        nIndex++;
                    }


                }
            }
            catch
            {

            }

        }



        void DIGridViewStartReading()
        {
            // Builds the DI read list into the shared _IOReadingList, which the DI ProgressChanged
            // handler later indexes. The list is first generated from
            // UtilityIOParam.DIParamString. It is rebuilt from the variable names in DIConfigList
            // only when that yields nothing and the application type is below PROCESS_TANGO_OBD;
            // if the list is still empty, no read starts.
            _paramEditingWaitingCounter = 0;


            _IOReadingList = ParameterListGenerator.GenerateIOParameterList(mcxData, UtilityIOParam.DIParamString);

            if (_IOReadingList.Count <= 0)
            {
                if ((int)mcxData.ApplicationTypeE >= (int)APPLICATION_TYPE.PROCESS_TANGO_OBD)
                    return;

                // The name array has one slot per DIConfigList entry; unused entries (null, empty
                // or DI_NOT_USED) leave their slot null instead of being removed, so the remaining
                // names stay at their config positions.
                string[] param_str = new string[mcxData.DigitalInputInstance.DIConfigList.Count];

                for (int i = 0; i < mcxData.DigitalInputInstance.DIConfigList.Count; ++i)
                {
                    DigitalIOConfig ioConfig = mcxData.DigitalInputInstance.DIConfigList[i];

                    if (ioConfig.VariableName == null || ioConfig.VariableName == "" || ioConfig.VariableName == "DI_NOT_USED")
                        continue;

                    param_str[i] = ioConfig.VariableName;
                }

                _IOReadingList = ParameterListGenerator.GenerateIOParameterList(mcxData, param_str);

                if (_IOReadingList.Count <= 0)
                    return;
               
            }

            if (isConnectionReady())
            {
                OemToolPartialFrmOne_commRead<Parameter>(_IOReadingList, LIST2READ_TYPE.DI_LIST);
            }
        }
        /// <summary>
        /// Writes the DI config cell that was edited: the function column writes DIConfigFn and the
        /// polarity column DIConfigPol, both with the flag true; an edit in any other column writes
        /// nothing.
        /// </summary>
        void commBackgroundWorker_DIGrid_write(object sender, int RowIndex, int ColumnIndex)
        {
            bool bIsAKPTNewApp = true;
            if (ColumnIndex == DIConfigFunctionColumn.Index)
            {
                commBackgroundWorker_IOWriteHelper(UtilityIOParam.DIParamString, "DIConfigFn", bIsAKPTNewApp, RowIndex);
            }
            else if (ColumnIndex == DIPolarityColumn.Index)
            {
                commBackgroundWorker_IOWriteHelper(UtilityIOParam.DIParamString, "DIConfigPol", bIsAKPTNewApp, RowIndex);
            }
        }

        /// <summary>
        /// Maps a read DI variable to its grid column, or -1 when the variable has no column here.
        /// </summary>
        int commBackgroundWorker_DIFindColumn(Parameter Param)
        {
            if (Param.VariableName == "DIConfigFn")
            {
                return DIConfigFunctionColumn.Index;
            }
            else if (Param.VariableName == "DIConfigPol")
            {
                return DIPolarityColumn.Index;
            }
            return -1;
        }
        #endregion

        #region DO Functions

        void commBackgroundWorker_DOGrid_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Same flow as the DI handler for digital outputs. The value is stored into the DO
            // model of mcxData, under DOValueInt after the index remap for older application
            // types. Then one DO config row is redrawn under _LockerUpdateIOConfig and the DO
            // function grid is refreshed.
            Parameter Param = e.UserState as Parameter;
            if (Param == null || _IOReadingList == null) return;
            string fieldName = Param.VariableName;
            int iParam = 0;

            int column_index = commBackgroundWorker_DOFindColumn(Param);
            Parameter parameter = UtilityParam.FindIOParamAndIndex(_IOReadingList, Param, ref iParam);

            if (commBackgroundWorker_ignoreCurrentRow(this.dataGridViewDOConfig, iParam, column_index)) return;

            // --- Patch to manage the attribution of Parameter found with tag VariableName to the proper 
            // index in the DataGridview
            if (mcxData.ApplicationTypeE < APPLICATION_TYPE.PROCESS_TANGO_OBD)
            {
                for (int i = 0; i < mcxData.DigitalOutputInstance.DOConfigList.Count; i++)
                {
                    // _IOReadingList[iParam] is read before iParam is remapped, so it is the entry
                    // FindIOParamAndIndex pointed to; iParam must lie inside the list here, as
                    // this loop is outside the try and an out-of-range index would leave the
                    // handler.
                    if (_IOReadingList[iParam].VariableName == mcxData.DigitalOutputInstance.DOConfigList[i].VariableName)
                    {
                        iParam = i;
                        fieldName = "DOValueInt";
                        break;
                    }
                }

            }

            try
            {

                // NUMBER_VIRTUAL_DO parameters bypass the AvailableDigitalOutputNumber limit.
                if (iParam < mcxData.DigitalOutputInstance.AvailableDigitalOutputNumber || Param.ArraySize == "NUMBER_VIRTUAL_DO")
                {
                    UtilityIOParam.setIOConfigValue(fieldName, iParam, Param, mcxData);

                    // Drawing
                    int nIndex = 0;
                    foreach (DataGridViewRow row in this.dataGridViewDOConfig.Rows)
                    {
                        if (iParam == nIndex)
                        {
                            lock (_LockerUpdateIOConfig)
                            {
                                _curOnlineModeState = ONLINE_MODE_STATE.ONLINE_READING;
                                m_ChangeValueGridConfigIO = false;
                                nIndex = frmOne_DOGridDrawRow(nIndex, row);
                                m_ChangeValueGridConfigIO = true;
                                _curOnlineModeState = ONLINE_MODE_STATE.ONLINE_IDLE;
                            }
                            RefreshAppearanceAfterValueEditForIO(dataGridViewDOFunctions, mcxData.DigitalOutputInstance.DOFunctionList);
                            break;
                        }
                        nIndex++;
                    }


                }
            }
            catch
            {

            }

        }

        void DOGridViewStartReading()
        {
            // Same two-step build as for DI, using DOParamString, DOConfigList and DO_NOT_USED,
            // and ending in a DO_LIST read.
            _paramEditingWaitingCounter = 0;
            _IOReadingList = ParameterListGenerator.GenerateIOParameterList(mcxData, UtilityIOParam.DOParamString);

            if (_IOReadingList.Count <= 0)
            {
                if ((int)mcxData.ApplicationTypeE >= (int)APPLICATION_TYPE.PROCESS_TANGO_OBD)
                    return;

                string[] param_str = new string[mcxData.DigitalOutputInstance.DOConfigList.Count];

                for (int i = 0; i < mcxData.DigitalOutputInstance.DOConfigList.Count; ++i)
                {
                    DigitalIOConfig ioConfig = mcxData.DigitalOutputInstance.DOConfigList[i];

                    if (ioConfig.VariableName == null || ioConfig.VariableName == "" || ioConfig.VariableName == "DO_NOT_USED")
                        continue;

                    param_str[i] = ioConfig.VariableName;
                }

                _IOReadingList = ParameterListGenerator.GenerateIOParameterList(mcxData, param_str);

                if (_IOReadingList.Count <= 0)
                    return;

            }

            if (isConnectionReady())
            {
                OemToolPartialFrmOne_commRead<Parameter>(_IOReadingList, LIST2READ_TYPE.DO_LIST);
            }
        }

        /// <summary>
        /// Writes the DO config cell that was edited: function and polarity are written with the
        /// flag true, the override column with false.
        /// </summary>
        void commBackgroundWorker_DOGrid_write(object sender, int RowIndex, int ColumnIndex)
        {
            string strVariableName = null;
            bool IsAKPTNewApp = false;

            if (ColumnIndex == DOConfigFunction.Index)
            {
                strVariableName = "DOConfigFn";
                IsAKPTNewApp = true;
                commBackgroundWorker_IOWriteHelper(UtilityIOParam.DOParamString, strVariableName, IsAKPTNewApp, RowIndex);
            }
            else if (ColumnIndex == DOPolarityColumn.Index)
            {
                strVariableName = "DOConfigPol";
                IsAKPTNewApp = true;
                commBackgroundWorker_IOWriteHelper(UtilityIOParam.DOParamString, strVariableName, IsAKPTNewApp, RowIndex);
            }
            else if (ColumnIndex == DOOverrideColumn.Index)
            {
                IsAKPTNewApp = false;

                // The override column first tries DOOverride; only when that call returns false is
                // DOOverrideVal tried.
                if (commBackgroundWorker_IOWriteHelper(UtilityIOParam.DOParamString, "DOOverride", IsAKPTNewApp, RowIndex) == false)
                {
                    commBackgroundWorker_IOWriteHelper(UtilityIOParam.DOParamString, "DOOverrideVal", IsAKPTNewApp, RowIndex);
                }
            }
        }

        /// <summary>
        /// Both override variables share the override column, matching the fallback in the DO write
        /// method; DOValue maps to the value column.
        /// </summary>
        int commBackgroundWorker_DOFindColumn(Parameter Param)
        {
            if (Param.VariableName == "DOConfigFn")
            {
                return DOConfigFunction.Index;
            }
            else if (Param.VariableName == "DOValue")
            {
                return DOValueColumn.Index;
            }
            else if (Param.VariableName == "DOConfigPol")
            {
                return DOPolarityColumn.Index;
            }
            else if (Param.VariableName == "DOOverride" || Param.VariableName == "DOOverrideVal")
            {
                return DOOverrideColumn.Index;
            }

            return -1;
        }
        #endregion

        #region AI Functions


        /// <summary>
        /// Maps the edited AI column to one of five config variables and writes it with the flag
        /// true. strVarGroup is always AIParamString here, so the check only stops the write when
        /// the column matched none of the five.
        /// </summary>
        void commBackgroundWorker_AIGrid_write(object sender, int RowIndex, int ColumnIndex)
        {
            string[] strVarGroup = null;
            string strVariableName = null;

            bool IsAKPTNewApp = true;

            strVarGroup = UtilityIOParam.AIParamString;

            if (ColumnIndex == AIConfigFunction.Index)
            {
                strVariableName = "AIConfigFn";
            }
            else if (ColumnIndex == ColumnOTAIType.Index)
            {
                strVariableName = "AIConfigType";
            }
            else if (ColumnIndex == ColumnOTAIMax.Index)
            {
                strVariableName = "AIConfigMax";
            }
            else if (ColumnIndex == ColumnOTAIMin.Index)
            {
                strVariableName = "AIConfigMin";
            }
            else if (ColumnIndex == AICalibrationColumn.Index)
            {
                strVariableName = "AICalibration";
            }

            if (strVarGroup != null && !string.IsNullOrWhiteSpace(strVariableName)) commBackgroundWorker_IOWriteHelper(strVarGroup, strVariableName, IsAKPTNewApp, RowIndex);
        }


        /// <summary>
        /// AIValue and AI_Virt_Value both map to the value column, so real and virtual inputs share
        /// it.
        /// </summary>
        int commBackgroundWorker_AIFindColumn(Parameter Param)
        {
            if (Param.VariableName == "AIConfigFn")
            {
                return AIConfigFunction.Index;
            }
            else if (Param.VariableName == "AIValue")
            {
                return AIValueColumn.Index;
            }
            else if (Param.VariableName == "AI_Virt_Value")
            {
                return AIValueColumn.Index;
            }
            else if (Param.VariableName == "AIConfigMax")
            {
                return ColumnOTAIMax.Index;
            }
            else if (Param.VariableName == "AIConfigMin")
            {
                return ColumnOTAIMin.Index;
            }
            else if (Param.VariableName == "AIConfigType")
            {
                return ColumnOTAIType.Index;
            }
            else if (Param.VariableName == "AICalibration")
            {
                return AICalibrationColumn.Index;
            }

            return -1;
        }

        /// <summary>
        /// Same flow as the DI handler for analog inputs, with two differences. The whole body sits
        /// in the try, so any exception is written to the console instead of leaving the handler.
        /// The remap to the AIConfigList position, with field AIValue, runs for every application
        /// type.
        /// </summary>
        void commBackgroundWorker_AIGrid_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {

                Parameter Param = e.UserState as Parameter;
                if (Param == null || _IOReadingList == null) return;
                string fieldName = Param.VariableName;
                int iParam = 0;

                int column_index = commBackgroundWorker_AIFindColumn(Param);
                Parameter parameter = UtilityParam.FindIOParamAndIndex(_IOReadingList, Param, ref iParam);

                if (commBackgroundWorker_ignoreCurrentRow(this.dataGridViewAIConfig, iParam, column_index))
                {

                    return;
                }
                // --- Patch to manage the attribution of Parameter found with tag VariableName to the proper 
                // index in the DataGridview
                for (int i = 0; i < mcxData.AnalogInputInstance.AIConfigList.Count; i++)
                {
                    // The count check keeps _IOReadingList[iParam] from being read on an empty
                    // list.
                    if (_IOReadingList.Count > 0)
                        if (_IOReadingList[iParam].VariableName == mcxData.AnalogInputInstance.AIConfigList[i].VariableName)
                        {
                            iParam = i;
                            fieldName = "AIValue";
                            break;
                        }
                }

                // NUMBER_VIRTUAL_AI parameters bypass the AvailableAnalogInputNumber limit, so
                // virtual inputs beyond the physical count are still stored and drawn.
                if (iParam < mcxData.AnalogInputInstance.AvailableAnalogInputNumber || Param.ArraySize == "NUMBER_VIRTUAL_AI")
                {
                    UtilityIOParam.setIOConfigValue(fieldName, iParam, Param, mcxData);

                    // Drawing
                    int nIndex = 0;
                    foreach (DataGridViewRow row in this.dataGridViewAIConfig.Rows)
                    {
                        if (iParam == nIndex)
                        {
                            lock (_LockerUpdateIOConfig)
                            {
                                _curOnlineModeState = ONLINE_MODE_STATE.ONLINE_READING;
                                m_ChangeValueGridConfigIO = false;
                                nIndex = AIGridDrawRow(nIndex, row);
                                m_ChangeValueGridConfigIO = true;
                                _curOnlineModeState = ONLINE_MODE_STATE.ONLINE_IDLE;
                            }
                            RefreshAppearanceAfterValueEditForIO(dataGridViewAIFunctions, mcxData.AnalogInputInstance.AIFunctionList);
                            break;
                        }
                        nIndex++;
                    }


                }
            }
            catch (Exception ct)
            {
                Console.WriteLine(ct);
            }

        }

        void AIGridViewStartReading()
        {
            // Builds _IOReadingList for analog inputs: AIParamString first, then, for application
            // types below PROCESS_TANGO_OBD, the AIConfigList names, with null slots for null,
            // empty or AI_NOT_USED entries.
            _paramEditingWaitingCounter = 0;

            _IOReadingList = ParameterListGenerator.GenerateIOParameterList(mcxData, UtilityIOParam.AIParamString);

            if (_IOReadingList.Count <= 0)
            {
                if ((int)mcxData.ApplicationTypeE >= (int)APPLICATION_TYPE.PROCESS_TANGO_OBD)
                    return;

                string[] param_str = new string[mcxData.AnalogInputInstance.AIConfigList.Count];

                for (int i = 0; i < mcxData.AnalogInputInstance.AIConfigList.Count; ++i)
                {
                    AnalogInputConfig ioConfig = mcxData.AnalogInputInstance.AIConfigList[i];

                    if (ioConfig.VariableName == null || ioConfig.VariableName == "" || ioConfig.VariableName == "AI_NOT_USED")
                        continue;

                    param_str[i] = ioConfig.VariableName;
                }

                _IOReadingList = ParameterListGenerator.GenerateIOParameterList(mcxData, param_str);

                if (_IOReadingList.Count <= 0)
                    return;

            }

            if (isConnectionReady())
            {
                OemToolPartialFrmOne_commRead<Parameter>(_IOReadingList, LIST2READ_TYPE.AI_LIST);
            }
        }
        #endregion

        #region AO Functions
        void commBackgroundWorker_AOGrid_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Same flow as the DO handler for analog outputs: stores under AOValue after the remap
            // for application types below PROCESS_TANGO_OBD and redraws one AO config row.
            Parameter Param = e.UserState as Parameter;
            if (Param == null || _IOReadingList == null) return;
            string fieldName = Param.VariableName;
            int iParam = 0;

            int column_index = commBackgroundWorker_AOFindColumn(Param);
            Parameter parameter = UtilityParam.FindIOParamAndIndex(_IOReadingList, Param, ref iParam);

            if (commBackgroundWorker_ignoreCurrentRow(this.dataGridViewAOConfig, iParam, column_index)) return;

            // --- Patch to manage the attribution of Parameter found with tag VariableName to the proper 
            // index in the DataGridview
            if (mcxData.ApplicationTypeE < APPLICATION_TYPE.PROCESS_TANGO_OBD)
            {
                for (int i = 0; i < mcxData.AnalogOutputInstance.AOConfigList.Count; i++)
                {
                    if (_IOReadingList[iParam].VariableName == mcxData.AnalogOutputInstance.AOConfigList[i].VariableName)
                    {
                        fieldName = "AOValue";
                        iParam = i;
                        break;
                    }


                }

            }

            try
            {

                // NUMBER_VIRTUAL_AO parameters bypass the AvailableAnalogOutputNumber limit.
                if (iParam < mcxData.AnalogOutputInstance.AvailableAnalogOutputNumber || Param.ArraySize == "NUMBER_VIRTUAL_AO")
                {
                    UtilityIOParam.setIOConfigValue(fieldName, iParam, Param, mcxData);

                    // Drawing
                    int nIndex = 0;
                    foreach (DataGridViewRow row in this.dataGridViewAOConfig.Rows)
                    {
                        if (iParam == nIndex)
                        {
                            lock (_LockerUpdateIOConfig)
                            {
                                _curOnlineModeState = ONLINE_MODE_STATE.ONLINE_READING;
                                m_ChangeValueGridConfigIO = false;
                                nIndex = AOGridDrawRow(nIndex, row);
                                m_ChangeValueGridConfigIO = true;
                                _curOnlineModeState = ONLINE_MODE_STATE.ONLINE_IDLE;
                            }
                            RefreshAppearanceAfterValueEditForIO(dataGridViewAOFunctions, mcxData.AnalogOutputInstance.AOFunctionList);
                            break;
                        }
                        nIndex++;
                    }


                }
            }
            catch
            {

            }
        }

        void AOGridViewStartReading()
        {
            // Same two-step build as for AI, using AOParamString, AOConfigList and AO_NOT_USED,
            // and ending in an AO_LIST read.
            _paramEditingWaitingCounter = 0;
            _IOReadingList = ParameterListGenerator.GenerateIOParameterList(mcxData, UtilityIOParam.AOParamString);

            if (_IOReadingList.Count <= 0)
            {
                if ((int)mcxData.ApplicationTypeE >= (int)APPLICATION_TYPE.PROCESS_TANGO_OBD)
                    return;

                string[] param_str = new string[mcxData.AnalogOutputInstance.AOConfigList.Count];

                for (int i = 0; i < mcxData.AnalogOutputInstance.AOConfigList.Count; ++i)
                {
                    AnalogOutputConfig ioConfig = mcxData.AnalogOutputInstance.AOConfigList[i];

                    if (ioConfig.VariableName == null || ioConfig.VariableName == "" || ioConfig.VariableName == "AO_NOT_USED")
                        continue;

                    param_str[i] = ioConfig.VariableName;
                }

                _IOReadingList = ParameterListGenerator.GenerateIOParameterList(mcxData, param_str);

                if (_IOReadingList.Count <= 0)
                    return;

            }

            if (isConnectionReady())
            {
                OemToolPartialFrmOne_commRead<Parameter>(_IOReadingList, LIST2READ_TYPE.AO_LIST);
            }
        }

        /// <summary>
        /// Writes the edited AO cell and returns the helper's result; a column with no variable
        /// returns true, so a caller sees no failure for a cell that needs no write. The function
        /// and type columns pass the flag true, the two override columns false.
        /// </summary>
        bool commBackgroundWorker_AOGrid_write(object sender, int RowIndex, int ColumnIndex)
        {
            string strVariableName = null;
            bool IsAKPTNewApp = false;
            if (ColumnIndex == AOConfigFunction.Index)
            {
                strVariableName = "AOConfigFn";
                IsAKPTNewApp = true;
            }
            else if (ColumnIndex == AOOverrideColumn.Index)
            {

                strVariableName = "AOOverride";
            }
            else if (ColumnIndex == AOOverrideValueColumn.Index)
            {

                strVariableName = "AOOverrideVal";
            }
            else if (ColumnIndex == ColumnOTAOType.Index)
            {
                strVariableName = "AOConfigType";
                IsAKPTNewApp = true;
            }

            if (string.IsNullOrWhiteSpace(strVariableName) == false)
                return commBackgroundWorker_IOWriteHelper(UtilityIOParam.AOParamString, strVariableName, IsAKPTNewApp, RowIndex);
            else
                return true;
        }

        /// <summary>
        /// Maps a read AO variable to its column; each override variable has its own column here,
        /// while DO maps both to one.
        /// </summary>
        int commBackgroundWorker_AOFindColumn(Parameter Param)
        {
            if (Param.VariableName == "AOConfigFn")
            {
                return AOConfigFunction.Index;
            }
            else if (Param.VariableName == "AOValue")
            {
                return AOValueColumn.Index;
            }
            else if (Param.VariableName == "AOOverride")
            {
                return AOOverrideColumn.Index;
            }
            else if (Param.VariableName == "AOOverrideVal")
            {
                return AOOverrideValueColumn.Index;
            }

            else if (Param.VariableName == "AOConfigType")
            {
                return ColumnAOType.Index;
            }

            return -1;
        }

        #endregion

    }
}
