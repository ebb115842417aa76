/*
 * Restarts the application by launching a hidden cmd.exe that waits three seconds and then starts
 * the entry assembly again. It then shuts the current WPF application down through the dispatcher
 * helper.
 */
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using Library.Wpf.Helpers;


namespace Library.Logic.Restart
{
    public class RestartProvider : IRestartProvider
    {
        private readonly IDispatcherHelper _dispatcherHelper;


        public RestartProvider(IDispatcherHelper dispatcherHelper)
        {
            _dispatcherHelper = dispatcherHelper;
        }


        public void RestartApp()
        {
            // /c timeout /t 3 -- waits 3 seconds
            // /c -- Carries out the command specified by string and then stops
            Process.Start(
                new ProcessStartInfo
                {
                    Arguments = $"/c timeout /t 3 & START \"\" \"{Assembly.GetEntryAssembly()?.Location}\"",
                    WindowStyle = ProcessWindowStyle.Hidden,
                    CreateNoWindow = true,
                    FileName = "cmd.exe"
                });

            // Shutdown is requested right after the helper process starts. The three-second wait
            // gives this instance time to close before the new one launches.
            _dispatcherHelper.CheckBeginInvokeOnUI(Application.Current.Shutdown);
        }
    }
}
