/*
 * Generates the AGF_*.c source files for one configuration. ConversionA first runs its setup
 * calls, then calls one writer per output file, choosing the menu, parameter and alarm variants
 * from ConversionType and the multilanguage settings. The writers shown here each open their file
 * as UTF-8, report any exception in a message box and close the file in finally, so one failing
 * file does not stop the next. The newer tables are linked by index: MenuList entries point into
 * ParamIndexList, whose values are ParamField row numbers, and both tables refer to enum ranges in
 * EnumList and to visibility rules by their 1-based position in RuleList, the same numbers
 * CheckVisibilityRules tests. Static helpers parse and rebuild ';'-separated enum text lists that
 * may carry 'n=' value prefixes.
 */
using System;
using System.IO;



using System.Collections.Generic;
using System.Text;

using System.Windows.Forms;



namespace EldaNix
{
    class Conversion : ConversionBasic
    {
        protected override void ConversionA()
        {
            String fName = String.Empty;

            // AK2DisplayFormat is true only for MCXAQ_211_02; it selects the newer menu writer and
            // enables AGF_Params_UI.c further down.
            AK2DisplayFormat = (ConversionType == Structure.ConversionTypeEnum.MCXAQ_211_02);


            // These setup calls run before every writer below; ConversionA_Parameters_New,
            // ConversionA_MenuDef_New and GetParamFieldIndex read ParamAndStatusVarList and
            // MUnits, which the writers themselves do not fill.
            SaveSetEnviromentFile();
            SaveCompileResourceFile();
            CreateParamAndStatusVarList();
            //----
            if (IsMultiLanguages && (MultilanguagesConversionType > 0))
            {
                // Resource files are produced only in resource-file mode
                // (MultilanguagesConversionType > 0); mode 0 instead writes one set of
                // per-language .c files in the loop further down.
                CreateResourceFiles();
            }
            CollectAllUnits();                        

            //Define
            fName = ConversionPath + "\\AGF_Define.c";
            ConversionA_Define(fName);


            // Analog Inputs
            fName = ConversionPath + "\\AGF_Analog_Input.c";
            ConversionA_AnalogInput(fName);
        
            // Analog Outputs
            fName = ConversionPath + "\\AGF_Analog_Output.c";
            ConversionA_AnalogOutput(fName);
       
            // Digital input
            fName = ConversionPath + "\\AGF_Digital_Input.c";
            ConversionA_DigitalInput(fName);
        
            // Digital output
            fName = ConversionPath + "\\AGF_Digital_Output.c";
            ConversionA_DigitalOutput(fName);
        
            // Visibility conditions
            fName = ConversionPath + "\\AGF_Visibility.c";
            // Written before the menu and parameter tables, which emit visibility IDs as 1-based
            // positions in RuleList; those IDs only make sense if RuleList keeps the order
            // CheckVisibilityRules was generated from.
            ConversionA_Visibility(fName);

            // Menu
            fName = ConversionPath + "\\AGF_MenuDef.c";
            // With AK2 format, ConversionA_MenuDef_New writes only in resource-file multilanguage
            // mode; otherwise it returns at once and this call writes no AGF_MenuDef.c.
            if (!AK2DisplayFormat)
                ConversionA_MenuDef(fName, LanguageIndex);
            else
                ConversionA_MenuDef_New(fName, LanguageIndex);

            // Status Var Menu
            fName = ConversionPath + "\\AGF_StatusVar.c";
            ConversionA_StatusVar(fName);
            
            // Params
            fName = ConversionPath + "\\AGF_Params.c";
            // AGF_Params.c is always written; AGF_Params_UI.c only in AK2 format, and even then
            // ConversionA_Parameters_New writes nothing unless resource-file multilanguage mode is
            // on.
            ConversionA_Parameters(fName, LanguageIndex);
            //---
            fName = ConversionPath + "\\AGF_Params_UI.c";
            if (AK2DisplayFormat)
                ConversionA_Parameters_New(fName, LanguageIndex);

            // Alarm
            fName = ConversionPath + "\\AGF_Alarm.c";
            // Advanced conversions use the advanced alarm writer; every other ConversionType uses
            // the plain one, here and in the per-language loop.
            if (ConversionType == Structure.ConversionTypeEnum.Advanced)
                ConversionA_Alarm_Advanced(fName, LanguageIndex);
            else
                ConversionA_Alarm(fName, LanguageIndex);

            // Application Strings
            fName = ConversionPath + "\\AGF_Strings.c";
            ConversionA_AppStrings(fName, LanguageIndex);

            // Multilanguage
            if (IsMultiLanguages && (MultilanguagesConversionType == 0))
            {
                // Mode 0 writes a separate menu, parameter, alarm and string file per language,
                // each name suffixed with the language Code, e.g. Code "EN" gives
                // AGF_MenuDef_EN.c; i selects the translated texts.
                for (int i = 0; i < mcxData.LanguageList.Count; i++)
                {
                    fName = ConversionPath + "\\AGF_MenuDef_" + mcxData.LanguageList[i].Code + ".c";
                    // The per-language files always use the older menu writer, even when
                    // AK2DisplayFormat is set.
                    ConversionA_MenuDef(fName, i);

                    fName = ConversionPath + "\\AGF_Params_" + mcxData.LanguageList[i].Code + ".c";
                    ConversionA_Parameters(fName, i);

                    fName = ConversionPath + "\\AGF_Alarm_" + mcxData.LanguageList[i].Code + ".c";
                    if (ConversionType == Structure.ConversionTypeEnum.Advanced)
                        ConversionA_Alarm_Advanced(fName, i);
                    else
                        ConversionA_Alarm(fName, i);

                    fName = ConversionPath + "\\AGF_Strings_" + mcxData.LanguageList[i].Code + ".c";
                    ConversionA_AppStrings(fName, i);
                }
            }

            // I/O Auto config
            if (ConversionType >= Structure.ConversionTypeEnum.MCXAQ_200)
            {
                // The enclosing test compares enum underlying values, so MCXAQ_200 and every type
                // declared with a higher value also get the I/O priority file.
                fName = ConversionPath + "\\AGF_Wizard_Prio_IO.c";
                ConversionA_IOPriority(fName);
            }

        }


        /// <summary>
        /// Writes a C function CheckVisibilityRules that maps a condition ID to a rule expression:
        /// ID n returns the n-th RuleList entry (1-based), while 0 and any ID beyond the list
        /// return 1. Example: with two rules it emits tests for 1 and 2, and ID 3 falls through to
        /// "return 1". The VIO rules are then appended on the same writer by
        /// WriteVIOVisibilityRules.
        /// </summary>
        private void ConversionA_Visibility(string filename)
        {
            String str = String.Empty;
            System.IO.StreamWriter sw = null;
            // Both collections run outside the try, so an exception thrown by them is not caught
            // by the message box below and propagates to ConversionA.
            CollectAllVisibilityRules();
            CollectAllVIOVisibilityRules();

            try
            {
                //Apro il file per la scrittura
                sw = new System.IO.StreamWriter(filename, false, System.Text.Encoding.UTF8);
                                
                WriteAgfHeaderNote(sw);
                

                //Conversion Visibility conditions
                str = "";
                sw.WriteLine(str);

                str = "// Visibility condition method";
                sw.WriteLine(str);

                str = "long CheckVisibilityRules(long iCondition)";
                sw.WriteLine(str);

                str = "{";
                sw.WriteLine(str);

                // Condition 0 means no rule, so it reports visible; the menu and parameter tables
                // write 0 for entries without a matching rule.
                sw.WriteLine(tabChar + "if (iCondition == 0) return 1;");

                int ruleIdx = 0;
                foreach (string rule in RuleList)
                {
                    ruleIdx++;
                    str = tabChar.ToString() + "if (iCondition == " + ruleIdx.ToString() + ") return " + rule + ";";
                    sw.WriteLine(str);
                }
                str = tabChar.ToString() + "return 1;";
                sw.WriteLine(str);

                //End:
                sw.WriteLine("};");

                str = "";
                sw.WriteLine(str);
                str = "";
                sw.WriteLine(str);

                this.WriteVIOVisibilityRules(sw);

            }
            catch (Exception ex)
            {
                // Errors are only reported here; ConversionA carries on with the next file.
                MessageBox.Show("Visibility Conversion: " + ex.Message, "Attention", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (sw != null)
                    sw.Close();
            }
        }


        /// <summary>
        /// Distinct enum text lists found by CollectAllEnum, each holding the inclusive
        /// StartIndex/EndIndex of its items in EnumTextList. The three lists are instance fields
        /// that are only appended to in this class, so their contents persist across calls on the
        /// same object.
        /// </summary>
        List<ParamTextValue> EnumsList = new List<ParamTextValue>();
        /// <summary>
        /// Flat list of every enum item text, in the order the enums were first met; its index is
        /// the row number of the emitted EnumList table.
        /// </summary>
        List<String> EnumTextList = new List<String>();
        /// <summary>
        /// Kept parallel to EnumTextList with one 0 per item; the EnumList table takes its value
        /// column from TextValuesVoiceList instead.
        /// </summary>
        List<int> EnumValueList = new List<int>();

        

        /// <summary>
        /// Adds each distinct enum text of the active, non-linked parameters, comparing whole
        /// strings, so parameters with identical lists share one range. Example: 'Off;On' then
        /// 'Low;Mid;High' give ranges 0..1 and 2..4; a later 'Off;On' adds nothing, and a repeated
        /// call with the same language adds nothing either. Items are split on ';' only and stored
        /// raw, without the ',' split or 'n=' parsing that SplitEnumList applies.
        /// </summary>
        protected virtual void CollectAllEnum(int IndexLanguage)
        {
            Boolean bFound;
            //Find unique Enum list
            foreach (Parameter p in mcxData.ParamList)
            {
                if (!isParamActive(p))
                    continue;
                if (p.Link >= 0)
                    continue;
                
                
                String TextValues = String.Empty;
                // Whether a parameter is an enum is decided from TextValues even in multilanguage
                // mode, where the text actually stored comes from LanguageTextValueList at
                // IndexLanguage.
                if (p.TextValues != String.Empty)
                {
                    bFound = false;
                    if (!IsMultiLanguages) 
                        TextValues = p.TextValues;
                    else
                        TextValues = p.LanguageTextValueList[IndexLanguage].Description;
                    
                    foreach (ParamTextValue item in EnumsList)
                    {
                        if (TextValues == item.TextValue)
                        { bFound = true; break; }
                    }
                    //Inserisce
                    if (!bFound)
                    {
                        // The new list starts at the current length of EnumTextList, i.e. right
                        // after the previous list's last item.
                        int IndexStart = EnumTextList.Count;
                        ParamTextValue paramTextValue = new ParamTextValue();
                        paramTextValue.TextValue = TextValues;
                        paramTextValue.StartIndex = IndexStart;
                        String[] ss = null;
                        
                        int defValue = 0;
                        ss = paramTextValue.TextValue.Split(new char[] { ';' });
                        foreach (String s in ss)
                        {
                            EnumTextList.Add(s);
                            EnumValueList.Add(defValue);
                        }
                        // EndIndex is inclusive: 3 items starting at 2 give EndIndex 4.
                        paramTextValue.EndIndex = IndexStart + ss.Length - 1;                        
                        EnumsList.Add(paramTextValue);
                    }
                }
            }
        }


        /// <summary>
        /// Returns the EnumsList entry whose text equals this parameter's list, chosen with the
        /// same language rule as CollectAllEnum, or null when none was collected, e.g. for an
        /// inactive or linked parameter.
        /// </summary>
        protected virtual ParamTextValue GetEnumList(int IndexLanguage, Parameter item)
        {
            String strEnumList;
            if (!IsMultiLanguages)
                strEnumList = item.TextValues;
            else
                strEnumList = item.LanguageTextValueList[IndexLanguage].Description;
            //Cerco corrispondenza
            foreach (ParamTextValue p in EnumsList)
            {
                if (strEnumList == p.TextValue)
                {
                    return p;
                }
            }
            return null;

        }


        /// <summary>
        /// Rebuilds an enum list in canonical form: items trimmed and joined with ';', with an 'n='
        /// prefix kept only where the value differs from the item's position. Example: 'Off, On
        /// ,5=Max' splits into Off(0), On(1), Max(5) and becomes 'Off;On;5=Max'. Null or empty
        /// input returns an empty string.
        /// </summary>
        public static string NormalizeEnumList (string EnumList)
        {
            if (EnumList == null || EnumList == "")
                return "";

            System.Collections.Generic.List<ParamTextValue> ret = SplitEnumList(EnumList);

            EnumList = "";
            if (EnumList != null)
            {
                for (int i = 0; i < ret.Count; i++)
                {
                    if (i > 0)
                        EnumList += ";";
                    if (ret[i].StartIndex != i)
                        EnumList += ret[i].StartIndex.ToString() + "=";

                    EnumList += ret[i].TextValue;

                }
            }

            return EnumList;
        }

        /// <summary>
        /// Aligns a translated enum list with its master: the translated items come first, each
        /// with its own 'n=' prefix when needed, and master items beyond the translated count are
        /// appended in master form. Example: master 'Off;On;Auto' and translation 'Spento;Acceso'
        /// give 'Spento;Acceso;Auto'. Either input null or empty returns an empty string.
        /// </summary>
        public static string NormalizeTranslatedEnumList(string MasterEnumList, string EnumList)
        {
            if (EnumList == null || EnumList == "")
                return "";
            if (MasterEnumList == null || MasterEnumList == "")
                return "";

            System.Collections.Generic.List<ParamTextValue> ret = SplitEnumList(MasterEnumList);
            System.Collections.Generic.List<ParamTextValue> ret2 = SplitEnumList(EnumList);

            EnumList = "";


            for (int i = 0; i < ret2.Count; i++)
            {
                if (i >= MasterEnumList.Length)
                    break;
                if (i > 0)
                    EnumList += ";";
                if (ret2[i].StartIndex != i)
                    EnumList += ret2[i].StartIndex.ToString() + "=";
                EnumList += ret2[i].TextValue;

            }

            // Pads from position ret2.Count on with master items; when the translation has as many
            // items as the master or more, this loop adds nothing.
            for (int i = ret2.Count; i < ret.Count; i++)
            {
         
                if (i > 0)
                    EnumList += ";";
                if (ret[i].StartIndex != i)
                    EnumList += ret[i].StartIndex.ToString() + "=";
                EnumList += ret[i].TextValue;

            }

            return EnumList;
        }

        /// <summary>
        /// Splits on both ';' and ','; a part 'n=text' takes value n, any other part takes its
        /// position among all parts. Positions count every part, so '5=Max;Next' gives Next the
        /// value 1, not 6, and 'A;;B' keeps an empty item at 1.
        /// </summary>
        public static System.Collections.Generic.List<ParamTextValue> SplitEnumList(string EnumList)
        {
            System.Collections.Generic.List<ParamTextValue> paramTextValueList = new System.Collections.Generic.List<ParamTextValue>();          

            if (EnumList == null || EnumList == "")
                return paramTextValueList;

            string[] ss = null;
            ss = EnumList.Split(new char[] { ';', ',' }); //in 2.3 usava ',' al posto di ';'

            for (int i = 0; i < ss.Length; i++)
            {
                string[] check = ss[i].Split(new char[] { '=' });
                ParamTextValue paramTextValue = new ParamTextValue();
                if (check.Length == 2) // CUSTOM VALUE As: 3 = TXT
                {
                    // A non-numeric left side makes Convert.ToInt32 throw FormatException, which
                    // this method does not catch. A part with two '=' signs goes to the else
                    // branch and keeps its whole text.
                    int customVal = Convert.ToInt32(check[0]);
                    paramTextValue.StartIndex = customVal;
                    paramTextValue.TextValue = check[1].Trim();
                }
                else
                {
                    paramTextValue.StartIndex = i;
                    paramTextValue.TextValue = ss[i].Trim();
                }
                paramTextValueList.Add(paramTextValue);
            }
            return paramTextValueList;
        }


        /// <summary>
        /// Writes AGF_Params_UI.c: unit #defines, the TParamsField struct, one ParamField row per
        /// active non-linked entry of ParamAndStatusVarList, the EnumList table and modbusdecl
        /// lines. Runs only in resource-file multilanguage mode; otherwise the empty branch leaves
        /// the file untouched. ParamField row numbers are what GetParamFieldIndex returns and what
        /// ConversionA_MenuDef_New stores in ParamIndexList, so the row filter here and there must
        /// stay identical.
        /// </summary>
        private void ConversionA_Parameters_New(string filename, int IndexLanguage)
        {
            String str = String.Empty;
            System.IO.StreamWriter sw = null;
            String tab = "    ";
            Boolean MinIsIndex = false;
            Boolean MaxIsIndex = false;
            int i = 0;

            //Written only for multilanguage conversion with separate resource files
            if (!IsMultiLanguages || (MultilanguagesConversionType == 0))
            {
            }
            else
            { 
                try
                {            
                    //Fill Enumeration List
                    CollectAllEnum(IndexLanguage);

                    sw = new System.IO.StreamWriter(filename, false, System.Text.Encoding.UTF8);
                    WriteAgfHeaderNote(sw);


                    sw.WriteLine("");
                    sw.WriteLine("//Unit definitions");
                    int j, k;
                    foreach (MeasurementUnit u in this.MUnits)
                    {
                        // Each unit becomes one #define: its name padded to 34 columns, its Index
                        // right-aligned in 3, then its description as a comment.
                        str = "#define " + u.Name;
                        str = str.PadRight(34);
                        str += u.Index.ToString().PadLeft(3);
                        str += "    // " + u.Descr;

                        sw.WriteLine(str);
                    }
                    sw.WriteLine("");
                    sw.WriteLine("");


                    
                    // The struct text is emitted as is; its accessor masks decode the Opt literal
                    // that each row builds further down.
                    sw.WriteLine("struct TParamsField  {");
                    sw.WriteLine("  unsigned short VarPtr;        // Index of variable (modbus index, 0-based)");
                    sw.WriteLine("  String         Code(3);       // Code of variable (3 character code used on led display)");
                    sw.WriteLine("  unsigned short DescrID;       // Variable description");
                    sw.WriteLine("  long           Min;           // Minimum value of variable (if VMin=1, this is the index of the parameter that contains the value)");
                    sw.WriteLine("  long           Max;           // Maximum value of variable (if VMin=1, this is the index of the parameter that contains the value)");
                    sw.WriteLine("  long           Default;       // Maximum value of variable (if VMin=1, this is the index of the parameter that contains the value)");
                    sw.WriteLine("  unsigned short Opt;           // NoOfDecimals(bit 0 1) Writeble(2) WritableInOn(3) VMin(4) VMax(5) ReadLevel(6 7 8) WriteLevel(9 10 11) Reserved(12 13 14 15)");
                    sw.WriteLine("  unsigned char  UnitID;");
                    sw.WriteLine("  unsigned char  Type;");
                    sw.WriteLine("  byte           RuleId;");
                    sw.WriteLine("");
                    sw.WriteLine("  char           NoOfDecimals() {");
                    sw.WriteLine("      unsigned short tmp;");
                    sw.WriteLine("      tmp = (Opt & 0xC000);");
                    sw.WriteLine("      return tmp>>14; ");
                    sw.WriteLine("  }");
                    sw.WriteLine("");
                    sw.WriteLine("  char           Writeable() {");
                    sw.WriteLine("      unsigned short tmp;");
                    sw.WriteLine("      tmp = (Opt & 0x2000);");
                    sw.WriteLine("      return tmp>>13; ");
                    sw.WriteLine("  }");
                    sw.WriteLine("");
                    sw.WriteLine("  char           WritableInOn() {");
                    sw.WriteLine("      unsigned short tmp;");
                    sw.WriteLine("      tmp = (Opt & 0x1000);");
                    sw.WriteLine("      return tmp>>12; ");
                    sw.WriteLine("  }");
                    sw.WriteLine("");
                    sw.WriteLine("  char           VMin() {");
                    sw.WriteLine("      unsigned short tmp;");
                    sw.WriteLine("      tmp = (Opt & 0x800);");
                    sw.WriteLine("      return tmp>>11; ");
                    sw.WriteLine("  }");
                    sw.WriteLine("");
                    sw.WriteLine("  char           VMax() {");
                    sw.WriteLine("      unsigned short tmp;");
                    sw.WriteLine("      tmp = (Opt & 0x400);");
                    sw.WriteLine("      return tmp>>10; ");
                    sw.WriteLine("  }");
                    sw.WriteLine("");
                    sw.WriteLine("  char           ReadLevel() {");
                    sw.WriteLine("      unsigned short tmp;");
                    sw.WriteLine("      tmp = (Opt & 0x300);");
                    sw.WriteLine("      return tmp>>8; ");
                    sw.WriteLine("  }");
                    sw.WriteLine("");
                    sw.WriteLine("  char           WriteLevel() {");
                    sw.WriteLine("      unsigned short tmp;");
                    sw.WriteLine("      tmp = (Opt & 0xc0);");
                    sw.WriteLine("      return tmp>>6; ");
                    sw.WriteLine("  }");
                    sw.WriteLine("  long           RW() {");
                    sw.WriteLine("      // RW: 0=R/W, 1=R/O, 2=Writable when unit is off");
                    sw.WriteLine("      if (WriteLevel > 3)");
                    sw.WriteLine("        return 1;");
                    sw.WriteLine("      else if (WritableInOn())");
                    sw.WriteLine("        return 2;");
                    sw.WriteLine("      else");
                    sw.WriteLine("        return 0;");
                    sw.WriteLine("  }");
                    sw.WriteLine("");
                    sw.WriteLine("  long           Dec1() {");
                    sw.WriteLine("      // RW: 0=R/W, 1=R/O, 2=Writable when unit is off");
                    sw.WriteLine("      if (NoOfDecimals() == 1)");
                    sw.WriteLine("        return 1;");
                    sw.WriteLine("      else");
                    sw.WriteLine("        return 0;");
                    sw.WriteLine("  }");
                    sw.WriteLine("");
                    sw.WriteLine("};");
                    sw.WriteLine("");
                    sw.WriteLine("");
                    sw.WriteLine("// Params fields table");
                    sw.WriteLine("const TParamsField ParamField[] = ");
                    sw.WriteLine("{");
                    j = 0;
                    // Same filter and order as GetParamFieldIndex, so j is the value other tables
                    // use to refer to this parameter.
                    foreach (Parameter p in ParamAndStatusVarList)
                    {
                        if (!isParamActive(p))
                            continue;
                        if (p.Link >= 0)
                            continue;


                        

                        str = tab.ToString() + "/*" + j.ToString().PadLeft(4) + " */ ";
                        j++;
                        str = str + "{ " + p.VariableName + "_MBAddr, \"" + p.Label + "\",";

                        // FindIndex returns -1 when no voice entry has this ParamID; indexing with
                        // -1 then throws, the catch shows the message and the rest of the file is
                        // not written.
                        i = ParamVoiceList.FindIndex(delegate(VoiceElem vElem) { return vElem.RefID == p.ParamID; });
                        str = str + ParamVoiceList[i].VoiceID.ToString("0") + ",";

                        // Enum parameters store their inclusive item range in EnumList as Min and
                        // Max, or 0,0 when no collected list matches; VMin/VMax are cleared
                        // because these are not parameter references.
                        if (p.TextValues != string.Empty)
                        {
                            MinIsIndex = false;
                            MaxIsIndex = false;
                            ParamTextValue paramTextValue = GetEnumList(IndexLanguage, p);
                            if (paramTextValue != null)
                            {
                                str = str + paramTextValue.StartIndex.ToString() + ",";
                                str = str + paramTextValue.EndIndex.ToString() + ",";
                            }
                            else
                            {
                                str = str + (0).ToString() + ",";
                                str = str + (0).ToString() + ",";
                            }
                        }
                        else
                        {
                            // When ParamValToText reports that the limit refers to another
                            // parameter, the name from GetParamIdName replaces the number and the
                            // VMin/VMax bit is set below.
                            string sMin = ParamValToText(p.Min, p.Unit, p.Decimals, out MinIsIndex);
                            if (MinIsIndex)
                                sMin = GetParamIdName(p.Min);
                            str = str + sMin + ",";


                            string sMax = ParamValToText(p.Max, p.Unit, p.Decimals, out MaxIsIndex);
                            if (MaxIsIndex)
                                sMax = GetParamIdName(p.Max);
                            str = str + sMax + ",";

                        }

                        Boolean isIndex;
                        // The default is written as returned; its index flag is not used.
                        string sDef = ParamValToText(p.DefaultValue, p.Unit, p.Decimals, out isIndex);
                        str = str + sDef + ",";

                        // Builds the Opt literal most significant bit first: two decimal bits,
                        // writable, writable-when-on, VMin, VMax, the level bits from
                        // ConvertLevelToBitString and six zero bits. Example: 2 decimals, RW not
                        // 1, WritebleInOn true and plain limits give '0b101100', then the level
                        // bits and '000000'. Decimals outside 0..3 add no bits and shorten the
                        // literal.
                        str = str + "0b";
                        if (p.Decimals == 0)
                            str = str + "00";
                        else if (p.Decimals == 1)
                            str = str + "01";
                        else if (p.Decimals == 2)
                            str = str + "10";
                        else if (p.Decimals == 3)
                            str = str + "11";
                        //Writable
                        if (p.RW == 1)
                            str = str + "0";
                        else
                            str = str + "1";

                        //Writable in on
                        if (p.WritebleInOn)
                            str = str + "1";
                        else
                            str = str + "0";

                        //VMin, VMax
                        if (MinIsIndex)
                            str = str + "1";
                        else
                            str = str + "0";
                        if (MaxIsIndex)
                            str = str + "1";
                        else
                            str = str + "0";


                        //Level : stringa, la trasformo in binario
                        str = str + LevelEnum.ConvertLevelToBitString(p.Level);

                        //Reserved
                        str = str + "000000,";


                        // Enums use UNITS_ENUM; other parameters match their unit description
                        // against MUnits ignoring case, falling back to the first unit when none
                        // matches.
                        if (p.TextValues != string.Empty)
                            str = str + "UNITS_ENUM,";
                        else
                        {
                            MeasurementUnit mu = MUnits.Find(x => x.Descr.ToUpper() == p.Unit.ToUpper());
                            if (mu == null)
                                mu = MUnits[0];
                            str = str + mu.Name + ",";
                        }

                        str = str + TypeEnum.GetDefine(p.VarType);
                        str = str + ",";

                        // RuleId is the 1-based position of the first RuleList entry equal to the
                        // visibility text, matching CheckVisibilityRules; 0 means no rule or no
                        // match and reads as visible.
                        int indexRule = 0;
                        int idx = 0;
                        if (p.Visibility != null && p.Visibility != String.Empty)
                        {
                            foreach (string item in RuleList)
                            {
                                idx++;
                                if (item == p.Visibility)
                                {
                                    indexRule = idx;
                                    break;
                                }
                            }
                        }

                        str = str + indexRule.ToString() + "},";

                        // Always true inside this method; the parameter's translated description
                        // becomes a trailing comment.
                        if (this.IsMultiLanguages && (MultilanguagesConversionType > 0))
                        {
                            str = str + tab.ToString() + "// " + p.LanguageDescriptionList[IndexLanguage].Description;
                        }
                        sw.WriteLine(str);
                    }
                    str = "};";
                    sw.WriteLine(str);
                    sw.WriteLine("");
                    sw.WriteLine("");
                    sw.WriteLine("struct TEnumListItem  {");
                    sw.WriteLine("  long Value;                 // value of this enum.");
                    sw.WriteLine("  unsigned short DescrID;     // pointer to language file. Description of this enum item.");
                    sw.WriteLine("};");
                    sw.WriteLine("");
                    sw.WriteLine("// Enumeration Table");
                    sw.WriteLine("const TEnumListItem EnumList[] =");
                    sw.WriteLine("{");
                    // Walks EnumTextList, whose index i must line up with TextValuesVoiceList for
                    // the value and text ID columns. k follows the enum groups: a blank line is
                    // written when EnumsList[k].StartIndex equals i, and k advances while i has
                    // reached that group's EndIndex. Example: ranges 0..1 and 2..4 give blank
                    // lines before items 0 and 2.
                    i = 0;
                    k = 0;
                    foreach (String item in EnumTextList)
                    {
                        if (EnumsList[k].StartIndex == i)
                            sw.WriteLine("");
                        str = tab.ToString() + "/*" + i.ToString().PadLeft(4) + " */ {";
                        str = str + TextValuesVoiceList[i].Value.ToString() + ",";
                        str = str + TextValuesVoiceList[i].VoiceID.ToString("0") + "},";
                        str = str + tab.ToString() + "// " + item;
                        i++;
                        while (k < EnumsList.Count - 1 && i >= EnumsList[k].EndIndex)
                            k++;
                        sw.WriteLine(str);
                    }
                    str = "};";
                    sw.WriteLine(str);

                    // The modbus declarations sit in the #else branch, so they are compiled only
                    // when MMI_APP is not defined.
                    str = "#ifdef MMI_APP";
                    sw.WriteLine(str);
                    str = "#else";
                    sw.WriteLine(str);
                    str = "// Params export modbus/canbus table";
                    sw.WriteLine(str);
              
                    // This loop filters differently from the ParamField rows: it skips status
                    // variables and linked parameters and keeps those valid for their Dependence,
                    // without the isParamActive check.
                    foreach (Parameter p in ParamAndStatusVarList)
                    {
                        if (p.StatusVarSelected)
                            continue;
                        if (p.Link >= 0)
                            continue;

                        if (UsefulFunctions.IsValidForDependence(mcxData, p.Dependence))
                        {
                            string access = "modbusRW";
                            // Disabled parameters and those with RW == 1 are declared modbusR; all
                            // others modbusRW.
                            if (!p.Enabled || p.RW == 1)
                                access = "modbusR";
                            str = "modbusdecl(ModbusTable, " + access + ", " + p.VariableName + "_MBAddr, " + p.VariableName + ");";
                            sw.WriteLine(str);
                        }
                    }

                    str = "#endif";
                    sw.WriteLine(str);
                    sw.WriteLine("");




                }
                catch (Exception ex)
                {
                    MessageBox.Show("Parameter List Conversion: " + ex.Message, "Attention", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    if (sw != null)
                        sw.Close();
                }
            }
        }

        /// <summary>
        /// Writes AGF_MenuDef.c in the newer layout, in resource-file multilanguage mode only. Pass
        /// 1 classifies menus by their child parameters, pass 2 builds newMenuList with each
        /// parent's children grouped together, and pass 3 fills each submenu's child range. The
        /// writer then emits menu #defines, ParamIndexList (ParamField row numbers) and the
        /// MenuList table, where TEMPLATE_ID_PARAM_INDEX_LIST entries point into ParamIndexList and
        /// all others point into MenuList itself.
        /// </summary>
        private void ConversionA_MenuDef_New(string filename, int IndexLanguage)
        {
            String str = String.Empty;
            System.IO.StreamWriter sw = null;
            String tab = "    ";
            Boolean hasChild, hasValidChild;
            int StartIndex = 0, EndIndex = 0;
            const int TEMPLATE_ID_SUBMENU = 0;
            // These values match the TEMPLATE_ID_* #defines written into the file; some tests
            // below use the literal 114 directly.
            const int TEMPLATE_ID_PARAM_INDEX_LIST = 114;
            List<MenuGroup> newMenuList = new List<MenuGroup>();
            List<MenuGroup> noChildMenuList = new List<MenuGroup>();
            List<MenuGroup> onlyVariableMenuList = new List<MenuGroup>();
            
            int idx;



            if (!IsMultiLanguages || (MultilanguagesConversionType == 0))
                return;

            try
            {
                newMenuList.Clear();
                noChildMenuList.Clear();
                onlyVariableMenuList.Clear();
                
      
                /// 1. Try find what MenuID has no Child --> TemplateID Links to Params
                /// 2. Try find what MenuID has only Parameters and no SubMenu: this case is like a special case of link 
                ///    possibility of extension and change (MenuID --> VariableList: only read variable adding) 
                /// 3. Every Node has a ParentID.                               
                foreach (MenuElement item in mcxData.MenuList)
                {
                    if (!isMenuActive(item))
                        continue;

                    // Pass 1. idx counts the active entries of ParamAndStatusVarList seen so far,
                    // so StartIndex/EndIndex become the first and last such positions among this
                    // menu's active children; 10000 marks "none yet".
                    hasChild = false;
                    hasValidChild = false;
                    StartIndex = 10000;
                    EndIndex = 0;
                    idx = 0;
                    foreach (Parameter parItem in ParamAndStatusVarList) 
                    {
                        bool isValid = isParamActive(parItem);

                        if (parItem.ParentID == item.MenuID)
                        {
                            hasChild = true;

                            if (isValid)
                            {
                                hasValidChild = true;
                                if (idx < StartIndex)
                                    StartIndex = idx;
                                if (idx > EndIndex)
                                    EndIndex = idx;
                            }
                        }
                        if (isValid)
                        {
                            idx++;
                        }
                    }

                    MenuGroup mg = new MenuGroup();
                    mg.MenuID = item.MenuID;
                    mg.Label = item.Label;
                    mg.Description = item.Description;
                    mg.LanguageDescriptionList = item.LanguageDescriptionList;
                    mg.Level = item.Level;
                    mg.ParentID = item.ParentID;
                    mg.CodeID = item.OutCodeID;
                    mg.CodeDefine = item.OutCodeRef;
                    mg.StartIndex = 0;
                    mg.EndIndex = 0;

                    // A menu with at least one active child parameter becomes a parameter list; a
                    // menu with no child parameters at all is a submenu candidate; a menu whose
                    // child parameters are all inactive lands in neither list and is dropped in
                    // pass 2.
                    if (hasChild && hasValidChild)
                    {
                        // 114 is TEMPLATE_ID_PARAM_INDEX_LIST.
                        mg.CodeID = 114;                       
                        mg.StartIndex = StartIndex;
                        mg.EndIndex = EndIndex;
                        onlyVariableMenuList.Add(mg);
                    }
                    else if (!hasChild)
                    {
                        noChildMenuList.Add(mg);
                    }
                }


                //add First menu element directly to newMenuList
                MenuGroup mg1 = new MenuGroup();
                // The copy of MenuList[0] goes first as the root; an empty MenuList makes this
                // throw and the catch aborts the file. Its Visibility stays null, so its rule ID
                // is 0.
                mg1.MenuID = this.mcxData.MenuList[0].MenuID;
                mg1.Label = this.mcxData.MenuList[0].Label;
                mg1.Description = this.mcxData.MenuList[0].Description;
                mg1.LanguageDescriptionList = mcxData.MenuList[0].LanguageDescriptionList;
                mg1.Level = mcxData.MenuList[0].Level;
                mg1.ParentID = mcxData.MenuList[0].ParentID;
                mg1.CodeID = mcxData.MenuList[0].OutCodeID;
                mg1.CodeDefine = mcxData.MenuList[0].OutCodeRef;
                mg1.VariableName = mcxData.MenuList[0].VariableName;
                mg1.StartIndex = 0;
                mg1.EndIndex = 0;
                newMenuList.Add(mg1);

                // Pass 2. For each menu in MenuList order its children are appended together, so
                // all children of one parent are contiguous in newMenuList, which pass 3 relies
                // on. Only children found in a pass-1 list are added, so inactive menus never
                // appear.
                foreach (MenuElement item in mcxData.MenuList)
                {
                    foreach (MenuElement item2 in mcxData.MenuList)
                    {
                        if (item2.ParentID == item.MenuID)
                        {
                            MenuGroup mg = new MenuGroup();
                            mg.MenuID = item2.MenuID;
                            mg.Label = item2.Label;
                            mg.Description = item2.Description;
                            mg.LanguageDescriptionList = item2.LanguageDescriptionList;
                            mg.VariableName = item2.VariableName;

                            // Active children keep their Level only if IsLanguageInList accepts
                            // them; otherwise Level 4, which the Opt encoding below writes as
                            // '11'.
                            if (isMenuActive(item2))
                            {
                                if (ConversionBasic.IsLanguageInList(IsMultiLanguages, mcxData.CompileData.LanguageMenuName,
                                                                     mcxData.LanguageList, mcxData.CompileData.FirstLanguageID,
                                                                     item2.OutCodeID, item2.VariableName))
                                    mg.Level = item2.Level;
                                else
                                    mg.Level = 4;
                            }
                            else
                                mg.Level = 4;

                            mg.ParentID = item2.ParentID;
                            mg.CodeID = item2.OutCodeID;
                            mg.CodeDefine = item2.OutCodeRef;
                            mg.StartIndex = 0;
                            mg.EndIndex = 0;
                            mg.Visibility = item2.Visibility;

                            Boolean foundWithParam = false;
                            foreach (MenuGroup item3 in noChildMenuList)
                            {
                                if (mg.MenuID == item3.MenuID)
                                {                                   
                                    mg.CodeID = item3.CodeID;
                                    mg.CodeDefine = item3.CodeDefine;
                                    // A menu without child parameters is always written as a
                                    // submenu, even if its own OutCodeID is 114.
                                    if (mg.CodeID == TEMPLATE_ID_PARAM_INDEX_LIST)
                                        mg.CodeID = TEMPLATE_ID_SUBMENU; //this is not TEMPLATE_ID_PARAM_INDEX_LIST, is list of Child submenu
                                    mg.StartIndex = 0;
                                    mg.EndIndex = 0;
                                    foundWithParam = true;
                                    break;

                                }
                            }

                            if (!foundWithParam)
                            {
                                Boolean bFound2 = false;
                                foreach (MenuGroup item3 in onlyVariableMenuList)
                                {
                                    if (mg.MenuID == item3.MenuID)
                                    {
                                        bFound2 = true;
                                        StartIndex = item3.StartIndex;
                                        EndIndex = item3.EndIndex;
                                        break;
                                    }
                                }

                                if (bFound2)
                                {
                                    if (StartIndex != -1 && EndIndex != -1)
                                    {
                                        mg.CodeID = TEMPLATE_ID_PARAM_INDEX_LIST;
                                        mg.StartIndex = StartIndex;
                                        mg.EndIndex = EndIndex;
                                        newMenuList.Add(mg);
                                    }
                                }
                            }
                            else
                            {
                                newMenuList.Add(mg);
                            }
                        }
                    }
                }

                //Calculate Parent_Item_List (one scan in ascending order!)
                //It's a pubblish/subscribe algorithm, for every item calculate StartIndex of Child
                for (int i = 0; i < newMenuList.Count; i++)
                {
                    // Pass 3. Entries other than parameter lists get the range of their children:
                    // start is the first position whose ParentID equals this MenuID, end is start
                    // plus count minus one. Example: root ID 1 with children at positions 1 and 2
                    // gets 1..2; an entry with no children gets 0..-1, written as length 0.
                    // StartIndex 0 doubles as "not found yet", which works while the root at
                    // position 0 is never counted as a child.
                    if (newMenuList[i].CodeID == 114)
                        continue;

                    StartIndex = 0;
                    EndIndex = 0;
                    int cont = 0;
                    int k;
                    for (k = 0; k < newMenuList.Count; k++)
                    {
                        if (newMenuList[i].MenuID == newMenuList[k].ParentID)
                        {
                            if (StartIndex == 0)
                                StartIndex = k;
                            cont++;
                        }
                    }
                    if (cont > 0)
                    {
                        newMenuList[i].StartIndex = StartIndex;
                        newMenuList[i].EndIndex = StartIndex + cont - 1;
                    }
                    else
                    {
                        newMenuList[i].StartIndex = 0;
                        newMenuList[i].EndIndex = -1;
                    }
                }





                //Write MENU defines
                //--------------------
                //-                 --
                //--------------------
                sw = new System.IO.StreamWriter(filename, false, System.Text.Encoding.UTF8);

                WriteAgfHeaderNote(sw);

                sw.WriteLine("");

                // Each menu with a VariableName gets a #define of its position k, which is its row
                // in the MenuList table written below.
                for (int k = 0; k < newMenuList.Count; k++)
                {
                    MenuGroup mg = newMenuList[k];
                    if (mg.VariableName != null && mg.VariableName != "")
                        sw.WriteLine("#define " + mg.VariableName.PadRight(40) + " " + k.ToString().PadLeft(3) + " // " + mg.Description);
                }
                sw.WriteLine("");

                str = "";
                sw.WriteLine(str);
                sw.WriteLine("#define TEMPLATE_ID_SUBMENU               0");
                sw.WriteLine("#define TEMPLATE_ID_PARAM_INDEX_LIST      114");
                sw.WriteLine("#define TEMPLATE_ID_VARIABLE_LIST         115");
                sw.WriteLine("");

                //Write Index List
                sw.WriteLine("struct TParamIndex {");
                sw.WriteLine("  unsigned short Index;");
                sw.WriteLine("};");
                sw.WriteLine("");
                sw.WriteLine("const TParamIndex ParamIndexList[] = {");
                // For each parameter-list menu the pass-1 range is replaced by a global range in
                // ParamIndexList, whose values are ParamField rows from GetParamFieldIndex.
                // Parameters come from mcxData.ParamList in order, skipping those invalid for
                // their Dependence; a linked parameter is resolved to its Link target, and targets
                // not found among ParamField rows (index -1) are skipped.
                int ParamIndexListLen = 0;
                int indexParamIndexListLen = 0;// progressive numering
                foreach (MenuGroup item in newMenuList)
                {
                    if (item.CodeID == TEMPLATE_ID_PARAM_INDEX_LIST)
                    {
                        item.StartIndex = ParamIndexListLen; // Global start index for PARAM_INDEX_LIST                
                        bool first = true;

                        foreach (Parameter par in mcxData.ParamList)
                        {
                            if (par.ParentID == item.MenuID)
                            {                                
                                Parameter p = par;                                
                                int index = -1;
                                
                                if (!UsefulFunctions.IsValidForDependence(mcxData, p.Dependence))
                                    continue;

                                // The out argument replaces p with the resolved parameter, so the
                                // comment line shows the link target's label and description.
                                if (p.Link >= 0)
                                    index = GetParamFieldIndex(mcxData, p.Link, out p);
                                else
                                    index = GetParamFieldIndex(mcxData, p.ParamID, out p);
                                
                                if (index != -1)
                                {
                                    if (first)
                                    {
                                        sw.WriteLine(tab + "// " + item.Description);
                                        first = false;
                                    }

                                    str = tab.ToString() + "/*" + indexParamIndexListLen.ToString().PadLeft(4) + " */ ";
                                    indexParamIndexListLen++;
                                    str = str + "{" + index.ToString().PadLeft(4) + "}, ";
                                    str = str + " // " + p.Label + " - " + p.Description;

                                    sw.WriteLine(str);
                                    ParamIndexListLen++;
                                }
                            }
                        }
                        // If no row was written for this menu, EndIndex ends one below StartIndex
                        // and the MenuList row gets length 0; e.g. start 5 gives end 4.
                        item.EndIndex = ParamIndexListLen - 1; // Global stop index for PARAM_INDEX_LIST
                        sw.WriteLine("");
                    }
                }
                sw.WriteLine("};");
                sw.WriteLine("");


                sw.WriteLine("");
                sw.WriteLine("");
                sw.WriteLine("struct TMenu {");
                sw.WriteLine("  String         Code(3);");
                sw.WriteLine("  unsigned short DescrID;");
                sw.WriteLine("  unsigned short MenuListStart;");
                sw.WriteLine("  unsigned short MenuListLen;");
                sw.WriteLine("  unsigned short TemplateID;");
                sw.WriteLine("  byte           Opt;");
                sw.WriteLine("  char           Visibility;");
                sw.WriteLine("");
                // Level() reads the top two bits of the 8-bit Opt, where each row places its two
                // level bits ahead of six zero bits.
                sw.WriteLine("  char           Level() {");
                sw.WriteLine("      return (Opt & 0xC0)>>6; ");
            


                str = "  }";
                sw.WriteLine(str);
                sw.WriteLine("};");

                str = "";
                sw.WriteLine(str);

                str = "const TMenu MenuList[] =";
                sw.WriteLine(str);

                str = "{";
                sw.WriteLine(str);

                str = "//  /* ID */  Code, DescrID, Start, Len, TemplateID, Opt, Visibility";
                sw.WriteLine(str);
                // Row j is the same position used by the #defines and by the children ranges
                // computed in pass 3.
                for (int j = 0; j < newMenuList.Count; j++)
                {
                    MenuGroup item = newMenuList[j];
                    str = "/*" + j.ToString().PadLeft(3) + " */ ";
                    str = str + "{\"" + item.Label + "\",";

                    //filling
                    int index = this.MenuVoiceList.FindIndex(vElem => vElem.RefID == item.MenuID);
                    // A menu without a MenuVoiceList entry gets DescrID -1.
                    if (index < 0)
                        str += "-1,";
                    else
                        str = str + this.MenuVoiceList[index].VoiceID.ToString("0") + ",";


                    // For parameter lists start and length address ParamIndexList; for other
                    // entries they address the children's rows in MenuList. The 0..-1 "no
                    // children" range is written as length 0.
                    str = str + item.StartIndex.ToString() + ",";
                    if (item.StartIndex == 0 && item.EndIndex < 0)
                        str = str + (0).ToString() + ",";
                    else
                        str = str + (item.EndIndex - item.StartIndex + 1).ToString() + ",";

                    // 0 and 114 are written by name, other non-negative IDs as numbers; a negative
                    // ID uses the CodeDefine text, or 0 when that is empty.
                    if (item.CodeID >= 0)
                    {
                        if (item.CodeID == TEMPLATE_ID_SUBMENU)
                            str += "TEMPLATE_ID_SUBMENU,";
                        else if (item.CodeID == TEMPLATE_ID_PARAM_INDEX_LIST)
                            str += "TEMPLATE_ID_PARAM_INDEX_LIST,";
                        else
                            str = str + item.CodeID.ToString() + ",";
                    }
                    else
                    {
                        if (item.CodeDefine == String.Empty)
                        {
                            str += "0,";
                        }
                        else
                        {
                            str = str + item.CodeDefine + ",";
                        }
                    }


                    //Level : stringa, la trasformo in binario
                    str = str + "0b";
                    // Levels 0, 1 and 2 map to 00, 01 and 10; any other value, including the 4 set
                    // in pass 2, maps to 11.
                    if (item.Level == 0)
                        str = str + "00";
                    else if (item.Level == 1)
                        str = str + "01";
                    else if (item.Level == 2)
                        str = str + "10";
                    else
                        str = str + "11";

                    //Riservati
                    str = str + "000000,";

                    // Same 1-based RuleList lookup as the parameter table, so the ID matches
                    // CheckVisibilityRules; 0 when no rule applies.
                    int indexRule = 0;
                    int ruleIdx = 0;
                    if (item.Visibility != null && item.Visibility != String.Empty)
                    {
                        foreach (string rule in RuleList)
                        {
                            ruleIdx++;
                            if (rule == item.Visibility)
                            {
                                indexRule = ruleIdx;
                                break;
                            }
                        }
                    }

                    str = str + indexRule.ToString() + "},";
                    // The trailing comment uses the description in the requested language, so
                    // LanguageDescriptionList needs an entry at IndexLanguage.
                    str = str + tab.ToString() + "//" + item.LanguageDescriptionList[IndexLanguage].Description;

                    str = tab.ToString() + str;
                    sw.WriteLine(str);
                }
                str = "";
                sw.WriteLine(str);
                str = "};";
                sw.WriteLine(str);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Menu Conversion: " + ex.Message, "Attention", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (sw != null)
                    sw.Close();
            }
        }

        /// <summary>
        /// Returns the ParamField row of paramID by counting only active, non-linked entries of
        /// ParamAndStatusVarList, the same filter ConversionA_Parameters_New uses for rows; returns
        /// -1 with p null when the ID is not among them.
        /// </summary>
        private int GetParamFieldIndex(EldaNixData mcxData, int paramID, out Parameter p)
        {
            int index = 0;
            foreach (Parameter par in this.ParamAndStatusVarList)
            {
                if (!isParamActive(par))
                    continue;

                if (par.Link >= 0)
                    continue;

                if (par.ParamID == paramID)
                {
                    p = par;
                    return index;
                }
                index++;
            }
            p = null;
            return -1;
        }
    }
}
