using System;
using System.Collections.Generic;

namespace EldaNix
{
    /// <summary>
    /// A controller or expansion model as Devices.ini describes it. Its section ([CODE]) holds
    /// Description, the pin counts AI, AO, DI, DO and, for any pin that takes only some types, a key
    /// such as AI3=1;6;10 listing the basic type IDs (IOType.BiosTypeID) that pin supports.
    /// </summary>
    public class DeviceSettings
    {
        public string Code;
        public string Description;
        public int AINumber;
        public int AONumber;
        public int DINumber;
        public int DONumber;

        private Dictionary<string, List<int>> SupportedTypes = new Dictionary<string, List<int>>();

        /// <summary>
        /// False when Devices.ini has no such section (no Description and no AI key); the counts
        /// are then 0.
        /// </summary>
        public bool ReadDeviceSettingsFromIni(string iniPath, string section)
        {
            INIFile ini = new INIFile(iniPath);
            Description = ini.Read(section, "Description", null);
            string ai = ini.Read(section, "AI", null);
            AINumber = ReadInt(ai);
            AONumber = ReadInt(ini.Read(section, "AO", "0"));
            DINumber = ReadInt(ini.Read(section, "DI", "0"));
            DONumber = ReadInt(ini.Read(section, "DO", "0"));

            SupportedTypes.Clear();
            foreach (IOCategoryEnum cat in Enum.GetValues(typeof(IOCategoryEnum)))
            {
                for (int pin = 1; pin <= GetPinNumber(cat); pin++)
                {
                    string types = ini.Read(section, cat.ToString() + pin.ToString(), null);
                    if (types == null)
                        continue;
                    List<int> l = new List<int>();
                    foreach (string s in types.Split(';'))
                        if (s.Trim() != "")
                            l.Add(ReadInt(s));
                    SupportedTypes[cat.ToString() + pin.ToString()] = l;
                }
            }
            bool found = Description != null || ai != null;
            if (Description == null)
                Description = Code;
            return found;
        }

        /// <summary>
        /// pin is 1-based on this device. A pin out of range or a null type is not supported; the
        /// type "not used" (basic type 0) and any type on a pin without a list are.
        /// </summary>
        public bool IsIOTypeSupported(IOCategoryEnum cat, int pin, IOType type)
        {
            if (type == null || pin < 1 || pin > GetPinNumber(cat))
                return false;
            List<int> l;
            if (type.BiosTypeID == 0 || !SupportedTypes.TryGetValue(cat.ToString() + pin.ToString(), out l))
                return true;
            return l.Contains(type.BiosTypeID);
        }

        private int GetPinNumber(IOCategoryEnum cat)
        {
            switch (cat)
            {
                case IOCategoryEnum.AI: return AINumber;
                case IOCategoryEnum.AO: return AONumber;
                case IOCategoryEnum.DI: return DINumber;
                default: return DONumber;
            }
        }

        private static int ReadInt(string s)
        {
            int i;
            int.TryParse((s ?? "").Trim(), out i);
            return i;
        }
    }
}
