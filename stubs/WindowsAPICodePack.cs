// Stand-in for Microsoft.WindowsAPICodePack.Taskbar (Windows shell taskbar and jump lists; not
// served by NuGet, Windows only). Only the members W7TaskbarManager calls. The platform is never
// supported here, so callers return before using the taskbar; the other members do nothing.
namespace Microsoft.WindowsAPICodePack.Taskbar
{
    public enum TaskbarProgressBarState
    {
    }

    public enum JumpListKnownCategoryType
    {
        Recent,
        Frequent,
    }

    public class TaskbarManager
    {
        public static bool IsPlatformSupported => false;

        public static TaskbarManager Instance { get; } = new TaskbarManager();

        public void SetProgressState(TaskbarProgressBarState State)
        {
        }

        public void SetProgressValue(int Value, int Max)
        {
        }
    }

    public class JumpList
    {
        public JumpListKnownCategoryType KnownCategoryToDisplay { get; set; }

        public static void AddToRecent(string Path)
        {
        }

        public static JumpList CreateJumpList()
        {
            return new JumpList();
        }

        public void Refresh()
        {
        }
    }
}
