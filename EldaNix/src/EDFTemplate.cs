/*
 * Writes an application's data as one XML file for a supervisor, with a Device element, its
 * Groups, its Variables (parameters and status variables), its Alarms and, optionally, its virtual
 * I/O. SaveToEDF switches the thread to en-US formatting, calls Init and the collect steps, and
 * then writes every element from ParamList, AlarmList and the active virtual I/O lists. GetGroup
 * names a parameter's group both for the Groups list and for each variable's Group attribute, so
 * the two always agree. The device-specific tags are kept in the data's GatewayData list through
 * the static set and get helpers. The static tag lists are replaced together by
 * LoadOpenXmlTagList.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Xml;

namespace EldaNix
{
    /// <summary>
    /// Writes the electronic data file of the application (EDF, .ed3 with the extended groups):
    /// the device with its specific tags, the groups, and the parameters, status variables,
    /// alarms and I/O a supervisor reads, each with its register and its OpenXml tag.
    /// </summary>
    class EDFTemplate : CommonTemplateGenerator
    {
        public static string EDFFolder = "EDF";
        /// <summary>
        /// GetGroup writes this bare name, while isAllGroup matches it only inside parentheses.
        /// </summary>
        public static string EDFSpecialGroup_All = "All";

        /// <summary>
        /// The tags a parameter can carry (EDFXmlTag) and the tags that describe the device.
        /// </summary>
        public static TOpenXmlTagList OpenXmlTagList = new TOpenXmlTagList();
        /// <summary>
        /// Replaced from the resource on every LoadOpenXmlTagList call, whichever parameter list is
        /// chosen.
        /// </summary>
        public static TOpenXmlTagList PredefinedEDFTagList = new TOpenXmlTagList();

        /// <summary>
        /// When set, its Code and Description take the place of the data's model and application
        /// description in the Device element.
        /// </summary>
        public DeviceSettings Device;
        /// <summary>
        /// Selects the .ed3 extension and, unless custom groups are on, groups named after each
        /// parameter's menu.
        /// </summary>
        public bool ExtendedGroups = false;
        /// <summary>
        /// Either this or the gateway's EDFExportVirtualIO flag adds the VirtualIO element.
        /// </summary>
        public bool ExportVirtualIO = false;
        public bool AddVisibilityRules = false;
        /// <summary>
        /// A parameter with unit "Pa" then gets Scale 0.1 whatever its Decimals.
        /// </summary>
        public bool TranslatePaScale = false;

        /// <summary>
        /// Reads the parameter tag list from the given XML file (a TOpenXmlTagList), or from the
        /// OpenXmlTagList resource with null; the device tag list always comes from the
        /// PredefinedEDFTagList resource.
        /// </summary>
        public static void LoadOpenXmlTagList(string cFileName)
        {
            if (cFileName == null)
                OpenXmlTagList = LandeTec.Utils.LoadXMLParamsFromString(Properties.Resources.OpenXmlTagList, new TOpenXmlTagList());
            else
                OpenXmlTagList = LandeTec.Utils.LoadXMLParams(cFileName, new TOpenXmlTagList());
            PredefinedEDFTagList = LandeTec.Utils.LoadXMLParamsFromString(Properties.Resources.PredefinedEDFTagList, new TOpenXmlTagList());
        }

        /// <summary>
        /// The group "(All)" holds every parameter.
        /// </summary>
        public static bool isAllGroup(string group)
        {
            // For example "(all)" and "(ALL)" match, while "All" without parentheses does not.
            return string.Equals(group, "(" + EDFSpecialGroup_All + ")", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Sets the device tag to value, adding it when missing; a null value removes it.
        /// </summary>
        public static void SetEDFDeviceSpecificTag(EldaNixData mcxdata, string tag, string value)
        {
            // GatewayData and its list are created on demand, so a tag can be set on data that has
            // neither yet.
            if (mcxdata.GatewayData == null)
                mcxdata.GatewayData = new GatewayConfig();
            if (mcxdata.GatewayData.EDFDeviceSpecificTagList == null)
                mcxdata.GatewayData.EDFDeviceSpecificTagList = new List<EDFTagListItem>();
            List<EDFTagListItem> l = mcxdata.GatewayData.EDFDeviceSpecificTagList;
            // Find takes the first entry whose name matches case-sensitively, so with duplicate
            // names only that first one is changed or removed.
            EDFTagListItem item = l.Find(x => x.TagName == tag);
            if (value == null)
            {
                if (item != null)
                    l.Remove(item);
                return;
            }
            if (item == null)
            {
                item = new EDFTagListItem();
                item.TagName = tag;
                l.Add(item);
            }
            item.VarList = value;
        }

        public static string GetEDFDeviceSpecificTag(EldaNixData mcxdata, string tag, string def)
        {
            // The default is returned when there is no gateway data, no list or no tag of that
            // name.
            if (mcxdata.GatewayData == null || mcxdata.GatewayData.EDFDeviceSpecificTagList == null)
                return def;
            EDFTagListItem item = mcxdata.GatewayData.EDFDeviceSpecificTagList.Find(x => x.TagName == tag);
            return item == null ? def : item.VarList;
        }

        /// <summary>
        /// Writes folder\&lt;AppName&gt;.edf (.ed3 with ExtendedGroups). Returns 1, or -1 on any
        /// error.
        /// </summary>
        public int SaveToEDF(EldaNixData mcxdata, string folder)
        {
            CultureInfo origCulture = Thread.CurrentThread.CurrentCulture;
            // en-US with user overrides off makes numbers use '.' as the decimal point;
            // Math.Pow(10, -2).ToString() gives "0.01" here rather than "0,01".
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US", false);
            try
            {
                // Init takes the data before the collect steps, and all of them run before writing
                // because the loops below read ParamList, AlarmList and the active virtual I/O
                // lists.
                Init(mcxdata);
                CollectAllVar();
                CollectAllVirtualIO();
                CollectAllAlarms();
                // With no gateway data an empty config stands in, so its flags keep their defaults
                // and no device tags are written.
                GatewayConfig gw = mcxData.GatewayData ?? new GatewayConfig();
                // Names are split on ';', and an empty setting gives a list holding only "".
                List<string> forceRW = new List<string>((gw.EDFForceRWParam ?? "").Split(';'));

                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.Encoding = Encoding.UTF8;
                // XmlWriter.Create replaces any existing file at folder\AppName.edf or
                // folder\AppName.ed3.
                using (XmlWriter w = XmlWriter.Create(folder + "\\" + mcxData.AppName + (ExtendedGroups ? ".ed3" : ".edf"), settings))
                {
                    w.WriteStartElement("EDF");
                    w.WriteAttributeString("EldaNixVersion", Program.ProgramShortVer ?? "");

                    w.WriteStartElement("Device");
                    w.WriteAttributeString("AppName", mcxData.AppName);
                    w.WriteAttributeString("AppVersion", mcxData.AppVersion);
                    w.WriteAttributeString("AppID", mcxData.AppID ?? "");
                    w.WriteAttributeString("Model", Device != null ? Device.Code : mcxData.MCXModel);
                    w.WriteAttributeString("Description", Device != null ? Device.Description : mcxData.AppDescription ?? "");
                    if (gw.EDFDeviceSpecificTagList != null)
                        foreach (EDFTagListItem t in gw.EDFDeviceSpecificTagList)
                        {
                            w.WriteStartElement("Tag");
                            w.WriteAttributeString("Name", t.TagName);
                            w.WriteAttributeString("Value", t.VarList);
                            w.WriteEndElement();
                        }
                    w.WriteEndElement();

                    w.WriteStartElement("Groups");
                    // Groups are listed once each, in the order of their first parameter, with
                    // case-sensitive comparison.
                    List<string> groups = new List<string>();
                    foreach (Parameter p in ParamList)
                    {
                        string g = GetGroup(p, gw);
                        if (!groups.Contains(g))
                            groups.Add(g);
                    }
                    foreach (string g in groups)
                    {
                        w.WriteStartElement("Group");
                        w.WriteAttributeString("Name", g);
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();

                    w.WriteStartElement("Variables");
                    foreach (Parameter p in ParamList)
                    {
                        // A parameter is writable when RW is 0 and it is neither a status variable
                        // nor forced read-only. A name listed in EDFForceRWParam is writable
                        // regardless: with "X;Y", a status variable named X gets RW.
                        bool writable = (p.RW == 0 && !p.StatusVarSelected && !p.EDFForceRO) || forceRW.Contains(p.VariableName);
                        // Status variables and parameters share these attributes and differ only
                        // in the element name.
                        w.WriteStartElement(p.StatusVarSelected ? "StatusVar" : "Parameter");
                        w.WriteAttributeString("Name", p.VariableName);
                        w.WriteAttributeString("Tag", p.EDFXmlTag ?? "");
                        w.WriteAttributeString("Group", GetGroup(p, gw));
                        w.WriteAttributeString("Label", p.Label);
                        // With EDFAddLabelToDescription the label and description are joined by
                        // one space.
                        w.WriteAttributeString("Description", gw.EDFAddLabelToDescription ? p.Label + " " + p.Description : p.Description);
                        w.WriteAttributeString("Address", p.ModbusIndex.ToString());
                        // An empty or null VarType is written as S16.
                        w.WriteAttributeString("Type", string.IsNullOrEmpty(p.VarType) ? "S16" : p.VarType);
                        // Scale is 10 to the power of minus Decimals, so 1 decimal gives "0.1" and
                        // 0 decimals gives "1".
                        w.WriteAttributeString("Scale", TranslatePaScale && p.Unit == "Pa" ? "0.1" : Math.Pow(10, -p.Decimals).ToString());
                        w.WriteAttributeString("Unit", p.Unit ?? "");
                        w.WriteAttributeString("Min", FormatDefaultMinMaxValue(p.Min, p.Decimals, 0));
                        w.WriteAttributeString("Max", FormatDefaultMinMaxValue(p.Max, p.Decimals, 0));
                        w.WriteAttributeString("Default", FormatDefaultMinMaxValue(p.DefaultValue, p.Decimals, 0));
                        w.WriteAttributeString("Access", writable ? "RW" : "R");
                        if (!string.IsNullOrEmpty(p.TextValues))
                            w.WriteAttributeString("Enum", Conversion.NormalizeEnumList(p.TextValues));
                        if (!string.IsNullOrEmpty(p.EDFAppMode))
                            w.WriteAttributeString("AppMode", p.EDFAppMode);
                        if (AddVisibilityRules && !string.IsNullOrEmpty(p.Visibility))
                            w.WriteAttributeString("Visibility", p.Visibility);
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();

                    w.WriteStartElement("Alarms");
                    foreach (Alarm a in AlarmList)
                    {
                        w.WriteStartElement("Alarm");
                        w.WriteAttributeString("Name", a.VariableName);
                        w.WriteAttributeString("Label", a.Label);
                        w.WriteAttributeString("Description", a.Description);
                        w.WriteAttributeString("Address", a.ModbusIndex.ToString());
                        w.WriteAttributeString("Bit", a.ModbusBit.ToString());
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();

                    // Each category writes its own element name from the lists in AI, AO, DI, DO
                    // order.
                    if (ExportVirtualIO || gw.EDFExportVirtualIO)
                    {
                        w.WriteStartElement("VirtualIO");
                        WriteVirtualIO(w, "AI", ActiveVirtualAIList);
                        WriteVirtualIO(w, "AO", ActiveVirtualAOList);
                        WriteVirtualIO(w, "DI", ActiveVirtualDIList);
                        WriteVirtualIO(w, "DO", ActiveVirtualDOList);
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                }
            }
            catch (Exception)
            {
                // Any exception, including one from Init, the collect steps or the writer, ends
                // the method with -1.
                return -1;
            }
            finally
            {
                // The thread's culture is restored on success and on failure alike.
                Thread.CurrentThread.CurrentCulture = origCulture;
            }
            // 1 is reached only after the writer has been disposed at the end of the using block.
            return 1;
        }

        /// <summary>
        /// With custom groups the parameter's EDFGroup, with extended groups the description of its
        /// menu; otherwise, or when that is empty, the All group.
        /// </summary>
        private string GetGroup(Parameter p, GatewayConfig gw)
        {
            string g = null;
            // Custom groups take precedence over extended groups, and with neither flag every
            // parameter lands in "All".
            if (gw.CustomEDFGroups)
                g = p.EDFGroup;
            else if (ExtendedGroups)
            {
                // The parameter's ParentID is looked up as a menu element, and a missing element
                // leaves the group empty.
                MenuElement m = mcxData.getMenuElemFromID(p.ParentID);
                if (m != null)
                    g = m.Description;
            }
            // A null or empty name, for example a blank EDFGroup, falls back to "All".
            return string.IsNullOrEmpty(g) ? EDFSpecialGroup_All : g;
        }

        private void WriteVirtualIO(XmlWriter w, string io, List<IOFunction> functions)
        {
            foreach (IOFunction f in functions)
            {
                w.WriteStartElement(io);
                w.WriteAttributeString("Name", f.FunctionDefine);
                w.WriteAttributeString("Description", f.FunctionDescription);
                w.WriteAttributeString("FunctionID", f.FunctionID.ToString());
                w.WriteAttributeString("Address", f.ModbusIndex.ToString());
                // Bit is written only when it is above 0, while each Alarm element always carries
                // one.
                if (f.ModbusBit > 0)
                    w.WriteAttributeString("Bit", f.ModbusBit.ToString());
                w.WriteEndElement();
            }
        }
    }
}
