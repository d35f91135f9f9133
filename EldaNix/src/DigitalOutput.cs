/*
 * Holds the digital output count with function and per-pin config lists, both starting empty.
 */
using System.Collections.Generic;

namespace EldaNix
{
    public class DigitalOutput
    {
        public int AvailableDigitalOutputNumber;
        public List<IOFunction> DOFunctionList = new List<IOFunction>();
        public List<DigitalIOConfig> DOConfigList = new List<DigitalIOConfig>();
    }
}
