/*
 * Raises OnUnauthorizedError only for a SendRequestException whose StatusCode is 401 Unauthorized;
 * every other status is ignored, and with no subscribers nothing happens.
 */
using System;
using System.Net;
using Library.Api.Abstract;

namespace Library.Api
{
    public class RequestErrorHandler : IRequestErrorHandler
    {
        public event EventHandler OnUnauthorizedError;

        public void Handle(SendRequestException exception)
        {
            if (exception.StatusCode == HttpStatusCode.Unauthorized)
            {
                OnUnauthorizedError?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
