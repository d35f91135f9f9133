/*
 * Exports the project data in EldaNixData as an XML variable template. SaveMCXWeb opens an
 * indented writer, writes an AppInfo header, then writes one Var element per exported item through
 * SetTemplateInfo, in a fixed order: parameters, analog inputs, digital inputs, digital outputs,
 * analog outputs, alarms and status variables. getFullGroup rebuilds a parameter's menu path for
 * its group list, isHiddenVar drops addresses inside the configured hidden ranges, and Utils1
 * looks up IO descriptions. The thread culture is switched to en-US for the whole export and
 * restored afterwards, with OrigCultureInfo holding the saved culture.
 */
using System;
using System.IO;
using System.Globalization;
using System.Web;
using System.Collections.Specialized;
using static EldaNix.NetBiterTemplate;


namespace EldaNix
{
	using System.Threading;
	
	/// <summary>
	/// Holds the export settings in Config and the culture saved during an export; its writing
	/// methods all take a caller-supplied StreamWriterIndented.
	/// </summary>
	public class MCXWebTemplate
	{
        /// <summary>
        /// Export settings read during SaveMCXWeb: the base register index for each IO kind, the
        /// HideVars address ranges and the ExportAlarmsAsPackedArray switch.
        /// </summary>
        public NetBiterTemplateConfig Config = new NetBiterTemplate.NetBiterTemplateConfig();
        public bool TranslatePaScale = false;      
        public bool Pack = false;

        /// <summary>
        /// Culture that was in effect before SaveMCXWeb switched to en-US. The finally block of
        /// SaveMCXWeb restores it, and TranslateParamValToText also reads it, so it has no value
        /// until an export has started.
        /// </summary>
        System.Globalization.CultureInfo OrigCultureInfo;

		/// <summary>
		/// Turns each space into an underscore, then HTML-encodes the result; for example, "Set
		/// point" becomes "Set_point".
		/// </summary>
		public string RemoveSpaceMCXWeb(string txt)
		{
			string r=txt;
			//Regulas: eliminar los espacios y anadir codigo HTML
			r=r.Replace(" ","_");
			r=HttpUtility.HtmlEncode(r);
			return r;
		}

        /// <summary>
        /// Category of a template variable; its numeric value is written as VarCat, so an alarm
        /// gives 3.
        /// </summary>
        public enum en_TypeInformation
        {
            en_Parameters = 1,
            en_IO = 2,
            en_Alarm = 3,
            en_StatusVar = 4
        };

        

		/// <summary>
		/// Prepares a limit or default value for the template: percent signs and degree signs are
		/// URL-escaped, commas become dots, and then the text is HTML-encoded. For example, "12,5°"
		/// gives "12.5%C2%B0".
		/// </summary>
		public string Translate2MCXWeb(string txt)
		{
            string r=txt;
            // This replacement must run before the degree replacement; run afterwards, it would
            // turn the inserted %C2%B0 into %25C2%25B0.
            r = r.Replace("%", "%25");
            r = r.Replace("°","%C2%B0");
            r = r.Replace(",",".");
            r = HttpUtility.HtmlEncode(r);
       		return r;
		}

		/// <summary>
		/// Writes a semicolon-separated list as XML-escaped VarEnum entries, so "Off;On" gives two
		/// entries. An empty string gives the self-closing &lt;VarEnumList/&gt;, and a piece
		/// between two adjacent semicolons still becomes an empty VarEnum element.
		/// </summary>
		public void WriteEnumTextValue(Utils1.StreamWriterIndented sw, string TextValues)
		{
			if(TextValues.Length>0)
			{
				string[] split = TextValues.Split(new char[] {';'});
				sw.Write("<VarEnumList>");
				for (int i = 0; i<split.Length; i++)
				{
					if(i==split.Length-1)
						sw.Write("<VarEnum>" + System.Security.SecurityElement.Escape(split[i]) + "</VarEnum>");
					else
						sw.Write("<VarEnum>" + System.Security.SecurityElement.Escape(split[i]) + "</VarEnum>");
				}
				sw.Write("</VarEnumList>");
			}
			else
				sw.Write("<VarEnumList/>");
		}
		/// <summary>
		/// Builds the menu path of an item, root first, into vGroup (which is cleared first) and
		/// returns that same collection. It follows ParentID links upward from parentID until it
		/// reaches menu ID 1, collecting each Description, then adds them in reverse order. For
		/// example, parentID 5 (menu 5 "Sub", parent 3) with menu 3 "Main" (parent 1) gives Main,
		/// Sub; parentID 1 gives an empty list.
		/// </summary>
		public StringCollection getFullGroup(EldaNixData mcxdata, StringCollection vGroup, string label, int parentID)
		{
			int id;
			int i=0;
			StringCollection strcol = new StringCollection();

            vGroup.Clear();
            id = parentID;
            // The scan over MenuList restarts after each match. The loop relies on every ID in the
            // chain being present in MenuList and on the chain ending at ID 1.
            while (id != 1)
            {
                if (mcxdata.MenuList[i].MenuID == id)
                {
                    id = mcxdata.MenuList[i].ParentID;
					strcol.Add(mcxdata.MenuList[i].Description);
                    i = 0;
                }
                i++;
            }
			for(i=strcol.Count-1;i>=0;i--)
			{
				vGroup.Add(strcol[i]);
			}
			return vGroup;
		}
		/// <summary>
		/// True for any non-empty string; SetTemplateInfo uses it to leave out optional tags whose
		/// value is null or empty.
		/// </summary>
		public bool isTagEnhanced(string sVal)
		{
			if(sVal==null || sVal=="")
				return false;
			else
				return true;
		}
    /// <summary>
    /// Writes one Var element: category, zero-based address, optional unit, type, label and
    /// description, bit mask and shift, scale and offset, limits, access, read/write flag,
    /// visibility, constant flag, enum list, group list and an optional alarm group. Most text
    /// values pass through SecurityElement.Escape.
    /// </summary>
    public void SetTemplateInfo(Utils1.StreamWriterIndented sw, int incrcounter, string VariableName, int ModbusIndex, string Unit, string TextEnumValues, string vType, string label, string Description, uint bitmask, 
    int Decimals, string min, string max, string vDefault, int RW, string vVisibility, int vAccess, bool bConst,
    StringCollection vGroup, string passstring, string AlarGroup, MCXWebTemplate.en_TypeInformation VarTypeInformation)
		{
            // WriteEnumTextValue reads TextEnumValues.Length, so null is turned into an empty
            // string, which produces <VarEnumList/>.
            if (TextEnumValues == null)
                TextEnumValues = "";
            // The shift is the position of the lowest set bit in bitmask; for example, 0x00010000
            // gives 16. It stays 0 when the mask is all ones or zero.
            int shift=0;
			// Count shift
			if(bitmask!=0xFFFFFFFF)
			{
				// Without this check, a zero mask would keep the loop below running forever,
				// because no bit is ever found.
				if(bitmask!=0)
				{
					unchecked
					{
						for(uint cont=bitmask;(cont&1)==0;)
						{
							shift++;
							cont=cont>>1;
						}
					}
				}
			}
			// The scale is 10 to the power of minus Decimals, so Decimals 2 gives 0.01. The offset
			// is always 0.
			double scale=Math.Pow(10,-Decimals);
            double offset = 0;


            sw.Write("<Var>");
            // Only "<Var>" starts a line, and every nested tag is sent with Write, so the whole
            // element lands on one line ended by WriteLine("</Var>"). The indent changes around it
            // therefore cancel out and do not indent the nested tags.
            sw.ChangeIndentLevel(1);

            sw.Write("<VarName>" + System.Security.SecurityElement.Escape(VariableName) + "</VarName>");
            sw.Write("<VarCat>" + ((int)VarTypeInformation).ToString() + "</VarCat>");
            sw.Write("<VarAddr>" + ModbusIndex.ToString() + "</VarAddr>");
            if (isTagEnhanced(Unit))
                sw.Write("<VarUnit>" + System.Security.SecurityElement.Escape(Unit) + "</VarUnit>");
            if (isTagEnhanced(vType))
                sw.Write("<VarType>" + vType + "</VarType>");
            if (isTagEnhanced(label))
                sw.Write("<VarLabel>" + System.Security.SecurityElement.Escape(label) + "</VarLabel>");
            if (isTagEnhanced(Description))
                sw.Write("<VarDescr>" + System.Security.SecurityElement.Escape(Description) + "</VarDescr>");

            // The all-ones value leaves out both tags. Any other mask, including 0, writes them;
            // for example, 0x01000000 gives VarBitMask 16777216 and VarShift 24.
            if (bitmask != 0xFFFFFFFF)
            {
                sw.Write("<VarBitMask>" + bitmask.ToString("0") + "</VarBitMask>");
                sw.Write("<VarShift>" + shift.ToString() + "</VarShift>");

            }
            sw.Write("<VarScale>" + scale.ToString() + "</VarScale>");
            sw.Write("<VarOffset>" + offset.ToString() + "</VarOffset>");
            sw.Write("<VarDecimal>" + Decimals.ToString() + "</VarDecimal>");
            // Limits are written only when both min and max pass Utils1.isNumber, which checks
            // only the first character. Otherwise max, min and default are all written as 0; a
            // null default also becomes 0.
            if (Utils1.isNumber(min) && Utils1.isNumber(max))
            {
                sw.Write("<VarMax>" + Translate2MCXWeb(max.ToString()) + "</VarMax>");
                sw.Write("<VarMin>" + Translate2MCXWeb(min.ToString()) + "</VarMin>");
                sw.Write("<VarDefault>" + Translate2MCXWeb(vDefault == null ? "0" : vDefault) + "</VarDefault>");
            }
            else
            {
                sw.Write("<VarMax>0</VarMax>");
                sw.Write("<VarMin>0</VarMin>");
                sw.Write("<VarDefault>0</VarDefault>");
            }
            sw.Write("<VarAccess>" + vAccess.ToString() + "</VarAccess>");
            // The flag is inverted: RW 0 writes VarRW 1, and any other value, such as the 9 used
            // for disabled parameters, writes 0.
            if (RW == 0)
                sw.Write("<VarRW>1</VarRW>");
            else
                sw.Write("<VarRW>0</VarRW>");
            if (isTagEnhanced(vVisibility))
                sw.Write("<VarVisibility>" + vVisibility + "</VarVisibility>");
            sw.Write("<VarConstant>" + (bConst ? 1 : 0).ToString() + "</VarConstant>");

            WriteEnumTextValue(sw, TextEnumValues);
            // Each group path entry becomes a VarGroup item; an empty collection writes
            // <VarGroup/> instead of a list.
            if (vGroup.Count > 0)
            {
                sw.Write("<VarGroupList>");
                for (int ii = 0; ii < vGroup.Count; ii++)
                {
                    if (ii == vGroup.Count - 1)
                        sw.Write("<VarGroup>" + System.Security.SecurityElement.Escape(vGroup[ii]) + "</VarGroup>");
                    else
                        sw.Write("<VarGroup>" + System.Security.SecurityElement.Escape(vGroup[ii]) + "</VarGroup>");
                }
                sw.Write("</VarGroupList>");
            }
            else
                sw.Write("<VarGroup/>");
            // The alarm group is written only when a value is given; in SaveMCXWeb that value is
            // the alarm's buzzer and relay flag byte.
            if (AlarGroup != null && AlarGroup != "")
            {
                sw.Write("<VarAlarmGroup>" + AlarGroup.ToString() + "</VarAlarmGroup>");
            }

            sw.ChangeIndentLevel(-1);
            sw.WriteLine("</Var>");


            incrcounter++;
		}

		// SaveMCXWeb
		// returns : 1 on success, -1 on error
		public int SaveMCXWeb(EldaNixData mcxdata, string currPath, string xml, string fileName)
		{
            int incrcounter2 = 1;

			string	invalidInformation;
			string	statusVarName1;

			if(fileName=="")
				fileName=xml;
			string 		StringEmpty="";
            StringCollection strColGroAlar = new StringCollection();

            //To surpass the regional settings of the PC when using ToString, to obtain a fool proof template export.
            OrigCultureInfo = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Passing false ignores user overrides of en-US, so doubles such as the scale always
            // print with a dot.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US", false);
			string strname = xml;
			if (currPath != String.Empty) 
			{
				strname = currPath+@"\"+strname;
			}
            try
            {
                using (Utils1.StreamWriterIndented sw = new Utils1.StreamWriterIndented(strname))
                {
                    sw.WriteLine(@"<?xml version=""1.0"" encoding=""UTF-8""?>");
                    sw.WriteLine(@"<Template>");
                    sw.ChangeIndentLevel(1);
                    sw.Write("<AppInfo>");
                    sw.ChangeIndentLevel(1);
                    sw.Write("<AppName>" + mcxdata.AppName + "</AppName>");
                    sw.Write("<AppDescr>" + System.Security.SecurityElement.Escape(mcxdata.AppDescription) + "</AppDescr>");
                    // AppID falls back to AppName when it is null or empty.
                    if ((mcxdata.AppID != null) && (mcxdata.AppID != ""))
                        sw.Write("<AppID>" + mcxdata.AppID + "</AppID>");
                    else
                        sw.Write("<AppID>" + mcxdata.AppName + "</AppID>");
                    sw.Write("<AppVer>" + @"0" + "</AppVer>");
                    sw.Write("<TemplateVer>" + "1" + "</TemplateVer>");
                    sw.ChangeIndentLevel(-1);
                    sw.WriteLine("</AppInfo>");
                    sw.WriteLine("<VarList>");
                    sw.ChangeIndentLevel(1);



                    strColGroAlar.Clear();
                    for (int i = 1; i <= mcxdata.ParamList.Count; i++)
                    {
                        Parameter param = mcxdata.ParamList[i - 1];
                        // Regular parameters are exported only when their Dependence is valid for
                        // mcxdata, they are not marked as status variables, and their address is
                        // outside every hidden range.
                        if (UsefulFunctions.IsValidForDependence(mcxdata, param.Dependence))
                        {
                            if ((!param.StatusVarSelected) && (!isHiddenVar(param.ModbusIndex)))
                            {

                                strColGroAlar = getFullGroup(mcxdata, strColGroAlar, param.Label, param.ParentID);
                                // The address is ModbusIndex - 1. VarAccess comes from Level and
                                // VarConstant mirrors Enabled, and a disabled parameter passes RW
                                // 9, so it gets VarRW 0.
                                SetTemplateInfo(sw, incrcounter2, param.VariableName, param.ModbusIndex - 1, param.Unit, param.TextValues, "s16", param.Label, param.Description, 0, param.Decimals, param.Min, param.Max, param.DefaultValue, param.Enabled? param.RW:9, "1", param.Level, param.Enabled, strColGroAlar, param.Level.ToString("0"), "", en_TypeInformation.en_Parameters);

                                incrcounter2++;
                            }
                        }
                    }

                    strColGroAlar.Clear();
                    strColGroAlar.Add("I/O");
                    strColGroAlar.Add("AI");
                    // Analog inputs occupy consecutive registers from Config.BaseAIIndex, with
                    // input i at BaseAIIndex + i - 1; for example, AI3 at base 100 is 102. Slots
                    // with no name, the AI_Not_Used marker or TypeCode NO are skipped, but they
                    // still use up their address.
                    for (int i = 1; i <= mcxdata.AnalogInputInstance.AvailableAnalogInputNumber; i++)
                    {
                        AnalogInputConfig AIConfig = mcxdata.AnalogInputInstance.AIConfigList[i - 1];

                        if ((AIConfig.VariableName != "") && (AIConfig.VariableName != "AI_Not_Used") && (AIConfig.TypeCode != "NO"))
                        {
                            
                            // The description is the IO function description that matches the
                            // variable name, or the name itself when none matches.
                            invalidInformation = Utils1.GetIODescr(mcxdata.AnalogInputInstance.AIFunctionList, AIConfig.VariableName);

                            SetTemplateInfo(sw,incrcounter2, AIConfig.VariableName, Config.BaseAIIndex + i - 1, StringEmpty, StringEmpty, "u16", "AI" + i.ToString(), invalidInformation, 0, AIConfig.DecimalNumber,AIConfig.MinValue, AIConfig.MaxValue, "0",   1, "1", 0, true, strColGroAlar, 0.ToString(), "", en_TypeInformation.en_IO);
                            incrcounter2++;
                        }
                    }

                    // 3. Write digital Inputs to file

                    strColGroAlar.Clear();
                    strColGroAlar.Add("I/O");
                    strColGroAlar.Add("DI");
                    string StringTextValues;

                    StringTextValues = "Off;On";
                    for (int i = 1; i <= mcxdata.DigitalInputInstance.AvailableDigitalInputNumber; i++)
                    {
                        DigitalIOConfig DIConfig = mcxdata.DigitalInputInstance.DIConfigList[i - 1];

                        if ((DIConfig.VariableName != "") && (DIConfig.VariableName != "DI_Not_Used"))
                        {

                            // All digital inputs share register BaseDIIndex and are told apart by
                            // a bit mask, filled byte by byte from the top of the 32-bit word.
                            // Input 1 gives 0x01000000, input 8 gives 0x80000000, input 9 gives
                            // 0x00010000 and input 17 gives 0x00000100.
                            uint bitmask = (uint)i - 1;
                            bitmask = (uint)(1 << (int)(bitmask % 8)) << (int)(8 * (3 - bitmask / 8));
                            invalidInformation = Utils1.GetIODescr(mcxdata.DigitalInputInstance.DIFunctionList, DIConfig.VariableName);

                            SetTemplateInfo(sw,incrcounter2, DIConfig.VariableName, Config.BaseDIIndex, StringEmpty, StringTextValues, "u32", "DI" + i.ToString(), invalidInformation,    bitmask, 0, "0", "1", "0", 1, "1", 0, true, strColGroAlar, 0.ToString(), "", en_TypeInformation.en_IO);
                            incrcounter2++;
                        }
                    }

                    // 4. Write digital Outputs to file

                    strColGroAlar.Clear();
                    strColGroAlar.Add("I/O");
                    strColGroAlar.Add("DO");
                    for (int i = 1; i <= mcxdata.DigitalOutputInstance.AvailableDigitalOutputNumber; i++)
                    {
                        DigitalIOConfig DOConfig = mcxdata.DigitalOutputInstance.DOConfigList[i - 1];

                        if ((DOConfig.VariableName != "") && (DOConfig.VariableName != "DO_Not_Used"))
                        {
                            // Digital outputs use the same byte-by-byte mask layout as the digital
                            // inputs, all within register BaseDOIndex, and reuse the Off;On enum
                            // list.
                            uint bitmask = (uint)i - 1;
                            bitmask = (uint)(1 << (int)(bitmask % 8)) << (int)(8 * (3 - bitmask / 8));
                            invalidInformation = Utils1.GetIODescr(mcxdata.DigitalOutputInstance.DOFunctionList, DOConfig.VariableName);

                            SetTemplateInfo(sw,incrcounter2, DOConfig.VariableName, Config.BaseDOIndex, StringEmpty, StringTextValues, "u32", "DO" + i.ToString(), invalidInformation, bitmask, 0, "0", "1", "0", 1, "1", 0, true, strColGroAlar, 0.ToString(), "", en_TypeInformation.en_IO);

                            incrcounter2++;
                        }
                    }

                    // 5. Write analog outputs to file

                    strColGroAlar.Clear();
                    strColGroAlar.Add("I/O");
                    strColGroAlar.Add("AO");

                    // Analog outputs use consecutive registers from BaseAOIndex, with zero
                    // decimals and all limits set to 0.
                    for (int i = 1; i <= mcxdata.AnalogOutputInstance.AvailableAnalogOutputNumber; i++)
                    {
                        AnalogOutputConfig AOConfig = mcxdata.AnalogOutputInstance.AOConfigList[i - 1];

                        if ((AOConfig.VariableName != "") && (AOConfig.VariableName != "AO_Not_Used"))
                        {
                            invalidInformation = Utils1.GetIODescr(mcxdata.AnalogOutputInstance.AOFunctionList, AOConfig.VariableName);

                            SetTemplateInfo(sw,incrcounter2, AOConfig.VariableName, Config.BaseAOIndex + i - 1, StringEmpty, StringEmpty, "u16", "AO" + i.ToString(), invalidInformation, 0, 0, "0", "0", "0", 1, "1", 0, true, strColGroAlar, 0.ToString(), "", en_TypeInformation.en_IO);

                            incrcounter2++;
                        }
                    }
                    // 6. Write alarms to file
                    int minModbusIndex = 0;


                    // Finds the lowest ModbusIndex among alarms whose Dependence is valid, using 0
                    // as the not-yet-set marker. The packed export pairs registers relative to
                    // this value.
                    for (int i = 0; i < mcxdata.AlarmList.Count; i++)
                    {
                        Alarm alarm = mcxdata.AlarmList[i];
                        if (UsefulFunctions.IsValidForDependence(mcxdata, alarm.Dependence))
                        {
                            if (minModbusIndex == 0)
                            {
                                minModbusIndex = alarm.ModbusIndex;
                            }
                            else
                            {
                                if (alarm.ModbusIndex < minModbusIndex) minModbusIndex = alarm.ModbusIndex;
                            }
                        }
                    }


                    #region old Alarm


                    byte ModbusBitsBuzzer;
                    int ModbusBitsMask;
                    int alarmNumber;

                    strColGroAlar.Clear();
                    strColGroAlar.Add("Alarm");

                    // In packed mode, alarms are grouped two registers per 32-bit variable,
                    // counted from minModbusIndex, and are filtered only by Dependence.
                    if (Config.ExportAlarmsAsPackedArray)
                    {
                        alarmNumber = mcxdata.AlarmList.Count;
                        for (int i = 1; i <= alarmNumber; i++)
                        {
                            Alarm alarm = mcxdata.AlarmList[i - 1];
                            if (UsefulFunctions.IsValidForDependence(mcxdata, alarm.Dependence))
                            {

                                int shift;
                                // VarMask holds the bit number within its register; text that does
                                // not parse leaves the shift at 0.
                                int.TryParse(alarm.VarMask, out shift);

                                // An even offset from the lowest index puts the alarm in the high
                                // half at its own register; an odd offset uses the previous
                                // register and the low half. With minModbusIndex 100 and bit 3,
                                // index 100 gives register 100 with mask 0x00080000, and index 101
                                // gives register 100 with mask 0x00000008; both are written at
                                // address 99.
                                if ((alarm.ModbusIndex - minModbusIndex) % 2 == 0)
                                {
                                    ModbusBitsMask = alarm.ModbusIndex;
                                    shift = (1 << (shift + 16));
                                }
                                else
                                {
                                    ModbusBitsMask = (alarm.ModbusIndex - 1);
                                    shift = (1 << shift);
                                }

                                // The flag byte is written as the alarm group: bit 0 is the
                                // buzzer, bit 1 the warning relay, bit 2 the alarm relay and bit 3
                                // active with unit off, so all four set gives 15.
                                ModbusBitsBuzzer = (byte)(alarm.Buzzer ? 0x01 : 0);
                                ModbusBitsBuzzer |= (byte)((alarm.WarningRele ? (byte)1 : (byte)0) << 1);
                                ModbusBitsBuzzer |= (byte)((alarm.AlarmRele ? (byte)1 : (byte)0) << 2);
                                ModbusBitsBuzzer |= (byte)((alarm.ActiveWithUnitOff ? (byte)1 : (byte)0) << 3);

                                // The int mask is reinterpreted as a uint; SetTemplateInfo then
                                // derives VarShift from its lowest set bit, so 0x00080000 gives
                                // 19.
                                SetTemplateInfo(sw,incrcounter2, alarm.VariableName, ModbusBitsMask - 1, StringEmpty, "", "u32", alarm.Label, alarm.Description, (uint)shift, 0, "0", "0", "0", 1, "1", 0, true, strColGroAlar, 0.ToString(), ModbusBitsBuzzer.ToString(""), en_TypeInformation.en_Alarm);
                                incrcounter2++;


                            }
                        }
                    }
                    else
                    {
                        // In unpacked mode, each alarm with AlarmEnabled "1" that is not hidden
                        // becomes its own whole-register variable at ModbusIndex - 1, marked by
                        // the all-ones mask.
                        for (int i = 0; i < mcxdata.AlarmList.Count; i++)
                        {
                            Alarm alarm = mcxdata.AlarmList[i];
                            if (UsefulFunctions.IsValidForDependence(mcxdata, alarm.Dependence))
                            {
                                if ((alarm.AlarmEnabled == "1") && (!isHiddenVar(alarm.ModbusIndex)))
                                {
                                    //ModbusBitsBuzzer  Count how to code buzzer and contacts
                                    ModbusBitsBuzzer = (byte)(alarm.Buzzer ? 0x01 : 0);
                                    ModbusBitsBuzzer |= (byte)((alarm.WarningRele ? (byte)1 : (byte)0) << 1);
                                    ModbusBitsBuzzer |= (byte)((alarm.AlarmRele ? (byte)1 : (byte)0) << 2);
                                    ModbusBitsBuzzer |= (byte)((alarm.ActiveWithUnitOff ? (byte)1 : (byte)0) << 3);

                                    SetTemplateInfo(sw,incrcounter2, alarm.VariableName, alarm.ModbusIndex - 1, StringEmpty, "", "u32", alarm.Label, alarm.Description, 0xFFFFFFFF, 0, "0", "0", "0", 1, "1", 0, true, strColGroAlar, 0.ToString(), ModbusBitsBuzzer.ToString(""), en_TypeInformation.en_Alarm);
                                    incrcounter2++;
                                }
                            }
                        }
                    }


                    #endregion

                    strColGroAlar.Clear();
                    strColGroAlar.Add("STV");

                    // Status variables are the parameters flagged StatusVarSelected. They are
                    // written last with their own VarType, grouped by their menu path, and never
                    // marked constant.
                    for (int i = 1; i <= mcxdata.ParamList.Count; i++)
                    {
                        Parameter param = mcxdata.ParamList[i - 1];
                        if (UsefulFunctions.IsValidForDependence(mcxdata, param.Dependence))
                        {
                            if (param.StatusVarSelected)
                            {
                                // An empty default is replaced with "0" on the parameter object
                                // itself, so the change stays in mcxdata after the export.
                                if (param.DefaultValue == null || param.DefaultValue == @String.Empty) param.DefaultValue = "0";
                                strColGroAlar.Clear();
                                strColGroAlar = getFullGroup(mcxdata, strColGroAlar, param.Label, param.ParentID);
                                // Fallback names use the 1-based list position, so the seventh
                                // parameter becomes SV_007 with label ST7.
                                if (param.VariableName != null && param.VariableName != "")
                                    statusVarName1 = param.VariableName;
                                else
                                    statusVarName1 = "SV_" + i.ToString("000");


                                string vLabelVal = null;

                                if (param.Label == null || param.Label=="")
                                    vLabelVal = "ST" + i.ToString();
                                else
                                    vLabelVal = param.Label;

                                SetTemplateInfo(sw, incrcounter2, statusVarName1, param.ModbusIndex - 1, param.Unit, param.TextValues, param.VarType,
                                vLabelVal, param.Description,
                                0, param.Decimals, param.Min, param.Max, param.DefaultValue, param.RW, "1", 0,
                                false, strColGroAlar, 0.ToString(), "", en_TypeInformation.en_StatusVar);

                                incrcounter2++;
                            }
                        }
                    }

                    sw.ChangeIndentLevel(-1);
                    sw.WriteLine("</VarList>");
                    sw.ChangeIndentLevel(-1);
                    sw.WriteLine("</Template>");

                    
                }
            }
            catch (System.Exception)
            {
          
                return -1;
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = OrigCultureInfo;
            }
            return 1;
        }


        /// <summary>
        /// True when address a falls in any configured hidden range. The range is half-open, so
        /// address 200 with count 10 hides 200 through 209.
        /// </summary>
        private bool isHiddenVar(int a)
        {
            for (int i = 0; i < Config.HideVars.Count; i++)
                if ((a >= Config.HideVars[i].address) && (a < Config.HideVars[i].address + Config.HideVars[i].count))
                    return true;
            return false;
        }

        /// <summary>
        /// Temporarily switches to the saved culture and takes its decimal separator as the second
        /// character of 2.3 formatted. It turns dots into that separator, then deletes every
        /// separator, so under en-US "1.5" becomes "15". The caller's culture is restored before
        /// returning.
        /// </summary>
        private string TranslateParamValToText(string s)
        {
            //Recuperar cultura
            System.Globalization.CultureInfo PreviousCultureInfo = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = OrigCultureInfo;

            string NumberSeparator = (2.3).ToString().Substring(1, 1);
            s = s.Replace(".", NumberSeparator);
            s = s.Replace(NumberSeparator, "");

            //Dejar cultura como estaba antes
            System.Threading.Thread.CurrentThread.CurrentCulture = PreviousCultureInfo;
            return s;
        }
	}

    public class Utils1
    {
        /// <summary>
        /// True when the first character is a sign or a digit. The rest of the string is not
        /// checked, so "1.5" and "12abc" both pass, while "" and null fail.
        /// </summary>
        public static bool isNumber(string p)
        {
            if ((p == null) || (p.Length < 1))
                return false; ;

            if ((p[0] == '-') || (p[0] == '+') || ((p[0] >= '0') && (p[0] <= '9')))
                return true;
            return false;
        }
        /// <summary>
        /// A StreamWriter that writes CurrIndent tabs before the first text of each line. Only
        /// WriteLine ends a line, so consecutive Write calls share the indent of the line they
        /// start on.
        /// </summary>
        public class StreamWriterIndented : StreamWriter
        {
            private int CurrIndent;
            private bool IsANewLine;
            /// <summary>
            /// When true, WriteLine emits no line break, so everything written afterwards stays on
            /// one line.
            /// </summary>
            public bool PackSize = false;
            public StreamWriterIndented(string s)
                : base(s)
            {
                CurrIndent = 0;
                // Field initializers run before this body, so PackSize is still false here and the
                // writer always starts at a new line.
                if (PackSize)
                    IsANewLine = false;
                else
                    IsANewLine = true;
            }
            /// <summary>
            /// Returns s repeated n times; an n of zero or less gives an empty string.
            /// </summary>
            private string StringDup(string s, int n)
            {
                string RetVal = "";
                while (n-- > 0)
                    RetVal += s;
                return RetVal;
            }
            /// <summary>
            /// The indent level is clamped at zero, so extra decreases are ignored.
            /// </summary>
            public void ChangeIndentLevel(int iChange)
            {
                CurrIndent += iChange;
                if (CurrIndent < 0)
                    CurrIndent = 0;
            }
            public override void Write(string s)
            {
                if (IsANewLine)
                {
                    IsANewLine = false;
                    base.Write(StringDup("\t", CurrIndent));
                }
                base.Write(s);
            }

            /// <summary>
            /// With PackSize set, no line break is written and IsANewLine stays false, so no
            /// further indentation is added.
            /// </summary>
            public override void WriteLine(string s)
            {
                Write(s);
                if (!PackSize)
                {
                    base.WriteLine();
                    IsANewLine = true;
                }

            }

           

        }

        /// <summary>
        /// Returns the FunctionDescription of the first entry whose FunctionDefine equals FnName,
        /// or FnName itself when none matches.
        /// </summary>
        public static string GetIODescr(System.Collections.Generic.List<IOFunction> lst, string FnName)
        {
            string RetVal = FnName;
            foreach (IOFunction function in lst)
            {
                if (function.FunctionDefine == FnName)
                {
                    RetVal = function.FunctionDescription;
                    break;
                }
            }
            return RetVal;
        }

        /// <summary>
        /// Same lookup as GetIODescr, but returns FunctionCode instead.
        /// </summary>
        public static string GetIOCode(System.Collections.Generic.List<IOFunction> lst, string FnName)
        {
            string RetVal = FnName;
            foreach (IOFunction function in lst)
            {
                if (function.FunctionDefine == FnName)
                {
                    RetVal = function.FunctionCode;
                    break;
                }
            }
            return RetVal;
        }
    }

}
