/*
 * Runs the program's OEM front-end inside the test process and drives it as a user would.
 * OemToolFixture copies the controller packages into a temporary user data folder and zips the
 * second version beside them. It then sets Program's statics, builds frmOne while answering its
 * start-up dialog, and reads the device settings before showing the window. OemJobsTests gets that
 * one fixture through IClassFixture, so every test shares one main window and whatever state
 * earlier tests left behind; most tests begin with NewProject to start from the same project. The
 * helpers reach non-public fields and methods by reflection, and Dialogs answers modal dialogs
 * from a timer while the blocked action waits. One test instead runs the executable as a separate
 * mono process with its own HOME.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EldaNix;
using EldaNix.OEMTool;
using LandeTec;
using Xunit;
using static EldaNixTests.OemToolFixture;

namespace EldaNixTests
{
    /// <summary>
    /// The program started as Program.Main starts it, with a temporary user data folder holding
    /// the sample package and its second version (SecondVersion, zipped from tests/data): the OEM
    /// front-end joins frmOne, the Preference dialog of a first start is applied, and Devices.ini
    /// is read from beside the tests (the program reads it beside the executable).
    /// </summary>
    public class OemToolFixture : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without dashes, so each fixture gets its own folder;
        /// Dispose deletes it.
        /// </summary>
        public readonly string UserData = Path.Combine(Path.GetTempPath(), "OemJobs" + Guid.NewGuid().ToString("N"));
        public readonly frmOne Main;
        public string SecondVersion { get { return Path.Combine(UserData, "app", "SampleApp_1.10.cpf"); } }
        /// <summary>
        /// A static instance that the fixture reads but does not create.
        /// </summary>
        public frmOemToolExtras Oem { get { return frmOemToolExtras.OemToolExtras; } }

        public OemToolFixture()
        {
            Directory.CreateDirectory(Path.Combine(UserData, "app"));
            // Packages from every subfolder are copied flat into app. File.Copy without overwrite
            // throws if two of them share a name.
            foreach (string cpf in Directory.GetFiles(Data("Data/ControllerPackages"), "*.cpf", SearchOption.AllDirectories))
                File.Copy(cpf, Path.Combine(UserData, "app", Path.GetFileName(cpf)));
            new ZipArchive().CreateZip(SecondVersion, Data("data/SampleApp_1.10"));
            Program.ProgramVer = "3.00.00";
            Program.ProgramShortVer = "3.00";
            // config.xml and OEMTools.pdes are later read from this folder by the tests.
            Program.UserConfigDataPath = UserData;
            Program.GlobalConfig = new EldaNixGlobalConfigSettings();
            EDFTemplate.LoadOpenXmlTagList(null);
            Program.OemToolVersion = true;
            frmOne frm = null;
            // Any modal dialog that opens while frmOne is built gets its buttonApply clicked. frm
            // is assigned inside the lambda, so Main is set only after the constructor returns.
            Dialogs(() => frm = new frmOne(), f => Click(f, "buttonApply"));
            Main = frm;
            // The non-public work directory is pointed at the test output folder before
            // ReadDeviceSettingsFromIni runs, so that Devices.ini is read from there.
            typeof(frmOne).GetField("m_CurrentWorkDirectory", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Main, Data(""));
            Call(Main, "ReadDeviceSettingsFromIni");
            Main.args = new string[0];
            Main.Show();
            // Handles the messages queued by Show before the first test touches the window.
            Application.DoEvents();
        }

        /// <summary>
        /// The OEM front-end is one static form whose controls now sit in Main: Main is hidden,
        /// not disposed, so that a later start in this process can take them over. The program's
        /// link to the virtual CAN is closed, so that it takes no frames from later tests.
        /// </summary>
        public void Dispose()
        {
            Main.Hide();
            // Reached through the non-public _myk field of the MykDll singleton.
            Get<VelneLin.MyKClass_VCAN>(EldaNix.OEMTool.Com.MykDll.Instance, "_myk").VCanConnected = false;
            // Recursive delete, which also removes the packages, the zip and any projects saved by
            // the tests.
            Directory.Delete(UserData, true);
        }

        /// <summary>
        /// Runs the action; each modal dialog it opens is handed to answer, which must close it.
        /// Returns the dialogs' captions.
        /// </summary>
        public static List<string> Dialogs(Action action, Action<Form> answer)
        {
            List<string> seen = new List<string>();
            // A Windows Forms timer, so Tick runs on the UI thread. The message loop of a modal
            // dialog keeps it ticking while action is blocked inside ShowDialog. A dialog that
            // answer leaves open is seen again on the next tick and recorded once more. An action
            // that opens no dialog returns an empty list.
            Timer t = new Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                // ToList takes a snapshot first, because answer closes forms and that changes
                // Application.OpenForms during the loop.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(x => x.Modal && x.Visible).ToList())
                {
                    seen.Add(f.Text);
                    answer(f);
                }
            };
            t.Start();
            try { action(); }
            finally { t.Dispose(); }
            return seen;
        }

        public static string Data(string file)
        {
            // Paths are relative to the folder of the test assembly, and Data("") is that folder
            // itself.
            return Path.Combine(Path.GetDirectoryName(typeof(OemToolFixture).Assembly.Location), file);
        }

        public static void Click(Form f, string button)
        {
            ((Button)f.Controls.Find(button, true)[0]).PerformClick();
        }

        public static object Call(object target, string method, params object[] args)
        {
            // The overload is chosen by the runtime types of args, so each argument must be
            // non-null for GetType; with no args the parameterless overload is found.
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public,
                null, args.Select(a => a.GetType()).ToArray(), null).Invoke(target, args);
        }

        public static T Get<T>(object target, string field)
        {
            // GetField searches the runtime type, and with these flags it finds no private field
            // declared in a base class.
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }
    }

    /// <summary>
    /// xUnit builds one OemToolFixture for all these tests and runs them one after another, but in
    /// no set order, so each test must work from whatever state the others leave.
    /// </summary>
    public class OemJobsTests : IClassFixture<OemToolFixture>
    {
        readonly OemToolFixture app;
        readonly frmOemToolExtras oem;

        public OemJobsTests(OemToolFixture fixture)
        {
            app = fixture;
            oem = fixture.Oem;
        }

        static void Answer(Form f, DialogResult answer)
        {
            f.DialogResult = answer;
        }

        /// <summary>
        /// Installs a package as Tools > Import Controller File does after its file dialog; an
        /// "already exists" question is answered Yes.
        /// </summary>
        List<string> Import(string file)
        {
            // fileLoad is the step after the file dialog. Every dialog is answered Yes, including
            // a question about replacing an installed package.
            return Dialogs(() => oem.fileLoad(file), f => Answer(f, DialogResult.Yes));
        }

        ToolStripMenuItem Menu(string name)
        {
            return Get<ToolStripMenuItem>(oem, name);
        }

        /// <summary>
        /// File > New > Sample > SampleApp (the newest installed version, 1.10), not saving the
        /// project open before. Returns the dialogs' captions.
        /// </summary>
        List<string> NewProject()
        {
            // Single throws when no "Sample" entry exists, or when there is more than one. The
            // answer No declines saving the project that was open before.
            ToolStripMenuItem family = (ToolStripMenuItem)Menu("newProjectToolStripMenuItem").DropDownItems.Cast<ToolStripItem>().Single(x => x.Text == "Sample");
            return Dialogs(() => family.DropDownItems.Cast<ToolStripItem>().Single(x => x.Text == "SampleApp").PerformClick(), f => Answer(f, DialogResult.No));
        }

        DataGridView Grid(string name)
        {
            return Get<DataGridView>(app.Main, name);
        }

        DataGridViewCell ValueCell(string label)
        {
            DataGridView grid = Grid("dataGridViewParam");
            // The row is found by its first cell, and the column index comes from the form's
            // non-public ColumnValue column.
            return grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == label).Cells[Get<DataGridViewColumn>(app.Main, "ColumnValue").Index];
        }

        /// <summary>
        /// Types text into a cell and ends the edit, as Enter does.
        /// </summary>
        static void Edit(DataGridViewCell cell, string text)
        {
            // BeginEdit acts on the current cell, so the cell must be made current first.
            // EditingControl exists only after BeginEdit. EndEdit commits the text through the
            // grid's own handlers, which are what accept or refuse the value.
            cell.DataGridView.CurrentCell = cell;
            cell.DataGridView.BeginEdit(true);
            cell.DataGridView.EditingControl.Text = text;
            cell.DataGridView.EndEdit();
        }

        Parameter Param(string label)
        {
            // Reads the data model, not the grid, so a test can tell the stored value from the one
            // displayed.
            return app.Main.mcxData.ParamList.Single(p => p.Label == label);
        }

        [Fact]
        public void ImportInstallsPackageAndConvertedDefinition()
        {
            // A .cdf is converted and installed, and a single Information box reports it.
            List<string> dialogs = Import(Data("data/SampleDef.cdf"));
            // Imported again, the package replaces the installed one after a question.
            string cpf = Path.Combine(app.UserData, "SampleApp_1.10.cpf");
            // The copy sits in the user data root, not in app, and overwrite is true so that a
            // rerun within the fixture still works.
            File.Copy(app.SecondVersion, cpf, true);
            List<string> again = Import(cpf);
            // A .cdf cut off halfway installs nothing: the import reports it.
            string broken = Path.Combine(app.UserData, "Broken.cdf");
            // Only the first 900 characters of the definition are kept.
            File.WriteAllText(broken, File.ReadAllText(Data("data/SampleDef.cdf")).Substring(0, 900));
            Assert.Equal(new[] { "Attention" }, Import(broken));
            NewProject();

            Assert.Equal(new[] { "Information" }, dialogs);
            // Re-importing an installed package brings up two dialogs.
            Assert.Equal(2, again.Count);
            Assert.True(File.Exists(Path.Combine(app.UserData, "app", "SampleDef_1.00.cpf")));
            Assert.True(File.Exists(Path.Combine(app.UserData, "app", "SampleApp_1.10.cpf")));
            string pdes = File.ReadAllText(Path.Combine(app.UserData, "OEMTools.pdes"));
            Assert.Contains("<AppName>SampleDef</AppName>", pdes);
            // Imported twice, SampleApp 1.10 still appears once, so the second import replaced the
            // first.
            Assert.Single(oem._packagesList._packages, p => p._appName == "SampleApp" && p._softwareVersion == "1.10");
            ToolStripMenuItem family = (ToolStripMenuItem)Menu("newProjectToolStripMenuItem").DropDownItems.Cast<ToolStripItem>().Single(x => x.Text == "Sample");
            Assert.Equal(new[] { "SampleApp", "SampleDef" }, family.DropDownItems.Cast<ToolStripItem>().Select(x => x.Text));
            // NewProject opened SampleApp, so the combo lists that application's installed
            // versions.
            Assert.Equal(new[] { "1.00", "1.10" }, Get<ComboBox>(oem, "comboBoxSoftwareVersion").Items.Cast<string>());
        }

        [Fact]
        public void CommandLineImportsWithoutDialogsAndExits()
        {
            string home = Path.Combine(app.UserData, "home");
            Directory.CreateDirectory(Path.Combine(home, ".config", "EldaNix"));
            // The configuration written by the fixture's first start is copied, so the child
            // process finds one under its own HOME.
            File.Copy(Path.Combine(app.UserData, "config.xml"), Path.Combine(home, ".config", "EldaNix", "config.xml"));
            // The executable is run from the test output folder with "-auto -load" and the .cdf
            // path.
            ProcessStartInfo psi = new ProcessStartInfo("mono", "EldaNix.exe -auto -load " + Data("data/SampleDef.cdf"));
            psi.WorkingDirectory = Data("");
            psi.UseShellExecute = false;
            psi.EnvironmentVariables["HOME"] = home;
            Process p = Process.Start(psi);
            // Waits at most 60000 ms, that is 60 s; WaitForExit returns false if the process is
            // still running.
            Assert.True(p.WaitForExit(60000));

            Assert.Equal(0, p.ExitCode);
            // The child wrote its package list under HOME/.config/EldaNix, not in the fixture's
            // folder.
            Assert.Contains("<AppName>SampleDef</AppName>", File.ReadAllText(Path.Combine(home, ".config", "EldaNix", "OEMTools.pdes")));
        }

        [Fact]
        public void NewProjectFillsProjectDataMenuTreeAndGrids()
        {
            NewProject();
            // A cell of each function grid is current, as when its tab was open: a new project
            // redraws them with no error box (a box without caption), and shows the package's
            // picture where the import unpacks it.
            foreach (string name in new[] { "dataGridViewAIFunctions", "dataGridViewAOFunctions", "dataGridViewDIFunctions", "dataGridViewDOFunctions" })
                Grid(name).CurrentCell = Grid(name).Rows[Grid(name).RowCount - 1].Cells[0];
            // A 4 by 4 bitmap is saved in the images folder that the import created, so the second
            // NewProject has a picture to show.
            new System.Drawing.Bitmap(4, 4).Save(Path.Combine(app.UserData, "app", "images", "MCX06C.bmp"));
            // No dialog may have an empty caption.
            Assert.DoesNotContain("", NewProject());

            Assert.NotNull(Get<PictureBox>(oem, "pictureBoxProductPict").Image);
            Assert.Equal("Sample", Get<TextBox>(oem, "textBoxFamilyName").Text);
            Assert.Equal("SampleApp", Get<TextBox>(oem, "textBoxProductName").Text);
            Assert.Equal("SAMPLE-001", Get<ComboBox>(oem, "comboBoxCodeNo").Text);
            TreeView tree = Get<TreeView>(app.Main, "treeViewMenu");
            // Only the root's direct children are compared, in order.
            Assert.Equal(new[] { "r - Regulation", "A - Alarms" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal("2.0", ValueCell("r01").Value);
            using (System.Drawing.Bitmap shot = new System.Drawing.Bitmap(600, 300))
                Grid("dataGridViewParam").DrawToBitmap(shot, new System.Drawing.Rectangle(0, 0, 600, 300));
            Assert.Equal("A01", Grid("dataGridViewAlarms").Rows[0].Cells[0].Value);
            Assert.Equal(6, Grid("dataGridViewDIConfig").Rows.Count);
            Assert.Equal("Door switch", Grid("dataGridViewDIConfig").Rows[0].Cells[Get<DataGridViewColumn>(app.Main, "DIConfigFunctionColumn").Index].Value);
            Assert.Equal(6, Grid("dataGridViewAIConfig").Rows.Count);
            Assert.Equal(6, Grid("dataGridViewDOConfig").Rows.Count);
            Assert.Equal(2, Grid("dataGridViewAOConfig").Rows.Count);
        }

        [Fact]
        public void EditsValueAndIOFunctionInGrids()
        {
            NewProject();
            Edit(ValueCell("r01"), "5");
            DataGridView di = Grid("dataGridViewDIConfig");
            di.Rows[1].Cells[Get<DataGridViewColumn>(app.Main, "DIConfigFunctionColumn").Index].Value = "Door switch";
            // Where a comma is the decimal separator, the value is still kept with a dot.
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // In it-IT a comma is the decimal separator, so "2,5" means 2.5.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("it-IT");
            try { Edit(ValueCell("r02"), "2,5"); }
            finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }

            // Stored with a dot whatever the culture.
            Assert.Equal("2.5", Param("r02").DefaultValue);
            Assert.Equal("5", Param("r01").DefaultValue);
            // The model keeps "5" as typed, while the grid shows it with one decimal.
            Assert.Equal("5.0", ValueCell("r01").Value);
            Assert.Equal("DI_Door", app.Main.mcxData.DigitalInputInstance.DIConfigList[1].VariableName);
            Assert.Equal(PROPRAM_STATE.PROJECT_MODIFIED, oem._programState);
        }

        [Fact]
        public void RefusesValueOutOfRangeOrMalformed()
        {
            NewProject();
            Edit(ValueCell("r01"), "50");
            Edit(ValueCell("r02"), "abc");

            // 50 is above r01's maximum of 30 (the report's "30.0"), and the stored value becomes
            // 30.
            Assert.Equal("30", Param("r01").DefaultValue);
            Assert.Equal("30.0", ValueCell("r01").Value);
            Assert.Equal("0.1", Param("r02").DefaultValue);
        }

        [Fact]
        public void SavedProjectOpensAgainWithEditedValuesAndFromRecentList()
        {
            string csf = Path.Combine(app.UserData, "Room7.csf");
            NewProject();
            Edit(ValueCell("r01"), "5");
            Get<TextBox>(oem, "textBoxPrjDesc").Text = "Cold room 7";
            Grid("dataGridViewDIConfig").Rows[1].Cells[Get<DataGridViewColumn>(app.Main, "DIConfigFunctionColumn").Index].Value = "Door switch";
            // File > Save as past its file dialog: the project gets the chosen path and is saved.
            Get<EldaNix.OEMTool.Models.projectInfo>(oem, "_curProject")._currentProjectPath = csf;
            List<string> saved = Dialogs(() => Menu("saveToolStripMenuItem").PerformClick(), f => Answer(f, DialogResult.OK));

            Assert.Equal(new[] { "Information" }, saved);
            Assert.Contains("3001=1,50", File.ReadAllLines(csf));
            Assert.Contains("ProjectDesc=Cold room 7", File.ReadAllLines(csf));
            // DIConfigFn from register 3007, one a pin: pin 2 holds function 1, the door switch.
            Assert.Contains("3008=1,1", File.ReadAllLines(csf));

            NewProject();
            // File > Open past its file dialog.
            Dialogs(() => oem.frmOemToolExtras_loadAndDraw(csf), f => Answer(f, DialogResult.OK));
            Assert.Equal("5.0", ValueCell("r01").Value);
            Assert.Equal("Cold room 7", Get<TextBox>(oem, "textBoxPrjDesc").Text);
            Assert.Equal("DI_Door", app.Main.mcxData.DigitalInputInstance.DIConfigList[1].VariableName);

            NewProject();
            // The first recent entry holds the path that was just saved.
            ToolStripItem recent = Menu("toolStripRecentPrjMenu").DropDownItems["toolStripMenuItem1"];
            Assert.Equal(csf, recent.Text);
            // No declines saving the project open before the recent file is loaded.
            Dialogs(() => recent.PerformClick(), f => Answer(f, DialogResult.No));
            Assert.Equal("5", Param("r01").DefaultValue);

            // Without analog input functions the project is still gathered whole, up to the
            // digital inputs that follow.
            Grid("dataGridViewAIFunctions").Rows.Clear();
            Grid("dataGridViewDIConfig").Rows[2].Cells[Get<DataGridViewColumn>(app.Main, "DIConfigFunctionColumn").Index].Value = "Door switch";
            // Gathers the grids back into mcxData; the two asserts show that an empty AI function
            // grid doesn't stop it from reaching the digital inputs.
            app.Main.GetMcxDataClass();
            Assert.Equal("", app.Main.mcxData.AnalogInputInstance.AIConfigList[0].VariableName);
            Assert.Equal("DI_Door", app.Main.mcxData.DigitalInputInstance.DIConfigList[2].VariableName);
        }

        [Fact]
        public void AutoConfigureIOAssignsPinsByWizardPriority()
        {
            NewProject();
            DataGridView di = Grid("dataGridViewDIConfig");
            int fn = Get<DataGridViewColumn>(app.Main, "DIConfigFunctionColumn").Index;
            // The dashes choose "not used" for pin 1, freeing it for the auto-configuration.
            di.Rows[0].Cells[fn].Value = "----------------";
            Assert.Equal("DI_Not_Used", app.Main.mcxData.DigitalInputInstance.DIConfigList[0].VariableName);

            // Auto-configuration fills the free pin with Door switch again and assigns the first
            // DO and AI pins.
            Menu("autoConfigureIOToolStripMenuItem").PerformClick();

            Assert.Equal("DI_Door", app.Main.mcxData.DigitalInputInstance.DIConfigList[0].VariableName);
            Assert.Equal("Door switch", di.Rows[0].Cells[fn].Value);
            Assert.Equal("DO_Compressor", app.Main.mcxData.DigitalOutputInstance.DOConfigList[0].VariableName);
            Assert.Equal("AI_Air_Temp", app.Main.mcxData.AnalogInputInstance.AIConfigList[0].VariableName);
        }

        [Fact]
        public void PreferenceIsKeptInConfigAndAboutShowsVersion()
        {
            // The opposite of the current setting is written, so that the write is visible in the
            // file.
            bool showOnlySetting = !Program.HideStatusVar;
            Dialogs(() => Menu("preferenceToolStripMenuItem").PerformClick(), f =>
            {
                ((CheckBox)f.Controls.Find("checkBoxShowOnlySetting", true)[0]).CheckState = showOnlySetting ? CheckState.Checked : CheckState.Unchecked;
                Click(f, "buttonApply");
            });
            // bool.ToString gives "True" or "False", lowercased here to match the XML.
            Assert.Contains("<ShowOnlySetting>" + showOnlySetting.ToString().ToLower() + "</ShowOnlySetting>", File.ReadAllText(Path.Combine(app.UserData, "config.xml")));
            // At the next start the configuration is read again.
            Program.HideStatusVar = !showOnlySetting;
            // Called through reflection with no arguments, so the parameterless loadConfigFile
            // runs.
            Call(oem, "loadConfigFile");
            Assert.Equal(showOnlySetting, Program.HideStatusVar);

            string version = null;
            Dialogs(() => Menu("aboutOEMToolToolStripMenuItem").PerformClick(), f =>
            {
                version = f.Controls.Find("labelOEMVer", true)[0].Text;
                Click(f, "btnOK");
            });
            // The label holds a fixed prefix followed by the program's version string.
            Assert.Equal("AK-PT 50 " + TProgramInfo.GetProgramVersionString(), version);
        }

        [Fact]
        public void PrintShowsOemReportOfProject()
        {
            NewProject();
            List<string[]> rows = null;
            List<string> titles = Dialogs(() => Menu("printToolStripMenuItem").PerformClick(), f =>
            {
                // The report dialog has exactly one grid. Cells are cast to string, so empty cells
                // come back as null.
                rows = f.Controls.OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>().Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => (string)c.Value).ToArray()).ToList();
                f.Close();
            });

            Assert.Equal(new[] { "Parameter List" }, titles);
            Assert.Equal(new[] { "r", "r01", "r02", "r12", "r13" }, rows.Take(5).Select(r => r[0]));
            Assert.Equal(new[] { "r01", "Setpoint", "-30.0", "30.0", "2.0", "°C", "RW", "3001" }, rows[1]);
            // Sections are found by their title in column 1, and the DI rows must follow the I/O
            // section.
            int io = rows.FindIndex(r => r[1] == "I/O CONFIGURATION");
            int di = rows.FindIndex(r => r[1] == "DIGITAL INPUTS");
            Assert.True(io > 0 && di > io);
            // The first DI row starts with pin 1 and its Door switch function.
            Assert.Equal(new[] { "1", "Door switch", "0", "1", "N.C." }, rows[di + 1].Take(5));
        }

        [Fact]
        public void VersionComboReloadsProjectOnOtherVersion()
        {
            NewProject();
            ComboBox versions = Get<ComboBox>(oem, "comboBoxSoftwareVersion");
            Assert.Equal("1.10", app.Main.mcxData.AppVersion);
            Assert.Equal(new[] { "1.00", "1.10" }, versions.Items.Cast<string>());

            // Setting SelectedItem is enough to reload the project in 1.00, and No declines saving
            // the current one.
            Dialogs(() => versions.SelectedItem = "1.00", f => Answer(f, DialogResult.No));

            Assert.Equal("1.00", app.Main.mcxData.AppVersion);
            // r13 exists only in 1.10, so its absence shows that the 1.00 data was loaded.
            Assert.DoesNotContain(app.Main.mcxData.ParamList, p => p.Label == "r13");
            Assert.Equal("Sample cold room application", Get<TextBox>(oem, "textBoxAppDescription").Text);
        }

        [Fact]
        public void ExitAsksToSaveModifiedProjectAndWritesConfig()
        {
            string config = Path.Combine(app.UserData, "config.xml");
            NewProject();
            Edit(ValueCell("r01"), "5");
            // config.xml is deleted so that the test can tell when exiting writes it again.
            File.Delete(config);
            // Opening a file that isn't there leaves the project modified.
            Dialogs(() => oem.frmOemToolExtras_loadAndDraw(Path.Combine(app.UserData, "Gone.csf")), f => Answer(f, DialogResult.OK));
            Assert.Equal(PROPRAM_STATE.PROJECT_MODIFIED, oem._programState);

            // Cancel aborts the exit: one question is asked, the window stays open and no
            // configuration is written.
            List<string> asked = Dialogs(() => Menu("exitToolStripMenuItem").PerformClick(), f => Answer(f, DialogResult.Cancel));
            Assert.Single(asked);
            Assert.True(app.Main.Visible);
            Assert.False(File.Exists(config));

            // Answered No the window closes; the test keeps it open for the other tests.
            FormClosingEventHandler keepOpen = (s, e) => e.Cancel = true;
            app.Main.FormClosing += keepOpen;
            try { asked = Dialogs(() => Menu("exitToolStripMenuItem").PerformClick(), f => Answer(f, DialogResult.No)); }
            finally { app.Main.FormClosing -= keepOpen; }
            Assert.Single(asked);
            Assert.True(File.Exists(config));
        }
    }
}
