/*
 * Builds the menu tree and the parameter grid from mcxData and keeps them in step. Tree nodes are
 * keyed "KEY_<MenuID>" for menus and "PAR_<ParamID>" for parameters, and each node's Tag holds
 * that ID as an int. The grid holds one header row per run of parameters sharing a ParentID,
 * tagged with the negated ParentID, followed by parameter rows tagged with ParamID. Selecting a
 * tree node sets m_SelectedParentID or m_SelectedParamID, which ColorParameterGrid uses to
 * highlight and scroll the grid. The m_ChangeValueGridParameters flag is cleared while rows are
 * drawn so that dataGridViewParam_CellValueChanged ignores those writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using LandeTec;

namespace EldaNix
{
    public partial class frmOne : Form
    {
        /// <summary>
        /// Rebuilds the tree in a single pass over MenuList, then adds parameter leaves, then
        /// prunes menus left empty. A child is attached only if its parent's node already exists
        /// when the child is reached. A menu listed before its parent is dropped, and so is every
        /// descendant that needs it.
        /// </summary>
        private void DrawMenuTreeView()
        {
            treeViewMenu.BackColor = TColorTheme.ColorTheme.TreeMenuBackColor;
            treeViewMenu.Nodes.Clear();

            // The root always gets key KEY_1 and Tag 1, whatever MenuList[0].MenuID is. MenuList
            // must be non-empty or this index throws.
            TreeNode tn1 = treeViewMenu.Nodes.Add("KEY_1", mcxData.MenuList[0].Description, 10, 10);
            tn1.NodeFont = TColorTheme.ColorTheme.TreeMenuFont;
            tn1.Tag = 1;

            TreeNode[] treeNodeVector;
            TreeNode tn3 = null;
            string keyTemp = string.Empty;

            // Starts at the root's ID, so the maximum is at least 1 even when no child menu is
            // drawn.
            m_MaxMenuID = 1;

            foreach (MenuElement m in mcxData.MenuList)
            {
                // IDs of 1 or less are skipped because the root is already drawn, and no menu may
                // reuse that key.
                if (m.MenuID > 1)
                {
                    // Searches the whole tree. When several nodes share a key, the first one found
                    // becomes the parent.
                    treeNodeVector = treeViewMenu.Nodes.Find("KEY_" + m.ParentID.ToString(), true);

                    if (treeNodeVector.Length == 0)
                        continue;

                    tn1 = treeNodeVector[0];

                    keyTemp = "KEY_" + m.MenuID.ToString();

                    tn3 = tn1.Nodes.Add(keyTemp, m.Label + " - " + m.Description, 11, 11);
                    tn3.NodeFont = TColorTheme.ColorTheme.TreeMenuFont;
                    tn3.Tag = m.MenuID;
                    tn3.ToolTipText = "Level: " + m.Level.ToString();

                    // Normalizes the stored menu element itself, not just the node, so later
                    // readers of Dependence never see null.
                    if (m.Dependence == null)
                        m.Dependence = string.Empty;

                    if (m.MenuID > m_MaxMenuID)
                        m_MaxMenuID = m.MenuID;
                }
            }

            treeViewMenu.Nodes[0].Expand();

            if (!Program.HideParamOnMenuTree)
            {
                foreach (Parameter p in mcxData.ParamList)
                {
                    // ptemp supplies the status-variable flag and, for parameters with Link >= 0,
                    // the label and description shown on the node.
                    Parameter ptemp = mcxData.getParamOrLinkedParam(p);

                    if (Program.HideStatusVar && ptemp.StatusVarSelected)
                        continue;

                    // As in the menu loop, a parameter whose parent node is missing is skipped.
                    treeNodeVector = treeViewMenu.Nodes.Find("KEY_" + p.ParentID.ToString(), true);

                    if (treeNodeVector.Length == 0)
                        continue;

                    tn1 = treeNodeVector[0];

                    // The four-character prefix is what ProcedureOnSelectNode checks to tell
                    // parameter nodes from menu nodes.
                    keyTemp = "PAR_" + p.ParamID.ToString();

                    // Linked parameters use image 13 and the linked parameter's text. All others
                    // use image 12 and their own text.
                    if (p.Link >= 0)
                    {
                        tn3 = tn1.Nodes.Add(keyTemp, ptemp.Label + " - " + ptemp.Description, 13, 13);
                    }
                    else
                    {
                        tn3 = tn1.Nodes.Add(keyTemp, p.Label + " - " + p.Description, 12, 12);
                    }

                    if (tn3 != null)
                    {
                        // Stored as an int because ProcedureOnSelectNode and the pruning methods
                        // cast Tag back with (int).
                        tn3.Tag = p.ParamID;
                        tn3.NodeFont = TColorTheme.ColorTheme.TreeParamFont;
                    }
                }
            }

            // remove disabled empty menus
            RemoveEmptyMenuFromMenuTree(treeViewMenu.Nodes[0]);
        }

        /// <summary>
        /// Walks the children from last to first, recursing into each one before testing its Tag
        /// with IsMenuVisible. It stops at the first visible child, so earlier children's subtrees
        /// are not visited on that call. A node with children is colored active if a visible child
        /// was found and disabled otherwise. A leaf keeps its color.
        /// </summary>
        private void DisableMenuWithNoVisibleFromMenuTree(TreeNode node)
        {
            int countNodes = node.Nodes.Count;
            // If the loop ends without a break, vis holds the result for child 0, which was false.
            // It stays true only for a leaf, where it is not used.
            bool vis = true;

            for(int i=node.Nodes.Count-1;i>=0;i--)
            {
                DisableMenuWithNoVisibleFromMenuTree(node.Nodes[i]);

                int idmenu = (int)node.Nodes[i].Tag;
                vis = UsefulFunctions.IsMenuVisible(mcxData, idmenu);
                if (vis)
                {
                    break;
                }
            }

            if (countNodes > 0)
            {
                if (vis)
                    node.ForeColor = TColorTheme.ColorTheme.TreeMenuActiveItemColor;
                else
                    node.ForeColor = TColorTheme.ColorTheme.TreeMenuDisabledItemColor;
            }
        }

        /// <summary>
        /// Prunes post-order and from the last child back, so RemoveAt never shifts an index still
        /// to be visited. Because children are pruned first, a menu whose children all got removed
        /// becomes a leaf and can be removed in the same pass. Every leaf, menu or parameter, is
        /// tested with its own Tag.
        /// </summary>
        private void RemoveEmptyMenuFromMenuTree(TreeNode node)
        {
            for (int i = node.Nodes.Count - 1; i >= 0; i--)
            {
                RemoveEmptyMenuFromMenuTree(node.Nodes[i]);

                int idmenu = (int)node.Nodes[i].Tag;

                if ((node.Nodes[i].Nodes.Count == 0) && !UsefulFunctions.MenuHaveVariables(mcxData, idmenu))
                        node.Nodes.RemoveAt(i);
            }
        }

        /// <summary>
        /// Looks up menu nodes only, since it searches for the KEY_ prefix. Returns the first
        /// match, or null when the menu has no node, for example because it was pruned.
        /// </summary>
        private TreeNode FindSelecteNode(int keyID)
        {
            TreeNode[] treeNodeVector = treeViewMenu.Nodes.Find("KEY_" + keyID.ToString(), true);

            TreeNode tn1;
            if (treeNodeVector != null && treeNodeVector.Length > 0)
                tn1 = treeNodeVector[0];
            else
                tn1 = null;

            return tn1;
        }

        /// <summary>
        /// Routes a tree selection by key prefix. Name must be at least four characters long for
        /// Substring; every node added by DrawMenuTreeView meets this.
        /// </summary>
        private void ProcedureOnSelectNode()
        {
            var selNode = treeViewMenu.SelectedNode;
            if (selNode == null)
                return;
            if (selNode.Name.Substring(0, 4) == "KEY_")
            {
                // In online mode this first refreshes the grid data. Only when the connection is
                // ONLINE_IDLE does it also request a read of the returned parameter list.
                m_SelectedParentID = (int)selNode.Tag;

                if (_OnlineMode)
                {
                    var Params = RefreshDataGridViewData();

                    if (_OnlineMode && _curOnlineModeState == ONLINE_MODE_STATE.ONLINE_IDLE)
                    {
                        this.OemToolPartialFrmOne_commRead(Params, LIST2READ_TYPE.PARAM_GRID_LIST);
                    }
                }

                // Mode 0 highlights the group and moves the current cell to its header row.
                ColorParameterGrid(0);

                return;
            }
            else if (selNode.Name.Substring(0, 4) == "PAR_")
            {
                // Mode 1 derives the group from the parameter, highlights it and selects the
                // parameter's own row.
                m_SelectedParamID = (int)selNode.Tag;
                ColorParameterGrid(1);
                return;
            }
        }

        /// <summary>
        /// Rows with a non-positive Tag are header rows and are left alone. Each parameter row is
        /// colored as a group row or a normal row, and the selected parameter's row gets its own
        /// color on top. In online mode, the first parameter row from another group ends the method
        /// before any scrolling.
        /// </summary>
        private void ColorParameterGrid(byte mode)
        {
            int firstRowOfParent = 0;
            int selectedRow = -1;

            if (mode == 1)
            {
                Parameter p = mcxData.getParameterFromID(m_SelectedParamID);
                // The selected parameter's parent becomes the selected group, so its whole group
                // is highlighted along with it.
                m_SelectedParentID = p.ParentID;
            }

            for (int rowIndex = 0; rowIndex < dataGridViewParam.Rows.Count; rowIndex++)
            {
                int Param_id = (int)dataGridViewParam.Rows[rowIndex].Tag;
                if (Param_id > 0)
                {
                    Parameter p = mcxData.getParameterFromID(Param_id);

                    if (_OnlineMode && p.ParentID != m_SelectedParentID)
                    {
                        return;
                    }

                    if (p != null && p.ParentID == m_SelectedParentID)
                    {
                        dataGridViewParam.Rows[rowIndex].DefaultCellStyle.BackColor = TColorTheme.ColorTheme.SelectedParamGroupRowColor;

                        // firstRowOfParent stays 0 until a match is found; a match on row 0 is
                        // not recorded. Because a header row always comes first, the first
                        // parameter row is never at index 0.
                        if (firstRowOfParent == 0)
                            firstRowOfParent = rowIndex;
                    }
                    else
                        dataGridViewParam.Rows[rowIndex].DefaultCellStyle.BackColor = TColorTheme.ColorTheme.NormalParamStyle.BackColor;

                    // Applied after the group color so the selected row's color wins. selectedRow
                    // records where to move the cursor.
                    if (mode != 0 && Param_id == m_SelectedParamID)
                    {
                        dataGridViewParam.Rows[rowIndex].DefaultCellStyle.BackColor = TColorTheme.ColorTheme.SelectedParamRowColor;
                        selectedRow = rowIndex;
                    }
                }
            }

            // In group mode the target is the row just before the group's first parameter, which
            // is its header. Example: header at row 4 and first match at row 5 give selectedRow 4.
            // With no match, firstRowOfParent stays 0 and selectedRow becomes -1, so nothing
            // moves.
            if (mode == 0)
            {
                selectedRow = firstRowOfParent - 1;
            }

            if (dataGridViewParam.CurrentCell != null)
            {
                // Keeps the current column and moves to the target row only if that cell is
                // visible, then scrolls the target to the top.
                if ((selectedRow >= 0) && (dataGridViewParam[dataGridViewParam.CurrentCell.ColumnIndex, selectedRow].Visible))
                {
                    dataGridViewParam.CurrentCell = dataGridViewParam[dataGridViewParam.CurrentCell.ColumnIndex, selectedRow];
                    dataGridViewParam.FirstDisplayedScrollingRowIndex = dataGridViewParam.CurrentCell.RowIndex;
                }
            }
        }

        /// <summary>
        /// Linear scan over row Tags. Header rows carry negative tags, so a positive ParamID can
        /// match only a parameter row. Returns -1 when the parameter has no row.
        /// </summary>
        private int FindParameterRow(int ParamID)
        {
            for (int rowIndex = 0; rowIndex < dataGridViewParam.Rows.Count; rowIndex++)
            {
                int Param_id = (int)dataGridViewParam.Rows[rowIndex].Tag;

                if (Param_id == ParamID)
                    return rowIndex;
            }

            return -1;
        }

        /// <summary>
        /// numRow is one-based, matching the running row count the caller has just raised. All
        /// cells are cleared and the row is made read-only. Combo cells lose their drop-down look
        /// and check boxes get the standard style, so the row reads as a plain title bar.
        /// </summary>
        private void DrawParameterGroupRow(int numRow, string desc)
        {
            DataGridViewComboBoxCell comboCell;
            DataGridViewCheckBoxCell checkCell;

            DataGridViewRow r = dataGridViewParam.Rows[numRow - 1];

            r.DefaultCellStyle = TColorTheme.ColorTheme.ParamGridMenuRowStyle;
            r.ReadOnly = true;

            for (int cellIndex = 0; cellIndex < r.Cells.Count; cellIndex++)
                r.Cells[cellIndex].Value = null;

            // Only the description cell holds text, and it is upper-cased. A null description
            // leaves the cell empty.
            r.Cells[ColumnDescr.Index].Value = desc == null ? null : desc.ToUpper();

            comboCell = (DataGridViewComboBoxCell)r.Cells[ColumnParDecimals.Index];
            comboCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            comboCell = (DataGridViewComboBoxCell)r.Cells[COL_DATA_TYPE_ID];
            comboCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;

            comboCell = (DataGridViewComboBoxCell)r.Cells[COL_LEVEL_ID];
            comboCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            checkCell = (DataGridViewCheckBoxCell)r.Cells[COL_ENABLED_ID];
            checkCell.FlatStyle = FlatStyle.Standard;
            checkCell = (DataGridViewCheckBoxCell)r.Cells[COL_WRIT_IN_ON_ID];
            checkCell.FlatStyle = FlatStyle.Standard;
            comboCell = (DataGridViewComboBoxCell)r.Cells[COL_BROADCAST_ID];
            comboCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            checkCell = (DataGridViewCheckBoxCell)r.Cells[COL_STATUS_VAR_ID];
            checkCell.FlatStyle = FlatStyle.Standard;
            checkCell = (DataGridViewCheckBoxCell)r.Cells[COL_GATEWAY_ID];
            checkCell.FlatStyle = FlatStyle.Standard;
        }

        /// <summary>
        /// Returns the menu's description, prefixed by its parent menu's description as "Parent
        /// &gt; Menu". Example: menu 5 under menu 3 gives "Desc3 &gt; Desc5". The prefix is skipped
        /// when the parent is missing or sits at index 0, the element used as the tree root. An
        /// unknown ParentID yields an empty string.
        /// </summary>
        private string GetParamParentDescription(int ParentID)
        {
            string desc = string.Empty;
            int index=mcxData.MenuList.FindIndex(delegate(MenuElement menuItem)
            {
                
                return menuItem.MenuID == ParentID; 
            });

            if (index >= 0)
            {
                desc = mcxData.MenuList[index].Description;

                int ParentIDmenu = mcxData.MenuList[index].ParentID;

                int pr = mcxData.MenuList.FindIndex(delegate(MenuElement m)
                {
                    return (m.MenuID == ParentIDmenu);
                });

                if(pr>0)
                    desc =  mcxData.MenuList[pr].Description + " > " + desc;

               
            }

            return desc;
        }

        /// <summary>
        /// Rebuilds all columns that depend on the language list, sets per-column permissions, then
        /// rebuilds every row from ParamList and reselects the previous menu. Grid change events
        /// stay off for the whole rebuild.
        /// </summary>
        private void DrawParameterGrid()
        {
            m_ChangeValueGridParameters = false;
            dataGridViewParam.BackgroundColor = TColorTheme.ColorTheme.GridBackColor;
            dataGridViewParam.DefaultCellStyle = TColorTheme.ColorTheme.NormalParamStyle;

            ColumnEDFGroup.Visible = false;
            if (mcxData.GatewayData.EDFGroups != null && mcxData.GatewayData.EDFGroups.Count > 0)
            {
                ColumnEDFGroup.Items.Clear();
                ColumnEDFGroup.Items.Add("");
                ColumnEDFGroup.Items.AddRange(mcxData.GatewayData.EDFGroups.ToArray());
                ColumnEDFGroup.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            }

            dataGridViewParam.Columns[COL_GATEWAY_ID].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;

            // Drops columns generated by an earlier call. The decrement after RemoveAt keeps the
            // index on the column that has shifted into the removed slot.
            int intI = 0;
            for (; intI < dataGridViewParam.Columns.Count; intI++)
            {
                if (dataGridViewParam.Columns[intI].Name.StartsWith("ParamGridColumn"))
                {
                    dataGridViewParam.Columns.RemoveAt(intI);
                    intI--;
                }
            }

            // With the generated columns gone, the language block starts right after the designer
            // columns. ncol equals m_ParamFirstLanguageCol, so the check below holds whenever at
            // least one language exists.
            m_ParamFirstLanguageCol = dataGridViewParam.Columns.Count;
            int ncol = dataGridViewParam.Columns.Count;

            if (ncol < m_ParamFirstLanguageCol + 2 * mcxData.LanguageList.Count)
            {
                // Adds two columns per language. Example: three languages give six columns, three
                // for descriptions followed by three for enum lists.
                for (int i = 0; i < (2 * mcxData.LanguageList.Count) - (ncol - m_ParamFirstLanguageCol); i++)
                {
                    DataGridViewColumn cl = new DataGridViewTextBoxColumn();
                    cl.Name = "ParamGridColumn" + (ncol + 1 + i).ToString();
                    cl.HeaderText = "Column" + (ncol + 1 + i).ToString();
                    cl.SortMode = DataGridViewColumnSortMode.NotSortable;
                    cl.Resizable = DataGridViewTriState.True;
                    cl.Width = 230;
                    dataGridViewParam.Columns.Add(cl);
                }
            }

            for (int n = 0; n < mcxData.LanguageList.Count; n++)
            {
                dataGridViewParam.Columns[m_ParamFirstLanguageCol + n].HeaderText = mcxData.LanguageList[n].Name;
                dataGridViewParam.Columns[m_ParamFirstLanguageCol + n].Visible = Program.GlobalConfig.ShowMLColumn;

                // Enum-list language columns come after all description columns and always start
                // hidden.
                dataGridViewParam.Columns[m_ParamFirstLanguageCol + mcxData.LanguageList.Count + n].HeaderText = ColumnEnumList.HeaderText + " - " + mcxData.LanguageList[n].Name;
                dataGridViewParam.Columns[m_ParamFirstLanguageCol + mcxData.LanguageList.Count + n].Visible = false;
            }

            ColumnModbusAddr.ReadOnly = true;
            // Modbus addresses are editable only at permission level 4 and only when the data
            // allows it. Functionality and variable-name columns also require level 4.
            if (m_PermissionLevel == 4 && mcxData.ParameterModbusAddressEditable)
                ColumnModbusAddr.ReadOnly = false;

            ColumnFunctionality.ReadOnly = (m_PermissionLevel == 4) ? false : true;
            ColumnVarName.ReadOnly = (m_PermissionLevel == 4) ? false : true;

            DataGridViewComboBoxColumn combo;

            // The combo items must be set before DrawSingleParameter picks values with
            // Items[p.Level].
            combo = (DataGridViewComboBoxColumn)dataGridViewParam.Columns[COL_LEVEL_ID];
            LevelEnum.SetComboBoxColumn(combo, mcxData.ApplicationType);

            combo = (DataGridViewComboBoxColumn)dataGridViewParam.Columns[COL_DATA_TYPE_ID];
            TypeEnum.SetComboBoxColumn(combo);

            m_MaxParamID = 0;
            int iGriglie = 0;
            // Rows are rebuilt from zero, one RowCount step at a time, so each new row is the last
            // one. The current cell is cleared first: Mono throws leaving a cell in a removed row.
            dataGridViewParam.CurrentCell = null;
            dataGridViewParam.RowCount = iGriglie;
            int oldParentId = 0;

            for (int iLettura = 0; iLettura < mcxData.ParamList.Count; iLettura++)
            {
                Parameter p = mcxData.ParamList[iLettura];

                // Status variables are hidden from the grid only offline. Online, they are drawn
                // even when HideStatusVar is set.
                if (Program.HideStatusVar && mcxData.getParamOrLinkedParam(p).StatusVarSelected)
                    if (!_OnlineMode)
                    continue;

                // A header row is added every time ParentID differs from the previous drawn
                // parameter. Parameters must be contiguous per parent, or one group gets several
                // headers. Because oldParentId starts at 0, leading parameters with ParentID 0 get
                // no header.
                if (p.ParentID != oldParentId)
                {
                    iGriglie = iGriglie + 1;
                    dataGridViewParam.RowCount = iGriglie;
                    // The negative tag is what ColorParameterGrid and FindParameterRow use to tell
                    // header rows from parameter rows.
                    dataGridViewParam.Rows[iGriglie - 1].Tag = -p.ParentID;
                    dataGridViewParam.Rows[iGriglie - 1].Height = 18;

                    // iGriglie is passed one-based because DrawParameterGroupRow subtracts 1.
                    DrawParameterGroupRow(iGriglie, GetParamParentDescription(p.ParentID));

                    oldParentId = p.ParentID;
                }

                iGriglie++;
                dataGridViewParam.RowCount = iGriglie;

                DataGridViewRow r = dataGridViewParam.Rows[iGriglie - 1];

                r.Tag = p.ParamID;

                if (p.ParamID > m_MaxParamID)
                    m_MaxParamID = p.ParamID;

                DrawSingleParameter(r, p);
            }

            // Reselecting the last menu reruns ProcedureOnSelectNode. That re-highlights the group
            // and, when online and idle, requests a fresh read.
            if (m_SelectedParentID > 0)
            {
                TreeNode t = FindSelecteNode(m_SelectedParentID);
                if (t != null)
                {
                    treeViewMenu.SelectedNode = t;
                    treeViewMenu.SelectedNode.Expand();
                    ProcedureOnSelectNode();
                }
            }

            // Autosizing was turned off while rows were filled and is turned back on only once all
            // rows exist.
            if (mcxData.GatewayData.EDFGroups != null && mcxData.GatewayData.EDFGroups.Count > 0)
                ColumnEDFGroup.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;

            m_ChangeValueGridParameters = true;
        }

        private void DrawSingleParameter(DataGridViewRow row, Parameter p)
        {
           DrawSingleParameter(row, p, false);
        }

        /// <summary>
        /// Saves the change-event flag, then sets it from forceGridValueChangeEvent so that these
        /// writes do or do not reach dataGridViewParam_CellValueChanged. The saved value is
        /// restored at the end. When a linked parameter exists, that parameter's data is shown and
        /// normalized instead of p's own, and the whole row is locked.
        /// </summary>
        private void DrawSingleParameter(DataGridViewRow row, Parameter p, bool forceGridValueChangeEvent)
        {
            bool locChangeValueGrid = m_ChangeValueGridParameters;

            if(forceGridValueChangeEvent)
            {
                 m_ChangeValueGridParameters = true;
            }
            else
            {
                m_ChangeValueGridParameters = false;
            }


            DataGridViewComboBoxCell comboCell;
            DataGridViewCheckBoxCell checkCell;

            Parameter plink = mcxData.getLinkedParameter(p);
            if (plink != null)
            {
                p = plink;
            }

            row.Cells[ColumnLabel.Index].Value = p.Label;
            row.Cells[ColumnDescr.Index].Value = p.Description;


            // Normalizes TextValues on the parameter object itself: null and "void" both become an
            // empty string. A non-empty result means the parameter is an enumeration.
            if (p.TextValues != null)
            {
                if (p.TextValues.Trim() == "void")
                    p.TextValues = "";
            }
            else
                p.TextValues = "";

            bool isEnumList = !string.IsNullOrEmpty(p.TextValues);

            row.Cells[ColumnParMin.Index].ReadOnly = ColumnParMin.ReadOnly || isEnumList;
            row.Cells[ColumnParMax.Index].ReadOnly = ColumnParMax.ReadOnly || isEnumList;
            // Enumerations have no numeric range, so Min and Max are blanked and made read-only.
            if (isEnumList)
            {
                row.Cells[ColumnParMin.Index].Value = null;
                row.Cells[ColumnParMax.Index].Value = null;
            }
            else
            {
                row.Cells[ColumnParMin.Index].Value = FormatParameterValue(p.Min, p.Decimals);
                row.Cells[ColumnParMax.Index].Value = FormatParameterValue(p.Max, p.Decimals);
            }

            List<ParamTextValue> pl = Conversion.SplitEnumList(p.TextValues);
            if (pl != null && pl.Count>0 )
            {

                // The default is parsed as a float and truncated to an index. Example: a default
                // of "2" with an entry whose StartIndex is 2 and text "Off" shows "2 = Off". An
                // index with no entry shows just the number.
                int panelind = (int)Convert.ToSingle(p.DefaultValue);
                var x = pl.Find(delegate (ParamTextValue pp)
                {
                    return (pp.StartIndex == panelind);
                });
                if (x != null)
                    row.Cells[ColumnValue.Index].Value = x.StartIndex.ToString() + " = " + x.TextValue;
                else
                    row.Cells[ColumnValue.Index].Value = panelind.ToString() ?? "";


                panelind = (int)Convert.ToSingle(p.OEMToolDefaultValue);
                x = pl.Find(delegate (ParamTextValue pp)
                {
                    return (pp.StartIndex == panelind);
                });
                if (x != null)
                    row.Cells[OEMToolDefaultValueColumn.Index].Value = x.StartIndex.ToString() + " = " + x.TextValue;
                else
                    row.Cells[OEMToolDefaultValueColumn.Index].Value = panelind.ToString() ?? "";
            }
            else
            {
                row.Cells[ColumnValue.Index].Value = FormatParameterValue(p.DefaultValue, p.Decimals);
                row.Cells[OEMToolDefaultValueColumn.Index].Value = FormatParameterValue(p.OEMToolDefaultValue, p.Decimals);
            }

            // Only Link == -1 draws the values in the normal color. Any other link value dims
            // them.
            if (p.Link == -1)
            {
                row.Cells[ColumnValue.Index].Style.ForeColor = TColorTheme.ColorTheme.NormalParamStyle.ForeColor;
                row.Cells[OEMToolDefaultValueColumn.Index].Style.ForeColor = TColorTheme.ColorTheme.NormalParamStyle.ForeColor;
            }
            else
            {
                row.Cells[ColumnValue.Index].Style.ForeColor = TColorTheme.ColorTheme.DisabledParamStyle.ForeColor;
                row.Cells[OEMToolDefaultValueColumn.Index].Style.ForeColor = TColorTheme.ColorTheme.DisabledParamStyle.ForeColor;
            }

            row.Cells[AvoidBackupColumn.Index].Value = p.AvoidBackup;
            row.Cells[ColumnUnit.Index].Value = p.Unit;

            comboCell = (DataGridViewComboBoxCell)row.Cells[ColumnParDecimals.Index];
            // Decimals, Level and Broadcast are used directly as item positions, so each must be
            // within its combo's item count.
            comboCell.Value = comboCell.Items[p.Decimals];

            comboCell = (DataGridViewComboBoxCell)row.Cells[COL_LEVEL_ID];
            comboCell.Value = comboCell.Items[p.Level];

            checkCell = (DataGridViewCheckBoxCell)row.Cells[COL_ENABLED_ID];
            checkCell.Value = p.Enabled;
            if (p.EnablingLocked)
            {
                checkCell.ReadOnly = true;
                checkCell.ToolTipText = "This can't be changed.";
            }
            else
            {
                checkCell.ReadOnly = false;
                checkCell.ToolTipText = "";
            }

            row.Cells[COL_WRIT_IN_ON_ID].Value = p.WritebleInOn;
            // WritebleInOn is editable only when the level's read/write code is 0. Otherwise it is
            // locked with a read-only tooltip.
            if (LevelEnum.GetItemRW(p.Level) == 0)
            {
                row.Cells[COL_WRIT_IN_ON_ID].ReadOnly = false;
                row.Cells[COL_WRIT_IN_ON_ID].ToolTipText = "";
            }
            else
            {
                row.Cells[COL_WRIT_IN_ON_ID].ReadOnly = true;
                row.Cells[COL_WRIT_IN_ON_ID].ToolTipText = "This is a read-only variable.";
            }

            if (p.Visibility != null)
            {
                if (p.Visibility.Trim() == "void")
                    p.Visibility = "";
            }
            else
            {
                p.Visibility = "";
            }

            string visivilitaTradotta = string.Empty;

            // The rule is translated into readable text by TranslateRule. When the rule is empty,
            // the cell is not written at all.
            if (p.Visibility != string.Empty)
            {
                bool visibleV = ConversionBasic.TranslateRule(mcxData.ParamList, p.Visibility, 1, ref visivilitaTradotta);
                row.Cells[COL_VISIB_ID].Value = visivilitaTradotta;
            }

            row.Cells[ColumnEnumList.Index].Value = p.TextValues;

            comboCell = (DataGridViewComboBoxCell)row.Cells[COL_BROADCAST_ID];
            comboCell.Value = comboCell.Items[p.Broadcast];

            row.Cells[COL_NOTES_ID].Value = p.Notes;

            // Zero or negative Modbus indices are shown as "...".
            if (p.ModbusIndex > 0)
                row.Cells[ColumnModbusAddr.Index].Value = p.ModbusIndex.ToString();
            else
                row.Cells[ColumnModbusAddr.Index].Value = "...";

            row.Cells[COL_STATUS_VAR_ID].Value = p.StatusVarSelected;
            row.Cells[COL_DATA_TYPE_ID].Value = p.VarType;
            // Data type is locked and dimmed when the parameter is not a status variable. Nothing
            // here unlocks it again when the flag is set.
            if (!p.StatusVarSelected)
            {
                row.Cells[COL_DATA_TYPE_ID].ReadOnly = true;
                row.Cells[COL_DATA_TYPE_ID].Style.ForeColor = TColorTheme.ColorTheme.DisabledParamStyle.ForeColor;
            }

            row.Cells[COL_GATEWAY_ID].Value = p.GatewaySelected;
            if (p.Dependence == null)
                p.Dependence = string.Empty;
            row.Cells[ColumnFunctionality.Index].Value = p.Dependence;
            row.Cells[ColumnVarName.Index].Value = p.VariableName;

            // Each language column falls back to the base description when no translation exists
            // at that position.
            for (int i = 0; i < mcxData.LanguageList.Count; i++)
            {
                if (p.LanguageDescriptionList.Count > i)
                    row.Cells[m_ParamFirstLanguageCol + i].Value = p.LanguageDescriptionList[i].Description;
                else
                    row.Cells[m_ParamFirstLanguageCol + i].Value = p.Description;
            }

            // Enum-list language columns fall back to the base TextValues in the same way.
            for (int i = 0; i < mcxData.LanguageList.Count; i++)
            {
                if (p.LanguageTextValueList != null && p.LanguageTextValueList.Count > i)
                    row.Cells[m_ParamFirstLanguageCol + mcxData.LanguageList.Count + i].Value = p.LanguageTextValueList[i].Description;
                else
                    row.Cells[m_ParamFirstLanguageCol + mcxData.LanguageList.Count + i].Value = p.TextValues;
            }

            // A row that shows a linked parameter is made fully read-only and dimmed.
            if (plink != null)
            {
                for (int i = 0; i < dataGridViewParam.ColumnCount; i++)
                {
                    row.Cells[i].ReadOnly = true;
                    row.Cells[i].Style.ForeColor = TColorTheme.ColorTheme.DisabledParamStyle.ForeColor;
                }
            }

            // A group name missing from the gateway's EDF list is cleared on the parameter, so the
            // combo never receives a value outside its items.
            if (p.EDFGroup != null && p.EDFGroup != "")
            {
                if (mcxData.GatewayData.EDFGroups != null && mcxData.GatewayData.EDFGroups.IndexOf(p.EDFGroup) < 0)
                    p.EDFGroup = null;
            }
            row.Cells[ColumnEDFGroup.Index].Value = (p.EDFGroup == null ? "" : p.EDFGroup);

            if (p.EDFGroup != null && p.EDFGroup != "")
            {
                if (mcxData.GatewayData.EDFGroups != null && mcxData.GatewayData.EDFGroups.IndexOf(p.EDFGroup) < 0)
                    p.EDFGroup = null;
            }
            row.Cells[ColumnEDFGroup.Index].Value = (p.EDFGroup == null ? "" : p.EDFGroup);

            // The history check box is ticked for any AutoHistoryMode above zero.
            row.Cells[ColumnHistory.Index].Value = (p.AutoHistoryMode > 0);
            row.Cells[ColumnEDFRO.Index].Value = p.EDFForceRO;
            row.Cells[ColumnEDFXmlTag.Index].Value = p.EDFXmlTag;
            row.Cells[ColumnEDFAppMode.Index].Value = p.EDFAppMode;

            m_ChangeValueGridParameters = locChangeValueGrid;
        }

        /// <summary>
        /// Lets the user choose the visible grid columns, then stores the resulting hidden-column
        /// set in the global configuration.
        /// </summary>
        private void mnuShowHideColumn_Click(object sender, EventArgs e)
        {
            ShowHideColumnParamGridForm.OpenForm(this.dataGridViewParam);
            Program.GlobalConfig.ParamsHiddenColumns = ShowHideColumnParamGridForm.HiddenColumns;
        }
        // Start TREE and  GRID for DATASTRING
        #region

        private void DrawAppStringsGrid()
        {
            // The string grid has three fixed columns (code, name, variable name) and then one
            // column per language. Columns are added or removed so their count matches the
            // language list.
            int iGriglie = 0;
            dataGridViewAppStrings.BackgroundColor = TColorTheme.ColorTheme.GridBackColor;

            m_ChangeValueGridStrings = false;


            #region Add Language

            DataGridViewColumn cl;
            int ncol = dataGridViewAppStrings.Columns.Count;
            if (ncol < 3 + mcxData.LanguageList.Count)
            {
                // New columns are named StringColumn(k+1), where k is the column's position. The
                // removal branch relies on this naming.
                for (int i = 0; i < mcxData.LanguageList.Count - (ncol - 3); i++)
                {
                    cl = new DataGridViewTextBoxColumn();
                    cl.Name = "StringColumn" + (ncol + 1 + i).ToString();
                    cl.HeaderText = "Column" + (ncol + 1 + i).ToString();
                    cl.SortMode = DataGridViewColumnSortMode.NotSortable;
                    cl.Resizable = DataGridViewTriState.True;
                    cl.Width = 230;
                    dataGridViewAppStrings.Columns.Add(cl);
                }
            }
            else if (ncol > 3 + mcxData.LanguageList.Count)
            {
                // Removes names from StringColumn(4 + language count) upward. Example: one
                // language and six columns removes StringColumn5 and StringColumn6.
                for (int i = 0; i < ncol - (3 + mcxData.LanguageList.Count); i++)
                {
                    dataGridViewAppStrings.Columns.Remove("StringColumn" + (4 + mcxData.LanguageList.Count + i).ToString());
                }
            }

            for (int i = 0; i < mcxData.LanguageList.Count; i++)
            {
                dataGridViewAppStrings.Columns[3 + i].HeaderText = mcxData.LanguageList[i].Name;
                dataGridViewAppStrings.Columns[3 + i].Visible = Program.GlobalConfig.ShowMLColumn;
            }
            #endregion

            // Setting RowCount to zero clears the old rows. Rows are then added one at a time, so
            // the new row is always the last.
            dataGridViewAppStrings.RowCount = iGriglie;

            foreach (DescriptionStructure da in mcxData.GeneralStringsInstance.AppStringList)
            {
                iGriglie = iGriglie + 1;
                dataGridViewAppStrings.RowCount = iGriglie;

                dataGridViewAppStrings[0, iGriglie - 1].Value = da.CodeID.ToString();
                dataGridViewAppStrings[1, iGriglie - 1].Value = da.Name;
                dataGridViewAppStrings[2, iGriglie - 1].Value = da.VariableName;

                for (int i = 0; i < mcxData.LanguageList.Count; i++)
                {
                    if (i < da.LanguageDescriptionList.Count)
                        dataGridViewAppStrings[3 + i, iGriglie - 1].Value = da.LanguageDescriptionList[i].Description;
                    else
                        dataGridViewAppStrings[3 + i, iGriglie - 1].Value = string.Empty;
                }
            }

            // Puts the cursor on the first string's name cell, but only when there is at least one
            // row.
            if (iGriglie > 0)
                dataGridViewAppStrings.CurrentCell = dataGridViewAppStrings[1, 0];
            
            m_ChangeValueGridStrings = true;
        }

        #endregion


        // Start TREE and  GRID for PI
        #region
        private void dataGridViewParam_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!m_ChangeValueGridParameters)
                return;
            // EndEdit can raise CellValueChanged again. The flag is cleared around it and the
            // handler, so this handler does not re-enter and the redrawn value stays.
            m_ChangeValueGridParameters = false;
            dataGridViewParam.EndEdit();
            // The row and column come straight from the event. The false argument is passed on
            // unchanged to the handler.
            dataGridViewParam_CellValueChanged_Handler(e.RowIndex, e.ColumnIndex, false);
            m_ChangeValueGridParameters = true;
        }
        #endregion

        /// <summary>
        /// Rebuilds one language column per entry in the language list on grd and fills it from
        /// iofunct. Row i is read from iofunct[i], so the list needs at least as many entries as
        /// the grid has rows, in the same order. Column 1 shows the description in the current
        /// language.
        /// </summary>
        private void UpdateVIOMultilanguageColumn(DataGridView grd, List<IOFunction> iofunct)
        {
            int col = grd.Columns.Count - 1;
            // Removes MLDescriptionColumn_ columns from the right end only, stopping at the first
            // column with another name. Column 0 is never removed.
            while (col > 0)
            {
                if (grd.Columns[col].Name.StartsWith("MLDescriptionColumn_"))
                    grd.Columns.RemoveAt(col);
                else
                    break;

                col--;
            }

            col = 0;

            for (; col < mcxData.LanguageList.Count; col++)
            {
                DataGridViewColumn cl = new DataGridViewTextBoxColumn();
                cl.Name = "MLDescriptionColumn_" + col.ToString();
                cl.HeaderText = mcxData.LanguageList[col].Name;
                cl.SortMode = DataGridViewColumnSortMode.NotSortable;
                cl.Resizable = DataGridViewTriState.True;
                cl.Width = 230;
                cl.Visible= Program.GlobalConfig.ShowMLColumn;
                grd.Columns.Add(cl);
            }

            int nameColumnDef = 1;

            col = 0;
            for (; col < grd.Rows.Count; col++)
            {
                DataGridViewRow r = grd.Rows[col];

                // Column 1 is overwritten only when a description exists for the current language.
                // Otherwise it keeps its value.
                if (m_CurrentDescriptionLanguage < iofunct[col].LanguageDescriptionList.Count)
                    r.Cells[nameColumnDef].Value = iofunct[col].LanguageDescriptionList[m_CurrentDescriptionLanguage].Description;

                for (int i = 0; i < iofunct[col].LanguageDescriptionList.Count; i++)
                    r.Cells["MLDescriptionColumn_" + i.ToString()].Value = iofunct[col].LanguageDescriptionList[i].Description;
            }

            // Removing before adding keeps a single subscription however often this method runs.
            grd.CellEndEdit -= VIOMultilanguage_CellEndEdit;
            grd.CellEndEdit += VIOMultilanguage_CellEndEdit;
        }

        /// <summary>
        /// Keeps the main description column and the current language's column in step. An edit in
        /// a column whose name ends in "GridDescriptionColumn" is copied to the current-language
        /// column, and an edit in that language column is copied back to cell 1.
        /// </summary>
        private void VIOMultilanguage_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView grd = (DataGridView)sender;

            string newDescription = (string)grd.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;

            if (grd.Columns[e.ColumnIndex].Name.EndsWith("GridDescriptionColumn"))
            {
                grd.Rows[e.RowIndex].Cells["MLDescriptionColumn_" + m_CurrentDescriptionLanguage.ToString()].Value = newDescription;
            }
            else if (grd.Columns[e.ColumnIndex].Name == "MLDescriptionColumn_" + m_CurrentDescriptionLanguage.ToString())
            {
                grd.Rows[e.RowIndex].Cells[1].Value = newDescription;
            }
        }

    }
}
