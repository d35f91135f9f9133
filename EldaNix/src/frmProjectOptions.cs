/*
 * Builds a dialog titled "Project options" with a text field for the MyK files path and a checkbox
 * for disabling multilanguage, and exposes what those two controls currently hold through
 * read-only properties.
 */
using System;
using System.Windows.Forms;

namespace EldaNix
{
    /// <summary>
    /// Project options: the folder on the MyK device and whether multilanguage is off.
    /// </summary>
    public class frmProjectOptions : TDialogForm
    {
        private TextBox txtMyKFilesPath;
        private CheckBox chkDisableMultilanguage;

        public frmProjectOptions(string myKFilesPath, bool disableMultilanguage, int permissionLevel, EldaNixData mcxData) : base("Project options")
        {
            txtMyKFilesPath = AddText("MyK files path", myKFilesPath);
            chkDisableMultilanguage = AddCheck("Disable multilanguage", disableMultilanguage);
        }

        /// <summary>
        /// Reads the control on each call, so the caller gets whatever the user has entered at the
        /// moment it asks.
        /// </summary>
        public string MyKFilesPath { get { return txtMyKFilesPath.Text; } }
        public bool DisableMultilanguage { get { return chkDisableMultilanguage.Checked; } }
    }
}
