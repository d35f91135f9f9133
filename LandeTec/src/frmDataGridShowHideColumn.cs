using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace LandeTec
{
    /// <summary>
    /// Column chooser for a grid. Columns the program itself hides (SetHiddenColumn) are not
    /// offered; the others can be hidden by the user, and HiddenColumns names them
    /// (";"-separated column names) so the choice can be kept and restored.
    /// </summary>
    public class frmDataGridShowHideColumn : Form
    {
        private List<string> UserHidden = new List<string>();
        private List<DataGridViewColumn> ProgramHidden = new List<DataGridViewColumn>();
        private CheckedListBox lstColumns = new CheckedListBox();

        public frmDataGridShowHideColumn()
        {
            Text = "Show/Hide Columns";
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(260, 360);
            Button btnOk = new Button();
            btnOk.Text = "OK";
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Dock = DockStyle.Bottom;
            lstColumns.CheckOnClick = true;
            lstColumns.Dock = DockStyle.Fill;
            Controls.Add(lstColumns);
            Controls.Add(btnOk);
            AcceptButton = btnOk;
        }

        public string HiddenColumns
        {
            get { return string.Join(";", UserHidden.ToArray()); }
        }

        /// <summary>
        /// Takes note of the columns the program has hidden so far.
        /// </summary>
        public void SetHiddenColumn(DataGridView grid)
        {
            ProgramHidden.Clear();
            foreach (DataGridViewColumn col in grid.Columns)
            {
                if (!col.Visible && !UserHidden.Contains(col.Name)) ProgramHidden.Add(col);
            }
        }

        /// <summary>
        /// Hides the listed columns; the others the program has not hidden are shown.
        /// </summary>
        public void SetUserHiddenColumns(DataGridView grid, string hiddenColumns)
        {
            UserHidden = new List<string>((hiddenColumns ?? "").Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
            foreach (DataGridViewColumn col in grid.Columns)
            {
                if (!ProgramHidden.Contains(col)) col.Visible = !UserHidden.Contains(col.Name);
            }
        }

        public void OpenForm(DataGridView grid)
        {
            lstColumns.Items.Clear();
            List<DataGridViewColumn> cols = new List<DataGridViewColumn>();
            foreach (DataGridViewColumn col in grid.Columns)
            {
                if (ProgramHidden.Contains(col)) continue;
                cols.Add(col);
                lstColumns.Items.Add(col.HeaderText == "" ? col.Name : col.HeaderText, col.Visible);
            }
            if (ShowDialog(grid.FindForm()) != DialogResult.OK) return;
            UserHidden.Clear();
            for (int i = 0; i < cols.Count; i++)
            {
                cols[i].Visible = lstColumns.GetItemChecked(i);
                if (!cols[i].Visible) UserHidden.Add(cols[i].Name);
            }
        }
    }
}
