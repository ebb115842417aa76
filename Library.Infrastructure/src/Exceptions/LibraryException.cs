using System;

namespace Library.Infrastructure.Exceptions
{
    /// <summary>
    /// The base of the library's own exceptions.
    /// </summary>
    public class LibraryException : Exception
    {
        public LibraryException(string message)
            : base(message)
        {
        }

        public LibraryException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
