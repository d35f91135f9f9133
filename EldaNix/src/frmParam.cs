/*
 * Gathers the fields of one new parameter: text boxes for labels, limits and notes, number boxes
 * for the byte-sized settings and an Enabled check box. Each property reads its control when
 * called, so the values returned are the ones left in the dialog.
 */
using System;
using System.Windows.Forms;

namespace EldaNix
{
    /// <summary>
    /// Enters a new parameter; the caller reads the fields back after OK.
    /// </summary>
    public class frmParam : TDialogForm
    {
        private TextBox txtLabel, txtDescription, txtMin, txtMax, txtDefaultValue, txtUnit, txtVisibility, txtTextValues, txtVariableName, txtParamNote;
        private NumericUpDown numDecimals, numLevel, numRW;
        private CheckBox chkEnabled;

        /// <summary>
        /// The id only appears in the window title; no property returns it.
        /// </summary>
        public frmParam(int newParamId) : base("New parameter " + newParamId)
        {
            txtLabel = AddText("Label", "");
            txtDescription = AddText("Description", "");
            // Min, Max and the default start as the text "0" and are returned as strings without
            // parsing, so any numeric check is up to the caller.
            txtMin = AddText("Min", "0");
            txtMax = AddText("Max", "0");
            txtDefaultValue = AddText("Default value", "0");
            txtUnit = AddText("Unit", "");
            // The bounds passed here, 0 to byte.MaxValue, match the byte casts in Decimals, Level
            // and RW.
            numDecimals = AddNumber("Decimals", 0, byte.MaxValue);
            numLevel = AddNumber("Level", 0, byte.MaxValue);
            numRW = AddNumber("RW", 0, byte.MaxValue);
            txtVisibility = AddText("Visibility", "");
            txtTextValues = AddText("Text values", "");
            txtVariableName = AddText("Variable name", "");
            txtParamNote = AddText("Note", "");
            // A new parameter is enabled unless the user clears this box.
            chkEnabled = AddCheck("Enabled", true);
        }

        public string Label { get { return txtLabel.Text; } }
        public string Description { get { return txtDescription.Text; } }
        public string Min { get { return txtMin.Text; } }
        public string Max { get { return txtMax.Text; } }
        public string DefaultValue { get { return txtDefaultValue.Text; } }
        public string Unit { get { return txtUnit.Text; } }
        public byte Decimals { get { return (byte)numDecimals.Value; } }
        public byte Level { get { return (byte)numLevel.Value; } }
        public byte RW { get { return (byte)numRW.Value; } }
        public string Visibility { get { return txtVisibility.Text; } }
        public string TextValues { get { return txtTextValues.Text; } }
        public string VariableName { get { return txtVariableName.Text; } }
        public string ParamNote { get { return txtParamNote.Text; } }
        public bool ParamEnabled { get { return chkEnabled.Checked; } }
    }
}
