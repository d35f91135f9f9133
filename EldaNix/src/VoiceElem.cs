/*
 * Holds a value, reference ID and voice ID with a list of voice strings.
 */
using System.Collections.Generic;

namespace EldaNix
{
    public class VoiceElem
    {
        public int Value;
        public int RefID;
        public int VoiceID;
        public List<string> VoiceList = new List<string>();
    }
}
