/*
 * Filters an EldaNixData into working lists of enabled parameters, distinct text-value strings,
 * active virtual IO functions, menus and alarms, and builds a NetBiterTemplateConfig from the same
 * data. Init passes the data to the base class, and the Collect methods then read mcxData.
 * CollectAllVar checks Config.HideVars, so Config should be filled first, for example from
 * GetGatewayTemplateClass. CollectAllTextValues reads ParamList, while GetArraySize and
 * FormatDefaultMinMaxValue read the active IO lists, so CollectAllVar and CollectAllVirtualIO must
 * run before them.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using static EldaNix.NetBiterTemplate;

namespace EldaNix
{
    /// <summary>
    /// Builds the filtered working lists and the gateway template configuration from one
    /// EldaNixData. The Collect methods read Config and each other's results, so their call order
    /// matters.
    /// </summary>
    class CommonTemplateGenerator : ConversionBasic
    {
        // Config xml generátorhoz
        public NetBiterTemplateConfig Config = new NetBiterTemplateConfig();

        // effektív lista részben a virtuális csatornák...
        protected List<Parameter> ParamList;
        /// <summary>
        /// Each list stays null until its Collect method runs, so reading it earlier throws.
        /// </summary>
        protected List<Alarm> AlarmList;
        protected List<MenuElement> MenuList;
        protected List<ParamTextValue> TextValueList;
        /// <summary>
        /// These hold only functions that pass the dependence check and have FunctionID &gt; 0.
        /// </summary>
        protected List<IOFunction> ActiveVirtualDIList;
        protected List<IOFunction> ActiveVirtualDOList;
        protected List<IOFunction> ActiveVirtualAIList;
        protected List<IOFunction> ActiveVirtualAOList;
        /// <summary>
        /// These hold the highest FunctionID seen across every function of the kind, including ones
        /// left out of the active lists.
        /// </summary>
        protected int MaxDIFnNumber;
        protected int MaxAIFnNumber;
        protected int MaxDOFnNumber;
        protected int MaxAOFnNumber;

        /// <summary>
        /// The parameterless ConversionA override below does nothing, so all the work here is done
        /// by the base overload that takes the data.
        /// </summary>
        public virtual void Init(EldaNixData mcxdata)
        {
            ConversionA(mcxdata);
        }
        protected override void ConversionA()
        {
        }

        /// <summary>
        /// Keeps a parameter only if it passes the dependence check, is enabled, is not in a hidden
        /// address range and has Link == -1. A new list is built on each call, so calling it again
        /// drops the earlier result.
        /// </summary>
        protected void CollectAllVar(bool bIncludeGateway=true)
        {
            ParamList = new List<Parameter>();

            foreach (Parameter pp in mcxData.ParamList)
            {
                if (UsefulFunctions.IsValidForDependence(mcxData, pp.Dependence))
                {
                    if (pp.Enabled && !isHiddenVar(pp.ModbusIndex) && pp.Link==-1) ParamList.Add(pp);
                }
            }
            if (bIncludeGateway)
            {
                if (mcxData.GatewayOnlyStatusVar != null)
                {
                    foreach (Parameter pp in mcxData.GatewayOnlyStatusVar)
                    {
                        // This is cleared on every gateway-only variable, including ones the
                        // filter below rejects.
                        pp.GatewaySelected = false;
                        if (UsefulFunctions.IsValidForDependence(mcxData, pp.Dependence))
                        {
                            if (pp.Enabled && !isHiddenVar(pp.ModbusIndex) && pp.Link == -1) ParamList.Add(pp);
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Needs ParamList from CollectAllVar. It keeps one entry per distinct TextValues string,
        /// compared by exact string equality with a linear search, so two parameters sharing
        /// "Off;On" produce one entry. Parameters with null or empty TextValues are skipped.
        /// </summary>
        protected void CollectAllTextValues()
        {
            bool bFounded = false;
            TextValueList = new List<ParamTextValue>();
            foreach (Parameter pp in ParamList)
            {
                string stmp = string.Empty;
                if(!string.IsNullOrEmpty(pp.TextValues)) 
                {
                    // The flag is reset for each parameter, so a match found for an earlier
                    // parameter does not carry over.
                    bFounded = false;
                    stmp = pp.TextValues;
                    foreach (ParamTextValue pt in TextValueList)
                    {
                        if (stmp == pt.TextValue)
                        {
                            bFounded = true;
                            break;
                        }
                    }
                    if (!bFounded)
                    {
                        ParamTextValue npp = new ParamTextValue();
                        npp.TextValue = pp.TextValues;
                        // The indexes are left at zero here.
                        npp.StartIndex = 0;
                        npp.EndIndex = 0;
                        TextValueList.Add(npp);
                    }
                }
            }

        }
        /// <summary>
        /// Example: FunctionIDs 0, 3 and 7, with 7 failing the dependence check, give an active
        /// list holding only 3 but a Max of 7. Zero or negative IDs are never added to a list.
        /// </summary>
        protected void CollectAllVirtualIO()
        {
            ActiveVirtualDIList = new List<IOFunction>();
            ActiveVirtualDOList = new List<IOFunction>();
            ActiveVirtualAIList = new List<IOFunction>();
            ActiveVirtualAOList = new List<IOFunction>();
            MaxDIFnNumber = 0;
            MaxAIFnNumber = 0;
            MaxDOFnNumber = 0;
            MaxAOFnNumber = 0;
            foreach (IOFunction ifn in mcxData.AnalogInputInstance.AIFunctionList)
            {
                if (UsefulFunctions.IsValidForDependence(mcxData, ifn.Dependence))
                    if (ifn.FunctionID > 0) ActiveVirtualAIList.Add(ifn);
                if (ifn.FunctionID > MaxAIFnNumber) MaxAIFnNumber = ifn.FunctionID;
            }
            foreach (IOFunction ifn in mcxData.AnalogOutputInstance.AOFunctionList)
            {
                if (UsefulFunctions.IsValidForDependence(mcxData, ifn.Dependence))
                    if (ifn.FunctionID > 0) ActiveVirtualAOList.Add(ifn);
                if (ifn.FunctionID > MaxAOFnNumber) MaxAOFnNumber = ifn.FunctionID;
            }
            foreach (IOFunction ifn in mcxData.DigitalInputInstance.DIFunctionList)
            {
                if (UsefulFunctions.IsValidForDependence(mcxData, ifn.Dependence))
                    if (ifn.FunctionID > 0) ActiveVirtualDIList.Add(ifn);
                if (ifn.FunctionID > MaxDIFnNumber) MaxDIFnNumber = ifn.FunctionID;
            }
            foreach (IOFunction ifn in mcxData.DigitalOutputInstance.DOFunctionList)
            {
                if (UsefulFunctions.IsValidForDependence(mcxData, ifn.Dependence))
                    if (ifn.FunctionID > 0) ActiveVirtualDOList.Add(ifn);
                if (ifn.FunctionID > MaxDOFnNumber) MaxDOFnNumber = ifn.FunctionID;
            }
        }

        protected void CollectAllMenus()
        {
            MenuList = new List<MenuElement>();
            foreach (MenuElement me in mcxData.MenuList)
            {
                // Menus are kept in their source order, and only those isMenuActive accepts are
                // kept.
                if (!isMenuActive(me)) continue;
                MenuList.Add(me);
            }
        }

        protected void CollectAllAlarms()
        {
            AlarmList = new List<Alarm>();
            foreach (Alarm alm in mcxData.AlarmList)
            {
                // An alarm with ModbusIndex 0 or below is dropped even when its dependence is
                // valid.
                if (UsefulFunctions.IsValidForDependence(mcxData, alm.Dependence) && alm.ModbusIndex > 0)
                {
                    AlarmList.Add(alm);
                }
            }
        }
        /// <summary>
        /// Returns -1 when ArraySize is null or empty. A named token resolves to a count, and any
        /// other text is parsed as an integer: "12" gives 12, while an unknown word such as "abc"
        /// gives 0. The *_FUNCTION_NUMBER tokens need CollectAllVirtualIO to have run first.
        /// </summary>
        protected int GetArraySize(Parameter p)
        {
            if (string.IsNullOrEmpty(p.ArraySize)) return -1;
            switch (p.ArraySize)
            {
                case "AI_FUNCTION_NUMBER": return ActiveVirtualAIList.Count;
                case "AO_FUNCTION_NUMBER": return ActiveVirtualAOList.Count;
                case "DI_FUNCTION_NUMBER": return ActiveVirtualDIList.Count;
                case "DO_FUNCTION_NUMBER": return ActiveVirtualDOList.Count;
                // The NUMBER_* tokens read available hardware counts, and the NUMBER_VIRTUAL_*
                // tokens count every function, whether active or not.
                case "NUMBER_AI": return mcxData.AnalogInputInstance.AvailableAnalogInputNumber;
                case "NUMBER_AO": return mcxData.AnalogOutputInstance.AvailableAnalogOutputNumber;
                case "NUMBER_DI": return mcxData.DigitalInputInstance.AvailableDigitalInputNumber;
                case "NUMBER_DO": return mcxData.DigitalOutputInstance.AvailableDigitalOutputNumber;
                case "NUMBER_VIRTUAL_AI": return mcxData.AnalogInputInstance.AIFunctionList.Count;
                case "NUMBER_VIRTUAL_AO": return mcxData.AnalogOutputInstance.AOFunctionList.Count;
                case "NUMBER_VIRTUAL_DI": return mcxData.DigitalInputInstance.DIFunctionList.Count;
                case "NUMBER_VIRTUAL_DO": return mcxData.DigitalOutputInstance.DOFunctionList.Count;
                default:
                    int ii;
                    if (int.TryParse(p.ArraySize, out ii)) return ii;
                    return 0;
            }
        }
        /// <summary>
        /// Each hide entry covers the half-open range from address up to address + count. For
        /// example, address 100 with count 5 hides 100 through 104 but not 105. An empty HideVars
        /// hides nothing.
        /// </summary>
        protected bool isHiddenVar(int a)
        {
            for (int i = 0; i < Config.HideVars.Count; i++)
                if (a >= Config.HideVars[i].address && a < Config.HideVars[i].address + Config.HideVars[i].count) return true;
            return false;
        }


        /// <summary>
        /// The four *_FUNCTION_NUMBER tokens become the count of active functions as plain text,
        /// ignoring decimals and mode. Any other value goes to the static base version with true as
        /// the last argument.
        /// </summary>
        protected string FormatDefaultMinMaxValue(string sVal, byte decimals, byte mode)
        {
            int ir = 0;
            switch (sVal)
            {
                case "AI_FUNCTION_NUMBER":
                    ir = ActiveVirtualAIList.Count;
                    break;
                case "AO_FUNCTION_NUMBER":
                    ir = ActiveVirtualAOList.Count;
                    break;
                case "DI_FUNCTION_NUMBER":
                    ir = ActiveVirtualDIList.Count;
                    break;
                case "DO_FUNCTION_NUMBER":
                    ir = ActiveVirtualDOList.Count;
                    break;
                default:
                    return ConversionBasic.FormatDefaultMinMaxValue(mcxData, sVal, decimals, mode, true);
            }
            return ir.ToString();
        }

        /// <summary>
        /// Static, so it does not touch the instance Config. The caller must assign the result if
        /// the Collect methods are to use its HideVars.
        /// </summary>
        public static NetBiterTemplate.NetBiterTemplateConfig GetGatewayTemplateClass(EldaNixData mcxData)
        {
            NetBiterTemplate.NetBiterTemplateConfig Config = new NetBiterTemplate.NetBiterTemplateConfig();
            Config.BaseDIIndex = mcxData.BaseDIIndex;
            Config.BaseDOIndex = mcxData.BaseDOIndex;
            Config.BaseAIIndex = mcxData.BaseAIIndex;
            Config.BaseAOIndex = mcxData.BaseAOIndex;
            Config.BaseAlarmIndex = mcxData.BaseAlarmIndex;
            Config.BaseParamIndex = mcxData.BaseParamIndex;
            // The timeout is fixed at 10 rather than taken from the data.
            Config.iParamTimeout = 10;
            Config.DecimalsOnAO = mcxData.DecimalsOnAO;
            Config.ExportAlarmsAsCoil = mcxData.ExportAlarmsAsPackedArrayRBit;
            Config.ExportAlarmsAsPackedArray = mcxData.ExportAlarmsAsPackedArray;
            Config.ExportAlarmsAsPackedArrayRBit = mcxData.ExportAlarmsAsPackedArrayRBit;
            Config.HideVars.Clear();
            // Each entry is copied into a new object, so the returned config shares no hide or
            // export entries with mcxData.
            foreach (THideVar v in mcxData.HideVars)
            {
                NetBiterTemplate.THideVar hv = new NetBiterTemplate.THideVar();
                hv.address = v.address;
                hv.count = v.count;
                Config.HideVars.Add(hv);
            }
            Config.LonWorksExport.Clear();
            foreach (TExportedVar v in mcxData.LonWorksExport)
            {
                NetBiterTemplate.TExportedVar hv = new NetBiterTemplate.TExportedVar();
                hv.VariableName = v.VariableName;
                Config.LonWorksExport.Add(hv);
            }
            return Config;
        }
    }
}
