/*
 * Serves as the row helper for the EDF tag dialog. Each row shows the tag name, its description,
 * and its device-specific value read from mcxData. On save, each row's value is written back into
 * mcxData, and an empty value removes the setting. For tag type 0 or 1, editing the value cell
 * opens a variable picker (single or multiple selection) instead of the inline editor.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using LandeTec;

namespace EldaNix
{
    public partial class frmEditList : Form
    {
        // --------------------------------------------------------------------
        // load EDF tag from/to dlg control
        public class TEditListEDFMasterControl : TEditListFn
        {
            // load EDF tag from dlg control
            public override object LoadDataFromRow(DataGridViewRow row, object o)
            {
                TOpenXmlTagItem i = (TOpenXmlTagItem)o;
                string s = null;
                if (row.Cells[2].Value is string)
                    s = row.Cells[2].Value as string;

                // An empty or non-string cell deletes the tag's setting.
                if (string.IsNullOrEmpty(s))
                    // delete
                    EDFTemplate.SetEDFDeviceSpecificTag(mcxData, i.TagName, null);
                else
                    // add or edit
                {
                    // Type 0 keeps only the text before the first ';'. Example: "Temp;°C" becomes
                    // "Temp", while ";x" becomes null, which is what gets stored.
                    if (i.TagType == 0)
                    {   // remove units
                        if (s.IndexOf(";") >= 0)
                        {
                            int j = s.IndexOf(";");
                            s = s.Substring(0, j);
                            if (s == "")
                                s = null;
                        }
                    }
                    else if (i.TagType == 1)
                    {  // insert unit character (for the first time)
                        // Type 1 always ends up containing a ';'. Example: "A" becomes "A;".
                        if (s.IndexOf(";") < 0)
                            s = s + ";";
                    }

                    EDFTemplate.SetEDFDeviceSpecificTag(mcxData, i.TagName, s);
                }
                // Returns the same item, so the tag list keeps its objects.
                return i;
            }

            // load EDF tag in dlg control
            public override void LoadDataInRow(DataGridViewRow row, object o)
            {
                TOpenXmlTagItem i = (TOpenXmlTagItem)o;
                row.Cells[0].Value = i.TagName;
                row.Cells[1].Value = i.TagDescr;
                // An unset tag shows as "".
                row.Cells[2].Value = EDFTemplate.GetEDFDeviceSpecificTag(mcxData, i.TagName, "");
            }

            // cell begin edit
            public override void CellBeginEdit(DataGridView grd, DataGridViewCellCancelEventArgs e)
            {
                // Only the Value column (index 2) of a real row is handled here.
                if (e.RowIndex >= 0 && e.ColumnIndex == 2)
                {
                    DataGridViewRow r = grd.Rows[e.RowIndex];
                    TOpenXmlTagItem it = (TOpenXmlTagItem)(r.Tag);

                    // Rows without a tag item keep normal inline editing.
                    if (it == null)
                        return;

                    string s = (string)r.Cells[e.ColumnIndex].Value;
                    TSelectVariableForm selectForm = new TSelectVariableForm();
                    DialogResult r2;

                    // For tag types other than 0 or 1, the method returns early and inline editing
                    // goes ahead.
                    if (it.TagType == 0)
                        r2 = selectForm.ShowVarListSingleSelection(mcxData, ref s);
                    else if (it.TagType == 1)
                        r2 = selectForm.ShowVarListMultipleSelection(mcxData, ref s);
                    else
                        return;

                    if (r2 == DialogResult.OK)
                        r.Cells[e.ColumnIndex].Value = s;
                    // Always cancelled, so for type 0 and 1 tags the value comes only from the
                    // picker, even when the picker itself was cancelled.
                    e.Cancel = true;
                }
            }

        }   //TEditListEDFMasterControl = class(TEditListFn)
    }

}
