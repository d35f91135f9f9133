/*
 * Holds a text value with start and end indexes.
 */
using System;

namespace EldaNix
{
    public class ParamTextValue
    {
        public String TextValue;
        public Int32 StartIndex;
        public Int32 EndIndex;
    }
}
