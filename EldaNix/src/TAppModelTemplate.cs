using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using EldaNix.OEMTool.Utilities;

namespace EldaNix
{
    /// <summary>
    /// The application as the controller sees it: its register list. I/O parameters are arrays
    /// (ArraySize NUMBER_DI and the like) that become one register per pin.
    /// </summary>
    class TAppModelTemplate : CommonTemplateGenerator
    {
        public TAppModelTemplate()
        {
        }

        public TAppModelTemplate(EldaNixData mcxdata)
        {
            Init(mcxdata);
        }

        public override void Init(EldaNixData mcxdata)
        {
            base.Init(mcxdata);
            CollectAllVirtualIO();
            CollectAllAlarms();
        }

        private static bool IsIOParameter(string variableName)
        {
            return UtilityIOParam.DIParamString.Contains(variableName) || UtilityIOParam.DOParamString.Contains(variableName) ||
                   UtilityIOParam.AIParamString.Contains(variableName) || UtilityIOParam.AOParamString.Contains(variableName);
        }

        /// <summary>
        /// Parameters and status variables whose dependence holds and whose register is not
        /// hidden, in ParamList order, without the I/O parameters. Disabled and linked entries are
        /// kept; the callers choose.
        /// </summary>
        public List<Parameter> GetParameterList()
        {
            return mcxData.ParamList.FindAll(p => UsefulFunctions.IsValidForDependence(mcxData, p.Dependence) &&
                                                  !isHiddenVar(p.ModbusIndex) && !IsIOParameter(p.VariableName));
        }

        /// <summary>
        /// For each name in turn, the parameters of that variable name whose dependence holds; an
        /// array gives one copy per element with consecutive Modbus indexes, so the pin is the index
        /// difference to the first, holding that pin's value of the project's IO configuration.
        /// Empty names are skipped.
        /// </summary>
        public List<Parameter> GetIOParameterList(EldaNixData mcxdata, string[] baseNames)
        {
            List<Parameter> l = new List<Parameter>();
            foreach (string name in baseNames)
            {
                if (string.IsNullOrEmpty(name))
                    continue;
                foreach (Parameter p in mcxdata.ParamList)
                {
                    if (p.VariableName != name || !UsefulFunctions.IsValidForDependence(mcxdata, p.Dependence))
                        continue;
                    int size = GetArraySize(p);
                    if (size < 0)
                    {
                        l.Add(p);
                        continue;
                    }
                    for (int i = 0; i < size; i++)
                    {
                        Parameter element = (Parameter)p.Clone();
                        element.ModbusIndex = p.ModbusIndex + i;
                        string config = UtilityIOParam.getIOConfigValue(name, i, mcxdata);
                        if (!string.IsNullOrEmpty(config))
                            element.DefaultValue = config;
                        l.Add(element);
                    }
                }
            }
            return l;
        }

        /// <summary>
        /// The alarms whose dependence holds, sorted by the register they are read from (the 16-bit
        /// register or the 32-bit pair), keeping their order within a register.
        /// </summary>
        public List<Alarm> GetAlarmList()
        {
            return AlarmList.OrderBy(a => mcxData.Use16bitAlarmRegisters ? a.ModbusIndex : a.ModbusIndex32).ToList();
        }

        /// <summary>
        /// Writes &lt;AppName&gt;_AppModel.csv into folder: one line per register (parameters, I/O
        /// elements, alarms). Returns 1, or -1 when the file can't be written.
        /// </summary>
        public int Save(EldaNixData mcxdata, string folder)
        {
            Init(mcxdata);
            try
            {
                using (StreamWriter sw = new StreamWriter(folder + "\\" + mcxData.AppName + "_AppModel.csv", false, Encoding.UTF8))
                {
                    sw.WriteLine("ModbusIndex;VariableName;Label;VarType;Decimals;Min;Max;Default;RW;StatusVar;");
                    List<Parameter> registers = GetParameterList();
                    registers.AddRange(GetIOParameterList(mcxData, UtilityIOParam.IOConfigParamString));
                    foreach (Parameter p in registers)
                    {
                        if (p.Link != -1)
                            continue;
                        sw.WriteLine(p.ModbusIndex.ToString() + ";" + p.VariableName + ";" + p.Label + ";" + p.VarType + ";" + p.Decimals.ToString() + ";" +
                                     FormatDefaultMinMaxValue(p.Min, p.Decimals, 1) + ";" + FormatDefaultMinMaxValue(p.Max, p.Decimals, 1) + ";" +
                                     FormatDefaultMinMaxValue(p.DefaultValue, p.Decimals, 1) + ";" + p.RW.ToString() + ";" + (p.StatusVarSelected ? "1" : "0") + ";");
                    }
                    sw.WriteLine("ModbusIndex;Bit;VariableName;Label;");
                    foreach (Alarm a in GetAlarmList())
                        sw.WriteLine(a.ModbusIndex.ToString() + ";" + a.ModbusBit.ToString() + ";" + a.VariableName + ";" + a.Label + ";");
                }
            }
            catch (Exception)
            {
                return -1;
            }
            return 1;
        }
    }
}
