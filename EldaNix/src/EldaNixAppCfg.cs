using System.Collections.Generic;
using System.Xml.Serialization;

namespace EldaNix
{
    /// <summary>
    /// struct representing the main application data
    /// </summary>
    public class EldaNixAppCfg
    {
        /// <summary>
        /// Holds the application name, model, language and define choices, and the available AI and
        /// AO types.
        /// </summary>
        public string EldaNixVersion;
        public string AppName;
        public string MCXModel;
        public string MCXExpansion;
        public byte DecodeXlsType;
        public byte DecodeXlsSubType;
        public byte ApplicationType;
        public byte ApplicationSubtype;
        public bool Multilanguages;
        public byte SelectedLanguage;
        public List<LanguageElement> LanguageList = new List<LanguageElement>();
        public List<string> LanguageInportList = new List<string>();
        public List<DefineElement> DefineList = new List<DefineElement>();
        public List<OptionElement> OptionList = new List<OptionElement>();
        /// <summary>
        /// These lists have no XmlArrayItem attributes, unlike the ones in EldaNixData, so only
        /// IOType elements are accepted here.
        /// </summary>
        public List<IOType> AvailableAITypeList = new List<IOType>();
        public List<IOType> AvailableAOTypeList = new List<IOType>();
    }
}
