/*
 * Holds nothing beyond LibraryException: each constructor forwards its message, and optionally an
 * inner exception, to the base constructor.
 */
using System;
using Library.Infrastructure.Exceptions;

namespace Library.Services.Exceptions
{
    public class NewsServiceException : LibraryException
    {
        public NewsServiceException(string message) 
            : base(message)
        {
        }

        public NewsServiceException(string message, Exception innerException) 
            : base(message, innerException)
        {
        }
    }
}
