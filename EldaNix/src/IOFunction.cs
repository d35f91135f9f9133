using System.Collections.Generic;

namespace EldaNix
{
    /// <summary>
    /// An I/O function that can be assigned to a pin. The same class is used for AI, AO, DI and DO.
    /// </summary>
    public class IOFunction
    {
        public int FunctionID;
        public string FunctionCode;
        public List<LanguageDescription> LanguageDescriptionList = new List<LanguageDescription>();
        public string FunctionDescription;
        public string FunctionDefine;
        public string Dependence;
        public string Visibility;
        public byte Decimals;
        public string Unit;
        public string IOTypeAllowed;
        public int DefaultMin;
        public int DefaultMax;
        public int ModbusIndex;
        public int ModbusBit;
        public string DefaultType;
        public int WizardPriority;
        public int WizardPreferredPin;
        // WizardPriority and WizardPreferredPin should be written only if they have been used in the input XLS files
        // otherwise the XML output will be negatively affected (e.g. with many extra lines)
        public bool ShouldSerializeWizardPriority() { return WizardPriority != 0; }
        /// <summary>
        /// Zero means "not set", so zero values are left out of the XML.
        /// </summary>
        public bool ShouldSerializeWizardPreferredPin() { return WizardPreferredPin != 0; }
        /// <summary>
        /// A ModbusBit of 0 is not written and loads back as 0.
        /// </summary>
        public bool ShouldSerializeModbusBit() {  return this.ModbusBit > 0; }

    }
}
