/*
 * Adds no state of its own: both constructors pass the message, and optionally the causing
 * exception, straight to LibraryException.
 */
using System;
using Library.Infrastructure.Exceptions;

namespace Library.Services.Exceptions
{
    public class CategoriesServiceException : LibraryException
    {
        public CategoriesServiceException(string message) 
            : base(message)
        {
        }

        public CategoriesServiceException(string message, Exception innerException) 
            : base(message, innerException)
        {
        }
    }
}
