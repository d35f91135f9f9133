using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LandeTec
{
    public class TFormTranslator
    {
        /// <summary>
        /// Translates the texts of a form from a table. The table has one line per text, its
        /// columns separated by tabs: column 0 is the text as written in the form, the others its
        /// translations (one language per column). Texts missing from the table, or with an empty
        /// cell in the chosen column, stay as they are and are collected in NotFound.
        /// </summary>
        public static class Translator
        {
            public static List<string> NotFound = new List<string>();

            private static Dictionary<string, string> Table = new Dictionary<string, string>();
            // Context menus shared by several controls are translated once per form.
            private static HashSet<ContextMenuStrip> MenusDone = new HashSet<ContextMenuStrip>();

            public static void SetLanguage(string table, int languageColumn)
            {
                Table.Clear();
                foreach (string line in (table ?? "").Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] cols = line.Split('\t');
                    if (cols.Length > languageColumn && cols[languageColumn] != "")
                    {
                        Table[cols[0]] = cols[languageColumn];
                    }
                }
            }

            public static void TranslateForm(Form frm)
            {
                MenusDone.Clear();
                frm.Text = Translate(frm.Text);
                TranslateControl(frm);
            }

            private static void TranslateControl(Control parent)
            {
                foreach (Control c in parent.Controls)
                {
                    if (c is ToolStrip)
                    {
                        TranslateItems(((ToolStrip)c).Items);
                    }
                    else if (c is DataGridView)
                    {
                        foreach (DataGridViewColumn col in ((DataGridView)c).Columns)
                        {
                            col.HeaderText = Translate(col.HeaderText);
                        }
                    }
                    else if (!(c is TextBoxBase || c is ComboBox || c is UpDownBase))
                    {
                        c.Text = Translate(c.Text);
                    }
                    if (c.ContextMenuStrip != null && MenusDone.Add(c.ContextMenuStrip))
                    {
                        TranslateItems(c.ContextMenuStrip.Items);
                    }
                    TranslateControl(c);
                }
            }

            private static void TranslateItems(ToolStripItemCollection items)
            {
                foreach (ToolStripItem item in items)
                {
                    item.Text = Translate(item.Text);
                    if (item is ToolStripDropDownItem)
                    {
                        TranslateItems(((ToolStripDropDownItem)item).DropDownItems);
                    }
                }
            }

            private static string Translate(string text)
            {
                if (string.IsNullOrEmpty(text)) return text;
                string res;
                if (Table.TryGetValue(text, out res)) return res;
                if (!NotFound.Contains(text)) NotFound.Add(text);
                return text;
            }
        }
    }
}
