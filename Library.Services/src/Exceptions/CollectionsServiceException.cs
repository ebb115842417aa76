/*
 * Adds no state or behaviour: each constructor hands its message, and optionally a causing
 * exception, directly to LibraryException.
 */
using System;
using Library.Infrastructure.Exceptions;

namespace Library.Services.Exceptions
{
    public class CollectionsServiceException : LibraryException
    {
        public CollectionsServiceException(string message) 
            : base(message)
        {
        }

        public CollectionsServiceException(string message, Exception innerException) 
            : base(message, innerException)
        {
        }
    }
}
