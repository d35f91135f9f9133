using System;
using System.Collections.Generic;

namespace EldaNix
{
    /// <summary>
    /// An alarm entry. Its Modbus position is given by ModbusIndex and a bit number taken from
    /// VarMask.
    /// </summary>
    public class Alarm
    {
        /// <summary>
        /// alarm label, read only
        /// </summary>
        public string Label;
        /// <summary>
        /// alarm description
        /// </summary>
        public string Description;
        /// <summary>
        /// List of label per language
        /// </summary>
        public List<LanguageDescription> LanguageDescriptionList = new List<LanguageDescription>();
        /// <summary>
        /// boolean to define if the alarm is enabled
        /// </summary>
        public string AlarmEnabled;
        /// <summary>
        /// alarm reset type
        /// </summary>
        public string ResetType;
        /// <summary>
        /// These timing fields are stored as strings exactly as entered; nothing in this class
        /// converts them.
        /// </summary>
        public string SemiAutoPeriod;
        public string StartupDelay;
        public string SteadyDelay;
        public bool ActiveWithUnitOff;
        /// <summary>
        /// define if the alarm is linked to alarm rele
        /// </summary>
        public bool AlarmRele;
        /// <summary>
        /// define if the alarm is linked to warning rele
        /// </summary>
        public bool WarningRele;
        /// <summary>
        /// define if the alarm is linked to the buzzer
        /// </summary>
        public bool Buzzer;
        /// <summary>
        /// read only, variable name referenced in xls
        /// </summary>
        public string VariableName;
        /// <summary>
        /// Together with the next fields, this holds per-alarm values for the grid columns that
        /// EldaNixData can hide.
        /// </summary>
        public byte CircuitOrSystem;
        public string Compressors;
        public string FanOrPumpEvap;
        public string FanOrPumpCond;
        public string Heaters;
        /// <summary>
        /// read-only, dependences of this alarm
        /// </summary>
        public string Dependence;
        /// <summary>
        /// ModbusIndex is the 16-bit register; ModbusIndex32 and ModbusBit32 map it onto a 32-bit
        /// pair.
        /// </summary>
        public int ModbusIndex;
        public string VarType;
        public string VarMask;
        /// <summary>
        /// This is derived and read-only, so it is never written to XML. A VarMask that is not an
        /// integer, or is null, gives 0.
        /// </summary>
        public int ModbusBit { get
        {
                int bit;
                if (int.TryParse(this.VarMask, out bit))
                    return bit;
                else
                    return 0;

        } }

        /// <summary>
        /// calculates the basic 32bit variable address that contains the alarm 
        /// </summary>
        public int ModbusIndex32
        {
            get
            {
                // Indexes of 0 or below are passed through unchanged.
                if (ModbusIndex < 1)
                {
                    return ModbusIndex;
                }
                // An even index is the second half of a pair, so it maps to the odd index before
                // it. For example, 1002 gives 1001 and 1001 stays 1001.
                if ((ModbusIndex & 1) == 0)
                {
                    return ModbusIndex - 1;
                }
                return ModbusIndex;
            }
        }
        /// <summary>
        /// calculates the basic 32bit bit position where the alarm should be copied to
        /// </summary>
        public int ModbusBit32
        {
            get
            {
                // Indexes of 0 or below keep their 16-bit bit number.
                if (ModbusIndex < 1)
                {
                    return ModbusBit;
                }
                // An even index is the low word, so the bit does not move. An odd index is the
                // high word, so 16 is added: index 1001 with bit 3 gives bit 19.
                if ((ModbusIndex & 1) == 0)
                {
                    return ModbusBit;
                }
                return ModbusBit + 16;
            }
        }

        /// <summary>
        /// Notes is written only when it holds text, so an empty value comes back as null after
        /// loading.
        /// </summary>
        public bool ShouldSerializeNotes() { return !String.IsNullOrEmpty(Notes); }

        public string Notes;
    };
}
