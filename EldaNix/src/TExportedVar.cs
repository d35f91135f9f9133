/*
 * Wraps one variable name; EldaNixData keeps a list of these as LonWorksExport.
 */
using System;

namespace EldaNix
{
    public class TExportedVar
    {
        public String VariableName;
    }
}
