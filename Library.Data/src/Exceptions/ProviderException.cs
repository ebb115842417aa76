/*
 * Exception type for provider failures; it subclasses LibraryException and offers message and
 * message-with-inner-exception constructors.
 */
using Library.Infrastructure.Exceptions;
using System;

namespace Library.Data.Exceptions
{
    public class ProviderException : LibraryException
    {
        public ProviderException(string message) : base(message) { }

        public ProviderException(string message, Exception innerException) : base(message, innerException) { }
    }
}
