using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace EldaNix
{
    /// <summary>
    /// A controller definition file (.cdf): the XML description of a controller application that
    /// CDFtoCPF turns into a controller package. Params[0] is a placeholder, because a parameter
    /// index of 0 means "no variable".
    /// </summary>
    public class TCDF
    {
        public string AppFamilyName;
        public string AppName;
        public string AppID;
        public string AppVersion;
        public string AppDescription;
        public string MCXModel;
        public int AINumber;
        public int AONumber;
        public int DINumber;
        public int DONumber;
        public List<string> ProductCodes = new List<string>();
        public List<TParam> Params = new List<TParam>();
        public List<TIOType> IOTypes = new List<TIOType>();
        public List<TVirtualIO> VirtualIO = new List<TVirtualIO>();

        /// <summary>
        /// A register of the application: its variable name and Modbus index (1-based).
        /// </summary>
        public class TParam
        {
            public string Name;
            public string Label;
            public string Description;
            public int ModbusIndex;
            public string VarType;
            public string Min;
            public string Max;
            public string DefaultValue;
            public byte Decimals;
            public string Unit;
            public string TextValues;
            public byte RW;
            public bool StatusVar;
        }

        /// <summary>
        /// An I/O type the controller offers for a category (IOCategoryEnum); Value is its type ID.
        /// </summary>
        public class TIOType
        {
            public int IOCategory;
            public double Value;
            public string TypeCode;
            public int BasicTypeID = -1;
        }

        /// <summary>
        /// An I/O function of a category: its function ID and the index in Params of the variable
        /// that holds its value.
        /// </summary>
        public class TVirtualIO
        {
            public int IOCategory;
            public double FunctionID;
            public int ParamIdx;
            public string Description;
        }

        public static TCDF Load(Stream s)
        {
            return (TCDF)new XmlSerializer(typeof(TCDF)).Deserialize(s);
        }
    }
}
