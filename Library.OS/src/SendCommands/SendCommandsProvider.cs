using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;

namespace Library.OS.SendCommands
{
    /// <summary>
    /// Sends WM_DROPFILES with a DROPFILES block naming the file to the child window, through the Windows API.
    /// </summary>
    public class SendCommandsProvider : ISendCommandsProvider
    {
        private const uint WmDropFiles = 0x0233;
        private const uint GmemMoveable = 0x0002;
        private const uint GmemZeroInit = 0x0040;

        public TryResult DropFile(IntPtr mainWindow, string childWindowName, string filePath)
        {
            try
            {
                var childWindow = FindChildWindow(mainWindow, childWindowName);
                if (childWindow == IntPtr.Zero)
                    return new InvalidOperationException($"No window {childWindowName} in the main window").ToFailedTryResult();

                // DROPFILES: pFiles, pt.x, pt.y, fNC, fWide, then the double-null-terminated UTF-16 file list.
                var files = Encoding.Unicode.GetBytes(filePath + "\0\0");
                const int headerSize = 20;
                var memory = GlobalAlloc(GmemMoveable | GmemZeroInit, (UIntPtr)(headerSize + files.Length));
                if (memory == IntPtr.Zero) throw new Win32Exception(Marshal.GetLastWin32Error());

                var block = GlobalLock(memory);
                Marshal.WriteInt32(block, 0, headerSize);
                Marshal.WriteInt32(block, 16, 1);
                Marshal.Copy(files, 0, block + headerSize, files.Length);
                GlobalUnlock(memory);

                // The window that takes the message frees the memory; it stays ours when the post fails.
                if (!PostMessage(childWindow, WmDropFiles, memory, IntPtr.Zero))
                {
                    GlobalFree(memory);
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }

                return TryResult.Success;
            }
            catch (Exception e)
            {
                return e.ToFailedTryResult();
            }
        }

        /// <summary>
        /// The first window of that class among all the descendants of the parent.
        /// </summary>
        private static IntPtr FindChildWindow(IntPtr parent, string className)
        {
            var found = FindWindowEx(parent, IntPtr.Zero, className, null);
            for (var child = FindWindowEx(parent, IntPtr.Zero, null, null); found == IntPtr.Zero && child != IntPtr.Zero; child = FindWindowEx(parent, child, null, null))
                found = FindChildWindow(child, className);

            return found;
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr FindWindowEx(IntPtr parent, IntPtr childAfter, string className, string windowName);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool PostMessage(IntPtr window, uint message, IntPtr wParam, IntPtr lParam);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr GlobalAlloc(uint flags, UIntPtr bytes);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr GlobalLock(IntPtr memory);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool GlobalUnlock(IntPtr memory);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr GlobalFree(IntPtr memory);
    }
}
