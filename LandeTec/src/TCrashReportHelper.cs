/*
 * Hooks unhandled exceptions on the UI thread and in the app domain and turns each into a text
 * report with product, version, time, OS and the exception. HandleException saves the report to
 * the user data folder and then tells the user in a message box. When OpenEMailApp is set and
 * DestEMail is not empty, it instead asks whether to open a mail message that carries the report.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace LandeTec
{
    /// <summary>
    /// Catches the exceptions nobody handled, writes a report next to the user data and shows it;
    /// with OpenEMailApp the user may pass it on to DestEMail through the mail program.
    /// </summary>
    public static class TCrashReportHelper
    {
        public static bool OpenEMailApp = false;
        public static string DestEMail = "";

        public static void SetupGlobalExceptionHandler()
        {
            Application.ThreadException += (sender, e) => HandleException(e.Exception);
            // ExceptionObject need not be an Exception; the as cast then gives null, which
            // HandleException ignores.
            AppDomain.CurrentDomain.UnhandledException += (sender, e) => HandleException(e.ExceptionObject as Exception);
        }

        public static void HandleException(Exception ex)
        {
            if (ex == null) return;
            string report = Application.ProductName + " " + TProgramInfo.GetProgramVersionString(true, true) + Environment.NewLine
                + DateTime.Now.ToString("s") + Environment.NewLine + Environment.OSVersion + Environment.NewLine + Environment.NewLine + ex;
            string file = Path.Combine(TProgramInfo.GetUserDataPath(), "CrashReport.txt");
            try
            {
                File.WriteAllText(file, report);
            }
            catch (Exception)
            {
                // A report that can't be saved is not fatal: a null file only drops the saved-path
                // line from the message.
                file = null;
            }

            string msg = "An unexpected error occurred:" + Environment.NewLine + ex.Message + Environment.NewLine + Environment.NewLine
                + (file != null ? "The report is saved in " + file + Environment.NewLine : "");
            if (OpenEMailApp && !string.IsNullOrEmpty(DestEMail))
            {
                if (MessageBox.Show(msg + "Send it to " + DestEMail + "?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
                {
                    try
                    {
                        // Subject and body are percent-escaped so that line breaks, & and ? in the
                        // report don't break the mailto link.
                        Process.Start("mailto:" + DestEMail + "?subject=" + Uri.EscapeDataString(Application.ProductName + " crash report")
                            + "&body=" + Uri.EscapeDataString(report));
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("No e-mail program could be started.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
            else
            {
                MessageBox.Show(msg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
