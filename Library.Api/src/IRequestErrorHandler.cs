/*
 * Receives failed-request exceptions via Handle and exposes an unauthorized-error event.
 */
using Library.Api.Abstract;
using System;

namespace Library.Api
{
    public interface IRequestErrorHandler
    {
        event EventHandler OnUnauthorizedError;

        void Handle(SendRequestException exception);
    }
}
