/*
 * Holds the analog input count with function and per-input config lists, both starting empty.
 */
using System.Collections.Generic;

namespace EldaNix
{
    public class AnalogInput
    {
        public int AvailableAnalogInputNumber;
        public List<IOFunction> AIFunctionList = new List<IOFunction>();
        public List<AnalogInputConfig> AIConfigList = new List<AnalogInputConfig>();
    }
}
