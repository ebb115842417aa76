/*
 * Fetches update information for an email from the update API and builds it into an UpdateInfo,
 * returning every outcome as a TryResult instead of throwing. A connectivity check runs first. The
 * base URL is requested only after a non-null response, and both are then passed to the builder.
 * Failures inside the try block, including parse errors thrown by the builder, go to the exception
 * handler before being returned as failed results.
 */
using System;
using System.Threading.Tasks;
using Library.Api.BaseUrl;
using Library.Analytics.Logger;
using Library.Api.Update;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Library.Logic.ExceptionHandler;
using Library.Logic.ExceptionHandler.Models;
using Library.Logic.Updater.Builders;
using Library.Logic.Updater.Models;
using Library.Services.Network;

namespace Library.Logic.Updater.Checkers
{
    public class UpdateChecker : IUpdateChecker
    {
        private readonly IUpdateApi _updateApi;
        private readonly IBaseUrlProvider _baseUrlProvider;
        private readonly IUpdateInfoBuilder _updateInfoBuilder;
        private readonly IExceptionHandler _exceptionHandler;
        private readonly INetworkCheckService _networkCheckService;

        public UpdateChecker(
            IUpdateApi updateApi,
            IBaseUrlProvider baseUrlProvider,
            IUpdateInfoBuilder updateInfoBuilder,
            INetworkCheckService networkCheckService,
            IExceptionHandler exceptionHandler)
        {
            _updateApi = updateApi;
            _baseUrlProvider = baseUrlProvider;
            _updateInfoBuilder = updateInfoBuilder;
            _exceptionHandler = exceptionHandler;
            _networkCheckService = networkCheckService;
        }

        public async Task<TryResult<UpdateInfo>> GetUpdateInfoAsync(string email)
        {
            var isConnected = await _networkCheckService.GetIsConnectedAsync().ConfigureAwait(false);

            // The offline case returns before the try block, so it is neither reported to the
            // exception handler nor tracked.
            if (!isConnected)
            {
                return new Exception("Network connection error.").ToFailedTryResult();
            }

            try
            {
                var result = await _updateApi.GetUpdateInfoAsync(email).ConfigureAwait(false);

                if (result == null)
                {
                    return new NullReferenceException(nameof(result)).ToFailedTryResult();
                }

                var baseUrl = await _baseUrlProvider.GetBaseUrlAsync().ConfigureAwait(false);

                // The built UpdateInfo is returned directly and converts implicitly to a
                // successful TryResult.
                return _updateInfoBuilder.Build(result, baseUrl);
            }
            catch (Exception exception)
            {
                // Reported with notification suppressed and tracking enabled; the caller still
                // receives the exception in the failed result.
                _exceptionHandler.HandleException(exception, ExceptionType.Unexpected, true, NotificationMode.Suppress, TrackingMode.Enabled);

                return exception.ToFailedTryResult();
            }
        }
    }
}
