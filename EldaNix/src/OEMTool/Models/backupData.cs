/*
 * Holds a settings backup as two string dictionaries and stores it as a text file with an [Info]
 * section of key=value lines and a [Settings] section of address=type,value lines.
 * generateBackupFile fills a new backupData from the project and the generated parameter list,
 * serialize writes that layout, and deserialize reads it back into the same dictionaries. The get
 * methods return Info entries by their fixed keys.
 */
using EldaNix.OEMTool.Utilities;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System;

namespace EldaNix.OEMTool.Models
{
    /// <summary>
    /// A single backup setting. Type F32, U32 and S32, and a stored "2", are stored as "2", which means 32-bit; every
    /// other type becomes "1", which means 16-bit.
    /// </summary>
    public class backupDataRec
    {
        private const string varTypeInt32 = "2";
        private const string varTypeInt16 = "1";

        public string _addr { set; get; }
        public string _value { set; get; }
        public string _type { set; get; }

        public backupDataRec(string addr, string type, string value)
        {
            _addr = addr;
            _value = value;

            switch (type)
            {
                case "F32":
                case "U32":
                case "S32":
                // Because serialize writes the already converted "2" or "1", a file that is read
                // back keeps the same type codes.
                case varTypeInt32:
                    _type = varTypeInt32;
                    break;
                default:
                    _type = varTypeInt16;
                    break;
            }
        }
    }

    class backupData
    {
        /// <summary>
        /// _info is keyed by the constants below; _settings is keyed by the address string.
        /// </summary>
        public Dictionary<string, string> _info = new Dictionary<string, string>();
        public Dictionary<string, backupDataRec> _settings = new Dictionary<string, backupDataRec>();

        public const string APPID = "AppId";        // appid 
        public const string PRJDESC = "ProjectDesc";// project description
        public const string CODENO = "CodeNo";      // product code
        public const string SOFTVERS = "SoftVers";  // software version

        private const string INFOSECTION = "Info";
        private const string SETTINGSECTION = "Settings";

        /// <summary>
        /// Lines before the first [section] header, empty lines, and lines with the wrong number of
        /// parts for their section are skipped. Exceptions, including the ArgumentException that
        /// Dictionary.Add throws on a repeated key, leave the method after the reader is closed.
        /// </summary>
        public void deserialize(string fileName)
        {
            StreamReader r = null;
            char[] delimiterChars = { '=', ',' };
            string currentSection = null;
            try
            {
                r = new StreamReader(fileName);
                string line;
                while ((line = r.ReadLine()) != null)
                {
                    if (line != "")
                    {
                        if (line.StartsWith("[") && line.EndsWith("]"))
                        {
                            // The name is the text between the brackets, e.g. "[Info]" gives
                            // "Info", and it is compared case-sensitively below.
                            currentSection = line.Substring(1, line.Length - 2);
                        }
                        else
                        {
                            // Splits on both '=' and ',' and drops empty parts, e.g. "100=2,350"
                            // gives "100", "2", "350"; an Info value containing a comma, such as
                            // "ProjectDesc=Pump, main", yields three parts and is skipped.
                            string[] words = line.Split(delimiterChars, System.StringSplitOptions.RemoveEmptyEntries);
                            if (currentSection != null)
                            {
                                if (words.Length == 2 && currentSection == INFOSECTION)
                                {
                                    _info.Add(words[0], words[1]);
                                }
                                else if (words.Length == 3 && currentSection == SETTINGSECTION)
                                {
                                    _settings.Add(words[0], new backupDataRec(words[0], words[1], words[2]));
                                }
                            }
                        }

                    }
                }
            }
            finally
            {
                if (r != null)
                    r.Close();
            }
        }

        public ERROR_CODE serialize(string fileName)
        {
            ERROR_CODE retCode = ERROR_CODE.SUCCEED;
            StreamWriter w = null;

            try
            {
                // Overwrites any existing file; Encoding.UTF8 writes a byte order mark, which
                // StreamReader detects when reading.
                w = new StreamWriter(fileName, false, Encoding.UTF8);

                w.WriteLine("[Info]");
                foreach (var item in _info)
                {
                    w.WriteLine(item.Key + "=" + item.Value);
                }

                w.WriteLine("[Settings]");
                foreach (var item in _settings)
                {
                    // Writes the record's own _addr, not the dictionary key, in the layout
                    // deserialize expects.
                    w.WriteLine(item.Value._addr + "=" + item.Value._type + "," + item.Value._value);
                }
            }
            catch (Exception e)
            {
                // Failures are reported through the return code and the console rather than
                // thrown.
                retCode = ERROR_CODE.WRITE_ERROR;
                Console.WriteLine(e);
            }
            finally
            {
                if (w != null) w.Close();
            }
            return retCode;
        }

        /// <summary>
        /// Returns null when the key is absent or the section name is neither Info nor Settings.
        /// </summary>
        private string getvalue(string section, string key)
        {
            string retVal = null;

            switch (section)
            {
                case INFOSECTION:
                    if (_info.ContainsKey(key))
                    {
                        retVal = _info[key];
                    }
                    break;

                case SETTINGSECTION:
                    if (_info.ContainsKey(key))
                    {
                        retVal = _info[key];
                    }
                    break;
            }
            return retVal;
        }

        public string getProjectDesc()
        {
            return getvalue(INFOSECTION, PRJDESC);
        }

        public string getCodeNo()
        {
            return getvalue(INFOSECTION, CODENO);
        }

        public string getAppId()
        {
            return getvalue(INFOSECTION, APPID);
        }

        public string getSoftVers()
        {
            return getvalue(INFOSECTION, SOFTVERS);
        }

        public static ERROR_CODE generateBackupFile(projectInfo curPrj, EldaNixData mcxData, out backupData outBackup)
        {
            ERROR_CODE retCode = ERROR_CODE.SUCCEED;

            // Assigned before the try, so the caller gets an object even on failure, filled up to
            // the point where the exception occurred.
            outBackup = new backupData();
            try
            {
                //1. Output general info.
                outBackup._info.Add(APPID, curPrj._controllerInfo.appId);
                outBackup._info.Add(PRJDESC, curPrj._projectDescription);
                outBackup._info.Add(CODENO, curPrj._controllerInfo.productCodenumber);
                outBackup._info.Add(SOFTVERS, curPrj._controllerInfo.softwareVersion);

                //2. Output settings
                ConfigurationParameterList newParamList = ParameterListGenerator.GenerateParameterListWithoutStatusParam(mcxData, false);

                // A repeated ModbusIndex makes Dictionary.Add throw, which stops the filling and
                // returns WRITE_ERROR.
                foreach (Parameter param in newParamList._paramList)
                {
                    double val = UtilityParam.getIntValueFromParameter(param);

                    // The "0" format rounds to a whole number with no decimals, e.g. 12.6 is
                    // stored as "13".
                    outBackup._settings.Add(param.ModbusIndex.ToString(), new backupDataRec(param.ModbusIndex.ToString(), param.VarType, val.ToString("0")));
                }
            }
            catch (Exception e)
            {
                retCode = ERROR_CODE.WRITE_ERROR;
                Console.WriteLine(e);
            }
            return retCode;
        }
    }
}
