using System;

namespace Library.Infrastructure
{
    public static class ActionHelper
    {
        /// <summary>
        /// Runs the action and swallows what it throws.
        /// </summary>
        public static void SafeCall(Action action)
        {
            try
            {
                action();
            }
            catch
            {
                // the caller does not care whether it failed
            }
        }
    }
}
