/*
 * Plain data holders for a tag's name, description and type, and a list that collects such tags.
 */
using System.Collections.Generic;
using EldaNix;

namespace EldaNix
{
    public class TOpenXmlTagItem
    {   
        public string TagName;
        public string TagDescr;
        public int TagType;
        public int ApplyToCategory = -1;
    }

    public class TOpenXmlTagList
    {
        public List<TOpenXmlTagItem> Tags = new List<TOpenXmlTagItem>();

    }
}
