using Library.Infrastructure;
using System.Threading.Tasks;

namespace Library.Data.ImageValidator
{
    public interface IImageValidator
    {
        /// <summary>
        /// Whether the file's content is an image; a failure when the file can't be read.
        /// </summary>
        Task<TryResult<bool>> CheckContentForImageAsync(string filePath);
    }
}
