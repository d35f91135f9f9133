/*
 * Holds the analog output count with function and per-output config lists, both starting empty.
 */
using System.Collections.Generic;

namespace EldaNix
{
    public class AnalogOutput
    {
        public int AvailableAnalogOutputNumber;
        public List<IOFunction> AOFunctionList = new List<IOFunction>();
        public List<AnalogOutputConfig> AOConfigList = new List<AnalogOutputConfig>();
    }
}
