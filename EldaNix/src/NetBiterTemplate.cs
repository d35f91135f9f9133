/*
 * Builds a NetBiter controller template XML file and a C array of 32-bit Modbus addresses from one
 * EldaNixData object. SaveToXml writes Group/Point elements in a fixed order: analog inputs,
 * digital inputs, digital outputs, analog outputs, parameters, alarms, then status variables.
 * Meanwhile a TCacheEntry per group collects the register range it reads. Those entries become the
 * closing Cache section, and alarm event groups follow. The thread culture is forced to en-US for
 * the run and restored afterwards. TranslateParamValToText reads the culture that SaveToXml saves,
 * so SaveToXml must have started first.
 */
using System.Collections.Generic;
using System.IO;
using System;
using static EldaNix.Utils1;
using System.Globalization;
using System.Web;
using System.Threading;

namespace EldaNix
{
	public class NetBiterTemplate
	{
		/// <summary>
		/// A half-open range of Modbus indexes that isHiddenVar uses to skip parameters; address
		/// 0x2010 with count 4 hides 0x2010 to 0x2013.
		/// </summary>
		public class THideVar
		{
			public int address;
			public int count;
		};

		/// <summary>
		/// One entry of Config.LonWorksExport, naming a single variable.
		/// </summary>
		public class TExportedVar
		{
			public string VariableName;
		};

		/// <summary>
		/// Base register indexes and export options read by SaveToXml. ExportAlarmsAsCoil is tested
		/// before ExportAlarmsAsPackedArray, so when both are true the coil layout wins.
		/// </summary>
		public class NetBiterTemplateConfig
		{
			public int BaseParamIndex = 0x2000;
			public int BaseAlarmIndex = 0x3000;
			public int IOValueBaseIndex = 0xf000;
			public int VIOBaseIndex = 0xf500;
			/// <summary>
			/// DI points all read one U32 at BaseDIIndex + 1, so the defaults give DI on
			/// 0x2601-0x2602 and DO on 0x2603-0x2604, just below the first AI at 0x2605.
			/// </summary>
			public int BaseDIIndex = 0x2600;
			public int BaseDOIndex = 0x2602;
			/// <summary>
			/// Channel n is read at base + n, so AI1 is 0x2605 and AO1 is 0x2615 with these
			/// defaults.
			/// </summary>
			public int BaseAIIndex = 0x2604;
			public int BaseAOIndex = 0x2614;
			public bool ExportAlarmsAsCoil = false;
			public bool ExportAlarmsAsPackedArray = false;
			public bool ExportAlarmsAsPackedArrayRBit = false;
			/// <summary>
			/// Zero writes no Calculate element for AO points; any other value applies the same
			/// decimals to every AO.
			/// </summary>
			public int DecimalsOnAO = 0;
			/// <summary>
			/// Becomes the cache timeout of parameter groups only; every other group keeps the
			/// TCacheEntry default of 2.
			/// </summary>
			public int iParamTimeout = 10;
			public List<THideVar> HideVars = new List<THideVar>();
			public List<TExportedVar> LonWorksExport = new List<TExportedVar>();
		}

		/// <summary>
		/// Collects the lowest and highest register touched by one XML group, which becomes one
		/// CacheEntry. FirstRegister 0 means empty, so a register numbered 0 is never kept as the
		/// first one.
		/// </summary>
		class TCacheEntry
		{
			public int FirstRegister = 0;
			public int LastRegister = 0;
			public int numberOfEntries = 0;
			public string GroupDescription;

			/// <summary>
			/// Written as the timeout attribute of this entry's CacheEntry element.
			/// </summary>
			int cache_timeout = 2;

			public void increaseCounter(int delta)
			{
				numberOfEntries += delta;
			}

			/// <summary>
			/// The first call always sets both bounds, because FirstRegister is 0 and LastRegister
			/// starts at 0. Later calls only widen the range, so the order of calls does not
			/// matter.
			/// </summary>
			public void AddRegister(int iRegister)
			{
				if (iRegister < FirstRegister || FirstRegister == 0)
					FirstRegister = iRegister;
				if (iRegister > LastRegister)
					LastRegister = iRegister;
			}

			public void setCacheTimeout(int timeout)
			{
				cache_timeout = timeout;
			}

			public int getCacheTimeout()
			{
				return cache_timeout;
			}

			/// <summary>
			/// Registers 0x2605 to 0x2608 give 4. An entry that never got a register gives 0 and is
			/// left out of the Cache section.
			/// </summary>
			public int Len()
			{
				if (FirstRegister == 0)
					return 0;
				else
					return LastRegister - FirstRegister + 1;
			}
		};

		public NetBiterTemplateConfig Config = new NetBiterTemplateConfig();
		/// <summary>
		/// Captured at the start of SaveToXml before the switch to en-US; TranslateParamValToText
		/// switches back to it to learn the user's decimal separator.
		/// </summary>
		CultureInfo OrigCultureInfo;

		/// <summary>
		/// When true, parameters whose Unit is exactly "Pa" get scaling 0.1 with 0 decimals instead
		/// of 10^Decimals.
		/// </summary>
		public bool TranslatePaScale = false;
		/// <summary>
		/// Copied to the writer's PackSize before anything is written.
		/// </summary>
		public bool Pack = false;

		/// <summary>
		/// Percent signs are escaped first. If the degree sign came first, its "%C2%B0" would be
		/// escaped again into "%25C2%25B0". HtmlEncode then escapes quotes and angle brackets so
		/// the text fits inside an attribute. Example: "50% °C" becomes "50%25 %C2%B0C".
		/// </summary>
		public string Translate2NetBiter(string txt)
		{
			string translated_str = txt;
			translated_str = translated_str.Replace("%", "%25");
			translated_str = translated_str.Replace("°", "%C2%B0");
			translated_str = HttpUtility.HtmlEncode(translated_str);
			return translated_str;
		}

		/// <summary>
		/// Returns 1 on success and -1 if any exception is thrown, including a file name shorter
		/// than four characters reaching the Substring below. The first four XML groups have fixed
		/// ids 1 to 4, and the variable i tracks the last group id used from 5 onward.
		/// </summary>
		public int SaveToXml(EldaNixData mcxdata, string currPath, string xml, string fileName)
		{
			// Each Point's cache attribute is cache_list.Count + 1, the 1-based position the
			// current CurrCE will take when added. Every group must therefore add its entry
			// exactly once when it closes, or the ids drift.
			List<TCacheEntry> cache_list = new List<TCacheEntry>();
			TCacheEntry CurrCE = new TCacheEntry();
			int base_var_index = 1;
			// Used as the uid of every group and event group.
			int menu_id = 1000;
			int i;
			int param_index;
			int res_status_var_index = -1;

			// An empty fileName falls back to the xml name, which then also names the root
			// element.
			if (fileName == "")
				fileName = xml;

			// 2020-03-23: save the current culture to restore it once out the function
			OrigCultureInfo = Thread.CurrentThread.CurrentCulture;
			// Under en-US, the 0.1 scaling below prints as "0.1" whatever the user's locale is.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US", false);

			string xml_out_path_name = xml;
			string addr_out_path_name = "AGF_ADDRESS.c";
			// With a base path, the XML goes into its NetBiter subfolder and AGF_ADDRESS.c into
			// CAN_RS485; otherwise both are relative to the working directory.
			if (currPath != string.Empty)
			{
				xml_out_path_name = currPath + @"\" + "NetBiter" + @"\" + xml_out_path_name;
				addr_out_path_name = currPath + @"\" + "CAN_RS485" + @"\" + addr_out_path_name;
			}

			try
			{
				using (StreamWriterIndented sw = new StreamWriterIndented(xml_out_path_name))
				{
					// The C file holds "int modbus_float[] = {", comma-separated addresses and a
					// closing ",-1}". Each address written is one less than the U32 point it
					// belongs to.
					StreamWriter genf = File.CreateText(addr_out_path_name);
					if (genf == null)
					{
						return -1;
					}

					sw.PackSize = Pack;

					genf.WriteLine("// modbus address using 32bit");
					genf.WriteLine("// copy this in canmodbusgateway directory");
					genf.Write("int modbus_float[] = {");

					// Drops the last four characters of the name, such as ".xml".
					sw.WriteLine("<ControllerTemplate uid=\"20\" version=\"1.0\" encoding=\"UTF-8\" name=\"" + fileName.Substring(0, fileName.Length - 4) + "\">");
					sw.ChangeIndentLevel(1);
					// Base of the packed alarm array: the ModbusIndex of the first alarm whose
					// dependence is valid, or 0 if there is none.
					int AlarmIndex = 0;
					for (i = 0; i < mcxdata.AlarmList.Count; i++)
					{
						Alarm a = mcxdata.AlarmList[i];

						if (UsefulFunctions.IsValidForDependence(mcxdata, a.Dependence))
						{
							if (AlarmIndex == 0)
								AlarmIndex = a.ModbusIndex;
						}
					}

					// Channels with an empty VariableName or TypeCode "NO" are skipped. Point ids
					// stay contiguous even when addresses have gaps. The hard-coded cache="1"
					// holds because this entry is the first one added to cache_list.
					sw.WriteLine("<Group id=\"1\" uid=\"" + menu_id + "\" name=\"I/O - AI\">");
					sw.ChangeIndentLevel(1);
					base_var_index = 1;
					CurrCE = new TCacheEntry();
					for (int AI = 1; AI <= mcxdata.AnalogInputInstance.AvailableAnalogInputNumber; AI++)
					{
						// 2012-05-06: take active var description
						// 2022-09-23:
						// 		AI descr can be a local variable under the device
						// 		use global version. Language change: take current i/o description.
						AnalogInputConfig aiconf = mcxdata.AnalogInputInstance.AIConfigList[AI - 1];
						string sVarDescr = "AI" + AI;

						if (aiconf.VariableName != "" && aiconf.TypeCode != "NO")
						{
							sVarDescr = Utils1.GetIODescr(mcxdata.AnalogInputInstance.AIFunctionList, aiconf.VariableName);
						}

						// only available
						if (aiconf.VariableName != "" && aiconf.TypeCode != "NO")
						{
							sw.WriteLine("<Point id=\"" + base_var_index++ + "\" name=\"" + Translate2NetBiter(sVarDescr) + "\" cache=\"1\">");
							sw.ChangeIndentLevel(1);
							sw.WriteLine("<Type>ShowValue</Type>");
							sw.WriteLine("<Address index=\"" + (Config.BaseAIIndex + AI) + "\" type=\"Holding\" format=\"S16\"/>");
							// AI3 with DecimalNumber 2 is read at BaseAIIndex + 3 and divided by a
							// scaling of 100.
							int scaling = (int)Math.Pow(10, aiconf.DecimalNumber);
							sw.WriteLine("<Calculate scaling=\"" + scaling + "\" decimals=\"" + aiconf.DecimalNumber + "\"/>");
							sw.ChangeIndentLevel(-1);
							sw.WriteLine("</Point>");
							CurrCE.AddRegister(Config.BaseAIIndex + AI);
							CurrCE.increaseCounter(1);
						}
					}
					// The entry is added even when no channel is used; it is then skipped in Cache
					// but keeps positions 2 to 4 aligned with the hard-coded cache attributes.
					cache_list.Add(CurrCE);
					sw.ChangeIndentLevel(-1);
					sw.WriteLine("</Group>");

					sw.WriteLine("<Group id=\"2\" uid=\"" + menu_id + "\" name=\"I/O - DI\">");
					sw.ChangeIndentLevel(1);
					base_var_index = 1;
					CurrCE = new TCacheEntry();
					// All inputs share one U32 and are told apart by mask. Bit m = DI - 1 goes
					// into byte m / 8, counted from the most significant byte, at bit m % 8. DI1
					// gives 0x01000000 and DI10 gives 0x00020000. The formula covers m from 0 to
					// 31.
					for (int DI = 1; DI <= mcxdata.DigitalInputInstance.AvailableDigitalInputNumber; DI++)
					{
						// 2012-05-06: take active var description
						// 2022-09-23:
						// 		AI descr can be a local variable under the device
						// 		use global version. Language change: take current i/o description.
						DigitalIOConfig dioconf = mcxdata.DigitalInputInstance.DIConfigList[DI - 1];
						string sVarDescr = "DI" + DI;

						if (dioconf.VariableName != "" && dioconf.VariableName != "DI_Not_Used")
							sVarDescr = Utils1.GetIODescr(mcxdata.DigitalInputInstance.DIFunctionList, dioconf.VariableName);

						// only available
						if (dioconf.VariableName != "" && dioconf.VariableName != "DI_Not_Used")
						{
							sw.WriteLine("<Point id=\"" + base_var_index++ + "\" name=\"" + Translate2NetBiter(sVarDescr) + "\" cache=\"2\">");
							sw.ChangeIndentLevel(1);
							sw.WriteLine("<Type>ShowValue</Type>");
							sw.WriteLine("<Address index=\"" + (Config.BaseDIIndex + 1) + "\" type=\"Holding\" format=\"U32\"/>");
							int mask = DI - 1;
							mask = 1 << ((mask % 8)) << (8 * (3 - mask / 8));
							sw.WriteLine("<Calculate mask=\"0x" + mask.ToString("X8") + "\"/>");
							sw.ChangeIndentLevel(-1);
							sw.WriteLine("</Point>");
							// Both halves of the 32-bit value are added, so the cache range spans
							// two registers.
							CurrCE.AddRegister(Config.BaseDIIndex + 1);
							CurrCE.AddRegister(Config.BaseDIIndex + 2);
						}
					}
					// Written once even when no DI is used, with no leading comma since it is the
					// first array element.
					genf.Write(Config.BaseDIIndex);
					CurrCE.increaseCounter(2);
					cache_list.Add(CurrCE);
					sw.ChangeIndentLevel(-1);
					sw.WriteLine("</Group>");

					sw.WriteLine("<Group id=\"3\" uid=\"" + menu_id + "\" name=\"I/O - DO\">");
					sw.ChangeIndentLevel(1);
					base_var_index = 1;
					CurrCE = new TCacheEntry();
					// Same layout and mask as the DI group, read from BaseDOIndex + 1.
					for (int DO = 1; DO <= mcxdata.DigitalOutputInstance.AvailableDigitalOutputNumber; DO++)
					{
						// 2012-05-06: take active var description
						// 2022-09-23:
						// 		AI descr can be a local variable under the device
						// 		use global version. Language change: take current i/o description.
						DigitalIOConfig dioconf = mcxdata.DigitalOutputInstance.DOConfigList[DO - 1];
						string sVarDescr = "DO" + DO;
						if (dioconf.VariableName != "" && dioconf.VariableName != "DO_Not_Used")
							sVarDescr = Utils1.GetIODescr(mcxdata.DigitalOutputInstance.DOFunctionList, dioconf.VariableName);
						if (dioconf.VariableName != "" && dioconf.VariableName != "DO_Not_Used")
						{
							sw.WriteLine("<Point id=\"" + base_var_index++ + "\" name=\"" + Translate2NetBiter(sVarDescr) + "\" cache=\"3\">");
							sw.ChangeIndentLevel(1);
							sw.WriteLine("<Type>ShowValue</Type>");
							sw.WriteLine("<Address index=\"" + (Config.BaseDOIndex + 1) + "\" type=\"Holding\" format=\"U32\"/>");
							int mask = DO - 1;
							mask = 1 << (mask % 8) << (8 * (3 - mask / 8));
							sw.WriteLine("<Calculate mask=\"0x" + mask.ToString("X8") + "\"/>");
							sw.ChangeIndentLevel(-1);
							sw.WriteLine("</Point>");
							CurrCE.AddRegister(Config.BaseDOIndex + 1);
							CurrCE.AddRegister(Config.BaseDOIndex + 2);
						}
					}
					genf.Write("," + Config.BaseDOIndex);
					CurrCE.increaseCounter(2);
					cache_list.Add(CurrCE);
					sw.ChangeIndentLevel(-1);
					sw.WriteLine("</Group>");

					sw.WriteLine("<Group id=\"4\" uid=\"" + menu_id + "\" name=\"I/O - AO\">");
					sw.ChangeIndentLevel(1);
					base_var_index = 1;
					CurrCE = new TCacheEntry();
					// Each used AO is an S16 read at BaseAOIndex + AO.
					for (int AO = 1; AO <= mcxdata.AnalogOutputInstance.AvailableAnalogOutputNumber; AO++)
					{
						// 2012-05-06: take active var description
						// 2022-09-23:
						// 		AI descr can be a local variable under the device
						// 		use global version. Language change: take current i/o description.
						AnalogOutputConfig aoconf = mcxdata.AnalogOutputInstance.AOConfigList[AO - 1];
						string sVarDescr = "AO" + AO;
						if (aoconf.VariableName != "" && aoconf.VariableName != "AO_Not_Used")
							sVarDescr = Utils1.GetIODescr(mcxdata.AnalogOutputInstance.AOFunctionList, aoconf.VariableName);
						if (aoconf.VariableName != "" && aoconf.VariableName != "AO_Not_Used")
						{
							sw.WriteLine("<Point id=\"" + base_var_index++ + "\" name=\"" + Translate2NetBiter(sVarDescr) + "\" cache=\"4\">");
							sw.ChangeIndentLevel(1);
							sw.WriteLine("<Type>ShowValue</Type>");
							sw.WriteLine("<Address index=\"" + (Config.BaseAOIndex + AO) + "\" type=\"Holding\" format=\"S16\"/>");
							if (Config.DecimalsOnAO != 0)
								sw.WriteLine("<Calculate scaling=\"" + (int)Math.Pow(10, Config.DecimalsOnAO) + "\" decimals=\"" + Config.DecimalsOnAO + "\"/>");
							sw.ChangeIndentLevel(-1);
							sw.WriteLine("</Point>");
							CurrCE.AddRegister(Config.BaseAOIndex + AO);
							CurrCE.increaseCounter(1);
						}
					}
					cache_list.Add(CurrCE);
					sw.ChangeIndentLevel(-1);
					sw.WriteLine("</Group>");
					/////////////////////////////////////////////////////////////////////
					i = 5;
					// Parameter groups start at id 5.
					sw.WriteLine("<Group id=\"" + i + "\" uid=\"" + menu_id + "\" name=\"Parameters\">");
					sw.ChangeIndentLevel(1);
					CurrCE = new TCacheEntry();
					CurrCE.setCacheTimeout(Config.iParamTimeout);
					param_index = 0;
					// Skipped here: status variables (written in their own groups later),
					// parameters failing the dependence check, parameters not selected for the
					// gateway, and hidden ranges. param_index counts only written points, so their
					// ids stay contiguous.
					for (int j = 1; j <= mcxdata.ParamList.Count; j++)
					{
						Parameter p = mcxdata.ParamList[j - 1];

						// Status Var are signale once for all
						if (p.StatusVarSelected)
							continue;

						if (!UsefulFunctions.IsValidForDependence(mcxdata, p.Dependence))
							continue;

						if (p.GatewaySelected == false)
							continue;

						if (isHiddenVar(p.ModbusIndex))
							continue;

						param_index++;

						// A parameter 50 or more registers above the group's first one starts a
						// new group. From 0x2000, the one at 0x2032 opens id 6, named "Parameters
						// - G2" (6 - 4). An index below FirstRegister stays in the group and
						// widens the range downward.
						if (CurrCE.FirstRegister > 0 && (p.ModbusIndex - CurrCE.FirstRegister) >= 50)
						{
							cache_list.Add(CurrCE);
							sw.ChangeIndentLevel(-1);
							sw.WriteLine("</Group>");
							i++;
							sw.WriteLine("<Group id=\"" + i + "\" uid=\"" + menu_id + "\" name=\"Parameters - G" + (i - 4) + "\">");
							sw.ChangeIndentLevel(1);
							CurrCE = new TCacheEntry();
							CurrCE.setCacheTimeout(Config.iParamTimeout);
						}

						sw.WriteLine("<Point id=\"" + param_index + "\" name=\"" + Translate2NetBiter(p.Description) + "\" cache=\"" + (cache_list.Count + 1) + "\">");
						sw.ChangeIndentLevel(1);

						// Read-only (RW 1) or disabled parameters are display-only; the rest are
						// settable. A non-empty TextValues picks the Enum variant.
						if ((p.RW == 1) || (!p.Enabled))
						{
							if (p.TextValues.Length > 0)
								sw.WriteLine("<Type>ShowEnum</Type>");
							else
								sw.WriteLine("<Type>ShowValue</Type>");
						}
						else
						{
							if (p.TextValues.Length > 0)
								sw.WriteLine("<Type>SetEnum</Type>");
							else
								sw.WriteLine("<Type>SetValue</Type>");
						}
						sw.WriteLine("<Address index=\"" + p.ModbusIndex + "\" type=\"Holding\" format=\"S16\"/>");
						if (TranslatePaScale && p.Unit == "Pa")
							sw.Write("<Calculate scaling=\"" + 0.1 + "\" decimals=\"" + 0 + "\"");
						else
							sw.Write("<Calculate scaling=\"" + (int)Math.Pow(10, p.Decimals) + "\" decimals=\"" + p.Decimals + "\"");
						// Min and max appear only when both are numeric. TranslateParamValToText
						// strips '.' and the user's decimal separator, so "-1.5" is written as
						// "-15".
						if (Utils1.isNumber(p.Min) && Utils1.isNumber(p.Max))
							sw.Write(" min=\"" + TranslateParamValToText(p.Min) + "\" max=\"" + TranslateParamValToText(p.Max) + "\"");
						sw.WriteLine("/>");

						// Labels are numbered by position: "Off;On" becomes "0=Off;1=On".
						if (p.TextValues.Length > 0)
						{
							string[] values = p.TextValues.Split(';');
							sw.Write("<Enum>");
							for (int k = 0; k < values.Length; k++)
							{
								if (k > 0)
									sw.Write(";");
								sw.Write(k + "=" + Translate2NetBiter(values[k]));
							}
							sw.WriteLine("</Enum>");
						}

						sw.ChangeIndentLevel(-1);
						sw.WriteLine("</Point>");
						CurrCE.AddRegister(p.ModbusIndex);
						CurrCE.increaseCounter(1);
					}
					cache_list.Add(CurrCE);
					sw.ChangeIndentLevel(-1);
					sw.WriteLine("</Group>");
					////////////////////////////////////////////////////////////////////////
					int out_analog_count = i;
					int alarm_index = 0;
					i++;
					CurrCE = new TCacheEntry();
					// In every alarm layout, alarm_index counts each alarm that passes the
					// dependence check, even one skipped afterwards. The event loop counts the
					// same way, so event point numbers match these point ids.
					if (Config.ExportAlarmsAsCoil)
					{
						sw.WriteLine("<Group id=\"" + i + "\" uid=\"" + menu_id + "\" name=\"Alarms\">");
						sw.ChangeIndentLevel(1);
						for (int j = 1; j <= mcxdata.AlarmList.Count; j++)
						{
							Alarm a = mcxdata.AlarmList[j - 1];

							if (UsefulFunctions.IsValidForDependence(mcxdata, a.Dependence))
							{
								alarm_index++;
								// In coil layout only alarms whose AlarmEnabled is "1" get a
								// point; the rest still use up an id.
								if (a.AlarmEnabled != "1")
									continue;

								// Same 50-register distance split as parameters. The first extra
								// group is "Alarms - G2", because i is out_analog_count + 2 at
								// that point.
								if (CurrCE.FirstRegister != 0)
								{
									if ((a.ModbusIndex - CurrCE.FirstRegister) >= 50)
									{
										cache_list.Add(CurrCE);
										sw.ChangeIndentLevel(-1);
										sw.WriteLine("</Group>");
										i++;
										sw.WriteLine("<Group id=\"" + i + "\" uid=\"" + menu_id + "\" name=\"Alarms - G" + (i - out_analog_count) + "\">");
										sw.ChangeIndentLevel(1);
										CurrCE = new TCacheEntry();
									}
								}
								sw.Write("<Point id=\"" + alarm_index + "\" name=\"" + Translate2NetBiter(a.Description) + "\"");
								sw.WriteLine(" cache=\"" + (cache_list.Count + 1) + "\">");
								sw.ChangeIndentLevel(1);
								sw.WriteLine("<Type>ShowEnum</Type>");
								sw.WriteLine("<Address index=\"" + a.ModbusIndex + "\" type=\"Coil\" format=\"Bool\"/>");
								sw.WriteLine("<Calculate/>");
								sw.WriteLine("<Enum>" + Translate2NetBiter("0=---;1=INACTIVE;2=ACTIVE;3=ACTIVE") + "</Enum>");
								sw.ChangeIndentLevel(-1);
								sw.WriteLine("</Point>");
								CurrCE.AddRegister(a.ModbusIndex);
								CurrCE.increaseCounter(1);
							}
						}
					}
					else if (Config.ExportAlarmsAsPackedArray)
					{
						sw.WriteLine("<Group id=\"" + i + "\" uid=\"" + menu_id + "\" name=\"Alarms\">");
						sw.ChangeIndentLevel(1);
						// The first subgroup holds at most the first 88 list entries, or the whole
						// list if it is shorter.
						int maxalarminsubgroup = 88;//<- ricordarsi di cambiarlo anche sotto
						if (mcxdata.AlarmList.Count < maxalarminsubgroup)
							maxalarminsubgroup = mcxdata.AlarmList.Count;

						for (int j = 1; j <= maxalarminsubgroup; j++)
						{
							Alarm a = mcxdata.AlarmList[j - 1];

							if (UsefulFunctions.IsValidForDependence(mcxdata, a.Dependence))
							{
								alarm_index++;
								// Every 32 counted alarms share one U32 of two registers. With
								// AlarmIndex 0x3001, alarms 1-32 read 0x3001, 33-64 read 0x3003
								// and 65-88 read 0x3005.
								int tmpBaseAlarmIndex = AlarmIndex + (((alarm_index - 1) / 32) * 2);
								sw.Write("<Point id=\"" + alarm_index + "\" name=\"" + Translate2NetBiter(a.Description) + "\"");
								sw.WriteLine(" cache=\"" + (cache_list.Count + 1) + "\">");
								sw.ChangeIndentLevel(1);
								sw.WriteLine("<Type>ShowEnum</Type>");
								sw.WriteLine("<Address index=\"" + tmpBaseAlarmIndex + "\" type=\"Holding\" format=\"U32\"/>");
								// With RBit, bit m is plain: alarm 10 gives 0x00000200. Otherwise
								// it uses the byte order of the DI masks, and alarm 10 gives
								// 0x00020000.
								int mask = (alarm_index - 1) % 32;
								if (Config.ExportAlarmsAsPackedArrayRBit)
									mask = 1 << mask;
								else
									mask = 1 << (mask % 8) << (8 * (3 - mask / 8));

								sw.WriteLine("<Calculate mask=\"0x" + mask.ToString("X8") + "\"/>");
								sw.WriteLine("<Enum>" + Translate2NetBiter("0=---;1=ACTIVE") + "</Enum>");
								sw.ChangeIndentLevel(-1);
								sw.WriteLine("</Point>");
								// Only the first alarm of each 32-alarm word adds that word's
								// address minus one to the C array.
								if (((alarm_index - 1) % 32) == 0)
									genf.Write("," + (tmpBaseAlarmIndex - 1));
								CurrCE.AddRegister(tmpBaseAlarmIndex);
								CurrCE.AddRegister(tmpBaseAlarmIndex + 1);
							}
						}
						// List entries from 89 on go into a fixed "Alarms - G2". No new cache
						// entry is added between the two subgroups, so their points share one
						// cache id and one range.
						if (mcxdata.AlarmList.Count > maxalarminsubgroup)
						{
							sw.ChangeIndentLevel(-1);
							sw.WriteLine("</Group>");
							i++;
							sw.WriteLine("<Group id=\"" + i + "\" uid=\"" + menu_id + "\" name=\"Alarms - G2\">");
							sw.ChangeIndentLevel(1);

							for (int j = maxalarminsubgroup + 1; j <= mcxdata.AlarmList.Count; j++)
							{
								Alarm a = mcxdata.AlarmList[j - 1];

								if (UsefulFunctions.IsValidForDependence(mcxdata, a.Dependence))
								{
									alarm_index++;
									// Here the base is Config.BaseAlarmIndex + 1 rather than
									// AlarmIndex, while alarm_index keeps counting. With the
									// default base, alarm_index 89 gives 0x3001 + (88 / 32) * 2 =
									// 0x3005.
									int tmpBaseAlarmIndex = Config.BaseAlarmIndex + 1 + (((alarm_index - 1) / 32) * 2);
									sw.Write("<Point id=\"" + alarm_index + "\" name=\"" + Translate2NetBiter(a.Description) + "\"");
									sw.WriteLine(" cache=\"" + (cache_list.Count + 1) + "\">");
									sw.ChangeIndentLevel(1);
									sw.WriteLine("<Type>ShowEnum</Type>");
									sw.WriteLine("<Address index=\"" + tmpBaseAlarmIndex + "\" type=\"Holding\" format=\"U32\"/>");
									int mask = (alarm_index - 1) % 32;
									if (Config.ExportAlarmsAsPackedArrayRBit)
										mask = 1 << mask;
									else
										mask = 1 << (mask % 8) << (8 * (3 - mask / 8));
									sw.WriteLine("<Calculate mask=\"0x" + mask.ToString("X8") + "\"/>");
									sw.WriteLine("<Enum>" + Translate2NetBiter("0=---;1=ACTIVE") + "</Enum>");
									sw.ChangeIndentLevel(-1);
									sw.WriteLine("</Point>");
									if (((alarm_index - 1) % 32) == 0)
										genf.Write("," + (tmpBaseAlarmIndex - 1));
									CurrCE.AddRegister(tmpBaseAlarmIndex);
									CurrCE.AddRegister(tmpBaseAlarmIndex + 1);
								}
								CurrCE.increaseCounter(1 + (mcxdata.AlarmList.Count - 1) / 16);
							}
						}
					}
					else
					{
						// Default layout: one Bool holding register per alarm, at its own
						// ModbusIndex.
						sw.WriteLine("<Group id=\"" + i + "\" uid=\"" + menu_id + "\" name=\"Alarms\">");
						sw.ChangeIndentLevel(1);
						for (int j = 1; j <= mcxdata.AlarmList.Count; j++)
						{
							Alarm a = mcxdata.AlarmList[j - 1];

							if (UsefulFunctions.IsValidForDependence(mcxdata, a.Dependence))
							{
								alarm_index++;
								// Here the split uses the span already collected (Len), not the
								// distance to the next alarm. The entry is closed once it covers
								// 50 registers.
								if (CurrCE.Len() >= 50)
								{
									cache_list.Add(CurrCE);
									sw.ChangeIndentLevel(-1);
									sw.WriteLine("</Group>");
									i++;
									sw.WriteLine("<Group id=\"" + i + "\" uid=\"" + menu_id + "\" name=\"Alarms - G" + (i - out_analog_count) + "\">");
									sw.ChangeIndentLevel(1);
									CurrCE = new TCacheEntry();
								}
								sw.Write("<Point id=\"" + alarm_index + "\" name=\"" + Translate2NetBiter(a.Description) + "\"");
								sw.WriteLine(" cache=\"" + (cache_list.Count + 1) + "\">");
								sw.ChangeIndentLevel(1);
								sw.WriteLine("<Type>ShowEnum</Type>");
								if (Config.ExportAlarmsAsCoil)
									sw.WriteLine("<Address index=\"" + a.ModbusIndex + "\" type=\"Coil\" format=\"Bool\"/>");
								else
									sw.WriteLine("<Address index=\"" + a.ModbusIndex + "\" type=\"Holding\" format=\"Bool\"/>");
								sw.WriteLine("<Calculate/>");
								// Values 2 and 3 both mean active, so an event fires when the
								// value is over 1.
								sw.WriteLine("<Enum>" + Translate2NetBiter("0=---;1=INACTIVE;2=ACTIVE;3=ACTIVE") + "</Enum>");
								sw.ChangeIndentLevel(-1);
								sw.WriteLine("</Point>");
								CurrCE.AddRegister(a.ModbusIndex);
								CurrCE.increaseCounter(1);
							}
						}
					}
					// Closes whichever alarm group is still open, in all three layouts.
					cache_list.Add(CurrCE);
					sw.ChangeIndentLevel(-1);
					sw.WriteLine("</Group>");
					////////////////////////////////////////////////////////////////////
					res_status_var_index = -1;
					// Finds the first status variable; when there is none, no status group is
					// written.
					for (int j = 0; j < mcxdata.ParamList.Count; j++)
					{
						if (mcxdata.ParamList[j].StatusVarSelected)
						{
							res_status_var_index = j;
							break;
						}
					}
					if (res_status_var_index != -1)
					{
						i++;
						// Marks where the current menu's groups begin, so that overflow groups get
						// the suffix " - G2", " - G3" and so on.
						int first_i_for_status_var = i;

						CurrCE = new TCacheEntry();
						// The entry starts with the first status variable's register and its menu
						// name. The first pass of the loop below therefore neither splits the
						// group nor compares against an empty range.
						CurrCE.AddRegister(mcxdata.ParamList[res_status_var_index].ModbusIndex);

						MenuElement me = mcxdata.getMenuElemFromID(mcxdata.ParamList[res_status_var_index].ParentID);
						if (me != null)
						{
							CurrCE.GroupDescription = me.Description;
						}
						else
						{
							CurrCE.GroupDescription = "Statusvar";
						}

						sw.WriteLine("<Group id=\"" + i + "\" uid=\"" + menu_id + "\" name=\"" + Translate2NetBiter(CurrCE.GroupDescription) + "\">");
						sw.ChangeIndentLevel(1);
						param_index = 0;
						// j is 1-based, so starting at res_status_var_index + 1 includes the first
						// status variable itself.
						for (int j = res_status_var_index + 1; j <= mcxdata.ParamList.Count; j++)
						{
							string tmpVarGroup = "";

							Parameter p = mcxdata.ParamList[j - 1];

							if (!p.StatusVarSelected)
								continue;

							MenuElement parentMenu = mcxdata.getMenuElemFromID(p.ParentID);
							if (parentMenu != null)
							{
								tmpVarGroup = parentMenu.Description;
							}
							else
							{
								tmpVarGroup = "Statusvar";
							}

							if (!UsefulFunctions.IsValidForDependence(mcxdata, p.Dependence))
								continue;

							// A null TextValues is set to "" so the Length checks below work.
							if (p.TextValues == null)
								p.TextValues = "";
							// A new group opens when a variable is 50 or more above the first
							// register, lies below it, or has a different parent menu. If "Fans"
							// is id 10, an overflow opens 11 "Fans - G2" and a switch to "Pumps"
							// opens 12 "Pumps".
							if ((p.ModbusIndex - CurrCE.FirstRegister) >= 50 || p.ModbusIndex < CurrCE.FirstRegister || CurrCE.GroupDescription != tmpVarGroup)
							{
								cache_list.Add(CurrCE);
								sw.ChangeIndentLevel(-1);
								sw.WriteLine("</Group>");
								i++;

								if (CurrCE.GroupDescription != tmpVarGroup)
									first_i_for_status_var = i;

								if ((i - first_i_for_status_var) > 0)
									sw.WriteLine("<Group id=\"" + i + "\" uid=\"" + menu_id + "\" name=\"" + Translate2NetBiter(tmpVarGroup) + " - G" + (i - first_i_for_status_var + 1) + "\">");
								else
									sw.WriteLine("<Group id=\"" + i + "\" uid=\"" + menu_id + "\" name=\"" + Translate2NetBiter(tmpVarGroup) + "\">");
								sw.ChangeIndentLevel(1);
								CurrCE = new TCacheEntry();
							}
							param_index++;
							sw.WriteLine("<Point id=\"" + param_index + "\" name=\"" + Translate2NetBiter(p.Description) + "\" cache=\"" + (cache_list.Count + 1) + "\">");
							sw.ChangeIndentLevel(1);

							if ((p.RW == 1) || (!p.Enabled))
							{
								if (p.TextValues.Length > 0)
									sw.WriteLine("<Type>ShowEnum</Type>");
								else
									sw.WriteLine("<Type>ShowValue</Type>");
							}
							else
							{
								if (p.TextValues.Length > 0)
									sw.WriteLine("<Type>SetEnum</Type>");
								else
									sw.WriteLine("<Type>SetValue</Type>");
							}

							// The format is VarType when one is set, otherwise S16. 32-bit integer
							// types also add their address minus one to the C array.
							sw.Write("<Address index=\"" + p.ModbusIndex + "\" type=\"Holding\" format=\"");
							if (p.VarType == null || p.VarType.Length == 0)
							{
								sw.Write("S16");
							}
							else
							{
								if (ConversionBasic.Is32bitIntVarType(p))
									genf.Write("," + (p.ModbusIndex - 1));
								sw.Write(p.VarType);
							}
							sw.WriteLine("\"/>");

							if (TranslatePaScale && p.Unit == "Pa")
								sw.Write("<Calculate scaling=\"" + 0.1 + "\" decimals=\"" + 0 + "\"");
							else
								sw.Write("<Calculate scaling=\"" + (int)Math.Pow(10, p.Decimals) + "\" decimals=\"" + p.Decimals + "\"");
							if (Utils1.isNumber(p.Min) && Utils1.isNumber(p.Max))
								sw.Write(" min=\"" + TranslateParamValToText(p.Min) + "\" max=\"" + TranslateParamValToText(p.Max) + "\"");
							sw.WriteLine("/>");

							if (p.TextValues.Length > 0)
							{
								string[] values = p.TextValues.Split(';');
								sw.Write("<Enum>");
								for (int k = 0; k < values.Length; k++)
								{
									if (k > 0)
										sw.Write(";");
									sw.Write(k + "=" + Translate2NetBiter(values[k]));
								}
								sw.WriteLine("</Enum>");
							}

							sw.ChangeIndentLevel(-1);
							sw.WriteLine("</Point>");
							CurrCE.AddRegister(p.ModbusIndex);
							// Remembers this variable's menu, so the next one can tell whether it
							// changed.
							CurrCE.GroupDescription = tmpVarGroup;
							//2013-06-20: status var can be structure: increment count!!!
							CurrCE.increaseCounter(1);
						}
						cache_list.Add(CurrCE);
						sw.ChangeIndentLevel(-1);
						sw.WriteLine("</Group>");
					}
					// at the end: the caching table
					sw.WriteLine("<Cache>");
					sw.ChangeIndentLevel(1);
					// CacheEntry ids are positions i + 1, the same numbers Points put in their
					// cache attribute. Empty entries are left out without renumbering the rest.
					// FirstRegister 0x2000 and LastRegister 0x2031 give multiple="50".
					for (i = 0; i < cache_list.Count; i++)
					{
						TCacheEntry c = cache_list[i];
						if (c.Len() > 0)
							sw.WriteLine("<CacheEntry id=\"" + (i + 1) + "\" timeout=\"" + c.getCacheTimeout() + "\"><Address index=\"" + c.FirstRegister + "\" type=\"Holding\" multiple=\"" + c.Len() + "\"/></CacheEntry>");
					}
					sw.ChangeIndentLevel(-1);
					sw.WriteLine("</Cache>");

					// out_analog_count + 1 is the id of the first alarm group, which the event
					// groups below point at.
					i = out_analog_count;
					i++;
					sw.WriteLine("<EventGroup id=\"1\" uid=\"" + menu_id + "\" name=\"Device connected\">");
					sw.ChangeIndentLevel(1);
					// Raises "Offline" when point 1 of the first alarm group gets no response; the
					// value 3 is passed through as written.
					sw.WriteLine("<Event id=\"1\" name=\"Offline\" output=\"TRMGR\" class=\"1\" type=\"class1\" severity=\"1\">");
					sw.ChangeIndentLevel(1);
					sw.WriteLine("<TrigCondition type=\"Register\" interval=\"10\">");
					sw.ChangeIndentLevel(1);
					sw.WriteLine("<DSPoint group=\"" + i + "\" point=\"1\" />");
					sw.WriteLine("<Operator>No response</Operator>");
					sw.WriteLine("<Value>3</Value>");
					sw.WriteLine("<Recipient users=\"true\" />");
					sw.WriteLine("<Message subject=\"Offline\">Offline</Message>");
					sw.ChangeIndentLevel(-1);
					sw.WriteLine("</TrigCondition>");
					sw.ChangeIndentLevel(-1);
					sw.WriteLine("</Event>");
					sw.ChangeIndentLevel(-1);
					sw.WriteLine("</EventGroup>");

					// Event group ids reuse the alarm data group ids, starting from the first one.
					// Each event watches the point with its own alarm_index in group i.
					sw.WriteLine("<EventGroup id=\"" + i + "\" uid=\"" + menu_id + "\" name=\"Alarm Events\">");
					sw.ChangeIndentLevel(1);
					alarm_index = 0;
					for (int j = 1; j <= mcxdata.AlarmList.Count; j++)
					{
						Alarm a = mcxdata.AlarmList[j - 1];

						if (UsefulFunctions.IsValidForDependence(mcxdata, a.Dependence))
						{
							alarm_index++;
							// List position 89 is the first entry past the 88-entry packed
							// subgroup, so the events switch to the next group id there in every
							// alarm layout.
							if (j == 89)
							{
								sw.ChangeIndentLevel(-1);
								sw.WriteLine("</EventGroup>");
								i++;
								sw.WriteLine("<EventGroup id=\"" + i + "\" uid=\"" + menu_id + "\" name=\"Alarm Events - G" + (i - out_analog_count) + "\">");
								sw.ChangeIndentLevel(1);
							}

							// Unlike the coil points, any AlarmEnabled value other than "0"
							// produces an event.
							if (a.AlarmEnabled != "0")
							{
								sw.Write("<Event id=\"" + alarm_index + "\" name=\"" + Translate2NetBiter(a.Description) + "\"");
								sw.Write(" output=\"TRMGR\" class=\"1\" type=\"class1\" severity=\"");
								// Severity is 1 with both relays, 2 with only the alarm relay, 3
								// with only the warning relay, and 4 with neither.
								if (a.AlarmRele && a.WarningRele) sw.Write("1");
								else if (a.AlarmRele) sw.Write("2");
								else if (a.WarningRele) sw.Write("3");
								else sw.Write("4");

								sw.WriteLine("\">");
								sw.ChangeIndentLevel(1);
								sw.WriteLine("<TrigCondition type=\"Register\" interval=\"10\">");
								sw.ChangeIndentLevel(1);
								sw.WriteLine("<DSPoint group=\"" + i + "\" point=\"" + alarm_index + "\" />");
								sw.WriteLine("<Operator>Over</Operator>");
								// Coil and packed points read 0 or 1, so "Over 0" means active;
								// the default layout fires over 1.
								if (Config.ExportAlarmsAsCoil || Config.ExportAlarmsAsPackedArray)
									sw.WriteLine("<Value>0</Value>");
								else
									sw.WriteLine("<Value>1</Value>");
								sw.WriteLine("<Recipient users=\"true\" />");
								sw.WriteLine("<Message subject=\"" + Translate2NetBiter(a.Description) + "\">" + Translate2NetBiter(a.Description) + "</Message>");
								sw.ChangeIndentLevel(-1);
								sw.WriteLine("</TrigCondition>");
								sw.ChangeIndentLevel(-1);
								sw.WriteLine("</Event>");
							}
						}
					}
					sw.ChangeIndentLevel(-1);
					sw.WriteLine("</EventGroup>");

					sw.ChangeIndentLevel(-1);
					sw.WriteLine("</ControllerTemplate>");

					// -1 ends the array. genf is not covered by the using block, so it is closed
					// here.
					genf.WriteLine(",-1}");
					genf.Close();
				}
			}
			catch (Exception)
			{
				// Any failure returns -1, and the finally block still restores the culture.
				return -1;
			}
			finally
			{
				// 2020-03-23: restore the current culture
				Thread.CurrentThread.CurrentCulture = OrigCultureInfo;
			}
			return 1;
		}

		/// <summary>
		/// Checks every configured hidden range, each half-open; a count of 0 hides nothing.
		/// </summary>
		bool isHiddenVar(int a)
		{
			for (int j = 0; j < Config.HideVars.Count; j++)
				if (a >= Config.HideVars[j].address && a < (Config.HideVars[j].address + Config.HideVars[j].count))
					return true;
			return false;
		}

		// Locale sensitive: uses the decimal separator of the original culture
		string TranslateParamValToText(string s)
		{
			// save current culture
			CultureInfo SavedCultureInfo = Thread.CurrentThread.CurrentCulture;
			// set the original one to get the proper decimal separator
			Thread.CurrentThread.CurrentCulture = OrigCultureInfo;
			// read the decimal character of the original culture
			string DecimalSeparator = (2.3).ToString().Substring(1, 1);
			// correct string with the original culture's decimal separator
			s = s.Replace(".", DecimalSeparator);
			// remove the decimal separator
			s = s.Replace(DecimalSeparator, "");
			// restore the current culture
			Thread.CurrentThread.CurrentCulture = SavedCultureInfo;
			// return the corrected string
			return s;
		}

	}
}
