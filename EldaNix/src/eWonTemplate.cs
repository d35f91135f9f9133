/*
 * Builds two text files for a Modbus gateway from one controller data set: a configuration file
 * with system settings and a semicolon-separated tag table, and a BASIC program. SaveToeWon drives
 * the whole export. It counts the valid parameters and alarms and writes the fixed program
 * prologue: change hooks, a serial upload routine and a timer subroutine. It then writes tag rows
 * for parameters, alarms, digital inputs and outputs, analog inputs and outputs and status
 * variables, in that order. For alarms and digital I/O it also writes, in step, BASIC subroutines
 * that unpack each 16-bit word into single-bit tags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Web;
using System.Threading;
using System.Globalization;
using System.ComponentModel;

namespace EldaNix
{
    /// <summary>
    /// Holds per-call scratch values (the four analog range fields), the result codes and the
    /// export settings. SaveToeWon is the entry point; the private helpers and the Config object
    /// feed it.
    /// </summary>
    public class eWonTemplate
    {
        /// <summary>
        /// Results of setAIRangeValues. valA and valB come from RangeMinPerc and RangeMaxPerc, or
        /// are fixed at 0..100 or 0..1. valC and valD are a lower and upper scaled value. They are
        /// instance fields, so each call overwrites the values left by the previous analog input.
        /// </summary>
        private float valA;
        private float valB;
        private float valC;
        private float valD;


        /// <summary>
        /// Writes one header row. Each non-empty entry is quoted and padded to Pad characters, with
        /// Sep between entries, and the row ends with a line break. The array must end with an
        /// empty string, which is the only stop condition. Example: {"Id","Name",""} with Sep ";"
        /// writes "Id";"Name" and returns OK.
        /// </summary>
        int printHeader(string[] columns, StreamWriter sw, int Pad, string Sep)
        {
            int k = 0;
            while (true)
            {
                // An empty entry means the end of the header, so no real column may be an empty
                // string.
                if (columns[k] != "")
                {
                    sw.Write("\"" + columns[k].PadRight(Pad) + "\"");
                    // Looks one entry ahead so no separator follows the last real column. This
                    // read stays inside the array only because the terminator is there.
                    if (columns[k + 1] != "") sw.Write(Sep);
                }
                else
                {
                    // Reaching the terminator closes the row; the return value is always the OK
                    // field, 1.
                    sw.WriteLine();
                    return OK;
                }
                k++;
            }
        }

        /// <summary>
        /// Tells whether a Modbus index lies inside any range of Config.HideVars. Each range is
        /// half-open: address 100 with count 5 hides 100 to 104 but not 105. A count of 0 hides
        /// nothing, and an empty list gives false. The first matching range ends the scan.
        /// </summary>
        private bool isHiddenVar(int a)
        {
            for (int i = 0; i < Config.HideVars.Count; i++)
                if (a >= Config.HideVars[i].address && a < Config.HideVars[i].address + Config.HideVars[i].count)
                    return true;
            return false;
        }

        /// <summary>
        /// Sets valA..valD for one analog input from its TypeCode. NTC, NTC-100K, PT1000, NI1000TK5
        /// and unmatched codes put 0 in valC and 10^(2 + DecimalNumber) in valD. The voltage and
        /// current codes parse MinValue and MaxValue and scale them by 10^DecimalNumber. ONOFF
        /// fixes all four to 0, 1, 0, 1. Codes are compared exactly and case-sensitively, so a
        /// different spelling falls to the last branch. The return value is always 0.
        /// </summary>
        private int setAIRangeValues(AnalogInputConfig a)
        {
            if (a.TypeCode == "NTC-10K")
            {
                // NTC-10K ignores the configured percent range and always uses 0..100.
                valA = 0;
                valB = 100;
                valC = 0;
                // Example: DecimalNumber 1 gives (int)Math.Pow(10, 3) = 1000. The cast truncates
                // the double result before it is stored as a float.
                valD = (int)Math.Pow(10, 2 + a.DecimalNumber);
            }
            else if (a.TypeCode == "NTC")
            {
                // NTC takes the configured percent range but not MinValue or MaxValue.
                valA = a.RangeMinPerc;
                valB = a.RangeMaxPerc;
                valC = 0;
                valD = (int)Math.Pow(10, 2 + a.DecimalNumber);
            }
            else if (a.TypeCode == "0-5 V")
            {
                valA = a.RangeMinPerc;
                valB = a.RangeMaxPerc;
                // Commas become points, so a value typed with a decimal comma, such as "-1,5",
                // parses as -1.5. This relies on the current culture using '.' as the decimal
                // separator, which SaveToeWon sets to en-US before it calls here. A non-numeric or
                // null MinValue makes float.Parse or Replace throw, and SaveToeWon's catch turns
                // that into FAIL.
                string s = a.MinValue.Replace(',', '.');
                // Worked value: MinValue "-1,5" with DecimalNumber 1 gives -1.5 * 10 = -15. "4"
                // with DecimalNumber 2 gives 400.
                valC = float.Parse(s) * (int)Math.Pow(10, a.DecimalNumber);
                s = a.MaxValue.Replace(',', '.');
                valD = float.Parse(s) * (int)Math.Pow(10, a.DecimalNumber);
            }
            else if (a.TypeCode == "0-1 V")
            {
                // Same parsing and scaling as the 0-5 V branch; the voltage and current codes
                // differ only in the TypeCode they match.
                valA = a.RangeMinPerc;
                valB = a.RangeMaxPerc;
                string s = a.MinValue.Replace(',', '.');
                valC = float.Parse(s) * (int)Math.Pow(10, a.DecimalNumber);
                s = a.MaxValue.Replace(',', '.');
                valD = float.Parse(s) * (int)Math.Pow(10, a.DecimalNumber);
            }
            else if (a.TypeCode == "0-10 V")
            {
                valA = a.RangeMinPerc;
                valB = a.RangeMaxPerc;
                string s = a.MinValue.Replace(',', '.');
                valC = float.Parse(s) * (int)Math.Pow(10, a.DecimalNumber);
                s = a.MaxValue.Replace(',', '.');
                valD = float.Parse(s) * (int)Math.Pow(10, a.DecimalNumber);
            }
            else if (a.TypeCode == "0-20 mA")
            {
                valA = a.RangeMinPerc;
                valB = a.RangeMaxPerc;
                string s = a.MinValue.Replace(',', '.');
                valC = float.Parse(s) * (int)Math.Pow(10, a.DecimalNumber);
                s = a.MaxValue.Replace(',', '.');
                valD = float.Parse(s) * (int)Math.Pow(10, a.DecimalNumber);
            }
            else if (a.TypeCode == "4-20 mA")
            {
                valA = a.RangeMinPerc;
                valB = a.RangeMaxPerc;
                string s = a.MinValue.Replace(',', '.');
                valC = float.Parse(s) * (int)Math.Pow(10, a.DecimalNumber);
                s = a.MaxValue.Replace(',', '.');
                valD = float.Parse(s) * (int)Math.Pow(10, a.DecimalNumber);
            }
            else if (a.TypeCode == "PT1000")
            {
                // PT1000, NTC-100K and NI1000TK5 share the NTC rule: the configured percent range,
                // valC 0 and valD 10^(2 + DecimalNumber).
                valA = a.RangeMinPerc;
                valB = a.RangeMaxPerc;
                valC = 0;
                valD = (int)Math.Pow(10, 2 + a.DecimalNumber);
            }
            else if (a.TypeCode == "ONOFF")
            {
                // ONOFF ignores the configured range and the decimals entirely.
                valA = 0;
                valB = 1;
                valC = 0;
                valD = 1;
            }
            else if (a.TypeCode == "NTC-100K")
            {
                valA = a.RangeMinPerc;
                valB = a.RangeMaxPerc;
                valC = 0;
                valD = (int)Math.Pow(10, 2 + a.DecimalNumber);
            }
            else if (a.TypeCode == "NI1000TK5")
            {
                valA = a.RangeMinPerc;
                valB = a.RangeMaxPerc;
                valC = 0;
                valD = (int)Math.Pow(10, 2 + a.DecimalNumber);
            }
            else
            {
                // Any TypeCode not listed above, null included, gets 0..100 and the same valD rule
                // as the NTC branches.
                valA = 0;
                valB = 100;
                valC = 0;
                valD = (int)Math.Pow(10, 2 + a.DecimalNumber);
            }
            return 0;
        }

        /// <summary>
        /// Escapes text for a description field. Percent and degree signs become percent escapes,
        /// then the result is HTML-encoded. Example: "50% °C" becomes "50%25 %C2%B0C", which
        /// HtmlEncode leaves as it is because it holds no character that HtmlEncode changes.
        /// </summary>
        public string Translate2eWon(string txt)
        {
            string s = txt;
            // '%' must be replaced first. If it were replaced after the degree sign, it would also
            // turn the '%' signs of %C2%B0 into %25.
            s = s.Replace("%", "%25");
            s = s.Replace("°", "%C2%B0");
            // HtmlEncode runs last, so '&', '<', '>' and quotes in the text become entities and
            // cannot break the quoted field.
            s = HttpUtility.HtmlEncode(s);
            return s;
        }
        /// <summary>
        /// Replaces each space with an underscore and then HTML-encodes, so "Set point" becomes
        /// "Set_point".
        /// </summary>
        public string RemoveSpaceeWon(string txt)
        {
            string s = txt;
            s = s.Replace(" ", "_");
            s = HttpUtility.HtmlEncode(s);
            return s;
        }

        /// <summary>
        /// Returns the DefaultValue of the first parameter whose Label is exactly "ssa" or "SEr".
        /// With no such parameter, or an empty list, the result is "1". SaveToeWon calls it four
        /// times, and each call scans the list again.
        /// </summary>
        string getNodeIDFromMCXData(EldaNixData mcxdata)
        {
            string NodeID = "1";
            for (int i = 0; i < mcxdata.ParamList.Count; i++)
            {
                // Only the first match counts; if both labels exist, the one earlier in ParamList
                // wins.
                if (mcxdata.ParamList[i].Label == "ssa" || mcxdata.ParamList[i].Label == "SEr")
                {
                    NodeID = mcxdata.ParamList[i].DefaultValue;
                    break;
                }
            }
            return NodeID;
        }

        public int SaveToeWon(EldaNixData mcxdata, string dirPath)
        {
            // Id of the next tag row. Every row write is followed by nvar++, so Ids stay
            // consecutive across all sections.
            int nvar = 1;
            // Chooses Type column values. When it is 0, alarm words and analog outputs get 2,
            // digital words get 3 and status variables depend on VarType. Any other value gives 1
            // in all of these.
            int selector = mcxdata.GatewayData.SWeWonSelection;

            // With a pad width of 1, PadRight changes only empty strings, turning "" into " ".
            // Non-empty fields are written unchanged.
            int Pad = 1;

            string Sep = ";";
            // ai and ao bound the analog loops; di and dq stop the digital bit loops inside their
            // fixed two words.
            int ai = mcxdata.AnalogInputInstance.AvailableAnalogInputNumber;
            int ao = mcxdata.AnalogOutputInstance.AvailableAnalogOutputNumber;
            int di = mcxdata.DigitalInputInstance.AvailableDigitalInputNumber;
            // Example: di = 17 gives 16 * (1 + 16 / 16) = 32, and di = 16 gives 16. di = 0 also
            // gives 16, because -1 / 16 truncates to 0.
            int diB = 16 * (1 + (di - 1) / 16); // Number of DiGITAL input rounded to the upper double byte.
            int dq = mcxdata.DigitalOutputInstance.AvailableDigitalOutputNumber;
            int dqB = 16 * (1 + (dq - 1) / 16); // Number of DiGITAL output rounded to the upper double byte.

            // Variable - Parameter define
            int nbVar = 0;
            // Counts every parameter whose Dependence holds for this data set, whether it is
            // enabled, hidden or marked as a status variable.
            for (int i = 0; i < mcxdata.ParamList.Count; i++)
            {
                Parameter p = mcxdata.ParamList[i];
                if (UsefulFunctions.IsValidForDependence(mcxdata, p.Dependence))
                    nbVar++;
            }
            // P is read only in the "base index + P < 9999" tests that pick the address prefix of
            // each section.
            int P = nbVar;

            // Variable - alarm define
            int nbAl = 0;
            // A counts the alarms whose Dependence holds. It sets how many packed alarm words are
            // generated and how many bit slots get an alarm.
            for (int i = 0; i < mcxdata.AlarmList.Count; i++)
            {
                Alarm a = mcxdata.AlarmList[i];
                if (UsefulFunctions.IsValidForDependence(mcxdata, a.Dependence))
                    nbAl++;
            }
            int A = nbAl;

            // Variable - info define
            int I = 1;

            // Coef and Offset of the current row. valMax is set at the start of each section or
            // per row; valMin is never changed from 0.
            float valMax = 0;
            float valMin = 0;
            // Written into the DoDelete column of every row.
            string strDoDelete = "0";

            // Value for the ForceRO column. The parameter section sets it from each parameter's RW
            // flag, and the alarm section sets it back to "1" for all later sections.
            string strRW = "1";

            // Quoted letters for the TopicName column: "A" for alarm words, "B" for digital,
            // analog and status tags, "C" for parameters.
            string strBoolACi = "\"A\"";
            string strBoolBQ = "\"B\"";
            string strBoolC = "\"C\"";
            // Prefix of the packed alarm word tags (ActiveAlarm_01, ActiveAlarm_02, ...) and of
            // the alarm bit addresses.
            string StrAlS = "ActiveAlarm";

            // Section switches: a section is skipped only when its switch equals "NO", and this
            // method never assigns "NO" to any of them.
            string strParamON = "";
            string strAlarmON = "";
            string strDION = "";
            string strDOON = "";
            string strAION = "";
            string strAOON = "";
            string strStatusON = "";

            // Address prefix. It starts as "+4, and each section switches it to "4 when its base
            // index plus P stays below 9999. The opening quote is part of the prefix; the closing
            // quote comes with the type letter.
            string ModbusType = "\"+4";

            // nrAlarm holds the bit number written into the generated unpack lines for alarms and
            // digital I/O.
            int nrAlarm = 0;
            // varReg numbers the packed alarm words from 1 and serves as the loop variable of all
            // three alarm loops, which use the same bound.
            int varReg = 1;
            // Slots per packed word: alarm, digital input and digital output words all hold 16
            // entries.
            int nrAlarmOnList = 16;

            // Forces en-US, so float.ToString("0.00000") writes '.' and float.Parse in
            // setAIRangeValues reads '.'. The setting stays on this thread after the method
            // returns.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US", false);

            // Both output names are fixed, so a second export into the same directory replaces the
            // first.
            string configFilename = "config.txt";
            string appFilename = "program.bas";
            // Paths are joined with a backslash. An empty dirPath leaves the bare names, which
            // resolve against the current directory.
            if (dirPath != String.Empty)
            {
                configFilename = dirPath + "\\" + configFilename;
                appFilename = dirPath + "\\" + appFilename;
            }

            // Any exception below, from file creation, parsing, list indexing or writing, is
            // caught and turned into FAIL.
            try
            {
                // Both writers stay open for the whole run, because the alarm and digital sections
                // write subroutines to program.bas while they write tags to config.txt. If
                // creating program.bas throws, config.txt has already been created empty and is
                // closed by the outer using.
                using (StreamWriter sr = new StreamWriter(configFilename))
                using (StreamWriter sv = File.CreateText(appFilename))
                {
                    if (sv == null)
                    {
                        return -1;
                    }

                    #region PrepareApplication
                    // Init section of the generated program. The lines below register change
                    // handlers and a timer handler, then jump once to command_ex.
                    sv.WriteLine("Rem --- eWON start section: Init Section");
                    sv.WriteLine("ewon_init_section:");
                    sv.WriteLine("Rem --- eWON user (start)");
                    sv.WriteLine("Rem file to split the inforamtion");
                    sv.WriteLine("ewon_init_section:");
                    sv.WriteLine("Rem --- eWON user (start)");
                    sv.WriteLine("Rem --- eWON start section: Init Section");
                    sv.WriteLine("ewon_init_section:");
                    sv.WriteLine("Rem --- eWON user (start)");
                    // Timer number 2 here matches ONTIMER 2 further down, which runs MonitorTimer;
                    // both must change together.
                    sv.WriteLine("TSET 2, 5");
                    // A change of upload_start, the first memory tag in config.txt, jumps to
                    // command_ex, which enters the upgrade routine when the tag is 1.
                    sv.WriteLine("ONCHANGE \"upload_start\", \"goto command_ex\"");
                    // add MonitorAlarm subroutine
                    for (varReg = 1; Config.ExportAlarmsAsPackedArray && varReg <= 1 + A / nrAlarmOnList; varReg++)
                    {
                        // One handler per packed alarm word, with the same bound 1 + A / 16 as the
                        // loop that writes the MonitorActiveAlarmNN labels. For example, A = 20
                        // hooks words 01 and 02.
                        sv.WriteLine("ONCHANGE \"" + StrAlS + "_" + varReg.ToString("00") + "\", \"gosub MonitorActiveAlarm" + varReg.ToString("00") + "\"");

                    }
                    // Exactly two output words and two input words are hooked. This matches the i5
                    // and i2 loops (1 to 2) that write MonitorDigitalOutput_01/02 and
                    // MonitorDigitalInput_01/02.
                    sv.WriteLine("Onchange \"DigitalOutput_01\", \"gosub MonitorDigitalOutput_01\"");
                    sv.WriteLine("Onchange \"DigitalOutput_02\", \"gosub MonitorDigitalOutput_02\"");
                    sv.WriteLine("Onchange \"DigitalInput_01\", \"gosub MonitorDigitalInput_01\"");
                    sv.WriteLine("Onchange \"DigitalInput_02\", \"gosub MonitorDigitalInput_02\"");
                    // add timer
                    sv.WriteLine("ONTIMER 2,\"gosub MonitorTimer\"");
                    sv.WriteLine("Cls");
                    sv.WriteLine("Goto command_ex");
                    sv.WriteLine("Cls");
                    sv.WriteLine("Rem --- eWON user (end)");
                    sv.WriteLine("End");
                    sv.WriteLine("Rem --- eWON end section: Init Section");

                    // End of the init section. The cyclic section that follows holds command_ex,
                    // the jump target of the init code and of the upload_start handler.
                    sv.WriteLine("End");
                    sv.WriteLine("Rem --- eWON start section: Cyclic Section");
                    sv.WriteLine("ewon_cyclic_section:");
                    sv.WriteLine("Rem --- eWON user (start)");
                    sv.WriteLine("command_ex:");
                    // The program enters the upgrade routine only while upload_start holds 1.
                    sv.WriteLine("IF (upload_start@=1) Then Goto upgrade_sec");
                    sv.WriteLine("Endif");

                    sv.WriteLine("Rem --- eWON user (end)");
                    sv.WriteLine("End");
                    sv.WriteLine("Rem --- eWON end section: Cyclic Section");


                    // Upgrade routine. It stops the Modbus slave, streams an application file to
                    // the device on serial port 1, prints progress and status, and finally
                    // restores the Modbus settings.
                    sv.WriteLine("Rem --- eWON start section: Upgrade_sec");
                    sv.WriteLine("Rem --- eWON user (start)");
                    sv.WriteLine("upgrade_sec:");
                    sv.WriteLine("PRINT \"Start upgrade procedure\"");
                    sv.WriteLine("Rem Reset upload_start to 0 -- do nothing");
                    // upload_start is cleared at entry, so it must be set to 1 again to start
                    // another upload.
                    sv.WriteLine("upload_start@=0");

                    sv.WriteLine("SETSYS SYS, \"LOAD\"");
                    sv.WriteLine("Rem Print GETSYS SYS, \"MbsBaudRate\"");
                    // The current MbsBaudRate is saved in b$ before it is set to "0". The restore
                    // block at the end writes the same b$ back.
                    sv.WriteLine("b$ = GETSYS SYS, \"MbsBaudRate\"");
                    sv.WriteLine("SETSYS SYS, \"MbsBaudRate\", \"0\"");
                    sv.WriteLine("SETSYS SYS, \"MbsSlaveEn\", \"0\"");
                    sv.WriteLine("SETSYS SYS, \"SAVE\"");

                    sv.WriteLine("Rem wait some second to stop the modbus request");
                    // Each TSET 1,n followed by a LabelN line loops on that label until TGET 1 is
                    // true. The labels Label1 to Label6 must stay unique in the program.
                    sv.WriteLine("TSET 1,2");
                    sv.WriteLine("Label1:");
                    sv.WriteLine("IF NOT TGET 1 Then GOTO LABEL1");
                    sv.WriteLine("Endif");
                    sv.WriteLine("Rem serial comunication must be open with handsahke, otherwise I cann't read any data from the serial port");
                    // The serial port is opened as handle 1 at 19200 baud. Every later PUT 1, GET
                    // 1 and the final Close 1 use this handle.
                    sv.WriteLine("OPEN \"com:1,19200,8n1h\" FOR BINARY OUTPUT AS 1");
                    sv.WriteLine("Rem wait some second after open serial port");
                    sv.WriteLine("TSET 1,2");
                    sv.WriteLine("Label2:");
                    sv.WriteLine("IF NOT TGET 1 Then GOTO LABEL2");
                    sv.WriteLine("Endif");

                    // The start command carries the values of the ComSpeed and NodeID memory tags
                    // as single characters. Both tags are defined in config.txt below.
                    sv.WriteLine("a$ =\"UploadApp\" + CHR$ 13 + Chr$ 49 + Chr$ ComSpeed@ + CHR$ 8  + Chr$ NodeID@");
                    sv.WriteLine("PUT 1, a$");
                    sv.WriteLine("TSET 1,3");
                    sv.WriteLine("Label3:");
                    sv.WriteLine("IF NOT TGET 1 Then GOTO LABEL3");
                    sv.WriteLine("Endif");

                    sv.WriteLine("a$=\"\"");
                    sv.WriteLine("TSET 1,4");
                    sv.WriteLine("Label4:");
                    // Reads handle 1 in pieces of up to 90 characters and appends them to a$ until
                    // the wait ends.
                    sv.WriteLine("d$=GET 1, 90");
                    sv.WriteLine("If NOT (\"\" = d$) Then");
                    sv.WriteLine("   a$= a$ + d$");
                    sv.WriteLine("   d$=a$");
                    sv.WriteLine("Endif");
                    sv.WriteLine("IF NOT TGET 1 Then GOTO LABEL4");
                    sv.WriteLine("Endif");
                    sv.WriteLine("Rem Print \"read: \" + a$");

                    // A reply that is empty or lacks "Bios" jumps to ReadDone without sending the
                    // file.
                    sv.WriteLine("If (a$ = \"\") Then");
                    sv.WriteLine("   Print \"No mcx Found: download fail!\"");
                    sv.WriteLine("   Goto ReadDone:");
                    sv.WriteLine("Endif");
                    sv.WriteLine("ie = Instr 1, a$, \"Bios\"");
                    sv.WriteLine("If (ie = 0)Then");
                    sv.WriteLine("   Print \"No mcx Found: download fail!\"");
                    sv.WriteLine("   Goto ReadDone:");
                    sv.WriteLine("Else");
                    sv.WriteLine("   Print \"mcx Found: Start Download\"");
                    sv.WriteLine("Endif");

                    sv.WriteLine("Rem write the first 0x18 byte");
                    // The first 24 bytes of the file are sent alone. The device must then answer
                    // with "Waiting" before the rest is streamed.
                    sv.WriteLine("numread=24");
                    sv.WriteLine("PRINT \"Open Application\"");
                    // The application file is opened as handle 5. An empty file jumps straight to
                    // ReadDoneError, which skips the transfer and the final reply wait.
                    sv.WriteLine("OPEN \"file:/usr/app.pk\" FOR BINARY INPUT AS 5");
                    sv.WriteLine("IF EOF 5 THEN GOTO ReadDoneError");
                    sv.WriteLine("Endif");
                    sv.WriteLine("d$ = GET 5, numread");
                    sv.WriteLine("PUT 1, d$");

                    sv.WriteLine("a$=\"\"");
                    sv.WriteLine("TSET 1,5");
                    sv.WriteLine("Label5:");
                    sv.WriteLine("d$=GET 1, 90");
                    sv.WriteLine("If NOT (\"\" = d$) Then");
                    sv.WriteLine("   a$= a$ + d$");
                    sv.WriteLine("   d$=a$");
                    sv.WriteLine("Endif");
                    sv.WriteLine("IF NOT TGET 1 Then GOTO LABEL5");
                    sv.WriteLine("Endif");
                    sv.WriteLine("Rem Print \"read: \" + a$");

                    sv.WriteLine("If (a$ = \"\") Then");
                    sv.WriteLine("   Print \"No mcx Replay: download fail!\"");
                    sv.WriteLine("   Goto ReadDone:");
                    sv.WriteLine("Endif");
                    // The second reply must contain "Waiting"; otherwise the routine jumps to
                    // ReadDone as in the first check.
                    sv.WriteLine("ie = Instr 1, a$, \"Waiting\"");
                    sv.WriteLine("If (ie = 0)Then");
                    sv.WriteLine("   Print \"No mcx Replay: download fail!\"");
                    sv.WriteLine("   Goto ReadDone:");
                    sv.WriteLine("Else");
                    sv.WriteLine("   Print \"mcx Found: Start Download\"");
                    sv.WriteLine("Endif");

                    sv.WriteLine("ie = 0");
                    // After the handshake the file is sent in reads of up to 1024 bytes, with ie
                    // counting the chunks.
                    sv.WriteLine("numread = 1024");
                    sv.WriteLine("Print \"Start Download\"");


                    sv.WriteLine("ReadNext:");


                    // The loop ends only at end of file; nothing else stops the transfer.
                    sv.WriteLine("IF EOF 5 THEN GOTO ReadDone");
                    sv.WriteLine("Endif");

                    // Prints a progress mark when ie Mod 10 is 0, that is on chunks 0, 10, 20 and
                    // so on.
                    sv.WriteLine("If NOT (ie Mod 10) Then");
                    sv.WriteLine(" PRINT \">.\"");
                    sv.WriteLine("Endif");
                    sv.WriteLine("d$=GET 5, numread ");
                    sv.WriteLine("PUT 1, d$");
                    sv.WriteLine("ie = ie +1");

                    sv.WriteLine("GOTO ReadNext");

                    // ReadDone is reached after a full transfer and from the reply checks above.
                    // It closes the file and waits for the device's final reply.
                    sv.WriteLine("ReadDone: ");
                    sv.WriteLine("PRINT \"End of upgrade, wait response\"");
                    sv.WriteLine("Close 5");


                    sv.WriteLine("a$=\"\"");
                    sv.WriteLine("d$=\"\"");
                    sv.WriteLine("TSET 1,5");
                    sv.WriteLine("Label6:");
                    // The final reply is read with GET 1 and no length, and pieces are appended to
                    // a$ until timer 1 fires.
                    sv.WriteLine("d$=GET 1");
                    sv.WriteLine("If NOT (a$ = d$) Then");
                    sv.WriteLine("   a$=a$ + d$");
                    sv.WriteLine("   d$=a$");
                    sv.WriteLine("Endif");
                    sv.WriteLine("IF NOT TGET 1 Then GOTO LABEL6");
                    sv.WriteLine("Endif");

                    // Prints the collected reply, or "status: error" when nothing was received,
                    // then closes the serial port.
                    sv.WriteLine("ReadDoneError:");
                    sv.WriteLine("If (a$ = \"\") Then");
                    sv.WriteLine("  Print \"status: error\"");
                    sv.WriteLine("Else");
                    sv.WriteLine("   Print \"status:\" + a$");
                    sv.WriteLine("Endif");
                    sv.WriteLine("Close 1");

                    // Restore block: it reloads the settings, puts back the saved baud rate,
                    // re-enables the Modbus slave and saves.
                    sv.WriteLine("Rem restore ewon config");
                    sv.WriteLine("SETSYS SYS, \"LOAD\"");
                    sv.WriteLine("SETSYS SYS, \"MbsBaudRate\", b$");
                    sv.WriteLine("SETSYS SYS, \"MbsSlaveEn\", \"1\"");
                    sv.WriteLine("SETSYS SYS, \"SAVE\"");

                    sv.WriteLine("END");
                    sv.WriteLine("Rem --- eWON user (end)");
                    sv.WriteLine("End");
                    sv.WriteLine("Rem --- eWON end section: Upgrade_sec");
                    sv.WriteLine("Rem --- eWON start section: MonitorAlarm_sec");
                    sv.WriteLine("Rem --- eWON user (start)");
                    // MonitorTimer is run through ONTIMER 2 with gosub, so it must end with
                    // return.
                    sv.WriteLine("MonitorTimer:");
                    // add MonitorTags subroutine
                    for (varReg = 1; Config.ExportAlarmsAsPackedArray && varReg <= 1 + A / nrAlarmOnList; varReg++)
                    {
                        // Same word count as the change handlers and the MonitorActiveAlarmNN
                        // subroutines written in the alarm section.
                        sv.WriteLine("gosub MonitorActiveAlarm" + varReg.ToString("00"));
                    }
                    // Two output words and two input words, matching the subroutines written by
                    // the digital sections.
                    sv.WriteLine("gosub MonitorDigitalOutput_01");
                    sv.WriteLine("gosub MonitorDigitalOutput_02");
                    sv.WriteLine("gosub MonitorDigitalInput_01");
                    sv.WriteLine("gosub MonitorDigitalInput_02");
                    sv.WriteLine("return");
                    #endregion

                    // The configuration file has a ':' line, the ':System' block of key:value
                    // lines, then ':TagList' with the tag table.
                    sr.WriteLine(":".PadRight(Pad));

                    // The Page1 to Page8 and Page10 names in this block are the targets of the
                    // PageId values written into the tag rows.
                    sr.WriteLine(":System".PadRight(Pad));
                    sr.WriteLine("Identification:eWON".PadRight(Pad));
                    sr.WriteLine("Information:".PadRight(Pad));
                    sr.WriteLine("PostWithPPP:0".PadRight(Pad));
                    sr.WriteLine("SmtpServerPort:25".PadRight(Pad));
                    sr.WriteLine("SmtpServerAddr:".PadRight(Pad));
                    sr.WriteLine("SmtpUserName:".PadRight(Pad));
                    sr.WriteLine("AlRetrigInt:86400".PadRight(Pad));
                    sr.WriteLine("NtpEnable:1".PadRight(Pad));
                    sr.WriteLine("NtpServerAddr:ntp1.ien.it".PadRight(Pad));
                    sr.WriteLine("NtpServerPort:123".PadRight(Pad));
                    sr.WriteLine("NtpInterval:1440".PadRight(Pad));
                    sr.WriteLine("PrgAutorun:1".PadRight(Pad));
                    sr.WriteLine("FormatRequest:0".PadRight(Pad));
                    sr.WriteLine("MbsSlaveEn:1");
                    sr.WriteLine("MbsBaudRate:19200".PadRight(Pad));
                    sr.WriteLine("Mbs2StopBit:0".PadRight(Pad));
                    sr.WriteLine("MbsParity:0".PadRight(Pad));
                    sr.WriteLine("MbsReplyTO:1000".PadRight(Pad));
                    sr.WriteLine("MbsEn1:1".PadRight(Pad));
                    sr.WriteLine("MbsEn2:1".PadRight(Pad));
                    sr.WriteLine("MbsEn3:1".PadRight(Pad));
                    sr.WriteLine("MbsPR1:3000".PadRight(Pad));
                    sr.WriteLine("MbsPR2:5000".PadRight(Pad));
                    sr.WriteLine("MbsPR3:29000".PadRight(Pad));
                    sr.WriteLine("TimeZoneOffset:-3600".PadRight(Pad));
                    sr.WriteLine("MbsAddress:100".PadRight(Pad));
                    sr.WriteLine("MbsSlaveEn:1".PadRight(Pad));
                    sr.WriteLine("DecSeparator:46".PadRight(Pad));
                    sr.WriteLine("Page1:User".PadRight(Pad));
                    sr.WriteLine("Page2:Parameters".PadRight(Pad));
                    sr.WriteLine("Page3:Alarm".PadRight(Pad));
                    sr.WriteLine("Page4:DigitalInput".PadRight(Pad));
                    sr.WriteLine("Page5:DigitalOutput".PadRight(Pad));
                    sr.WriteLine("Page6:AnalogInput".PadRight(Pad));
                    sr.WriteLine("Page7:AnalogOutput".PadRight(Pad));
                    sr.WriteLine("Page8:StatusVariables".PadRight(Pad));
                    sr.WriteLine("Page10:super_administrator".PadRight(Pad));
                    sr.WriteLine("IOSrv0:EWON".PadRight(Pad));
                    sr.WriteLine("IOSrv1:MODBUS".PadRight(Pad));
                    // The ¶ characters separate sub-settings inside a single value.
                    sr.WriteLine("IOSrvData0:MinInterval:10¶MaxInterval:268435455¶ReverseCount:0".PadRight(Pad));
                    sr.WriteLine("IOSrvData1:ComPortNum:1¶MaxDeltaRegA:2¶MaxDeltaRegB:2¶MaxDeltaRegC:10".PadRight(Pad));
                    // All three slave entries take the node id from getNodeIDFromMCXData, which is
                    // "1" when no ssa or SEr parameter exists.
                    sr.WriteLine(("MbsSMB1:" + getNodeIDFromMCXData(mcxdata)).PadRight(Pad));
                    sr.WriteLine(("MbsSMB2:" + getNodeIDFromMCXData(mcxdata)).PadRight(Pad));
                    sr.WriteLine(("MbsSMB3:" + getNodeIDFromMCXData(mcxdata)).PadRight(Pad));
                    sr.WriteLine("ComCfg1:VCTYP:1¶VCIPPRT:23¶VCPOLL:100¶VCDEBUG:0¶VCLSTCLT:1¶VCINTTO:5000¶VCBAUD:19200¶VCNBIT:8¶VCPARITY:0¶VCTWOSTOP:0¶VCMODE:1¶VCIOSRVSTOP:1¶VCBUFSIZE:2048");
                    // Every line after this marker belongs to the tag table: first the header,
                    // then one row per tag.
                    sr.WriteLine(":TagList");

                    // new DateTime() is DateTime.MinValue, so the ChangeTime text is always "1/1/1
                    // 0.0.0" with quotes. It is the same on every row and does not depend on when
                    // the export runs.
                    DateTime timestamp = new DateTime();
                    string defaultTimestamp = "\"" + timestamp.Date.Day.ToString() + "/" + timestamp.Date.Month.ToString() + "/" + timestamp.Date.Year.ToString() + " " + timestamp.Date.Hour.ToString() + "." + timestamp.Date.Minute.ToString() + "." + timestamp.Date.Second.ToString() + "\"";

                    string[] Header = {
                                ("Id"),
                                ("Name"),
                                ("Description"),
                                ("ServerName"),
                                ("TopicName"),
                                ("Address"),
                                ("Coef"),
                                ("Offset"),
                                ("LogEnabled"),
                                ("AlEnabled"),
                                ("Type"),
                                ("AlBool"),
                                ("MemTag"),
                                ("MbsTcpEnabled"),
                                ("MbsTcpFloat"),
                                ("SnmpEnabled"),
                                ("RTLogEnabled"),
                                ("AlAutoAck"),
                                ("ForceRO"),
                                ("SnmpOID"),
                                ("AutoType"),
                                ("AlHint"),
                                ("AlHigh"),
                                ("AlLow"),
                                ("AlTimeDB"),
                                ("AlLevelDB"),
                                ("IVGroupA"),
                                ("IVGroupB"),
                                ("IVGroupC"),
                                ("IVGroupD"),

                                ("PageId"),
                                ("RTLogWindow"),
                                ("RTLogTimer"),
                                ("LogDB"),
                                ("LogTimer"),
                                ("AlLoLo"),
                                ("AlHiHi"),
                                ("MbsTcpRegister"),
                                ("MbsTcpCoef"),
                                ("MbsTcpOffset"),

                                ("EEN"),
                                ("ETO"),
                                ("ECC"),
                                ("ESU"),
                                ("EAT"),
                                ("ESH"),

                                ("SEN"),
                                ("STO"),
                                ("SSU"),

                                ("TEN"),
                                ("TSU"),

                                ("FEN"),
                                ("FFN"),
                                ("FCO"),

                                ("AlStat"),
                                ("ChangeTime"),
                                ("TagValue"),
                                ("TagQuality"),
                                ("AlType"),
                                ("DoDelete"),
                                (""),
                            };
                    // The header is written with the same quoting and separator as the rows; its
                    // return value is not checked.
                    printHeader(Header, sr, Pad, Sep);




                    // PageId of the three memory tags below, which places them on the Page10 page
                    // declared in the System block.
                    string eWonNodeID = "10";
                    // Memory tag upload_start, served by MEM. Setting it to 1 on the gateway
                    // starts the upgrade routine through the ONCHANGE hook.
                    sr.WriteLine(nvar.ToString("000").PadRight(Pad) + Sep +
                        ("\"upload_start\"").PadRight(Pad) + Sep +
                        ("") + Sep +
                        ("\"MEM\"").PadRight(Pad) + Sep +
                        ("") + Sep +
                        ("\"upload_start\"").PadRight(Pad) + Sep +
                        ("1.000000 ").PadRight(Pad) + Sep +
                        ("0.000000").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("1").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("1").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        (1).ToString().PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("") + Sep +
                        ("0.000000").PadRight(Pad) + Sep +
                        ("0.000000").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("0.000000").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        (eWonNodeID).PadRight(Pad) + Sep +
                        ("600").PadRight(Pad) + Sep +
                        ("10").PadRight(Pad) + Sep +
                        ("-1.000000").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("") + Sep +
                        ("") + Sep +
                        ("1").PadRight(Pad) + Sep +
                        ("1.000000").PadRight(Pad) + Sep +
                        ("0.000000").PadRight(Pad) + Sep +
                        ("") + Sep +
                        ("") + Sep +
                        ("") + Sep +
                        ("") + Sep +
                        ("") + Sep +
                        ("") + Sep +

                        ("") + Sep +
                        ("") + Sep +
                        ("") + Sep +

                        ("") + Sep +
                        ("") + Sep +

                        ("") + Sep +
                        ("") + Sep +
                        ("") + Sep +

                        ("0").PadRight(Pad) + Sep +
                        (defaultTimestamp) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        (" 65472").PadRight(Pad) + Sep +
                        ("-1").PadRight(Pad) + Sep +
                        (strDoDelete));
                    nvar++;
                    // Memory tag ComSpeed. The upgrade routine reads it and sends it as one
                    // character in its start command.
                    sr.WriteLine(nvar.ToString("000").PadRight(Pad) + Sep +
                        ("\"ComSpeed\"").PadRight(Pad) + Sep +
                        ("com Speed on MCX 0:no modify 0:1200 2:2400 6:19200 9:57600").PadRight(Pad) + Sep +
                        ("\"MEM\"").PadRight(Pad) + Sep +
                        ("") + Sep +
                        ("\"ComSpeed\"").PadRight(Pad) + Sep +
                        ("1.000000 ").PadRight(Pad) + Sep +
                        ("0.000000").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("1").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("1").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        (1).ToString().PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("") + Sep +
                        ("0.000000").PadRight(Pad) + Sep +
                        ("0.000000").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("0.000000").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        (eWonNodeID).PadRight(Pad) + Sep +
                        ("600").PadRight(Pad) + Sep +
                        ("10").PadRight(Pad) + Sep +
                        ("-1.000000").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("") + Sep +
                        ("") + Sep +
                        ("1").PadRight(Pad) + Sep +
                        ("1.000000").PadRight(Pad) + Sep +
                        ("0.000000").PadRight(Pad) + Sep +
                        ("") + Sep +
                        ("") + Sep +
                        ("") + Sep +
                        ("") + Sep +
                        ("") + Sep +
                        ("") + Sep +

                        ("") + Sep +
                        ("") + Sep +
                        ("") + Sep +

                        ("") + Sep +
                        ("") + Sep +

                        ("") + Sep +
                        ("") + Sep +
                        ("") + Sep +

                        ("0").PadRight(Pad) + Sep +
                        (defaultTimestamp) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        (" 65472").PadRight(Pad) + Sep +
                        ("-1").PadRight(Pad) + Sep +
                        (strDoDelete));
                    nvar++;
                    // Memory tag NodeID, also sent in the start command. The node id, quoted and
                    // unpadded, is placed in the Offset column.
                    sr.WriteLine(nvar.ToString("000").PadRight(Pad) + Sep +
                        ("\"NodeID\"").PadRight(Pad) + Sep +
                        ("MCX NodeID").PadRight(Pad) + Sep +
                        ("\"MEM\"").PadRight(Pad) + Sep +
                        ("") + Sep +
                        ("\"NodeID\"").PadRight(Pad) + Sep +
                        ("1.000000 ").PadRight(Pad) + Sep +
                        ("\"" + getNodeIDFromMCXData(mcxdata) + "\"") + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("1").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("1").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        (1).ToString().PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("") + Sep +
                        ("0.000000").PadRight(Pad) + Sep +
                        ("0.000000").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("0.000000").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        (eWonNodeID).PadRight(Pad) + Sep +
                        ("600").PadRight(Pad) + Sep +
                        ("10").PadRight(Pad) + Sep +
                        ("-1.000000").PadRight(Pad) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        ("") + Sep +
                        ("") + Sep +
                        ("1").PadRight(Pad) + Sep +
                        ("1.000000").PadRight(Pad) + Sep +
                        ("0.000000").PadRight(Pad) + Sep +
                        ("") + Sep +
                        ("") + Sep +
                        ("") + Sep +
                        ("") + Sep +
                        ("") + Sep +
                        ("") + Sep +

                        ("") + Sep +
                        ("") + Sep +
                        ("") + Sep +

                        ("") + Sep +
                        ("") + Sep +

                        ("") + Sep +
                        ("") + Sep +
                        ("") + Sep +

                        ("0").PadRight(Pad) + Sep +
                        (defaultTimestamp) + Sep +
                        ("0").PadRight(Pad) + Sep +
                        (" 65472").PadRight(Pad) + Sep +
                        ("-1").PadRight(Pad) + Sep +
                        (strDoDelete));
                    nvar++;

                    I++;
                    string strInfo = I.ToString("00");
                    // Modbus status tag for the node. Its Address is "status,<node id>", for
                    // example "status,1" when no ssa or SEr parameter exists. Its fields are
                    // written without PadRight.
                    sr.WriteLine(nvar.ToString("000").PadRight(Pad) + Sep +
                        ("\"nodo10_status\"") + Sep +
                        ("\"0=comunicazione non inizializzata 1=comunicazione ok 2=comunicazione errore\"") + Sep +
                        ("\"MODBUS\"") + Sep +
                        ("\"A\"") + Sep +
                        ("\"status," + getNodeIDFromMCXData(mcxdata) + "\"") + Sep +
                        ("1.000000") + Sep +
                        ("0.000000") + Sep +
                        ("0") + Sep +
                        ("0") + Sep +
                        ("1") + Sep +
                        ("0") + Sep +
                        ("0") + Sep +
                        ("0") + Sep +
                        ("0") + Sep +
                        ("0") + Sep +
                        ("0") + Sep +
                        ("0") + Sep +
                        ("0") + Sep +
                        ("1") + Sep +
                        ("0") + Sep +
                        ("\"\"") + Sep +
                        ("0.000000") + Sep +
                        ("0.000000") + Sep +
                        ("0") + Sep +
                        ("0.000000") + Sep +
                        ("0") + Sep +
                        ("0") + Sep +
                        ("0") + Sep +
                        ("0") + Sep +
                        (strInfo) + Sep +
                        ("600") + Sep +
                        ("10") + Sep +
                        ("-1.000000") + Sep +
                        ("0") + Sep +
                        ("\"\"") + Sep +
                        ("\"\"") + Sep +
                        ("1") + Sep +
                        ("1.000000") + Sep +
                        ("0.000000") + Sep +
                        ("\"\"") + Sep +
                        ("\"\"") + Sep +
                        ("\"\"") + Sep +
                        ("\"\"") + Sep +
                        ("\"\"") + Sep +
                        ("\"\"") + Sep +

                        ("\"\"") + Sep +
                        ("\"\"") + Sep +
                        ("\"\"") + Sep +

                        ("\"\"") + Sep +
                        ("\"\"") + Sep +

                        ("\"\"") + Sep +
                        ("\"\"") + Sep +
                        ("\"\"") + Sep +

                        ("0") + Sep +
                        (defaultTimestamp) + Sep +
                        ("1") + Sep +
                        ("65472") + Sep +
                        ("0") + Sep +
                        (strDoDelete));
                    nvar++;

                    // ServerName for every Modbus-backed row below.
                    string ModbusType1 = "\"MODBUS\"";
                    // A pair of double quotes, used to fill every unused text column below.
                    string strRemoteVarName = "\"\"";

                    // Value for the Type column; each section sets its own value before writing.
                    int array1 = 1;
                    string strAlSpecific;

                    // Example: BaseParamIndex 100 and P 50 give 150, which is below 9999, so
                    // parameter addresses start with "4.
                    if (Config.BaseParamIndex + P < 9999)
                        ModbusType = "\"4";

                    if (strParamON != "NO")
                    {
                        int z = 0;
                        // The loop counts from 1, but the list is read at i - 1.
                        for (int i = 1; i <= mcxdata.ParamList.Count; i++)
                        {
                            Parameter p = mcxdata.ParamList[i - 1];

                            // Parameters that fail their dependence get no row and no P number.
                            if (UsefulFunctions.IsValidForDependence(mcxdata, p.Dependence) == false)
                                continue; // skip this parameter

                            // remove parameter used for status profibus (pm) <-------
                            if (p.StatusVarSelected == true)
                                continue;

                            // Coef is one unit of the last decimal: Decimals 2 gives 1 / 100 =
                            // 0.01, written as "0.01000".
                            valMax = (1f / (int)Math.Pow(10, p.Decimals));
                            // Only RW == 1 gives "1" in the ForceRO column; any other value gives
                            // "0".
                            if (p.RW == 1)
                                strRW = "1";
                            else strRW = "0";

                            // Disabled parameters, and those whose ModbusIndex falls in a hidden
                            // range, get no row and do not advance z, so the P numbers stay
                            // consecutive.
                            if (p.Enabled == true && !isHiddenVar(p.ModbusIndex))
                            {
                                z++;

                                // Example: the third exported parameter with label "ssa" and
                                // ModbusIndex 5 is named "P003_ssa" with address "405I" in quotes
                                // when the prefix is "4. ToString("00") pads single digits only.
                                sr.WriteLine((nvar).ToString("000").PadRight(Pad) + Sep +
                                            ("\"P" + z.ToString("000") + "_" + p.Label + "\"").PadRight(Pad) + Sep +
                                            ("\"" + Translate2eWon(p.Description) + "\"").PadRight(Pad) + Sep +
                                            (ModbusType1).PadRight(Pad) + Sep +
                                            (strBoolC).PadRight(Pad) + Sep +
                                            (ModbusType + p.ModbusIndex.ToString("00") + "I\"").PadRight(Pad) + Sep +
                                            (valMax).ToString("0.00000").PadRight(Pad) + Sep +
                                            (valMin).ToString("000.00000").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (array1.ToString("00")).PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (strRW).PadRight(Pad) + Sep +
                                            ("1").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (I).ToString("0").PadRight(Pad) + Sep +
                                            ("600").PadRight(Pad) + Sep +
                                            ("10").PadRight(Pad) + Sep +
                                            ("-1.000.000").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            ("1").PadRight(Pad) + Sep +
                                            ("-1.000.000").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (defaultTimestamp).PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("12").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (strDoDelete).PadRight(Pad));
                                nvar++;
                            }
                        }
                    }
                    I++;

                    //----------- Alarm
                    if (selector == 0)
                        array1 = 2;
                    else array1 = 1;

                    // The prefix is reset for the alarm section, then the same below-9999 test
                    // runs with BaseAlarmIndex.
                    ModbusType = "\"+4";
                    if (Config.BaseAlarmIndex + P < 9999)
                        ModbusType = "\"4";

                    // Alarm words and bits use Coef 1 and Offset 0 and are written with ForceRO 1.
                    valMax = 1;
                    strRW = "1";
                    valMin = 0;

                    if (strAlarmON != "NO")
                    {
                        // j walks AlarmList, including alarms that fail their dependence. k counts
                        // bit slots across all words. Both carry over from one alarm word to the
                        // next.
                        int j = 0;
                        int k = 0;
                        // Alarms are exported only in packed form. If ExportAlarmsAsPackedArray is
                        // false, no alarm tags are written and no MonitorActiveAlarmNN labels
                        // exist, and the init section and MonitorTimer do not call them.
                        if (Config.ExportAlarmsAsPackedArray)
                        {
                            // Words run from 1 to 1 + A / 16. A = 0 gives one word, A = 20 gives
                            // two words with 4 bits in the second. A = 16 also gives two words,
                            // the second with its word tag and an empty subroutine.
                            for (varReg = 1; varReg <= 1 + A / nrAlarmOnList; varReg++)
                            {
                                // Each word gets its own subroutine: the label, A% loaded from the
                                // word tag, one unpack line per enabled alarm, and return.
                                sv.WriteLine("MonitorActiveAlarm" + varReg.ToString("00") + ":");
                                // The word tag row below addresses register BaseAlarmIndex +
                                // varReg, since nrAlarmOnList / 16 is 1. For example, base 300 and
                                // word 2 give 302 with a W suffix.
                                sv.WriteLine("A%=" + StrAlS + "_" + varReg.ToString("00") + "@");

                                // add summary
                                sr.WriteLine(nvar.ToString("000").PadRight(Pad) + Sep +
                                    ("\"" + StrAlS + "_" + varReg.ToString("00") + "\"").PadRight(Pad) + Sep +
                                    ("\" list of active alarm\"").PadRight(Pad) + Sep +
                                    (ModbusType1).PadRight(Pad) + Sep +
                                    (strBoolACi).PadRight(Pad) + Sep +
                                    (ModbusType + (Config.BaseAlarmIndex + varReg * (nrAlarmOnList / 16)).ToString("00") + "W\"").PadRight(Pad) + Sep +
                                    (valMax).ToString("0.00000").PadRight(Pad) + Sep +
                                    (valMin).ToString("000.00000").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    (array1.ToString("00")).PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    (strRW).PadRight(Pad) + Sep +
                                    ("1").PadRight(Pad) + Sep +

                                    ("0").PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +

                                    (I).ToString("0").PadRight(Pad) + Sep +
                                    ("600").PadRight(Pad) + Sep +
                                    ("10").PadRight(Pad) + Sep +
                                    ("-1.000.000").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    ("1").PadRight(Pad) + Sep +
                                    ("-1.000.000").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    (defaultTimestamp).PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("12").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    (strDoDelete).PadRight(Pad));

                                nvar++;

                                // Written into the Type column of every alarm bit row.
                                int nrAlarmon = 0;
                                // Sixteen slots per word, with i1 running from 1 to 16.
                                for (int i1 = 1; i1 <= nrAlarmOnList; i1++)
                                {
                                    // Only the first A slots across all words carry alarms; later
                                    // slots are still counted by k.
                                    if (k < A)
                                    {
                                        // The search starts from the current j; the list is never
                                        // scanned again from the start.
                                        Alarm a = mcxdata.AlarmList[j];

                                        // Alarms that fail their dependence are passed over. A
                                        // counted exactly the valid alarms and k < A here, so a
                                        // valid alarm remains further on in the list.
                                        while (UsefulFunctions.IsValidForDependence(mcxdata, a.Dependence) == false)
                                        {
                                            j++;
                                            a = mcxdata.AlarmList[j];
                                        }

                                        // Maps slot i1 (1..16) to a bit number with the two bytes
                                        // swapped. i1 = 1 gives n = 0 and 0 + 8 * 1 = 8; i1 = 8
                                        // gives 15; i1 = 9 gives 0 + 8 * 0 = 0; i1 = 16 gives 7.
                                        nrAlarm = i1 - 1;
                                        nrAlarm = (nrAlarm % 8) + 8 * (1 - nrAlarm / 8);

                                        // Only alarms with AlarmEnabled exactly "1" get a row and
                                        // an unpack line. A disabled alarm still takes its slot,
                                        // so later bit positions stay fixed. The row is a memory
                                        // tag AA_<label> whose Address is ActiveAlarm plus the
                                        // three-digit i1 + varReg * 16, so slot 1 of word 1 gives
                                        // ActiveAlarm017. The unpack line has the form
                                        // AA_<label>@=A%#8 for slot 1.
                                        if (a.AlarmEnabled == "1")
                                        {

                                            // add alarm on list
                                            sr.WriteLine((nvar).ToString("000").PadRight(Pad) + Sep +
                                                                                      ("\"AA_" + a.Label + "\"").PadRight(Pad) + Sep +
                                                                                      ("\"" + Translate2eWon(a.Description) + "\"").PadRight(Pad) + Sep +
                                                                                      ("MEM").PadRight(Pad) + Sep +
                                                                                      (strRemoteVarName).PadRight(Pad) + Sep +
                                                ("\"" + StrAlS + (i1 + varReg * nrAlarmOnList).ToString("000") + "\"").PadRight(Pad) + Sep +
                                                (valMax).ToString("0.00000").PadRight(Pad) + Sep +
                                                (valMin).ToString("000.00000").PadRight(Pad) + Sep +
                                                ("0").PadRight(Pad) + Sep +
                                                ("0").PadRight(Pad) + Sep +
                                                (nrAlarmon.ToString("00")).PadRight(Pad) + Sep +
                                                ("0").PadRight(Pad) + Sep +
                                                ("0").PadRight(Pad) + Sep +
                                                ("0").PadRight(Pad) + Sep +
                                                ("0").PadRight(Pad) + Sep +
                                                ("0").PadRight(Pad) + Sep +
                                                ("0").PadRight(Pad) + Sep +
                                                ("0").PadRight(Pad) + Sep +
                                                (strRW).PadRight(Pad) + Sep +
                                                ("1").PadRight(Pad) + Sep +

                                                ("0").PadRight(Pad) + Sep +
                                                (strRemoteVarName).PadRight(Pad) + Sep +
                                                ("0").PadRight(Pad) + Sep +
                                                ("0").PadRight(Pad) + Sep +
                                                ("0").PadRight(Pad) + Sep +
                                                ("0").PadRight(Pad) + Sep +
                                                ("0").PadRight(Pad) + Sep +
                                                ("0").PadRight(Pad) + Sep +
                                                ("0").PadRight(Pad) + Sep +
                                                ("0").PadRight(Pad) + Sep +

                                                (I).ToString("0").PadRight(Pad) + Sep +
                                                ("600").PadRight(Pad) + Sep +
                                                ("10").PadRight(Pad) + Sep +
                                                ("-1.000.000").PadRight(Pad) + Sep +
                                                ("0").PadRight(Pad) + Sep +
                                                (strRemoteVarName).PadRight(Pad) + Sep +
                                                (strRemoteVarName).PadRight(Pad) + Sep +
                                                ("1").PadRight(Pad) + Sep +
                                                ("-1.000.000").PadRight(Pad) + Sep +
                                                ("0").PadRight(Pad) + Sep +
                                                (strRemoteVarName).PadRight(Pad) + Sep +
                                                (strRemoteVarName).PadRight(Pad) + Sep +
                                                (strRemoteVarName).PadRight(Pad) + Sep +
                                                (strRemoteVarName).PadRight(Pad) + Sep +
                                                (strRemoteVarName).PadRight(Pad) + Sep +
                                                ("0").PadRight(Pad) + Sep +
                                                ("0").PadRight(Pad) + Sep +
                                                (strRemoteVarName).PadRight(Pad) + Sep +
                                                (strRemoteVarName).PadRight(Pad) + Sep +
                                                ("0").PadRight(Pad) + Sep +
                                                (strRemoteVarName).PadRight(Pad) + Sep +
                                                ("0").PadRight(Pad) + Sep +
                                                (strRemoteVarName).PadRight(Pad) + Sep +
                                                (strRemoteVarName).PadRight(Pad) + Sep +
                                                ("0").PadRight(Pad) + Sep +
                                                (defaultTimestamp).PadRight(Pad) + Sep +
                                                ("0").PadRight(Pad) + Sep +
                                                ("12").PadRight(Pad) + Sep +
                                                ("0").PadRight(Pad) + Sep +
                                                (strDoDelete).PadRight(Pad));

                                            // add subroutine code ------------------------

                                            sv.WriteLine(("AA_" + a.Label + "@=A%#").PadRight(Pad) + (nrAlarm).ToString());

                                            // Only rows actually written advance nvar.
                                            nvar++;
                                        }
                                        // j advances for every valid alarm placed in a slot,
                                        // enabled or not.
                                        j++;
                                    }
                                    // k advances for every slot, filled or not, so it reaches A
                                    // exactly after the last valid alarm is placed.
                                    k++;
                                }
                                // Ends the MonitorActiveAlarmNN subroutine, which is entered by
                                // gosub.
                                sv.WriteLine("return");
                            }
                        }
                    }
                    I++;

                    if (selector == 0)
                        array1 = 3;
                    else array1 = 1;

                    // Same below-9999 prefix test, with BaseDIIndex.
                    ModbusType = "\"+4";
                    if (Config.BaseDIIndex + P < 9999)
                        ModbusType = "\"4";

                    // Word and bit rows of the digital input section use Coef 1.
                    valMax = 1;
                    strAlSpecific = "DigitalInput";

                    // Two 16-bit input words are always written, so at most 32 digital inputs (i3
                    // from 0 to 31) get bit tags. Slots past di stay empty.
                    if (strDION != "NO")
                    {
                        // i3 indexes DIConfigList across both words and advances once per slot.
                        int i3 = 0;
                        for (int i2 = 1; i2 < 3; i2++)
                        {

                            // Word tag DigitalInput_01 or _02 at register BaseDIIndex + i2. For
                            // example, base 200 and word 2 give 202 with a W suffix.
                            sr.WriteLine(nvar.ToString("000").PadRight(Pad) + Sep +
                                ("\"" + strAlSpecific + "_" + i2.ToString("00") + "\"").PadRight(Pad) + Sep +
                                ("\"List of Digital input\"").PadRight(Pad) + Sep +
                                (ModbusType1).PadRight(Pad) + Sep +
                                (strBoolBQ).PadRight(Pad) + Sep +
                                (ModbusType + (Config.BaseDIIndex + i2).ToString("00") + "W\"").PadRight(Pad) + Sep +
                                (valMax).ToString("0.00000").PadRight(Pad) + Sep +
                                (valMin).ToString("000.00000").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                (array1.ToString("00")).PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                (strRW).PadRight(Pad) + Sep +
                                ("1").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                (strRemoteVarName).PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                (I).ToString("0").PadRight(Pad) + Sep +
                                ("600").PadRight(Pad) + Sep +
                                ("10").PadRight(Pad) + Sep +
                                ("-1.000.000").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                (strRemoteVarName).PadRight(Pad) + Sep +
                                (strRemoteVarName).PadRight(Pad) + Sep +
                                ("1").PadRight(Pad) + Sep +
                                ("-1.000.000").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                (strRemoteVarName).PadRight(Pad) + Sep +
                                (strRemoteVarName).PadRight(Pad) + Sep +
                                (strRemoteVarName).PadRight(Pad) + Sep +
                                (strRemoteVarName).PadRight(Pad) + Sep +
                                (strRemoteVarName).PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                (strRemoteVarName).PadRight(Pad) + Sep +
                                (strRemoteVarName).PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                (strRemoteVarName).PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                (strRemoteVarName).PadRight(Pad) + Sep +
                                (strRemoteVarName).PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                (defaultTimestamp).PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                ("12").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                (strDoDelete).PadRight(Pad));
                            nvar++;

                            valMax = 1;
                            valMin = 0;

                            // MonitorDigitalInput_NN, called by the change handler and by
                            // MonitorTimer, loads the word into A% and then sets each bit tag.
                            sv.WriteLine("MonitorDigitalInput_" + i2.ToString("00") + ":");
                            sv.WriteLine("A%=" + strAlSpecific + "_" + i2.ToString("00") + "@");

                            // Written into the Type column of the bit rows.
                            int nrAlarm1 = 0;
                            for (int i4 = 1; i4 <= nrAlarmOnList; i4++)
                            {
                                // Slots past the available input count write nothing but still
                                // advance i3.
                                if (i3 < di)
                                {
                                    // Position i3 in DIConfigList fixes the word and slot: word 1
                                    // + i3 / 16, slot 1 + i3 % 16.
                                    DigitalIOConfig d = mcxdata.DigitalInputInstance.DIConfigList[i3];
                                    string var = d.VariableName;

                                    // Inputs with an empty name or named DI_Not_Used keep their
                                    // slot and bit but get no tag.
                                    if (var != "" && var != "DI_Not_Used")
                                    {
                                        // The description comes from the DIFunctionList entry that
                                        // matches the variable name.
                                        string val = Utils1.GetIODescr(mcxdata.DigitalInputInstance.DIFunctionList, var);

                                        // Same byte-swapped bit mapping as for alarms: slot 1
                                        // gives bit 8, slot 9 gives bit 0. The bit tag's name and
                                        // Address are both DigitalInput plus i4 + (i2 - 1) * 16,
                                        // so word 2 slot 3 gives DigitalInput19, with no
                                        // underscore, unlike the word tags.
                                        nrAlarm = i4 - 1;
                                        nrAlarm = (nrAlarm % 8) + 8 * (1 - nrAlarm / 8);

                                        // add summary
                                        sr.WriteLine((nvar).ToString("000").PadRight(Pad) + Sep +
                                            ("\"" + strAlSpecific + (i4 + (i2 - 1) * 16).ToString("00") + "\"").PadRight(Pad) + Sep +
                                            ("\"" + Translate2eWon(val) + "\"").PadRight(Pad) + Sep +
                                            ("MEM").PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            ("\"" + strAlSpecific + (i4 + (i2 - 1) * 16).ToString("00") + "\"").PadRight(Pad) + Sep +
                                            (valMax).ToString("0.00000").PadRight(Pad) + Sep +
                                            (valMin).ToString("000.00000").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (nrAlarm1.ToString("00")).PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("-1").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (strRW).PadRight(Pad) + Sep +
                                            ("1").PadRight(Pad) + Sep +

                                            ("0").PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +

                                            (I).ToString("0").PadRight(Pad) + Sep +
                                            ("600").PadRight(Pad) + Sep +
                                            ("10").PadRight(Pad) + Sep +
                                            ("-1.000.000").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            ("1").PadRight(Pad) + Sep +
                                            ("-1.000.000").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (defaultTimestamp).PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("12").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (strDoDelete).PadRight(Pad));

                                        // add subroutine code ------------------------
                                        sv.WriteLine((strAlSpecific + (i4 + (i2 - 1) * 16).ToString("00") + "@=A%#").PadRight(Pad) + (nrAlarm).ToString());

                                        // Only rows actually written advance nvar.
                                        nvar++;
                                    }
                                }

                                // Advances for every slot, used or not, which keeps each input on
                                // a fixed word and bit.
                                i3++;
                            }
                            // Ends MonitorDigitalInput_NN.
                            sv.WriteLine("return");
                        }
                    }
                    I++;



                    // Add digital output

                    if (selector == 0)
                        array1 = 3;
                    else array1 = 1;

                    // Same below-9999 prefix test, with BaseDOIndex.
                    ModbusType = "\"+4";
                    if (Config.BaseDOIndex + P < 9999)
                        ModbusType = "\"4";

                    valMax = 1;
                    strAlSpecific = "DigitalOutput";


                    // Mirrors the digital input section, using DOConfigList, dq, DO_Not_Used and
                    // DigitalOutput names; at most 32 outputs get bit tags.
                    if (strDOON != "NO")
                    {
                        // i6 indexes DOConfigList across both words and advances once per slot.
                        int i6 = 0;
                        for (int i5 = 1; i5 < 3; i5++)
                        {
                            // Word tag DigitalOutput_01 or _02 at register BaseDOIndex + i5, with
                            // a W suffix.
                            sr.WriteLine(nvar.ToString("000").PadRight(Pad) + Sep +
                                ("\"" + strAlSpecific + "_" + i5.ToString("00") + "\"").PadRight(Pad) + Sep +
                                ("\"List of Digital output\"").PadRight(Pad) + Sep +
                                (ModbusType1).PadRight(Pad) + Sep +
                                (strBoolBQ).PadRight(Pad) + Sep +
                                (ModbusType + (Config.BaseDOIndex + i5).ToString("00") + "W\"").PadRight(Pad) + Sep +
                                (valMax).ToString("0.00000").PadRight(Pad) + Sep +
                                (valMin).ToString("000.00000").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                (array1.ToString("00")).PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                (strRW).PadRight(Pad) + Sep +
                                ("1").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                (strRemoteVarName).PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                (I).ToString("0").PadRight(Pad) + Sep +
                                ("600").PadRight(Pad) + Sep +
                                ("10").PadRight(Pad) + Sep +
                                ("-1.000.000").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                (strRemoteVarName).PadRight(Pad) + Sep +
                                (strRemoteVarName).PadRight(Pad) + Sep +
                                ("1").PadRight(Pad) + Sep +
                                ("-1.000.000").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                (strRemoteVarName).PadRight(Pad) + Sep +
                                (strRemoteVarName).PadRight(Pad) + Sep +
                                (strRemoteVarName).PadRight(Pad) + Sep +
                                (strRemoteVarName).PadRight(Pad) + Sep +
                                (strRemoteVarName).PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                (strRemoteVarName).PadRight(Pad) + Sep +
                                (strRemoteVarName).PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                (strRemoteVarName).PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                (strRemoteVarName).PadRight(Pad) + Sep +
                                (strRemoteVarName).PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                (defaultTimestamp).PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                ("12").PadRight(Pad) + Sep +
                                ("0").PadRight(Pad) + Sep +
                                (strDoDelete).PadRight(Pad));
                            nvar++;


                            valMax = 1;
                            valMin = 0;

                            int nrAlarm1 = 0;
                            // MonitorDigitalOutput_NN, called by its change handler and by
                            // MonitorTimer, loads the word into A% and sets each bit tag.
                            sv.WriteLine("MonitorDigitalOutput_" + i5.ToString("00") + ":");
                            sv.WriteLine("A%=" + strAlSpecific + "_" + i5.ToString("00") + "@");
                            for (int i4 = 1; i4 <= nrAlarmOnList; i4++)
                            {
                                // Slots past the available output count write nothing but still
                                // advance i6.
                                if (i6 < dq)
                                {
                                    DigitalIOConfig d = mcxdata.DigitalOutputInstance.DOConfigList[i6];
                                    string var = d.VariableName;

                                    // Outputs with an empty name or named DO_Not_Used keep their
                                    // slot and bit but get no tag.
                                    if (var != "" && var != "DO_Not_Used")
                                    {
                                        string val = Utils1.GetIODescr(mcxdata.DigitalOutputInstance.DOFunctionList, var);
                                        // Slot 1 gives bit 8 and slot 9 gives bit 0. The tag name
                                        // and Address are DigitalOutput plus i4 + (i5 - 1) * 16,
                                        // such as DigitalOutput17 for word 2 slot 1.
                                        nrAlarm = i4 - 1;
                                        nrAlarm = (nrAlarm % 8) + 8 * (1 - nrAlarm / 8);

                                        // add summary
                                        sr.WriteLine((nvar).ToString("000").PadRight(Pad) + Sep +
                                            ("\"" + strAlSpecific + (i4 + (i5 - 1) * 16).ToString("00") + "\"").PadRight(Pad) + Sep +
                                            ("\"" + Translate2eWon(val) + "\"").PadRight(Pad) + Sep +
                                            ("MEM").PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            ("\"" + strAlSpecific + (i4 + (i5 - 1) * 16).ToString("00") + "\"").PadRight(Pad) + Sep +
                                            (valMax).ToString("0.00000").PadRight(Pad) + Sep +
                                            (valMin).ToString("000.00000").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (nrAlarm1.ToString("00")).PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("-1").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (strRW).PadRight(Pad) + Sep +
                                            ("1").PadRight(Pad) + Sep +

                                            ("0").PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +

                                            (I).ToString("0").PadRight(Pad) + Sep +
                                            ("600").PadRight(Pad) + Sep +
                                            ("10").PadRight(Pad) + Sep +
                                            ("-1.000.000").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            ("1").PadRight(Pad) + Sep +
                                            ("-1.000.000").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (defaultTimestamp).PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("12").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (strDoDelete).PadRight(Pad));

                                        // add subroutine code ------------------------
                                        sv.WriteLine((strAlSpecific + (i4 + (i5 - 1) * 16).ToString("00") + "@=A%#").PadRight(Pad) + (nrAlarm).ToString());
                                        // Only rows actually written advance nvar.
                                        nvar++;
                                    }
                                }

                                // Advances for every slot, so output i6 sits in word 1 + i6 / 16
                                // at slot 1 + i6 % 16.
                                i6++;
                            }
                            // Ends MonitorDigitalOutput_NN.
                            sv.WriteLine("return");
                        }
                    }
                    I++;

                    // add Analog Input
                    array1 = 1;
                    // Same below-9999 prefix test, with BaseAIIndex; analog inputs always get Type
                    // 1.
                    ModbusType = "\"+4";
                    if (Config.BaseAIIndex + P < 9999)
                        ModbusType = "\"4";
                    valMax = 1;

                    if (strAION != "NO")
                    {
                        // One row per configured analog input, named by its position i7. Skipped
                        // inputs therefore leave gaps in the AnalogInput_NN numbers.
                        for (int i7 = 1; i7 <= ai; i7++)
                        {
                            AnalogInputConfig a = mcxdata.AnalogInputInstance.AIConfigList[i7 - 1];
                            // Written as the Offset of every analog input row, always 000.00000.
                            float ofs = 0;

                            // Unused or "NO" inputs are not exported.
                            if (a.VariableName != "" && a.TypeCode != "NO" && a.VariableName != "AI_Not_Used")
                            {
                                // The description text comes from the AIFunctionList entry that
                                // matches the variable name.
                                string var = Utils1.GetIODescr(mcxdata.AnalogInputInstance.AIFunctionList, a.VariableName);

                                // Coef from the input's decimals: DecimalNumber 1 gives 0.1,
                                // written as "0.10000".
                                valMax = (1 / (float)Math.Pow(10, a.DecimalNumber));

                                // Refreshes valA..valD for this input and can throw on an
                                // unparsable MinValue or MaxValue. The row below takes its Coef
                                // from valMax and its Offset from ofs.
                                setAIRangeValues(a);

                                sr.WriteLine((nvar).ToString("000").PadRight(Pad) + Sep +
                                    ("\"AnalogInput_" + i7.ToString("00") + "\"").PadRight(Pad) + Sep +
                                    (var).PadRight(Pad) + Sep +
                                    (ModbusType1).PadRight(Pad) + Sep +
                                    (strBoolBQ).PadRight(Pad) + Sep +
                                    (ModbusType + (Config.BaseAIIndex + i7).ToString("00") + "I\"").PadRight(Pad) + Sep +
                                    (valMax).ToString("0.00000").PadRight(Pad) + Sep +
                                    (ofs).ToString("000.00000").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    (array1.ToString("00")).PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    (strRW).PadRight(Pad) + Sep +
                                    ("1").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    (I).ToString("0").PadRight(Pad) + Sep +
                                    ("600").PadRight(Pad) + Sep +
                                    ("10").PadRight(Pad) + Sep +
                                    ("-1.000.000").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    ("1").PadRight(Pad) + Sep +
                                    ("-1.000.000").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    (defaultTimestamp).PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("12").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    (strDoDelete).PadRight(Pad));
                                nvar++;
                            }
                        }
                    }
                    I++;

                    // add Analog Output
                    if (selector == 0)
                        array1 = 2;
                    else array1 = 1;

                    // Same below-9999 prefix test, with BaseAOIndex.
                    ModbusType = "\"+4";
                    if (Config.BaseAOIndex + P < 9999)
                        ModbusType = "\"4";
                    // One Coef for all analog outputs, taken from Config.DecimalsOnAO: 2 gives
                    // 0.01.
                    valMax = (1 / (float)Math.Pow(10, Config.DecimalsOnAO));
                    if (strAOON != "NO")
                    {
                        // One row per configured analog output, named by position i8, so skipped
                        // outputs leave gaps in the numbering.
                        for (int i8 = 1; i8 <= ao; i8++)
                        {
                            AnalogOutputConfig o = mcxdata.AnalogOutputInstance.AOConfigList[i8 - 1];

                            // Outputs with an empty name or named AO_Not_Used get no row.
                            if (o.VariableName != "" && o.VariableName != "AO_Not_Used")
                            {
                                string var = Utils1.GetIODescr(mcxdata.AnalogOutputInstance.AOFunctionList, o.VariableName);

                                sr.WriteLine((nvar).ToString("000").PadRight(Pad) + Sep +
                                    ("\"AnalogOutput_" + i8.ToString("00") + "\"").PadRight(Pad) + Sep +
                                    (var).PadRight(Pad) + Sep +
                                    (ModbusType1).PadRight(Pad) + Sep +
                                    (strBoolBQ).PadRight(Pad) + Sep +
                                    (ModbusType + (Config.BaseAOIndex + i8).ToString("00") + "I\"").PadRight(Pad) + Sep +
                                    (valMax).ToString("0.00000").PadRight(Pad) + Sep +
                                    (valMin).ToString("000.00000").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    (array1.ToString("00")).PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    (strRW).PadRight(Pad) + Sep +
                                    ("1").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    (I).ToString("0").PadRight(Pad) + Sep +
                                    ("600").PadRight(Pad) + Sep +
                                    ("10").PadRight(Pad) + Sep +
                                    ("-1.000.000").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    ("1").PadRight(Pad) + Sep +
                                    ("-1.000.000").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    (strRemoteVarName).PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    (defaultTimestamp).PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    ("12").PadRight(Pad) + Sep +
                                    ("0").PadRight(Pad) + Sep +
                                    (strDoDelete).PadRight(Pad));
                                nvar++;
                            }
                        }
                    }
                    I++;

                    // add Status variables
                    array1 = 1;
                    if (selector == 0)
                        array1 = 2;
                    else array1 = 1;

                    ModbusType = "\"+4";

                    if (strStatusON != "NO")
                    {
                        // i9 numbers the exported status variables from 1 for the S<nnn>_ names.
                        int i9 = 0;
                        for (int i10 = 1; i10 <= mcxdata.ParamList.Count; i10++)
                        {
                            // Only parameters marked as status variables are exported here; the
                            // parameter section skipped exactly these.
                            if (mcxdata.ParamList[i10 - 1].StatusVarSelected == false) continue;
                            MenuElement a = mcxdata.getMenuElemFromID(mcxdata.ParamList[i10 - 1].ParentID);

                            // Status parameters that fail their dependence get no row and no S
                            // number.
                            if (UsefulFunctions.IsValidForDependence(mcxdata, mcxdata.ParamList[i10 - 1].Dependence) == false)
                                continue; // skip this parameter

                            if (mcxdata.ParamList[i10 - 1].Enabled == true)
                            {
                                // Coef from the parameter's decimals, as in the parameter section.
                                valMax = (1 / (float)Math.Pow(10, mcxdata.ParamList[i10 - 1].Decimals));

                                // The 9999 test uses the parameter's own ModbusIndex, with no base
                                // index: 120 gives "4120 and 12000 gives "+412000.
                                if (mcxdata.ParamList[i10 - 1].ModbusIndex < 9999)
                                    ModbusType = "\"4" + mcxdata.ParamList[i10 - 1].ModbusIndex.ToString("00");
                                else
                                    ModbusType = "\"+4" + mcxdata.ParamList[i10 - 1].ModbusIndex.ToString("00");

                                array1 = 2;
                                if (mcxdata.ParamList[i10 - 1].VarType == null || mcxdata.ParamList[i10 - 1].VarType.Length == 0)
                                {
                                    ModbusType += "W\"";
                                }
                                else
                                {
                                    switch (mcxdata.ParamList[i10 - 1].VarType)
                                    {
                                        case "S32":
                                            ModbusType += "M\"";
                                            array1 = 3;
                                            break;
                                        case "U32":
                                            ModbusType += "D\"";
                                            array1 = 3;
                                            break;
                                        case "U16":
                                            ModbusType += "W\"";
                                            array1 = 2;
                                            break;
                                        case "S16":
                                            ModbusType += "I\"";
                                            array1 = 2;
                                            break;
                                        default:
                                            ModbusType += "W\"";
                                            break;
                                    }
                                }

                                // A non-zero selector overrides the VarType choice and writes Type
                                // 1.
                                if (selector != 0) array1 = 1;

                                i9++;

                                // Example: the first status variable, with label "abc", VarType
                                // S16 and ModbusIndex 120, is named "S001_abc" with address
                                // "4120I" in quotes.
                                sr.WriteLine((nvar).ToString("000").PadRight(Pad) + Sep +
                                            ("\"S" + i9.ToString("000") + "_" + mcxdata.ParamList[i10 - 1].Label + "\"").PadRight(Pad) + Sep +
                                            (Translate2eWon(mcxdata.ParamList[i10 - 1].Description)) + Sep +
                                            (ModbusType1).PadRight(Pad) + Sep +
                                            (strBoolBQ).PadRight(Pad) + Sep +
                                            (ModbusType).PadRight(Pad) + Sep +
                                            (valMax).ToString("0.00000").PadRight(Pad) + Sep +
                                            (valMin).ToString("000.00000").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (array1.ToString("00")).PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (strRW).PadRight(Pad) + Sep +
                                            ("1").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (I).ToString("0").PadRight(Pad) + Sep +
                                            ("600").PadRight(Pad) + Sep +
                                            ("10").PadRight(Pad) + Sep +
                                            ("-1.000.000").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            ("1").PadRight(Pad) + Sep +
                                            ("-1.000.000").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            (strRemoteVarName).PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (defaultTimestamp).PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            ("12").PadRight(Pad) + Sep +
                                            ("0").PadRight(Pad) + Sep +
                                            (strDoDelete).PadRight(Pad));
                                nvar++;
                            }
                        }
                    }

                    // Both writers are closed explicitly and are also released when the using
                    // blocks end.
                    sv.Close();
                    sr.Close();
                }
            }
            catch (Exception)
            {
                // Every failure ends here, including a bad analog MinValue, a missing list entry
                // or an I/O error. The files may then be only partly written.
                return FAIL;
            }
            // Reached only when both files were fully written and closed.
            return OK;
        }

        /// <summary>
        /// Result codes of SaveToeWon and printHeader: OK is 1, FAIL is -1.
        /// </summary>
        private int OK = 1;
        private int FAIL = -1;
        /// <summary>
        /// Export settings read by SaveToeWon and isHiddenVar: hidden Modbus ranges, base register
        /// indexes, analog output decimals and the packed-alarm switch. Each eWonTemplate gets its
        /// own instance, which can be edited or replaced before SaveToeWon runs.
        /// </summary>
        public NetBiterTemplate.NetBiterTemplateConfig Config = new NetBiterTemplate.NetBiterTemplateConfig();
        public bool TranslatePaScale = false;
        public bool found = false;

        /// <summary>
        /// All state comes from the field initialisers; the constructor adds nothing.
        /// </summary>
        public eWonTemplate()
        {
        }
    }


}
