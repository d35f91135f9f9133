/*
 * Generates a LonWorks gateway configuration text file from an EldaNixData model whose values are
 * polled over Modbus RTU. SaveToLonWorks first counts the usable parameters, alarms, I/O channels
 * and status variables. For each configured Modbus node it then writes data arrays, move rules
 * between the Modbus-side and LonWorks-side arrays, client map descriptors that read holding
 * registers, and server map descriptors that expose each value as a network variable. The private
 * helpers filter entries by hidden ranges and the export list, pick analog scaling through the
 * shared fields valA–valD and lonVarType, build ASCII descriptions and size the function block
 * count. One FunctionBlock instance hands out the block and entry numbers in every self-doc
 * string, so the order in which network variables are written decides their numbering.
 */
namespace EldaNix
{
	using System;
	using System.Collections.Generic;
	using System.Threading;
	using System.Windows.Forms;
	using System.IO;

	/// <summary>
	/// Instances keep mutable scratch state (valA–valD, lonVarType, lLonFB) in fields with no
	/// locking, and every call to SaveToLonWorks reads and writes that state.
	/// </summary>
	public class LonWorksTemplate
	{
		/// <summary>
		/// Return codes of SaveToLonWorks and printHeader: OK (1) on success, FAIL (-1) when an
		/// exception is raised while writing.
		/// </summary>
		private int OK = 1;
		private int FAIL = -1;
		/// <summary>
		/// Supplies the function block number and entry number in every Nv_Selfdoc_text. Each
		/// GetNewLonEntryFB call takes one entry. The same instance lives as long as this object,
		/// so it carries over from one SaveToLonWorks call to the next.
		/// </summary>
		private FunctionBlock lLonFB = new FunctionBlock();
		/// <summary>
		/// Scaling scratch, set by setAIRangeValues and directly by the analog output loop. The
		/// analog lines read it immediately afterwards, in column order: valA is Node_Low_Scale,
		/// valB is Node_High_Scale, valC is Data_Array_Low_Scale and valD is Data_Array_High_Scale.
		/// </summary>
		private float valA;
		private float valB;
		private float valC;
		private float valD;
		/// <summary>
		/// SNVT type name for the next analog network variable, set in the same places as
		/// valA–valD.
		/// </summary>
		private string lonVarType;
		/// <summary>
		/// Largest number of parameter registers read by one parameter map descriptor. For example,
		/// 70 parameters become blocks of 32, 32 and 6.
		/// </summary>
		private int numParmToRead = 32;

		/// <summary>
		/// Settings that drive filtering and layout: hidden address ranges, the LonWorks export
		/// list, alarm packing and coil mode, and the base register indices of the analog and
		/// digital blocks.
		/// </summary>
		public NetBiterTemplate.NetBiterTemplateConfig Config = new NetBiterTemplate.NetBiterTemplateConfig();

		public bool TranslatePaScale = false;

		public bool found = false;

		/// <summary>
		/// Writes the column names of a move or map descriptor table as one separated line. The
		/// array must end with an empty string, because the loop stops only at the first "" and
		/// would index past the end without one. A separator is written only when the next name is
		/// non-empty, so {"A","B",""} with Pad 1 and Sep ", " writes "A, B" and a newline. Always
		/// returns OK.
		/// </summary>
		private int printHeader(string[] columns, StreamWriter sw, int Pad, string Sep)
		{
			int i = 0;
			while (true)
			{
				if (columns[i] != "")
				{
					sw.Write(columns[i].PadRight(Pad));
					if (columns[i + 1] != "")
						sw.Write(Sep);
				}
				else
				{
					sw.WriteLine();
					return OK;
				}
				i++;
			}
		}
		/// <summary>
		/// Check if a parameter needs to be hidden
		/// </summary>
		/// <param name="modbusIndex">The parameter modbus index</param>
		/// <returns>
		/// True if the parameter needs to be hidden
		/// False otherwise
		/// </returns>
		private bool isHiddenVar(int modbusIndex)
		{
			// Each HideVars entry covers the half-open range [address, address + count): address
			// 100 with count 3 hides 100, 101 and 102 but not 103. The loop returns on the first
			// range that covers the index, and an empty list hides nothing.
			for (int i = 0; i < Config.HideVars.Count; i++)
				if ((modbusIndex >= Config.HideVars[i].address) && (modbusIndex < (Config.HideVars[i].address + Config.HideVars[i].count)))
					return true;
			return false;
		}
		/// <summary>
		/// Set Analog Input value ranges
		/// </summary>
		/// <param name="x">Analog Input structure</param>
		/// <returns>
		/// An integer
		/// </returns>
		private int setAIRangeValues(AnalogInputConfig x)
		{
			// The chain picks lonVarType by TypeCode. NTC, NTC-10K, NTC-100K, PT1000 and NI1000TK5
			// get SNVT_temp_p, while the voltage, current and ONOFF types get SNVT_lev_percent. A
			// TypeCode matching no branch leaves lonVarType as the previous call set it.
			if (x.TypeCode == "NTC-10K")
			{
				valA = 0;
				valB = 100;
				valC = 0;
				valD = (int)Math.Pow(10, 2 + x.DecimalNumber);
				lonVarType = "SNVT_temp_p";
			}
			else if (x.TypeCode == "NTC")
			{
				valA = x.RangeMinPerc;
				valB = x.RangeMaxPerc;
				valC = 0;
				valD = (int)Math.Pow(10, 2 + x.DecimalNumber);
				lonVarType = "SNVT_temp_p";
			}
			else if (x.TypeCode == "0-5 V")
			{
				valA = x.RangeMinPerc;
				valB = x.RangeMaxPerc;
				string tmp = x.MinValue.Replace(',', '.');
				// A comma decimal separator in MinValue or MaxValue is turned into a dot before
				// float.Parse, which runs under the en-US culture that SaveToLonWorks sets. The
				// parsed value is scaled by 10^DecimalNumber, so "2,5" with DecimalNumber 1 gives
				// 25. Unparsable text throws, and SaveToLonWorks then returns FAIL.
				valC = float.Parse(tmp) * (int)Math.Pow(10, x.DecimalNumber);
				tmp = x.MaxValue.Replace(',', '.');
				valD = float.Parse(tmp) * (int)Math.Pow(10, x.DecimalNumber);
				lonVarType = "SNVT_lev_percent";
			}
			else if (x.TypeCode == "0-1 V")
			{
				valA = x.RangeMinPerc;
				valB = x.RangeMaxPerc;
				string tmp = x.MinValue.Replace(',', '.');
				valC = float.Parse(tmp) * (int)Math.Pow(10, x.DecimalNumber);
				tmp = x.MaxValue.Replace(',', '.');
				valD = float.Parse(tmp) * (int)Math.Pow(10, x.DecimalNumber);
				lonVarType = "SNVT_lev_percent";
			}
			else if (x.TypeCode == "0-10 V")
			{
				valA = x.RangeMinPerc;
				valB = x.RangeMaxPerc;
				string tmp = x.MinValue.Replace(',', '.');
				valC = float.Parse(tmp) * (int)Math.Pow(10, x.DecimalNumber);
				tmp = x.MaxValue.Replace(',', '.');
				valD = float.Parse(tmp) * (int)Math.Pow(10, x.DecimalNumber);
				lonVarType = "SNVT_lev_percent";
			}
			else if (x.TypeCode == "0-20 mA")
			{
				valA = x.RangeMinPerc;
				valB = x.RangeMaxPerc;
				string tmp = x.MinValue.Replace(',', '.');
				valC = float.Parse(tmp) * (int)Math.Pow(10, x.DecimalNumber);
				tmp = x.MaxValue.Replace(',', '.');
				valD = float.Parse(tmp) * (int)Math.Pow(10, x.DecimalNumber);
				lonVarType = "SNVT_lev_percent";
			}
			else if (x.TypeCode == "4-20 mA")
			{
				valA = x.RangeMinPerc;
				valB = x.RangeMaxPerc;
				string tmp = x.MinValue.Replace(',', '.');
				valC = float.Parse(tmp) * (int)Math.Pow(10, x.DecimalNumber);
				tmp = x.MaxValue.Replace(',', '.');
				valD = float.Parse(tmp) * (int)Math.Pow(10, x.DecimalNumber);
				lonVarType = "SNVT_lev_percent";
			}
			else if (x.TypeCode == "PT1000")
			{
				valA = x.RangeMinPerc;
				valB = x.RangeMaxPerc;
				valC = 0;
				valD = (int)Math.Pow(10, 2 + x.DecimalNumber);
				lonVarType = "SNVT_temp_p";
			}
			else if (x.TypeCode == "ONOFF")
			{
				valA = 0;
				valB = 1;
				valC = 0;
				valD = 1;
				lonVarType = "SNVT_lev_percent";
			}
			else if (x.TypeCode == "NTC-100K")
			{
				valA = x.RangeMinPerc;
				valB = x.RangeMaxPerc;
				valC = 0;
				valD = (int)Math.Pow(10, 2 + x.DecimalNumber);
				lonVarType = "SNVT_temp_p";
			}
			else if (x.TypeCode == "NI1000TK5")
			{
				valA = x.RangeMinPerc;
				valB = x.RangeMaxPerc;
				valC = 0;
				valD = (int)Math.Pow(10, 2 + x.DecimalNumber);
				lonVarType = "SNVT_temp_p";
			}
			// This block runs after the chain for every TypeCode and sets the scale values that
			// remain. ONOFF maps 0..1 to 0..1, and every other type maps node 0..100 to data array
			// 0..10^(2+DecimalNumber), for example 0..1000 with one decimal. Only lonVarType keeps
			// the value the chain gave it.
			if (x.TypeCode == "ONOFF")
			{
				valA = 0;
				valB = 1;
				valC = 0;
				valD = 1;
			}
			else
			{
				valA = 0;
				valB = 100;
				valC = 0;
				valD = (int)Math.Pow(10, 2 + x.DecimalNumber);
			}
			// The return value is always 0, and the shown callers discard it; the results leave
			// through the fields.
			return 0;
		}
		/// <summary>
		/// Check if the parameter is configured to be exported
		/// </summary>
		/// <param name="x">Parameter structure</param>
		/// <returns>True if the
		/// parameter is exported, false otherwise</returns>
		private bool isExportedParam(Parameter x)
		{
			// An empty LonWorksExport list exports every parameter. Otherwise a parameter is
			// exported only when some entry's VariableName equals its own in an exact,
			// case-sensitive comparison, and entries with a null name are skipped. The local found
			// hides the public field of the same name, which stays unchanged.
			bool found = false;
			if (Config.LonWorksExport.Count > 0)
			{
				for (int i = 0; i < Config.LonWorksExport.Count; i++)
					if (Config.LonWorksExport[i].VariableName != null)
						if (Config.LonWorksExport[i].VariableName == x.VariableName)
							found = true;
			}
			else
				found = true;
			return found;
		}
		/// <summary>
		/// It get Gateway NodeID from Label "ssa" or Variable Name "Params_Sys_NodeID"
		/// </summary>
		/// <param name="mcxdata">The EldaNix structure</param>
		/// <returns>The default Node ID</returns>
		private string getNodeIDFromMCXData(EldaNixData mcxdata)
		{
			// Get default NodeID
			string nodeID = "1";
			// The first parameter labelled "ssa" or "SEr", or named Params_Sys_NodeID, supplies
			// its DefaultValue as the Modbus node ID; without a match the result is "1". The
			// caller passes this text to Convert.ToInt32, so a non-numeric default makes
			// SaveToLonWorks return FAIL.
			for (int i = 0; i < mcxdata.ParamList.Count; i++)
			{
				if (mcxdata.ParamList[i].Label == "ssa" || mcxdata.ParamList[i].Label == "SEr" || mcxdata.ParamList[i].VariableName == "Params_Sys_NodeID")
				{
					nodeID = mcxdata.ParamList[i].DefaultValue;
					break;
				}
			}
			return nodeID;
		}
		/// <summary>
		/// Get the number of needed FB
		/// </summary>
		/// <param name="mcxdata">The MCX Structure</param>
		/// <param name="NumberOfDevices">The number of node to be created on the LON</param>
		/// <returns>An integer with the number of FB</returns>
		private int getNumOfFB(EldaNixData mcxdata, int NumberOfDevices)
		{
			// Estimates how many function blocks the LonWorks side needs. Each counted parameter
			// yields two network variables (an nvo and an nvi), and each alarm or I/O channel
			// yields one. The total is multiplied by the number of devices, divided by the
			// per-block entry count from lLonFB.GetDefaultFB_Entry() and raised by 1. The result
			// goes into the Bridge title line.
			int numParam = 0;
			int numIO = 0;
			int numOfFB = 0;

			for (int i = 1; i <= mcxdata.ParamList.Count; i++)
			{
				Parameter param = mcxdata.ParamList[i - 1];
				// The dependence test gates every parameter, alarm and status variable throughout
				// this class. A parameter counts only when it also is enabled, lies outside every
				// hidden range, is exported and is gateway-selected.
				if (UsefulFunctions.IsValidForDependence(mcxdata, param.Dependence))
				{
					if (param.Enabled == true && !isHiddenVar(param.ModbusIndex) && isExportedParam(param) && param.GatewaySelected == true)
					{
						numParam++;
					}
				}
			}

			// With packed alarms only alarms whose AlarmEnabled is "1" count, which matches the
			// server-side loop that writes one nvoalrm entry per enabled alarm. Without packing
			// every dependency-valid alarm counts, enabled or not.
			if (Config.ExportAlarmsAsPackedArray)
			{
				for (int i = 0; i < mcxdata.AlarmList.Count; i++)
				{
					Alarm alarm = mcxdata.AlarmList[i];
					if (UsefulFunctions.IsValidForDependence(mcxdata, alarm.Dependence))
					{
						if (alarm.AlarmEnabled == "1")
						{
							numIO++;
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < mcxdata.AlarmList.Count; i++)
				{
					Alarm alarm = mcxdata.AlarmList[i];
					if (UsefulFunctions.IsValidForDependence(mcxdata, alarm.Dependence))
					{
						numIO++;
					}
				}
			}

			// A digital channel counts when its variable name is non-empty and is not one of the
			// two not-used markers; the server-side DI and DO loops skip the same names.
			for (int i = 1; i <= mcxdata.DigitalInputInstance.AvailableDigitalInputNumber; i++)
			{
				DigitalIOConfig DIConfig = mcxdata.DigitalInputInstance.DIConfigList[i - 1];
				if ((DIConfig.VariableName != "") && (DIConfig.VariableName != "DI_Not_Used") && (DIConfig.VariableName != "Not_Used_DI"))
				{
					numIO++;
				}
			}
			for (int i = 1; i <= mcxdata.DigitalOutputInstance.AvailableDigitalOutputNumber; i++)
			{
				DigitalIOConfig DOConfig = mcxdata.DigitalOutputInstance.DOConfigList[i - 1];
				if ((DOConfig.VariableName != "") && (DOConfig.VariableName != "DO_Not_Used") && (DOConfig.VariableName != "Not_Used_DO"))
				{
					numIO++;
				}
			}
			// Analog inputs and outputs count when they have a variable name and their TypeCode is
			// not "NO".
			for (int i = 1; i <= mcxdata.AnalogInputInstance.AvailableAnalogInputNumber; i++)
			{
				AnalogInputConfig AIConfig = mcxdata.AnalogInputInstance.AIConfigList[i - 1];
				if ((AIConfig.VariableName != "") && (AIConfig.TypeCode != "NO"))
				{
					numIO++;
				}
			}
			for (int i = 1; i <= mcxdata.AnalogOutputInstance.AvailableAnalogOutputNumber; i++)
			{
				AnalogOutputConfig AOConfig = mcxdata.AnalogOutputInstance.AOConfigList[i - 1];
				if ((AOConfig.VariableName != "") && (AOConfig.TypeCode != "NO"))
				{
					numIO++;
				}
			}

			// Status variables are added to numParam as well, so each adds two entries like a
			// parameter, matching the nvoStatus and nviStatus written per variable. Hidden ranges
			// are not checked in this loop.
			for (int i = 0; i < mcxdata.ParamList.Count; i++)
			{
				Parameter param = mcxdata.ParamList[i];
				if (param.StatusVarSelected)
					if (UsefulFunctions.IsValidForDependence(mcxdata, param.Dependence))
					{
						if (mcxdata.ParamList[i].Enabled == true && isExportedParam(param) && mcxdata.ParamList[i].GatewaySelected == true)
						{
							numParam++;
						}
					}
			}

			// Worked example: 10 parameters, 20 I/O channels and 2 devices give 10*2*2 + 20*2 = 80
			// entries. With E entries per block the result is 80 / E + 1 in integer division, so
			// an exact multiple still gets one extra block.
			numOfFB = ((((numParam * 2) * NumberOfDevices) + (numIO * NumberOfDevices)) / lLonFB.GetDefaultFB_Entry()) + 1;
			return numOfFB;
		}
		/// <summary>
		/// Check if the provided string is valid
		/// </summary>
		/// <param name="sInput">String to be validity checked</param>
		/// <param name="sLabel">Variable Label (Optional)</param>
		/// <param name="sDescription">Variable description</param>
		/// <param name="idx">Variable index</param>
		/// <returns>A valid ASCII string</returns>
		private string CheckValidASCIIString(string sInput, string sLabel, string sDescription, int idx)
		{
			// Returns sInput when UsefulFunctions.IsValidASCIIString accepts it. Otherwise it
			// falls back to "label - description idx" and then to "description idx". A rejected
			// parameter description with label ssa at index 5 becomes "ssa - Parameter 5", or
			// "Parameter 5" if that is rejected too. The last fallback is returned without another
			// check.
			string sOut = sInput;
			if (!UsefulFunctions.IsValidASCIIString(sOut))
			{
				sOut = sLabel + " - " + sDescription + " " + idx.ToString();
				if (!UsefulFunctions.IsValidASCIIString(sOut))
					sOut = sDescription + " " + idx.ToString();
			}
			return sOut;
		}
		/// <summary>
		/// Function for saving configuration on a LonWorks file
		/// </summary>
		/// <param name="mcxdata">The EldaNix Structure</param>
		/// <param name="cFileName">Location of the LonWorks file</param>
		/// <returns>An integer which describes if the save process has had success (1) or has failed (-1)</returns>
		public int SaveToLonWorks(EldaNixData mcxdata, string cFileName)
		{
			// Writes the whole configuration to cFileName and returns OK, or FAIL if anything
			// throws, such as a bad node ID, an unparsable analog range or an I/O error. PAD is 1,
			// so PadRight(PAD) leaves any non-empty text unchanged, and the fields are separated
			// only by SEP.
			int PAD = 1;
			string SEP = ", ";

			// The AI and AO arrays are sized by the available channel counts, not by how many
			// channels are in use. An unused channel therefore keeps its slot, and channel i
			// always sits at offset i-1.
			int cNumAI = mcxdata.AnalogInputInstance.AvailableAnalogInputNumber;
			int cNumAO = mcxdata.AnalogOutputInstance.AvailableAnalogOutputNumber;
			int cNumDI = mcxdata.DigitalInputInstance.AvailableDigitalInputNumber;
			int cNumDO = mcxdata.DigitalOutputInstance.AvailableDigitalOutputNumber;

			// tParam counts dependency-valid, non-status parameters and sizes the parameter arrays
			// and block reads. mInd_1 takes the ModbusIndex of the first of them. A stored 0
			// counts as unset, so a first index of 0 is replaced by the next one. mInd_1 is the
			// start address of the parameter block reads.
			int tParam = 0;
			int mInd_1 = 0;
			for (int i = 0; i < mcxdata.ParamList.Count; i++)
			{
				Parameter x = mcxdata.ParamList[i];
				if (UsefulFunctions.IsValidForDependence(mcxdata, x.Dependence) && !x.StatusVarSelected)
				{
					tParam++;
					if ((mInd_1 == 0))
						mInd_1 = x.ModbusIndex;
				}
			}
			int cNumP = tParam;
			// alarmStart tracks the lowest ModbusIndex among dependency-valid alarms, treating 0
			// as not yet set. It is the start address of the packed alarm read and the base of the
			// coil-mode bit offsets.
			int tAlarm = 0;
			int alarmStart = 0;
			for (int i = 0; i < mcxdata.AlarmList.Count; i++)
			{
				Alarm x = mcxdata.AlarmList[i];
				if (UsefulFunctions.IsValidForDependence(mcxdata, x.Dependence))
				{
					tAlarm++;
					if ((alarmStart == 0))
						alarmStart = x.ModbusIndex;
					else if (x.ModbusIndex < alarmStart)
						alarmStart = x.ModbusIndex;
				}
			}
			int cNumAA = tAlarm;

			// sNumSA counts dependency-valid status variables whatever their export state. The
			// later loops compare their running counter with it to detect the last status
			// variable.
			int tStatusParam = 0;
			for (int i = 0; i < mcxdata.ParamList.Count; i++)
			{
				Parameter x = mcxdata.ParamList[i];
				if (!x.StatusVarSelected)
					continue;
				if (UsefulFunctions.IsValidForDependence(mcxdata, x.Dependence))
					tStatusParam++;
			}
			int sNumSA = tStatusParam;

			int sNumSB = 0;
			int sNumSB32 = 0;
			for (int i = 0; i < mcxdata.ParamList.Count; i++)
			{
				if (!mcxdata.ParamList[i].StatusVarSelected)
					continue;
                if (UsefulFunctions.IsValidForDependence(mcxdata, mcxdata.ParamList[i].Dependence))
                {
                    if (ConversionBasic.Is32bitIntVarType(mcxdata.ParamList[i]))
                        sNumSB32++;
                }
			}
			// sNumSB is the 16-bit remainder. For example, 5 status variables of which 2 are
			// 32-bit give sNumSB 3 and sNumSB32 2, so the Modbus SB array holds 4 registers.
			sNumSB = sNumSA - sNumSB32;

			// These prefixes are empty and are put before every line of their section, headers
			// included, so a value here would prefix that whole section.
			string fHead = "";
			string fAlrm = "";
			string fAInp = "";
			string fAOut = "";
			string fDigI = "";
			string fDigO = "";
			string fStat = "";

			// Printed with format "00" in the Scan_Interval column of the client descriptors, so
			// they appear as "02".
			int AI_PAD = 2;
			int AO_PAD = 2;
			int DI_PAD = 2;
			int DO_PAD = 2;
			// Longest run of consecutive status registers merged into one status map descriptor. A
			// run that reaches 30 is closed even if the next address follows on.
			int mbTCPFunctionMaxReg = 30;

			// The en-US culture makes float.Parse in setAIRangeValues read a dot as the decimal
			// separator and makes number formatting use a dot. The setting stays on the calling
			// thread after the method returns.
			Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US", false);

			try
			{
				// Opening the writer creates or overwrites cFileName. The using block disposes it
				// when an exception escapes, and the catch then returns FAIL, leaving whatever was
				// written so far in the file.
				using (StreamWriter sw = new StreamWriter(cFileName))
				{
					int numOfDevices = 1;
					int numAlarmsFB;
					List<int> LWNodeID = new List<int>();
					// Multi-unit mode reads node IDs from LonWorksUnitList, separated by ';' or
					// ','. For example, "3;5,7" gives nodes 3, 5 and 7 and three device passes. An
					// empty item, such as one from a trailing separator, makes Convert.ToInt32
					// throw, so the method returns FAIL. Otherwise one device is written with the
					// ID from getNodeIDFromMCXData.
					if (mcxdata.GatewayData.LonWorksEnableMultiUnit && mcxdata.GatewayData.LonWorksUnitList.Trim() != string.Empty)
					{
						string[] vals = mcxdata.GatewayData.LonWorksUnitList.Split(new char[] { ';', ',' });
						if (vals.Length > 0)
						{
							for (int i = 0; i < vals.Length; i++)
								LWNodeID.Add(Convert.ToInt32(vals[i].Trim()));
							numOfDevices = LWNodeID.Count;
						}
					}
					else
					{
						LWNodeID.Add(Convert.ToInt32(getNodeIDFromMCXData(mcxdata)));
					}
					// Computed before any output because the Bridge title line embeds the function
					// block count.
					numAlarmsFB = getNumOfFB(mcxdata, numOfDevices);

					sw.WriteLine("//");
					sw.WriteLine("// ProtoCessor LonWorks configuration file");
					sw.WriteLine("// Created by EldaNix ver. " + Program.ProgramShortVer);
					sw.WriteLine("// WARNING: This file is automatically generated and overwritten !");
					sw.WriteLine("//");
					sw.WriteLine();

					//---- gateway info ----
					sw.WriteLine("//--------------------------------------------------------------------------------");
					sw.WriteLine("// Common Information");
					sw.WriteLine("//");
					sw.WriteLine("Bridge");
					sw.WriteLine("Title,                             System_Address");
					// numAlarmsFB, the count from getNumOfFB, goes between the square brackets;
					// the rest of the line is fixed text.
					sw.WriteLine("\"&3.3@0Node,521[" + numAlarmsFB.ToString() + "]Device;MCX_LON_GW\", 11");
					sw.WriteLine();

					sw.WriteLine("//--------------------------------------------------------------------------------");
					sw.WriteLine("// Client Side Connections");
					sw.WriteLine("//");
					sw.WriteLine("Connections");
					sw.WriteLine("Port , Baud  , Parity , Data_Bits , Stop_Bits , Protocol    , Poll_Delay");
					// One serial port S1 at 19200 baud, 8 data bits, no parity and 1 stop bit,
					// running Modbus RTU. Every device node written below uses it.
					sw.WriteLine("S1   , 19200 , None   , 8         , 1         , Modbus_RTU  , 0.100s");
					sw.WriteLine();

					// Each pass writes a full set of arrays, moves and descriptors for one Modbus
					// node. Names carry the two-digit device index (01, 02, ...) so the sets of
					// different passes do not collide. node_LW_1 is the same LonWorks node in
					// every pass.
					for (int deviceIdx = 1; deviceIdx <= numOfDevices; deviceIdx++)
					{
						string node_LW_1 = "LON_DEV_1";
						// For example, MOD_DEV_02 on the second pass; this name ties the pass's
						// client map descriptors to its node line.
						string node_CL_1 = "MOD_DEV_" + deviceIdx.ToString("00").PadRight(PAD);

						sw.WriteLine("//--------------------------------------------------------------------------------");
						sw.WriteLine("// Device #" + deviceIdx.ToString("00").PadRight(PAD));
						sw.WriteLine("//");

						sw.WriteLine("//--------------------------------------------------------------------------------");
						sw.WriteLine("Data_Arrays");
						sw.WriteLine("Data_Array_Name, Data_Format, Data_Array_Length");

						// should be implemented only once!
						if (deviceIdx == 1)
						{
							// The dummy array backs the nviStatus and nvoRequest entries at
							// offsets 50 and 00, which are also written only on the first pass.
							sw.WriteLine("dummy,           Float,       100");
						}

						sw.WriteLine();
						sw.WriteLine("//--------------------------------------------------------------------------------");
						sw.WriteLine("// Client Side - ModBus");
						sw.WriteLine("//");
						sw.WriteLine();

						sw.WriteLine("//--------------------------------------------------------------------------------");
						sw.WriteLine("// Client Side Nodes (Address_Type: PDU: 0 - 65535, ADU: 1 - 65536)");
						sw.WriteLine("//");
						sw.WriteLine("Nodes");
						sw.WriteLine("Node_Name   , Node_ID  , Protocol   , Port , Address_Type , Timeout , Retries , Recovery_Interval");
						// The Modbus node ID comes from LWNodeID by position, and ToString("")
						// prints it as a plain integer.
						sw.WriteLine(node_CL_1 + "  , " + LWNodeID[deviceIdx - 1].ToString("") + "       , Modbus_RTU , S1   , ADU          , 2       , 2       , 10");
						sw.WriteLine();
						sw.WriteLine("Data_Arrays");
						sw.WriteLine("Data_Array_Name".PadRight(PAD) + SEP + "Data_Format".PadRight(PAD) + SEP + "Data_Array_Length".PadRight(PAD));
						// Modbus-side arrays (DA_M_...) receive the register reads. The parameter
						// array has cNumP Sint16 slots, one per dependency-valid non-status
						// parameter, exported or not, so slot offsets follow the block read order.
						sw.WriteLine(fHead + "DA_M_IO_W_PA_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + "Sint16".PadRight(PAD) + SEP + cNumP.ToString("00").PadRight(PAD));
						// Packed alarms are held as bits in registers. Coil mode rounds up to
						// groups of two registers per 32 alarms: 40 alarms give (1+40/32)*2 = 4
						// registers. Register mode uses one word per 16 alarms: 40 alarms give
						// 1+40/16 = 3. Integer division adds a spare group at exact multiples, so
						// 32 alarms give 4 registers in coil mode. Unpacked alarms take one
						// register each.
						if (Config.ExportAlarmsAsPackedArray)
						{
							if(Config.ExportAlarmsAsCoil)
								sw.WriteLine(fAlrm + "DA_M_IO_W_AA_" + deviceIdx.ToString("00").PadRight(PAD).PadRight(PAD) + SEP + "Sint16".PadRight(PAD) + SEP + ((1+cNumAA/32)*2).ToString("00").PadRight(PAD));
							else
								sw.WriteLine(fAlrm + "DA_M_IO_W_AA_" + deviceIdx.ToString("00").PadRight(PAD).PadRight(PAD) + SEP + "Sint16".PadRight(PAD) + SEP + ((1 + cNumAA / 16)*1).ToString("00").PadRight(PAD));
						}
						else
						{
							sw.WriteLine(fAlrm + "DA_M_IO_W_AA_" + deviceIdx.ToString("00").PadRight(PAD).PadRight(PAD) + SEP + "Sint16".PadRight(PAD) + SEP + cNumAA.ToString("00").PadRight(PAD));
						}
						sw.WriteLine(fAInp + "DA_M_IO_W_AI_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + "Sint16".PadRight(PAD) + SEP + cNumAI.ToString("00").PadRight(PAD));
						sw.WriteLine(fAOut + "DA_M_IO_W_AO_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + "Sint16".PadRight(PAD) + SEP + cNumAO.ToString("00").PadRight(PAD));
						// Digital inputs and outputs are each held as two registers, that is 32
						// bits, matching the 32-bit LonWorks arrays and the Bit_Extract moves
						// below.
						sw.WriteLine(fDigI + "DA_M_IO_W_DI_" + deviceIdx.ToString("00").PadRight(PAD).PadRight(PAD) + SEP + "Sint16".PadRight(PAD) + SEP + "2".PadRight(PAD));
						sw.WriteLine(fDigO + "DA_M_IO_W_DO_" + deviceIdx.ToString("00").PadRight(PAD).PadRight(PAD) + SEP + "Sint16".PadRight(PAD) + SEP + "2".PadRight(PAD));
						// Status arrays are written only when such variables exist. SA holds one
						// register per 16-bit value. SB holds each 32-bit value as two Sint16
						// registers, hence the length sNumSB32 * 2.
						if (sNumSB > 0)
							sw.WriteLine(fStat + "DA_M_IO_W_SA_" + deviceIdx.ToString("00").PadRight(PAD).PadRight(PAD) + SEP + "Sint16".PadRight(PAD) + SEP + sNumSB.ToString("00").PadRight(PAD));
						if (sNumSB32 > 0)
							sw.WriteLine(fStat + "DA_M_IO_W_SB_" + deviceIdx.ToString("00").PadRight(PAD).PadRight(PAD) + SEP + "Sint16".PadRight(PAD) + SEP + (sNumSB32 * 2).ToString("00").PadRight(PAD));
						sw.WriteLine();

						sw.WriteLine("//--------------------------------------------------------------------------------");
						sw.WriteLine("// Server Side - LonWorks");
						sw.WriteLine("//");
						sw.WriteLine("Data_Arrays");
						sw.WriteLine("Data_Array_Name".PadRight(PAD) + SEP + "Data_Format".PadRight(PAD) + SEP + "Data_Array_Length".PadRight(PAD));
						// IN arrays carry Modbus data to the nvo variables, and OU arrays receive
						// values written to the nvi variables for the moves back to Modbus. All
						// three parameter arrays have length cNumP, so one offset names the same
						// parameter in each.
						sw.WriteLine(fHead + "DA_L_IN_W_PA_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + "Sint16".PadRight(PAD) + SEP + cNumP.ToString("00").PadRight(PAD));
						sw.WriteLine(fHead + "DA_L_OU_W_PA_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + "Sint16".PadRight(PAD) + SEP + cNumP.ToString("00").PadRight(PAD));
						// The LonWorks alarm array is a Bit array with the same group count as the
						// Modbus side: 40 alarms give 64 bits in coil mode or 48 bits in register
						// mode.
						if (Config.ExportAlarmsAsPackedArray)
						{
							if(Config.ExportAlarmsAsCoil)
								sw.WriteLine(fAlrm + "DA_L_IO_W_AA_" + deviceIdx.ToString("00").PadRight(PAD).PadRight(PAD) + SEP + "Bit".PadRight(PAD) + SEP + (32 * (1+cNumAA/32)).ToString("00").PadRight(PAD));
							else
								sw.WriteLine(fAlrm + "DA_L_IO_W_AA_" + deviceIdx.ToString("00").PadRight(PAD).PadRight(PAD) + SEP + "Bit".PadRight(PAD) + SEP + (16 * (1+cNumAA/16)).ToString("00").PadRight(PAD));
						}
						else
						{
							sw.WriteLine(fAlrm + "DA_L_IO_W_AA_" + deviceIdx.ToString("00").PadRight(PAD).PadRight(PAD) + SEP + "Sint16".PadRight(PAD) + SEP + cNumAA.ToString("00").PadRight(PAD));
						}
						sw.WriteLine(fAInp + "DA_L_IO_W_AI_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + "Sint16".PadRight(PAD) + SEP + cNumAI.ToString("00").PadRight(PAD));
						sw.WriteLine(fAOut + "DA_L_IO_W_AO_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + "Sint16".PadRight(PAD) + SEP + cNumAO.ToString("00").PadRight(PAD));
						sw.WriteLine(fDigI + "DA_L_IO_W_DI_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + "Bit".PadRight(PAD) + SEP + "32".PadRight(PAD));
						sw.WriteLine(fDigO + "DA_L_IO_W_DO_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + "Bit".PadRight(PAD) + SEP + "32".PadRight(PAD));
						if (sNumSB > 0)
							sw.WriteLine(fStat + "DA_L_IN_W_SA_" + deviceIdx.ToString("00").PadRight(PAD).PadRight(PAD) + SEP + "Sint16".PadRight(PAD) + SEP + sNumSB.ToString("00").PadRight(PAD));
						// On this side each 32-bit status value takes one Sint32 slot, so the
						// length is sNumSB32 and not twice it.
						if (sNumSB32 > 0)
							sw.WriteLine(fStat + "DA_L_IN_W_SB_" + deviceIdx.ToString("00").PadRight(PAD).PadRight(PAD) + SEP + "Sint32".PadRight(PAD) + SEP + sNumSB32.ToString("00").PadRight(PAD));
						if (sNumSB > 0)
							sw.WriteLine(fStat + "DA_L_OU_W_SA_" + deviceIdx.ToString("00").PadRight(PAD).PadRight(PAD) + SEP + "Sint16".PadRight(PAD) + SEP + sNumSB.ToString("00").PadRight(PAD));
						if (sNumSB32 > 0)
							sw.WriteLine(fStat + "DA_L_OU_W_SB_" + deviceIdx.ToString("00").PadRight(PAD).PadRight(PAD) + SEP + "Sint32".PadRight(PAD) + SEP + sNumSB32.ToString("00").PadRight(PAD));
						sw.WriteLine();

						sw.WriteLine("//--------------------------------------------------------------------------------");
						sw.WriteLine("// Translations");
						sw.WriteLine("//");
						sw.WriteLine("Moves");

						// The empty last name ends printHeader's loop.
						string[] header = { "Function", "Source_Data_Array", "Source_Offset", "Target_Data_Array", "Target_Offset", "Length", "Scan_Interval", "" };
						this.printHeader(header, sw, PAD, SEP);

						// The whole parameter block is copied on each scan from the Modbus array
						// to the LonWorks input array, offset 00 to 00.
						sw.WriteLine(fHead + "Move_Only".PadRight(PAD) + SEP + "DA_M_IO_W_PA_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + "00".PadRight(PAD) + SEP + "DA_L_IN_W_PA_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + "00".PadRight(PAD) + SEP + cNumP.ToString("00").PadRight(PAD) + SEP + "1");
						
						// paramArrayIndex advances for every dependency-valid non-status
						// parameter, exported or not, so it matches the slot used by the bulk move
						// and the block reads. Only exported, gateway-selected parameters get a
						// one-register write-back move from DA_L_OU to DA_M.
						int paramArrayIndex = -1;
						for (int i = 0; i < mcxdata.ParamList.Count; i++)
						{
							Parameter pp = mcxdata.ParamList[i];
							if (UsefulFunctions.IsValidForDependence(mcxdata, pp.Dependence) && !pp.StatusVarSelected)
							{
								paramArrayIndex++;
								if (isExportedParam(pp) && pp.GatewaySelected == true)
									sw.WriteLine(fHead + "Move_Only".PadRight(PAD) + SEP + "DA_L_OU_W_PA_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + paramArrayIndex.ToString("00").PadRight(PAD) + SEP + "DA_M_IO_W_PA".PadRight(PAD) + "_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + paramArrayIndex.ToString("00").PadRight(PAD) + SEP + "01".PadRight(PAD) + SEP + "1");
							}
						}

						// Unpacked alarms are copied register for register. Packed alarms use
						// Bit_Extract to spread the registers into the Bit array, with the same
						// bit count as that array's declared length.
						if (!Config.ExportAlarmsAsPackedArray)
							sw.WriteLine(fAlrm + "Move_Only".PadRight(PAD) + SEP + "DA_M_IO_W_AA_" + deviceIdx.ToString("00").PadRight(PAD).PadRight(PAD) + SEP + "00".PadRight(PAD) + SEP + "DA_L_IO_W_AA_" + deviceIdx.ToString("00").PadRight(PAD).PadRight(PAD) + SEP + "00".PadRight(PAD) + SEP + cNumAA.ToString("00").PadRight(PAD));
						else
						{
                            if(Config.ExportAlarmsAsCoil)
							    sw.WriteLine(fAlrm + "Bit_Extract".PadRight(PAD) + SEP + "DA_M_IO_W_AA_" + deviceIdx.ToString("00").PadRight(PAD).PadRight(PAD) + SEP + "00".PadRight(PAD) + SEP + "DA_L_IO_W_AA_" + deviceIdx.ToString("00").PadRight(PAD).PadRight(PAD) + SEP + "00".PadRight(PAD) + SEP + (32 * (1+cNumAA/32)).ToString("00").PadRight(PAD) + SEP + "1");
                            else
								sw.WriteLine(fAlrm + "Bit_Extract".PadRight(PAD) + SEP + "DA_M_IO_W_AA_" + deviceIdx.ToString("00").PadRight(PAD).PadRight(PAD) + SEP + "00".PadRight(PAD) + SEP + "DA_L_IO_W_AA_" + deviceIdx.ToString("00").PadRight(PAD).PadRight(PAD) + SEP + "00".PadRight(PAD) + SEP + (16 * (1 + cNumAA / 16)).ToString("00").PadRight(PAD) + SEP + "1");
						}
						sw.WriteLine(fAInp + "Move_Only".PadRight(PAD) + SEP + "DA_M_IO_W_AI_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + "00".PadRight(PAD) + SEP + "DA_L_IO_W_AI_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + "00".PadRight(PAD) + SEP + cNumAI.ToString("00").PadRight(PAD) + SEP + "1");
						sw.WriteLine(fAOut + "Move_Only".PadRight(PAD) + SEP + "DA_M_IO_W_AO_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + "00".PadRight(PAD) + SEP + "DA_L_IO_W_AO_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + "00".PadRight(PAD) + SEP + cNumAO.ToString("00").PadRight(PAD) + SEP + "1");
						// The two digital registers of DI and of DO are each spread into 32 bits.
						sw.WriteLine(fDigI + "Bit_Extract".PadRight(PAD) + SEP + "DA_M_IO_W_DI_" + deviceIdx.ToString("00").PadRight(PAD).PadRight(PAD) + SEP + "00".PadRight(PAD) + SEP + "DA_L_IO_W_DI_" + deviceIdx.ToString("00").PadRight(PAD).PadRight(PAD) + SEP + "00".PadRight(PAD) + SEP + "32".PadRight(PAD) + SEP + "1");
						sw.WriteLine(fDigO + "Bit_Extract".PadRight(PAD) + SEP + "DA_M_IO_W_DO_" + deviceIdx.ToString("00").PadRight(PAD).PadRight(PAD) + SEP + "00".PadRight(PAD) + SEP + "DA_L_IO_W_DO_" + deviceIdx.ToString("00").PadRight(PAD).PadRight(PAD) + SEP + "00".PadRight(PAD) + SEP + "32".PadRight(PAD) + SEP + "1");
						// 16-bit status values are moved in bulk. Join_Int32 combines each
						// register pair of the Modbus SB array into one Sint32 slot, sNumSB32
						// slots in all.
						if (sNumSB > 0)
							sw.WriteLine(fStat + "Move_Only".PadRight(PAD) + SEP + "DA_M_IO_W_SA_" + deviceIdx.ToString("00").PadRight(PAD).PadRight(PAD) + SEP + "00".PadRight(PAD) + SEP + "DA_L_IN_W_SA_" + deviceIdx.ToString("00").PadRight(PAD).PadRight(PAD) + SEP + "00".PadRight(PAD) + SEP + sNumSB.ToString("00").PadRight(PAD) + SEP + "1");
						if (sNumSB32 > 0)
							sw.WriteLine(fStat + "Join_Int32".PadRight(PAD) + SEP + "DA_M_IO_W_SB_" + deviceIdx.ToString("00").PadRight(PAD).PadRight(PAD) + SEP + "00".PadRight(PAD) + SEP + "DA_L_IN_W_SB_" + deviceIdx.ToString("00").PadRight(PAD).PadRight(PAD) + SEP + "00".PadRight(PAD) + SEP + sNumSB32.ToString("00").PadRight(PAD) + SEP + "1");

						// Write-back moves for status variables: 16-bit values use Move_Only, and
						// 32-bit values use Split_Int32 from one Sint32 slot into a register pair.
						// Both indices advance only for exported variables.
						int statVarAArrayIndex = -1;
						int statVarBArrayIndex = -1;
						for (int i = 0; i < mcxdata.ParamList.Count; i++)
						{
							Parameter x = mcxdata.ParamList[i];
							if (!x.StatusVarSelected)
								continue;
							if (UsefulFunctions.IsValidForDependence(mcxdata, x.Dependence))
							{
								if (isExportedParam(x))
								{
									if (!ConversionBasic.Is32bitIntVarType(x))
									{
										statVarAArrayIndex++;
										sw.WriteLine(fStat + "Move_Only".PadRight(PAD) + SEP + "DA_L_OU_W_SA_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + statVarAArrayIndex.ToString("00").PadRight(PAD) + SEP + "DA_M_IO_W_SA_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + statVarAArrayIndex.ToString("00").PadRight(PAD) + SEP + "01".PadRight(PAD) + SEP + "1");
									}
									else
									{
										statVarBArrayIndex++;
										sw.WriteLine(fStat + "Split_Int32".PadRight(PAD) + SEP + "DA_L_OU_W_SB_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + statVarBArrayIndex.ToString("00").PadRight(PAD) + SEP + "DA_M_IO_W_SB_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + statVarBArrayIndex.ToString("00").PadRight(PAD) + SEP + "01".PadRight(PAD) + SEP + "1");
									}
								}
							}
						}
						sw.WriteLine();

						sw.WriteLine("//--------------------------------------------------------------------------------");
						sw.WriteLine("// Client Side Map Descriptors");
						sw.WriteLine("//");
						sw.WriteLine("// Parameters");
						sw.WriteLine(fHead + "Map_Descriptors");

						int startParamAdd = 0;
						int numOfRegParamToRead = 0;

						string[] header_2 = { fHead + "Map_Descriptor_Name", "Data_Array_Name", "Data_Array_Offset", "Function", "Node_Name", "Data_Type", "Address", "Length", "Scan_Interval", "" };
						this.printHeader(header_2, sw, PAD, SEP);
						int cnt = 0;
						// Reads cNumP registers in blocks of at most numParmToRead, starting at
						// mInd_1. With cNumP 70 and mInd_1 100, the blocks land at array offsets
						// 00, 32 and 64 and read addresses 100, 132 and 164 with lengths 32, 32
						// and 6. Addresses are assumed contiguous from mInd_1, whatever each
						// parameter's own ModbusIndex is.
						for (int i = 1; i <= cNumP; i += numParmToRead)
						{
							cnt++;

							startParamAdd = i;
							// The last block takes the remainder: with cNumP 70 and i 65 that is
							// 70 - 65 + 1 = 6.
							numOfRegParamToRead = (cNumP - i + 1) < numParmToRead ? (cNumP - i + 1) : numParmToRead;

							sw.WriteLine(fHead + ("Prm_M_IN_BLK" + cnt.ToString("00")).PadRight(PAD) + SEP + "DA_M_IO_W_PA_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + (startParamAdd - 1).ToString("00").PadRight(PAD) + SEP + ("RDBC").PadRight(PAD) + SEP + node_CL_1.PadRight(PAD) + SEP + "Holding_Register".PadRight(PAD) + SEP + (mInd_1 - 1 + startParamAdd).ToString("00").PadRight(PAD) + SEP + numOfRegParamToRead.ToString("00").PadRight(PAD) + SEP + AI_PAD.ToString("00").PadRight(PAD));
						}

						sw.WriteLine();
						sw.WriteLine("// Alarm Active");
						sw.WriteLine(fAlrm + "Map_Descriptors");

						string[] header_3 = { fAlrm + "Map_Descriptor_Name", "Data_Array_Name", "Data_Array_Offset", "Function", "Node_Name", "Data_Type", "Address", "Length", "Scan_Interval", "" };
						this.printHeader(header_3, sw, PAD, SEP);

						if (Config.ExportAlarmsAsPackedArray)
						{
							// One read of 1+cNumAA/16 registers starting at alarmStart fills the
							// packed alarm array from offset 00.
							sw.WriteLine(fAlrm + "CMD_AA_" + deviceIdx.ToString("00").PadRight(PAD) + "_00".PadRight(PAD) + SEP + "DA_M_IO_W_AA_" + deviceIdx.ToString("00").PadRight(PAD).PadRight(PAD) + SEP + "00".PadRight(PAD) + SEP + ("RDBC").PadRight(PAD) + SEP + node_CL_1.PadRight(PAD) + SEP + "Holding_Register".PadRight(PAD) + SEP + alarmStart.ToString("00").PadRight(PAD) + SEP + (1+cNumAA/16).ToString("00").PadRight(PAD) + SEP + DI_PAD.ToString("00").PadRight(PAD));
						}
						else
						{
							// Unpacked mode writes one single-register read per enabled,
							// non-hidden alarm. The array offset is the alarm's position in the
							// full AlarmList, the same offset the server-side alarm loop uses.
							for (int i = 1; i <= mcxdata.AlarmList.Count; i++)
							{
								Alarm alarm = mcxdata.AlarmList[i - 1];
								if (UsefulFunctions.IsValidForDependence(mcxdata, alarm.Dependence))
								{
									if (alarm.AlarmEnabled == "1" && !isHiddenVar(alarm.ModbusIndex))
										sw.WriteLine(fAlrm + ("CMD_AA_" + deviceIdx.ToString("00").PadRight(PAD) + "_" + alarm.Label).PadRight(PAD) + SEP + "DA_M_IO_W_AA_" + deviceIdx.ToString("00").PadRight(PAD).PadRight(PAD) + SEP + (i - 1).ToString("00").PadRight(PAD) + SEP + ("RDBC").PadRight(PAD) + SEP + node_CL_1.PadRight(PAD) + SEP + "Holding_Register".PadRight(PAD) + SEP + alarm.ModbusIndex.ToString("00").PadRight(PAD) + SEP + "01".PadRight(PAD) + SEP + DI_PAD.ToString("00").PadRight(PAD));
								}
							}
						}
						
						
						sw.WriteLine();
						sw.WriteLine("// Analog Input");
						sw.WriteLine(fAInp + "Map_Descriptors");
						
						string[] header_4 = { fAInp + "Map_Descriptor_Name", "Data_Array_Name", "Data_Array_Offset", "Function", "Node_Name", "Data_Type", "Address", "Length", "Scan_Interval", "" };
						this.printHeader(header_4, sw, PAD, SEP);

						// Each used analog input i is read from register BaseAIIndex + i into slot
						// i-1; for example, BaseAIIndex 100 gives register 103 for input 3.
						for (int i = 1; i <= cNumAI; i++)
						{
							AnalogInputConfig AIConfig = mcxdata.AnalogInputInstance.AIConfigList[i - 1];
							if ((AIConfig.VariableName != "") && (AIConfig.TypeCode != "NO"))
							{
								this.setAIRangeValues(AIConfig);
								sw.WriteLine(fAInp + ("CMD_AI_" + deviceIdx.ToString("00") + "_" + i.ToString("00")).PadRight(PAD) + SEP + "DA_M_IO_W_AI_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + (i - 1).ToString("00").PadRight(PAD) + SEP + ("RDBC").PadRight(PAD) + SEP + node_CL_1.PadRight(PAD) + SEP + "Holding_Register".PadRight(PAD) + SEP + (Config.BaseAIIndex + i).ToString("00").PadRight(PAD) + SEP + "01".PadRight(PAD) + SEP + AI_PAD.ToString("00").PadRight(PAD));
							}
						}
						
						sw.WriteLine();
						sw.WriteLine("// Digital Input");
						sw.WriteLine(fDigI + "Map_Descriptors");
						
						string[] header_5 = { fDigI + "Map_Descriptor_Name", "Data_Array_Name", "Data_Array_Offset", "Function", "Node_Name", "Data_Type", "Address", "Length", "Scan_Interval", "" };
						this.printHeader(header_5, sw, PAD, SEP);

						// All digital inputs come from one 2-register read at BaseDIIndex + 1.
						sw.WriteLine(fDigI + "CMD_DI_" + deviceIdx.ToString("00") + "_00".PadRight(PAD) + SEP + "DA_M_IO_W_DI_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + "00".PadRight(PAD) + SEP + ("RDBC").PadRight(PAD) + SEP + node_CL_1.PadRight(PAD) + SEP + "Holding_Register".PadRight(PAD) + SEP + (Config.BaseDIIndex + 1).ToString("00").PadRight(PAD) + SEP + "02".PadRight(PAD) + SEP + DI_PAD.ToString("00").PadRight(PAD));
						
						sw.WriteLine();
						sw.WriteLine("// Analog Output");
						sw.WriteLine(fAOut + "Map_Descriptors");
						
						string[] header_6 = { fAOut + "Map_Descriptor_Name", "Data_Array_Name", "Data_Array_Offset", "Function", "Node_Name", "Data_Type", "Address", "Length", "" };
						this.printHeader(header_6, sw, PAD, SEP);

						// Analog outputs use the same one-register-per-channel layout from
						// BaseAOIndex + i, and this table has no Scan_Interval column.
						for (int i = 1; i <= cNumAO; i++)
						{
							AnalogOutputConfig AOConfig = mcxdata.AnalogOutputInstance.AOConfigList[i - 1];
							if ((AOConfig.VariableName != "") && (AOConfig.TypeCode != "NO"))
							{
								sw.WriteLine(fAOut + ("CMD_AO_" + deviceIdx.ToString("00") + "_" + i.ToString("00")).PadRight(PAD) + SEP + "DA_M_IO_W_AO_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + (i - 1).ToString("00").PadRight(PAD) + SEP + ("RDBC").PadRight(PAD) + SEP + node_CL_1.PadRight(PAD) + SEP + "Holding_Register".PadRight(PAD) + SEP + (Config.BaseAOIndex + i).ToString("00").PadRight(PAD) + SEP + "01".PadRight(PAD));
							}
						}
						
						sw.WriteLine();
						sw.WriteLine("// Digital Output");
						sw.WriteLine(fDigO + "Map_Descriptors");
						
						string[] header_7 = { fDigO + "Map_Descriptor_Name", "Data_Array_Name", "Data_Array_Offset", "Function", "Node_Name", "Data_Type", "Address", "Length", "" };
						this.printHeader(header_7, sw, PAD, SEP);

						// All digital outputs come from one 2-register read at BaseDOIndex + 1.
						sw.WriteLine(fDigO + "CMD_DO_" + deviceIdx.ToString("00") + "_00".PadRight(PAD) + SEP + "DA_M_IO_W_DO_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + "00".PadRight(PAD) + SEP + ("RDBC").PadRight(PAD) + SEP + node_CL_1.PadRight(PAD) + SEP + "Holding_Register".PadRight(PAD) + SEP + (Config.BaseDOIndex + 1).ToString("00").PadRight(PAD) + SEP + "02".PadRight(PAD));
						
						sw.WriteLine();
						if (sNumSB > 0)
						{
							sw.WriteLine("// Status Variables");
							sw.WriteLine(fStat + "Map_Descriptors");
							
							string[] header_8 = { fStat + "Map_Descriptor_Name", "Data_Array_Name", "Data_Array_Offset", "Function", "Node_Name", "Data_Type", "Address", "Length", "" };
							this.printHeader(header_8, sw, PAD, SEP);

							// Merges status variables with consecutive ModbusIndex into one read.
							// countParamSet is the length of the open run, and startAddress is the
							// array offset where the run lands. The run's first address is taken
							// from ParamList[i - countParamSet], which relies on the run's members
							// sitting next to each other in ParamList. Because i is 1-based,
							// ParamList[i] is the entry after x.
							int countA = 0;
							int gapAddr = 0;
							int paramCounter = 0;
							int countParamSet = 1;
							int startAddress = 0;
							for (int i = 1; i <= mcxdata.ParamList.Count; i++)
							{
								Parameter x = mcxdata.ParamList[i - 1];
								if (!x.StatusVarSelected)
									continue;
								if (UsefulFunctions.IsValidForDependence(mcxdata, x.Dependence))
								{
									paramCounter++;
									if (mcxdata.ParamList[i - 1].Enabled == true && isExportedParam(x))
									{
										if (!ConversionBasic.Is32bitIntVarType(x))
										{
											// When paramCounter reaches sNumSA, x is the last
											// dependency-valid status variable, so the open run is
											// written without looking at a following entry.
											if (paramCounter == sNumSA)
											{
												countA++;
												sw.WriteLine(fStat + ("CMD_SA_" + deviceIdx.ToString("00") + "_" + countA.ToString("00")).PadRight(PAD) + SEP + "DA_M_IO_W_SA_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + startAddress.ToString("00").PadRight(PAD) + SEP + ("RDBC").PadRight(PAD) + SEP + node_CL_1.PadRight(PAD) + SEP + "Holding_Register".PadRight(PAD) + SEP + mcxdata.ParamList[i - countParamSet].ModbusIndex.ToString("00").PadRight(PAD) + SEP + (countParamSet + gapAddr).ToString("00").PadRight(PAD));
											}
											else if ((mcxdata.ParamList[i].StatusVarSelected && (mcxdata.ParamList[i].ModbusIndex != x.ModbusIndex + 1) && mcxdata.ParamList[i].Enabled == true)
												|| (ConversionBasic.Is32bitIntVarType(mcxdata.ParamList[i])) || countParamSet == mbTCPFunctionMaxReg)
											{
												// A run closes when the next entry is an enabled
												// status variable at a non-consecutive address, when
												// the next entry is 32-bit, or when the run has
												// reached 30. Example: status variables at 200, 201
												// and 202 followed by one at 210 give one read of 3
												// registers at 200 into offset 00, and the next run
												// starts at offset 03.
												countA++;
												sw.WriteLine(fStat + ("CMD_SA_" + deviceIdx.ToString("00") + "_" + countA.ToString("00")).PadRight(PAD) + SEP + "DA_M_IO_W_SA_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + startAddress.ToString("00").PadRight(PAD) + SEP + ("RDBC").PadRight(PAD) + SEP + node_CL_1.PadRight(PAD) + SEP + "Holding_Register".PadRight(PAD) + SEP + mcxdata.ParamList[i - countParamSet].ModbusIndex.ToString("00").PadRight(PAD) + SEP + (countParamSet + gapAddr).ToString("00").PadRight(PAD));
												startAddress = startAddress + countParamSet + gapAddr;
												countParamSet = 1;
												gapAddr = 0;
											}
											else
											{
												// Otherwise the next entry continues the run.
												countParamSet++;
											}
										}
									}
								}
							}
							sw.WriteLine();
						}

						if (sNumSB32 > 0)
						{
							sw.WriteLine("// Status Variables");
							sw.WriteLine(fStat + "Map_Descriptors");
							
							string[] header_9 = { fStat + "Map_Descriptor_Name", "Data_Array_Name", "Data_Array_Offset", "Function", "Node_Name", "Data_Type", "Address", "Length", "" };
							this.printHeader(header_9, sw, PAD, SEP);

							// Same grouping for 32-bit status variables, except that gapAddr adds
							// one register per variable, so a run of n variables reads 2n
							// registers and advances startAddress by 2n. Example: 32-bit variables
							// at 300 and 301 followed by a 16-bit one give one read at 300 with
							// length 4.
							int countB = 0;
							int gapAddr = 0;
							int startAddress = 0;
							int paramCounter = 0;
							int countParamSet = 1;
							for (int i = 1; i <= mcxdata.ParamList.Count; i++)
							{
								Parameter x = mcxdata.ParamList[i - 1];
								if (!x.StatusVarSelected)
									continue;
								if (UsefulFunctions.IsValidForDependence(mcxdata, x.Dependence))
								{
									paramCounter++;
									if (mcxdata.ParamList[i - 1].Enabled == true && isExportedParam(x))
									{
										if (ConversionBasic.Is32bitIntVarType(x))
										{
											if (paramCounter == sNumSA)
											{
												countB++;
												// gapAddr is increased before the line is written so
												// that the last variable's second register is
												// included.
												gapAddr++;
												sw.WriteLine(fStat + ("CMD_SB_" + deviceIdx.ToString("00") + "_" + countB.ToString("00")).PadRight(PAD) + SEP + "DA_M_IO_W_SB_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + startAddress.ToString("00").PadRight(PAD) + SEP + ("RDBC").PadRight(PAD) + SEP + node_CL_1.PadRight(PAD) + SEP + "Holding_Register".PadRight(PAD) + SEP + mcxdata.ParamList[i - countParamSet].ModbusIndex.ToString("00").PadRight(PAD) + SEP + (countParamSet + gapAddr).ToString("00").PadRight(PAD));
											}
											else if ((!ConversionBasic.Is32bitIntVarType(mcxdata.ParamList[i]))
												|| (mcxdata.ParamList[i].StatusVarSelected && (mcxdata.ParamList[i].ModbusIndex != x.ModbusIndex + 1) && mcxdata.ParamList[i].Enabled == true)
												|| countParamSet == mbTCPFunctionMaxReg)
											{
												countB++;
												gapAddr++;
												sw.WriteLine(fStat + ("CMD_SB_" + deviceIdx.ToString("00") + "_" + countB.ToString("00")).PadRight(PAD) + SEP + "DA_M_IO_W_SB_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + startAddress.ToString("00").PadRight(PAD) + SEP + ("RDBC").PadRight(PAD) + SEP + node_CL_1.PadRight(PAD) + SEP + "Holding_Register".PadRight(PAD) + SEP + mcxdata.ParamList[i - countParamSet].ModbusIndex.ToString("00").PadRight(PAD) + SEP + (countParamSet + gapAddr).ToString("00").PadRight(PAD));
												startAddress = startAddress + countParamSet + gapAddr;
												countParamSet = 1;
												gapAddr = 0;
											}
											else
											{
												// Continuing the run also counts the variable's
												// second register.
												countParamSet++;
												gapAddr++;
											}
										}
									}
								}
							}
							sw.WriteLine();
						}

						// The server connection, the LonWorks node and the node object are written
						// only in the first pass, since every pass uses the same node_LW_1. The
						// SPID value is fixed text.
						if (deviceIdx == 1)
						{
							sw.WriteLine("//--------------------------------------------------------------------------------");
							sw.WriteLine("// Server Side Connections - LonWorks");
							sw.WriteLine("//");
							sw.WriteLine("Connections");
							sw.WriteLine("Adapter  , Protocol  , SPID");
							sw.WriteLine("Lonworks , Lonworks  , 90:00:95:47:1E:02:04:36");
							sw.WriteLine();

							sw.WriteLine("//--------------------------------------------------------------------------------");
							sw.WriteLine("// Server Side Nodes - LonWorks");
							sw.WriteLine("//");
							sw.WriteLine("Nodes");
							sw.WriteLine("Node_Name, Protocol");
							sw.WriteLine(node_LW_1 + ", LonWorks");
							sw.WriteLine();

							sw.WriteLine("// Node Object Lonmark standard functional profile members");
							sw.WriteLine("Map_Descriptors");
							sw.WriteLine("Map_Descriptor_Name, Data_Array_Name, Data_Array_Offset, Lon_Function, Function, Node_Name, SNVT_Index, SNVT_Type, Nv_Selfdoc_text");
							// These node object entries use fixed self-doc text and take no
							// entries from lLonFB.
							sw.WriteLine("nviStatus , dummy, 50, NVUI,    Server, " + node_LW_1 + ", -, SNVT_obj_status,  \"@0|01;-\"");
							sw.WriteLine("nvoRequest, dummy, 00, NVUOIMX, WRBX,   " + node_LW_1 + ", -, SNVT_obj_request, \"@0|02;-\"");
							sw.WriteLine();
						}

						sw.WriteLine("//--------------------------------------------------------------------------------");
						sw.WriteLine("// Server Side Map Descriptors - LonWorks");
						sw.WriteLine("//");
						sw.WriteLine();
						sw.WriteLine("// Parameters");
						sw.WriteLine(fHead + "Map_Descriptors");
						
						string[] header_10 = { fHead + "Map_Descriptor_Name", "Data_Array_Name", "Data_Array_Offset", "Lon_Function", "Function", "Node_Name", "SNVT_Index", "SNVT_Type", "Node_Low_Scale", "Node_High_Scale", "Data_Array_Low_Scale", "Data_Array_High_Scale", "Nv_Selfdoc_text", "" };
						this.printHeader(header_10, sw, PAD, SEP);
						
						// paramArrayIndex is reset and advanced exactly as in the move loop, so
						// each nvo/nvi pair points at the same slot as its moves.
						paramArrayIndex = -1;
						for (int i = 1; i <= mcxdata.ParamList.Count; i++)
						{
							Parameter pp = mcxdata.ParamList[i - 1];
							if (UsefulFunctions.IsValidForDependence(mcxdata, pp.Dependence) && !pp.StatusVarSelected)
							{
								paramArrayIndex++;

								// This filter also excludes hidden ranges, which the write-back
								// moves do not check, so a hidden parameter keeps its move but
								// gets no network variables.
								if (pp.Enabled == true && !isHiddenVar(pp.ModbusIndex) && isExportedParam(pp) && pp.GatewaySelected == true)
								{
									string sDescr = pp.Description;
									sDescr = UsefulFunctions.TrimMultipleBlankCharacters(sDescr);
									sDescr = CheckValidASCIIString(sDescr, pp.Label, "Parameter", i);
									// The self-doc text is "@" + block + "|" + two-digit entry +
									// ";" + description, cut to 38 characters. Each
									// GetNewLonEntryFB call takes a new entry, so the nvo and the
									// nvi of one parameter get separate entries.
									sDescr = "@" + lLonFB.GetFB().ToString() + "|" + lLonFB.GetNewLonEntryFB().ToString("00") + ";" + sDescr.Trim();
									if (sDescr.Length > 38)
										sDescr = sDescr.Substring(0, 38);
									
									// Scaling maps node 0..100 to data array 0..10^(2+Decimals):
									// with Decimals 1 the high scale is 1000, so a raw 250 shows
									// as 25 on the network variable.
									sw.WriteLine(fHead + ("nvoParam_" + pp.Label).PadRight(PAD) + "_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + "DA_L_IN_W_PA_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + paramArrayIndex.ToString("00").PadRight(PAD) + SEP + "NVUOIMX".PadRight(PAD) + SEP + "WRBX".PadRight(PAD) + SEP + node_LW_1.PadRight(PAD) + SEP + "-".PadRight(PAD) + SEP + "SNVT_count_f".PadRight(PAD) + SEP + "0".PadRight(PAD) + SEP + "100".PadRight(PAD) + SEP + "0".PadRight(PAD) + SEP + ((int)Math.Pow(10, 2 + pp.Decimals)).ToString("00").PadRight(PAD) + SEP + ("\"" + sDescr + "\"").PadLeft(PAD));

									sDescr = pp.Description;
									sDescr = UsefulFunctions.TrimMultipleBlankCharacters(sDescr);
									sDescr = CheckValidASCIIString(sDescr, pp.Label, "Parameter", i);
									sDescr = "@" + lLonFB.GetFB().ToString() + "|" + lLonFB.GetNewLonEntryFB().ToString("00") + ";" + sDescr.Trim();
									if (sDescr.Length > 38)
										sDescr = sDescr.Substring(0, 38);
									
									// The nvi writes into DA_L_OU at the same offset, and the
									// write-back move written earlier carries the value to the
									// Modbus array.
									sw.WriteLine(fHead + ("nviParam_" + pp.Label).PadRight(PAD) + "_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + "DA_L_OU_W_PA_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + paramArrayIndex.ToString("00").PadRight(PAD) + SEP + "NVUI".PadRight(PAD) + SEP + "Server".PadRight(PAD) + SEP + node_LW_1.PadRight(PAD) + SEP + "-".PadRight(PAD) + SEP + "SNVT_count_f".PadRight(PAD) + SEP + "0".PadRight(PAD) + SEP + "100".PadRight(PAD) + SEP + "0".PadRight(PAD) + SEP + ((int)Math.Pow(10, 2 + pp.Decimals)).ToString("00").PadRight(PAD) + SEP + ("\"" + sDescr + "\"").PadLeft(PAD));
								}
							}
						}
						
						sw.WriteLine();
						sw.WriteLine("// Alarm Active");
						sw.WriteLine(fAlrm + "Map_Descriptors");
						
						string[] header_11 = { fAlrm + "Map_Descriptor_Name", "Data_Array_Name", "Data_Array_Offset", "Lon_Function", "Function", "Node_Name", "SNVT_Index", "SNVT_Type", "SNVT_Option", "Nv_Selfdoc_text", "" };
						this.printHeader(header_11, sw, PAD, SEP);

						// alarmArrIdx counts every dependency-valid alarm, enabled or not, so
						// names and bit positions stay fixed when an alarm is disabled.
						int alarmArrIdx = -1;

						if (Config.ExportAlarmsAsPackedArray)
						{
							for (int i = 0; i < mcxdata.AlarmList.Count; i++)
							{
								Alarm x = mcxdata.AlarmList[i];
								if (UsefulFunctions.IsValidForDependence(mcxdata, x.Dependence))
								{
									alarmArrIdx ++;

									int bArrayOffset;
									if(Config.ExportAlarmsAsCoil)
									{
										// Coil mode computes the bit offset as (register distance
										// from alarmStart) * 16 + alarmArrIdx mod 16. Example:
										// with alarmStart 500, an alarm at 501 with alarmArrIdx 17
										// gets 16 + 1 = 17.
										bArrayOffset = (x.ModbusIndex - alarmStart)*16+alarmArrIdx%16;
									}
									else
									{
										// Register mode swaps the two 8-bit halves of each 16-bit
										// group: index 3 gives 11, index 10 gives 2 and index 19
										// gives 27.
										if(alarmArrIdx%16 < 8)
											bArrayOffset = 8+alarmArrIdx;
										else
											bArrayOffset = alarmArrIdx-8;
									}

									if (x.AlarmEnabled == "1")
									{
										string sDescr = x.Description;
										// Double asterisks are removed from alarm descriptions
										// before the blank trimming and the ASCII check.
										sDescr = sDescr.Replace("**", "");
										sDescr = UsefulFunctions.TrimMultipleBlankCharacters(sDescr);
										sDescr = CheckValidASCIIString(sDescr, x.Label, "Alarm", i + 1);
										sDescr = "@" + lLonFB.GetFB().ToString() + "|" + lLonFB.GetNewLonEntryFB().ToString("00") + ";" + sDescr.Trim();
										if (sDescr.Length > 38)
											sDescr = sDescr.Substring(0, 38);
										
										sw.WriteLine(fAlrm + ("nvoalrm_" + (alarmArrIdx+1).ToString("00")).PadRight(PAD) + "_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + "DA_L_IO_W_AA_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + bArrayOffset.ToString("00").PadRight(PAD) + SEP + "NVUOIMX".PadRight(PAD) + SEP + "WRBX".PadRight(PAD) + SEP + node_LW_1.PadRight(PAD) + SEP + "-".PadRight(PAD) + SEP + "SNVT_switch".PadRight(PAD) + SEP + "State".PadRight(PAD) + SEP + ("\"" + sDescr + "\"").PadLeft(PAD));
									}
								}
							}
						}
						else
						{
							// Unpacked alarms use their position i in AlarmList as the array
							// offset, the same offset as the client-side single-register reads.
							for (int i = 0; i < mcxdata.AlarmList.Count; i++)
							{
								Alarm x = mcxdata.AlarmList[i];
								if (UsefulFunctions.IsValidForDependence(mcxdata, x.Dependence))
								{
									alarmArrIdx++;
									if (x.AlarmEnabled == "1")
									{
										string sDescr = x.Description;
										sDescr = sDescr.Replace("**", "");
										sDescr = UsefulFunctions.TrimMultipleBlankCharacters(sDescr);
										sDescr = CheckValidASCIIString(sDescr, x.Label, "Alarm", i + 1);
										sDescr = "@" + lLonFB.GetFB().ToString() + "|" + lLonFB.GetNewLonEntryFB().ToString("00") + ";" + sDescr.Trim();
										if (sDescr.Length > 38)
											sDescr = sDescr.Substring(0, 38);
										
										sw.WriteLine(fAlrm + ("nvoalrm_" + (alarmArrIdx+1).ToString("00")).PadRight(PAD) + "_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + "DA_L_IO_W_AA_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + i.ToString("00").PadRight(PAD) + SEP + "NVUOIMX".PadRight(PAD) + SEP + "WRBX".PadRight(PAD) + SEP + node_LW_1.PadRight(PAD) + SEP + "-".PadRight(PAD) + SEP + "SNVT_switch".PadRight(PAD) + SEP + "State".PadRight(PAD) + SEP + ("\"" + sDescr + "\"").PadLeft(PAD));
									}
								}
							}
						}
						
						sw.WriteLine();
						sw.WriteLine("// Analog Input");
						sw.WriteLine(fAInp + "Map_Descriptors");
						
						string[] header_12 = { fAInp + "Map_Descriptor_Name", "Data_Array_Name", "Data_Array_Offset", "Lon_Function", "Function", "Node_Name", "SNVT_Index", "SNVT_Type", "Node_Low_Scale", "Node_High_Scale", "Data_Array_Low_Scale", "Data_Array_High_Scale", "Nv_Selfdoc_text", "" };
						this.printHeader(header_12, sw, PAD, SEP);

						for (int i = 1; i <= cNumAI; i++)
						{
							AnalogInputConfig AIConfig = mcxdata.AnalogInputInstance.AIConfigList[i - 1];
							if ((AIConfig.VariableName != "") && (AIConfig.TypeCode != "NO"))
							{
								// setAIRangeValues fills lonVarType and valA–valD for this line;
								// for example, a PT1000 input with DecimalNumber 1 becomes
								// SNVT_temp_p scaled from 0..100 to 0..1000.
								this.setAIRangeValues(AIConfig);
								string sDescr = Utils1.GetIODescr(mcxdata.AnalogInputInstance.AIFunctionList, AIConfig.VariableName);
								sDescr = UsefulFunctions.TrimMultipleBlankCharacters(sDescr);
								sDescr = CheckValidASCIIString(sDescr, "AI", "Analog Input", i);
								sDescr = "@" + lLonFB.GetFB().ToString() + "|" + lLonFB.GetNewLonEntryFB().ToString("00") + ";" + sDescr.Trim();
								if (sDescr.Length > 38)
									sDescr = sDescr.Substring(0, 38);
								
								sw.WriteLine(fAInp + ("nvoAI_" + i.ToString("00")).PadRight(PAD) + "_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + "DA_L_IO_W_AI_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + (i - 1).ToString("00").PadRight(PAD) + SEP + "NVUOIMX".PadRight(PAD) + SEP + "WRBX".PadRight(PAD) + SEP + node_LW_1.PadRight(PAD) + SEP + "-".PadRight(PAD) + SEP + lonVarType.PadRight(PAD) + SEP + valA.ToString("00").PadRight(PAD) + SEP + valB.ToString("00").PadRight(PAD) + SEP + valC.ToString("00").PadRight(PAD) + SEP + valD.ToString("00").PadRight(PAD) + SEP + ("\"" + sDescr + "\"").PadLeft(PAD));
							}
						}
						
						sw.WriteLine();
						sw.WriteLine("// Analog Output");
						sw.WriteLine(fAOut + "Map_Descriptors");
						
						string[] header_13 = { fAOut + "Map_Descriptor_Name", "Data_Array_Name", "Data_Array_Offset", "Lon_Function", "Function", "Node_Name", "SNVT_Index", "SNVT_Type", "Node_Low_Scale", "Node_High_Scale", "Data_Array_Low_Scale", "Data_Array_High_Scale", "Nv_Selfdoc_text", "" };
						this.printHeader(header_13, sw, PAD, SEP);

						for (int i = 1; i <= cNumAO; i++)
						{
							AnalogOutputConfig AOConfig = mcxdata.AnalogOutputInstance.AOConfigList[i - 1];
							if ((AOConfig.VariableName != "") && (AOConfig.VariableName != "AO_Not_Used"))
							{
								// Analog outputs use a fixed SNVT_count_f scaling from 0..100 to
								// 0..1000, whatever the channel's decimals, and overwrite the
								// shared fields.
								valA = 0;
								valB = 100;
								valC = 0;
								valD = 1000;
								lonVarType = "SNVT_count_f";
								
								string sDescr = Utils1.GetIODescr(mcxdata.AnalogOutputInstance.AOFunctionList, AOConfig.VariableName);
								sDescr = UsefulFunctions.TrimMultipleBlankCharacters(sDescr);
								sDescr = CheckValidASCIIString(sDescr, "AO", "Analog Output", i);
								sDescr = "@" + lLonFB.GetFB().ToString() + "|" + lLonFB.GetNewLonEntryFB().ToString("00") + ";" + sDescr.Trim();
								if (sDescr.Length > 38)
									sDescr = sDescr.Substring(0, 38);
								
								sw.WriteLine(fAOut + ("nvoAO_" + i.ToString("00")).PadRight(PAD) + "_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + "DA_L_IO_W_AO_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + (i - 1).ToString("00").PadRight(PAD) + SEP + "NVUOIMX".PadRight(PAD) + SEP + "WRBX".PadRight(PAD) + SEP + node_LW_1.PadRight(PAD) + SEP + "-".PadRight(PAD) + SEP + lonVarType.PadRight(PAD) + SEP + valA.ToString("00").PadRight(PAD) + SEP + valB.ToString("00").PadRight(PAD) + SEP + valC.ToString("00").PadRight(PAD) + SEP + valD.ToString("00").PadRight(PAD) + SEP + ("\"" + sDescr + "\"").PadLeft(PAD));
							}
						}
						
						sw.WriteLine();
						sw.WriteLine("// Digital Input");
						sw.WriteLine(fDigI + "Map_Descriptors");
						
						string[] header_14 = { fDigI + "Map_Descriptor_Name", "Data_Array_Name", "Data_Array_Offset", "Lon_Function", "Function", "Node_Name", "SNVT_Index", "SNVT_Type", "SNVT_Option", "Nv_Selfdoc_text", "" };
						this.printHeader(header_14, sw, PAD, SEP);

						for (int i = 1; i <= cNumDI; i++)
						{
							int dIdx = deviceIdx;
							DigitalIOConfig DIConfig = mcxdata.DigitalInputInstance.DIConfigList[i - 1];
							if ((DIConfig.VariableName != "") && (DIConfig.VariableName != "DI_Not_Used") && (DIConfig.VariableName != "Not_Used_DI"))
							{
								string sDescr = Utils1.GetIODescr(mcxdata.DigitalInputInstance.DIFunctionList, DIConfig.VariableName);
								sDescr = UsefulFunctions.TrimMultipleBlankCharacters(sDescr);
								sDescr = CheckValidASCIIString(sDescr, "DI", "Digital Input", i);
								sDescr = "@" + lLonFB.GetFB().ToString() + "|" + lLonFB.GetNewLonEntryFB().ToString("00") + ";" + sDescr.Trim();
								if (sDescr.Length > 38)
									sDescr = sDescr.Substring(0, 38);
								
								int arrIdx;
								// Same half swap as the packed register-mode alarms: DI 1 maps to
								// bit 8, DI 9 to bit 0 and DI 17 to bit 24.
								if ((i-1) % 16 < 8)
									arrIdx = 8 + (i - 1);
								else
									arrIdx = (i - 1)-8;
								
								sw.WriteLine(fDigI + ("nvoDIN" + i.ToString("00") + "_" + deviceIdx.ToString("00")).PadRight(PAD) + SEP + ("DA_L_IO_W_DI_" + dIdx.ToString("00")).PadRight(PAD) + SEP + arrIdx.ToString("00").PadRight(PAD) + SEP + "NVUOIMX".PadRight(PAD) + SEP + "WRBX".PadRight(PAD) + SEP + node_LW_1.PadRight(PAD) + SEP + "-".PadRight(PAD) + SEP + "SNVT_switch".PadRight(PAD) + SEP + "State".PadRight(PAD) + SEP + ("\"" + sDescr + "\"").PadLeft(PAD));
							}
						}
						
						sw.WriteLine();
						sw.WriteLine("// Digital Output");
						sw.WriteLine(fDigO + "Map_Descriptors");
						
						string[] header_15 = { fDigO + "Map_Descriptor_Name", "Data_Array_Name", "Data_Array_Offset", "Lon_Function", "Function", "Node_Name", "SNVT_Index", "SNVT_Type", "SNVT_Option", "Nv_Selfdoc_text", "" };
						this.printHeader(header_15, sw, PAD, SEP);

						for (int i = 1; i <= cNumDO; i++)
						{
							int dIdx = deviceIdx;
							DigitalIOConfig DOConfig = mcxdata.DigitalOutputInstance.DOConfigList[i - 1];
							if ((DOConfig.VariableName != "") && (DOConfig.VariableName != "DO_Not_Used") && (DOConfig.VariableName != "Not_Used_DO"))
							{
								string sDescr = Utils1.GetIODescr(mcxdata.DigitalOutputInstance.DOFunctionList, DOConfig.VariableName);
								sDescr = UsefulFunctions.TrimMultipleBlankCharacters(sDescr);
								sDescr = CheckValidASCIIString(sDescr, "DO", "Digital Output", i);
								sDescr = "@" + lLonFB.GetFB().ToString() + "|" + lLonFB.GetNewLonEntryFB().ToString("00") + ";" + sDescr.Trim();
								if (sDescr.Length > 38)
									sDescr = sDescr.Substring(0, 38);
								
								int arrIdx;
								// Same bit mapping as for digital inputs: DO 1 maps to bit 8 and
								// DO 9 to bit 0.
								if ((i-1) % 16 < 8)
									arrIdx = 8 + (i - 1);
								else
									arrIdx = (i - 1)-8;
								
								sw.WriteLine(fDigO + ("nvoDOUT" + i.ToString("00") + "_" + deviceIdx.ToString("00")).PadRight(PAD) + SEP + ("DA_L_IO_W_DO_" + dIdx.ToString("00")).PadRight(PAD) + SEP + arrIdx.ToString("00").PadRight(PAD) + SEP + "NVUOIMX".PadRight(PAD) + SEP + "WRBX".PadRight(PAD) + SEP + node_LW_1.PadRight(PAD) + SEP + "-".PadRight(PAD) + SEP + "SNVT_switch".PadRight(PAD) + SEP + "State".PadRight(PAD) + SEP + ("\"" + sDescr + "\"").PadLeft(PAD));
							}
						}
						
						sw.WriteLine();
						sw.WriteLine("// Status Variables");
						sw.WriteLine(fStat + "Map_Descriptors");
						
						string[] header_16 = { fStat + "Map_Descriptor_Name", "Data_Array_Name", "Data_Array_Offset", "Lon_Function", "Function", "Node_Name", "SNVT_Index", "SNVT_Type", "SNVT_Option", "Node_Low_Scale", "Node_High_Scale", "Data_Array_Low_Scale", "Data_Array_High_Scale", "Nv_Selfdoc_text", "" };
						this.printHeader(header_16, sw, PAD, SEP);

						// statusCounter numbers the status network variables across both sizes.
						// statusArrAIndex and statusArrBIndex hold the next SA and SB slot,
						// 1-based and printed minus 1.
						int statusCounter = 1;
						int statusArrAIndex = 1;
						int statusArrBIndex = 1;

						for (int i = 1; i <= mcxdata.ParamList.Count; i++)
						{
							Parameter x = mcxdata.ParamList[i - 1];
							if (!x.StatusVarSelected)
								continue;
							if (UsefulFunctions.IsValidForDependence(mcxdata, x.Dependence))
							{
								if (mcxdata.ParamList[i - 1].Enabled == true && isExportedParam(x) && mcxdata.ParamList[i - 1].GatewaySelected == true)
								{
									string lw_type = "SNVT_count_f";
									string lw_option = "-";
									// A VarType of "switch" is published as SNVT_switch with the
									// State option; any other type is published as SNVT_count_f
									// with no option.
									if (x.VarType == "switch")
									{
										lw_type = "SNVT_switch";
										lw_option = "State";
									}
									// 32-bit variables use the SB arrays and 16-bit ones the SA
									// arrays. Each variable gets an nvoStatus reading the IN array
									// and an nviStatus writing the OU array at the same slot,
									// scaled like parameters to 0..10^(2+Decimals).
									if (ConversionBasic.Is32bitIntVarType(x))
									{
										string sDescr = x.Description;
										sDescr = UsefulFunctions.TrimMultipleBlankCharacters(sDescr);
										sDescr = CheckValidASCIIString(sDescr, x.Label, "Status Variable", i);
										sDescr = "@" + lLonFB.GetFB().ToString() + "|" + lLonFB.GetNewLonEntryFB().ToString("00") + ";" + sDescr.Trim();
										if (sDescr.Length > 38)
											sDescr = sDescr.Substring(0, 38);
										
										sw.WriteLine(fStat + ("nvoStatus_" + statusCounter.ToString("00")).PadRight(PAD) + "_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + "DA_L_IN_W_SB_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + (statusArrBIndex - 1).ToString("00").PadRight(PAD) + SEP + "NVUOIMX".PadRight(PAD) + SEP + "WRBX".PadRight(PAD) + SEP + node_LW_1.PadRight(PAD) + SEP + "-".PadRight(PAD) + SEP + lw_type + SEP + lw_option + SEP + "0".PadRight(PAD) + SEP + "100".PadRight(PAD) + SEP + "0".PadRight(PAD) + SEP + ((int)Math.Pow(10, 2 + x.Decimals)).ToString("00").PadRight(PAD) + SEP + ("\"" + sDescr + "\"").PadLeft(PAD));

										sDescr = x.Description;
										sDescr = UsefulFunctions.TrimMultipleBlankCharacters(sDescr);
										sDescr = CheckValidASCIIString(sDescr, x.Label, "Status Variable", i);
										sDescr = "@" + lLonFB.GetFB().ToString() + "|" + lLonFB.GetNewLonEntryFB().ToString("00") + ";" + sDescr.Trim();
										if (sDescr.Length > 38)
											sDescr = sDescr.Substring(0, 38);
										
										sw.WriteLine(fStat + ("nviStatus_" + statusCounter.ToString("00")).PadRight(PAD) + "_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + "DA_L_OU_W_SB_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + (statusArrBIndex - 1).ToString("00").PadRight(PAD) + SEP + "NVUI".PadRight(PAD) + SEP + "Server".PadRight(PAD) + SEP + node_LW_1.PadRight(PAD) + SEP + "-".PadRight(PAD) + SEP + lw_type + SEP + lw_option + SEP + "0".PadRight(PAD) + SEP + "100".PadRight(PAD) + SEP + "0".PadRight(PAD) + SEP + ((int)Math.Pow(10, 2 + x.Decimals)).ToString("00").PadRight(PAD) + SEP + ("\"" + sDescr + "\"").PadLeft(PAD));
										statusArrBIndex++;
									}
									else
									{
										string sDescr = x.Description;
										sDescr = UsefulFunctions.TrimMultipleBlankCharacters(sDescr);
										sDescr = CheckValidASCIIString(sDescr, x.Label, "Status Variable", i);
										sDescr = "@" + lLonFB.GetFB().ToString() + "|" + lLonFB.GetNewLonEntryFB().ToString("00") + ";" + sDescr.Trim();
										if (sDescr.Length > 38)
											sDescr = sDescr.Substring(0, 38);
										
										sw.WriteLine(fStat + ("nvoStatus_" + statusCounter.ToString("00")).PadRight(PAD) + "_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + "DA_L_IN_W_SA_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + (statusArrAIndex - 1).ToString("00").PadRight(PAD) + SEP + "NVUOIMX".PadRight(PAD) + SEP + "WRBX".PadRight(PAD) + SEP + node_LW_1.PadRight(PAD) + SEP + "-".PadRight(PAD) + SEP + lw_type + SEP + lw_option + SEP + "0".PadRight(PAD) + SEP + "100".PadRight(PAD) + SEP + "0".PadRight(PAD) + SEP + ((int)Math.Pow(10, 2 + x.Decimals)).ToString("00").PadRight(PAD) + SEP + ("\"" + sDescr + "\"").PadLeft(PAD));

										sDescr = x.Description;
										sDescr = UsefulFunctions.TrimMultipleBlankCharacters(sDescr);
										sDescr = CheckValidASCIIString(sDescr, x.Label, "Status Variable", i);
										sDescr = "@" + lLonFB.GetFB().ToString() + "|" + lLonFB.GetNewLonEntryFB().ToString("00") + ";" + sDescr.Trim();
										if (sDescr.Length > 38)
											sDescr = sDescr.Substring(0, 38);
										
										sw.WriteLine(fStat + ("nviStatus_" + statusCounter.ToString("00")).PadRight(PAD) + "_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + "DA_L_OU_W_SA_" + deviceIdx.ToString("00").PadRight(PAD) + SEP + (statusArrAIndex - 1).ToString("00").PadRight(PAD) + SEP + "NVUI".PadRight(PAD) + SEP + "Server".PadRight(PAD) + SEP + node_LW_1.PadRight(PAD) + SEP + "-".PadRight(PAD) + SEP + lw_type + SEP + lw_option + SEP + "0".PadRight(PAD) + SEP + "100".PadRight(PAD) + SEP + "0".PadRight(PAD) + SEP + ((int)Math.Pow(10, 2 + x.Decimals)).ToString("00").PadRight(PAD) + SEP + ("\"" + sDescr + "\"").PadLeft(PAD));
										statusArrAIndex++;
									}
									statusCounter++;
								}
							}
						}
						// Called at the end of every device pass, after the pass's last
						// GetNewLonEntryFB call and before the next pass's first.
						lLonFB.SetNewFB();
					}
					sw.Close();
				}
			}
			catch (Exception)
			{
				// Any exception, including parse errors from node IDs or analog ranges, is
				// reported only as FAIL, and the exception itself is dropped.
				return FAIL;
			}

			return OK;
		}
	}
}
