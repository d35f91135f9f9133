/*
 * Maps named IO parameters to and from the digital and analog input and output configuration held
 * in an EldaNixData object, and adds XML file helpers. getIOConfigValue and the two
 * setIOConfigValue overloads look at the first two letters of the parameter name (DO, DI, AO, AI)
 * and hand off to a reader or writer for that family. Readers build a display string: function and
 * type selectors become numeric IDs looked up in the function and type lists, flag fields from all
 * channels are packed into one bitmask, and AI limits lose their separators. Writers go the other
 * way and change the shared EldaNixData config lists in place. When the channel index is out of
 * range, writers treat the value as virtual and find the channel by Modbus index. UtilityXml wraps
 * XmlSerializer and returns ERROR_CODE results.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace EldaNix.OEMTool.Utilities
{
#region Io Parameter Utilities
    /*
     * UtilityIOParam
     *
     * @brief  Provides all necessary functions, data definitions for io configuration 
     *         
     *         
     *
    * @ingroup Framework Utilies
    *
    * @example
    */
    class UtilityIOParam
    {
        // DIxConfigFn
        public const string DI_CONFIG_FN = "DIConfigFn";

        // DIxConfigPol
        public const string DI_CONFIG_POL = "DIConfigPol";

        // DIxValue
        public const string DI_VALUE = "DIValue";

        /// <summary>
        /// The getter has no case for this name, so getIOConfigValue returns empty.
        /// setDIIOConfigValue stores it as one byte in the indexed input's Value, while DI_VALUE is
        /// a mask over all inputs.
        /// </summary>
        public const string DI_VALUE_INT = "DIValueInt";

        // DOxConfigFn
        public const string DO_CONFIG_FN = "DOConfigFn";

        // DOxConfigPol
        public const string DO_CONFIG_POL = "DOConfigPol";

        // DOxOverrideVal
        public const string DO_OVERRIDE_VALUE = "DOOverrideVal";

        // DOxOverride
        public const string DO_OVERRIDE = "DOOverride";

        // DOxValue
        public const string DO_VALUE = "DOValue";

        /// <summary>
        /// The output counterpart of DI_VALUE_INT: setDOIOConfigValue writes it as one byte to the
        /// indexed output's Value, and the getter returns empty for it.
        /// </summary>
        public const string DO_VALUE_INT = "DOValueInt";

        // AIxConfigFn
        public const string AI_CONFIG_FN = "AIConfigFn";

        // AIxConfigMin
        public const string AI_CONFIG_MIN = "AIConfigMin";

        // AIxConfigMax
        public const string AI_CONFIG_MAX = "AIConfigMax";

        // AIxConfigType
        public const string AI_CONFIG_TYPE = "AIConfigType";

        // AIxCalibration
        public const string AI_CALIBRATION = "AICalibration";

        // AIxValue
        public const string AI_VALUE = "AIValue";

        // AOxConfigFn
        public const string AO_CONFIG_FN = "AOConfigFn";

        // AOxConfigType
        public const string AO_CONFIG_TYPE = "AOConfigType";

        // AOxOverride
        public const string AO_OVERRIDE = "AOOverride";

        // AOxOverrideVal
        public const string AO_OVERRIDE_VALUE = "AOOverrideVal";


        // AOxValue
        public const string AO_VALUE = "AOValue";

        // Virtual values
        public const string AI_VIR_VALUE = "AI_Virt_Value";
        /// <summary>
        /// The virtual names keep the two-letter family prefix, and that prefix is what routes them
        /// through the dispatch in getIOConfigValue and setIOConfigValue.
        /// </summary>
        public const string DI_VIR_VALUE = "DI_Virt_Value";
        public const string AO_VIR_VALUE = "AO_Virt_Value";
        public const string DO_VIR_VALUE = "DO_Virt_Value";

        // Configuration Parameters
        public static string[] IOConfigParamString = { DI_CONFIG_FN, DI_CONFIG_POL,
                                                   DO_CONFIG_FN, DO_CONFIG_POL,
                                                   DO_OVERRIDE, DO_OVERRIDE_VALUE,
                                                   AI_CONFIG_FN, AI_CONFIG_MIN, AI_CONFIG_MAX, AI_CONFIG_TYPE, AI_CALIBRATION,                                                    
                                                   AO_CONFIG_FN, AO_CONFIG_TYPE, AO_OVERRIDE, AO_OVERRIDE_VALUE};

        /// <summary>
        /// The polarity entries plus AI calibration; each of the three also appears in
        /// IOConfigParamString.
        /// </summary>
        public static string[] LockedIOConfigParamString = { DI_CONFIG_POL,
                                                   DO_CONFIG_POL,                                                 
                                                   AI_CALIBRATION };

        /// <summary>
        /// These selectors hold IDs looked up in a function list or a type list, not raw
        /// quantities.
        /// </summary>
        public static string[] IOConfigParamFunctionsString = { DI_CONFIG_FN,                                                   
                                                    DO_CONFIG_FN,                                                    
                                                    AI_CONFIG_FN,
                                                    AI_CONFIG_TYPE,                                                    
                                                    AO_CONFIG_FN,
                                                    AO_CONFIG_TYPE};

        // DI Configuration Parameters
        public static string[] DIParamString = { DI_CONFIG_FN, DI_CONFIG_POL, DI_VALUE, DI_VIR_VALUE };

        // DO Configuration Parameters
        public static string[] DOParamString = { DO_CONFIG_FN, DO_CONFIG_POL, DO_OVERRIDE, DO_OVERRIDE_VALUE ,DO_VALUE, DO_VIR_VALUE };

        // AI Configuration Parameters
        public static string[] AIParamString = { AI_CONFIG_FN, AI_CONFIG_MIN, AI_CONFIG_MAX, AI_CONFIG_TYPE, 
                                                 AI_CALIBRATION, AI_VALUE, AI_VIR_VALUE};

        // AO Configuration Parameters
        public static string[] AOParamString = { AO_CONFIG_FN, AO_CONFIG_TYPE, AO_OVERRIDE, AO_OVERRIDE_VALUE, AO_VALUE , AO_VIR_VALUE};

        #region IO TYPE
        /// <summary>
        /// getIOTypeID
        /// According to the given IO type code, find the related ID 
        /// </summary>
        /// <param name="IOTypeCode"></param>
        /// <param name="iIOTypeList"></param>
        /// <returns></returns>
        private static int getIOTypeID(string IOTypeCode, List<IOType> iIOTypeList)
        {
            // List.Find returns the first entry whose TypeCode equals the code, so with duplicate
            // codes the earliest entry wins.
            var lIOType = iIOTypeList.Find(x => x.TypeCode == IOTypeCode);          

            if (lIOType != null)
            {
                return lIOType.TypeID;
            }  

            // 0 means the code matched no entry, so callers get "0" instead of an error.
            return 0;
        }

        /// <summary>
        /// getIOCode
        /// According the IO type ID, find the related code type
        /// </summary>
        /// <param name="IOTypeID"></param>
        /// <param name="iIOTypeList"></param>
        /// <returns></returns>
        private static string getIOCode(string IOTypeID, List<IOType> iIOTypeList)
        {
            // The ID arrives as text and is converted inside the lambda, once per comparison. An
            // empty list never converts; otherwise non-numeric text throws FormatException from
            // Convert.ToInt64, and a null ID converts to 0.
            var lIOType = iIOTypeList.Find(x => x.TypeID == Convert.ToInt64(IOTypeID));          

            if (lIOType != null)
            {
                return lIOType.TypeCode;
            }

            // Null means no type has that ID; the AO and AI setters store this null directly in
            // TypeCode.
            return null;
        }

        #endregion

        #region Value Conversion Function
        /// <summary>
        /// convertValue2String
        /// Convert the given value into string to display on the UI
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string convertValue2String(string value)
        {
            // Null passes through so an unset min, max or calibration stays unset instead of
            // failing in Replace. Example: "12,5" becomes "12.5" and then "125", and "1.234,5"
            // becomes "12345", so both separators vanish and the digits read as a scaled integer.
            if (value == null)
                return null;

            //Convert ',' into '.'
            value = value.Replace(",", ".");

            //Remove all '.' in the string
            return value.Replace(".", "");
        }

        /// <summary>
        /// IsBitWise
        /// Is it bit wise parameter
        /// </summary>
        /// <param name="iStrParamType"></param>
        /// <returns></returns>
        public static bool IsBitWise(string iStrParamType)
        {
            // A bitwise parameter packs one flag per channel into a single number. The DO, DI and
            // AO code packs and unpacks these across the whole config list, not just the indexed
            // channel.
            bool lbBitWise = false;
            switch (iStrParamType)
            {
                case DI_CONFIG_POL:
                case DO_CONFIG_POL:
                // AO_OVERRIDE is a mask, but AO_OVERRIDE_VALUE is not listed, because the AO code
                // stores it as a separate Int16 per channel.
                case AO_OVERRIDE:
                case DO_OVERRIDE:
                case DO_OVERRIDE_VALUE:
                case DI_VALUE:
                case DO_VALUE:
                    lbBitWise = true;
                    break;

                default:
                    break;
            }

            // Any other name, including null, falls to default and returns false.
            return lbBitWise;
        }

        /// <summary>
        /// IsNANConverter
        /// 
        /// When value of min/max is 32767 or * * * * *, these are special
        /// should be handled like disabled.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="retValue"></param>
        /// <returns></returns>
        public static bool IsNANConverter(string value, ref string retValue)
        {
            // A null or whitespace value is never special: retValue is left unchanged and false is
            // returned.
            if (!LandeTec.Utils.IsNullOrWhiteSpace(value))
            {
                // Both the raw sentinel and its converted form match, so calling this again on its
                // own output still returns true.
                if (value == "32767" || value == "* * * * *")
                {
                    retValue = "* * * * *";
                    return true;
                }
            }

            return false;
        }

        #endregion 

        /// <summary>
        /// getIOConfigValue
        /// get the io configuration value 
        /// </summary>
        /// <param name="iStrParam"></param>
        /// <param name="index"></param>
        /// <param name="mcxData"></param>
        /// <returns></returns>
        public static string getIOConfigValue(string iStrParam, int index, EldaNixData mcxData)
        {
            string lStrValue = "";
            // A null name returns an empty string, and so does a name with none of the four
            // prefixes.
            if (iStrParam == null)
            {
                return lStrValue;
            }

            // The dispatch checks only the prefix. Names with no case in the family getter, such
            // as the value and virtual-value names, come back empty.
            if (iStrParam.StartsWith("DO"))
            {
                lStrValue = getDOIOConfigValue(iStrParam, index, mcxData);
            }
            else if (iStrParam.StartsWith("DI"))
            {
                lStrValue = getDIIOConfigValue(iStrParam, index, mcxData);
            }
            else if (iStrParam.StartsWith("AO"))
            {
                lStrValue = getAOIOConfigValue(iStrParam, index, mcxData);
            }
            else if (iStrParam.StartsWith("AI"))
            {
                lStrValue = getAIIOConfigValue(iStrParam, index, mcxData);
            }

            return lStrValue;
        }

        /// <summary>
        /// getDOIOConfigValue
        /// Get IO Configuration Value for DO
        /// </summary>
        /// <param name="iStrParam"></param>
        /// <param name="index"></param>
        /// <param name="mcxData"></param>
        /// <returns></returns>
        private static string getDOIOConfigValue(string iStrParam, int index, EldaNixData mcxData)
        {
            string lStrValue = "";
            // lValue is the 1-based bit position passed to UtilityBit, incremented once per
            // channel.
            uint lValue = 1;

            // An index at or past the available output count returns an empty string without
            // reading the list.
            if (index < mcxData.DigitalOutputInstance.AvailableDigitalOutputNumber)
            {
                // The indexed channel matters only for the function case; the mask cases walk the
                // whole list.
                var lConfig = mcxData.DigitalOutputInstance.DOConfigList[index];

                switch (iStrParam)
                {
                    case DO_CONFIG_FN:
                        // Finds the function whose FunctionDefine equals this channel's
                        // VariableName. The first match wins, and no match leaves the result
                        // empty.
                        foreach (var ioFun in mcxData.DigitalOutputInstance.DOFunctionList)
                        {
                            if (lConfig.VariableName == ioFun.FunctionDefine)
                            {
                                // The "0" custom format prints the ID as a plain number with no
                                // group separators.
                                lStrValue = ioFun.FunctionID.ToString("0");
                                break;
                            }
                        }
                        break;

                    case DO_CONFIG_POL:
                        {
                            // Polarity is read from every DO channel, not just the indexed one.
                            // The first list entry gets position 1, the second position 2, and so
                            // on, so the index only decides whether a value is produced.
                            uint bitwise1 = 0;
                            lValue = 1;

                            foreach (var lDOConfig in mcxData.DigitalOutputInstance.DOConfigList)
                            {
                                UtilityBit.setBitValue(ref bitwise1, lValue, lDOConfig.Polarity);
                                lValue++;
                            }
                            // The mask is returned as the decimal text of the unsigned
                            // accumulator.
                            lStrValue = bitwise1.ToString();
                            break;
                        }

                    case DO_OVERRIDE:
                        {
                            // Same per-channel packing as polarity, using OverrideEnable.
                            uint bitwise2 = 0;
                            lValue = 1;

                            foreach (var lDOConfig in mcxData.DigitalOutputInstance.DOConfigList)
                            {
                                UtilityBit.setBitValue(ref bitwise2, lValue, lDOConfig.OverrideEnable);
                                lValue++;
                            }

                            lStrValue = bitwise2.ToString();
                            break;
                        }

                    case DO_OVERRIDE_VALUE:
                        {
                            // Same per-channel packing again, using each channel's OverrideValue.
                            uint bitwise3 = 0;
                            lValue = 1;

                            foreach (var lDOConfig in mcxData.DigitalOutputInstance.DOConfigList)
                            {
                                UtilityBit.setBitValue(ref bitwise3, lValue, lDOConfig.OverrideValue);
                                lValue++;
                            }

                            lStrValue = bitwise3.ToString();
                            break;
                        }

                    // DO_VALUE, DO_VALUE_INT and DO_VIR_VALUE have no getter case and return
                    // empty.
                    default:
                        break;
                }
            }

            return lStrValue;
        }

        /// <summary>
        /// getDIIOConfigValue
        /// Get IO Configuration Value for DI
        /// </summary>
        /// <param name="iStrParam"></param>
        /// <param name="index"></param>
        /// <param name="mcxData"></param>
        /// <returns></returns>
        private static string getDIIOConfigValue(string iStrParam, int index, EldaNixData mcxData)
        {
            string lStrValue = "";
            uint lValue = 1;

            // An index at or past the available input count returns empty.
            if (index < mcxData.DigitalInputInstance.AvailableDigitalInputNumber)
            {
                var lConfig = mcxData.DigitalInputInstance.DIConfigList[index];

                switch (iStrParam)
                {
                    case DI_CONFIG_FN:
                        // Same function lookup as for outputs: the first FunctionDefine equal to
                        // VariableName supplies the ID.
                        foreach (var ioFun in mcxData.DigitalInputInstance.DIFunctionList)
                        {
                            if (lConfig.VariableName == ioFun.FunctionDefine)
                            {
                                lStrValue = ioFun.FunctionID.ToString("0");
                                break;
                            }
                        }
                        break;

                    case DI_CONFIG_POL:
                        // Packs the polarity of every DI channel, with the first list entry at
                        // position 1.
                        uint lDIPol = 0;
                        lValue = 1;
                        foreach (var lDIConfig in mcxData.DigitalInputInstance.DIConfigList)
                        {
                            UtilityBit.setBitValue(ref lDIPol, lValue, lDIConfig.Polarity);
                            lValue++;
                        }

                        lStrValue = lDIPol.ToString();
                        break;

                    // DI_VALUE, DI_VALUE_INT and DI_VIR_VALUE have no case here and return empty.
                    default:
                        break;
                }
            }

            return lStrValue;
        }
        
        /// <summary>
        /// getAOIOConfigValue
        /// Get the io configuration value for AO
        /// </summary>
        /// <param name="iStrParam"></param>
        /// <param name="index"></param>
        /// <param name="mcxData"></param>
        /// <returns></returns>
        private static string getAOIOConfigValue(string iStrParam, int index, EldaNixData mcxData)
        {
            string lStrValue = "";
            uint lValue = 1;

            // Both bounds are checked, so an available count larger than the configured list gives
            // empty rather than reading past the list.
            if (index < mcxData.AnalogOutputInstance.AvailableAnalogOutputNumber &&
                index < mcxData.AnalogOutputInstance.AOConfigList.Count)
            {
                var lConfig = mcxData.AnalogOutputInstance.AOConfigList[index];

                switch (iStrParam)
                {
                    case AO_CONFIG_FN:
                        foreach (var ioFun in mcxData.AnalogOutputInstance.AOFunctionList)
                        {
                            if (lConfig.VariableName == ioFun.FunctionDefine)
                            {                               
                                lStrValue = ioFun.FunctionID.ToString("0");
                                break;
                            }
                        }
                        break;

                    case AO_CONFIG_TYPE:
                        // The channel's TypeCode becomes a numeric type ID from
                        // AvailableAOTypeList; an unknown code gives "0".
                        int lAOType = getIOTypeID(lConfig.TypeCode, mcxData.AvailableAOTypeList);
                        lStrValue = lAOType.ToString();
                        break;

                    case AO_OVERRIDE:
                        {
                            // Packs the override enable flags of all AO channels into one mask,
                            // with the first entry at position 1.
                            uint bitwise = 0;
                            lValue = 1;

                            foreach (var lAOConfig in mcxData.AnalogOutputInstance.AOConfigList)
                            {
                                UtilityBit.setBitValue(ref bitwise, lValue, lAOConfig.OverrideEnable);
                                lValue++;
                            }

                            lStrValue = bitwise.ToString();
                            break;
                        }

                    case AO_OVERRIDE_VALUE:
                        // Unlike the override enable, the override value is kept per channel and
                        // returned as its own number.
                        lStrValue = lConfig.OverrideValue.ToString();
                        break;

                    // AO_VALUE and AO_VIR_VALUE have no getter case and return empty.
                    default:
                        break;
                }
            }

            return lStrValue;
        }

        /// <summary>
        /// getAIIOConfigValue
        /// Get the IO configuration value for AI
        /// </summary>
        /// <param name="iStrParam"></param>
        /// <param name="index"></param>
        /// <param name="mcxData"></param>
        /// <returns></returns>
        private static string getAIIOConfigValue(string iStrParam, int index, EldaNixData mcxData)
        {
            string lStrValue = "";
            if (index < mcxData.AnalogInputInstance.AvailableAnalogInputNumber)
            {
                //The available input count may be larger than the configured list, so make sure the index exists.
                if (mcxData.AnalogInputInstance.AIConfigList.Count > index)
                {
                    var lConfig = mcxData.AnalogInputInstance.AIConfigList[index];

                    //get parameter value
                    lStrValue = getValueFromAIConfigStruct(iStrParam, lConfig, mcxData);
                }
            }
            return lStrValue;
        }

        /// <summary>
        /// getValueFromAIConfigStruct
        /// Try to find the parameter value from AnagoInputConfig struture
        /// </summary>
        /// <param name="iStrParam"></param>
        /// <param name="configData"></param>
        /// <param name="mcxData"></param>
        /// <returns></returns>
        private static string getValueFromAIConfigStruct(string iStrParam, AnalogInputConfig configData, EldaNixData mcxData)
        {
            string lReturnValue = "";

            switch (iStrParam)
            {
                case AI_CONFIG_FN:
                    // The first function whose FunctionDefine equals the channel's VariableName
                    // supplies the ID; no match gives empty.
                    foreach (var ioFun in mcxData.AnalogInputInstance.AIFunctionList)
                    {
                        if (configData.VariableName == ioFun.FunctionDefine)
                        {
                            lReturnValue = ioFun.FunctionID.ToString("0");
                            break;
                        }
                    }
                    break;

                case AI_CONFIG_MIN:
                    {
                        // Min is reported only when the channel's VariableName matches some AI
                        // function; otherwise the result stays empty even if MinValue is set.
                        foreach (var ioFun in mcxData.AnalogInputInstance.AIFunctionList)
                        {
                            if (configData.VariableName == ioFun.FunctionDefine)
                            {
                                // Separators are stripped: a MinValue of "0,50" is reported as
                                // "050".
                                lReturnValue = convertValue2String(configData.MinValue);
                                break;
                            }
                        }
                        break;
                    }

                case AI_CONFIG_MAX:
                    {
                        // Max has the same function-match condition as min.
                        foreach (var ioFun in mcxData.AnalogInputInstance.AIFunctionList)
                        {
                            if (configData.VariableName == ioFun.FunctionDefine)
                            {
                                lReturnValue = convertValue2String(configData.MaxValue);
                                break;
                            }
                        }
                        break;
                    }

                case AI_CONFIG_TYPE:
                    // The type code becomes an ID from AvailableAITypeList; an unknown code gives
                    // "0".
                    var lAIType = getIOTypeID(configData.TypeCode, mcxData.AvailableAITypeList);
                    lReturnValue = lAIType.ToString();
                    break;


                case AI_CALIBRATION:
                    // Calibration has no function-match condition, unlike min and max.
                    lReturnValue = convertValue2String(configData.CalibrationValue);
                    break;

                // AI_VALUE and AI_VIR_VALUE have no case here and return empty.
                default:
                    break;
            }

            return lReturnValue;
        }

        /// <summary>
        /// SetIOConfigValue
        /// Set IO Configuration Value
        /// </summary>
        /// <param name="iStrParam"></param>
        /// <param name="index"></param>
        /// <param name="lParam"></param>
        /// <param name="mcxData"></param>
        /// <returns></returns>
        public static string setIOConfigValue(string iStrParam, int index, Parameter lParam, EldaNixData mcxData)
        {
            // An empty or whitespace DefaultValue skips every setter and is returned unchanged.
            // Otherwise the setter's return value replaces DefaultValue, so the Parameter is
            // updated in place as well as returned.
            if (!LandeTec.Utils.IsNullOrWhiteSpace(lParam.DefaultValue))
            {
                // iStrParam must not be null here, because StartsWith is called on it. The prefix
                // picks the family just as in getIOConfigValue.
                if (iStrParam.StartsWith("DO"))
                {
                    lParam.DefaultValue = setDOIOConfigValue(iStrParam, index, lParam, mcxData);
                }
                else if (iStrParam.StartsWith("DI"))
                {
                    lParam.DefaultValue = setDIIOConfigValue(iStrParam, index, lParam, mcxData);
                }
                else if (iStrParam.StartsWith("AO"))
                {
                    lParam.DefaultValue = setAOIOConfigValue(iStrParam, index, lParam, mcxData);
                }
                else if (iStrParam.StartsWith("AI"))
                {
                    lParam.DefaultValue = setAIIOConfigValue(iStrParam, index, lParam, mcxData);
                }
            }

            return lParam.DefaultValue;
        }

        /// <summary>
        /// setIOConfigValue
        /// Set IO Configuration Value
        /// </summary>
        /// <param name="iStrParam"></param>
        /// <param name="index"></param>
        /// <param name="value"></param>
        /// <param name="mcxData"></param>
        /// <returns></returns>
        public static string setIOConfigValue(string iStrParam, int index, string value, EldaNixData mcxData)
        {
            // Wraps the raw string in a new Parameter so the same family setters can run. The
            // virtual-value paths look up its ModbusIndex, which is whatever a new Parameter
            // holds.
            var lParam = new Parameter();
            lParam.DefaultValue = value;

            if (!LandeTec.Utils.IsNullOrWhiteSpace(lParam.DefaultValue))
            {
                if (iStrParam.StartsWith("DO"))
                {
                    lParam.DefaultValue = setDOIOConfigValue(iStrParam, index, lParam, mcxData);
                }
                else if (iStrParam.StartsWith("DI"))
                {
                    lParam.DefaultValue = setDIIOConfigValue(iStrParam, index, lParam, mcxData);
                }
                else if (iStrParam.StartsWith("AO"))
                {
                    lParam.DefaultValue = setAOIOConfigValue(iStrParam, index, lParam, mcxData);
                }
                else if (iStrParam.StartsWith("AI"))
                {
                    lParam.DefaultValue = setAIIOConfigValue(iStrParam, index, lParam, mcxData);
                }
            }

            // Returns the setter's result, or the original text when it was null or whitespace.
            return lParam.DefaultValue;
        }

        /// <summary>
        /// setDOIOConfigValue
        /// Set IO Configuration Value for DO
        /// </summary>
        /// <param name="iStrParam"></param>
        /// <param name="index"></param>
        /// <param name="pParam"></param>
        /// <param name="mcxData"></param>
        private static string setDOIOConfigValue(string iStrParam, int index, Parameter pParam, EldaNixData mcxData)
        {
            uint lValue = 1;
            // lStrValue holds the incoming text, and this method returns it unchanged from every
            // branch, including the virtual ones.
            string lStrValue = pParam.DefaultValue;

            // Any exception in this method, such as a FormatException from Convert on non-numeric
            // text, is swallowed by the empty catch.
            try
            {
                // In range, the name selects a field of the indexed channel or a mask over all
                // channels. Past the range, the value is treated as a virtual output and found by
                // Modbus index instead.
                if (index < mcxData.DigitalOutputInstance.AvailableDigitalOutputNumber)
                {
                    var lConfig = mcxData.DigitalOutputInstance.DOConfigList[index];
                    
                    switch (iStrParam)
                    {
                        case DO_CONFIG_FN:
                            foreach (var ioFun in mcxData.DigitalOutputInstance.DOFunctionList)
                            {
                                // The text is parsed as Int32 on each comparison. Non-numeric text
                                // throws at the first function and leaves VariableName unchanged;
                                // an empty function list leaves it unchanged without any parsing.
                                if (Convert.ToInt32(lStrValue) == ioFun.FunctionID)
                                {
                                    lConfig.VariableName = ioFun.FunctionDefine;
                                    break;
                                }
                            }
                            break;

                        case DO_CONFIG_POL:
                            {
                                lValue = 1;

                                foreach (var lDOConfig in mcxData.DigitalOutputInstance.DOConfigList)
                                {
                                    // Unpacks the mask onto every channel's Polarity, with the
                                    // first list entry at position 1, the same numbering the
                                    // getter uses when packing.
                                    lDOConfig.Polarity = UtilityBit.getBitValue(Convert.ToInt64(lStrValue), lValue);

                                    lValue++;
                                }
                                break;
                            }

                        case DO_OVERRIDE:
                            lValue = 1;

                            {
                                foreach (var lDOConfig in mcxData.DigitalOutputInstance.DOConfigList)
                                {
                                    // Unpacks the mask into each channel's OverrideEnable, using
                                    // the same position numbering.
                                    lDOConfig.OverrideEnable = UtilityBit.getBitValue(Convert.ToInt64(lStrValue), lValue);
                                    lValue++;
                                }

                                break;
                            }

                        case DO_OVERRIDE_VALUE:
                            {
                                lValue = 1;

                                foreach (var lDOConfig in mcxData.DigitalOutputInstance.DOConfigList)
                                {
                                    // Unpacks the mask into each channel's OverrideValue.
                                    lDOConfig.OverrideValue = UtilityBit.getBitValue(Convert.ToInt64(lStrValue), lValue);
                                    lValue++;
                                }
                                break;
                            }

                        case DO_VALUE:
                            {
                                lValue = 1;

                                foreach (var lDOConfig in mcxData.DigitalOutputInstance.DOConfigList)
                                {
                                    // Unpacks the mask into each channel's Value, one bit position
                                    // per list entry.
                                    lDOConfig.Value = UtilityBit.getBitValue(Convert.ToInt64(lStrValue), lValue);
                                    lValue++;
                                }
                                break;
                            }

                        case DO_VALUE_INT:
                            // Writes one byte to the indexed channel rather than a mask. Text
                            // outside 0 to 255 throws OverflowException, which the catch swallows.
                            mcxData.DigitalOutputInstance.DOConfigList[index].Value = Convert.ToByte(lStrValue);
                            break;

                        case UtilityIOParam.DO_VIR_VALUE:
                            var lParameter = mcxData.ParamList.Find(pparam => pparam.ModbusIndex == pParam.ModbusIndex);
                            IOFunction lioFun = null;
                            DigitalIOConfig lConfig1 = null;
                            // Virtual path: the function with the parameter's ModbusIndex names
                            // the channel, and the channel is the config whose VariableName equals
                            // that function's FunctionDefine. If either lookup fails, nothing
                            // changes.
                            lioFun = mcxData.DigitalOutputInstance.DOFunctionList.Find(ioFun => ioFun.ModbusIndex == pParam.ModbusIndex);

                            if (lioFun != null)
                            {
                                lConfig1 = mcxData.DigitalOutputInstance.DOConfigList.Find(ioFun => (ioFun.VariableName == lioFun.FunctionDefine));
                            }

                            // byte.TryParse writes 0 into Value when the text is not a byte, so
                            // bad input clears the output instead of keeping the old value.
                            if(lConfig1!=null) byte.TryParse(pParam.DefaultValue, out lConfig1.Value);

                            // Non-zero polarity inverts the stored value: 1 becomes 0, and
                            // anything else, including 0, becomes 1. For example, polarity 1 with
                            // input "1" stores 0.
                            if(lConfig1!=null) lConfig1.Value = (lConfig1.Polarity == 0) ? lConfig1.Value : (lConfig1.Value==1) ? (byte)0:(byte)1;
                            
                            // The stored value, inverted if polarity was non-zero, is written back
                            // to the caller's Parameter.
                            if(lConfig1!=null) pParam.DefaultValue = lConfig1.Value.ToString();
                            break;

                        default:
                            break;
                    }
                }
                else
                {
                    var lParameter = mcxData.ParamList.Find(pparam => pparam.ModbusIndex == pParam.ModbusIndex);
                    IOFunction lioFun = null;
                    DigitalIOConfig lConfig = null;
                    // Past the available outputs, the name is ignored: the value is treated as
                    // virtual and resolved by Modbus index as in the DO_VIR_VALUE case.
                    lioFun = mcxData.DigitalOutputInstance.DOFunctionList.Find(ioFun => ioFun.ModbusIndex == pParam.ModbusIndex);

                    if (lioFun != null)
                    {
                        lConfig = mcxData.DigitalOutputInstance.DOConfigList.Find(ioFun => (ioFun.VariableName == lioFun.FunctionDefine));
                    }

                    if (lConfig != null) byte.TryParse(pParam.DefaultValue, out lConfig.Value);

                    // Same polarity inversion as the in-range virtual case.
                    if (lConfig != null) lConfig.Value = (lConfig.Polarity == 0) ? lConfig.Value : (lConfig.Value == 1) ? (byte)0 : (byte)1;

                    pParam.DefaultValue = lConfig.Value.ToString();
                }
            }
            catch
            {
            }

            return lStrValue;
        }

        /// <summary>
        /// setDIIOConfigValue
        /// Set IO Configuration Value for DI
        /// </summary>
        /// <param name="iStrParam"></param>
        /// <param name="index"></param>
        /// <param name="pParam"></param>
        /// <param name="mcxData"></param>
        /// <returns></returns>
        private static string setDIIOConfigValue(string iStrParam, int index, Parameter pParam, EldaNixData mcxData)
        {
            uint lValue = 1;
            // Unlike the DO setter, this method has no try block, so conversion failures propagate
            // to the caller of setIOConfigValue.
            string lStrValue = pParam.DefaultValue;

            if (index < mcxData.DigitalInputInstance.AvailableDigitalInputNumber)
            {
                var lConfig = mcxData.DigitalInputInstance.DIConfigList[index];
                
                switch (iStrParam)
                {
                    case DI_CONFIG_FN:
                        foreach (var ioFun in mcxData.DigitalInputInstance.DIFunctionList)
                        {
                            // The text is parsed as Int32 on each comparison, so non-numeric text
                            // throws before VariableName changes.
                            if (Convert.ToInt32(lStrValue) == ioFun.FunctionID)
                            {
                                lConfig.VariableName = ioFun.FunctionDefine;
                                break;
                            }

                        }

                        break;

                    case DI_CONFIG_POL:
                        lValue = 1;

                        // Parsed once before the loop, so non-numeric text throws before any
                        // polarity changes and channels are never left partly updated.
                        long lPol = Convert.ToInt64(lStrValue);

                        foreach (var lDIConfig in mcxData.DigitalInputInstance.DIConfigList)
                        {
                            lDIConfig.Polarity = UtilityBit.getBitValue(lPol, lValue);

                            lValue++;
                        }
                        break;

                    case DI_VALUE:
                        lValue = 1;

                        {
                            foreach (var lDIConfig in mcxData.DigitalInputInstance.DIConfigList)
                            {
                                // The text is reparsed for each channel, but a parse failure
                                // happens on the first channel, before any Value is written.
                                lDIConfig.Value = UtilityBit.getBitValue(Convert.ToInt64(lStrValue), lValue);
                                lValue++;
                            }

                            break;
                        }

                    case DI_VALUE_INT:
                        // Writes one byte to the indexed input; text outside 0 to 255 throws
                        // OverflowException.
                        mcxData.DigitalInputInstance.DIConfigList[index].Value = Convert.ToByte(lStrValue);
                        break;

                    case DI_VIR_VALUE:

                        var lParameter = mcxData.ParamList.Find(pparam => pparam.ModbusIndex == pParam.ModbusIndex);
                        IOFunction lioFun = null;
                        DigitalIOConfig lConfig1 = null;
                        // DI virtual values are stored without any polarity inversion, and the
                        // stored byte is returned as text. For example, input "abc" stores and
                        // returns "0".
                        lioFun = mcxData.DigitalInputInstance.DIFunctionList.Find(ioFun => ioFun.ModbusIndex == pParam.ModbusIndex);

                        if (lioFun != null)
                        {
                            lConfig1 = mcxData.DigitalInputInstance.DIConfigList.Find(ioFun => (ioFun.VariableName == lioFun.FunctionDefine));
                        }

                        if (lConfig1 != null) byte.TryParse(pParam.DefaultValue, out lConfig1.Value);

                        if (lConfig1 != null) lStrValue = lConfig1.Value.ToString();

                     
                        break;

                    default:
                        break;
                }
            }
            else
            {
                var lParameter = mcxData.ParamList.Find(pparam => pparam.ModbusIndex == pParam.ModbusIndex);
                IOFunction lioFun = null;
                DigitalIOConfig lConfig = null;
                // Past the available inputs, the value is treated as virtual and resolved by
                // Modbus index, whatever the name.
                lioFun = mcxData.DigitalInputInstance.DIFunctionList.Find(ioFun => ioFun.ModbusIndex == pParam.ModbusIndex);

                if (lioFun != null)
                {
                    lConfig = mcxData.DigitalInputInstance.DIConfigList.Find(ioFun => (ioFun.VariableName == lioFun.FunctionDefine));
                }

                if (lConfig != null) byte.TryParse(pParam.DefaultValue, out lConfig.Value);

                // If no channel matches, the original text is returned.
                if (lConfig != null) lStrValue = lConfig.Value.ToString();

            }

            return lStrValue;
        }

        /// <summary>
        /// setAOIOConfigValue
        /// Set IO Configuration Value for AO
        /// </summary>
        /// <param name="iStrParam"></param>
        /// <param name="index"></param>
        /// <param name="pParam"></param>
        /// <param name="mcxData"></param>
        /// <returns></returns>
        private static string setAOIOConfigValue(string iStrParam, int index, Parameter pParam, EldaNixData mcxData)
        {
            // Returns the input text except on the virtual paths, which return the parsed double.
            // There is no try block, so conversion errors propagate.
            string lStrValue = pParam.DefaultValue;

            // In range, this writes a field of the indexed AO channel; out of range, the value is
            // treated as virtual.
            if (index < mcxData.AnalogOutputInstance.AvailableAnalogOutputNumber)
            {
                var lConfig = mcxData.AnalogOutputInstance.AOConfigList[index];

                switch (iStrParam)
                {
                    case AO_CONFIG_FN:
                        foreach (var ioFun in mcxData.AnalogOutputInstance.AOFunctionList)
                        {
                            // Parsed as Int32 per comparison; the first matching FunctionID sets
                            // VariableName.
                            if (Convert.ToInt32(lStrValue) == ioFun.FunctionID)
                            {
                                lConfig.VariableName = ioFun.FunctionDefine;
                                break;
                            }
                        }

                        break;

                    case AO_CONFIG_TYPE:
                        // The text is a type ID. An ID unknown to AvailableAOTypeList stores a
                        // null TypeCode. Once the list has entries, non-numeric text throws from
                        // Convert.ToInt64 inside the lookup.
                        lConfig.TypeCode = getIOCode(lStrValue, mcxData.AvailableAOTypeList);
                        break;

                    case AO_OVERRIDE:
                        {
                            uint lValue = 1;
                            foreach (var lAOConfig in mcxData.AnalogOutputInstance.AOConfigList)
                            {
                                // Unpacks the override enable mask onto every AO channel, with the
                                // first entry at position 1.
                                lAOConfig.OverrideEnable = UtilityBit.getBitValue(Convert.ToInt64(lStrValue), lValue);
                                lValue++;
                            }
                            break;
                        }

                    case AO_OVERRIDE_VALUE:
                        // Must fit Int16: text outside -32768 to 32767 throws OverflowException,
                        // and non-integer text throws FormatException.
                        lConfig.OverrideValue = Convert.ToInt16(lStrValue);
                        break;

                    case AO_VALUE:
                        lConfig.Value = Convert.ToDouble(lStrValue);
                        break;

                    case AO_VIR_VALUE:
                        var lParameter = mcxData.ParamList.Find(pparam => pparam.ModbusIndex == pParam.ModbusIndex);
                        IOFunction lioFun = null;
                        AnalogOutputConfig lConfig1 = null;
                        lioFun = mcxData.AnalogOutputInstance.AOFunctionList.Find(ioFun => ioFun.ModbusIndex == pParam.ModbusIndex);

                        if (lioFun != null)
                        {
                            lConfig1 = mcxData.AnalogOutputInstance.AOConfigList.Find(ioFun => (ioFun.VariableName == lioFun.FunctionDefine));
                        }

                        // double.TryParse stores 0 on failure. The stored value's ToString is
                        // returned, so "2.50" comes back as "2.5" under a culture that uses '.' as
                        // the decimal separator.
                        if (lConfig1 != null) double.TryParse(pParam.DefaultValue, out lConfig1.Value);

                        if (lConfig1 != null) lStrValue = lConfig1.Value.ToString();
                        break;

                    default:
                        break;
                }
            }
            else
            {
                var lParameter = mcxData.ParamList.Find(pparam => pparam.ModbusIndex == pParam.ModbusIndex);
                IOFunction lioFun = null;
                AnalogOutputConfig lConfig = null;
                // Past the available outputs, the value is treated as virtual and resolved by
                // Modbus index, whatever the name.
                lioFun = mcxData.AnalogOutputInstance.AOFunctionList.Find(ioFun => ioFun.ModbusIndex == pParam.ModbusIndex);

                if (lioFun != null)
                {
                    lConfig = mcxData.AnalogOutputInstance.AOConfigList.Find(ioFun => (ioFun.VariableName == lioFun.FunctionDefine));
                }

                if (lConfig != null) double.TryParse(pParam.DefaultValue, out lConfig.Value);

                if (lConfig != null) lStrValue = lConfig.Value.ToString();

            }

            return lStrValue;
        }

        /// <summary>
        /// setAIIOConfigValue
        /// Set IO Configuration Value for AI
        /// </summary>
        /// <param name="iStrParam"></param>
        /// <param name="index"></param>
        /// <param name="pParam"></param>
        /// <param name="mcxData"></param>
        /// <returns></returns>
        private static string setAIIOConfigValue(string iStrParam, int index, Parameter pParam, EldaNixData mcxData)
        {
            // Returns the input text except on the virtual paths, which return the stored
            // formatted value.
            string lStrValue = pParam.DefaultValue;

            // Exceptions are caught and printed to the console, and the input text is then
            // returned.
            try
            {
                if (index < mcxData.AnalogInputInstance.AvailableAnalogInputNumber)
                {
                    var lConfig = mcxData.AnalogInputInstance.AIConfigList[index];
                    switch (iStrParam)
                    {
                        case AI_CONFIG_FN:
                            foreach (var ioFun in mcxData.AnalogInputInstance.AIFunctionList)
                            {
                                // Choosing a function also copies its Decimals into DecimalNumber,
                                // which the min, max, calibration and value cases use for scaling.
                                // Set the function before those values, or they scale with the old
                                // decimal count.
                                if (Convert.ToInt32(lStrValue) == ioFun.FunctionID)
                                {
                                    lConfig.VariableName = ioFun.FunctionDefine;
                                    lConfig.DecimalNumber = ioFun.Decimals;
                                    break;
                                }
                            }

                            break;

                        case AI_CONFIG_MIN:
                            // Scaled by the channel's DecimalNumber: "12.5" with 1 decimal becomes
                            // the integer 125 before formatting.
                            lConfig.MinValue = ReformatIntWithDecimal(lStrValue, lConfig.DecimalNumber);
                            break;

                        case AI_CONFIG_MAX:
                            lConfig.MaxValue = ReformatIntWithDecimal(lStrValue, lConfig.DecimalNumber);
                            break;

                        case AI_CONFIG_TYPE:
                            // The text is a type ID looked up in AvailableAITypeList; an unknown
                            // ID stores null.
                            lConfig.TypeCode = getIOCode(lStrValue, mcxData.AvailableAITypeList);
                            break;

                        case AI_CALIBRATION:
                            // Calibration is scaled the same way as min and max.
                            lConfig.CalibrationValue = ReformatIntWithDecimal(lStrValue, lConfig.DecimalNumber);
                            break;

                        case AI_VALUE:
                            // The live value is scaled with the channel's DecimalNumber.
                            lConfig.Value = ReformatIntWithDecimal(lStrValue, lConfig.DecimalNumber);
                            break;

                        case AI_VIR_VALUE:
                            var lParameter = mcxData.ParamList.Find(pparam => pparam.ModbusIndex == pParam.ModbusIndex);
                            IOFunction lioFun = null;
                            AnalogInputConfig lConfig1 = null;
                            lioFun = mcxData.AnalogInputInstance.AIFunctionList.Find(ioFun => ioFun.ModbusIndex == pParam.ModbusIndex);

                            if (lioFun != null)
                            {
                                lConfig1 = mcxData.AnalogInputInstance.AIConfigList.Find(ioFun => (ioFun.VariableName == lioFun.FunctionDefine));
                            }

                            // A virtual AI value is scaled with the decimal count of the channel
                            // found by Modbus index.
                            if (lConfig1 != null) lConfig1.Value = ReformatIntWithDecimal(pParam.DefaultValue, lConfig1.DecimalNumber);

                            // The stored formatted string becomes the return value.
                            if (lConfig1 != null) lStrValue = lConfig1.Value;
                            break;
                       
                        default:
                            break;
                    }
                }
                else
                {
                    var lParameter = mcxData.ParamList.Find(pparam => pparam.ModbusIndex == pParam.ModbusIndex);
                    IOFunction lioFun = null;
                    AnalogInputConfig lConfig = null;
                    // Past the available inputs, the value is treated as virtual and resolved by
                    // Modbus index, whatever the name.
                    lioFun = mcxData.AnalogInputInstance.AIFunctionList.Find(ioFun => ioFun.ModbusIndex == pParam.ModbusIndex);

                    if (lioFun != null)
                    {
                        lConfig = mcxData.AnalogInputInstance.AIConfigList.Find(ioFun => (ioFun.VariableName == lioFun.FunctionDefine));
                    }

                    if (lConfig != null) lConfig.Value = ReformatIntWithDecimal(pParam.DefaultValue, lConfig.DecimalNumber);

                    if (lConfig != null) lStrValue = lConfig.Value;

                }
            }
            catch (Exception e)
           {
               System.Console.WriteLine(e);
           }

            return lStrValue;
        }

        /// <summary>
        /// Public entry to the private reformatting, so other code can scale values the same way.
        /// reverse divides by the power of ten instead of multiplying.
        /// </summary>
        public static string refIntWithDecimal(string value, int Decimals, bool reverse = false)
        {
            return ReformatIntWithDecimal(value, Decimals, reverse);
        }

        /// <summary>
        /// Integer text is taken as already scaled and passed through unchanged, ignoring reverse.
        /// Only text that fails int parsing but passes double parsing is scaled; anything else
        /// becomes 0.
        /// </summary>
        private static string ReformatIntWithDecimal(string value, int Decimals, bool reverse = false)
        {
            int intValue;
            // For example, "125" with 2 decimals stays 125 and is not multiplied.
            if (!int.TryParse(value, out intValue))
            {
                //should be a decimal value. 
                double doubleValue;
                // double.TryParse uses the current culture, so which character counts as the
                // decimal separator depends on it.
                if (double.TryParse(value, out doubleValue))
                {
                    // The cast truncates toward zero. "1.239" with 2 decimals gives 123.9 and then
                    // 123; with reverse, "125.0" with 1 decimal gives 12.5 and then 12.
                    if (!reverse) intValue = (int)(doubleValue * Math.Pow(10, Decimals)); // decimal to int
                    else intValue = (int)(doubleValue * Math.Pow(10, -Decimals));//int to decimal
                }
                else
                {
                    // Unparseable, null or empty text all give 0.
                    intValue = 0;
                }
            }

            // The scaled integer and the decimal count go to FormatIntWithDecimal, which builds
            // the returned string.
            return UsefulFunctions.FormatIntWithDecimal(intValue, Decimals);
        }  

    }
#endregion

    /// <summary>
    /// Static XML helpers over XmlSerializer. They return ERROR_CODE.SUCCEED on success, and on any
    /// exception they print it to the console and return ERROR_CODE.FAILED instead of throwing.
    /// </summary>
    class UtilityXml
    {
        #region serialize
        /// <summary>
        /// deserialize
        /// 
        /// For serialize Xml to Object, suppose that I/O interface and Maximum
        /// size of list are around small range.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="fileName"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static ERROR_CODE deserialize<T>(String fileName, ref T obj)
        {
            // Starts as FAILED and becomes SUCCEED only after Deserialize returns, so obj is left
            // unchanged on any failure.
            ERROR_CODE lReturn = ERROR_CODE.FAILED;
            StreamReader sr = null;

            try
            {
                // build the XML serializer, use a type attributing to specify return type
                var xs = new XmlSerializer(typeof(T));
                // A missing or unreadable file throws here and is reported as FAILED.
                sr = new StreamReader(fileName); //Access the file      

                obj = (T)xs.Deserialize(sr); //Get the deserialized XML
                lReturn = ERROR_CODE.SUCCEED;

            }
            catch (Exception e)
            {
                System.Console.WriteLine(e);
            }
            finally
            {
                // The reader is closed whether or not deserialization succeeded. It is still null
                // if the constructor threw, hence the check.
                if (sr != null)
                    sr.Close();
            }

            return lReturn;
        }


        /// <summary>
        /// Stream overload: reads from the caller's stream at its current position and does not
        /// close it, so the caller owns disposal.
        /// </summary>
        public static ERROR_CODE deserialize<T>(Stream fileStream, ref T obj)
        {
            ERROR_CODE lReturn = ERROR_CODE.FAILED;
         

            try
            {
                // build the XML serializer, use a type attributing to specify return type
                var xs = new XmlSerializer(typeof(T));               

                // obj is assigned only after Deserialize returns, so a malformed document leaves
                // it unchanged.
                obj = (T)xs.Deserialize(fileStream); //Get the deserialized XML
                lReturn = ERROR_CODE.SUCCEED;

            }
            catch (Exception e)
            {
                System.Console.WriteLine(e);
            }
           

            return lReturn;
        }

        /// <summary>
        /// serialize
        /// 
        /// For serialize Object to Xml
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="fileName"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static ERROR_CODE serialize<T>(String fileName, T obj)
        {
            // Stays FAILED unless Serialize completes.
            ERROR_CODE lReturn = ERROR_CODE.FAILED;
            TextWriter writer = null;
            try
            {
                var xs = new XmlSerializer(typeof(T));
                // StreamWriter on a path creates the file or truncates an existing one, so a
                // failure after this point can leave the file empty or partial.
                writer = new StreamWriter(fileName);

                xs.Serialize(writer, obj);
                lReturn = ERROR_CODE.SUCCEED;
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e);
            }
            finally
            {
                // Close flushes buffered output; without it the written file could be incomplete.
                if (writer != null)
                    writer.Close();
            }

            return lReturn;
        }
        #endregion
    }
}
