using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Library.Data.ImageValidator
{
    /// <summary>
    /// Tells an image by the signature at the start of the file: PNG, JPEG, GIF or BMP; any other file is a failure.
    /// </summary>
    public class ImageValidator : IImageValidator
    {
        private static readonly byte[][] Signatures =
        {
            new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A },
            new byte[] { 0xFF, 0xD8, 0xFF },
            new byte[] { 0x47, 0x49, 0x46, 0x38 },
            new byte[] { 0x42, 0x4D },
        };

        public async Task<TryResult<bool>> CheckContentForImageAsync(string filePath)
        {
            try
            {
                var head = new byte[8];
                using (var file = File.OpenRead(filePath))
                {
                    var read = await file.ReadAsync(head, 0, head.Length).ConfigureAwait(false);
                    return Signatures.Any(signature => read >= signature.Length && signature.SequenceEqual(head.Take(signature.Length)))
                        ? true
                        : new InvalidDataException($"{filePath} is not an image").ToFailedTryResult<bool>();
                }
            }
            catch (Exception e)
            {
                return e.ToFailedTryResult();
            }
        }
    }
}
