using System.IO;

namespace Library.Infrastructure.Extensions
{
    public static class FileExtensions
    {
        public static void CreateDirectoryIfMissing(this string path)
        {
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);
        }

        /// <summary>
        /// Deletes the file if it is there; a failure is ignored.
        /// </summary>
        public static void RemoveFileSafe(this string path)
        {
            ActionHelper.SafeCall(() =>
            {
                if (File.Exists(path)) File.Delete(path);
            });
        }

        /// <summary>
        /// Moves the file, replacing the target; a failure is ignored.
        /// </summary>
        public static void MoveFileSafe(this string path, string destination)
        {
            ActionHelper.SafeCall(() =>
            {
                if (File.Exists(destination)) File.Delete(destination);
                File.Move(path, destination);
            });
        }

        public static void RemoveDirectory(this string path, bool recursive)
        {
            if (Directory.Exists(path)) Directory.Delete(path, recursive);
        }
    }
}
