using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using EldaNix;
using EldaNix.OEMTool.Com;
using EldaNix.OEMTool.Models;
using EldaNix.OEMTool.UI;
using VelneLin;
using Xunit;
using static EldaNixTests.OemToolFixture;

namespace EldaNixTests
{
    /// <summary>
    /// Service and Test, online mode, Copy To Controller and Disconnect against the controller
    /// node of the NVMDebugDLL stand-in, reached as the program reaches it: MykDll over the virtual
    /// CAN. The node's registers are a copy of tests/data/DeviceRegisters.txt: the sample
    /// package's application id and version (1.10) in registers 5001 and 2002, 0-based as MykDll
    /// addresses them (ModbusIndex 5002 and 2003), then the parameters from ModbusIndex 3001 and
    /// the alarm register.
    /// </summary>
    public class DeviceTests : IClassFixture<OemToolFixture>
    {
        readonly OemToolFixture app;
        readonly frmOemToolExtras oem;
        readonly string registers;

        public DeviceTests(OemToolFixture fixture)
        {
            app = fixture;
            oem = fixture.Oem;
            registers = Path.Combine(app.UserData, "registers.txt");
            File.Copy(Data("data/DeviceRegisters.txt"), registers, true);
            Environment.SetEnvironmentVariable("NVMDEBUG_REGFILE", registers);
            // One virtual CAN serves the process, and other tests close it (the fixture, when it ends).
            Get<MyKClass_VCAN>(MykDll.Instance, "_myk").VCanConnected = false;
            Get<MyKClass_VCAN>(MykDll.Instance, "_myk").VCanConnected = true;
            Until(() => MykDll.Instance.getList().Contains(1));
        }

        /// <summary>
        /// Pumps the window messages until the condition holds, at most 30 s.
        /// </summary>
        static void Until(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        string Register(int register)
        {
            return File.ReadAllLines(registers).Single(l => l.StartsWith(register + "=")).Substring(register.ToString().Length + 1);
        }

        void SetRegister(int register, int value)
        {
            File.WriteAllLines(registers, File.ReadAllLines(registers).Select(l => l.StartsWith(register + "=") ? register + "=" + value : l));
        }

        /// <summary>
        /// Runs the action and answers its dialogs until the given number of message boxes came:
        /// Upload in the upload dialog, No to a save question, OK to the others. Returns the texts
        /// of the message boxes but the save question.
        /// </summary>
        static List<string> Answering(Action action, int messages)
        {
            List<string> texts = new List<string>();
            HashSet<Form> answered = new HashSet<Form>();
            Dialogs(() => { action(); Until(() => texts.Count >= messages); }, f =>
            {
                if (!answered.Add(f))
                    return;
                if (f is OemToolUpload)
                {
                    Click(f, "buttonUpload");
                    return;
                }
                // the text of Mono's message box
                string text = Get<string>(f, "msgbox_text");
                if (text.StartsWith("Do you want to save"))
                {
                    f.DialogResult = DialogResult.No;
                    return;
                }
                texts.Add(text);
                f.DialogResult = DialogResult.OK;
            });
            return texts;
        }

        List<string> ServiceAndTest()
        {
            ToolStripMenuItem item = Get<ToolStripMenuItem>(oem, "serviceAndTestToolStripMenuItem");
            return Answering(() => item.PerformClick(), 0);
        }

        void NewProject()
        {
            ToolStripMenuItem family = (ToolStripMenuItem)Get<ToolStripMenuItem>(oem, "newProjectToolStripMenuItem").DropDownItems.Cast<ToolStripItem>().Single(x => x.Text == "Sample");
            Answering(() => family.DropDownItems.Cast<ToolStripItem>().Single(x => x.Text == "SampleApp").PerformClick(), 0);
        }

        DataGridViewCell ValueCell(string label)
        {
            DataGridView grid = Get<DataGridView>(app.Main, "dataGridViewParam");
            return grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == label).Cells[Get<DataGridViewColumn>(app.Main, "ColumnValue").Index];
        }

        string WorkingMode()
        {
            return Get<ToolStripStatusLabel>(oem, "toolStripStatusLabelOnline").Text;
        }

        [Fact]
        public void ServiceAndTestReadsIdentityAndParametersAndGoesOnline()
        {
            SetRegister(5001, 999);
            List<string> unknown = ServiceAndTest();
            Assert.Equal(new[] { "Can not find the controller definition file for:999 Version: 1.10" }, unknown);
            Assert.False(app.Main._OnlineMode);

            SetRegister(5001, 100);
            List<string> known = ServiceAndTest();

            Assert.Equal(new[] { "Uploading data from controller is done." }, known);
            // The closed upload dialogs no longer follow the node list.
            Delegate nodeList = (Delegate)typeof(MykDll).GetField("_nodeListChangeNotifyList", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
            Assert.DoesNotContain(nodeList.GetInvocationList(), d => d.Target is OemToolUpload);
            Assert.True(app.Main._OnlineMode);
            Assert.Equal("WORKING ONLINE", WorkingMode());
            Assert.Equal("1.10", app.Main.mcxData.AppVersion);
            Assert.Equal("3.5", ValueCell("r01").Value);
            Assert.Equal("12", app.Main.mcxData.ParamList.Single(p => p.Label == "A13").DefaultValue);
            Get<Button>(oem, "buttonDisconnect").PerformClick();
        }

        [Fact]
        public void OnlineShowsControllerValueAndWritesEditedValue()
        {
            ServiceAndTest();
            TreeView tree = Get<TreeView>(app.Main, "treeViewMenu");
            tree.SelectedNode = tree.Nodes.Find("KEY_2", true)[0];
            Call(app.Main, "ProcedureOnSelectNode");

            SetRegister(3000, 55);
            Until(() => (string)ValueCell("r01").Value == "5.5");
            DataGridViewCell r02 = ValueCell("r02");
            r02.DataGridView.CurrentCell = r02;
            r02.DataGridView.BeginEdit(true);
            r02.DataGridView.EditingControl.Text = "3";
            r02.DataGridView.EndEdit();

            Assert.Equal("30", Register(3001));

            // An alarm bit set in the controller (A01: bit 16 of register 2100) paints the Alarms
            // tab's live status cell red at once.
            TabControl tabs = Get<TabControl>(app.Main, "tabControlMcx");
            TabPage before = tabs.SelectedTab;
            tabs.SelectedTab = Get<TabPage>(app.Main, "tabPageAlm");
            Call(app.Main, "tabControlMcx_Click", tabs, EventArgs.Empty);
            int paints = 0;
            bool red = false;
            Get<DataGridView>(app.Main, "dataGridViewAlarms").CellPainting += (s, e) =>
            {
                if (e.ColumnIndex != Get<DataGridViewColumn>(app.Main, "AlarmLiveStatus").Index)
                    return;
                paints++;
                red |= e.CellStyle.BackColor == TColorTheme.ColorTheme.HasAlarm;
            };
            Until(() => paints > 0);
            SetRegister(2100, 65536);
            Until(() => red);
            tabs.SelectedTab = before;
            Get<Button>(oem, "buttonDisconnect").PerformClick();
        }

        [Fact]
        public void CopyToControllerWritesParametersAndIOThenDisconnectGoesOffline()
        {
            NewProject();
            SetRegister(3002, 1);
            Until(() => Get<Button>(oem, "buttonCopy2Ctrl").Enabled);
            List<string> copy = Answering(() => Get<Button>(oem, "buttonCopy2Ctrl").PerformClick(), 2);

            Assert.StartsWith("Main switch is ON.", copy[0]);
            Assert.Equal("Copy settings to controller is done.", copy[1]);
            // The main switch is set off first; the parameters as the package sets them; DIConfigFn
            // from register 3006, one a pin: pin 1 holds function 1, the door switch.
            Assert.Equal(new[] { "20", "20", "0", "30", "100", "30", "1", "0" }, new[] { 3000, 3001, 3002, 3003, 3004, 3005, 3006, 3007 }.Select(Register));

            ServiceAndTest();
            // A03 selected under the Alarms node, below the rows the tree hides: the grid is drawn
            // again offline.
            TreeView tree = Get<TreeView>(app.Main, "treeViewMenu");
            tree.SelectedNode = tree.Nodes.Find("KEY_3", true)[0];
            Call(app.Main, "ProcedureOnSelectNode");
            ValueCell("A03").DataGridView.CurrentCell = ValueCell("A03");
            Get<Button>(oem, "buttonDisconnect").PerformClick();
            Assert.Equal("30", ValueCell("A03").Value);
            Assert.False(app.Main._OnlineMode);
            Assert.Equal("WORKING OFFLINE", WorkingMode());
            ServiceAndTest();
            Assert.True(app.Main._OnlineMode);
            Get<ToolStripMenuItem>(oem, "disconnectToolStripMenuItem").PerformClick();
            Assert.False(app.Main._OnlineMode);
            Assert.Equal("WORKING OFFLINE", WorkingMode());

            // A register that the controller doesn't hold refuses the write: the batch is not
            // reported as written.
            ComPackage refused = new ComPackage();
            refused._controllerInfo.addr = 1;
            refused._data.Add(new comDataRec(9999, "U16", 1));
            System.Threading.Tasks.Task<EldaNix.OEMTool.ERROR_CODE> write = MykDll.Instance.WriteParameters(CancellationToken.None, null, refused);
            Until(() => write.IsCompleted);
            Assert.Equal(EldaNix.OEMTool.ERROR_CODE.COM_TIMEOUT, write.Result);
        }
    }
}
