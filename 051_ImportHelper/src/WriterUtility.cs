/*
 * Writes text lines to a file stream as ASCII, ending each line with CRLF. Debug lines are written
 * only while the debug flag is set. Close releases the stream once, and the finalizer calls it as
 * a fallback.
 */
using System;
using System.IO;
using System.Text;

namespace ImportHelper
{
    public class WriterUtility
    {
        FileStream _writer;
        bool _isDebugging;

        public bool IsDebugMode
        {
            set { this._isDebugging = value; }
        }

        public WriterUtility(FileStream writer)
        {
            this._writer = writer;
            this._isDebugging = ImportWorker.IsDebuggingAndStandAlone;
        }

        public WriterUtility(String fileName)
        {
            // FileMode.CreateNew throws IOException if the file already exists.
            this._writer = new FileStream(fileName, FileMode.CreateNew);
        }

        ~WriterUtility()
        {
            this.Close();
        }

        /// <summary>
        /// With formatMe set, the text is wrapped in a "[DEBUG]===" banner. Otherwise it is written
        /// unchanged.
        /// </summary>
        public void WriteDebug(String txt, bool formatMe)
        {
            if (this._isDebugging)
            {
                if (formatMe)
                    this.Write(String.Format("[DEBUG]==========={0}===========", txt));
                else
                    this.Write(txt);
            }
        }

        public void Write(String txt)
        {
            if (this._writer != null)
            {
                // Encoding.ASCII replaces characters outside ASCII with '?'. After Close nulls the
                // stream, Write does nothing.
                byte[] info = Encoding.ASCII.GetBytes(txt);
                this._writer.Write(info, 0, info.Length);

                info = Encoding.ASCII.GetBytes("\r\n");
                this._writer.Write(info, 0, info.Length);
            }
        }

        /// <summary>
        /// Setting the stream to null makes repeated calls harmless, including the one from the
        /// finalizer.
        /// </summary>
        public void Close()
        {
            if (this._writer != null)
            {
                this._writer.Close();
                this._writer = null;
            }
        }
    }
}
