/*
 * Shows a dialog with two buttons, each opening a new list editor for the project's EDF groups or
 * device tags; the handlers read mcxData only when clicked, so the project passed to SetMCXData
 * beforehand is what gets edited.
 */
using System;
using System.Windows.Forms;

namespace EldaNix
{
    /// <summary>
    /// EDF settings of the project: its EDF groups and its device-specific EDF tags.
    /// </summary>
    public class TEditEDFSettings : TDialogForm
    {
        /// <summary>
        /// Stays null until SetMCXData is called.
        /// </summary>
        private EldaNixData mcxData;

        public TEditEDFSettings() : base("EDF settings")
        {
            Button btnGroups = AddField("EDF groups", new Button());
            btnGroups.Text = "Edit...";
            btnGroups.Click += (sender, e) => new frmEditList().EditEDFGroup(mcxData);
            Button btnTags = AddField("EDF device tags", new Button());
            btnTags.Text = "Edit...";
            btnTags.Click += (sender, e) => new frmEditList().EditEDFTag(mcxData);
        }

        public void SetMCXData(EldaNixData data)
        {
            mcxData = data;
        }
    }
}
