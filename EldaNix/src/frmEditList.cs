/*
 * A single dialog edits several kinds of list in one grid. Each public Edit method installs a
 * helper object in Functions that copies one item type to and from a grid row, sets column
 * captions and visibility, prepares the caller's list, and finally calls EditList. EditList fills
 * one row per item, keeps the item in the row's Tag, and shows the dialog modally. If Ok was
 * pressed, it refills the caller's list in place from the rows in their current order. Add, Remove
 * and cell editing are passed on to the current helper. Functions, save and EnableSort must all be
 * set before EditList runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using LandeTec;

namespace EldaNix
{
    // ----------------------------------------------------------------
    // frmEditList (editor dialog for different list types)
    // uses functions to load/save items from different descendents types
    public partial class frmEditList : Form
    {
        /// <summary>
        /// Maps items to and from rows. Each Edit method replaces this before EditList runs, and
        /// the Add, Remove and cell-edit handlers call whichever helper is current at that moment.
        /// </summary>
        private TEditListFn Functions = new TEditListFn();
        /// <summary>
        /// Set only by Ok. EditList resets it and writes rows back only when it is true, so closing
        /// through Cancel or the window's close box discards all grid edits.
        /// </summary>
        private bool save = false;
        /// <summary>
        /// Read by EditList to decide whether the Up and Down buttons are shown.
        /// </summary>
        private bool EnableSort = false;

        // --------------------------------------------------------------------
        public frmEditList()
        {
            InitializeComponent();
            grd1.SetClearCellOnDel(true);
        }

        // --------------------------------------------------------------------
        // Edit the language list
        public bool EditLanguage(ref List<LanguageElement> lst)
        {
            Functions = new TEditListFnLanguages();
            EnableSort = true;
            colEnabled.Visible = false;
            // EditList clears and refills this same list object, so the caller sees the edited
            // result through lst.
            return EditList<LanguageElement>(lst);
        }

        // --------------------------------------------------------------------
        // Edit the EDF group list
        public bool EditEDFGroup(EldaNixData mcxData)
        {
            Functions = new TEditListFnEDFGroups();
            Functions.mcxData = mcxData;
            EnableSort = true;
            this.Text = "Edit EDF Groups";

            // This is the group list inside the caller's data, not a copy, so an "all" entry
            // inserted below stays there even if the dialog is cancelled.
            List<String> lst = mcxData.GatewayData.EDFGroups;

            colCode.Visible = false;
            colFont.Visible = false;
            colFontDef.Visible = false;
            colEnabled.Visible = true;
            colDescr.HeaderText = "Group description";
            colEnabled.HeaderText = "Visible";

            // Looks for any entry that EDFTemplate.isAllGroup accepts. If none does, one is
            // inserted at the top, wrapped in parentheses.
            bool e = false;
            foreach (string s in lst)
            {
                if (EDFTemplate.isAllGroup(s))
                    e = true;
            }
            if (!e)
                lst.Insert(0, "(" + EDFTemplate.EDFSpecialGroup_All + ")");

            return EditList<String>(lst);
        }

        // --------------------------------------------------------------------
        // Edit the measurement unit list
        public bool EditMUnit(EldaNixData mcxData)
        {
            Functions = new TEditListFnMUnit();
            Functions.mcxData = mcxData;
            EnableSort = false;
            this.Text = "Edit measurement units";

            colFont.HeaderText = "Macro name";
            colFontDef.Visible = false;
            colEnabled.Visible = false;
            colDescr.HeaderText = "Group description";
            // Codes are integers that the user cannot change; after editing, each unit's Index is
            // renumbered from its position.
            colCode.ValueType = typeof(int);
            colCode.ReadOnly = true;

            // Units used by parameters but missing here are appended with index 0 and an empty
            // macro name. The match against Descr is an exact string compare. Example: parameters
            // with units "V", "V" and "mA" against a list holding "V" append only "mA", and a
            // later "mA" parameter then finds it.
            List<MeasurementUnit> lst = mcxData.PreassignedMUnit;
            // append parameter units that are not yet in the list
            foreach (Parameter p in mcxData.ParamList)
            {
                if (p.Unit != null && p.Unit != "")
                {
                    bool e = false;
                    foreach (MeasurementUnit m in lst)
                        if (p.Unit == m.Descr)
                            e = true;
                    if (!e)
                        lst.Add(new MeasurementUnit(0, p.Unit, ""));
                }
            }

            // Renumbering runs whether or not Ok was pressed. Example: three units in grid order
            // get Index 0, 1 and 2. Units appended above also stay in the list after a cancel.
            bool e1 = EditList<MeasurementUnit>(lst);
            for (int i = 0; i < lst.Count; i++)
            {
                lst[i].Index = i;
            }
            return e1;
        }

        // --------------------------------------------------------------------
        // Edit the enum list
        public bool EditEnumList(EldaNixData mcxData, ref string TextValues, List<String> ml_string)
        {
            Functions = new TEditListFnEnum();
            Functions.mcxData = mcxData;
            EnableSort = true;
            (Functions as TEditListFnEnum).ml_col_id = grd1.Columns.Count;
            this.Text = "Edit enum list";

            colFont.HeaderText = "Macro name";
            colFont.Visible = false;
            colFontDef.Visible = false;
            colEnabled.Visible = false;
            colDescr.HeaderText = "Description";
            colDescr.Visible = false;
            colCode.ValueType = typeof(int);

            // create description columns
            for (int i = 0; i < mcxData.LanguageList.Count; i++)
            {
                // One extra column per language, with the same weight and cell template as the
                // hidden description column.
                DataGridViewColumn c = new DataGridViewTextBoxColumn();
                c.FillWeight = colDescr.FillWeight;
                c.HeaderText = mcxData.LanguageList[i].Name;
                c.CellTemplate = colDescr.CellTemplate;
                grd1.Columns.Add(c);
            }

            // split list of enum into list of param_id
            List<ParamTextValue> lst_ptv = Conversion.SplitEnumList(TextValues);
            List<List<ParamTextValue>> ml_ptv = new List<List<ParamTextValue>>();
            foreach (string s in ml_string) ml_ptv.Add(Conversion.SplitEnumList(s));

            // prepare list for editing
            List<TEnumItem> lst = new List<TEnumItem>();
            for (int i = 0; i < lst_ptv.Count; i++)
            {
                ParamTextValue ptv = lst_ptv[i];
                TEnumItem item = new TEnumItem();
                item.Description = ptv.TextValue;
                item.Value = ptv.StartIndex;

                // create description for other languages
                item.LanguageDescriptionList = new List<LanguageDescription>();
                for (int j = 0; j < mcxData.LanguageList.Count; j++)
                {
                    item.LanguageDescriptionList.Add(new LanguageDescription());
                    item.LanguageDescriptionList[j].LanguageID = mcxData.LanguageList[j].Code;
                    // Language texts are matched to items by position, not by value. A missing
                    // language string, or a shorter list, gives an empty description.
                    if (j < ml_ptv.Count && i < ml_ptv[j].Count)
                        item.LanguageDescriptionList[j].Description = ml_ptv[j][i].TextValue;
                    else
                        item.LanguageDescriptionList[j].Description = "";
                }
                lst.Add(item);
            }

            // edit the list
            bool r = EditList<TEnumItem>(lst);
            // TextValues and ml_string are rebuilt only after Ok; on cancel both stay as they were
            // passed in.
            if (r)
            {
                // create new description strings
                TextValues = "";
                // Items are joined with ';', and "value=" is written only when the value differs
                // from the item's position. Example: values 0, 1 and 5 with texts A, B and C give
                // "A;B;5=C".
                for (int i = 0; i < lst.Count; i++)
                {
                    if (i > 0)
                        TextValues = TextValues + ";";
                    if (lst[i].Value != i)
                        TextValues = TextValues + lst[i].Value.ToString() + "=";
                    TextValues = TextValues + lst[i].Description;
                }

                // ml_string needs an entry for every language, because each one is overwritten by
                // index using the same format as TextValues.
                for (int l = 0; l < mcxData.LanguageList.Count; l++)
                {
                    bool emptyFlag = true;
                    ml_string[l] = "";

                    for (int i = 0; i < lst.Count; i++)
                    {
                        if (i > 0)
                            ml_string[l] += ";";
                        if (lst[i].Value != i)
                            ml_string[l] += lst[i].Value.ToString() + "=";
                        ml_string[l] += lst[i].LanguageDescriptionList[l].Description;
                        if (lst[i].LanguageDescriptionList[l].Description != null &&
                            lst[i].LanguageDescriptionList[l].Description != "")
                            emptyFlag = false;
                    }
                    // A language whose descriptions are all empty is stored as "", not as a string
                    // of bare separators.
                    if (emptyFlag)
                        ml_string[l] = "";
                }
            }
            return r;
        }

        // --------------------------------------------------------------------
        // Edit the predefined EDF Tag
        public bool EditEDFTag(EldaNixData mcxData)
        {
            Functions = new TEditListEDFMasterControl();
            Functions.mcxData = mcxData;
            EnableSort = false;
            // The tag set is fixed. Rows cannot be added or removed; only the Value column can be
            // edited.
            btnAdd.Visible = false;
            btnRemove.Visible = false;

            this.Text = "Edit EDF Tags";
            colCode.HeaderText = "Tag";
            colCode.ReadOnly = true;
            colCode.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            colDescr.HeaderText = "Description";
            colDescr.ReadOnly = true;
            colDescr.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            colFont.HeaderText = "Value";
            colFontDef.Visible = false;
            colEnabled.Visible = false;

            // The helper writes values into mcxData and returns each row's own item, so this list
            // is refilled with the same objects.
            List<TOpenXmlTagItem> lst = EDFTemplate.PredefinedEDFTagList.Tags;

            return EditList<TOpenXmlTagItem>(lst);
        }

        // --------------------------------------------------------------------
        // Cancel
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        // Ok
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Must be set before Close, because EditList reads it after ShowDialog returns.
            save = true;
            Close();
        }

        // Add row
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The helper may return null to refuse the add. Otherwise the new row is appended,
            // filled, and made current in the same column.
            object o = Functions.CreateNewItem(grd1);
            if (o != null)
            {
                grd1.RowCount++;
                // The new row gets no Tag, so on save EditList passes null to LoadDataFromRow for
                // it.
                Functions.LoadDataInRow(grd1.Rows[grd1.RowCount - 1], o);
                grd1.CurrentCell = grd1[grd1.CurrentCell.ColumnIndex, grd1.RowCount - 1];
            }
            UpdateButtonsStatus();
        }

        // Remove row
        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (grd1.CurrentRow != null)
            {
                grd1.Rows.Remove(grd1.CurrentRow);
                // The helper is told after the row is already gone, so it sees the grid as it is
                // now.
                Functions.RemovedItem(grd1);
            }
            UpdateButtonsStatus();
        }

        // Invalid input
        private void grd1_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Covers values that don't fit a column's type, for example non-numeric text in an
            // integer Code column.
            MessageBox.Show("Invalid value", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        // --------------------------------------------------------------------
        // show the dialog
        private bool EditList<T>(List<T> lst)
        {
            // Resetting save keeps an earlier Ok from carrying over. Header sorting is switched
            // off so that row order always matches list order.
            save = false;
            grd1.SetColumnSortMode(DataGridViewColumnSortMode.NotSortable);
            grd1.RowCount = grd1.AllowUserToAddRows ? 1 : 0;
            for (int i = 0; i < lst.Count; i++)
            {
                grd1.RowCount++;
                T item = lst[i];
                DataGridViewRow r = grd1.Rows[i];
                Functions.LoadDataInRow(r, item);
                // Keeps the original item so that saving can update it rather than build a new
                // one.
                r.Tag = item;
            }
            if (EnableSort)
            {
                btnUp.Visible = true;
                btnDown.Visible = true;
            }
            else
            {
                btnUp.Visible = false;
                btnDown.Visible = false;
            }
            UpdateButtonsStatus();
            ShowDialog();
            // Rows are read back in their current grid order, and reading stops at the new-row
            // placeholder. Rows whose Tag is not a T (added rows) pass null to the helper. An item
            // the helper returns as null is dropped from the list.
            if (save)
            {
                lst.Clear();
                for (int i = 0; i < grd1.RowCount; i++)
                {
                    DataGridViewRow r = grd1.Rows[i];
                    if (r.IsNewRow)
                    {
                        break;
                    }
                    T item;
                    if (r.Tag is T)
                        item = (T)Functions.LoadDataFromRow(r, r.Tag);
                    else
                        item = (T)Functions.LoadDataFromRow(r, null);
                    if (item != null)
                        lst.Add(item);
                }
            }
            return save;
        }

        // --------------------------------------------------------------------
        // move selected element up
        private void btnUp_Click(object sender, EventArgs e)
        {
            // A row is moved by removing and reinserting the same row object. The cursor then goes
            // back to the same column so the selection follows the moved row.
            if (grd1.CurrentCell == null)
                return;
            int i = grd1.CurrentCell.RowIndex;
            if (i > 0)
            {
                int j = grd1.CurrentCell.ColumnIndex;
                DataGridViewRow r = grd1.Rows[i];
                grd1.Rows.RemoveAt(i);
                grd1.Rows.Insert(i - 1, r);
                grd1.CurrentCell = r.Cells[j];
                UpdateButtonsStatus();
            }
        }
        // --------------------------------------------------------------------
        // move selected element down
        private void btnDown_Click(object sender, EventArgs e)
        {
            if (grd1.CurrentCell == null)
                return;
            int i = grd1.CurrentCell.RowIndex;
            // The last row cannot move down.
            if (i < grd1.RowCount - 1)
            {
                int j = grd1.CurrentCell.ColumnIndex;
                DataGridViewRow r = grd1.Rows[i];
                grd1.Rows.RemoveAt(i);
                grd1.Rows.Insert(i + 1, r);
                grd1.CurrentCell = r.Cells[j];
                UpdateButtonsStatus();
            }
        }

        // --------------------------------------------------------------------
        // Update buttons enable/disable
        private void UpdateButtonsStatus()
        {
            // Example: with 3 rows and row 0 current, Up is off and Down is on; with row 2 current
            // it is the reverse. With no current cell, i stays -1 and both are off.
            btnRemove.Enabled = (grd1.RowCount > 0);
            int i = -1;
            if (grd1.CurrentCell != null)
                i = grd1.CurrentCell.RowIndex;
            btnUp.Enabled = (grd1.RowCount > 1 && i > 0);
            btnDown.Enabled = (grd1.RowCount > 1 && i >= 0 && i < grd1.RowCount - 1);
        }

        // --------------------------------------------------------------------
        // Selection changed
        private void grd1_SelectionChanged(object sender, EventArgs e)
        {
            UpdateButtonsStatus();
        }

        // --------------------------------------------------------------------
        // Cell begin edit
        private void grd1_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // The helper may cancel the inline edit and supply the value some other way.
            Functions.CellBeginEdit(grd1, e);
        }
    }
}
