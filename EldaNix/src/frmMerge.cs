/*
 * Collects the project file to merge and eleven overwrite flags, each on its own check box, and
 * exposes them as read-only properties. Each property reads its control when called, so it reports
 * whatever the dialog shows at that moment, normally after it closes. Every flag starts unchecked,
 * the caller can switch off the Modbus address box, and a path picked through Browse replaces
 * whatever was typed.
 */
using System;
using System.Windows.Forms;

namespace EldaNix
{
    /// <summary>
    /// Picks the project to merge and what it may overwrite. Modbus addresses can be taken over
    /// only where the project lets them be edited.
    /// </summary>
    public class frmMerge : TDialogForm
    {
        private TextBox txtFile;
        private CheckBox chkMenu, chkParams, chkAlarms, chkStrings, chkIO, chkLabels, chkLevel, chkKappa, chkVisibility, chkRW, chkModbus;

        public frmMerge(string initialDir, bool modbusEditable) : base("Merge")
        {
            txtFile = AddText("Project to merge", "");
            Button btnBrowse = AddField("", new Button());
            btnBrowse.Text = "Browse...";
            // The handler captures initialDir from the constructor; only an OK in the file dialog
            // changes txtFile, so cancelling keeps the current text.
            btnBrowse.Click += (sender, e) =>
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.InitialDirectory = initialDir;
                // Only .mcxs project files are listed; a path typed by hand is not checked against
                // this filter.
                dlg.Filter = "Project files (*.mcxs)|*.mcxs";
                if (dlg.ShowDialog(this) == DialogResult.OK) txtFile.Text = dlg.FileName;
            };
            chkMenu = AddCheck("Overwrite menu descriptions", false);
            chkParams = AddCheck("Overwrite parameter descriptions", false);
            chkAlarms = AddCheck("Overwrite alarm descriptions", false);
            chkStrings = AddCheck("Overwrite string descriptions", false);
            chkIO = AddCheck("Overwrite IO descriptions", false);
            chkLabels = AddCheck("Overwrite labels", false);
            chkLevel = AddCheck("Overwrite level", false);
            chkKappa = AddCheck("Overwrite kappa", false);
            chkVisibility = AddCheck("Overwrite visibility", false);
            chkRW = AddCheck("Overwrite RW", false);
            chkModbus = AddCheck("Overwrite Modbus address", false);
            // The box is created unchecked and the user cannot tick it while it is disabled, so
            // OverwriteModbusAddress stays false whenever modbusEditable is false.
            chkModbus.Enabled = modbusEditable;
        }

        /// <summary>
        /// Returned as entered: it may be empty or name a missing file, so the caller must check
        /// it.
        /// </summary>
        public string MergeFileName { get { return txtFile.Text; } }
        public bool OverwriteMenuDescriptions { get { return chkMenu.Checked; } }
        public bool OverwriteParamsDescriptions { get { return chkParams.Checked; } }
        public bool OverwriteAlarmsDescriptions { get { return chkAlarms.Checked; } }
        public bool OverwriteStringsDescriptions { get { return chkStrings.Checked; } }
        public bool OverwriteIODescriptions { get { return chkIO.Checked; } }
        public bool OverwriteLabels { get { return chkLabels.Checked; } }
        public bool OverwriteLevel { get { return chkLevel.Checked; } }
        public bool OverwriteKappa { get { return chkKappa.Checked; } }
        public bool OverwriteVisibility { get { return chkVisibility.Checked; } }
        public bool OverwriteRW { get { return chkRW.Checked; } }
        public bool OverwriteModbusAddress { get { return chkModbus.Checked; } }
    }
}
