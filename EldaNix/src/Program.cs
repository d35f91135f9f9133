/*
 * Starts the application by filling the static version, user-data path and global configuration
 * fields that other code reads, then requires Devices.ini in the startup folder before showing the
 * main form. The form receives the command-line arguments, and its RetCode becomes the process
 * exit code. If the ini file is missing, an error box is shown and 0 is returned. The window
 * position is restored before the form runs and saved after it closes.
 */
using System;
using System.Windows.Forms;
using System.IO;
using LandeTec;
using System.Globalization;
using System.Threading;
using Microsoft.Win32;
using VelneLin;
using EldaNix;

namespace EldaNix
{
	public static class Program
	{
		public static string ProgramVer;
		public static string ProgramShortVer;
		public static string ProgramName = "EldaNix";

		public static string UserConfigDataPath;
		public static EldaNixGlobalConfigSettings GlobalConfig;

		public static bool IsRunningIntoDesign = false;
		public static bool RunningAsDeveloper = false;
		public static bool OemToolVersion = false;
		public static bool HideUnusedIOFn = false;
		public static bool HideParamOnMenuTree = false;
		/// <summary>
		/// There is no backing field: reads and writes go straight to GlobalConfig, so this
		/// property must not be used before Main assigns GlobalConfig.
		/// </summary>
		public static bool HideUnusedParam { get { return GlobalConfig.HideUnusedParams; } set { GlobalConfig.HideUnusedParams = value; } }
		public static bool HideStatusVar = false;
		public static bool HideUnconfigurableIO = false;

		/// <summary>
		/// This is captured once when the class is initialized, so it keeps the culture that was in
		/// effect before any later change.
		/// </summary>
		public static System.Globalization.CultureInfo OriginalCurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

		public static bool EnableSaveAfterConversion = false;
		public static bool CommandLineMode = false;

		[STAThread]
		static int Main(string [] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			ProgramVer          = TProgramInfo.GetProgramVersionString(true,false);
			ProgramShortVer     = TProgramInfo.GetProgramVersionString(false, false);
			UserConfigDataPath  = TProgramInfo.GetUserDataPath();

			GlobalConfig = new EldaNixGlobalConfigSettings();

			string SearchPath = Application.StartupPath;

			EDFTemplate.LoadOpenXmlTagList(null);

			OemToolVersion = true;

			FileInfo DevicesIni = new FileInfo(SearchPath + "\\Devices.ini");

			if (DevicesIni.Exists)
			{
				frmOne frm = new frmOne();

				frm.args = args;
				frm.RetCode = 0;

				TCrashReportHelper.OpenEMailApp = true;
				TCrashReportHelper.DestEMail = "support@vendor.example"; 
				TCrashReportHelper.SetupGlobalExceptionHandler();

				try 
				{
					GlobalConfig.MainWindowPos.RestoreWindowPosition(frm);

					// Should run allways
					try 
					{
						// An exception that escapes the message loop is only written to the
						// console, so execution still reaches SaveWindowPosition.
						Application.Run(frm);
					}
					catch (Exception ex)
					{
						Console.WriteLine(ex);
					}

					GlobalConfig.MainWindowPos.SaveWindowPosition(frm);

				}
				catch (Exception ex) { TCrashReportHelper.HandleException(ex); }

				return frm.RetCode;
			}
			else
			{
				MessageBox.Show("File device.ini not found! The program can not start!", "Attention please!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return 0;
		}
	}
}
