using System;
using Microsoft.WindowsAPICodePack.Taskbar;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace LandeTec
{
    /// <summary>
    /// Windows 7 Taskbar Handling.
    /// </summary>
    public class W7TaskbarManager
    {
        #region Taskbat Stuff
        /// <summary>
        /// Add file to recent Documents.
        /// </summary>
        public static void AddToRecent(string path)
        {
            // Taskbar features need Windows 7 or later. On other systems every method here
            // silently does nothing.
            if (!TaskbarManager.IsPlatformSupported)
            {
                return;
            }

            JumpList.AddToRecent(path);
        }

        /// <summary>
        /// Adds a Task Separator.
        /// </summary>
        private static void AddTaskSeparator()
        {
            if (TaskbarManager.IsPlatformSupported)
            {
                return;
            }
        }

        /// <summary>
        /// Enables Recent File List.
        /// </summary>
        public static void EnableRecentFileList()
        {
            if (!TaskbarManager.IsPlatformSupported)
            {
                return;
            }

            JumpList jumpList1 = JumpList.CreateJumpList();
            jumpList1.KnownCategoryToDisplay = JumpListKnownCategoryType.Recent;
            // Refresh applies the category to the application's jump list. Two lists are created
            // so that both the Recent and Frequent categories get set.
            jumpList1.Refresh();

            JumpList jumpList2 = JumpList.CreateJumpList();
            jumpList2.KnownCategoryToDisplay = JumpListKnownCategoryType.Frequent;
            jumpList2.Refresh();
        }

        /// <summary>
        /// Set Taskbar Progress Bar State.
        /// </summary>
        /// <param name="State"></param>
        public static void SetProgressState(TaskbarProgressBarState State)
        {
            if (!TaskbarManager.IsPlatformSupported)
            {
                return;
            }

            TaskbarManager.Instance.SetProgressState(State);
        }

        /// <summary>
        /// Set the value of the Taskbar progress bar.
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="Max"></param>
        public static void SetProgressValue(int Value, int Max)
        {
            if (!TaskbarManager.IsPlatformSupported)
            {
                return;
            }

            // Only values above Max are clamped. Negative values are passed on as they are.
            if (Value > Max)
            {
                Value = Max;
            }

            TaskbarManager.Instance.SetProgressValue(Value, Max);
        }
        #endregion Taskbat Stuff		
    }

    /// <summary>
    /// Some Win32-Things.
    /// </summary>
    internal class WinAPIFn
    {
        [DllImport("user32")]
        public static extern long BringWindowToTop(int hWnd);
    }
}
