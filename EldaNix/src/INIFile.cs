using System;
using System.IO;

namespace EldaNix
{
    /// <summary>
    /// Reads values from an .ini file ([Section] lines and Key=Value lines; ';' starts a comment
    /// line). Section and key names are matched without regard to case.
    /// </summary>
    public class INIFile
    {
        private string path;

        public INIFile(string INIPath)
        {
            path = INIPath;
        }

        /// <summary>
        /// The value of the first matching key, trimmed; Default when the file, the section or the
        /// key is missing.
        /// </summary>
        public string Read(string Section, string Key, string Default)
        {
            if (!File.Exists(path))
                return Default;
            string current = null;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    current = line.Substring(1, line.Length - 2).Trim();
                    continue;
                }
                int eq = line.IndexOf('=');
                if (line.StartsWith(";") || eq < 0 || !String.Equals(current, Section, StringComparison.OrdinalIgnoreCase))
                    continue;
                if (String.Equals(line.Substring(0, eq).Trim(), Key, StringComparison.OrdinalIgnoreCase))
                    return line.Substring(eq + 1).Trim();
            }
            return Default;
        }
    }
}
