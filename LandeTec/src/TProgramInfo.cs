using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace LandeTec
{
    /// <summary>
    /// Version and data folder of the running program, taken from its executable.
    /// </summary>
    public static class TProgramInfo
    {
        internal static Version GetProgramVersion()
        {
            Assembly asm = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            return asm.GetName().Version;
        }

        /// <summary>
        /// "3.00.00" (bRelease) or "3.00"; bBuild appends the fourth field ("3.00.00.7").
        /// </summary>
        public static string GetProgramVersionString(bool bRelease = true, bool bBuild = false)
        {
            Version v = GetProgramVersion();
            string s = v.Major.ToString() + "." + v.Minor.ToString("00");
            if (bRelease) s += "." + v.Build.ToString("00");
            if (bBuild) s += "." + v.Revision.ToString();
            return s;
        }

        /// <summary>
        /// Per-user folder for the program's settings and data (created when missing).
        /// </summary>
        public static string GetUserDataPath()
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Application.ProductName);
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
