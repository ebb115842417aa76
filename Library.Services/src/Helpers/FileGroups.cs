/*
 * Lazily splits files, in input order, into consecutive groups whose combined Length stays within
 * fileGroupSize.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Library.Services.Helpers
{
    public static class FileGroups
    {
        public static IEnumerable<ICollection<FileInfo>> Split(
            IEnumerable<FileInfo> files,
            long fileGroupSize)
        {
            var group = new List<FileInfo>();

            foreach (var file in files)
            {
                // A file that alone exceeds the limit still joins an empty group: limit 10, sizes
                // 4, 5, 12 give [4,5] then [12]. Empty input yields one empty group.
                if (group.Any()
                    && group.Sum(f => f.Length) + file.Length > fileGroupSize)
                {
                    yield return group;
                    group = new List<FileInfo>();
                }

                group.Add(file);
            }

            yield return group;
        }
    }
}
