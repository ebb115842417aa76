/*
 * Derives from LibraryException directly, not from CollectionsServiceException, so handlers
 * catching that type will not catch this one; it adds no state.
 */
using System;
using Library.Infrastructure.Exceptions;

namespace Library.Services.Exceptions
{
    public class CollectionsServiceNotFoundException : LibraryException
    {
        public CollectionsServiceNotFoundException(string message) 
            : base(message)
        {
        }

        public CollectionsServiceNotFoundException(string message, Exception innerException) 
            : base(message, innerException)
        {
        }
    }
}
