/*
 * Centers a child form over its parent using screen coordinates.
 */
using System.Windows.Forms;

namespace EldaNix.OEMTool.UI
{
    class FormUtilities
    {
        public static void CenterForm(Form iParentForm, Form iChildForm)
        {
            // Without Manual, the form ignores Location when shown.
            iChildForm.StartPosition = FormStartPosition.Manual;

            iChildForm.Location = new System.Drawing.Point(iParentForm.Location.X + (iParentForm.Width - iChildForm.Width) / 2,
                                        iParentForm.Location.Y + (iParentForm.Height - iChildForm.Height) / 2);

        }
    }
}
