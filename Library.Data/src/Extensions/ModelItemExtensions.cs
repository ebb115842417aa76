using Library.Domain.Models;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Library.Data.Extensions
{
    public static class ModelItemExtensions
    {
        /// <summary>
        /// The extensions of an item's main file, by its type, in the order they are looked for.
        /// </summary>
        private static readonly Dictionary<ItemType, string[]> MainFileExtensions = new Dictionary<ItemType, string[]>
        {
            [ItemType.Model] = new[] { ".max", ".fbx", ".obj", ".3ds" },
            [ItemType.Material] = new[] { ".mat" },
            [ItemType.Bitmap] = new[] { ".png", ".jpg", ".jpeg", ".tif", ".tiff", ".bmp", ".tga", ".exr", ".hdr" },
            [ItemType.Script] = new[] { ".ms", ".mse", ".mcr", ".mzp" },
        };

        /// <summary>
        /// The path of the item's main file in its folder of the cache folder; a failure when the item has no such file there.
        /// </summary>
        public static TryResult<string> GetRelativeFilePath(this ModelItem item, string cacheFolder)
        {
            var folder = Path.Combine(cacheFolder, "Cache", item.Id);
            var images = Path.Combine(folder, "Images") + Path.DirectorySeparatorChar;
            var files = Directory.Exists(folder)
                ? Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Where(file => !file.StartsWith(images, StringComparison.Ordinal)).OrderBy(file => file, StringComparer.Ordinal).ToArray()
                : Array.Empty<string>();
            var extensions = MainFileExtensions.TryGetValue(item.Type, out var found) ? found : Array.Empty<string>();
            var mainFile = extensions.SelectMany(extension => files.Where(file => Path.GetExtension(file).IsEqualsIgnoreCase(extension))).FirstOrDefault();

            return mainFile ?? new FileNotFoundException($"No file of the item {item.Id} in {folder}").ToFailedTryResult<string>();
        }

        /// <summary>
        /// How the item's textures are mapped.
        /// </summary>
        public static ItemMapping GetMappingValue(this ModelItem item) => item.ItemMapping;
    }
}
