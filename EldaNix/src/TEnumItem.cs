/*
 * TEnum names a list of TEnumItem entries; each item pairs a name with an integer value,
 * per-language descriptions and a visibility rule.
 */
using System;
using System.Collections.Generic;

namespace EldaNix
{
    public class TEnum
    {
        public String Name;
        /// <summary>
        /// Starts as null, unlike each item's description list.
        /// </summary>
        public List<TEnumItem> EnumItems;
    }

    public class TEnumItem
    {
        public String Name;
        public Int32 Value;
        public List<LanguageDescription> LanguageDescriptionList = new List<LanguageDescription>();
        public String Description;
        public String VisibilityRule;
    }

}
