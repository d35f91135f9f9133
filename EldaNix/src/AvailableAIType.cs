/*
 * Adds no members to IOType; EldaNixData maps it to its own element name.
 */
using System.Xml.Serialization;

namespace EldaNix
{
    public class AvailableAIType : IOType
    {
    }
}
