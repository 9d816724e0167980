using System;
using System.IO;

namespace FTM.Shared.IO
{
    /// <summary>
    /// A text log written line by line to one file, which is created anew when opened.
    /// </summary>
    public class LogFile
    {
        private StreamWriter _writer;

        public LogFile(string fileName)
        {
            FileName = fileName;
            _writer = new StreamWriter(fileName, false, System.Text.Encoding.UTF8);
        }

        public string FileName { get; }

        public void WriteLine()
        {
            _writer?.WriteLine();
        }

        public void Write(string text)
        {
            _writer?.WriteLine(text);
        }

        public void Flush()
        {
            _writer?.Flush();
        }

        public void Close()
        {
            _writer?.Close();
            _writer = null;
        }
    }
}
