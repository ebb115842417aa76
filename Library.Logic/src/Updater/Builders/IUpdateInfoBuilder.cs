/*
 * Declares a synchronous mapping from an API UpdateResponse and a base URL string to an UpdateInfo
 * model.
 */
using Library.Api.Update.Responses;
using Library.Logic.Updater.Models;

namespace Library.Logic.Updater.Builders
{
    public interface IUpdateInfoBuilder
    {
        #region Public methods

        UpdateInfo Build(UpdateResponse update, string baseUrl);

        #endregion
    }
}
