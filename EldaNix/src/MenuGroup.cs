/*
 * Holds one menu entry as ConversionA_MenuDef_New rebuilds it: parent link, template code, level,
 * visibility, per-language texts and the start/end range it lists.
 */
using System.Collections.Generic;

namespace EldaNix
{
    class MenuGroup
    {
        public int MenuID;
        public string Label;
        public string Description;
        public int ParentID;
        public byte Level;
        public int CodeID;
        public string CodeDefine;
        public int StartIndex;
        public int EndIndex;
        public string VariableName;
        public string Visibility;
        public List<LanguageDescription> LanguageDescriptionList = new List<LanguageDescription>();
    }
}
