using System;
using System.Text;

namespace Library.Infrastructure.Extensions
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// The messages of the exception and of all its inner exceptions, each with its stack trace if asked.
        /// </summary>
        public static string ExpandInnerExceptions(this Exception exception, bool includeStackTrace)
        {
            var text = new StringBuilder();
            for (var current = exception; current != null; current = current.InnerException)
            {
                text.AppendLine($"{current.GetType().FullName}: {current.Message}");
                if (includeStackTrace && current.StackTrace != null) text.AppendLine(current.StackTrace);
            }

            return text.ToString();
        }
    }
}
