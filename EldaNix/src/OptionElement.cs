namespace EldaNix
{
    /// <summary>
    /// A name/value pair. Both fields are kept as strings, with no type attached.
    /// </summary>
    public class OptionElement
    {
        /// <summary>
        /// option name
        /// </summary>
        public string Name;
        /// <summary>
        /// option value
        /// </summary>
        public string Value;
    }
}
