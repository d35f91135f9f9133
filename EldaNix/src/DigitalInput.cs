/*
 * Holds the digital input count with function and per-pin config lists, both starting empty.
 */
using System.Collections.Generic;

namespace EldaNix
{
    public class DigitalInput
    {
        public int AvailableDigitalInputNumber;
        public List<IOFunction> DIFunctionList = new List<IOFunction>();
        public List<DigitalIOConfig> DIConfigList = new List<DigitalIOConfig>();
    }
}
