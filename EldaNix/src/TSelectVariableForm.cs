using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EldaNix
{
    /// <summary>
    /// Picks one or more of the project's variables (parameters with a variable name); several
    /// are given and returned as a ";"-list.
    /// </summary>
    public class TSelectVariableForm : TDialogForm
    {
        private CheckedListBox lstVars = new CheckedListBox();

        public TSelectVariableForm() : base("Select variable")
        {
            lstVars.CheckOnClick = true;
            lstVars.Height = 300;
            // The empty label leaves column 0 blank, so the list sits in column 1.
            AddField("", lstVars);
        }

        public DialogResult ShowVarListSingleSelection(EldaNixData mcxData, ref string var)
        {
            // Unchecks every other item when one is checked, so at most one stays checked. The
            // handler and the list items are both added again on each call to the same instance.
            lstVars.ItemCheck += (sender, e) =>
            {
                if (e.NewValue != CheckState.Checked) return;
                // Copied first, because SetItemChecked changes CheckedIndices while it is being
                // walked. e.Index is not yet among them, since ItemCheck fires before the new
                // state applies.
                int[] checkedNow = new int[lstVars.CheckedIndices.Count];
                lstVars.CheckedIndices.CopyTo(checkedNow, 0);
                foreach (int i in checkedNow) if (i != e.Index) lstVars.SetItemChecked(i, false);
            };
            return ShowVarList(mcxData, ref var);
        }

        public DialogResult ShowVarListMultipleSelection(EldaNixData mcxData, ref string vars)
        {
            return ShowVarList(mcxData, ref vars);
        }

        private DialogResult ShowVarList(EldaNixData mcxData, ref string vars)
        {
            // Null or "" gives a single "" entry, which matches nothing because empty names are
            // never listed.
            List<string> sel = new List<string>((vars ?? "").Split(';'));
            foreach (Parameter p in mcxData.ParamList)
            {
                if (!string.IsNullOrEmpty(p.VariableName)) lstVars.Items.Add(p.VariableName, sel.Contains(p.VariableName));
            }
            DialogResult res = ShowDialog();
            if (res == DialogResult.OK)
            {
                List<string> names = new List<string>();
                foreach (object o in lstVars.CheckedItems) names.Add((string)o);
                // Cancel leaves vars unchanged. Checked names come back in list order, not in the
                // order given.
                vars = string.Join(";", names.ToArray());
            }
            return res;
        }
    }
}
