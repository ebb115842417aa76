/*
 * Exception type for cache failures, derived from LibraryException, with message-only and
 * message-plus-inner-exception constructors.
 */
using Library.Infrastructure.Exceptions;
using System;

namespace Library.Data.Exceptions
{
    public class CacheException : LibraryException
    {
        public CacheException(string message) : base(message) { }

        public CacheException(string message, Exception innerException) : base(message, innerException) { }
    }
}
