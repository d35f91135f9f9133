using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace EldaNix
{
    /// <summary>
    /// Base of the C source generator (Conversion) and of the gateway templates
    /// (CommonTemplateGenerator). It holds the conversion settings, the working lists the writers
    /// share, the writers of the AGF_*.c tables and the rule and value helpers used across the
    /// program.
    /// </summary>
    abstract class ConversionBasic
    {
        protected EldaNixData mcxData;

        public bool IsMultiLanguages = false;
        public int LanguageIndex = 0;
        public string ConversionPath = String.Empty;
        /// <summary>
        /// The ApplicationType byte of the project, compared with Structure.ConversionTypeEnum.
        /// </summary>
        public int ConversionType = 0;
        public int ConversionSubtype = 0;
        /// <summary>
        /// 0 writes one MenuDef/Params/Alarm/Strings file per language; above 0 the texts go to
        /// separate resource files and the tables hold their voice IDs.
        /// </summary>
        public int MultilanguagesConversionType = 0;

        protected bool AK2DisplayFormat = false;
        protected char tabChar = '\t';

        /// <summary>
        /// Distinct visibility rules of parameters and menus; a rule is numbered by its 1-based
        /// position. VIORuleList does the same for the I/O functions.
        /// </summary>
        protected List<string> RuleList = new List<string>();
        protected List<string> VIORuleList = new List<string>();
        protected List<MeasurementUnit> MUnits = new List<MeasurementUnit>();
        protected List<Parameter> ParamAndStatusVarList = new List<Parameter>();

        /// <summary>
        /// Voice lists map a parameter (RefID = ParamID), a menu (RefID = MenuID), an enumeration
        /// item (Value) or an alarm to its text in the resource files (VoiceID = line index).
        /// </summary>
        protected List<VoiceElem> ParamVoiceList = new List<VoiceElem>();
        protected List<VoiceElem> MenuVoiceList = new List<VoiceElem>();
        protected List<VoiceElem> TextValuesVoiceList = new List<VoiceElem>();
        protected List<AlarmVoiceElem> AlarmVoiceList = new List<AlarmVoiceElem>();
        private List<List<string>> Voices = new List<List<string>>();

        public void ConversionA(EldaNixData data)
        {
            mcxData = data;
            ConversionA();
        }

        protected abstract void ConversionA();

        #region Working lists

        /// <summary>
        /// Parameters first, then the status variables, each in ParamList order.
        /// </summary>
        protected void CreateParamAndStatusVarList()
        {
            ParamAndStatusVarList = new List<Parameter>();
            ParamAndStatusVarList.AddRange(mcxData.ParamList.FindAll(p => !p.StatusVarSelected));
            ParamAndStatusVarList.AddRange(mcxData.ParamList.FindAll(p => p.StatusVarSelected));
        }

        /// <summary>
        /// The preassigned units keep their index; a unit used by a parameter and missing there is
        /// added after them. The blank unit is always present, so MUnits is never empty.
        /// </summary>
        protected void CollectAllUnits()
        {
            MUnits = new List<MeasurementUnit>();
            if (mcxData.PreassignedMUnit != null)
                MUnits.AddRange(mcxData.PreassignedMUnit);
            if (MUnits.Find(u => u.Descr == "") == null)
                MUnits.Insert(0, new MeasurementUnit(0, "", "UNITS_BLANK"));

            int index = 0;
            foreach (MeasurementUnit u in MUnits)
                if (u.Index >= index) index = u.Index + 1;
            foreach (Parameter p in mcxData.ParamList)
            {
                if (String.IsNullOrEmpty(p.Unit) || MUnits.Find(u => u.Descr.ToUpper() == p.Unit.ToUpper()) != null)
                    continue;
                MUnits.Add(new MeasurementUnit(index, p.Unit, "UNITS_" + ConvertFromOlderFormat.GetValidVariableName(p.Unit).ToUpper()));
                index++;
            }
        }

        protected void CollectAllVisibilityRules()
        {
            RuleList = new List<string>();
            foreach (Parameter p in ParamAndStatusVarList)
                AddRule(RuleList, p.Visibility);
            foreach (MenuElement m in mcxData.MenuList)
                AddRule(RuleList, m.Visibility);
        }

        protected void CollectAllVIOVisibilityRules()
        {
            VIORuleList = GetVIORules();
        }

        private List<string> GetVIORules()
        {
            List<string> rules = new List<string>();
            foreach (List<IOFunction> l in GetFunctionLists())
                foreach (IOFunction f in l)
                    if (UsefulFunctions.IsValidForDependence(mcxData, f.Dependence))
                        AddRule(rules, f.Visibility);
            return rules;
        }

        private static void AddRule(List<string> rules, string rule)
        {
            if (!String.IsNullOrEmpty(rule) && !rules.Contains(rule))
                rules.Add(rule);
        }

        /// <summary>
        /// 1-based position of the rule in the list, 0 for no rule or a rule not in the list.
        /// </summary>
        private static int GetRuleIndex(List<string> rules, string rule)
        {
            if (String.IsNullOrEmpty(rule))
                return 0;
            return rules.IndexOf(rule) + 1;
        }

        private List<IOFunction>[] GetFunctionLists()
        {
            return new List<IOFunction>[] { mcxData.AnalogInputInstance.AIFunctionList, mcxData.AnalogOutputInstance.AOFunctionList,
                                            mcxData.DigitalInputInstance.DIFunctionList, mcxData.DigitalOutputInstance.DOFunctionList };
        }

        protected bool isParamActive(Parameter p)
        {
            return p.Enabled && UsefulFunctions.IsValidForDependence(mcxData, p.Dependence);
        }

        protected bool isMenuActive(MenuElement m)
        {
            return m.Enabled && UsefulFunctions.IsValidForDependence(mcxData, m.Dependence);
        }

        #endregion

        #region Build environment and resources

        /// <summary>
        /// SetEnviroment.bat sets the names the compile batch needs.
        /// </summary>
        protected void SaveSetEnviromentFile()
        {
            WriteFile(ConversionPath + "\\SetEnviroment.bat", "Set Enviroment", delegate (StreamWriter sw)
            {
                sw.WriteLine("@echo off");
                sw.WriteLine("rem Created by EldaNix ver. " + Program.ProgramShortVer);
                sw.WriteLine("set APP_NAME=" + mcxData.AppName);
                sw.WriteLine("set APP_VERSION=" + mcxData.AppVersion);
                sw.WriteLine("set MAIN_APP_NAME=" + mcxData.CompileData.MainAppName);
                sw.WriteLine("set USER_INTERFACE_NAME=" + mcxData.CompileData.UserInterfaceName);
                sw.WriteLine("set USER_INTERFACE_ID=" + mcxData.CompileData.UserInterfaceID.ToString());
                sw.WriteLine("set MCX_MODEL=" + mcxData.MCXModel);
                sw.WriteLine("set MCX_EXPANSION=" + mcxData.MCXExpansion);
            });
        }

        /// <summary>
        /// AGF_Resources.lst names one resource file per language: code, file, font and font
        /// definition. It is written whether or not the resource files are created.
        /// </summary>
        protected void SaveCompileResourceFile()
        {
            WriteFile(ConversionPath + "\\AGF_Resources.lst", "Compile Resource", delegate (StreamWriter sw)
            {
                foreach (LanguageElement l in mcxData.LanguageList)
                    sw.WriteLine(l.Code + ";" + GetResourceFileName(l) + ";" + l.FontFileName + ";" + l.DefFileName);
            });
        }

        private string GetResourceFileName(LanguageElement l)
        {
            return "AGF_Resource_" + l.Code + ".txt";
        }

        /// <summary>
        /// Fills the voice lists and writes one resource file per language: line n is the text of
        /// voice ID n. The enumeration voices follow the order Conversion.CollectAllEnum gives the
        /// enumeration items.
        /// </summary>
        protected void CreateResourceFiles()
        {
            Voices = new List<List<string>>();
            ParamVoiceList = new List<VoiceElem>();
            MenuVoiceList = new List<VoiceElem>();
            TextValuesVoiceList = new List<VoiceElem>();
            AlarmVoiceList = new List<AlarmVoiceElem>();

            foreach (MenuElement m in mcxData.MenuList)
                MenuVoiceList.Add(NewVoice(m.MenuID, 0, GetTexts(m.LanguageDescriptionList, m.Description)));
            foreach (Parameter p in ParamAndStatusVarList)
                ParamVoiceList.Add(NewVoice(p.ParamID, 0, GetTexts(p.LanguageDescriptionList, p.Description)));

            List<string> enumLists = new List<string>();
            foreach (Parameter p in mcxData.ParamList)
            {
                if (!isParamActive(p) || p.Link >= 0 || String.IsNullOrEmpty(p.TextValues))
                    continue;
                List<string> texts = GetTexts(p.LanguageTextValueList, p.TextValues);
                string[] langItems = texts[Math.Min(LanguageIndex, texts.Count - 1)].Split(';');
                if (enumLists.Contains(String.Join(";", langItems)))
                    continue;
                enumLists.Add(String.Join(";", langItems));
                string[] items = p.TextValues.Split(';');
                for (int i = 0; i < langItems.Length; i++)
                {
                    List<string> itemTexts = new List<string>();
                    foreach (string t in texts)
                    {
                        string[] tItems = t.Split(';');
                        itemTexts.Add(GetEnumItemText(i < tItems.Length ? tItems[i] : langItems[i]));
                    }
                    TextValuesVoiceList.Add(NewVoice(p.ParamID, GetEnumItemValue(i < items.Length ? items[i] : langItems[i], i), itemTexts));
                }
            }

            foreach (Alarm a in mcxData.AlarmList)
            {
                VoiceElem v = NewVoice(0, 0, GetTexts(a.LanguageDescriptionList, a.Description));
                AlarmVoiceElem av = new AlarmVoiceElem();
                av.RefVariableName = a.VariableName;
                av.VoiceID = v.VoiceID;
                av.VoiceList = v.VoiceList;
                AlarmVoiceList.Add(av);
            }

            for (int l = 0; l < mcxData.LanguageList.Count; l++)
            {
                WriteFile(ConversionPath + "\\" + GetResourceFileName(mcxData.LanguageList[l]), "Resource", delegate (StreamWriter sw)
                {
                    foreach (List<string> voice in Voices)
                        sw.WriteLine(voice[l]);
                });
            }
        }

        /// <summary>
        /// Equal texts in every language share one voice ID.
        /// </summary>
        private VoiceElem NewVoice(int refID, int value, List<string> texts)
        {
            VoiceElem v = new VoiceElem();
            v.RefID = refID;
            v.Value = value;
            v.VoiceList = texts;
            v.VoiceID = Voices.FindIndex(x => String.Join("\n", x) == String.Join("\n", texts));
            if (v.VoiceID < 0)
            {
                v.VoiceID = Voices.Count;
                Voices.Add(texts);
            }
            return v;
        }

        /// <summary>
        /// One text per language of the project; a missing translation gives the default text.
        /// </summary>
        private List<string> GetTexts(List<LanguageDescription> list, string def)
        {
            List<string> texts = new List<string>();
            for (int l = 0; l < Math.Max(1, mcxData.LanguageList.Count); l++)
                texts.Add(GetLangDescr(list, l, def));
            return texts;
        }

        protected string GetLangDescr(List<LanguageDescription> list, int lang, string def)
        {
            if (IsMultiLanguages && list != null && lang >= 0 && lang < list.Count && list[lang].Description != null)
                return list[lang].Description;
            return def ?? String.Empty;
        }

        /// <summary>
        /// "5=Auto" gives 5, any other item its position.
        /// </summary>
        private static int GetEnumItemValue(string item, int position)
        {
            string[] s = item.Split('=');
            int v;
            if (s.Length == 2 && int.TryParse(s[0].Trim(), out v))
                return v;
            return position;
        }

        private static string GetEnumItemText(string item)
        {
            string[] s = item.Split('=');
            return (s.Length == 2 ? s[1] : item).Trim();
        }

        #endregion

        #region AGF writers

        protected void WriteAgfHeaderNote(StreamWriter sw)
        {
            sw.WriteLine("//");
            sw.WriteLine("// " + mcxData.AppName + " " + mcxData.AppVersion);
            sw.WriteLine("// Created by EldaNix ver. " + Program.ProgramShortVer);
            sw.WriteLine("// WARNING: This file is automatically generated and overwritten !");
            sw.WriteLine("//");
        }

        /// <summary>
        /// Opens the file, writes the header note and the body, and closes it. An exception is
        /// shown in a message box and not rethrown, as in Conversion, so the other files are still
        /// written.
        /// </summary>
        private void WriteFile(string filename, string title, Action<StreamWriter> body)
        {
            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(filename, false, Encoding.UTF8);
                if (filename.EndsWith(".c"))
                    WriteAgfHeaderNote(sw);
                body(sw);
            }
            catch (Exception ex)
            {
                MessageBox.Show(title + " Conversion: " + ex.Message, "Attention", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (sw != null)
                    sw.Close();
            }
        }

        /// <summary>
        /// Enabled defines and the options are defined, disabled defines stay as comments. Every
        /// parameter gets its 0-based Modbus address as VariableName_MBAddr, and each I/O kind the
        /// number of its active functions.
        /// </summary>
        protected void ConversionA_Define(string filename)
        {
            WriteFile(filename, "Define", delegate (StreamWriter sw)
            {
                sw.WriteLine("");
                sw.WriteLine("// Defines");
                foreach (DefineElement d in mcxData.DefineList)
                {
                    string str = "#define " + d.Name.PadRight(40) + " " + (String.IsNullOrEmpty(d.Value) ? "1" : d.Value);
                    if (!d.Enabled || !UsefulFunctions.IsValidForDependence(mcxData, d.Dependence))
                        str = "//" + str;
                    sw.WriteLine(str + "    // " + d.Description);
                }
                sw.WriteLine("");
                sw.WriteLine("// Options");
                foreach (OptionElement o in mcxData.OptionList)
                    sw.WriteLine("#define " + o.Name.PadRight(40) + " " + o.Value);
                sw.WriteLine("");
                sw.WriteLine("// Function numbers");
                string[] names = { "AI_FUNCTION_NUMBER", "AO_FUNCTION_NUMBER", "DI_FUNCTION_NUMBER", "DO_FUNCTION_NUMBER" };
                List<IOFunction>[] lists = GetFunctionLists();
                for (int i = 0; i < names.Length; i++)
                    sw.WriteLine("#define " + names[i].PadRight(40) + " " + lists[i].FindAll(f => f.FunctionID > 0 && UsefulFunctions.IsValidForDependence(mcxData, f.Dependence)).Count.ToString());
                sw.WriteLine("");
                sw.WriteLine("// Modbus addresses (0-based)");
                foreach (Parameter p in ParamAndStatusVarList)
                {
                    if (p.Link >= 0 || String.IsNullOrEmpty(p.VariableName))
                        continue;
                    sw.WriteLine("#define " + (p.VariableName + "_MBAddr").PadRight(40) + " " + (p.ModbusIndex - 1).ToString().PadLeft(5) + "    // " + p.Label);
                }
            });
        }

        protected void ConversionA_AnalogInput(string filename)
        {
            List<string[]> pins = new List<string[]>();
            foreach (AnalogInputConfig c in mcxData.AnalogInputInstance.AIConfigList)
                pins.Add(new string[] { c.VariableName, GetTypeDefine(mcxData.AvailableAITypeList, c.TypeCode, "IOMNG_AI_NO"),
                                        ParamValToText(c.MinValue, "", (byte)c.DecimalNumber), ParamValToText(c.MaxValue, "", (byte)c.DecimalNumber),
                                        c.DecimalNumber.ToString(), c.Filter.ToString() });
            WriteIOFile(filename, "Analog Input", "AI", mcxData.AnalogInputInstance.AIFunctionList,
                        "Function, Type, Min, Max, Decimals, Filter", pins);
        }

        protected void ConversionA_AnalogOutput(string filename)
        {
            List<string[]> pins = new List<string[]>();
            foreach (AnalogOutputConfig c in mcxData.AnalogOutputInstance.AOConfigList)
                pins.Add(new string[] { c.VariableName, GetTypeDefine(mcxData.AvailableAOTypeList, c.TypeCode, "IOMNG_AO_NO") });
            WriteIOFile(filename, "Analog Output", "AO", mcxData.AnalogOutputInstance.AOFunctionList, "Function, Type", pins);
        }

        protected void ConversionA_DigitalInput(string filename)
        {
            List<string[]> pins = new List<string[]>();
            foreach (DigitalIOConfig c in mcxData.DigitalInputInstance.DIConfigList)
                pins.Add(new string[] { c.VariableName, c.Polarity.ToString() });
            WriteIOFile(filename, "Digital Input", "DI", mcxData.DigitalInputInstance.DIFunctionList, "Function, Polarity", pins);
        }

        protected void ConversionA_DigitalOutput(string filename)
        {
            List<string[]> pins = new List<string[]>();
            foreach (DigitalIOConfig c in mcxData.DigitalOutputInstance.DOConfigList)
                pins.Add(new string[] { c.VariableName, c.Polarity.ToString() });
            WriteIOFile(filename, "Digital Output", "DO", mcxData.DigitalOutputInstance.DOFunctionList, "Function, Polarity", pins);
        }

        /// <summary>
        /// The I/O file defines each function whose dependence holds by its FunctionID, lists those
        /// functions with their decimals and VIO rule number, then the pins with their
        /// configuration (the function define first).
        /// </summary>
        private void WriteIOFile(string filename, string title, string io, List<IOFunction> functions, string pinColumns, List<string[]> pins)
        {
            List<string> vioRules = GetVIORules();
            WriteFile(filename, title, delegate (StreamWriter sw)
            {
                sw.WriteLine("");
                sw.WriteLine("// " + title + " functions");
                List<IOFunction> active = functions.FindAll(f => UsefulFunctions.IsValidForDependence(mcxData, f.Dependence));
                foreach (IOFunction f in active)
                    sw.WriteLine("#define " + f.FunctionDefine.PadRight(40) + " " + f.FunctionID.ToString().PadLeft(3) + "    // " + f.FunctionDescription);
                sw.WriteLine("");
                sw.WriteLine("// FunctionID, Decimals, VisibilityRule");
                sw.WriteLine("const T" + io + "Function " + io + "FunctionList[] =");
                sw.WriteLine("{");
                for (int i = 0; i < active.Count; i++)
                    sw.WriteLine(tabChar + "/*" + i.ToString().PadLeft(4) + " */ {" + active[i].FunctionDefine + "," + active[i].Decimals.ToString() + "," +
                                 GetRuleIndex(vioRules, active[i].Visibility).ToString() + "},");
                sw.WriteLine("};");
                sw.WriteLine("");
                sw.WriteLine("// " + pinColumns);
                sw.WriteLine("const T" + io + "Config " + io + "Config[] =");
                sw.WriteLine("{");
                for (int i = 0; i < pins.Count; i++)
                    sw.WriteLine(tabChar + "/*" + (i + 1).ToString().PadLeft(4) + " */ {" + String.Join(",", pins[i]) + "},");
                sw.WriteLine("};");
            });
        }

        private static string GetTypeDefine(List<IOType> types, string typeCode, string def)
        {
            IOType t = types == null ? null : types.Find(x => x.TypeCode == typeCode);
            return (t == null || String.IsNullOrEmpty(t.DefineName)) ? def : t.DefineName;
        }

        protected void WriteVIOVisibilityRules(StreamWriter sw)
        {
            sw.WriteLine("// Virtual I/O visibility condition method");
            sw.WriteLine("long CheckVIOVisibilityRules(long iCondition)");
            sw.WriteLine("{");
            sw.WriteLine(tabChar + "if (iCondition == 0) return 1;");
            for (int i = 0; i < VIORuleList.Count; i++)
                sw.WriteLine(tabChar + "if (iCondition == " + (i + 1).ToString() + ") return " + VIORuleList[i] + ";");
            sw.WriteLine(tabChar + "return 1;");
            sw.WriteLine("};");
        }

        /// <summary>
        /// Menu table of the classic display: label, description (or voice ID), parent row, level
        /// bits, out code and rule number. Only active menus are written.
        /// </summary>
        protected void ConversionA_MenuDef(string filename, int lang)
        {
            WriteFile(filename, "Menu", delegate (StreamWriter sw)
            {
                List<MenuElement> menus = mcxData.MenuList.FindAll(m => isMenuActive(m) || m == mcxData.MenuList[0]);
                sw.WriteLine("");
                foreach (MenuElement m in menus)
                    if (!String.IsNullOrEmpty(m.VariableName))
                        sw.WriteLine("#define " + m.VariableName.PadRight(40) + " " + menus.IndexOf(m).ToString().PadLeft(3));
                sw.WriteLine("");
                sw.WriteLine("//  /* ID */  Code, Descr, Parent, Level, OutCode, Visibility");
                sw.WriteLine("const TMenuDef MenuDef[] =");
                sw.WriteLine("{");
                for (int i = 0; i < menus.Count; i++)
                {
                    MenuElement m = menus[i];
                    string outCode = m.OutCodeID >= 0 ? m.OutCodeID.ToString() : (String.IsNullOrEmpty(m.OutCodeRef) ? "0" : m.OutCodeRef);
                    sw.WriteLine(tabChar + "/*" + i.ToString().PadLeft(3) + " */ {" + CText(m.Label) + "," + GetText(MenuVoiceList, m.MenuID, m.LanguageDescriptionList, m.Description, lang) + "," +
                                 Math.Max(0, menus.FindIndex(x => x.MenuID == m.ParentID)).ToString() + "," + m.Level.ToString() + "," + outCode + "," +
                                 GetRuleIndex(RuleList, m.Visibility).ToString() + "},");
                }
                sw.WriteLine("};");
            });
        }

        /// <summary>
        /// Status variable table: address, code, type, decimals and unit of every active status
        /// variable.
        /// </summary>
        protected void ConversionA_StatusVar(string filename)
        {
            WriteFile(filename, "Status Var", delegate (StreamWriter sw)
            {
                sw.WriteLine("");
                sw.WriteLine("//  VarPtr, Code, Type, Decimals, Unit");
                sw.WriteLine("const TStatusVar StatusVar[] =");
                sw.WriteLine("{");
                int i = 0;
                foreach (Parameter p in ParamAndStatusVarList)
                {
                    if (!p.StatusVarSelected || !isParamActive(p) || p.Link >= 0)
                        continue;
                    sw.WriteLine(tabChar + "/*" + (i++).ToString().PadLeft(4) + " */ {" + p.VariableName + "_MBAddr," + CText(p.Label) + "," + TypeEnum.GetDefine(p.VarType) + "," +
                                 p.Decimals.ToString() + "," + GetUnitName(p.Unit) + "}," + tabChar + "// " + p.Description);
                }
                sw.WriteLine("};");
            });
        }

        /// <summary>
        /// Parameter table of the given language: address, code, description, min, max, default,
        /// option bits (decimals, writable, writable in on, VMin, VMax, level), unit, type and
        /// rule, followed by the enumeration texts. A limit naming another parameter is written as
        /// that parameter's address with its VMin/VMax bit set.
        /// </summary>
        protected void ConversionA_Parameters(string filename, int lang)
        {
            WriteFile(filename, "Parameter List", delegate (StreamWriter sw)
            {
                List<string> enums = new List<string>();
                sw.WriteLine("");
                sw.WriteLine("//  VarPtr, Code, Descr, Min, Max, Default, Opt, Unit, Type, Visibility, Enum");
                sw.WriteLine("const TParams Params[] =");
                sw.WriteLine("{");
                int i = 0;
                foreach (Parameter p in ParamAndStatusVarList)
                {
                    if (p.StatusVarSelected || !isParamActive(p) || p.Link >= 0)
                        continue;
                    bool minIsIndex, maxIsIndex, isIndex;
                    string sMin = ParamValToText(p.Min, p.Unit, p.Decimals, out minIsIndex);
                    string sMax = ParamValToText(p.Max, p.Unit, p.Decimals, out maxIsIndex);
                    string sDef = ParamValToText(p.DefaultValue, p.Unit, p.Decimals, out isIndex);
                    string opt = "0b" + Convert.ToString(Math.Min((int)p.Decimals, 3), 2).PadLeft(2, '0') + (p.RW == 1 ? "0" : "1") + (p.WritebleInOn ? "1" : "0") +
                                 (minIsIndex ? "1" : "0") + (maxIsIndex ? "1" : "0") + LevelEnum.ConvertLevelToBitString(p.Level) + "000000";
                    int enumIndex = -1;
                    if (!String.IsNullOrEmpty(p.TextValues))
                    {
                        string texts = IsMultiLanguages ? GetLangDescr(p.LanguageTextValueList, lang, p.TextValues) : p.TextValues;
                        if (!enums.Contains(texts))
                            enums.Add(texts);
                        enumIndex = enums.IndexOf(texts);
                    }
                    sw.WriteLine(tabChar + "/*" + (i++).ToString().PadLeft(4) + " */ {" + p.VariableName + "_MBAddr," + CText(p.Label) + "," +
                                 GetText(ParamVoiceList, p.ParamID, p.LanguageDescriptionList, p.Description, lang) + "," +
                                 (minIsIndex ? GetParamIdName(p.Min) : sMin) + "," + (maxIsIndex ? GetParamIdName(p.Max) : sMax) + "," + sDef + "," + opt + "," +
                                 GetUnitName(p.Unit) + "," + TypeEnum.GetDefine(p.VarType) + "," + GetRuleIndex(RuleList, p.Visibility).ToString() + "," + enumIndex.ToString() + "},");
                }
                sw.WriteLine("};");
                sw.WriteLine("");
                sw.WriteLine("// Enumerations: value and text of each item");
                for (int e = 0; e < enums.Count; e++)
                {
                    sw.WriteLine("const TEnumItem Enum" + e.ToString() + "[] =");
                    sw.WriteLine("{");
                    string[] items = enums[e].Split(';');
                    for (int k = 0; k < items.Length; k++)
                        sw.WriteLine(tabChar + "{" + GetEnumItemValue(items[k], k).ToString() + "," + CText(GetEnumItemText(items[k])) + "},");
                    sw.WriteLine("};");
                }
            });
        }

        protected void ConversionA_Alarm(string filename, int lang)
        {
            WriteAlarmFile(filename, lang, false);
        }

        protected void ConversionA_Alarm_Advanced(string filename, int lang)
        {
            WriteAlarmFile(filename, lang, true);
        }

        /// <summary>
        /// Alarm table: address, bit, code, description and option bits (alarm relay, warning
        /// relay, buzzer, active with unit off). The advanced table adds enable, reset type,
        /// semi-automatic period and the two delays, each a value or the address of the parameter
        /// that holds it (VarRef bit 0..4), and the circuit.
        /// </summary>
        private void WriteAlarmFile(string filename, int lang, bool advanced)
        {
            WriteFile(filename, "Alarm", delegate (StreamWriter sw)
            {
                sw.WriteLine("");
                sw.WriteLine("//  VarPtr, Bit, Code, Descr, Opt" + (advanced ? ", Enabled, ResetType, SemiAutoPeriod, StartupDelay, SteadyDelay, VarRef, Circuit" : ""));
                sw.WriteLine("const TAlarm" + (advanced ? "Adv" : "") + " AlarmList[] =");
                sw.WriteLine("{");
                int i = 0;
                foreach (Alarm a in mcxData.AlarmList)
                {
                    if (!UsefulFunctions.IsValidForDependence(mcxData, a.Dependence))
                        continue;
                    int voice = AlarmVoiceList.FindIndex(v => v.RefVariableName == a.VariableName);
                    string descr = (IsMultiLanguages && MultilanguagesConversionType > 0 && voice >= 0) ? AlarmVoiceList[voice].VoiceID.ToString() :
                                   CText(GetLangDescr(a.LanguageDescriptionList, lang, a.Description));
                    string str = tabChar + "/*" + (i++).ToString().PadLeft(4) + " */ {" + (a.ModbusIndex - 1).ToString() + "," + a.ModbusBit.ToString() + "," + CText(a.Label) + "," + descr + ",0b" +
                                 (a.AlarmRele ? "1" : "0") + (a.WarningRele ? "1" : "0") + (a.Buzzer ? "1" : "0") + (a.ActiveWithUnitOff ? "1" : "0");
                    if (advanced)
                    {
                        string[] values = { a.AlarmEnabled, a.ResetType, a.SemiAutoPeriod, a.StartupDelay, a.SteadyDelay };
                        int varRef = 0;
                        for (int k = 0; k < values.Length; k++)
                        {
                            bool isIndex;
                            string v = ParamValToText(values[k], "", 0, out isIndex);
                            if (isIndex)
                            {
                                v = GetParamIdName(values[k]);
                                varRef |= 1 << k;
                            }
                            str += "," + v;
                        }
                        str += "," + varRef.ToString() + "," + a.CircuitOrSystem.ToString();
                    }
                    sw.WriteLine(str + "},");
                }
                sw.WriteLine("};");
            });
        }

        /// <summary>
        /// Application strings: a define per string (its row) and the text table of the language.
        /// </summary>
        protected void ConversionA_AppStrings(string filename, int lang)
        {
            WriteFile(filename, "Application Strings", delegate (StreamWriter sw)
            {
                List<DescriptionStructure> strings = mcxData.GeneralStringsInstance.AppStringList;
                sw.WriteLine("");
                for (int i = 0; i < strings.Count; i++)
                    sw.WriteLine("#define " + strings[i].VariableName.PadRight(40) + " " + i.ToString().PadLeft(3));
                sw.WriteLine("");
                sw.WriteLine("const String AppStrings[] =");
                sw.WriteLine("{");
                for (int i = 0; i < strings.Count; i++)
                    sw.WriteLine(tabChar + "/*" + i.ToString().PadLeft(4) + " */ " + CText(GetLangDescr(strings[i].LanguageDescriptionList, lang, strings[i].Name)) + ",");
                sw.WriteLine("};");
            });
        }

        /// <summary>
        /// Priority and preferred pin of every function the auto configuration wizard places.
        /// </summary>
        protected void ConversionA_IOPriority(string filename)
        {
            WriteFile(filename, "I/O Priority", delegate (StreamWriter sw)
            {
                string[] io = { "AI", "AO", "DI", "DO" };
                List<IOFunction>[] lists = GetFunctionLists();
                for (int i = 0; i < io.Length; i++)
                {
                    sw.WriteLine("");
                    sw.WriteLine("//  Function, Priority, PreferredPin");
                    sw.WriteLine("const TWizardPrio " + io[i] + "WizardPrio[] =");
                    sw.WriteLine("{");
                    foreach (IOFunction f in lists[i])
                        if (f.FunctionID > 0 && UsefulFunctions.IsValidForDependence(mcxData, f.Dependence))
                            sw.WriteLine(tabChar + "{" + f.FunctionDefine + "," + f.WizardPriority.ToString() + "," + f.WizardPreferredPin.ToString() + "},");
                    sw.WriteLine("};");
                }
            });
        }

        /// <summary>
        /// The voice ID when the texts are in resource files, else the quoted text of the language.
        /// </summary>
        private string GetText(List<VoiceElem> voices, int refID, List<LanguageDescription> list, string def, int lang)
        {
            int i = voices.FindIndex(v => v.RefID == refID);
            if (IsMultiLanguages && MultilanguagesConversionType > 0 && i >= 0)
                return voices[i].VoiceID.ToString();
            return CText(GetLangDescr(list, lang, def));
        }

        private string GetUnitName(string unit)
        {
            MeasurementUnit mu = MUnits.Find(x => x.Descr.ToUpper() == (unit ?? "").ToUpper());
            return mu == null ? "UNITS_BLANK" : mu.Name;
        }

        private static string CText(string s)
        {
            return "\"" + (s ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }

        #endregion

        #region Values

        /// <summary>
        /// C text of a parameter value: a number scaled by 10^decimals (1.5 with 1 decimal gives
        /// 15), a define name as it is, and the variable name of the parameter a value refers to
        /// (by variable name or label) with isIndex set. Empty gives 0.
        /// </summary>
        protected string ParamValToText(string value, string unit, byte decimals, out bool isIndex)
        {
            isIndex = false;
            if (String.IsNullOrEmpty(value) || value.Trim() == "")
                return "0";
            double v;
            if (TryParseValue(value, out v))
                return Math.Round(v * Math.Pow(10, decimals)).ToString(CultureInfo.InvariantCulture);
            Parameter p = FindParam(mcxData.ParamList, value.Trim());
            if (p != null)
            {
                isIndex = true;
                return p.VariableName;
            }
            return value.Trim();
        }

        private string ParamValToText(string value, string unit, byte decimals)
        {
            bool isIndex;
            return ParamValToText(value, unit, decimals, out isIndex);
        }

        /// <summary>
        /// The C name of the address of the parameter a value refers to.
        /// </summary>
        protected string GetParamIdName(string value)
        {
            Parameter p = FindParam(mcxData.ParamList, (value ?? "").Trim());
            return (p == null ? value : p.VariableName) + "_MBAddr";
        }

        private static Parameter FindParam(List<Parameter> list, string name)
        {
            Parameter p = list.Find(x => x.VariableName == name);
            return p ?? list.Find(x => x.Label == name);
        }

        private static bool TryParseValue(string s, out double v)
        {
            return double.TryParse((s ?? "").Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out v);
        }

        /// <summary>
        /// Numeric value of a value text; a name (parameter, define) gives 0.
        /// </summary>
        public static double GetParamValue(string value)
        {
            double v;
            if (TryParseValue(value, out v))
                return v;
            return 0;
        }

        /// <summary>
        /// Display text of a value: a number with the given decimals, the label of the parameter it
        /// refers to, anything else as it is.
        /// </summary>
        public static string FormatParameterValue(List<Parameter> paramList, string value, int decimals)
        {
            double v;
            if (String.IsNullOrEmpty(value))
                return String.Empty;
            if (TryParseValue(value, out v))
                return UsefulFunctions.FormatIntWithDecimal(value, decimals);
            Parameter p = FindParam(paramList, value.Trim());
            return p == null ? value : p.Label;
        }

        /// <summary>
        /// Value text for the templates. A number is kept in display form (mode 0: "1.5") or
        /// scaled (mode 1: "15" with 1 decimal); a define gives its value; a parameter reference
        /// gives that parameter's default when resolveParam is set, else its variable name.
        /// </summary>
        public static string FormatDefaultMinMaxValue(EldaNixData data, string sVal, byte decimals, byte mode, bool resolveParam)
        {
            double v;
            if (String.IsNullOrEmpty(sVal))
                return "0";
            if (TryParseValue(sVal, out v))
            {
                if (mode == 1)
                    return Math.Round(v * Math.Pow(10, decimals)).ToString(CultureInfo.InvariantCulture);
                return UsefulFunctions.FormatIntWithDecimal(sVal, decimals);
            }
            DefineElement d = data.DefineList.Find(x => x.Name == sVal.Trim());
            if (d != null)
                return String.IsNullOrEmpty(d.Value) ? "1" : d.Value;
            Parameter p = FindParam(data.ParamList, sVal.Trim());
            if (p == null)
                return sVal;
            if (resolveParam && p.DefaultValue != sVal)
                return FormatDefaultMinMaxValue(data, p.DefaultValue, decimals, mode, false);
            return p.VariableName;
        }

        /// <summary>
        /// The widest range a parameter can take, in display units: a numeric limit as it is, a
        /// limit naming another parameter that parameter's own absolute limit, anything else the
        /// range of the variable type.
        /// </summary>
        public static void GetParamAbsoluteMinMax(EldaNixData data, Parameter p, out double min, out double max)
        {
            min = GetAbsoluteLimit(data, p, true, 0);
            max = GetAbsoluteLimit(data, p, false, 0);
        }

        private static double GetAbsoluteLimit(EldaNixData data, Parameter p, bool isMin, int depth)
        {
            double v;
            string s = isMin ? p.Min : p.Max;
            if (TryParseValue(s, out v))
                return v;
            Parameter r = FindParam(data.ParamList, (s ?? "").Trim());
            if (r != null && r != p && depth < 10)
                return GetAbsoluteLimit(data, r, isMin, depth + 1);
            double scale = Math.Pow(10, p.Decimals);
            switch (p.VarType)
            {
                case "U1": return isMin ? 0 : 1;
                case "U8": return isMin ? 0 : 255 / scale;
                case "S8": return (isMin ? -128 : 127) / scale;
                case "U16": return isMin ? 0 : 65535 / scale;
                case "U32": return isMin ? 0 : uint.MaxValue / scale;
                case "S32": return (isMin ? int.MinValue : int.MaxValue) / scale;
                case "F32": return isMin ? float.MinValue : float.MaxValue;
                default: return (isMin ? -32768 : 32767) / scale;
            }
        }

        public static bool Is32bitIntVarType(Parameter p)
        {
            return p.VarType == "U32" || p.VarType == "S32";
        }

        /// <summary>
        /// Whether a menu is kept in the menu of a language-dependent display. The language menu
        /// (variable name LanguageMenuName) is kept only with several languages; its items, whose
        /// out codes count from firstLanguageID, only for the checked languages in the list. Any
        /// other menu is kept.
        /// </summary>
        public static bool IsLanguageInList(bool multi, string languageMenuName, List<LanguageElement> languageList, int firstLanguageID, int outCodeID, string variableName)
        {
            if (String.IsNullOrEmpty(languageMenuName))
                return true;
            if (variableName == languageMenuName)
                return multi;
            if (firstLanguageID > 0 && outCodeID >= firstLanguageID && outCodeID < firstLanguageID + 100)
            {
                int i = outCodeID - firstLanguageID;
                return multi && i < languageList.Count && languageList[i].Checked;
            }
            return true;
        }

        #endregion

        #region Rules

        /// <summary>
        /// Brings a rule typed by hand to the C form: trimmed, single spaces, "&lt;&gt;" as "!=", a lone
        /// "=" as "==", AND/OR as &amp;&amp;/||. Null gives "".
        /// </summary>
        public static string StandardizeRule(string rule)
        {
            if (rule == null)
                return String.Empty;
            string s = UsefulFunctions.TrimMultipleBlankCharacters(rule.Trim()).Replace("<>", "!=");
            s = System.Text.RegularExpressions.Regex.Replace(s, @"(?<![=!<>])=(?!=)", "==");
            s = System.Text.RegularExpressions.Regex.Replace(s, @"\bAND\b", "&&", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            s = System.Text.RegularExpressions.Regex.Replace(s, @"\bOR\b", "||", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            return s;
        }

        /// <summary>
        /// Mode 0 replaces each parameter label in the rule with the parameter's variable name (as
        /// stored), mode 1 each variable name with the label (as shown). Other names, numbers and
        /// operators stay. Returns false, with the rule unchanged, when its parentheses do not
        /// match.
        /// </summary>
        public static bool TranslateRule(List<Parameter> paramList, string rule, int mode, ref string result)
        {
            if (rule == null)
                rule = String.Empty;
            StringBuilder sb = new StringBuilder();
            int depth = 0;
            int i = 0;
            while (i < rule.Length)
            {
                char c = rule[i];
                if (Char.IsLetter(c) || c == '_')
                {
                    int j = i;
                    while (j < rule.Length && (Char.IsLetterOrDigit(rule[j]) || rule[j] == '_'))
                        j++;
                    string name = rule.Substring(i, j - i);
                    Parameter p = mode == 0 ? (paramList.Find(x => x.VariableName == name) == null ? paramList.Find(x => x.Label == name) : null)
                                            : paramList.Find(x => x.VariableName == name);
                    if (p != null)
                        name = mode == 0 ? p.VariableName : p.Label;
                    sb.Append(name);
                    i = j;
                    continue;
                }
                if (c == '(') depth++;
                if (c == ')') depth--;
                if (depth < 0)
                    break;
                sb.Append(c);
                i++;
            }
            if (depth != 0)
            {
                result = rule;
                return false;
            }
            result = sb.ToString();
            return true;
        }

        #endregion
    }
}
