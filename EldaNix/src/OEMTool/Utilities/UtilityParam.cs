/*
 * Converts parameter values between raw 32-bit register words and display text, and writes device
 * or backup values into an EldaNixData model. Raw words are reinterpreted by VarType, and
 * fixed-point values are scaled by 10^Decimals, clamped to the scaled Min/Max, then formatted.
 * Both setEldaNixDataValues overloads match each unlinked, enabled parameter to a record by Modbus
 * index. They route the value to UtilityIOParam.setIOConfigValue when FindIOParamAndIndex places
 * the parameter in the IO list, and to DefaultValue otherwise.
 */
using ICSharpCode.SharpZipLib.Zip;
using EldaNix.OEMTool.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EldaNix.OEMTool.Utilities
{
    class UtilityParam
    {
        /// <summary>
        /// Reinterprets the word's bits as iValueType; on little-endian machines the 16-bit cases
        /// read the low half. E.g. 0x0000FFFF gives -1 for S16 and 65535 for U16, and 0x3F800000
        /// gives 1.0 for F32. U1, U32 and unknown types return the value unsigned.
        /// </summary>
        public static double convertUIntToDouble(string iValueType, uint value)
        {
            double dValue = value;
            byte[] ints = BitConverter.GetBytes(value);
            switch (iValueType)
            {
                case "S16":
                    dValue = BitConverter.ToInt16(ints, 0);
                    break;
                case "U16":
                    dValue = BitConverter.ToUInt16(ints, 0);
                    break;
                case "U1":
                case "U32":
                    dValue = BitConverter.ToUInt32(ints, 0);
                    break;
                case "S32":
                    dValue = BitConverter.ToInt32(ints, 0);
                    break;
                case "F32":
                    dValue = BitConverter.ToSingle(ints, 0);
                    break;
                default:
                    break;
            }

            return dValue;
        }

        /// <summary>
        /// S16 and S32 round to nearest (ties to even), throw outside their range, and keep
        /// two's-complement bits: -1 becomes 0xFFFF for S16 and 0xFFFFFFFF for S32. F32 stores the
        /// float's bit pattern. Other types round to unsigned and throw on negatives or values
        /// above uint.MaxValue.
        /// </summary>
        public static uint convertDoubleToUInt(string iValueType, double value)
        {
            uint uintValue;
            switch (iValueType)
            {
                case "S16":
                    uintValue = (uint)(ushort)Convert.ToInt16(value);
                    break;
                case "S32":
                    uintValue = (uint)Convert.ToInt32(value);
                    break;
                case "F32":
                    uintValue = BitConverter.ToUInt32(BitConverter.GetBytes((float)value), 0);
                    break;
                default:
                    uintValue = Convert.ToUInt32(value);
                    break;
            }

            return uintValue;
        }

        /// <summary>
        /// Scales DefaultValue to integer form: with Decimals 1, 12.5 gives 125.
        /// </summary>
        public static double getIntValueFromParameter(Parameter p)
        {
            double dIntValue = ConversionBasic.GetParamValue(p.DefaultValue);
            dIntValue *= Math.Pow(10, p.Decimals);

            return dIntValue;
        }

        public static double getUIntValueFromParameter(Parameter p)
        {
            double dIntValue = ConversionBasic.GetParamValue(p.DefaultValue);
            dIntValue *= Math.Pow(10, p.Decimals);

            return dIntValue;
        }

        public static double getIntMinFromParameter(Parameter p)
        {
            double dIntValue = ConversionBasic.GetParamValue(p.Min);
            dIntValue *= Math.Pow(10, p.Decimals);

            return dIntValue;
        }

        /// <summary>
        /// Returns false with maxvalue filled when the maximum is fixed: 999 for the
        /// function-number placeholders in Max, checked first, and 0xFFFFFFFF for the listed DO/DI
        /// variables. True means the caller reads Max itself.
        /// </summary>
        private static bool getIOMaxValue(Parameter param, ref double maxvalue)
        {
            switch (param.Max)
            {
                case "AI_FUNCTION_NUMBER":
                case "AO_FUNCTION_NUMBER":
                case "DI_FUNCTION_NUMBER":
                case "DO_FUNCTION_NUMBER":
                    maxvalue = 999;
                    return false;
            }
            switch (param.VariableName)
            {
                case "DOValue":
                case "DOOverride":
                case "DOOverrideVal":
                case "DOConfigPol":
                case "DIConfigPol":
                case "DIValue":
                    {
                        maxvalue = 0xFFFFFFFF;
                        return false;
                    }
            }
            return true;
        }
        public static double getIntMaxFromParameter(Parameter p)
        {
            double dIntValue = 0;
            // Fixed maxima are returned unscaled; only a Max read from the parameter is multiplied
            // by 10^Decimals.
            if (getIOMaxValue(p, ref dIntValue))
            {
                dIntValue = ConversionBasic.GetParamValue(p.Max);
                dIntValue *= Math.Pow(10, p.Decimals);
            }
            return dIntValue;
        }

        /// <summary>
        /// Returns null when the text is not a number in the current culture. E.g. '12345' with
        /// Decimals 2 and Max 100 is clamped to 10000 and returned as '100.00'.
        /// </summary>
        public static string convertIntValueToString(Parameter p, string value)
        {
            string format = "";

            double dValue, dMinValue, dMaxValue, floatValue;

            try
            {
                dValue = Convert.ToDouble(value);
            }
            catch (Exception)
            {
                return null;
            }

            dMinValue = getIntMinFromParameter(p);
            dMaxValue = getIntMaxFromParameter(p);

            if (dValue < dMinValue)
            {
                dValue = dMinValue;
            }
            else if (dValue > dMaxValue)
            {
                dValue = dMaxValue;
            }

            // F32 values are already real numbers, so they are not divided by the decimal factor.
            if (p.VarType == "F32")
            {
                floatValue = dValue;
            }
            else
            {
                floatValue = dValue / Math.Pow(10, p.Decimals);
            }



            // Other decimal counts use the default form, e.g. 2.5 gives '2.5'.
            if (p.Decimals == 2)
                format = "F2";

            return floatValue.ToString(format);
        }

        /// <summary>
        /// Linked, disabled or unmatched parameters keep their values. An exception stops the loop
        /// and is only logged, and SUCCEED is still returned, keeping values already set.
        /// </summary>
        public static ERROR_CODE setEldaNixDataValues(ComPackage iComPackage, EldaNixData mcxData)
        {

            ERROR_CODE iResult = ERROR_CODE.SUCCEED;
            try
            {               
                List<Parameter> lstIOParameters = ParameterListGenerator.GenerateIOParameterList(mcxData, UtilityIOParam.IOConfigParamString);
                foreach (Parameter param in ParameterListGenerator.GenerateParameterList(mcxData))
                {                    
                    // If several records share an address, the first one is used.
                    comDataRec comrec = iComPackage._data.Find(r => r._addr == param.ModbusIndex);
                    if (param.Link == -1 && param.Enabled && comrec != null)
                    {
                        int ionumber = 0;
                        Parameter ioparam = FindIOParamAndIndex(lstIOParameters, param, ref ionumber);                        
                        if (ioparam != null)
                        {
                            string stringvalue = UtilityParam.convertIntValueToString(param, comrec._value.ToString());
                            stringvalue = UtilityParam.convertIntValueToString(param, comrec._value.ToString());
                            UtilityIOParam.setIOConfigValue(param.VariableName, ionumber, stringvalue, mcxData);
                        }
                        else
                        {
                            string stringvalue = UtilityParam.convertIntValueToString(param, comrec._value.ToString());
                            stringvalue = UtilityParam.convertIntValueToString(param, comrec._value.ToString());
                            param.DefaultValue = stringvalue;
                        }

                    }

                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            return iResult;

        }

        /// <summary>
        /// Takes values from backup settings keyed by the Modbus index as text. IO parameters get
        /// the stored string unchanged, while the others go through convertIntValueToString.
        /// Exceptions here reach the caller.
        /// </summary>
        public static ERROR_CODE setEldaNixDataValues(backupData myBackupData, EldaNixData mcxData)
        {
            ERROR_CODE iResult = ERROR_CODE.SUCCEED;
            List<Parameter> lstIOParameters = ParameterListGenerator.GenerateIOParameterList(mcxData, UtilityIOParam.IOConfigParamString);
            foreach (Parameter param in ParameterListGenerator.GenerateParameterList(mcxData))
            {                
                if (param.Link == -1 && param.Enabled && myBackupData._settings.ContainsKey(param.ModbusIndex.ToString()))
                {
                    int ionumber = 0;
                    backupDataRec backrec = myBackupData._settings[param.ModbusIndex.ToString()];
                    Parameter ioparam = FindIOParamAndIndex(lstIOParameters, param, ref ionumber);
                    if (ioparam != null)
                    {
                        UtilityIOParam.setIOConfigValue(param.VariableName, ionumber, backrec._value, mcxData);
                    }
                    else
                    {
                        string stringvalue = UtilityParam.convertIntValueToString(param, backrec._value);
                        param.DefaultValue = stringvalue;
                    }
                }

            }

            return iResult;

        }

        /// <summary>
        /// Returns the IO parameter at param's Modbus index and sets index to its offset from the
        /// first IO parameter with param's variable name. E.g. with the first such entry at 100 and
        /// param at 102, index is 2. Returns null with index unchanged if either lookup fails.
        /// </summary>
        public static Parameter FindIOParamAndIndex(List<Parameter> IOParamList, Parameter param, ref int index)
        {
            var parameter = IOParamList.Find((p) =>  {   return p.ModbusIndex == param.ModbusIndex;  });
            var parameter1 = IOParamList.Find((p) => {   return p.VariableName == param.VariableName; });
            if (parameter != null && parameter1 != null)
            {
                index = parameter.ModbusIndex - parameter1.ModbusIndex;
                return parameter;
            }


            return null;
        }

    }
}
