/*
 * Holds a list of parameters plus one main-switch parameter, which starts as null.
 */
using System.Collections.Generic;

namespace EldaNix.OEMTool.Utilities
{
    class ConfigurationParameterList
    {
        public List<Parameter> _paramList = new List<Parameter>();
        public Parameter _mainswitch = null;
    }
}
