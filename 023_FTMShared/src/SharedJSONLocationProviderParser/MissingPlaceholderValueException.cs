/*
 * Exception raised when a path placeholder's value comes back null or blank.
 */
using System;

namespace SharedJSONLocationProviderParser
{
    public class MissingPlaceholderValueException : Exception
    {
        public MissingPlaceholderValueException() {}
    }
}
