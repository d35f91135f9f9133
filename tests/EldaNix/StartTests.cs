/*
 * Each test builds a throwaway start folder, compiles the probe source into it with
 * CSharpCodeProvider, runs it under mono, and reduces its standard output to the FORM, MENU, TAB
 * and EXIT lines that the assertions compare in order. The first test gives the folder Devices.ini
 * and the sample controller package, then checks the windows, menus and user data files of a first
 * start. The second test gives it nothing and expects a single message box. The folder is deleted
 * in finally whatever the outcome.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.CSharp;
using Xunit;

namespace EldaNixTests
{
    /// <summary>
    /// The program looks for Devices.ini and Data\ControllerPackages in Application.StartupPath,
    /// the folder of the started executable, so each start runs in a process of its own: a probe
    /// executable in a folder of its own loads EldaNix.exe, runs Program.Main and, on a timer,
    /// writes down each window that comes up (its menus and tabs) and closes it. The user data
    /// folder is a temporary one, through XDG_CONFIG_HOME.
    /// </summary>
    public class StartTests
    {
        /// <summary>
        /// The timer ticks every 300 ms on the UI thread. The tick copies OpenForms before closing
        /// anything, because closing a form changes that collection while it is being enumerated.
        /// Seen keeps a form that is still closing from being reported twice. Main is looked up as
        /// a static non-public method and invoked with an empty argument array, and EXIT prints its
        /// return value once the message loop ends.
        /// </summary>
        const string ProbeSource = @"
using System; using System.Collections.Generic; using System.Linq; using System.Reflection; using System.Windows.Forms;
[assembly: AssemblyProduct(""EldaNix"")]
static class Probe
{
    static List<Form> Seen = new List<Form>();
    [STAThread]
    static int Main(string[] args)
    {
        Timer t = new Timer();
        t.Interval = 300;
        t.Tick += delegate {
            foreach (Form f in new List<Form>(Application.OpenForms.Cast<Form>()))
            {
                if (!f.Visible || Seen.Contains(f)) continue;
                Seen.Add(f);
                Console.WriteLine(""FORM "" + f.GetType().Name);
                Dump(f);
                f.Close();
            }
        };
        t.Start();
        MethodInfo main = Assembly.LoadFrom(args[0]).GetType(""EldaNix.Program"").GetMethod(""Main"", BindingFlags.Static | BindingFlags.NonPublic);
        Console.WriteLine(""EXIT "" + main.Invoke(null, new object[] { new string[0] }));
        return 0;
    }
    static void Dump(Control c)
    {
        foreach (Control x in c.Controls)
        {
            if (x is MenuStrip && x.Visible)
                foreach (ToolStripItem i in ((MenuStrip)x).Items) Console.WriteLine(""MENU "" + i.Text);
            if (x is TabPage) Console.WriteLine(""TAB "" + x.Text);
            Dump(x);
        }
    }
}";

        [Fact]
        public void FirstStartOpensOemLayoutAndInstallsSamplePackage()
        {
            string cDir = NewFolder();
            try
            {
                string cOut = AppDomain.CurrentDomain.BaseDirectory;
                // Only Devices.ini and the one SampleApp_1.00.cpf package are copied from the test
                // output, so the first start sees just the sample package.
                File.Copy(Path.Combine(cOut, "Devices.ini"), Path.Combine(cDir, "Devices.ini"));
                Directory.CreateDirectory(Path.Combine(cDir, "Data", "ControllerPackages", "Sample"));
                File.Copy(Path.Combine(cOut, "Data", "ControllerPackages", "Sample", "SampleApp_1.00.cpf"), Path.Combine(cDir, "Data", "ControllerPackages", "Sample", "SampleApp_1.00.cpf"));

                string[] lines = RunProbe(cDir);

                // The Preference dialog comes up first (no working language yet), then frmOne in
                // the OEM layout: the OEM menu in place of the standard one, Project Data first.
                Assert.Equal("FORM OemToolPreference", lines[0]);
                // IndexOf gives -1 if frmOne never appears; requiring more than 0 also shows it
                // came after the Preference dialog at index 0, and on failure the message lists
                // all lines.
                int iMain = Array.IndexOf(lines, "FORM frmOne");
                Assert.True(iMain > 0, string.Join("\n", lines));
                // Menus and tabs are counted only after the frmOne line, so nothing from the
                // Preference dialog's dump is included.
                string[] menus = lines.Skip(iMain + 1).Where(l => l.StartsWith("MENU ")).ToArray();
                Assert.Equal(new string[] { "MENU File", "MENU Tools", "MENU Settings", "MENU Help" }, menus);
                Assert.Equal("TAB Project Data", lines.Skip(iMain + 1).First(l => l.StartsWith("TAB ")));
                // EXIT 0 as the last line means Program.Main returned 0 and nothing was reported
                // after it.
                Assert.Equal("EXIT 0", lines.Last());

                // XDG_CONFIG_HOME points at cDir/config, so the user data lands in config/EldaNix
                // inside the start folder, next to the copied package under app.
                string cData = Path.Combine(cDir, "config", "EldaNix");
                Assert.True(File.Exists(Path.Combine(cData, "config.xml")));
                Assert.True(Directory.Exists(Path.Combine(cData, "temp")));
                string cPackages = File.ReadAllText(Path.Combine(cData, "OEMTools.pdes"));
                Assert.Contains("<AppName>SampleApp</AppName>", cPackages);
                Assert.Contains("<ProductCode>SAMPLE-001</ProductCode>", cPackages);
                Assert.True(File.Exists(Path.Combine(cData, "app", "SampleApp_1.00.cpf")));
            }
            finally
            {
                // The recursive delete in finally removes the probe and its user data even when an
                // assertion fails.
                Directory.Delete(cDir, true);
            }
        }

        [Fact]
        public void WithoutDevicesIniShowsMessageAndExits()
        {
            string cDir = NewFolder();
            try
            {
                string[] lines = RunProbe(cDir);

                // Without Devices.ini, a single message box appears and Main still returns 0; the
                // missing config.xml shows that no user data was written.
                Assert.Equal(new string[] { "FORM MessageBoxForm", "EXIT 0" }, lines);
                Assert.False(File.Exists(Path.Combine(cDir, "config", "EldaNix", "config.xml")));
            }
            finally
            {
                Directory.Delete(cDir, true);
            }
        }

        static string NewFolder()
        {
            string cDir = Path.Combine(Path.GetTempPath(), "starttest_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(cDir);
            return cDir;
        }

        static string[] RunProbe(string cDir)
        {
            // The probe references only these three framework assemblies; EldaNix.exe is loaded by
            // path at run time, so it is not needed to compile the probe.
            CompilerParameters cp = new CompilerParameters(new string[] { "System.dll", "System.Core.dll", "System.Windows.Forms.dll" }, Path.Combine(cDir, "Probe.exe"));
            cp.GenerateExecutable = true;
            CompilerResults cr = new CSharpCodeProvider().CompileAssemblyFromSource(cp, ProbeSource);
            Assert.False(cr.Errors.HasErrors, string.Join("\n", cr.Errors.Cast<CompilerError>()));

            // The probe binds assemblies as EldaNix.exe does (its .config) and finds them beside it.
            string cExe = typeof(EldaNix.Program).Assembly.Location;
            File.Copy(cExe + ".config", Path.Combine(cDir, "Probe.exe.config"));
            // The EldaNix path is quoted as the probe's single argument, and the relative
            // Probe.exe resolves because the working directory is the start folder.
            ProcessStartInfo psi = new ProcessStartInfo("mono", "Probe.exe \"" + cExe + "\"");
            psi.WorkingDirectory = cDir;
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(cDir, "config");
            // MONO_IOMAP=all lets mono resolve paths case-insensitively and with backslashes, as
            // the program's Data\ControllerPackages paths need; MONO_PATH lets the probe find
            // EldaNix's assemblies beside the executable.
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            psi.EnvironmentVariables["MONO_PATH"] = Path.GetDirectoryName(cExe);
            using (Process p = Process.Start(psi))
            {
                // Standard output is read to the end before WaitForExit, so a full pipe cannot
                // block the child; the two-minute wait then only confirms that it exited.
                string cOutput = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(120000));
                // Filtering by prefix drops anything else the program or mono prints, which would
                // otherwise shift the indexes the tests assert on.
                return cOutput.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Where(l => l.StartsWith("FORM ") || l.StartsWith("MENU ") || l.StartsWith("TAB ") || l.StartsWith("EXIT ")).ToArray();
            }
        }
    }
}
