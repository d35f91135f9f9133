/*
 * Warning dialog that lists only the IO mismatches the caller flags, followed by a closing
 * question that is always shown.
 */
using System;
using System.Windows.Forms;

namespace EldaNix
{
    /// <summary>
    /// Lists the IO configurations that do not fit the device; OK goes on, Cancel stops.
    /// </summary>
    public class frmResult : TDialogForm
    {
        public frmResult(bool ai1, bool ai2, bool ao1, bool ao2, bool di, bool dO) : base("IO configuration")
        {
            AddLine(ai1, "Analog inputs beyond the device's inputs have a type.");
            AddLine(ai2, "Analog inputs have a type the device does not support.");
            AddLine(ao1, "Analog outputs beyond the device's outputs have a type.");
            AddLine(ao2, "Analog outputs have a type the device does not support.");
            AddLine(di, "Digital inputs beyond the device's inputs have a function.");
            AddLine(dO, "Digital outputs beyond the device's outputs have a function.");
            AddLine(true, "Go on anyway?");
        }

        /// <summary>
        /// Each message becomes an auto-sized label added through AddField with an empty caption. A
        /// false flag adds nothing, so a call with every flag false shows only the question.
        /// </summary>
        private void AddLine(bool show, string text)
        {
            if (!show) return;
            Label lbl = new Label();
            lbl.Text = text;
            lbl.AutoSize = true;
            AddField("", lbl);
        }
    }
}
