/*
 * Fetches a manifest by name, returning ModelResponse directly, without a token or envelope.
 */
using Library.Api.Models.Responses;
using System.Threading;
using System.Threading.Tasks;

namespace Library.Api.Models
{
    public interface IModelsApi
    {
        Task<ModelResponse> GetManifestAsync(string name, CancellationToken cancellationToken = default);
    }
}
