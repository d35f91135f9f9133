/*
 * Adds to controllerInfo the controller address, which parameter reads and writes convert to a
 * byte.
 */
namespace EldaNix.OEMTool.Models
{
    public class controllerInfoWithAddr : controllerInfo
    {
        public int addr { set; get; }
    }
}
