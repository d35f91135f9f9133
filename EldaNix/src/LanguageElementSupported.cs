using System.Xml.Serialization;

namespace EldaNix
{
    /// <summary>
    /// represents a language supported by the OEMTool
    /// </summary>
    public class LanguageElementSupported
    {
        /// <summary>
        /// represents the language code
        /// </summary>
        [XmlElement("Code")]
        public string _Code { get; set; }

        /// <summary>
        /// represents the language name
        /// </summary>
        [XmlElement("Name")]
        public string _Name { get; set; }

        /// <summary>
        /// public constructor that initializes the class
        /// </summary>
        public LanguageElementSupported()
        {
            // Both fields start as empty strings rather than null, so a language built by
            // XmlSerializer without Code or Name elements can still be compared by value.
            _Code = "";
            _Name = "";
        }

        /// <summary>
        /// public constructor wich init the class
        /// </summary>
        /// <param name="Code">code of the language</param>
        /// <param name="Name">name of the language</param>
        public LanguageElementSupported(string Code, string Name)
        {
            // The values are stored as given, with no trimming or null check; a null name never
            // matches a non-null name in getLanguageCode.
            _Code = Code;  
            _Name = Name;
        }
    }
}
