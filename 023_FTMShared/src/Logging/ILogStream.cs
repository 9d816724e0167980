/*
 * A sink that accepts log output one line at a time.
 */
using System.Diagnostics.CodeAnalysis;

using ICSharpCode.SharpZipLib.Zip;

namespace FTM.Shared.Logging
{
    public interface ILogStream
    {
        void WriteLine(string value);
    }
}
