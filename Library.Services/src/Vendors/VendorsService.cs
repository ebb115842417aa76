using Library.Api.Vendors;
using Library.Domain.DTO;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Library.Services.Exceptions;
using Library.Services.Extensions;
using Library.Services.Network;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Library.Services.Vendors
{
    public class VendorsService : IVendorsService
    {
        private readonly IVendorsApi _vendorsApi;
        private readonly INetworkCheckService _networkCheckService;

        public VendorsService(IVendorsApi vendorsApi, INetworkCheckService networkCheckService)
        {
            _vendorsApi = vendorsApi;
            _networkCheckService = networkCheckService;
        }

        public async Task<TryResult<IReadOnlyCollection<VendorDto>>> GetAsync(string token = default, CancellationToken cancellationToken = default)
        {
            if (!await _networkCheckService.GetIsConnectedAsync().ConfigureAwait(false))
                return new VendorsServiceException("Network connection error.").ToFailedTryResult();
            try
            {
                var response = await _vendorsApi.GetVendorsAsync(token, cancellationToken).ConfigureAwait(false);
                if (response.Status == Api.Base.ResponseStatus.Error || !response.Error.IsNullOrEmpty())
                    return new VendorsServiceException($"Retrieve vendors error: [{response.Status}] {response.Error}").ToFailedTryResult();

                return response.Result.Select(v => v.ToDto()).ToArray();
            }
            catch (Exception e)
            {
                return new VendorsServiceException("Can't retrieve vendors from server", e).ToFailedTryResult();
            }
        }
    }
}
