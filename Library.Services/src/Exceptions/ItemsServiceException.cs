/*
 * Adds no state of its own: both constructors forward the message, and optionally the causing
 * exception, to LibraryException unchanged.
 */
using System;
using Library.Infrastructure.Exceptions;

namespace Library.Services.Exceptions
{
    public class ItemsServiceException : LibraryException
    {
        public ItemsServiceException(string message) 
            : base(message)
        {
        }

        public ItemsServiceException(string message, Exception innerException) 
            : base(message, innerException)
        {
        }
    }
}
