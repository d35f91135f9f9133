/*
 * Holds gateway export settings: flags for which output files to save, BACnet and LonWorks
 * options, EDF export choices and the values grouped under NetBiter auto save. Some
 * ShouldSerialize methods leave settings out of the XML while they are at their default.
 * EDFTagListItem pairs a tag name with a variable list string.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EldaNix
{
    public class GatewayConfig
    {
        public bool EnableNetBiterFileSaving = false;
        public bool NotCompactedNetBiterFile = false;
        public bool EnableLonWorksFileSaving = false;
        public bool EnableEWONFileSaving = false;
        public bool EnableCanRs485FileSaving = false;
        public bool EnableBACnetFileSaving = false;
        public bool EnableBACnetEdeFileSaving = false;
        public bool EnableWebFileSaving = false;
        public bool EnableEdfFileSaving = false;
        public bool EnableEdfVisibilityRules = false;
        public bool EnableApplicationModelFileSaving = false;
        public string BacnetTypeOfConnection;
        public string BacnetSerialBaudrate;
        public string BacnetSerialSettings;
        public string BacnetSerialNumberEDE;
        public bool BacnetEnableMultiUnit = false;
        public bool LonWorksEnableMultiUnit = false;
        public int SWeWonSelection = 0;
        /// <summary>
        /// These two start as empty strings rather than null, unlike the Bacnet string fields
        /// above.
        /// </summary>
        public string BacnetUnitList = String.Empty;
        public string LonWorksUnitList = String.Empty;
        public bool CustomEDFGroups = false;
        public bool EDFStaticIOConfig = false;
        public bool EDFDynamicIOConfig = false;
        public bool EDFExportVirtualIO = false;
        public bool EDFAddLabelToDescription = false;
        /// <summary>
        /// This field, EDFGroups and CommandList start as null, so code must check for null before
        /// using them.
        /// </summary>
        public List<EDFTagListItem> EDFDeviceSpecificTagList;

        public List<string> EDFGroups;
        public string EDFForceRWParam;

        //NetBiter Auto save
        public int ParamsUpdatedVar = 0;
        public int ParamsUpdatedCmd = 0;
        public List<string> CommandList;
        /// <summary>
        /// Defaults to 9002; it is written only when it differs, so a file without this element
        /// reloads as 9002.
        /// </summary>
        public int SetRTCVariable = 9002;

        public bool ShouldSerializeSetRTCVariable() { return SetRTCVariable != 9002; }
        /// <summary>
        /// ParamsUpdatedVar is written only when it is above zero.
        /// </summary>
        public bool ShouldSerializeParamsUpdatedVar() { return ParamsUpdatedVar > 0; }
        public bool ShouldSerializeParamsUpdatedCmd() { return ParamsUpdatedVar > 0; }
        /// <summary>
        /// CommandList is written only when it has entries; null and empty both leave it out.
        /// </summary>
        public bool ShouldSerializeCommandList() { return CommandList != null && CommandList.Count > 0; }
    }


    /// <summary>
    /// Pairs one tag name with a string holding its variable list.
    /// </summary>
    public class EDFTagListItem
    {
        public string TagName;
        public string VarList;
    }
}
