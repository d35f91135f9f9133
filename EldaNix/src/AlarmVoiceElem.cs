/*
 * Pairs a variable name and voice ID with a list of voice strings.
 */
using System.Collections.Generic;

namespace EldaNix
{
    public class AlarmVoiceElem
    {
        public string RefVariableName;
        public int VoiceID;
        public List<string> VoiceList = new List<string>();
    }
}
