/*
 * Handles the context-menu commands of the menu tree and of the four IO function grids by editing
 * the in-memory lists in mcxData. Tree nodes are named with a four-character prefix followed by a
 * numeric ID: KEY_ for menus and PAR_ for parameters. A menu node's Tag holds the menu ID that
 * children use as their ParentID. A menu node holds either submenus or parameters, and the add
 * handlers refuse to mix the two. Tree add, edit and remove handlers change MenuList or ParamList
 * first and then rebuild the views with DrawMenuTreeView, plus DrawParameterGrid when parameters
 * change. Grid handlers pick the DI, AI, DO or AO grid from tab index 3 to 6, and copy and paste
 * share the p_RowToCopy field.
 */
using System;
using System.Collections.Generic;

using System.ComponentModel;
using System.Windows.Forms;



namespace EldaNix
{
    /// <summary>
    /// Description of frmOne.
    /// </summary>
    public partial class frmOne : System.Windows.Forms.Form
    {
        /// <summary>
        /// Function to add a new menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>     
        void toolStripMenuItemAddMenu_Click(object sender, EventArgs e)
        {
            // Adds a sibling of the selected menu. The new element takes the selected menu's
            // ParentID and is inserted at the selected menu's list position, so it lands just
            // before it in MenuList.
            LanguageDescription langElem;

            // Get the selected node
            TreeNode appNode = treeViewMenu.SelectedNode;
            // With no node selected, the command does nothing.
            if(appNode == null) return;
                                   
            // The node named KEY_1 accepts only submenus, so a sibling menu is refused here with a
            // warning.
            if (appNode.Name == "KEY_1")
            {
                MessageBox.Show("Here you can add only a submenu!", "Attention!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // A menu cannot be placed beside a parameter, so parameter nodes are refused.
            if (appNode.Name.Substring(0, 4) == "PAR_")
            {
                MessageBox.Show("Here you can not add a menu!", "Attention!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The Tag of a menu node holds its MenuID. The list position found here is both the
            // source of ParentID and the insertion point.
            int tmpIndex = FindMenuIndex((int)appNode.Tag);

            // The new ID is one above m_MaxMenuID; this handler does not update m_MaxMenuID
            // itself.
            int newMenuID = m_MaxMenuID + 1;

            // Open the form to add a new menu element
            frmMenu fMenu = new frmMenu(newMenuID, mcxData, m_PermissionLevel);
            // MenuList changes only when the dialog returns OK; any other result leaves the data
            // as it was.
            DialogResult menuReply = fMenu.ShowDialog(this);
            if (menuReply == DialogResult.OK)
            {
                MenuElement newMenu = new MenuElement();
                newMenu.MenuID = newMenuID;
                newMenu.ParentID = mcxData.MenuList[tmpIndex].ParentID;
                // Get form properties
                newMenu.Label = fMenu.Label;
                newMenu.Description = fMenu.Description;
                newMenu.OutCodeID = fMenu.OutCode;
                newMenu.OutCodeRef = fMenu.OutCodeRef;
                newMenu.Level = fMenu.Level;
                newMenu.Dependence = fMenu.Dependence;
                newMenu.VariableName = fMenu.VariableName;
                newMenu.Enabled = fMenu.MenuEnabled;
                // The list is cleared before the loop so it ends with exactly one entry per
                // language. Position lang is used in step for LanguageList, GetLanguageCode and
                // fMenu.LangDesc, so entry lang gets the code for that position and the text the
                // dialog holds at the same index.
                newMenu.LanguageDescriptionList.Clear();
                for (int lang = 0; lang < mcxData.LanguageList.Count; lang++)
                {
                    langElem = new LanguageDescription();
                    langElem.LanguageID = GetLanguageCode(lang);
                    langElem.Description = fMenu.LangDesc[lang];
                    newMenu.LanguageDescriptionList.Add(langElem);
                }

                // Insert shifts the selected menu and every later element one place down. For
                // example, with the selected menu at index 4, the new menu becomes index 4 and the
                // old one index 5. The tree is then rebuilt from MenuList.
                mcxData.MenuList.Insert(tmpIndex, newMenu);
                DrawMenuTreeView();
            }

        }

        /// <summary>
        /// Function to add a new submenu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void toolStripMenuItemAddSubMenu_Click(object sender, EventArgs e)
        {
            // Adds a child menu under the selected node. Its ParentID is the selected node's Tag,
            // and it is appended to MenuList rather than inserted.
            LanguageDescription langElem;

            // Get the selected node
            TreeNode appNode = treeViewMenu.SelectedNode;
            if(appNode == null)return;

            // Parameter nodes cannot take a submenu.
            if (appNode.Name.Substring(0, 4) == "PAR_")
            {
                MessageBox.Show("Here you can not add a menu!", "Attention!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // A menu that already holds parameters cannot also hold submenus. This is the
            // counterpart of the submenu check in the parameter add handlers.
            if (IsNodeWithParameterSubNodes(appNode))
            {
                MessageBox.Show("Here you can not add a menu!", "Attention!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Same ID rule as the sibling add: one above m_MaxMenuID, which is not updated here.
            int newMenuID = m_MaxMenuID + 1;

            // Open the form to add a new menu element
            frmMenu fMenu = new frmMenu(newMenuID, mcxData, m_PermissionLevel);
            DialogResult menuReply = fMenu.ShowDialog(this);
            if (menuReply == DialogResult.OK)
            {
                MenuElement newMenu = new MenuElement();
                newMenu.MenuID = newMenuID;
                // The selected node becomes the parent, unlike the sibling add, which copies the
                // selected menu's ParentID.
                newMenu.ParentID = (int)appNode.Tag;

                // Get form properties
                newMenu.Label = fMenu.Label;
                newMenu.Description = fMenu.Description;
                newMenu.OutCodeID = fMenu.OutCode;
                newMenu.OutCodeRef = fMenu.OutCodeRef;
                newMenu.Level = fMenu.Level;
                newMenu.Dependence = fMenu.Dependence;
                newMenu.VariableName = fMenu.VariableName;
                newMenu.Enabled = fMenu.MenuEnabled;
                newMenu.LanguageDescriptionList.Clear();
                for (int lang = 0; lang < mcxData.LanguageList.Count; lang++)
                {
                    langElem = new LanguageDescription();
                    langElem.LanguageID = GetLanguageCode(lang);
                    langElem.Description = fMenu.LangDesc[lang];
                    newMenu.LanguageDescriptionList.Add(langElem);
                }

                // Appended at the end, so the new submenu follows every existing element of
                // MenuList.
                mcxData.MenuList.Add(newMenu);
                DrawMenuTreeView();
            }

        }

        /// <summary>
        /// Function to edit a menu element with right click on menu name
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void toolStripMenuItemEditMenu_Click(object sender, EventArgs e)
        {
            // Edits a menu in place. The element found by the ID in the node name is passed to the
            // dialog, updated from the dialog's properties on OK, and written back to the same
            // list index.
            LanguageDescription langElem;

            // Get the selected node
            TreeNode appNode = treeViewMenu.SelectedNode;
            if(appNode == null) return;

            // Parameter nodes are ignored silently here, unlike in the add handlers, which warn.
            if (appNode.Name.Substring(0, 4) == "PAR_") return;

            // The node name is a four-character prefix followed by the numeric ID; for example,
            // KEY_12 gives 12.
            int selectedID = Convert.ToInt32(appNode.Name.Substring(4));
            //naviga il vettore per ottenere l'indice tecnico corrispondente
            int tmpIndex = mcxData.MenuList.FindIndex(delegate (MenuElement bk) { return bk.MenuID == selectedID; });

            // Copy the selected menu into the temporary structure
            MenuElement newMenu = mcxData.MenuList[tmpIndex];

            // Open the form to edit the menu element
            frmMenu fMenu = new frmMenu(selectedID, true, newMenu, mcxData, m_PermissionLevel);
            // The dialog shows visibility rules only when the application type is mApGeneric.
            fMenu.ShowVisibilityRules = mcxData.ApplicationType == (int)MCXApplicationType.mApGeneric;


            DialogResult menuReply = fMenu.ShowDialog(this);
            // None of the element's fields are assigned unless the dialog returns OK.
            if (menuReply == DialogResult.OK)
            {
                // Get form properties
                newMenu.Label = fMenu.Label;
                newMenu.Description = fMenu.Description;
                newMenu.OutCodeID = fMenu.OutCode;
                newMenu.OutCodeRef = fMenu.OutCodeRef;
                newMenu.Level = fMenu.Level;
                newMenu.Dependence = fMenu.Dependence;
                newMenu.VariableName = fMenu.VariableName;

                string tmpString = string.Empty;

                // The rule text is standardized, then translated against ParamList into tmpString.
                // An empty translation is stored as null, so the menu has no visibility string.
                string visibility = fMenu.Visibility;
                visibility = ConversionBasic.StandardizeRule(visibility);
                bool visOk = ConversionBasic.TranslateRule(mcxData.ParamList, visibility, 0, ref tmpString);

                if (tmpString == "") newMenu.Visibility = null;
                else newMenu.Visibility = tmpString;

                newMenu.Enabled = fMenu.MenuEnabled;
                // The language descriptions are rebuilt from scratch from the dialog, one per
                // language, in the same order as in the add handlers.
                newMenu.LanguageDescriptionList.Clear();
                for (int lang = 0; lang < mcxData.LanguageList.Count; lang++)
                {
                    langElem = new LanguageDescription();
                    langElem.LanguageID = GetLanguageCode(lang);
                    langElem.Description = fMenu.LangDesc[lang];
                    newMenu.LanguageDescriptionList.Add(langElem);
                }

                // Writes back to the index found before the dialog opened; the index is not looked
                // up again.
                mcxData.MenuList[tmpIndex] = newMenu;
                DrawMenuTreeView();

            }

        }

        /// <summary>
        /// Function to add a new parameter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        void toolStripMenuItemAddParam_Click(object sender, EventArgs e)
        {
            // -1 means no position has been chosen yet. It is set when a parameter node is
            // selected and otherwise computed after the dialog.
            int insertIndex = -1;
            // Get the selected node
            TreeNode appNode = treeViewMenu.SelectedNode;
            if(appNode == null) return;

            // When a parameter is selected, the new one is inserted at that parameter's list
            // index, just before it. The parent menu node is used from here on, so the new
            // parameter becomes its sibling.
            if (appNode.Name.Substring(0, 4) == "PAR_")
            {
                insertIndex = FindParameterIndex(Convert.ToInt32(appNode.Name.Substring(4)));
                appNode = appNode.Parent;

            }

            // Mode 0 makes the check warn that a parameter cannot go under a menu that has
            // submenus.
            if (IsNodeWithMenuSubNodes(appNode, 0)) return;

            // The new ID is one above m_MaxParamID; this handler does not update m_MaxParamID.
            int newParamID = m_MaxParamID + 1;

            // Open the form to add a new parameter
            frmParam fParam = new frmParam(newParamID);

            // ParamList changes only when the dialog returns OK.
            DialogResult paramReply = fParam.ShowDialog(this);
            if (paramReply == DialogResult.OK)
            {
                Parameter tmpPar = new Parameter();
                tmpPar.ParamID = newParamID;
                tmpPar.ParentID = (int)appNode.Tag;
                // Get form properties
                tmpPar.Label = fParam.Label;
                tmpPar.Description = fParam.Description;

                // Min and Max pass through CheckParameterValue before being stored, while
                // DefaultValue is taken as entered.
                tmpPar.Min = CheckParameterValue(fParam.Min);

                tmpPar.Max = CheckParameterValue(fParam.Max);

                tmpPar.DefaultValue = fParam.DefaultValue;
                tmpPar.Unit = fParam.Unit;
                tmpPar.Decimals = fParam.Decimals;

                tmpPar.Level = fParam.Level;
                tmpPar.Enabled = fParam.ParamEnabled;
                tmpPar.RW = fParam.RW;

                // Unlike in the menu editor, an empty visibility skips translation and is stored
                // as string.Empty rather than null. A non-empty rule is standardized and
                // translated against ParamList.
                string tmpString = string.Empty;
                string visibility = fParam.Visibility;
                    if (visibility != string.Empty)
                    {
                        visibility = ConversionBasic.StandardizeRule(visibility);
                        bool visOk = ConversionBasic.TranslateRule(mcxData.ParamList, visibility, 0, ref tmpString);

                    }
                tmpPar.Visibility = tmpString;
                tmpPar.TextValues = fParam.TextValues;
                tmpPar.VariableName = fParam.VariableName;
                tmpPar.Notes = fParam.ParamNote;
                // The dialog supplies one Description and one TextValues text, so every language
                // gets the same Description here and, in the next loop, the same TextValues.
                LanguageDescription langElem;
                for (int lang = 0; lang < mcxData.LanguageList.Count; lang++)
                {
                    langElem = new LanguageDescription();
                    langElem.LanguageID = GetLanguageCode(lang);
                    langElem.Description = tmpPar.Description;
                    tmpPar.LanguageDescriptionList.Add(langElem);
                }
                for (int lang = 0; lang < mcxData.LanguageList.Count; lang++)
                {
                    langElem = new LanguageDescription();
                    langElem.LanguageID = GetLanguageCode(lang);
                    langElem.Description = tmpPar.TextValues;
                    tmpPar.LanguageTextValueList.Add(langElem);
                }

                // Without a selected parameter, the position is just after the last parameter of
                // the same parent. When that parent has none, the position is derived from the
                // tree.
                if (insertIndex < 0)
                    insertIndex = CalculateParameterIndex(tmpPar.ParentID);

                // A non-positive ModbusIndex is set to one above the value
                // FindNextAvailableModbusAddress returns for the parameter's StatusVarSelected
                // setting; for example, a return of 40 gives 41.
                if (tmpPar.ModbusIndex <= 0)
                {
                    int maxIndex = FindNextAvailableModbusAddress(tmpPar.StatusVarSelected);

                    tmpPar.ModbusIndex = (maxIndex + 1);
                }


                // Insert shifts later parameters down by one. Both the tree and the parameter grid
                // are then redrawn from the lists.
                mcxData.ParamList.Insert(insertIndex, tmpPar);
                DrawMenuTreeView();
                DrawParameterGrid();
            }

        }

        void toolStripMenuItemAddParamLink_Click(object sender, EventArgs e)
        {
            // Adds a link entry: a new parameter that carries only its own ID, its parent, and
            // Link set to the chosen parameter's ParamID. It is placed by the same position rules
            // as a plain parameter add.
            int insertIndex = -1;

            // Get the selected node
            TreeNode appNode = treeViewMenu.SelectedNode;
            if (appNode == null) return;

            // Selecting a parameter places the link just before it, under that parameter's parent
            // menu.
            if (appNode.Name.Substring(0, 4) == "PAR_")
            {
                insertIndex = FindParameterIndex(Convert.ToInt32(appNode.Name.Substring(4)));
                appNode = appNode.Parent;

            }

            if (IsNodeWithMenuSubNodes(appNode, 0)) return;

            int newParamID = m_MaxParamID + 1;

            // Open the form to add a new parameter
            frmParamLink fParam = new frmParamLink(mcxData, newParamID);
            DialogResult paramReply = fParam.ShowDialog(this);
            if (paramReply == DialogResult.OK)
            {
                // Only the chosen parameter's ParamID is used. The link entry's other fields keep
                // whatever the new Parameter starts with.
                Parameter pFromList = fParam.getSelectedParameter();
                
                Parameter tmpPar= new Parameter();
                tmpPar.ParamID = newParamID;
                tmpPar.Link = pFromList.ParamID;
                tmpPar.ParentID = (int)appNode.Tag;
              
                // Same placement rule as a plain parameter add: after the parent's last parameter,
                // or from the tree when the parent has none.
                if (insertIndex < 0)
                    insertIndex = CalculateParameterIndex(tmpPar.ParentID);

                mcxData.ParamList.Insert(insertIndex, tmpPar);
                DrawMenuTreeView();
                DrawParameterGrid();
            }
        }

        /// <summary>
        /// Function to remove a selected menu item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void toolStripMenuItemRemove_Click(object sender, EventArgs e)
        {
            // Get the selected node
            TreeNode appNode = treeViewMenu.SelectedNode;
            // Removes a menu or a parameter depending on the node prefix; any other prefix does
            // nothing.
            if(appNode == null) return;

            // A menu node with any child nodes is refused, so submenus and parameters under it
            // stay in place.
            if (appNode.Name.Substring(0, 4) == "KEY_")
            {
                //check sub nodes
                if (appNode.Nodes.Count > 0)
                {
                    MessageBox.Show("You can not remove this node!", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    DialogResult dRes = MessageBox.Show("Doy you want to remove this node?", "Attention", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (dRes == DialogResult.Yes)
                    {
                        // Only the one MenuList element with this node's ID is removed, and only
                        // the tree is redrawn.
                        int selectedID = Convert.ToInt32(appNode.Name.Substring(4));
                        //naviga il vettore per ottenere l'indice tecnico corrispondente
                        int tmpIndex = mcxData.MenuList.FindIndex(delegate (MenuElement bk) { return bk.MenuID == selectedID; });
                        // rimuove il menu dall'array caratterizzato da quell'indice tecnico
                        mcxData.MenuList.RemoveAt(tmpIndex);
                        //ridisegna il TreeView con le modifiche apportate precedentemente
                        DrawMenuTreeView();
                    }
                }
            } 
            else if(appNode.Name.Substring(0, 4) == "PAR_")
            {
                DialogResult dRes = DialogResult.Cancel; // Dummy initialization! never used;
                bool isLink = false;
                bool isLinked = false;
                
                // The ID after the PAR_ prefix selects the parameter's position in ParamList.
                int selectedID = Convert.ToInt32(appNode.Name.Substring(4));
                //naviga il vettore per ottenere l'indice tecnico corrispondente
                int tmpIndex = mcxData.ParamList.FindIndex(delegate (Parameter bk) { return bk.ParamID == selectedID; });
               
                string message;

                // Link >= 0 marks a link entry that points at another parameter. For other
                // parameters, the list is scanned for entries whose Link equals this ParamID. The
                // result of this check only chooses the prompt text below.
                if (mcxData.ParamList[tmpIndex].Link >= 0) {
                    isLink = true;
                }
                else
                {
                    for (int i = 0; i < mcxData.ParamList.Count; ++i)
                    {
                        if (mcxData.ParamList[tmpIndex].ParamID == mcxData.ParamList[i].Link)
                        {
                            isLinked = true;
                        }
                    }
                }

                // The three prompts cover a link, a parameter that others link to, and a plain
                // parameter. The removal steps after Yes are the same in every case.
                if (isLink)
                {
                    message = "Do you want to remove this link?";
                }
                else if (isLinked)
                {
                    message = "Do you want to remove this node and its links?";
                } else
                {
                    message = "Do you want to remove this node?";
                }

                dRes = MessageBox.Show(message, "Attention", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dRes == DialogResult.Yes)
                {
                    // The ID is read before RemoveAt, because the index then refers to a different
                    // element.
                    int id = mcxData.ParamList[tmpIndex].ParamID;


                    mcxData.ParamList.RemoveAt(tmpIndex);
                    // Every remaining entry whose Link equals the removed ID is also removed.
                    // After RemoveAt(i), the next element slides into position i, so i is stepped
                    // back to test it. For example, links at indices 2 and 3: after the first
                    // removal the second sits at 2 and would be skipped without the decrement.
                    for (int i = 0; i < mcxData.ParamList.Count; ++i)
                    {
                        if (mcxData.ParamList[i].Link == id)
                        {                         
                            mcxData.ParamList.RemoveAt(i);
                            --i;
                        }
                    }

                    DrawMenuTreeView();
                    DrawParameterGrid();
                }
            }
        }

        /// <summary>
        /// Function to espand node subnodes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void toolStripMenuItemExpandNode_Click(object sender, EventArgs e)
        {
            // Get the selected node
            TreeNode appNode = treeViewMenu.SelectedNode;
            // ExpandAll opens the selected node's whole subtree, while the collapse command closes
            // only the selected node.
            if(appNode == null) return;

            // Espand subnodes
            appNode.ExpandAll();
        }

        /// <summary>
        /// Function to collapse node subnodes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void toolStripMenuItemCollapseNode_Click(object sender, EventArgs e)
        {
            // Get the selected node
            TreeNode appNode = treeViewMenu.SelectedNode;
            if(appNode == null) return;

            // Collapse subnodes
            appNode.Collapse();
        }

        /// <summary>
        /// Function to espand all nodes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void toolStripMenuItemEspandi_Click(object sender, EventArgs e)
        {
            // Espand all nodes
            treeViewMenu.ExpandAll();
        }

        /// <summary>
        /// Function to collapse all nodes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void toolStripMenuItemComprimi_Click(object sender, EventArgs e)
        {
            // Collapse all nodes
            treeViewMenu.CollapseAll();
        }

        /// <summary>
        /// Gives a generated variable name to each menu whose VariableName is null, empty or starts
        /// with Menu_---, and leaves other names unchanged. The name is Menu_, then the label, an
        /// underscore and the MenuID; for example, label Temp with ID 7 gives Menu_Temp_7. A label
        /// of --- gives Menu_Main_ plus the ID, and so does any label starting with ---: for
        /// example, ---x with ID 3 first gives Menu_---x_3 and is then replaced by Menu_Main_3.
        /// Nothing is redrawn here.
        /// </summary>
        void toolStripMenuItemInitMenuVar_Click(object sender, EventArgs e)
        {
            // Init all menu variables
            for (int i = 0; i < mcxData.MenuList.Count; i++)
            {
                if (mcxData.MenuList[i].VariableName == null || mcxData.MenuList[i].VariableName == string.Empty ||
                    mcxData.MenuList[i].VariableName.StartsWith("Menu_---"))
                {
                    if (mcxData.MenuList[i].Label == "---") mcxData.MenuList[i].VariableName = "Menu_Main_" + mcxData.MenuList[i].MenuID.ToString();
                    else mcxData.MenuList[i].VariableName = "Menu_" + mcxData.MenuList[i].Label + "_" + mcxData.MenuList[i].MenuID.ToString();
                    if (mcxData.MenuList[i].VariableName.StartsWith("Menu_---")) mcxData.MenuList[i].VariableName = "Menu_Main_"+ mcxData.MenuList[i].MenuID.ToString();

                }
            }
        }

        void toolStripMenuItemSortParam_Click(object sender, EventArgs e)
        {
            // Answering No to either prompt stops before anything in ParamList changes.
            DialogResult dRes = MessageBox.Show("Do you want to sort parameter list again?", "Attention", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dRes == DialogResult.No) return;

            dRes = MessageBox.Show("Attention please! This can change the current Modbus addresses of parameter list. Do you want to continue anyway?", "Attention", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dRes == DialogResult.No) return;

            SortParameterListWithMenuTree();
        }

        /// <summary>
        /// Rebuilds ParamList in the order the menu tree shows its parameters. m_MenuParameterList
        /// is a field filled by the recursive search, so it is cleared first. The collected IDs are
        /// mapped back to Parameter objects, and these replace the whole list. A parameter whose ID
        /// is never collected, for example one whose parent menu is not under the first root node,
        /// is not copied back. The result is saved to the XML file at once.
        /// </summary>
        private void SortParameterListWithMenuTree()
        {
            List<Parameter> parTmp = new List<Parameter>();

            //init temporary parameter
            m_MenuParameterList.Clear();

            //node exploring and return the actual parameterlist index
            SearchParametersTreeViewMenu(treeViewMenu.Nodes[0]);

            //inizialize the temp vector array pasrameterList
            parTmp.Clear();
            // IDs are taken in collection order. An ID that no longer matches any parameter gives
            // -1 and is skipped.
            for (int i = 0; i < m_MenuParameterList.Count; i++)
            {
                //trova la posizione del parametro nella browseList scegliendo un parametro tra quelli in memoria nel file excel
                int tmpIndex = mcxData.ParamList.FindIndex(param => param.ParamID == m_MenuParameterList[i]);
                if (tmpIndex >= 0)
                {
                    Parameter tmpParam = new Parameter();
                    // copia il parametro dal file excel in griglia nella posizione del vettore temporaneo
                    tmpParam = mcxData.ParamList[tmpIndex];

                    parTmp.Add(tmpParam);
                }
            }

            //svuota il vettore globale dei parametri del file excel in griglia storico
            mcxData.ParamList.Clear();
            //ricopia i parametri dal file excel temporaneo riordinato per menu
            for (int i = 0; i < parTmp.Count; i++)
                mcxData.ParamList.Add(parTmp[i]);

            //grid refresh
            DrawMenuTreeView();
            // Both views are redrawn from the reordered list before SaveXmlFile writes it out.
            DrawParameterGrid();

            SaveXmlFile();

        }

        /// <summary>
        /// Depth-first walk that appends parameter IDs to m_MenuParameterList. A node with at least
        /// one PAR_ child adds every ParamList entry whose ParentID equals its Tag, in ParamList
        /// order, and its children are not visited further. Any other node with children is
        /// searched child by child in tree order, and a leaf adds nothing. The return value is
        /// always 1, and the sort ignores it.
        /// </summary>
        private int SearchParametersTreeViewMenu(TreeNode itemNode)
        {
            if (itemNode.Nodes.Count > 0)
            {
                if (IsNodeWithParameterSubNodes(itemNode))
                {
                    foreach (Parameter item in mcxData.ParamList)
                    {
                        // Parameters are taken from ParamList rather than from the child nodes, so
                        // the order within one menu is the current list order.
                        if (item.ParentID == (int)itemNode.Tag)
                            m_MenuParameterList.Add(item.ParamID);
                    }
                }
                else
                {
                    for (int i = 0; i < itemNode.Nodes.Count; i++)
                        SearchParametersTreeViewMenu(itemNode.Nodes[i]);
                }
            }

            return 1;
        }


        /// <summary>
        /// Tabs 3 to 6 hold the DI, AI, DO and AO function grids, and any other tab makes these
        /// grid commands do nothing. Raising RowCount appends one empty row at the end of the grid.
        /// </summary>
        void toolStripMenuItemAdd_Click(object sender, EventArgs e)
        {
            switch (tabControlMcx.SelectedIndex)
            {
                case 3://DI functions
                    dataGridViewDIFunctions.RowCount++;
                    break;
                case 4://AI functions
                    dataGridViewAIFunctions.RowCount++;
                    break;
                case 5://DO functions
                    dataGridViewDOFunctions.RowCount++;
                    break;
                case 6://AO functions
                    dataGridViewAOFunctions.RowCount++;
                    break;
            }
        }

        /// <summary>
        /// Insertion is skipped on the first row, so InsertNewRow always has a row above rowIndex
        /// to copy values from.
        /// </summary>
        void toolStripMenuItemInsert_Click(object sender, EventArgs e)
        {
            switch (tabControlMcx.SelectedIndex)
            {
                case 3:
                    if (dataGridViewDIFunctions.CurrentCell == null) return;
                    int tmpRow = dataGridViewDIFunctions.CurrentCell.RowIndex;
                    if (tmpRow > 0) InsertNewRow(dataGridViewDIFunctions, tmpRow);
                    break;
                case 4:
                    if (dataGridViewAIFunctions.CurrentCell == null) return;
                    tmpRow = dataGridViewAIFunctions.CurrentCell.RowIndex;
                    if (tmpRow > 0) InsertNewRow(dataGridViewAIFunctions, tmpRow);
                    break;
                case 5:
                    if (dataGridViewDOFunctions.CurrentCell == null) return;
                    tmpRow = dataGridViewDOFunctions.CurrentCell.RowIndex;
                    if (tmpRow > 0) InsertNewRow(dataGridViewDOFunctions, tmpRow);
                    break;
                case 6:
                    if (dataGridViewAOFunctions.CurrentCell == null) return;
                    tmpRow = dataGridViewAOFunctions.CurrentCell.RowIndex;
                    if (tmpRow > 0) InsertNewRow(dataGridViewAOFunctions, tmpRow);
                    break;
            }
        }

        /// <summary>
        /// Only the row index is stored, in p_RowToCopy, and paste reads the cell values later. The
        /// field is shared by all four grids, so copying on one tab and pasting on another copies
        /// that row number within the other grid.
        /// </summary>
        void toolStripMenuItemCopy_Click(object sender, EventArgs e)
        {
            switch (tabControlMcx.SelectedIndex)
            {
                case 3:
                    if (dataGridViewDIFunctions.CurrentCell == null) return;
                    p_RowToCopy = dataGridViewDIFunctions.CurrentCell.RowIndex;
                    break;
                case 4:
                    if (dataGridViewAIFunctions.CurrentCell == null) return;
                    p_RowToCopy = dataGridViewAIFunctions.CurrentCell.RowIndex;
                    break;
                case 5:
                    if (dataGridViewDOFunctions.CurrentCell == null) return;
                    p_RowToCopy = dataGridViewDOFunctions.CurrentCell.RowIndex;
                    break;
                case 6:
                    if (dataGridViewAOFunctions.CurrentCell == null) return;
                    p_RowToCopy = dataGridViewAOFunctions.CurrentCell.RowIndex;
                    break;
            }
        }

        /// <summary>
        /// Paste overwrites every cell of the current row with the cells of row p_RowToCopy in the
        /// same grid.
        /// </summary>
        void toolStripMenuItemPaste_Click(object sender, EventArgs e)
        {
            switch (tabControlMcx.SelectedIndex)
            {
                case 3:
                    if (dataGridViewDIFunctions.CurrentCell == null) return;
                    p_RowToPaste = dataGridViewDIFunctions.CurrentCell.RowIndex;
                    CopyRows(dataGridViewDIFunctions, p_RowToCopy, p_RowToPaste);
                    break;
                case 4:
                    if (dataGridViewAIFunctions.CurrentCell == null) return;
                    p_RowToPaste = dataGridViewAIFunctions.CurrentCell.RowIndex;
                    CopyRows(dataGridViewAIFunctions, p_RowToCopy, p_RowToPaste);
                    break;
                case 5:
                    if (dataGridViewDOFunctions.CurrentCell == null) return;
                    p_RowToPaste = dataGridViewDOFunctions.CurrentCell.RowIndex;
                    CopyRows(dataGridViewDOFunctions, p_RowToCopy, p_RowToPaste);
                    break;
                case 6:
                    if (dataGridViewAOFunctions.CurrentCell == null) return;
                    p_RowToPaste = dataGridViewAOFunctions.CurrentCell.RowIndex;
                    CopyRows(dataGridViewAOFunctions, p_RowToCopy, p_RowToPaste);
                    break;
            }
        }

        /// <summary>
        /// Removes the grid row that holds the current cell. The function lists in mcxData change
        /// only when the update command rebuilds them.
        /// </summary>
        void toolStripMenuItemRem_Click(object sender, EventArgs e)
        {
            switch (tabControlMcx.SelectedIndex)
            {
                case 3:
                    if (dataGridViewDIFunctions.CurrentCell == null) return;
                    dataGridViewDIFunctions.Rows.RemoveAt(dataGridViewDIFunctions.CurrentCell.RowIndex);
                    break;
                case 4:
                    if (dataGridViewAIFunctions.CurrentCell == null) return;
                    dataGridViewAIFunctions.Rows.RemoveAt(dataGridViewAIFunctions.CurrentCell.RowIndex);
                    break;
                case 5:
                    if (dataGridViewDOFunctions.CurrentCell == null) return;
                    dataGridViewDOFunctions.Rows.RemoveAt(dataGridViewDOFunctions.CurrentCell.RowIndex);
                    break;
                case 6:
                    if (dataGridViewAOFunctions.CurrentCell == null) return;
                    dataGridViewAOFunctions.Rows.RemoveAt(dataGridViewAOFunctions.CurrentCell.RowIndex);
                    break;
            }
        }


        /// <summary>
        /// Rebuilds the function list of the active tab from its grid. The list is cleared first
        /// and refilled row by row, with FunctionID equal to the row index. A row with an empty
        /// code, description or define is left out; the other rows are kept, and the grid is then
        /// not redrawn. Setting CurrentCell to read each value moves the grid selection.
        /// </summary>
        void toolStripMenuItemUpdate_Click(object sender, EventArgs e)
        {
            // A fresh IOFunction is created for each row so every list entry is a separate object.
            // dirty records whether any row was left out.
            IOFunction tmpFunc = null;
            bool dirty = false;
            switch (tabControlMcx.SelectedIndex)
            {
                case 3:
                    mcxData.DigitalInputInstance.DIFunctionList.Clear();

                    for (int i = 0; i < dataGridViewDIFunctions.RowCount; i++)
                    {
                        tmpFunc = new IOFunction();
                        // FunctionID is the grid row index, not the position in the rebuilt list,
                        // so skipped rows leave gaps. For example, with rows 0, 1 and 2 and row 1
                        // missing its define, the list holds IDs 0 and 2.
                        tmpFunc.FunctionID = i;

                        // Columns 0, 1 and 2 hold code, description and define. A null cell value
                        // becomes string.Empty, so that row fails the completeness check below.
                        dataGridViewDIFunctions.CurrentCell = dataGridViewDIFunctions[0, i];
                        if (dataGridViewDIFunctions.CurrentCell.Value != null)
                        {
                            tmpFunc.FunctionCode = dataGridViewDIFunctions.CurrentCell.Value.ToString();
                        }
                        else  tmpFunc.FunctionCode = string.Empty;

                        dataGridViewDIFunctions.CurrentCell = dataGridViewDIFunctions[1, i];
                        if (dataGridViewDIFunctions.CurrentCell.Value != null)
                        {
                            tmpFunc.FunctionDescription = dataGridViewDIFunctions.CurrentCell.Value.ToString();
                        }
                        else tmpFunc.FunctionDescription = string.Empty;

                        dataGridViewDIFunctions.CurrentCell = dataGridViewDIFunctions[2, i];
                        if (dataGridViewDIFunctions.CurrentCell.Value != null)
                        {
                            tmpFunc.FunctionDefine = dataGridViewDIFunctions.CurrentCell.Value.ToString();                                                       
                        }
                        else tmpFunc.FunctionDefine = string.Empty;

                        if (tmpFunc.FunctionCode != string.Empty &&
                            tmpFunc.FunctionDescription != string.Empty &&
                            tmpFunc.FunctionDefine != string.Empty)
                        {
                            mcxData.DigitalInputInstance.DIFunctionList.Add(tmpFunc);
                        }
                        else
                        {
                            dirty = true;
                            continue;
                        }
                    }

                    // The grid is redrawn from the rebuilt list only when no row was left out;
                    // otherwise the grid keeps its rows as they are and a warning is shown.
                    if (!dirty) DrawDIFunctionsGrid();
                    else MessageBox.Show("Errors in datagrid!", "Attention");
                    break;
                // Same steps as the DI tab, for the AI grid and AIFunctionList.
                case 4:
                    mcxData.AnalogInputInstance.AIFunctionList.Clear();

                    for (int i = 0; i < dataGridViewAIFunctions.RowCount; i++)
                    {
                        tmpFunc = new IOFunction();
                        tmpFunc.FunctionID = i;

                        dataGridViewAIFunctions.CurrentCell = dataGridViewAIFunctions[0, i];
                        if (dataGridViewAIFunctions.CurrentCell.Value != null)
                        {
                            tmpFunc.FunctionCode = dataGridViewAIFunctions.CurrentCell.Value.ToString();
                        }
                        else tmpFunc.FunctionCode = string.Empty;

                        dataGridViewAIFunctions.CurrentCell = dataGridViewAIFunctions[1, i];
                        if (dataGridViewAIFunctions.CurrentCell.Value != null)
                        {
                            tmpFunc.FunctionDescription = dataGridViewAIFunctions.CurrentCell.Value.ToString();
                        }
                        else tmpFunc.FunctionDescription = string.Empty;

                        dataGridViewAIFunctions.CurrentCell = dataGridViewAIFunctions[2, i];
                        if (dataGridViewAIFunctions.CurrentCell.Value != null)
                        {
                            tmpFunc.FunctionDefine = dataGridViewAIFunctions.CurrentCell.Value.ToString();
                        }
                        else tmpFunc.FunctionDefine = string.Empty;

                        if (tmpFunc.FunctionCode != string.Empty &&
                            tmpFunc.FunctionDescription != string.Empty &&
                            tmpFunc.FunctionDefine != string.Empty)
                        {
                            mcxData.AnalogInputInstance.AIFunctionList.Add(tmpFunc);
                        }
                        else
                        {
                            dirty = true;
                            continue;
                        }
                    }

                    if (!dirty) DrawAIFunctionsGrid();
                    else MessageBox.Show("Errors in datagrid!", "Attention");
                    break;
                // Same steps as the DI tab, for the DO grid and DOFunctionList.
                case 5:
                    mcxData.DigitalOutputInstance.DOFunctionList.Clear();

                    for (int i = 0; i < dataGridViewDOFunctions.RowCount; i++)
                    {
                        tmpFunc = new IOFunction();
                        tmpFunc.FunctionID = i;

                        dataGridViewDOFunctions.CurrentCell = dataGridViewDOFunctions[0, i];
                        if (dataGridViewDOFunctions.CurrentCell.Value != null)
                        {
                            tmpFunc.FunctionCode = dataGridViewDOFunctions.CurrentCell.Value.ToString();
                        }
                        else tmpFunc.FunctionCode = string.Empty;

                        dataGridViewDOFunctions.CurrentCell = dataGridViewDOFunctions[1, i];
                        if (dataGridViewDOFunctions.CurrentCell.Value != null)
                        {
                            tmpFunc.FunctionDescription = dataGridViewDOFunctions.CurrentCell.Value.ToString();
                        }
                        else tmpFunc.FunctionDescription = string.Empty;

                        dataGridViewDOFunctions.CurrentCell = dataGridViewDOFunctions[2, i];
                        if (dataGridViewDOFunctions.CurrentCell.Value != null)
                        {
                            tmpFunc.FunctionDefine = dataGridViewDOFunctions.CurrentCell.Value.ToString();
                        }
                        else tmpFunc.FunctionDefine = string.Empty;

                        if (tmpFunc.FunctionCode != string.Empty &&
                            tmpFunc.FunctionDescription != string.Empty &&
                            tmpFunc.FunctionDefine != string.Empty)
                        {
                            mcxData.DigitalOutputInstance.DOFunctionList.Add(tmpFunc);
                        }
                        else
                        {
                            dirty = true;
                            continue;
                        }
                    }

                    if (!dirty) DrawDOFunctionsGrid();
                    else MessageBox.Show("Errors in datagrid!", "Attention");
                    break;
                // Same steps as the DI tab, for the AO grid and AOFunctionList.
                case 6:
                    mcxData.AnalogOutputInstance.AOFunctionList.Clear();

                    for (int i = 0; i < dataGridViewAOFunctions.RowCount; i++)
                    {
                        tmpFunc = new IOFunction();
                        tmpFunc.FunctionID = i;

                        dataGridViewAOFunctions.CurrentCell = dataGridViewAOFunctions[0, i];
                        if (dataGridViewAOFunctions.CurrentCell.Value != null)
                        {
                            tmpFunc.FunctionCode = dataGridViewAOFunctions.CurrentCell.Value.ToString();
                        }
                        else tmpFunc.FunctionCode = string.Empty;

                        dataGridViewAOFunctions.CurrentCell = dataGridViewAOFunctions[1, i];
                        if (dataGridViewAOFunctions.CurrentCell.Value != null)
                        {
                            tmpFunc.FunctionDescription = dataGridViewAOFunctions.CurrentCell.Value.ToString();
                        }
                        else tmpFunc.FunctionDescription = string.Empty;

                        dataGridViewAOFunctions.CurrentCell = dataGridViewAOFunctions[2, i];
                        if (dataGridViewAOFunctions.CurrentCell.Value != null)
                        {
                            tmpFunc.FunctionDefine = dataGridViewAOFunctions.CurrentCell.Value.ToString();
                        }
                        else tmpFunc.FunctionDefine = string.Empty;

                        if (tmpFunc.FunctionCode != string.Empty &&
                            tmpFunc.FunctionDescription != string.Empty &&
                            tmpFunc.FunctionDefine != string.Empty)
                        {
                            mcxData.AnalogOutputInstance.AOFunctionList.Add(tmpFunc);
                        }
                        else
                        {
                            dirty = true;
                            continue;
                        }
                    }

                    if (!dirty) DrawAOFunctionsGrid();
                    else MessageBox.Show("Errors in datagrid!", "Attention");
                    break;
            }
        }

        #region functions

        /// <summary>
        /// Copies cell values by column position from the source row to the destination row of the
        /// same grid; both indices must be existing rows.
        /// </summary>
        void CopyRows(DataGridView DGV, int sourceRowID, int destinationRowID)
        {
            for (int i = 0; i < DGV.Rows[sourceRowID].Cells.Count; ++i)
            {
                DGV.Rows[destinationRowID].Cells[i].Value = DGV.Rows[sourceRowID].Cells[i].Value;
            }
        }

        /// <summary>
        /// Copies the value in column colID into columns 1 through Count-2 of the row, leaving the
        /// first and last columns untouched. For example, with 6 columns, columns 1 to 4 are set.
        /// </summary>
        void CopySelectedColToAllForRow(DataGridView DGV, int colID, int rowID)
        {
            for (int i = 1; i < DGV.Rows[rowID].Cells.Count - 1; ++i)
            {
                DGV.Rows[rowID].Cells[i].Value = DGV.Rows[rowID].Cells[colID].Value;
            }
        }

        /// <summary>
        /// Both bounds are inclusive: startColIndex 2 and endColIndex 4 set columns 2, 3 and 4 to
        /// the value in colIndex.
        /// </summary>
        void CopySelectedColToFieldsForRow(DataGridView DGV, int colIndex, int rowIndex, int startColIndex, int endColIndex)
        {
            for (int i = startColIndex; i <= endColIndex; i++)
            {
                DGV.Rows[rowIndex].Cells[i].Value = DGV.Rows[rowIndex].Cells[colIndex].Value;
            }
        }

        /// <summary>
        /// Adds one row, then walks from the last row up to rowIndex, giving each row the values of
        /// the row above it. With four rows and rowIndex 2, rows 4, 3 and 2 take the values of rows
        /// 3, 2 and 1, so the old row 2 moves to 3 and row 2 repeats row 1. rowIndex must be at
        /// least 1 for a row above to exist.
        /// </summary>
        void InsertNewRow(DataGridView DGV, int rowIndex)
        {
            DGV.RowCount++;
            for (int i = DGV.RowCount - 1; i >= rowIndex; --i)
            {
                for (int j = 0; j < DGV.Rows[i].Cells.Count; ++j)
                {
                    DGV.Rows[i].Cells[j].Value = DGV.Rows[i - 1].Cells[j].Value;
                }
            }
        }

        // Find the technical index corresponding to parameter ID 
        private int FindParameterIndex(int id)
        {
            // List position of the first parameter with that ParamID, or -1 when none matches.
            return mcxData.ParamList.FindIndex(delegate (Parameter param) { return param.ParamID == id; });
        }

        // Find the technical index corresponding to menu ID 
        private int FindMenuIndex(int id)
        {
            // List position of the first menu element with that MenuID, or -1 when none matches.
            return mcxData.MenuList.FindIndex(delegate (MenuElement menuEl) { return menuEl.MenuID == id; });
        }

        // Find the technical index corresponding to alarm ID 
        private int FindAlarmIndex(string label)
        {
            // Matches by Label rather than by a numeric ID; the first alarm with an equal label is
            // returned.
            return mcxData.AlarmList.FindIndex(delegate(Alarm alarmEl) { return alarmEl.Label == label; });
        }

        // Find the technical index corresponding to string ID 
        private int FindGeneralStringIndex(int id)
        {
            // Searches the application string list by CodeID; returns -1 when none matches.
            return mcxData.GeneralStringsInstance.AppStringList.FindIndex(delegate(DescriptionStructure strEl) { return strEl.CodeID == id; });
        }

        /// <summary>
        /// Returns the list position just after the last parameter with this parent; for example,
        /// parameters of parent 5 at indices 3 and 4 give 5. When the parent has no parameters yet,
        /// the position from GetIndexParamFromTreeView is used, also plus one.
        /// </summary>
        private int CalculateParameterIndex(int parentID)
        {
            int tmpIndex = -1;
            //use Last Index of, calculate max index id parameter which has parentID
            tmpIndex = mcxData.ParamList.FindLastIndex(param => param.ParentID == parentID);

            if (tmpIndex < 0)
            {
                tmpIndex = GetIndexParamFromTreeView(parentID);
            }
       
            return tmpIndex + 1;
        }


        /// Calcola la posizione dell'indice tecnico Modbus del parametro nell'array di parametri (ParamList), gestendo con i flag l'inserimento e la condizione di parametro linkato
        /// in:
        ///     parentID - il menu a cui fa capo il parametro da inserire
        ///     targetMenuID - ID del parametro nell'array di parametri
        ///     insertFlag - flag per operazione di inserimento/modifica di parametri
        
        private int CalculateParameterPosition(int parentID, int targetMenuID, bool insertFlag)
        {
            // The result is one past the index GetIndexParamFromNodeTreeView returns, so a
            // returned -1 gives 0, the start of the list.
            int tmpIndex = -1;
           
            tmpIndex = GetIndexParamFromNodeTreeView(parentID, targetMenuID, insertFlag);
            
            return tmpIndex + 1;
        }

        // Check if selected node has submenus
        // Return:
        //      true - node has submenus
        //      false -no submenus 
        private bool IsNodeWithMenuSubNodes(TreeNode tmpNode, int useMode)
        {
          // Returns true at the first child with the KEY_ prefix and stops there; other children
          // do not count. useMode 0 or 1 chooses which warning is shown, and any other value
          // checks without a message.
          bool flagNodeWithSubmenu=false;

            // Check if selected node has submenu
            if (tmpNode.Nodes.Count > 0)
            {
                // Check subnodes
                for (int i = 0; i < tmpNode.Nodes.Count; ++i)
                {
                    // Check if subnode is a submenu
                    if (tmpNode.Nodes[i].Name.Substring(0, 4) == "KEY_")
                    {
                        flagNodeWithSubmenu = true;
                        if (useMode == 0)
                            MessageBox.Show("Here you can not add a parameter!", "Attention!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        else if (useMode == 1)
                            MessageBox.Show("Here you can not add a menu with subnodes!", "Attention!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;
                    }

                }
            }

            return flagNodeWithSubmenu;
        }

        // Check if selected node has parameters
        // Return:
        //      true - node has parameters
        //      false - node has no parameters
        private bool IsNodeWithParameterSubNodes(TreeNode tmpNode)
        {
            // Returns true as soon as one child node has the PAR_ prefix; a node without children
            // returns false.
            bool flagNodeWithParameters = false;

            // Check if selected node has submenu
            if (tmpNode.Nodes.Count > 0)
            {
                // Check subnodes
                for (int i = 0; i < tmpNode.Nodes.Count; ++i)
                {
                    if (tmpNode.Nodes[i].Name.Substring(0, 4) == "PAR_")
                    {
                        flagNodeWithParameters = true;
                        break;
                    }
                }
            }

            return flagNodeWithParameters;
        }

        #endregion



    }
}
