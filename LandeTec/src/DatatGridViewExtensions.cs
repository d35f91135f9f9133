using System;
using System.Drawing;
using System.Windows.Forms;

namespace LandeTec
{
    /// <summary>
    /// Grid cosmetics shared by the program's forms.
    /// </summary>
    public static class DatatGridViewExtensions
    {
        /// <summary>
        /// Rows that carry their own back colour would hide the selection; such cells are drawn
        /// with the system highlight colours instead.
        /// </summary>
        public static void PatchForInvisibleRowSelection(DataGridView grid)
        {
            grid.CellFormatting += (sender, e) =>
            {
                if (e.CellStyle.SelectionBackColor.IsEmpty || e.CellStyle.SelectionBackColor == e.CellStyle.BackColor)
                {
                    e.CellStyle.SelectionBackColor = SystemColors.Highlight;
                    e.CellStyle.SelectionForeColor = SystemColors.HighlightText;
                }
            };
        }

        /// <summary>
        /// Column headers of every grid on the control (and its children) stay on one line.
        /// </summary>
        public static void DisableWordWrapOnGridHeaders(Control ctrl)
        {
            if (ctrl is DataGridView)
            {
                ((DataGridView)ctrl).ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;
            }
            foreach (Control c in ctrl.Controls)
            {
                DisableWordWrapOnGridHeaders(c);
            }
        }

        /// <summary>
        /// With bEnable the Del key clears the selected cells that are not read-only.
        /// </summary>
        public static void SetClearCellOnDel(this DataGridView grid, bool bEnable)
        {
            grid.KeyDown -= ClearCellOnDel;
            if (bEnable)
            {
                grid.KeyDown += ClearCellOnDel;
            }
        }

        private static void ClearCellOnDel(object sender, KeyEventArgs e)
        {
            DataGridView grid = (DataGridView)sender;
            if (e.KeyCode != Keys.Delete || grid.IsCurrentCellInEditMode) return;
            foreach (DataGridViewCell c in grid.SelectedCells)
            {
                if (!c.ReadOnly)
                {
                    c.Value = null;
                }
            }
            e.Handled = true;
        }

        public static void SetColumnSortMode(this DataGridView grid, DataGridViewColumnSortMode mode)
        {
            foreach (DataGridViewColumn col in grid.Columns)
            {
                col.SortMode = mode;
            }
        }

        /// <summary>
        /// Copies the colours and the font of a theme style onto a row or cell style.
        /// </summary>
        public static void ApplyColorToGridStyle(this DataGridViewCellStyle target, DataGridViewCellStyle source)
        {
            target.BackColor = source.BackColor;
            target.ForeColor = source.ForeColor;
            target.SelectionBackColor = source.SelectionBackColor;
            target.SelectionForeColor = source.SelectionForeColor;
            target.Font = source.Font;
        }
    }
}
