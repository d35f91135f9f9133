/*
 * The constructor builds a flat list of report rows from EldaNixData: one row per parameter that
 * passes the dependence and status-variable filters, optional menu heading rows, then an I/O
 * CONFIGURATION heading followed by analog input, analog output, digital input and digital output
 * sections. Every Generate method appends to the shared m_parameters list and uses the
 * tmpDescription field for the function description of the current I/O point. Any exception in the
 * constructor is caught and ignored, so GetParameters returns the rows built up to that point.
 */
using System.Collections.Generic;
using System;

namespace EldaNix.OEMTool.Rapport
{
    public class OEMToolReportManager
    {
        /// <summary>
        /// With reportType 4 only parameters with StatusVarSelected are reported; with any other
        /// reportType only parameters without it are reported.
        /// </summary>
        private const byte REPORT_TYPE_STATUS_PARAM = 4;

        /// <summary>
        /// These codes select which I/O function list GetDescriptionFromFunctionList searches.
        /// </summary>
        private const byte FUNCTION_AI = 0;
        private const byte FUNCTION_DI = 1;
        private const byte FUNCTION_AO = 2;
        private const byte FUNCTION_DO = 3;

        public OEMToolReportManager(EldaNixData mcxDataReport, byte loadMode, byte reportType)
        {
            try
            {
                m_parameters = new List<McxsReportParam>();
                m_parameters.Clear();

                // Generate String List the 'Text Value' string of all parameters
                m_TextValueList = UsefulFunctions.GetTextValueListFromParameters(mcxDataReport);

                McxsReportParam param;

                // Starting at -1 lets the first parameter with a known menu get a heading. A new
                // heading is added only when the parent id differs from the last heading's, so
                // consecutive parameters of one menu share a single heading, and a menu seen again
                // after another one gets a second heading.
                int lastParentId = -1;

                foreach (Parameter param1 in mcxDataReport.ParamList)
                {
                    // check dependency and "visibility" of the parameter ste
                    if (UsefulFunctions.IsValidForDependence(mcxDataReport, param1.Dependence) == false || (reportType == REPORT_TYPE_STATUS_PARAM && param1.StatusVarSelected == false) || (reportType != REPORT_TYPE_STATUS_PARAM && param1.StatusVarSelected == true))
                        continue;

                    // Only loadMode 1 adds menu heading rows.
                    if (loadMode == 1)
                    {
                        // A parameter whose menu is missing gets no heading row.
                        if (param1.ParentID != lastParentId && mcxDataReport.MenuList.Exists(menuEl => menuEl.MenuID == param1.ParentID))
                        {
                            // temp is the index of the parameter's menu and parentMenuIndex that
                            // of its parent menu. The heading reads "parent > menu", e.g.
                            // "Settings > Alarms", only when the parent is found at an index above
                            // 0; a parent at index 0 or not found (-1) gives just the menu
                            // description.
                            int temp = mcxDataReport.MenuList.FindIndex(delegate (MenuElement menuEl) { return menuEl.MenuID == param1.ParentID; });
                            int menuParentID = mcxDataReport.MenuList[temp].ParentID;
                            int parentMenuIndex = mcxDataReport.MenuList.FindIndex(delegate (MenuElement menuEl) { return menuEl.MenuID == menuParentID; });
                            string parentDesc = mcxDataReport.MenuList[temp].Label;
                            string strllMenuDesc = string.Empty;
                            if (parentMenuIndex > 0)
                                strllMenuDesc = mcxDataReport.MenuList[parentMenuIndex].Description + " > " + mcxDataReport.MenuList[temp].Description;
                            else
                                strllMenuDesc = mcxDataReport.MenuList[temp].Description;

                            // The first column of a heading row holds the menu's Label.
                            param = new McxsReportParam(parentDesc, strllMenuDesc, "", "", "", "", "", "");
                            m_parameters.Add(param);
                            lastParentId = param1.ParentID;
                        }
                    }

                    // A dot or a comma keeps at most Decimals digits after it; for example
                    // "12.345" with Decimals 2 gives "12.34", "12,345" gives "12,34".
                    string pValue = param1.DefaultValue;
                    // The separator must come after the first character, so a value such as ".5"
                    // is kept as it is; a dot is checked before a comma.
                    if (param1.DefaultValue != null && param1.DefaultValue.IndexOf(".") > 0)
                        pValue = param1.DefaultValue.Substring(0, Math.Min(param1.DefaultValue.Length, param1.DefaultValue.IndexOf(".") + 1 + param1.Decimals));
                    else if (param1.DefaultValue != null && param1.DefaultValue.IndexOf(",") > 0)
                        pValue = param1.DefaultValue.Substring(0, Math.Min(param1.DefaultValue.Length, param1.DefaultValue.IndexOf(",") + 1 + param1.Decimals));

                    // For enumerated parameters the default is shown as its matching "n=text"
                    // entry. If the default is not a number or no entry matches, the trimmed
                    // value stays.
                    float defaultNumber;
                    if (param1.TextValues != null && param1.TextValues != string.Empty && float.TryParse(param1.DefaultValue ?? "0", out defaultNumber))
                    {
                        string[] text_tab = param1.TextValues.Split(';');
                        // The cast truncates, e.g. a default of "2.7" looks for an entry starting
                        // with "2="; a null default is parsed as "0", so with "0=Off;1=On" the
                        // value shown is "0=Off".
                        int defaultIndex = (int)defaultNumber;
                        foreach (string str in text_tab)
                        {
                            if (str.StartsWith(defaultIndex.ToString() + "="))
                            {
                                pValue = str;
                                break;
                            }
                        }
                    }
                    // An RW code of 0 shows "RW", 1 shows "Read", and any other code leaves the
                    // column empty.
                    string rw = string.Empty;
                    const byte RW = 0;
                    const byte READ = 1;
                    if (param1.RW == RW) rw = "RW";
                    else if (param1.RW == READ) rw += "Read";

                    string min = ConversionBasic.FormatParameterValue(mcxDataReport.ParamList, param1.Min, param1.Decimals);
                    string max = ConversionBasic.FormatParameterValue(mcxDataReport.ParamList, param1.Max, param1.Decimals);
                    string unitword = string.Empty;
                    // An enumerated parameter's unit column shows "Enum n", where n is the 1-based
                    // position of its identical TextValues string in m_TextValueList, e.g. the
                    // third entry gives "Enum 3"; if the string is not found, the Unit is shown
                    // instead.
                    if (param1.TextValues != null && param1.TextValues != string.Empty)
                    {
                        int iIndex = m_TextValueList.FindIndex(delegate (string itemString) { return itemString == param1.TextValues; });
                        if (iIndex >= 0)
                            unitword = "Enum " + (iIndex + 1);
                        else
                            unitword = param1.Unit;
                    }
                    else
                    {
                        unitword = param1.Unit;
                    }

                    // Columns in order: label, description, min, max, value, unit, access, and the
                    // Modbus index written with no decimals.
                    param = new McxsReportParam(
                            param1.Label,
                            param1.Description,
                            min,
                            max,
                            pValue,
                            unitword,
                            rw,
                            param1.ModbusIndex.ToString("0"));
                    m_parameters.Add(param);
                }
                // Heading row between the parameter rows and the I/O sections, which follow in the
                // order AI, AO, DI, DO.
                param = new McxsReportParam("", "I/O CONFIGURATION", "", "", "", "", "", "");
                m_parameters.Add(param);

                OEMToolReport_GenerateAI(mcxDataReport);
                OEMToolReport_GenerateAO(mcxDataReport);
                OEMToolReport_GenerateDI(mcxDataReport);
                OEMToolReport_GenerateDO(mcxDataReport);

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds a heading row and then one row per available output, with a fixed range of 0 to 1
        /// and the polarity text, and returns the last row added, which is the heading when there
        /// are no outputs. DOConfigList must hold at least AvailableDigitalOutputNumber entries,
        /// else the indexer throws and the constructor's catch ends the report there.
        /// </summary>
        private McxsReportParam OEMToolReport_GenerateDO(EldaNixData mcxDataReport)
        {
            McxsReportParam param = new McxsReportParam("DO", "DIGITAL OUTPUTS", string.Empty, "", "Polarity", "", "", "");
            m_parameters.Add(param);

            for (int i = 0; i < mcxDataReport.DigitalOutputInstance.AvailableDigitalOutputNumber; i++)
            {
                DigitalIOConfig digitaloutputIO = mcxDataReport.DigitalOutputInstance.DOConfigList[i];
                tmpDescription = GetDescriptionFromFunctionList(mcxDataReport, FUNCTION_DO, digitaloutputIO.VariableName);

                param = new McxsReportParam(digitaloutputIO.Index.ToString(), tmpDescription,
                    "0",
                    "1",
                    GetDOPolarityDesc(digitaloutputIO.Polarity),
                    "",
                    "",
                    "");
                m_parameters.Add(param);
            }
            return param;
        }

        /// <summary>
        /// Same layout as the digital outputs, but GetDIPolarityDesc maps the polarity codes the
        /// other way round.
        /// </summary>
        private McxsReportParam OEMToolReport_GenerateDI(EldaNixData mcxDataReport)
        {
            McxsReportParam param = new McxsReportParam("DI", "DIGITAL INPUTS", string.Empty, string.Empty, "Polarity", string.Empty, string.Empty, "");
            m_parameters.Add(param);

            for (int i = 0; i < mcxDataReport.DigitalInputInstance.AvailableDigitalInputNumber; i++)
            {
                DigitalIOConfig digitalInputIO = mcxDataReport.DigitalInputInstance.DIConfigList[i];
                tmpDescription = GetDescriptionFromFunctionList(mcxDataReport, FUNCTION_DI, digitalInputIO.VariableName);

                param = new McxsReportParam(digitalInputIO.Index.ToString(),
                    tmpDescription,
                    "0",
                    "1",
                    GetDIPolarityDesc(digitalInputIO.Polarity),
                    "",
                    "",
                    "");
                m_parameters.Add(param);
            }
            return param;
        }

        /// <summary>
        /// Rebuilds m_TextValueList, then adds an "Enum n" heading for each text list and one row
        /// per ';'-separated entry. The value column is the entry's position, not the number inside
        /// it, e.g. "0=Off;1=On" gives rows "0" with "0=Off" and "1" with "1=On".
        /// </summary>
        private McxsReportParam OEMToolReport_GenerateEnum(EldaNixData mcxDataReport)
        {
            m_TextValueList = UsefulFunctions.GetTextValueListFromParameters(mcxDataReport);
            McxsReportParam param = new McxsReportParam("", "Enumeration", string.Empty, "", "", "", "", "");
            m_parameters.Add(param);

            int i = 0;
            foreach (string textValueString in m_TextValueList)
            {
                string enumLabel = "Enum " + (i + 1);
                param = new McxsReportParam(enumLabel, "Value", string.Empty, string.Empty, "Description", string.Empty, string.Empty, string.Empty);
                m_parameters.Add(param);

                string[] strTable = textValueString.Split(';');
                for (int j = 0; j < strTable.Length; j++)
                {
                    string enumValue = j.ToString();
                    string enumDescription = strTable[j];

                    param = new McxsReportParam("", enumValue, ".", ".", enumDescription, string.Empty, string.Empty, string.Empty);
                    m_parameters.Add(param);
                }
                i++;
            }
            return param;
        }

        /// <summary>
        /// Analog outputs always show a range of "0 %" to "100 %", with the output's TypeCode in
        /// the value column.
        /// </summary>
        private McxsReportParam OEMToolReport_GenerateAO(EldaNixData mcxDataReport)
        {
            McxsReportParam param = new McxsReportParam("AO", "ANALOG OUTPUTS", string.Empty, "", "Type", "", "", "");
            m_parameters.Add(param);

            for (int i = 0; i < mcxDataReport.AnalogOutputInstance.AvailableAnalogOutputNumber; i++)
            {
                AnalogOutputConfig analogOutputAOConfig = mcxDataReport.AnalogOutputInstance.AOConfigList[i];
                tmpDescription = GetDescriptionFromFunctionList(mcxDataReport, FUNCTION_AO, analogOutputAOConfig.VariableName);

                param = new McxsReportParam(analogOutputAOConfig.Index.ToString(),
                    tmpDescription,
                    "0 %",
                    "100 %",
                    analogOutputAOConfig.TypeCode,
                    "",
                    "",
                    "");
                m_parameters.Add(param);
            }
            return param;
        }

        /// <summary>
        /// Analog inputs take their range, type and calibration from each input's configuration.
        /// </summary>
        private McxsReportParam OEMToolReport_GenerateAI(EldaNixData mcxDataReport)
        {
            McxsReportParam param = new McxsReportParam("AI", "ANALOG INPUTS", string.Empty, "", "Type", "Calibration", "", "");
            m_parameters.Add(param);

            for (int i = 0; i < mcxDataReport.AnalogInputInstance.AvailableAnalogInputNumber; i++)
            {
                AnalogInputConfig analogInputAIConfig = mcxDataReport.AnalogInputInstance.AIConfigList[i];
                tmpDescription = GetDescriptionFromFunctionList(mcxDataReport, FUNCTION_AI, analogInputAIConfig.VariableName);

                param = new McxsReportParam(analogInputAIConfig.Index.ToString(), tmpDescription,
                    analogInputAIConfig.MinValue,
                    analogInputAIConfig.MaxValue,
                    analogInputAIConfig.TypeCode,
                    analogInputAIConfig.CalibrationValue,
                    "",
                    "");
                m_parameters.Add(param);
            }
            return param;
        }

        /// <summary>
        /// Returns the FunctionDescription of the first function whose FunctionDefine equals
        /// variableName in the list chosen by type; no match, or a type other than the four codes,
        /// gives an empty string.
        /// </summary>
        private string GetDescriptionFromFunctionList(EldaNixData mcxDataReport, byte type, string variableName)
        {
            string returnDescription = string.Empty;
            if (type == FUNCTION_AI)
            {
                foreach (IOFunction function in mcxDataReport.AnalogInputInstance.AIFunctionList)
                {
                    if (function.FunctionDefine == variableName)
                    {
                        returnDescription = function.FunctionDescription;
                        break;
                    }
                }
            }
            else if (type == FUNCTION_DI)
            {
                foreach (IOFunction function in mcxDataReport.DigitalInputInstance.DIFunctionList)
                {
                    if (function.FunctionDefine == variableName)
                    {
                        returnDescription = function.FunctionDescription;
                        break;
                    }
                }
            }
            else if (type == FUNCTION_AO)
            {
                foreach (IOFunction function in mcxDataReport.AnalogOutputInstance.AOFunctionList)
                {
                    if (function.FunctionDefine == variableName)
                    {
                        returnDescription = function.FunctionDescription;
                        break;
                    }
                }
            }
            else if( type == FUNCTION_DO)
            {
                foreach (IOFunction function in mcxDataReport.DigitalOutputInstance.DOFunctionList)
                {
                    if (function.FunctionDefine == variableName)
                    {
                        returnDescription = function.FunctionDescription;
                        break;
                    }
                }
            }

            return returnDescription;
        }

        /// <summary>
        /// Code 0 gives "N.C." and every other code gives "N.O.", the reverse of GetDOPolarityDesc.
        /// </summary>
        private string GetDIPolarityDesc(byte polCode)
        {
            const byte POL_NC = 0;
            string label = string.Empty;
            if (polCode == POL_NC)
                label = "N.C.";
            else
                label = "N.O.";
            return label;
        }

        /// <summary>
        /// Code 0 gives "N.O." and every other code gives "N.C.".
        /// </summary>
        private string GetDOPolarityDesc(byte polCode)
        {
            const byte POL_NO = 0;
            string label = string.Empty;
            if (polCode == POL_NO)
                label = "N.O.";
            else
                label = "N.C.";

            return label;
        }

        /// <summary>
        /// Returns the list instance itself, so changes made by the caller affect this manager's
        /// rows.
        /// </summary>
        public List<McxsReportParam> GetParameters()
        {
            return m_parameters;
        }

        private List<McxsReportParam> m_parameters;

        /// <summary>
        /// The position of a string in this list gives the n of the "Enum n" labels.
        /// </summary>
        private List<string> m_TextValueList;

        // Function list string
        private string tmpDescription = string.Empty;
    }
}
