using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace EldaNix
{
    /// <summary>
    /// Class for the menu management when translation is used. It's similar to TreeNode without the fixed update 
    /// when changes are present on the structure.
    /// </summary>
    public class TUIMenuItem
    {
        public MenuElement Menu;
        public Parameter Param;
        /// <summary>
        /// List of child items
        /// </summary>
        public List<TUIMenuItem> SubItems;

        public MenuElement Parent;

        public string Description
        {
            get { return Menu != null ? Menu.Description : Param != null ? Param.Description : ""; }
        }

        public string Label
        {
            get { return Menu != null ? Menu.Label : Param != null ? Param.Label : ""; }
        }

        public bool isMenu
        {
            get { return Menu != null; }
        }

        public bool isParam
        {
            get { return Param != null; }
        }

        private TUIMenuItem(MenuElement x)
        {
            Menu = x;
        }

        private TUIMenuItem(Parameter x)
        {
            Param = x;
        }

        public override string ToString()
        {
            return Description;
        }

        /// <summary>
        /// Create the root menu for the hierarchy
        /// </summary>
        public static TUIMenuItem CreateRootMenu()
        {
            MenuElement newMenu = new MenuElement();
            newMenu.MenuID = 1;
            return new TUIMenuItem(newMenu);
        }

        /// <summary>
        /// Create list of menu items correctly connected
        /// </summary>
        public static TUIMenuItem LoadMenu(EldaNixData mcxData)
        {
            // The first menu element is taken as the root; the migration relies on it having
            // MenuID 1.
            if (mcxData.MenuList.Count < 1) return null;

            // Create the root item
            TUIMenuItem root = new TUIMenuItem(mcxData.MenuList[0]);

            // Add the menu elements in the correct sequence
            // Look first for the submenu elements
            foreach (MenuElement menu in mcxData.MenuList)
            {
                // Items are attached in list order, so a child listed before its parent is not
                // found and is silently dropped.
                if (menu.MenuID > 1)
                {
                    // MenuID 1 is skipped as the root. An unknown ParentID leaves the element out
                    // of the tree.
                    TUIMenuItem pt = root.SearchForID(menu.ParentID);
                    if (pt != null) pt.AddSubItem(menu);
                }
            }

            // Add the parameters to the menu structure
            foreach (Parameter param in mcxData.ParamList)
            {
                // Parameters are added after all menus so any existing parent menu can be found.
                TUIMenuItem pt = root.SearchForID(param.ParentID);
                if (pt != null) pt.AddSubItem(param);
            }

            return root;
        }

        public TUIMenuItem AddSubItem(MenuElement x)
        {
            TUIMenuItem newPItem = new TUIMenuItem(x);
            // Parent holds the owning MenuElement, not the TUIMenuItem, and is null when the owner
            // is a parameter item.
            newPItem.Parent = this.Menu;
            if (SubItems == null) SubItems = new List<TUIMenuItem>();
            SubItems.Add(newPItem);
            return newPItem;
        }

        public TUIMenuItem AddSubItem(Parameter x)
        {
            TUIMenuItem newPItem = new TUIMenuItem(x);
            newPItem.Parent = this.Menu;
            if (SubItems == null) SubItems = new List<TUIMenuItem>();
            SubItems.Add(newPItem);
            return newPItem;
        }

        /// <summary>
        /// Search for ID in all submenus
        /// </summary>
        private TUIMenuItem SearchForID(int iID)
        {
            // Depth-first search that returns the first match, so with duplicate MenuIDs the
            // earliest one in tree order wins. Parameter items never match.
            if (Menu != null && Menu.MenuID == iID) return this;
            if (SubItems != null)
            {
                foreach (TUIMenuItem sub in SubItems)
                {
                    TUIMenuItem pt = sub.SearchForID(iID);
                    if (pt != null) return pt;
                }
            }
            return null;
        }
    }
}
