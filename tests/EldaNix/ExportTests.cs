/*
 * Loads the sample project by deserializing a .mcxs with XmlSerializer, runs one exporter per test
 * into a new temporary folder, and checks exact lines or fragments of the files it writes. Load
 * returns a fresh EldaNixData on each call, so a test can change the data before exporting without
 * affecting another test. Each gateway exporter gets its Config from
 * CommonTemplateGenerator.GetGatewayTemplateClass before its save method runs, and a returned 1 is
 * asserted as the successful result.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using EldaNix;
using Xunit;

namespace EldaNixTests
{
    /// <summary>
    /// The sample projects of tests/data, read as the program reads a .mcxs, and a fresh output
    /// folder per test.
    /// </summary>
    static class SampleProject
    {
        /// <summary>
        /// Reads from the data folder beside the test assembly (the AppDomain base directory), not
        /// from the working directory; the default is the current sample, and
        /// ConvertFromOlderFormatTests passes Old.mcxs.
        /// </summary>
        public static EldaNixData Load(string name = "Sample.mcxs")
        {
            using (FileStream fs = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name)))
                return (EldaNixData)new XmlSerializer(typeof(EldaNixData)).Deserialize(fs);
        }

        public static string NewFolder()
        {
            // The GUID in N format (32 hex digits, no dashes) makes each folder name unique, so
            // repeated runs never write into an earlier output.
            string dir = Path.Combine(Path.GetTempPath(), "EldaNixTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }

    /// <summary>
    /// The exporters of the compile step, each run on the sample project as frmOne runs it.
    /// </summary>
    public class ExportTests
    {
        [Fact]
        public void ConversionWritesTheApplicationCSources()
        {
            EldaNixData data = SampleProject.Load();
            string dir = SampleProject.NewFolder();
            // The output path and both conversion types must be set before ConversionA, which
            // writes the AGF_*.c files into ConversionPath.
            Conversion conv = new Conversion();
            conv.ConversionPath = dir;
            conv.ConversionType = data.ApplicationType;
            conv.MultilanguagesConversionType = data.MultilanguagesConversionType;
            conv.ConversionA(data);

            string define = File.ReadAllText(Path.Combine(dir, "AGF_Define.c"));
            // The enabled HAS_FAN define is written live and the disabled HAS_HEATER one is
            // written commented out.
            Assert.Matches(@"\n#define HAS_FAN\s+1", define);
            Assert.Matches(@"//#define HAS_HEATER", define);
            Assert.Matches(@"#define Par_SetPoint_MBAddr\s+3000", define);

            // Set point: min -10.0 and default 4.5 scaled by one decimal, max taken from r02 (VMax bit).
            string pars = File.ReadAllText(Path.Combine(dir, "AGF_Params.c"));
            // The whole table row is compared as one string, so any change to field order or
            // number formatting fails here.
            Assert.Contains("{Par_SetPoint_MBAddr,\"r01\",\"Set point\",-100,Par_MaxSet_MBAddr,45,0b0111010000000000,UNITS_DEGC,TYPE_S16,0,-1}", pars);
            Assert.Contains("{Par_FanMode_MBAddr,\"c01\",\"Fan mode\",0,2,1,", pars);
            Assert.Contains("{2,\"Auto\"}", pars);
            // Par_HeaterDelay is left out of the parameter table, as it is from the Touch
            // Params.csv below.
            Assert.DoesNotContain("Par_HeaterDelay", pars);

            // A visibility rule is emitted as a C return statement selected by its condition
            // number.
            Assert.Contains("if (iCondition == 1) return Par_SetPoint > 0;", File.ReadAllText(Path.Combine(dir, "AGF_Visibility.c")));
            Assert.Contains("{100,1,\"A02\",\"Door open\",0b0101}", File.ReadAllText(Path.Combine(dir, "AGF_Alarm.c")));
            Assert.Contains("{AI_RoomTemp,IOMNG_AI_NTC_10K,-500,1000,1,0}", File.ReadAllText(Path.Combine(dir, "AGF_Analog_Input.c")));
            Assert.Contains("{Sts_RoomTemp_MBAddr,\"u01\",TYPE_S16,1,UNITS_DEGC}", File.ReadAllText(Path.Combine(dir, "AGF_StatusVar.c")));
            Assert.Contains("{AI_RoomTemp,1,1}", File.ReadAllText(Path.Combine(dir, "AGF_Wizard_Prio_IO.c")));
        }

        [Fact]
        public void NetBiterTemplateWritesTheGatewayTemplateAndTheAddressTable()
        {
            EldaNixData data = SampleProject.Load();
            string dir = SampleProject.NewFolder();
            // SaveToXml gets only the parent folder and writes the XML under NetBiter and the
            // address table under CAN_RS485, so both are created beforehand.
            Directory.CreateDirectory(Path.Combine(dir, "NetBiter"));
            Directory.CreateDirectory(Path.Combine(dir, "CAN_RS485"));
            // Alarms as coils, the first one hidden by its dependence; a menu name with '&'.
            data.ExportAlarmsAsPackedArrayRBit = true;
            data.AlarmList[0].Dependence = "HAS_HEATER";
            // Appending " & co" to every menu description tests escaping: the LoadXml call below
            // throws if the output is not well-formed XML.
            data.MenuList.ForEach(m => m.Description += " & co");
            NetBiterTemplate t = new NetBiterTemplate();
            t.Config = CommonTemplateGenerator.GetGatewayTemplateClass(data);
            // The file name is built from AppName, which is SampleApp here, giving the
            // SampleApp_NetBiter.xml read below.
            Assert.Equal(1, t.SaveToXml(data, dir, data.AppName + "_NetBiter.xml", String.Empty));

            string xml = File.ReadAllText(Path.Combine(dir, "NetBiter", "SampleApp_NetBiter.xml"));
            Assert.Contains("<Point id=\"1\" name=\"Room temperature\" cache=\"1\">", xml);
            Assert.Contains("<Address index=\"201\" type=\"Holding\" format=\"S16\"/>", xml);
            Assert.Contains("<Address index=\"3001\" type=\"Holding\" format=\"S16\"/>", xml);
            Assert.Contains("<Enum>0=Off;1=On;2=Auto</Enum>", xml);
            // Door open is A02 in the alarm table, yet it is point 1 here once the first alarm is
            // hidden.
            Assert.Contains("<Point id=\"1\" name=\"Door open\"", xml);
            new System.Xml.XmlDocument().LoadXml(xml);
            Assert.DoesNotContain("Heater delay", xml);
            // Index 2 is the third line of AGF_ADDRESS.c, compared as exact text.
            Assert.Equal("int modbus_float[] = {210,212,-1}", File.ReadAllLines(Path.Combine(dir, "CAN_RS485", "AGF_ADDRESS.c"))[2]);
        }

        [Fact]
        public void LonWorksTemplateWritesConfigCsv()
        {
            EldaNixData data = SampleProject.Load();
            string file = Path.Combine(SampleProject.NewFolder(), "config.csv");
            LonWorksTemplate t = new LonWorksTemplate();
            t.Config = CommonTemplateGenerator.GetGatewayTemplateClass(data);
            // Unlike the other exporters, SaveToLonWorks takes a full file path rather than a
            // folder.
            Assert.Equal(1, t.SaveToLonWorks(data, file));

            string csv = File.ReadAllText(file);
            Assert.Contains("Holding_Register, 3001, 04,", csv);
            Assert.Contains("nvoalrm_02_01,", csv);
            // The expected line fixes every column of the set point's network variable, including
            // its quoted description.
            Assert.Contains("nviParam_r01_01, DA_L_OU_W_PA_01, 00, NVUI, Server, LON_DEV_1, -, SNVT_count_f, 0, 100, 0, 1000, \"@1|02;Set point\"", csv);
            Assert.Contains("\"@1|09;Room temperature\"", csv);
            Assert.DoesNotContain("h01", csv);
        }

        [Fact]
        public void EWonTemplateWritesConfigAndProgram()
        {
            EldaNixData data = SampleProject.Load();
            string dir = SampleProject.NewFolder();
            // The last analog input is in use too.
            data.AnalogInputInstance.AIConfigList[1].TypeCode = "NTC-10K";
            data.AnalogInputInstance.AIConfigList[1].VariableName = "AI_RoomTemp";
            eWonTemplate t = new eWonTemplate();
            t.Config = CommonTemplateGenerator.GetGatewayTemplateClass(data);
            Assert.Equal(1, t.SaveToeWon(data, dir));

            string config = File.ReadAllText(Path.Combine(dir, "config.txt"));
            // The 0.10000 scale matches the set point's one decimal.
            Assert.Contains("\"P001_r01\";\"Set point\";\"MODBUS\";\"C\";\"43001I\";0.10000;", config);
            Assert.Contains("\"S001_u01\";Room temperature;\"MODBUS\";\"B\";\"41001I\";", config);
            Assert.Contains("\"AnalogInput_02\"", config);
            string program = File.ReadAllText(Path.Combine(dir, "program.bas"));
            Assert.Contains("ONCHANGE \"upload_start\", \"goto command_ex\"", program);
            Assert.DoesNotContain("MonitorActiveAlarm", program);
        }

        [Fact]
        public void MCXWebTemplateWritesTheTemplate()
        {
            EldaNixData data = SampleProject.Load();
            string dir = SampleProject.NewFolder();
            // The ampersand in the first parameter's description is checked by LoadXml below,
            // which fails on unescaped text.
            data.ParamList[0].Description = "Set & point";
            MCXWebTemplate t = new MCXWebTemplate();
            t.Config = CommonTemplateGenerator.GetGatewayTemplateClass(data);
            Assert.Equal(1, t.SaveMCXWeb(data, dir, data.AppName + ".tem", String.Empty));

            string tem = File.ReadAllText(Path.Combine(dir, "SampleApp.tem"));
            Assert.Contains("<AppName>SampleApp</AppName>", tem);
            Assert.Contains("<VarName>Par_MaxSet</VarName><VarCat>1</VarCat><VarAddr>3001</VarAddr>", tem);
            Assert.Contains("<VarMax>50</VarMax><VarMin>0</VarMin><VarDefault>20</VarDefault>", tem);
            Assert.Contains("<VarEnumList><VarEnum>Off</VarEnum><VarEnum>On</VarEnum><VarEnum>Auto</VarEnum></VarEnumList>", tem);
            // Set point: its max is a parameter name, so the range is written as 0.
            Assert.Contains("<VarMax>0</VarMax><VarMin>0</VarMin><VarDefault>0</VarDefault>", tem);
            new System.Xml.XmlDocument().LoadXml(tem);
        }

        [Fact]
        public void MCXTouchTemplateWritesTheCsvSet()
        {
            EldaNixData data = SampleProject.Load();
            string dir = Path.Combine(SampleProject.NewFolder(), "Touch");
            // Save gets a Touch subfolder that does not exist yet, so the exporter has to create
            // it before the files below can be read.
            Assert.Equal(1, new MCXTouchTemplate().Save(data, dir));

            string[] pars = File.ReadAllLines(Path.Combine(dir, "Params.csv"));
            // Each Params.csv line is matched whole, including the trailing empty field after the
            // last semicolon.
            Assert.Contains("3;Par_FanMode;c01;8;1;0;2;;1;0;0;7;2;3002;-1;S16;1;0;", pars);
            Assert.DoesNotContain(pars, l => l.Contains("Par_HeaterDelay"));
            Assert.Contains("2;PAR;3;0;1;0;", File.ReadAllLines(Path.Combine(dir, "Menu.csv")));
            Assert.Contains("Alm_Door;A02;1;100;-1;0;1;", File.ReadAllLines(Path.Combine(dir, "Alarms.csv")));
            string[] lang = File.ReadAllLines(Path.Combine(dir, "Lang_0.csv"));
            // Lang_0.csv holds one text per line: index 7 is the Fan mode enumeration joined with
            // '|' and index 8 is its description.
            Assert.Equal("Off|On|Auto", lang[7]);
            Assert.Equal("Fan mode", lang[8]);
        }
    }
}
