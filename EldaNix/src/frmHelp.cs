using System;
using System.Windows.Forms;

namespace EldaNix
{
    /// <summary>
    /// Shows a help page (a file path, optionally with "#anchor").
    /// </summary>
    public class frmHelp : Form
    {
        public static void ShowHelpPage(string pathWithAnchor)
        {
            int i = pathWithAnchor.IndexOf('#');
            UriBuilder ub = new UriBuilder(new Uri(i < 0 ? pathWithAnchor : pathWithAnchor.Substring(0, i)));
            if (i >= 0) ub.Fragment = pathWithAnchor.Substring(i + 1);
            frmHelp frm = new frmHelp();
            frm.Text = "Help";
            frm.Width = 800;
            frm.Height = 600;
            WebBrowser web = new WebBrowser();
            web.Dock = DockStyle.Fill;
            frm.Controls.Add(web);
            web.Navigate(ub.Uri);
            frm.Show();
        }
    }
}
