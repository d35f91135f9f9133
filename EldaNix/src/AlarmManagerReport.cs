/*
 * Builds string-only report rows from an EldaNixData instance for display or export.
 * AlarmManagerReport turns each alarm that passes UsefulFunctions.IsValidForDependence into a
 * 17-column string array wrapped in McxsReportAlarm. AllVarManagerReport builds a single list of
 * McxsReportAllVar rows: section header rows, then parameters grouped under menu header rows, then
 * alarms, then the analog and digital inputs and outputs with computed addresses. All the work
 * happens in the constructors, and the getters return the built lists. Values that refer to
 * parameters are formatted through ConversionBasic.FormatParameterValue against the whole
 * ParamList.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EldaNix
{
    /// <summary>
    /// Holds one row per alarm, in AlarmList order, and skips alarms whose Dependence is not valid
    /// for the given data.
    /// </summary>
    public class AlarmManagerReport
    {
        /// <summary>
        /// Filled only by the constructor; GetAlarms hands out this same instance.
        /// </summary>
        private List<McxsReportAlarm> m_alarms;

        public AlarmManagerReport(EldaNixData mcxDataReport)
        {
            m_alarms = new List<McxsReportAlarm>();

            m_alarms.Clear();

            McxsReportAlarm tmpMcxsReportAlarm;
            int alarmOKCounter = 0;

            foreach (Alarm al in mcxDataReport.AlarmList)
            {
                //verifico il Dependence
                if (!UsefulFunctions.IsValidForDependence(mcxDataReport, al.Dependence)) continue;


                // Column layout: 0 label, 1 description, 2–6 parameter-formatted values with 0
                // decimals, 7–10 flag marks, 11 circuit/system text, 12–15 raw alarm strings, 16
                // address.
                string[] tmpList = new string[17];
                // Every cell starts as an empty string, so a false flag or an unmapped
                // CircuitOrSystem leaves "" in that column rather than null.
                for (int item = 0; item < tmpList.Length; item++) tmpList[item] = string.Empty;
                tmpList[0] = al.Label;
                tmpList[1] = al.Description;
                // Each of columns 2–6 passes the alarm's field and the full ParamList to
                // FormatParameterValue with zero decimals, so all five use the same formatting
                // rule.
                tmpList[2] = ConversionBasic.FormatParameterValue(mcxDataReport.ParamList, al.AlarmEnabled, 0);
                tmpList[3] = ConversionBasic.FormatParameterValue(mcxDataReport.ParamList, al.ResetType, 0);
                tmpList[4] = ConversionBasic.FormatParameterValue(mcxDataReport.ParamList, al.SemiAutoPeriod, 0);
                tmpList[5] = ConversionBasic.FormatParameterValue(mcxDataReport.ParamList, al.StartupDelay, 0);
                tmpList[6] = ConversionBasic.FormatParameterValue(mcxDataReport.ParamList, al.SteadyDelay, 0);
                // The flag columns hold "X" only when the flag is true, and otherwise stay empty.
                if (al.ActiveWithUnitOff == true)
                    tmpList[7] = "X";
                if (al.AlarmRele == true)
                    tmpList[8] = "X";
                if (al.WarningRele == true)
                    tmpList[9] = "X";
                if (al.Buzzer == true)
                    tmpList[10] = "X";
                // 0 maps to NO, 1 to SYSTEM and 2 to CIRCUIT. Values 3 to 10 map to "CIRCUIT n"
                // with n = value − 2, so 5 gives "CIRCUIT 3". Any other value matches no case and
                // leaves column 11 empty.
                switch (al.CircuitOrSystem)
                {
                    case 0:
                        tmpList[11] = "NO";
                        break;
                    case 1:
                        tmpList[11] = "SYSTEM";
                        break;
                    case 2:
                        tmpList[11] = "CIRCUIT";
                        break;
                    case 3:
                        tmpList[11] = "CIRCUIT 1";
                        break;
                    case 4:
                        tmpList[11] = "CIRCUIT 2";
                        break;
                    case 5:
                        tmpList[11] = "CIRCUIT 3";
                        break;
                    case 6:
                        tmpList[11] = "CIRCUIT 4";
                        break;
                    case 7:
                        tmpList[11] = "CIRCUIT 5";
                        break;
                    case 8:
                        tmpList[11] = "CIRCUIT 6";
                        break;
                    case 9:
                        tmpList[11] = "CIRCUIT 7";
                        break;
                    case 10:
                        tmpList[11] = "CIRCUIT 8";
                        break;
                }
                tmpList[12] = al.Compressors;
                tmpList[13] = al.FanOrPumpEvap;
                tmpList[14] = al.FanOrPumpCond;
                tmpList[15] = al.Heaters;
                // The address is the Modbus index, followed by " ." and VarMask when VarMask
                // differs from string.Empty. For example, index 120 with VarMask "3" gives "120
                // .3". A null VarMask also differs from string.Empty, and concatenating null adds
                // nothing, which gives "120 .".
                tmpList[16] = al.ModbusIndex.ToString();
                if (al.VarMask != string.Empty)
                {
                    tmpList[16] += " ." + al.VarMask;
                }

                tmpMcxsReportAlarm = new McxsReportAlarm(tmpList);
                m_alarms.Add(tmpMcxsReportAlarm);
                alarmOKCounter++;

            }
        }

        /// <summary>
        /// Returns the internal list itself, not a copy, so changes made by a caller show up in
        /// later calls.
        /// </summary>
        public List<McxsReportAlarm> GetAlarms()
        { return m_alarms; }


    }

    /// <summary>
    /// A read-only row of seven strings. Header rows use the same type, with most fields left
    /// empty.
    /// </summary>
    public class McxsReportAllVar
    {
        private string m_Label;
        private string m_Description;
        private string m_Min;
        private string m_Max;
        private string m_RW;
        private string m_Unit;
        private string m_Address;

        /// <summary>
        /// Stores each argument as given, without checks, so null or empty values pass straight
        /// through to the properties.
        /// </summary>
        public McxsReportAllVar(string label,
                                string desc,
                                string min,
                                string max,
                                string rw,
                                string unit,
                                string address)
        {

            m_Label = label;
            m_Description = desc;
            m_Min = min;
            m_Max = max;
            m_RW = rw;
            m_Unit = unit;
            m_Address = address;

        }

        public string AV_Label
        {
            get { return this.m_Label; }
        }
        public string AV_Description
        {
            get { return this.m_Description; }
        }
        public string AV_MinValue
        {
            get { return this.m_Min; }
        }
        public string AV_MaxValue
        {
            get { return this.m_Max; }
        }
        public string AV_RW
        {
            get { return this.m_RW; }
        }
        public string AV_Unit
        {
            get { return this.m_Unit; }
        }
        public string AV_Address
        {
            get { return this.m_Address; }
        }
    }


    /// <summary>
    /// Builds a combined table in a fixed order: the PARAMETERS header, then menu headers and
    /// parameter rows, then the ALARMS header and alarm rows, then the I/O CONFIGURATION header
    /// with AI, DI, AO and DO sub-sections, each with its own header row.
    /// </summary>
    public class AllVarManagerReport
    {
        private List<McxsReportAllVar> m_allVariables;
        /// <summary>
        /// Overwritten for each I/O row, so after construction it holds only the description of the
        /// last digital output processed.
        /// </summary>
        private string tmpDescription = string.Empty;

        /// <summary>
        /// Text-value strings collected from the parameters. A parameter's position in this list
        /// becomes its "Enum n" unit number.
        /// </summary>
        private List<string> m_TextValueList;

        public AllVarManagerReport(EldaNixData mcxDataReport)
        {
            m_allVariables = new List<McxsReportAllVar>();

            m_allVariables.Clear();

            // Must be built before the parameter loop, because the unit lookup below searches this
            // list.
            m_TextValueList = UsefulFunctions.GetTextValueListFromParameters(mcxDataReport);

            McxsReportAllVar tmpMcxsReportAllVar;

            // Header rows put the section name in the description column and leave the label and
            // every other column empty.
            tmpMcxsReportAllVar = new McxsReportAllVar("", "PARAMETERS", "", "", "", "", "");

            m_allVariables.Add(tmpMcxsReportAllVar);

            // Starting at -1 makes the first valid parameter emit a menu header, unless its
            // ParentID is also -1.
            int currentMenuItem = -1;

            int countParams = 0;

            foreach (Parameter param in mcxDataReport.ParamList)
            {
                //verifico il Dependence
                if (!UsefulFunctions.IsValidForDependence(mcxDataReport, param.Dependence)) continue;

                // A header is emitted whenever ParentID differs from that of the previous valid
                // parameter. The grouping therefore relies on ParamList order: a menu that comes
                // back after another menu gets a second header.
                if (param.ParentID != currentMenuItem)
                {
                    //leggo dalla MenuList tramite ParentID
                    int parentMenuItemIndex = mcxDataReport.MenuList.FindIndex(delegate(MenuElement menuEl)
                    {
                        return menuEl.MenuID == param.ParentID;
                    });


                    //cerco se ha un parent
                    int menuParentID = mcxDataReport.MenuList[parentMenuItemIndex].ParentID;
                    // FindIndex returns -1 when nothing matches. The parent lookup just above
                    // indexes MenuList directly, so every ParentID must exist in MenuList or that
                    // indexing throws ArgumentOutOfRangeException.
                    int parentParentMenuItemIndex = mcxDataReport.MenuList.FindIndex(delegate(MenuElement menuEl)
                    {
                        return menuEl.MenuID == menuParentID;
                    });

                    //prendo le due informazioni
                    string currentMenuLabel = mcxDataReport.MenuList[parentMenuItemIndex].Label;
                    string currentMenuDescription = string.Empty;
                    // The grandparent is used only when its index is above 0. A match at position
                    // 0 is treated like no match, and the description is then the menu's own. With
                    // a match, the text reads "grandparent description > menu description".
                    if (parentParentMenuItemIndex > 0)
                        currentMenuDescription = mcxDataReport.MenuList[parentParentMenuItemIndex].Description + " > " + mcxDataReport.MenuList[parentMenuItemIndex].Description;
                    else
                        currentMenuDescription = mcxDataReport.MenuList[parentMenuItemIndex].Description;

                    // A menu header row carries the menu's label and its description path, with
                    // all other columns empty.
                    tmpMcxsReportAllVar = new McxsReportAllVar(currentMenuLabel, currentMenuDescription, "", "", "", "", "");

                    m_allVariables.Add(tmpMcxsReportAllVar);

                    currentMenuItem = param.ParentID;
                }



                string rwOnSingleCharacter = string.Empty;
                // RW 0 gives "RW", 1 gives "Read", and any other value leaves the column empty.
                if (param.RW == 0)
                {
                    rwOnSingleCharacter = "RW";
                }
                else if (param.RW == 1)
                {
                    rwOnSingleCharacter += "Read";
                }

                string minValue = string.Empty;
                // Min and Max use the parameter's own Decimals, unlike the alarm fields, which are
                // formatted with 0 decimals.
                minValue = ConversionBasic.FormatParameterValue(mcxDataReport.ParamList, param.Min, param.Decimals);

                string maxValue = string.Empty;
                maxValue = ConversionBasic.FormatParameterValue(mcxDataReport.ParamList, param.Max, param.Decimals);

                string unit = string.Empty;
                // When TextValues is non-empty and found at index i in m_TextValueList, the unit
                // becomes "Enum (i+1)", so index 2 gives "Enum 3". If it is not found, or there
                // are no text values, param.Unit is used.
                if (param.TextValues != null && param.TextValues != string.Empty)
                {
                    int indexOfEnum = m_TextValueList.FindIndex(delegate(string itemString)
                    {
                        return itemString == param.TextValues;
                    });

                    if (indexOfEnum >= 0)
                        unit = "Enum " + (indexOfEnum + 1).ToString();
                    else
                        unit = param.Unit;
                }
                else
                {
                    unit = param.Unit;
                }

                tmpMcxsReportAllVar = new McxsReportAllVar(param.Label,
                                                           param.Description,
                                                           minValue,
                                                           maxValue,
                                                           rwOnSingleCharacter,
                                                           unit,
                                                           param.ModbusIndex.ToString("0"));

                m_allVariables.Add(tmpMcxsReportAllVar);

                countParams++;

            }

            tmpMcxsReportAllVar = new McxsReportAllVar("", "ALARMS", "", "", "", "", "");
            m_allVariables.Add(tmpMcxsReportAllVar);

            int countALarms = 0;
            // Uses the same dependence filter as AlarmManagerReport, so both reports list the same
            // alarms.
            foreach (Alarm al in mcxDataReport.AlarmList)
            {

                //verifico il Dependence
                if (!UsefulFunctions.IsValidForDependence(mcxDataReport, al.Dependence)) continue;

                // Same address format as column 16 of the alarm report: the index, then " ." and
                // VarMask when VarMask differs from string.Empty.
                string address = al.ModbusIndex.ToString();
                if (al.VarMask != string.Empty)
                {
                    address += " ." + al.VarMask;
                }

                string varMin = string.Empty;
                string varMax = string.Empty;
                varMin = "0";

                varMax = "1";
                // The range is always 0 to 1 when alarms are exported as a packed array, and 0 to
                // 3 otherwise.
                if (!mcxDataReport.ExportAlarmsAsPackedArray)
                    varMax = "3";


                string resetType = string.Empty;
                // ResetType is compared as text. "-1" means automatic reset, "0" means manual
                // reset, and anything else is formatted as a parameter value with 0 decimals. The
                // result is placed in the unit column.
                if (al.ResetType == "-1")
                    resetType = "AUTO R.";
                else if (al.ResetType == "0")
                    resetType = "MANUAL R.";
                else
                    resetType = ConversionBasic.FormatParameterValue(mcxDataReport.ParamList, al.ResetType, 0);

                tmpMcxsReportAllVar = new McxsReportAllVar(al.Label,
                                                           al.Description,
                                                           varMin,
                                                           varMax,
                                                           "Read",
                                                           resetType,   //Reset Type
                                                           address);

                m_allVariables.Add(tmpMcxsReportAllVar);

                countALarms++;


            }

            tmpMcxsReportAllVar = new McxsReportAllVar("", "I/O CONFIGURATION", "", "", "", "", "");
            m_allVariables.Add(tmpMcxsReportAllVar);

            #region [ANALOG INPUTS]

            tmpMcxsReportAllVar = new McxsReportAllVar("AI",
                                                       "ANALOG INPUTS",
                                                       string.Empty,
                                                       "",
                                                       "",
                                                       "",
                                                       "");

            m_allVariables.Add(tmpMcxsReportAllVar);

            // Reads only the first AvailableAnalogInputNumber entries, so AIConfigList must hold
            // at least that many items.
            for (int i = 0; i < mcxDataReport.AnalogInputInstance.AvailableAnalogInputNumber; i++)
            {
                AnalogInputConfig ai = mcxDataReport.AnalogInputInstance.AIConfigList[i];

                // Type 0 selects the analog-input function list. The description is empty when no
                // function matches VariableName.
                tmpDescription = GetDescriptionFromFunctionList(mcxDataReport, 0, ai.VariableName);

                // The address is BaseAIIndex plus the input index, so base 1000 and index 3 give
                // "1003".
                string address = (mcxDataReport.BaseAIIndex + ai.Index).ToString();

                tmpMcxsReportAllVar = new McxsReportAllVar(ai.Index.ToString(),
                                       tmpDescription,
                                       ai.MinValue,
                                       ai.MaxValue,
                                       "Read",
                                       ai.TypeCode,
                                       address);

                m_allVariables.Add(tmpMcxsReportAllVar);
            }
            #endregion

            #region [DIGITAL INPUTS]

            tmpMcxsReportAllVar = new McxsReportAllVar("DI",
                                                       "DIGITAL INPUTS",
                                                       string.Empty,
                                                       string.Empty,
                                                       string.Empty,
                                                       string.Empty,
                                                       "");

            m_allVariables.Add(tmpMcxsReportAllVar);

            for (int i = 0; i < mcxDataReport.DigitalInputInstance.AvailableDigitalInputNumber; i++)
            {
                DigitalIOConfig di = mcxDataReport.DigitalInputInstance.DIConfigList[i];

                tmpDescription = GetDescriptionFromFunctionList(mcxDataReport, 1, di.VariableName);

                // The register is BaseDIIndex + (Index−1)/16 + 1, and the bit is (Index−1)%16 + 8,
                // wrapped back into the range 0–15. With base 200: Index 1 gives 201.08, Index 8
                // gives 201.15, Index 9 gives 201.00 (16 wraps to 0), and Index 17 gives 202.08.
                int remainder = mcxDataReport.BaseDIIndex + (int)((di.Index - 1) / 16) + 1;
                int remainder2 = (int)((di.Index - 1) % 16) + 8;
                if (remainder2 > 15)
                    remainder2 = remainder2 % 16;
                // The bit is always printed with two digits, so bit 8 appears as "08".
                string address = remainder.ToString() + "." + remainder2.ToString("00");

                tmpMcxsReportAllVar = new McxsReportAllVar(di.Index.ToString(),
                                       tmpDescription,
                                       "0",
                                       "1",
                                       "Read",
                                       GetDIPolarityDesc(di.Polarity),
                                       address);

                m_allVariables.Add(tmpMcxsReportAllVar);
            }
            #endregion

            #region [ANALOG OUTPUTS]

            tmpMcxsReportAllVar = new McxsReportAllVar("AO",
                                                       "ANALOG OUTPUTS",
                                                       string.Empty,
                                                       "",
                                                       "",
                                                       "",
                                                       "");

            m_allVariables.Add(tmpMcxsReportAllVar);

            // Same pattern as the analog inputs, but with the output count and AOConfigList, and
            // type 2 for the description lookup.
            for (int i = 0; i < mcxDataReport.AnalogOutputInstance.AvailableAnalogOutputNumber; i++)
            {
                AnalogOutputConfig ao = mcxDataReport.AnalogOutputInstance.AOConfigList[i];

                tmpDescription = GetDescriptionFromFunctionList(mcxDataReport, 2, ao.VariableName);

                string address = (mcxDataReport.BaseAOIndex + ao.Index).ToString();

                // Analog outputs always report a fixed range of "0 %" to "100 %".
                tmpMcxsReportAllVar = new McxsReportAllVar(ao.Index.ToString(),
                                       tmpDescription,
                                       "0 %",
                                       "100 %",
                                       "Read",
                                       ao.TypeCode,
                                       address);

                m_allVariables.Add(tmpMcxsReportAllVar);
            }
            #endregion

            #region [DIGITAL OUTPUTS]

            tmpMcxsReportAllVar = new McxsReportAllVar("DO",
                                                       "DIGITAL OUTPUTS",
                                                       string.Empty,
                                                       "",
                                                       "",
                                                       "",
                                                       "");

            m_allVariables.Add(tmpMcxsReportAllVar);

            // Reads only the first AvailableDigitalOutputNumber entries of DOConfigList.
            for (int i = 0; i < mcxDataReport.DigitalOutputInstance.AvailableDigitalOutputNumber; i++)
            {
                DigitalIOConfig DO = mcxDataReport.DigitalOutputInstance.DOConfigList[i];

                tmpDescription = GetDescriptionFromFunctionList(mcxDataReport, 3, DO.VariableName);

                // Same register and bit arithmetic as the digital inputs, based on BaseDOIndex.
                // With base 300, Index 10 gives 301.01.
                int remainder = mcxDataReport.BaseDOIndex + (int)((DO.Index - 1) / 16) + 1;
                int remainder2 = (int)((DO.Index - 1) % 16) + 8;
                if (remainder2 > 15)
                    remainder2 = remainder2 % 16;

                string address = remainder.ToString() + "." + remainder2.ToString("00");

                tmpMcxsReportAllVar = new McxsReportAllVar(DO.Index.ToString(),
                                       tmpDescription,
                                       "0",
                                       "1",
                                       "Read",
                                       GetDOPolarityDesc(DO.Polarity),
                                       address);

                m_allVariables.Add(tmpMcxsReportAllVar);
            }
            #endregion

            return;
        }

        /// <summary>
        /// The type selects the list to search: 0 for AI, 1 for DI, 2 for AO, 3 for DO. The first
        /// FunctionDefine equal to variableName supplies the description. No match, or any other
        /// type value, returns an empty string.
        /// </summary>
        private string GetDescriptionFromFunctionList(EldaNixData mcxDataReport, byte type, string variableName)
        {
            string retVal = string.Empty;

            if (type == 0)
            {
                foreach (IOFunction f in mcxDataReport.AnalogInputInstance.AIFunctionList)
                {
                    if (f.FunctionDefine == variableName)
                    {
                        retVal = f.FunctionDescription;
                        break;
                    }
                }
            }
            else if (type == 1)
            {
                foreach (IOFunction f in mcxDataReport.DigitalInputInstance.DIFunctionList)
                {
                    if (f.FunctionDefine == variableName)
                    {
                        retVal = f.FunctionDescription;
                        break;
                    }
                }
            }
            else if (type == 2)
            {
                foreach (IOFunction f in mcxDataReport.AnalogOutputInstance.AOFunctionList)
                {
                    if (f.FunctionDefine == variableName)
                    {
                        retVal = f.FunctionDescription;
                        break;
                    }
                }
            }
            else if (type == 3)
            {
                foreach (IOFunction f in mcxDataReport.DigitalOutputInstance.DOFunctionList)
                {
                    if (f.FunctionDefine == variableName)
                    {
                        retVal = f.FunctionDescription;
                        break;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Digital-input code 0 means "N.C."; any other value means "N.O.".
        /// </summary>
        private string GetDIPolarityDesc(byte polCode)
        {
            string retVal = string.Empty;

            if (polCode == 0)
                retVal = "N.C.";
            else
                retVal = "N.O.";

            return retVal;
        }

        /// <summary>
        /// Digital outputs use the opposite mapping to inputs: code 0 means "N.O." and any other
        /// value means "N.C.".
        /// </summary>
        private string GetDOPolarityDesc(byte polCode)
        {
            string retVal = string.Empty;

            if (polCode == 0)
                retVal = "N.O.";
            else
                retVal = "N.C.";

            return retVal;
        }

        /// <summary>
        /// Returns the internal list itself, not a copy, so a caller's changes affect the report's
        /// own rows.
        /// </summary>
        public List<McxsReportAllVar> GetAllVariables()
        { return m_allVariables; }
    }

}
