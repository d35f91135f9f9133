/*
 * Wraps the application string list, which starts empty.
 */
using System.Collections.Generic;

namespace EldaNix
{
    public class GeneralStrings
    {
        public List<DescriptionStructure> AppStringList = new List<DescriptionStructure>();
    }
}
