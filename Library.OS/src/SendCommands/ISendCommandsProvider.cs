using System;
using Library.Infrastructure;

namespace Library.OS.SendCommands
{
    public interface ISendCommandsProvider
    {
        /// <summary>
        /// Drops the file onto the child window of that class name of the main window, as Explorer does.
        /// </summary>
        TryResult DropFile(IntPtr mainWindow, string childWindowName, string filePath);
    }
}
