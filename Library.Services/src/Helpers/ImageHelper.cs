/*
 * Recognises PNG and JPEG files by extension using one static table of extensions and content
 * types. The table serves three lookups: finding an image on disk from a path lacking its
 * extension, mapping a content type to an extension, and testing a path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Library.Infrastructure.Extensions;

namespace Library.Services.Helpers
{
    public class ImageHelper
    {
        public const int LargeImageHeight = 640;
        public const int SmallImageHeight = 170;

        /// <summary>
        /// Both .jpg and .jpeg map to image/jpeg, so TryGetExtension returns .jpg for that type
        /// because it comes first here.
        /// </summary>
        private static readonly IReadOnlyCollection<ImageExtensionInfo> ImageFileExtensions =
            new[]
            {
                new ImageExtensionInfo
                {
                    Extension = ".png",
                    ContentType = "image/png",
                },
                new ImageExtensionInfo
                {
                    Extension = ".jpg",
                    ContentType = "image/jpeg",
                },
                new ImageExtensionInfo
                {
                    Extension = ".jpeg",
                    ContentType = "image/jpeg",
                },
            };

        /// <summary>
        /// Returns the first file in the directory whose name starts with the given name and has a
        /// listed extension, or null; prefix matching lets "cover" match "cover2.png", and
        /// Directory.GetFiles order is not guaranteed.
        /// </summary>
        public static string GetImageFilePath(string filePathWithoutExtension)
        {
            var fileName = Path.GetFileName(filePathWithoutExtension);
            return Directory
                .GetFiles(Path.GetDirectoryName(filePathWithoutExtension)
                          ?? throw new ArgumentException(
                              "Invalid directory from " + filePathWithoutExtension), "*.*")
                .FirstOrDefault(
                    filePath => Path.GetFileName(filePath)
                                       .StartsWith(fileName, StringComparison.OrdinalIgnoreCase)
                                && ImageFileExtensions
                                    .Any(info => info.Extension
                                        .IsEqualsIgnoreCase(Path.GetExtension(filePath))));
        }

        /// <summary>
        /// Returns false with a null extension when no table entry matches the content type.
        /// </summary>
        public static bool TryGetExtension(string contentType, out string extension)
        {
            extension = ImageFileExtensions
                .FirstOrDefault(info => info.ContentType.IsEqualsIgnoreCase(contentType))
                ?.Extension;
            return extension != null;
        }

        /// <summary>
        /// Decides from the extension alone; the file's contents are never read.
        /// </summary>
        public static bool IsImage(string filePath)
        {
            var imageExtension = Path.GetExtension(filePath);
            return ImageFileExtensions
                .Any(info => info.Extension.IsEqualsIgnoreCase(imageExtension));
        }

        /// <summary>
        /// Extensions include the leading dot, matching what Path.GetExtension returns.
        /// </summary>
        private class ImageExtensionInfo
        {
            public string Extension;
            public string ContentType;
        }
    }
}
