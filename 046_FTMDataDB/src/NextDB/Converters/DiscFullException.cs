using System;
using System.IO;

namespace FTM.Data.NextDB.Converters
{
    /// <summary>
    /// The disc ran full while a tree file was converted.
    /// </summary>
    public class DiscFullException : IOException
    {
        public DiscFullException(string filename, Exception innerException)
            : base(string.Format("The disc is full: '{0}' could not be converted.", filename), innerException)
        {
        }
    }
}
