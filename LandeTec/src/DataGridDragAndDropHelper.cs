/*
 * Implements cell dragging between grids in two halves: EnableDrag hooks mouse events on a source
 * grid and EnableDrop hooks drag events on a target grid. A left-button press on a cell arms a
 * drag box. Moving out of that box asks DragStart for the allowed effects and, unless they are
 * None, starts DoDragDrop with the cell. DraggedItem is set only while that call runs, so drop
 * grids accept only drags this helper instance started, and the drop point and the cell go to
 * DragDrop.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LandeTec
{
    /// <summary>
    /// Drags a cell of one grid onto a row of another. DragStart decides whether (and how) the
    /// cell under the mouse may be dragged; DragDrop receives the drop point and the dragged cell.
    /// </summary>
    public class DataGridDragAndDropHelper
    {
        public delegate void DragDropEventHandler(DataGridView dropGrid, DataGridView.HitTestInfo dropInfo, DragEventArgs e, object draggedItem);
        public delegate DragDropEffects DragStartEventHandler(DataGridView grid, DataGridView.HitTestInfo dragInfo);

        /// <summary>
        /// dropInfo can point at a header or an empty area, and GetCell returns null for those.
        /// </summary>
        public event DragDropEventHandler DragDrop;
        public event DragStartEventHandler DragStart;

        /// <summary>
        /// While dragging over a drop grid, the whole row under the mouse is selected instead of
        /// the single cell.
        /// </summary>
        public bool HighlightFullRow = false;

        private Rectangle DragBox = Rectangle.Empty;
        private DataGridView.HitTestInfo DragInfo;
        private object DraggedItem;

        public void EnableDrag(DataGridView grid)
        {
            grid.MouseDown += Grid_MouseDown;
            grid.MouseMove += Grid_MouseMove;
        }

        public void EnableDrop(DataGridView grid)
        {
            grid.AllowDrop = true;
            grid.DragOver += Grid_DragOver;
            grid.DragDrop += Grid_DragDrop;
        }

        /// <summary>
        /// Header and empty-area hits have a negative index, which yields null.
        /// </summary>
        public static DataGridViewCell GetCell(DataGridView grid, DataGridView.HitTestInfo info)
        {
            if (info.RowIndex < 0 || info.ColumnIndex < 0) return null;
            return grid.Rows[info.RowIndex].Cells[info.ColumnIndex];
        }

        private void Grid_MouseDown(object sender, MouseEventArgs e)
        {
            DataGridView grid = (DataGridView)sender;
            DragInfo = grid.HitTest(e.X, e.Y);
            Size sz = SystemInformation.DragSize;
            // The box is the system drag size centred on the press: a 4 by 4 size at (100, 50)
            // gives a box starting at (98, 48). A press outside any cell leaves the box empty.
            DragBox = (DragInfo.Type == DataGridViewHitTestType.Cell) ? new Rectangle(e.X - sz.Width / 2, e.Y - sz.Height / 2, sz.Width, sz.Height) : Rectangle.Empty;
        }

        private void Grid_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == 0 || DragBox == Rectangle.Empty || DragBox.Contains(e.X, e.Y)) return;
            DataGridView grid = (DataGridView)sender;
            // Cleared before starting, so one press starts at most one drag.
            DragBox = Rectangle.Empty;
            DragDropEffects effects = (DragStart != null) ? DragStart(grid, DragInfo) : DragDropEffects.None;
            if (effects == DragDropEffects.None) return;
            DraggedItem = GetCell(grid, DragInfo);
            grid.DoDragDrop(DraggedItem, effects);
            DraggedItem = null;
        }

        private void Grid_DragOver(object sender, DragEventArgs e)
        {
            DataGridView grid = (DataGridView)sender;
            DataGridView.HitTestInfo info = HitTest(grid, e);
            DataGridViewCell cell = GetCell(grid, info);
            if (DraggedItem == null || cell == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            // Only Move is offered; a source that allows just Copy gets None.
            e.Effect = e.AllowedEffect & DragDropEffects.Move;
            // The selection is rebuilt only when the target is not yet selected, so it is not
            // reset on every DragOver event.
            if (!cell.Selected || (HighlightFullRow && !cell.OwningRow.Selected))
            {
                grid.ClearSelection();
                if (HighlightFullRow) cell.OwningRow.Selected = true;
                else cell.Selected = true;
            }
        }

        private void Grid_DragDrop(object sender, DragEventArgs e)
        {
            DataGridView grid = (DataGridView)sender;
            // DraggedItem is still set here because the drop happens while DoDragDrop is running.
            if (DragDrop != null) DragDrop(grid, HitTest(grid, e), e, DraggedItem);
        }

        private static DataGridView.HitTestInfo HitTest(DataGridView grid, DragEventArgs e)
        {
            // Drag coordinates are screen positions and must be converted to grid coordinates
            // before hit-testing.
            Point p = grid.PointToClient(new Point(e.X, e.Y));
            return grid.HitTest(p.X, p.Y);
        }
    }
}
