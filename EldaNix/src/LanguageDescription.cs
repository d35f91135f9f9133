namespace EldaNix
{
    /// <summary>
    /// struct representing the description of a parameter/alarm/digital/analog in a specific language
    /// </summary>
    public class LanguageDescription
    {
        /// <summary>
        /// Matched to a language by this ID; Description holds the text for that language.
        /// </summary>
        public string LanguageID;
        public string Description;
    }
}
