/*
 * Contract for handling an exception. The defaults notify the user, record the stack trace and
 * enable tracking; each of these can be turned off per call.
 */
using Library.Logic.ExceptionHandler.Models;
using System;
using Library.Analytics.Logger;

namespace Library.Logic.ExceptionHandler
{
    public interface IExceptionHandler
    {
        void HandleException(Exception ex, ExceptionType exceptionType = ExceptionType.Unexpected, bool includeStackTrace = true, NotificationMode notificationMode = NotificationMode.Notify, TrackingMode trackingMode = TrackingMode.Enabled);
    }
}
