using System;

namespace TaldaTor.Shared
{
    /// <summary>
    /// Thrown by NameAuthority when a name does not parse cleanly; Error tells why and holds what
    /// was parsed.
    /// </summary>
    public class NameParseException : Exception
    {
        private readonly NameParseError _error;

        internal NameParseException(NameParseError error)
            : this(error, "Name Error", null)
        {
        }

        internal NameParseException(NameParseError error, string msg, Exception innerException)
            : base(msg, innerException)
        {
            _error = error;
        }

        public NameParseError Error
        {
            get { return _error; }
        }
    }
}
