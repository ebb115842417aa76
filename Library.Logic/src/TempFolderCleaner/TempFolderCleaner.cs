using System.IO;
using Library.Infrastructure.Extensions;

namespace Library.Logic.TempFolderCleaner
{
    public class TempFolderCleaner : ITempFolderCleaner
    {
        public void Execute()
        {
            var folder = Path.GetTempPath();

            // Searches only the top level of the user's temp folder, not its subfolders, for names
            // like LibraryScript_*.ms.
            var logFiles = Directory.GetFiles(folder, "LibraryScript_*.ms");

            // If nothing matches, nothing is removed.
            foreach (var file in logFiles) 
                file.RemoveFileSafe();
        }
    }
}
