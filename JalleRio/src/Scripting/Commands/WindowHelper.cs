/*
 * Brings a process's main window to the foreground using User32 calls: a minimized window is first
 * restored with ShowWindow and SW_RESTORE, the Win32 restore command, and then SetForegroundWindow
 * activates it.
 */
namespace JalleRio.Scripting.Commands
{
    using System;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    
    public static class WindowHelper
    {
        private const int SW_RESTORE = 9;

        [DllImport("User32.dll")]
        private static extern bool SetForegroundWindow(IntPtr handle);

        [DllImport("User32.dll")]
        private static extern bool ShowWindow(IntPtr handle, int nCmdShow);

        [DllImport("User32.dll")]
        private static extern bool IsIconic(IntPtr handle);

        public static void BringProcessToFront(Process process)
        {
            IntPtr handle = process.MainWindowHandle;
            if (IsIconic(handle))
            {
                ShowWindow(handle, SW_RESTORE);
            }

            SetForegroundWindow(handle);
        }
    }
}
