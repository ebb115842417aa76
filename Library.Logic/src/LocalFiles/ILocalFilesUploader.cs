using Library.Domain.Models;
using System.Threading.Tasks;

namespace Library.Logic.LocalFiles
{
    /// <summary>
    /// Contract for an async upload of one item from local files.
    /// </summary>
    public interface ILocalFilesUploader
    {
        Task UploadItem(ModelItem item);
    }
}
