/*
 * Handles editing in the analog and digital input/output configuration grids, plus one rule for
 * the alarm grid. Drag-and-drop copies a row's description into the drop row's
 * configuration-function cell. Dirty-state handlers commit chosen edits at once. The Write2Ctrl
 * methods first copy the grid into the configuration and then, in online mode and under
 * _LockerUpdateIOConfig, send the current cell's row and column to a background write.
 * CellBeginEdit saves original cell values for change detection, and CellValidating handlers clamp
 * or revert numeric input.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO.Ports;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using LandeTec;

namespace EldaNix
{
    public partial class frmOne : Form
    {

        /// <summary>
        /// Acts only for a Move drop whose payload is a DataGridViewCell. The description is read
        /// from the dragged cell's row using the drop grid's description column index, then written
        /// into the function column of the row under the drop point.
        /// </summary>
        private void drag_and_drop_DragDrop(DataGridView DropGrid, DataGridView.HitTestInfo DropInfo, DragEventArgs e, object x)
        {
            // This is null when the hit test lands outside any cell, and then nothing is copied.
            DataGridViewCell DropCell = DataGridDragAndDropHelper.GetCell(DropGrid, DropInfo);
            DataGridViewCell t = null;
            if (x is DataGridViewCell)
                t = (DataGridViewCell)x;

            if (e.Effect == DragDropEffects.Move && t != null)
            {
                if (DropCell != null)
                {
                    // Both indices stay at -1 for a grid not matched below, and the check before
                    // the copy then skips it.
                    int columnNumDescription = -1;
                    int columnNumConfigFunction = -1;

                    if (DropGrid == dataGridViewAIConfig)
                    {
                        columnNumDescription = AIGridDescriptionColumn.Index;
                        columnNumConfigFunction = AIConfigFunction.Index;
                    }
                    else if (DropGrid == dataGridViewAOConfig)
                    {
                        columnNumDescription = AOGridDescriptionColumn.Index;
                        columnNumConfigFunction = AOConfigFunction.Index;
                    }
                    else if (DropGrid == dataGridViewDIConfig)
                    {
                        columnNumDescription = DIGridDescriptionColumn.Index;
                        columnNumConfigFunction = DIConfigFunctionColumn.Index;
                    }
                    else if (DropGrid == dataGridViewDOConfig)
                    {
                        columnNumDescription = DOGridDescriptionColumn.Index;
                        columnNumConfigFunction = DOConfigFunction.Index;
                    }

                    if (columnNumDescription >= 0)
                    {
                        // A null value stays null, but a value of another type makes this cast
                        // throw InvalidCastException.
                        string s = (string)t.OwningRow.Cells[columnNumDescription].Value;
                        int targetRow = DropCell.RowIndex;
                        DropGrid.Rows[targetRow].Cells[columnNumConfigFunction].Value = s;
                    }
                }

            }
        }

        /// <summary>
        /// Live-status cells are deselected as soon as they become current, so they never show as
        /// highlighted; the current cell itself does not change.
        /// </summary>
        private void dataGridViewAlarms_SelectionChanged(object sender, EventArgs e)
        {
            if (dataGridViewAlarms != null)
            { 
                if (dataGridViewAlarms.CurrentCell != null)
                { 
                    if (dataGridViewAlarms.CurrentCell.OwningColumn == AlarmLiveStatus)
                    {
                        dataGridViewAlarms.CurrentCell.Selected =false;
                    }
                    
                }
            }
        }

        private void dataGridViewDIConfig_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // start in edit mode... this has to be here...

            if (this.dataGridViewDIConfig.CurrentCell is DataGridViewComboBoxCell)
            {
                // Read-only, hidden or unchanged cells are skipped. Committing here moves a
                // combo-box choice into the cell value right away, instead of when the cell loses
                // focus.
                if (this.dataGridViewDIConfig.CurrentCell.ReadOnly == false && dataGridViewDIConfig.CurrentCell.Visible && dataGridViewDIConfig.IsCurrentCellDirty)
                {
                    this.dataGridViewDIConfig.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            }

        }

        /// <summary>
        /// The configuration is rebuilt from the grid before the write, so the background write
        /// sees the edited value. It reads CurrentCell, so a null current cell would throw a
        /// NullReferenceException.
        /// </summary>
        private void frmOne_dataGridViewDIWrite2Ctrl(object sender)
        {
            frmOne_updateDIcfgFromGridView();

            if (_OnlineMode)
            {
                lock (_LockerUpdateIOConfig)
                {
                    commBackgroundWorker_DIGrid_write(sender, dataGridViewDIConfig.CurrentCell.RowIndex, dataGridViewDIConfig.CurrentCell.ColumnIndex);
                }
            }
        }

        /// <summary>
        /// Unlike the DI and DO handlers, this tests the column rather than the cell type: only the
        /// function and type columns commit at once. It reads CurrentCell without a null check.
        /// </summary>
        private void dataGridViewAIConfig_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (AIConfigFunction.Index == dataGridViewAIConfig.CurrentCell.ColumnIndex ||
                ColumnOTAIType.Index == dataGridViewAIConfig.CurrentCell.ColumnIndex)
            {
                if (this.dataGridViewAIConfig.CurrentCell.ReadOnly == false && dataGridViewAIConfig.CurrentCell.Visible && dataGridViewAIConfig.IsCurrentCellDirty)
                {
                    this.dataGridViewAIConfig.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            }

        }

        /// <summary>
        /// Same order as the DI write: update the AI configuration from the grid, then write the
        /// current cell only when online.
        /// </summary>
        private void frmOne_dataGridViewAIWrite2Ctrl(object sender)
        {
            frmOne_updateAIcfgFromGridView();

            if (_OnlineMode)
            {
                lock (_LockerUpdateIOConfig)
                {
                    commBackgroundWorker_AIGrid_write(sender, dataGridViewAIConfig.CurrentCell.RowIndex, dataGridViewAIConfig.CurrentCell.ColumnIndex);
                }
            }
        }

        private void dataGridViewDOConfig_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // start in edit mode... this has to be here...

            if (this.dataGridViewDOConfig.CurrentCell is DataGridViewComboBoxCell)
            {

                if (this.dataGridViewDOConfig.CurrentCell.ReadOnly == false && dataGridViewDOConfig.CurrentCell.Visible && dataGridViewDOConfig.IsCurrentCellDirty)
                {
                    this.dataGridViewDOConfig.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            }

        }

        /// <summary>
        /// Same order as the DI write: update the DO configuration from the grid, then write the
        /// current cell only when online.
        /// </summary>
        private void frmOne_dataGridViewDOWrite2Ctrl(object sender)
        {
            frmOne_updateDOcfgFromGridView();

            if (_OnlineMode)
            {
                lock (_LockerUpdateIOConfig)
                {
                    commBackgroundWorker_DOGrid_write(sender, dataGridViewDOConfig.CurrentCell.RowIndex, dataGridViewDOConfig.CurrentCell.ColumnIndex);
                }
            }
        }

        /// <summary>
        /// The function, type and override columns commit at once, except while the online state is
        /// ONLINE_READING, when the dirty edit is left uncommitted.
        /// </summary>
        private void dataGridViewAOConfig_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {

            if (AOConfigFunction.Index == dataGridViewAOConfig.CurrentCell.ColumnIndex ||
                ColumnOTAOType.Index == dataGridViewAOConfig.CurrentCell.ColumnIndex ||
                AOOverrideColumn.Index == dataGridViewAOConfig.CurrentCell.ColumnIndex
                )
            {
                if (this.dataGridViewAOConfig.CurrentCell.ReadOnly == false && dataGridViewAOConfig.CurrentCell.Visible && dataGridViewAOConfig.IsCurrentCellDirty)
                {
                    if (_curOnlineModeState != ONLINE_MODE_STATE.ONLINE_READING)
                    {
                        this.dataGridViewAOConfig.CommitEdit(DataGridViewDataErrorContexts.Commit);
                    }
                }
            }

        }

        /// <summary>
        /// Unlike the other Write2Ctrl methods, this returns a result: the background write's
        /// result when online, and true when offline, where only the local configuration changes.
        /// </summary>
        private bool frmOne_dataGridViewAOWrite2Ctrl(object sender)
        {
            frmOne_updateAOcfgFromGridView();

            if (_OnlineMode)
            {
                lock (_LockerUpdateIOConfig)
                {
                   // The return happens inside the lock, so the lock is released when the write
                   // call returns.
                   return commBackgroundWorker_AOGrid_write(sender, dataGridViewAOConfig.CurrentCell.RowIndex, dataGridViewAOConfig.CurrentCell.ColumnIndex);
                }
            }
            return true;
        }

        /// <summary>
        /// Online only: stores the pre-edit string with its column and row in _orig_value. DI and
        /// DO use the same _orig_value, so only the latest edit's original value is kept.
        /// </summary>
        private void dataGridViewDOConfig_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Save off cell data to detect user value change in drop downs
            if (_OnlineMode)
            {
                // This cast throws if the cell holds a non-string value.
                string cellValue = (string)dataGridViewDOConfig.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                _orig_value.CellData_set(cellValue, e.ColumnIndex, e.RowIndex);
            }
        }

        private void dataGridViewDIConfig_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Save off cell data to detect user value change in drop downs
            if (_OnlineMode)
            {
                string cellValue = (string)dataGridViewDIConfig.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                _orig_value.CellData_set(cellValue, e.ColumnIndex, e.RowIndex);
            }
        }

        /// <summary>
        /// e.Cancel is never set, so validation always passes. The handler only fixes the editor
        /// text: unparseable text is replaced by the stored cell value, and parsed values are
        /// clamped. Example: typing 200 in a min or max cell leaves "159" in the editor.
        /// </summary>
        private void dataGridViewAIConfig_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            decimal validatedValue;
            if (e.ColumnIndex == ColumnOTAIMin.Index || e.ColumnIndex == ColumnOTAIMax.Index)
            {
                // Min and max allow -1 to 159 inclusive.
                if (!decimal.TryParse(FormatParameterValue(e.FormattedValue.ToString(), 2), out validatedValue))
                {
                    // Outside this class we need to update data grid. (Hacking the DataGrid so that it doesn't display arbitrary text)
                    dataGridViewAIConfig.EditingControl.Text = (string)dataGridViewAIConfig.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                }
                else
                {
                    validatedValue = LimitAIMinMax(validatedValue, (decimal)-1, (decimal)159, dataGridViewAIConfig);
                }
            }

            if (e.ColumnIndex == AICalibrationColumn.Index)
            {
                // Calibration limits depend on the row's type code: ±5 for pressure types and ±10
                // for the rest, so entering -7 on a pressure row becomes -5.
                if (!decimal.TryParse(FormatParameterValue(e.FormattedValue.ToString(), 2), out validatedValue))
                {
                    // Outside this class we need to update data grid. (Hacking the DataGrid so that it doesn't display arbitrary text)
                    dataGridViewAIConfig.EditingControl.Text = (string)dataGridViewAIConfig.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                }
                else
                {
                    if (AnalogInputIsTypeAPressureType(AIGridView_getAIConfigItem(e.RowIndex).TypeCode))
                    {
                        validatedValue = LimitAIMinMax(validatedValue, (decimal)-5, (decimal)5, dataGridViewAIConfig);
                    }
                    else
                    {
                        validatedValue = LimitAIMinMax(validatedValue, (decimal)-10, (decimal)10, dataGridViewAIConfig);
                    }
                }
            }
        }


        /// <summary>
        /// Clamps to the inclusive range [minValue, maxValue]. The editor text is rewritten only
        /// when the value was out of range, so a valid entry keeps the user's own formatting.
        /// Example: 160 with bounds -1 and 159 returns 159 and sets the text to "159".
        /// </summary>
        private decimal LimitAIMinMax(decimal unlimitedValue, decimal minValue, decimal maxValue, DataGridView dataGridViewAIConfig)
        {
            if (unlimitedValue > maxValue)
            {
                unlimitedValue = maxValue;
                UpdateAIField(unlimitedValue, dataGridViewAIConfig);
            }
            else if (unlimitedValue < minValue)
            {
                unlimitedValue = minValue;
                UpdateAIField(unlimitedValue, dataGridViewAIConfig);
            }

            return unlimitedValue;
        }

        /// <summary>
        /// Writes the clamped number as text. It prefers the active editing control and otherwise
        /// falls back to the grid's own Text property.
        /// </summary>
        private void UpdateAIField(decimal updateValue, DataGridView dataGridViewAIConfig)
        {
            if (dataGridViewAIConfig.EditingControl != null)
            {
                dataGridViewAIConfig.EditingControl.Text = updateValue.ToString();
            }
            else
            {
                dataGridViewAIConfig.Text = updateValue.ToString();
            }
        }    

        /// <summary>
        /// Only the override value column is checked. Its text is parsed as it stands, without
        /// FormatParameterValue, and unparseable text is replaced by the cell's stored value, with
        /// no range limit.
        /// </summary>
        private void dataGridViewAOConfig_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.ColumnIndex == AOOverrideValueColumn.Index)
            {
                decimal validatedValue;
                if (!decimal.TryParse(e.FormattedValue.ToString(), out validatedValue))
                {
                    // Outside this class we need to update data grid. (Hacking the DataGrid so that it doesn't display arbitrary text)
                    dataGridViewAOConfig.EditingControl.Text = (string)dataGridViewAOConfig.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                }
            }

        }

        /// <summary>
        /// Every data error in this grid shows the same message. The exception in e is not
        /// inspected.
        /// </summary>
        private void dataGridViewAOConfig_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show("Invalid value", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Same generic error message for the AO functions grid.
        /// </summary>
        private void dataGridViewAOFunctions_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show("Invalid value", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer's components container is disposed only on an explicit dispose;
            // base.Dispose runs in both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
