/*
 * Appends a formatted exception report, a separator line and the build number to a plain UTF-8 log
 * file. Any error, such as a locked file or a missing directory, is swallowed, so WriteException
 * never throws.
 */
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using System;
using System.IO;
using System.Reflection;
using System.Text;
using FTM.Shared.Services;

namespace FTM.TreeVault
{
    /// <summary>
    /// Writes Exceptions into a log file
    /// </summary>
    public class ExceptionToLog : ILogService
    {
        private readonly string _filename;
        public ExceptionToLog(string filename)
        {
            _filename = filename;
        }

        public void WriteException(Exception ex)
        {
            try
            {
                // FileMode.Append creates the file if it is missing and writes at its end; Append
                // is only allowed together with FileAccess.Write.
                using (FileStream fs = new FileStream(_filename, FileMode.Append, FileAccess.Write))
                using (StreamWriter sw = new StreamWriter(fs, Encoding.UTF8))
                {
                    new TextExceptionFormatter(sw, ex).Format();
                    sw.WriteLine();
                    sw.WriteLine("----------------------------------------------------------------------------------------------------------");
                    sw.WriteLine("Build number: " + Assembly.GetExecutingAssembly().GetName().Version.MinorRevision);
                    sw.WriteLine();
                    sw.WriteLine();
                }
            }
            catch
            {
            }
        }
    }
}
