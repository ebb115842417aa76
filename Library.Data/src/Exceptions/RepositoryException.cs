/*
 * Exception type for repository failures; it extends LibraryException and takes a message and,
 * optionally, the inner exception that caused it.
 */
using Library.Infrastructure.Exceptions;
using System;

namespace Library.Data.Exceptions
{
    public class RepositoryException : LibraryException
    {
        public RepositoryException(string message) : base(message) { }

        public RepositoryException(string message, Exception innerException) : base(message, innerException) { }
    }
}
