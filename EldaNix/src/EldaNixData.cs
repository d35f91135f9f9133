/*
 * Holds the whole application document that XmlSerializer saves and loads: header fields, base
 * Modbus indexes, display flags, and the lists of menus, parameters, alarms, I/O types and gateway
 * settings. The lookup helpers find parameters and menus by ID with a linear search, and
 * getParamOrLinkedParam follows one Link hop, so a linked entry yields the parameter it points to.
 * Several ShouldSerialize methods keep fields out of the XML unless they hold a value.
 * ApplicationTypeE is an enum view over the ApplicationType byte.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LandeTec;

namespace EldaNix
{
    /// <summary>
    /// struct representing the data handled by the application
    /// </summary>
    public class EldaNixData
    {
        public string EldaNixImportedVersion;
        public string EldaNixVersion;
        public string AppFamilyName;
        public string AppName;
        public string AppVersion;
        public string AppID;
        public string AppDescription;
        public string MCXModel;
        public string MCXExpansion;
        public byte ApplicationType;
        public byte ApplicationSubtype;
        public bool Multilanguages;
        public byte MultilanguagesConversionType;
        public byte SelectedLanguage;
        public String MyKFilesPath;
        public bool ParameterModbusAddressEditable;
        public bool AutoAssignStatusVarAddr = false;
        public bool FilteredAnalogInputs = false;
        /// <summary>
        /// BaseParamIndex defaults to 3000, while every other base index below starts at 0.
        /// </summary>
        public int BaseParamIndex = 3000;
        public int BaseStatusVarIndex = 0;
        public int BaseAlarmIndex = 0;
        public int BaseDIIndex = 0;
        public int BaseDOIndex = 0;
        public int BaseAIIndex = 0;
        public int BaseAOIndex = 0;
        public int BaseVirtualDIIndex = 0;
        public int BaseVirtualDOIndex = 0;
        public int BaseVirtualAIIndex = 0;
        public int BaseVirtualAOIndex = 0;
        public bool Use16bitAlarmRegisters = false;
        public bool ExportAlarmsAsPackedArray = false;
        public bool ExportAlarmsAsPackedArrayRBit = false;
        public int DecimalsOnAO = 0;
        public int DefaultSamplingTime = 300;
        public bool HideAlarmCompressorsColumn = false;
        public bool HideAlarmFanPumpEvapColumn = false;
        public bool HideAlarmFanPumpCondColumn = false;
        public bool HideAlarmHeatersColumn = false;
        public bool HideBroadcastColumn = false;
        public bool UseCustomDefineForNotUsedIO = false;
        public bool AllowMoreThan255Params = false;
        public bool LockIOConfig = false;
        public bool DenyMultipleVIOAssignment = false;

        /// <summary>
        /// Created here, so a freshly built object never holds null in this field.
        /// </summary>
        public TCompileData CompileData = new TCompileData();

        public List<LanguageElement> LanguageList = new List<LanguageElement>();
        public List<DefineElement> DefineList = new List<DefineElement>();
        public List<OptionElement> OptionList = new List<OptionElement>();
        public List<MenuElement> MenuList = new List<MenuElement>();
        public List<Parameter> ParamList = new List<Parameter>();
        public List<Alarm> AlarmList = new List<Alarm>();
        public GeneralStrings GeneralStringsInstance = new GeneralStrings();
        public AnalogInput AnalogInputInstance = new AnalogInput();
        public AnalogOutput AnalogOutputInstance = new AnalogOutput();
        public DigitalInput DigitalInputInstance = new DigitalInput();
        public DigitalOutput DigitalOutputInstance = new DigitalOutput();

        /// <summary>
        /// The two XmlArrayItem attributes let this list hold both plain IOType and AvailableAIType
        /// entries, each written under its own element name; another derived type without such an
        /// attribute would make XmlSerializer throw.
        /// </summary>
        [XmlArray, XmlArrayItem("IOType", typeof(IOType)), XmlArrayItem("AvailableAIType", typeof(AvailableAIType))]
        public List<IOType> AvailableAITypeList = new List<IOType>();

        [XmlArray, XmlArrayItem("IOType", typeof(IOType)), XmlArrayItem("AvailableAOType", typeof(AvailableAOType))]
        public List<IOType> AvailableAOTypeList = new List<IOType>();

        /// <summary>
        /// Unlike the lists above, these two start as null, so readers must check for null; a null
        /// list writes no element.
        /// </summary>
        public List<IOType> AvailableDITypeList;
        public List<IOType> AvailableDOTypeList;

        public List<MeasurementUnit> PreassignedMUnit = new List<MeasurementUnit>();

        public List<MenuElement> StatusVarGroupList = new List<MenuElement>();
        public List<Parameter> StatusVarList = new List<Parameter>();

        public List<THideVar> HideVars = new List<THideVar>();

        public List<TExportedVar> LonWorksExport = new List<TExportedVar>();

        /// <summary>
        /// Starts as null and writes nothing until it is assigned.
        /// </summary>
        public GatewayConfig GatewayData;


        /// <summary>
        /// Writes the list only when it holds at least one parameter, so null and empty both leave
        /// it out.
        /// </summary>
        public bool ShouldSerializeGatewayOnlyStatusVar() { return GatewayOnlyStatusVar != null && GatewayOnlyStatusVar.Count > 0; }
        public List<Parameter> GatewayOnlyStatusVar = null;

        /// <summary>
        /// Not saved itself; it reads and writes the ApplicationType byte, and that byte is what
        /// gets serialized. Casting a byte with no matching enum member gives an unnamed enum
        /// value, not an error.
        /// </summary>
        [XmlIgnore]
        public ConversionTypeEnum ApplicationTypeE
        {
            get { return (ConversionTypeEnum)ApplicationType; }
            set { ApplicationType = (byte)value; }
        }

        /// <summary>
        /// Returns the parameter that itemParam.Link points to; a Link of -1 gives null. itemParam
        /// must not be null here, unlike in getParamOrLinkedParam.
        /// </summary>
        public Parameter getLinkedParameter(Parameter itemParam)
        {
            return getParameterFromID(itemParam.Link);
        }

        /// <summary>
        /// Returns the link target when Link is 0 or more, otherwise the parameter itself. For
        /// example, Link 5 returns the ParamList entry with ParamID 5, or null if there is none.
        /// Only one hop is followed, so a target that itself links is returned as it is.
        /// </summary>
        public Parameter getParamOrLinkedParam(Parameter itemParam)
        {
            if (itemParam == null)
                return null;

            if (itemParam.Link >= 0)
                return getParameterFromID(itemParam.Link);
            else
                return itemParam;
        }

        public Parameter getParameterFromID(int id)
        {
            // Returns the first ParamList entry with this ID; a negative ID skips the search and
            // returns null.
            if (id >= 0)
                return ParamList.Find(delegate(Parameter param) { return (param.ParamID == id); });
            return null;
        }

        /// <summary>
        /// Same lookup as getParameterFromID, over MenuList: the first match wins, and a negative
        /// or unknown ID gives null.
        /// </summary>
        public MenuElement getMenuElemFromID(int id)
        {
            if (id >= 0)
            {
                for (int i = 0; i < MenuList.Count; i++)
                {
                    if (MenuList[i].MenuID == id)
                    {
                        return MenuList[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// ApplicationSubtype is written only when ApplicationType is CampAppEasy; for any other
        /// type it is dropped and reloads as 0.
        /// </summary>
        public bool ShouldSerializeApplicationSubtype()
        { return ApplicationType == (byte)EldaNix.ConversionTypeEnum.CampAppEasy; }
        /// <summary>
        /// AppID is left out when it is null or empty.
        /// </summary>
        public bool ShouldSerializeAppID() { return !String.IsNullOrEmpty(AppID); }

        /// <summary>
        /// Written only when true; a missing element reloads as false, which is the default.
        /// </summary>
        public bool ShouldSerializeUse16bitAlarmRegisters() { return Use16bitAlarmRegisters; }
    }
}
