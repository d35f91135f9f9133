using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LandeTec
{
    /// <summary>
    /// Most recently used list (files or search texts), newest first. Files is public so the list
    /// is kept when its owner is serialized; the menu it fills is not.
    /// </summary>
    public class TMRUListHelper
    {
        public delegate void OnClickEvent(string file);

        public List<string> Files = new List<string>();
        public int MaxFiles = 10;

        private ToolStripMenuItem Menu;
        private OnClickEvent MenuClick;

        /// <summary>
        /// Puts the entry on top; an entry already in the list (any case) moves there.
        /// </summary>
        public void AddFile(string file)
        {
            if (string.IsNullOrEmpty(file)) return;
            Files.RemoveAll(x => string.Equals(x, file, StringComparison.OrdinalIgnoreCase));
            Files.Insert(0, file);
            if (Files.Count > MaxFiles) Files.RemoveRange(MaxFiles, Files.Count - MaxFiles);
            FillMenu();
        }

        /// <summary>
        /// Lists the entries under mnu; clicking one calls fn with it. The menu follows later
        /// AddFile calls.
        /// </summary>
        public void SetMRUFileMenu(ToolStripMenuItem mnu, OnClickEvent fn)
        {
            Menu = mnu;
            MenuClick = fn;
            FillMenu();
        }

        private void FillMenu()
        {
            if (Menu == null) return;
            Menu.DropDownItems.Clear();
            foreach (string file in Files)
            {
                string f = file;
                Menu.DropDownItems.Add(f, null, (sender, e) => MenuClick(f));
            }
            Menu.Enabled = (Files.Count > 0);
        }
    }
}
