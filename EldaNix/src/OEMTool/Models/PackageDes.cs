/*
 * Holds only a product code list, read from a ProductCodes element containing ProductCode items.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EldaNix.OEMTool.Models
{
    public class PackageDes
    {
        [XmlArray("ProductCodes"), XmlArrayItem("ProductCode")]
        public List<string> _productCode;
    }
}
