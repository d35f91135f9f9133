/*
 * Holds one record of address, numeric value and type text, all set by the constructor.
 */
namespace EldaNix.OEMTool.Models
{
    public class comDataRec
    {
        public int _addr { set; get; }
        public double _value { set; get; }
        public string _type { set; get; }

        public comDataRec(int addr, string type, double value)
        {
            _addr = addr;
            _value = value;
            _type = type;
        }
    }
}
