/*
 * Exception raised when a URL's domain reference resolves to a blank domain.
 */
using System;

namespace SharedJSONLocationProviderParser
{
    public class InvalidDomainException : Exception
    {
        public InvalidDomainException() {}
    }
}
