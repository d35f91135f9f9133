using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using EldaNix.OEMTool.Utilities;

namespace EldaNix
{
    /// <summary>
    /// represents the main application configuration and settings
    /// </summary>
    public class OEMToolConfig
    {
        /// <summary>
        /// List of last used files
        /// </summary>
        [XmlArray("RecentFiles"), XmlArrayItem("Files")]
        public List<string> _recentFilesList;

        /// <summary>
        /// last language used by the application
        /// </summary>
        [XmlElement("WorkingLanguage")]
        public LanguageElementSupported _workingLanguage;

        /// <summary>
        /// List of supported languages
        /// </summary>
        [XmlArray("LanguageList"), XmlArrayItem("LanguageElement")]
        public List<LanguageElementSupported> _languagesSupported;

        /// <summary>
        /// Disable Advanced mode: hide unused parameters
        /// </summary>
        [XmlElement("DisableAdvanceMode")]
        public bool _disableAdvancedMode
        {
            // This property keeps no field of its own; it reads and writes a static on Program, so
            // loading a config changes the setting for the whole application.
            get { return EldaNix.Program.HideUnusedParam; }
            set { EldaNix.Program.HideUnusedParam = value; }
        }

        /// <summary>
        /// Show only settings: hide status variables
        /// </summary>
        [XmlElement("ShowOnlySetting")]
        public bool _showOnlySetting
        {
            // Like _disableAdvancedMode, this is stored in a static on Program, so every
            // OEMToolConfig instance shares one value.
            get { return EldaNix.Program.HideStatusVar; }
            set { EldaNix.Program.HideStatusVar = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public OEMToolConfig()
        {
            // Setting this here writes the static on Program as soon as a config is built, before
            // any XML is read; a file without the element leaves it true.
            _disableAdvancedMode = true;

            // Create the list
            _recentFilesList = new List<string>();

            // Always true at this point, since field initializers set nothing; this keeps
            // _workingLanguage non-null when the XML has no WorkingLanguage element.
            if (_workingLanguage==null)
            {
                _workingLanguage = new LanguageElementSupported("", "");
            }
        }

        /// <summary>
        /// Initialize the config's class lists and values
        /// </summary>
        public void initConfig()
        {
            // Call this only on a new config, not one loaded from XML. initRecentFilesList adds
            // five more entries each time it runs.
            initRecentFilesList();
            initLanguagesList();
        }

        /// <summary>
        /// Initialize the languages lists
        /// </summary>
        public void initLanguagesList()
        {
        }

        /// <summary>
        /// Initialize the recent files list
        /// </summary>
        public void initRecentFilesList()
        {
            // This pads the list to five empty slots, which matches the cap of five in
            // AddToRecentFilesList.
            for (int i = 0; i < OEMTool.OEMToolConst._MAX_RECENT_FILES; i++)
                _recentFilesList.Add("");
        }

        /// <summary>
        /// to build the default languages supported list from the defaultLanguageList struct
        /// </summary>
        private void buildDefaultLanguageSupportedList()
        {
            // ToList copies the array, so later removals from _languagesSupported leave
            // defaultLanguageList unchanged.
            if (defaultLanguageList != null) _languagesSupported = defaultLanguageList.ToList();
        }

        /// <summary>
        /// return the Code of a language using the specified name
        /// </summary>
        /// <param name="languageName">name of the language</param>
        /// <returns>string with the code of a language. null if error</returns>
        public string getLanguageCode(string languageName)
        {
            // Find code
            LanguageElementSupported item=null;
            // A missing LanguageList in the XML leaves this null; the method then returns null
            // instead of throwing.
            if (_languagesSupported != null)
            {
                // Find returns the first match, so when two names are the same the earlier entry
                // wins.
                item = _languagesSupported.Find(r => r._Name == languageName);
            }

            // return result
            if (item != null)
            {
                return item._Code;
            }
            else return null;
        }

        /// <summary>
        /// add a language to the Languages Supported List
        /// </summary>
        /// <param name="langCode">string with the code of the language to add</param>
        /// <param name="langName">string with the name of the language to add</param>
        /// <returns>bool, true=language added successfully, false = error adding the language (probably already present)</returns>
        public bool addlanguage(string langCode, string langName)
        {
            // Create the new language object
            var item = new LanguageElementSupported(langCode, langName);

            // Add the language only if it doesn't exist already
            if (!_languagesSupported.Exists(r => r._Code == langCode))
            {
                // Duplicates are checked by code only, so two entries with the same name and
                // different codes can both be added. This throws if _languagesSupported is null.
                _languagesSupported.Add(item);
                return true;
            }
            else return false;
        }



        /// <summary>
        /// method to get the list of the supported language
        /// </summary>
        /// <returns>a list of the language supported. null if error</returns>
        public List<string> getLanguageList()
        {
            List<string> results = new List<string>();

            // Check if something went wrong (probably no languages present in the list)
            if (_languagesSupported == null || _languagesSupported.Count == 0)
            {
                // When the list is null or empty, it falls back to the single "EN_TBR" default.
                buildDefaultLanguageSupportedList();
            }

            // Check if there are more than one languages. If yes, remove the dummy English
            if (_languagesSupported.Count > 1)
            {
                // The loop variable is never used; the body only looks at element 0 and breaks
                // after removing it. That avoids changing the collection while it is being
                // enumerated.
                foreach (LanguageElementSupported item in _languagesSupported)
                {
                    // "EN_TBR" acts as a placeholder English entry. It is removed only when it
                    // sits first and at least one other language is present.
                    if (_languagesSupported[0]._Code == "EN_TBR")
                    {
                        _languagesSupported.RemoveAt(0);
                        break;
                    }
                }
            }

            foreach (LanguageElementSupported item in _languagesSupported)
            {
                results.Add(item._Name);
            }
            return results;
        }

        /// <summary>
        /// add a file path to the list of the recent files used
        /// </summary>
        public void AddToRecentFilesList(string filepath)
        {
            // Removing the path first means a reopened file moves to the top instead of appearing
            // twice.
            _recentFilesList.Remove(filepath);
            _recentFilesList.Insert(0, filepath);
            // Only one entry is trimmed, which keeps the list at five as long as it held no more
            // than five before the insert.
            if (_recentFilesList.Count > OEMTool.OEMToolConst._MAX_RECENT_FILES)
                _recentFilesList.RemoveAt(OEMTool.OEMToolConst._MAX_RECENT_FILES);
        }

        /// <summary>
        /// save the class as .xml file
        /// </summary>
        /// <param name="path">path of the file to save including the filename</param>
        /// <returns>ERROR_CODE enum</returns> 
        public OEMTool.ERROR_CODE save(string path)
        {
            // The result is an ERROR_CODE; failures are reported through this return value rather
            // than by an exception thrown here.
            return UtilityXml.serialize<OEMToolConfig>(path, this);
        }

        /// <summary>
        /// Defaul language list
        /// </summary>
        [XmlIgnore]
        static LanguageElementSupported[] defaultLanguageList = 
        {
            new LanguageElementSupported("EN_TBR", "UK English")
        };

    }
}
