/*
 * Holds one named string with its ID, variable name and per-language descriptions.
 */
using System.Collections.Generic;

namespace EldaNix
{
    public class DescriptionStructure
    {
        public int CodeID;
        public string Name;
        public string VariableName;
        public List<LanguageDescription> LanguageDescriptionList = new List<LanguageDescription>();
    }
}
