using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace EldaNix
{
    /// <summary>
    /// After the compile batch has run: the application and the user interface must each have
    /// left their image (name.pk) in the compile folder.
    /// </summary>
    public class CheckCompileResult
    {
        public void CheckCompileResultProcedure(string compilePath, string mainAppName, string userInterfaceName, string modelText, List<DeviceSettings> devices)
        {
            List<string> missing = new List<string>();
            foreach (string name in new string[] { mainAppName, userInterfaceName })
            {
                string file = compilePath + "\\" + name + ".pk";
                if (!string.IsNullOrEmpty(name) && !File.Exists(file)) missing.Add(file);
            }
            if (missing.Count > 0)
                MessageBox.Show("Compile for " + modelText + " failed, not created:" + Environment.NewLine + string.Join(Environment.NewLine, missing.ToArray()),
                    "Attention", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            else
                MessageBox.Show("Compile for " + modelText + " completed.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
