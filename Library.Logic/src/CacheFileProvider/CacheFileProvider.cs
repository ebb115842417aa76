/*
 * Deletes cached image files found under the Cache subfolder of the folder that
 * ICacheFolderProvider reports. RemoveImagesInCacheAsync first resolves that folder and checks
 * that the directory exists. It then hands the scan and the per-file deletion through
 * IFileProvider to a thread-pool task.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Library.Data.CacheFolderProvider;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Library.Infrastructure.IO;
using Library.Services.Helpers;

namespace Library.Logic.CacheFileProvider
{
    public class CacheFileProvider : ICacheFileProvider
    {
        private readonly IFileProvider _fileProvider;
        private readonly ICacheFolderProvider _cacheFolderProvider;
        
        public CacheFileProvider(IFileProvider fileProvider, ICacheFolderProvider cacheFolderProvider)
        {
            _fileProvider = fileProvider;
            _cacheFolderProvider = cacheFolderProvider;
        }

        public async Task RemoveImagesInCacheAsync()
        {
            var cacheFolderResult = await _cacheFolderProvider.GetFolderAsync().ConfigureAwait(false);
            // A faulted folder lookup is not reported; the method just completes without removing
            // anything.
            if(cacheFolderResult.IsFaulted)
            {
                return;
            }

            var cachePath = Path.Combine(cacheFolderResult.Value, "Cache");
            // Without a Cache folder the background task is never started.
            if(!Directory.Exists(cachePath))
            {
                return;
            }
            
            // The Task.Run result is not awaited, so the returned task finishes as soon as the
            // checks pass, before any file is deleted; the scan and removal continue in the
            // background.
            Task.Run(() =>
                     {
                         // Only the Images folder of each item folder directly under Cache is
                         // scanned (a folder without one is passed over), and only files ImageHelper
                         // accepts are removed.
                         var allImagesPaths = Directory.GetDirectories(cachePath)
                                                       .Select(itemPath => Path.Combine(itemPath, @"Images"))
                                                       .Where(Directory.Exists)
                                                       .SelectMany(Directory.GetFiles)
                                                       .Where(ImageHelper.IsImage);
                         allImagesPaths.ForEach(filePath => ActionHelper.SafeCall(() => _fileProvider.RemoveFile(filePath)));
                     });
        }
    }
}
