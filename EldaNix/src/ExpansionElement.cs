/*
 * Holds the name of one expansion as its only field.
 */
using System;

namespace EldaNix
{
    public class ExpansionElement
    {
        public String Name;
    }
}
