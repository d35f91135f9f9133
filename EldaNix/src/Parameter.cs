/*
 * Holds one parameter or status variable: limits, Modbus address, menu parent, text values and
 * gateway export settings. A Link of 0 or more marks it as a reference to another parameter's
 * ParamID. In that case every Link-checked ShouldSerialize returns false, so only ParamID,
 * ParentID and Link, plus ModbusBit and AvoidBackup when set, are written.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EldaNix
{
    public class Parameter : ICloneable
    {
        public int ParamID;
        public string Label;
        public List<LanguageDescription> LanguageDescriptionList = new List<LanguageDescription>();
        public string Description;
        public List<LanguageDescription> LanguageTextValueList = new List<LanguageDescription>();
        /// <summary>
        /// Kept out of the XML, so it is null after a load.
        /// </summary>
        [XmlIgnore]
        public string OEMToolDefaultValue;
        public string DefaultValue;
        public string Min;
        public string Max;
        public string Unit;
        public bool Enabled;
        public bool EnablingLocked;
        public byte Decimals;
        public byte RW;
        public bool WritebleInOn;
        public string Visibility;
        public byte Level;
        public string TextValues;
        public int ModbusIndex;
        public int ModbusBit = 0;
        public string VariableName;
        public string Notes;
        public int ParentID;
        public byte Broadcast;
        public string VarType;
        public string VarMask;
        public string Dependence;
        public int AutoHistoryMode = 0;
        public string EDFGroup;
        public string EDFXmlTag;
        public bool EDFForceRO = false;
        public string EDFAppMode;
        public bool StatusVarSelected;
        public bool AvoidBackup = false;
        public bool GatewaySelected;
        /// <summary>
        /// -1 means not linked; 0 or more is the ParamID of the target, which
        /// EldaNixData.getParamOrLinkedParam resolves.
        /// </summary>
        public int Link = -1;
        public string ArraySize;

        /// <summary>
        /// MemberwiseClone makes a shallow copy, so both language lists are shared with the
        /// original and edits to one copy's lists show in the other.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        #region XMLSerializer support

        /// <summary>
        /// Each of these writes its field only when Link is -1; a linked parameter leaves them out,
        /// so after a reload they hold their defaults.
        /// </summary>
        public bool ShouldSerializeLabel() { return this.Link == -1; }
        public bool ShouldSerializeDescription() { return this.Link == -1; }
        public bool ShouldSerializeLanguageDescriptionList() { return this.Link == -1; }
        public bool ShouldSerializeDefaultValue() { return this.Link == -1; }
        public bool ShouldSerializeMin() { return this.Link == -1; }
        public bool ShouldSerializeMax() { return this.Link == -1; }
        public bool ShouldSerializeUnit() { return this.Link == -1; }
        public bool ShouldSerializeEnabled() { return this.Link == -1; }
        public bool ShouldSerializeEnablingLocked() { return this.Link == -1; }
        public bool ShouldSerializeDecimals() { return this.Link == -1; }
        public bool ShouldSerializeRW() { return this.Link == -1; }
        public bool ShouldSerializeWritebleInOn() { return this.Link == -1; }
        public bool ShouldSerializeVisibility() { return this.Link == -1; }
        public bool ShouldSerializeLevel() { return this.Link == -1; }
        public bool ShouldSerializeTextValues()
        {
            return this.Link == -1;
        }
        public bool ShouldSerializeLanguageTextValueList()
        {
            return this.Link == -1;
        }
        public bool ShouldSerializeModbusIndex() { return this.Link == -1; }
        public bool ShouldSerializeVariableName() { return this.Link == -1; }
        public bool ShouldSerializeNotes() { return this.Link == -1; }
        public bool ShouldSerializeBroadcast() { return this.Link == -1; }
        public bool ShouldSerializeVarType() { return this.Link == -1; }
        public bool ShouldSerializeVarMask() { return this.Link == -1; }
        public bool ShouldSerializeDependence() { return this.Link == -1; }
        /// <summary>
        /// AutoHistoryMode must also be nonzero, so 0 is never written and reloads as 0.
        /// </summary>
        public bool ShouldSerializeAutoHistoryMode() { return this.Link == -1 && AutoHistoryMode != 0; }
        /// <summary>
        /// These EDF fields and ArraySize are written only when the parameter is unlinked and the
        /// value is set, meaning non-empty text or a true flag.
        /// </summary>
        public bool ShouldSerializeEDFGroup() { return this.Link == -1 && this.EDFGroup != null && this.EDFGroup != ""; }
        public bool ShouldSerializeEDFForceRO() { return this.Link == -1 && EDFForceRO == true; }
        public bool ShouldSerializeEDFXmlTag() { return this.Link == -1 && this.EDFXmlTag != null && this.EDFXmlTag != ""; }
        public bool ShouldSerializeStatusVarSelected() { return this.Link == -1; }
        public bool ShouldSerializeGatewaySelected() { return this.Link == -1; }
        /// <summary>
        /// The inverse of the others: Link is written only when it is not -1, so a file without it
        /// reloads as -1.
        /// </summary>
        public bool ShouldSerializeLink() { return this.Link != -1; }
        public bool ShouldSerializeArraySize() { return this.Link == -1 && ArraySize != null && ArraySize != ""; }
        public bool ShouldSerializeEDFAppMode() { return this.Link == -1 && !String.IsNullOrEmpty(EDFAppMode); }
        /// <summary>
        /// These two ignore Link: AvoidBackup is written only when true, and ModbusBit only when
        /// above zero, for linked parameters too.
        /// </summary>
        public bool ShouldSerializeAvoidBackup() { return this.AvoidBackup; }
        public bool ShouldSerializeModbusBit() {  return this.ModbusBit > 0; }

        #endregion
    }
}
