/*
 * Starts a process for a URI, or for a file with arguments, through IProcessRunner. Any exception
 * is routed to the exception handler as an unexpected, notified and tracked error instead of
 * reaching the caller.
 */
using System;
using System.Diagnostics;
using Library.Analytics.Logger;
using Library.Logic.ExceptionHandler;
using Library.Logic.ExceptionHandler.Models;
using Library.Infrastructure.OperationSystem;


namespace Library.Logic.ShellExecutor
{
    public class ShellExecutor : IShellExecutor
    {
        private readonly IProcessRunner _processRunner;
        private readonly IExceptionHandler _exceptionHandler;

        public ShellExecutor(IProcessRunner processRunner, IExceptionHandler exceptionHandler)
        {
            _processRunner = processRunner;
            _exceptionHandler = exceptionHandler;
        }

        public void Execute(string uri)
        {
            try
            {
                // The single-string constructor sets only FileName. UseShellExecute is left at its
                // default here, so how a URI is opened depends on that default and on the runner.
                var startInfo = new ProcessStartInfo(uri);
                _processRunner.Start(startInfo);
            }
            catch (Exception e)
            {
                _exceptionHandler.HandleException(e, ExceptionType.Unexpected, true, NotificationMode.Notify, TrackingMode.Enabled);
            }
        }

        public void Execute(string filename, string arguments)
        {
            try
            {
                // Arguments are passed through as one unchanged string, so any quoting of paths
                // with spaces must already be in it.
                var startInfo = new ProcessStartInfo {FileName = filename, Arguments = arguments};
                _processRunner.Start(startInfo);
            }
            catch (Exception e)
            {
                _exceptionHandler.HandleException(e, ExceptionType.Unexpected, true, NotificationMode.Notify, TrackingMode.Enabled);
            }
        }
    }
}
