/*
 * Holds one language's code, name, font and definition file names, and a checked flag.
 */
namespace EldaNix
{
    public class LanguageElement
    {
        public string Code;
        public string Name;
        public string FontFileName;
        public string DefFileName;
        public bool Checked;
    }
}
