/*
 * Holds compile settings: a first language ID, the main, user interface and language menu names
 * with their defaults, and four maximum I/O counts that start at 0.
 */
using System;

namespace EldaNix
{
    public class TCompileData
    {
        public int FirstLanguageID;
        public String MainAppName = "main";
        public String UserInterfaceName = "useri";
        public int UserInterfaceID = 33;
        public String LanguageMenuName = String.Empty;

        public int MaxNumberOfDigitalInputs;
        public int MaxNumberOfDigitalOutputs;
        public int MaxNumberOfAnalogInputs;
        public int MaxNumberOfAnalogOutputs;
    }
}
