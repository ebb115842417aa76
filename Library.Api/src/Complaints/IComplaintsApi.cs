/*
 * Complaint contract per item id: adding takes an int type code and a description, while getting
 * takes just the id. The token is optional in both.
 */
using Library.Api.Base;
using Library.Api.Complaints.Responses;
using System.Threading;
using System.Threading.Tasks;

namespace Library.Api.Complaints
{
    public interface IComplaintsApi
    {
        Task<Response<ComplaintResponse>> AddAsync(string itemId, int type, string description, string token = null, CancellationToken cancellationToken = default);

        Task<Response<ComplaintResponse>> GetAsync(string itemId, string token = null, CancellationToken cancellationToken = default);
    }
}
