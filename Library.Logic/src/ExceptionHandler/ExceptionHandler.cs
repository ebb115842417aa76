using System;
using Library.Analytics.Logger;
using Library.Logic.ExceptionHandler.Models;

namespace Library.Logic.ExceptionHandler
{
    /// <summary>
    /// Logs an exception, tracked or not, and hands the ones to notify of to the program that shows them.
    /// </summary>
    public class ExceptionHandler : IExceptionHandler
    {
        private readonly ILogger _logger;

        public ExceptionHandler(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Raised for each exception handled with <see cref="NotificationMode.Notify"/>.
        /// </summary>
        public event EventHandler<Exception> Notified;

        public void HandleException(Exception ex, ExceptionType exceptionType = ExceptionType.Unexpected, bool includeStackTrace = true, NotificationMode notificationMode = NotificationMode.Notify, TrackingMode trackingMode = TrackingMode.Enabled)
        {
            if (trackingMode == TrackingMode.Enabled)
            {
                _logger.LogWithTrack(ex, exceptionType, includeStackTrace);
            }
            else
            {
                _ = _logger.LogAsync(includeStackTrace ? ex.ToString() : ex.Message);
            }

            if (notificationMode == NotificationMode.Notify)
            {
                Notified?.Invoke(this, ex);
            }
        }
    }
}
