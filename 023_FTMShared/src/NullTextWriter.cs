using System.IO;
using System.Text;

namespace FTM.Shared
{
    /// <summary>
    /// A writer that drops everything written to it; the instrumentation listener writes to it
    /// while its log file is being sent.
    /// </summary>
    public class NullTextWriter : TextWriter
    {
        public override Encoding Encoding => Encoding.UTF8;

        public override void Write(char value)
        {
        }
    }
}
