/*
 * Lays a ListBox or ComboBox over the grid's current cell, fills it from display or values and
 * preselects the cell's value. The control keeps the cell in Tag. A pick, Enter, Escape, closing
 * the drop-down or losing focus all end in Close, which writes values[index] only for a real pick
 * and then disposes the control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace LandeTec
{
    /// <summary>
    /// A drop-down editor laid over the current cell of a grid: the user picks an entry, the cell
    /// receives values[i]; display (when not null) holds the texts shown for the values.
    /// </summary>
    public static class ComboBoxForDataGridView
    {
        public static void OpenListBox(DataGridView grid, List<string> values, List<string> display)
        {
            ListBox lst = new ListBox();
            lst.IntegralHeight = false;
            Open(grid, lst, lst.Items, values, display);
            // The height is one line more than the items, capped at half the grid: 16-pixel items
            // and 5 entries give 96 pixels unless the grid is under 192 pixels tall.
            lst.Height = Math.Min(lst.ItemHeight * (lst.Items.Count + 1), grid.ClientSize.Height / 2);
            lst.Click += (sender, e) => Close(grid, lst, values, lst.SelectedIndex);
            lst.KeyDown += (sender, e) =>
            {
                if (e.KeyCode == Keys.Enter) Close(grid, lst, values, lst.SelectedIndex);
                else if (e.KeyCode == Keys.Escape) Close(grid, lst, values, -1);
            };
        }

        public static void OpenComboBox(DataGridView grid, List<string> values, List<string> display)
        {
            ComboBox cmb = new ComboBox();
            cmb.DropDownStyle = ComboBoxStyle.DropDownList;
            Open(grid, cmb, cmb.Items, values, display);
            cmb.SelectionChangeCommitted += (sender, e) => Close(grid, cmb, values, cmb.SelectedIndex);
            // Queued with BeginInvoke so it runs after the current events; if a pick has already
            // closed the editor, the Parent check in Close turns this call into a no-op.
            cmb.DropDownClosed += (sender, e) => grid.BeginInvoke(new MethodInvoker(() => Close(grid, cmb, values, -1)));
            cmb.DroppedDown = true;
        }

        private static void Open(DataGridView grid, ListControl ctrl, System.Collections.IList items, List<string> values, List<string> display)
        {
            DataGridViewCell cell = grid.CurrentCell;
            if (cell == null) return;
            // Display texts must line up with values by index, because the chosen index is looked
            // up in values.
            foreach (string s in (display ?? values))
            {
                items.Add(s);
            }
            // A cell value that is not a string, or not in values, gives -1, so nothing is
            // preselected.
            ctrl.SelectedIndex = values.IndexOf(cell.Value as string);
            Rectangle r = grid.GetCellDisplayRectangle(cell.ColumnIndex, cell.RowIndex, false);
            ctrl.Tag = cell;
            ctrl.Location = r.Location;
            ctrl.Width = Math.Max(r.Width, 150);
            ctrl.Leave += (sender, e) => Close(grid, ctrl, values, -1);
            grid.Controls.Add(ctrl);
            ctrl.Focus();
        }

        /// <summary>
        /// Stores the picked value (index >= 0) in the cell the editor was opened on and removes
        /// the editor.
        /// </summary>
        private static void Close(DataGridView grid, Control ctrl, List<string> values, int index)
        {
            // Several events can reach Close for one editor; once the editor is removed its Parent
            // is null, and later calls return here.
            if (ctrl.Parent == null) return;
            DataGridViewCell cell = (DataGridViewCell)ctrl.Tag;
            grid.Controls.Remove(ctrl);
            // The cell must still belong to this grid, so a row that has been removed is not
            // written.
            if (index >= 0 && index < values.Count && cell.DataGridView == grid)
            {
                cell.Value = values[index];
            }
            grid.Focus();
            ctrl.Dispose();
        }
    }
}
