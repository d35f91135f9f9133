/*
 * Search loads the remembered texts into the combo box and shows the dialog modally over the
 * grid's form; each Find next click, or Enter through AcceptButton, runs FindNext on the Grid
 * field that Search set, so Search must run first. FindNext records a non-empty text in MRUSearch
 * before scanning.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LandeTec
{
    /// <summary>
    /// Find dialog for a grid: looks for the text (any case, part of a cell) in the visible
    /// cells after the current one, wrapping at the end, and makes the found cell current.
    /// The texts searched for are kept in MRUSearch.
    /// </summary>
    public class frmSearch : Form
    {
        public TMRUListHelper MRUSearch = new TMRUListHelper();

        private DataGridView Grid;
        private ComboBox cmbText = new ComboBox();
        private Button btnFind = new Button();
        private Button btnClose = new Button();
        private Label lblResult = new Label();

        public frmSearch()
        {
            Text = "Find";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 80);
            cmbText.SetBounds(10, 12, 250, 21);
            btnFind.SetBounds(270, 10, 80, 24);
            btnFind.Text = "Find next";
            btnFind.Click += (sender, e) => FindNext();
            btnClose.SetBounds(270, 44, 80, 24);
            btnClose.Text = "Close";
            btnClose.DialogResult = DialogResult.Cancel;
            lblResult.SetBounds(10, 48, 250, 20);
            Controls.AddRange(new Control[] { cmbText, btnFind, btnClose, lblResult });
            AcceptButton = btnFind;
            CancelButton = btnClose;
        }

        public void Search(DataGridView grid)
        {
            Grid = grid;
            cmbText.Items.Clear();
            cmbText.Items.AddRange(MRUSearch.Files.ToArray());
            lblResult.Text = "";
            cmbText.Select();
            ShowDialog(grid.FindForm());
        }

        private void FindNext()
        {
            string text = cmbText.Text;
            if (text == "") return;
            MRUSearch.AddFile(text);

            int cols = Grid.Columns.Count;
            int total = Grid.Rows.Count * cols;
            // The grid is scanned as one flat sequence of positions row*cols+column; with no
            // current cell, start is -1, so the scan begins at cell 0.
            int start = (Grid.CurrentCell == null) ? -1 : Grid.CurrentCell.RowIndex * cols + Grid.CurrentCell.ColumnIndex;
            for (int i = 1; i <= total; i++)
            {
                // Example: 3 columns and 4 rows give total 12; current cell row 3, column 2 is
                // position 11, so i=1 gives pos 0 and wraps to the top-left cell, while i=total
                // checks the current cell itself last.
                int pos = (start + i) % total;
                DataGridViewCell c = Grid.Rows[pos / cols].Cells[pos % cols];
                if (c.Visible && c.FormattedValue != null && c.FormattedValue.ToString().IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    Grid.CurrentCell = c;
                    lblResult.Text = "";
                    return;
                }
            }
            // This is reached only after every cell, the current one included, was checked without
            // a match, or at once when the grid has no rows or columns.
            lblResult.Text = "\"" + text + "\" not found.";
        }
    }
}
