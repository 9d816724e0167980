/*
 * Appends a formatted exception report, a separator line and the build number to the file through
 * StreamEncryptor. Any failure is swallowed, so writing a log entry never throws to the caller.
 */
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using System;
using System.Reflection;
using FTM.Shared.Encryption;
using FTM.Shared.Services;

namespace FTM.TreeVault
{
    /// <summary>
    /// Writes Exceptions into an encrypted log file
    /// </summary>
    public class EncryptedExceptionToLog : ILogService
    {
        private readonly string _filename;
        public EncryptedExceptionToLog(string filename)
        {
            _filename = filename;
        }

        public void WriteException(Exception ex)
        {
            try
            {
                using (
                    var stream = new StreamEncryptor(_filename, true))
                {
                    // The formatter writes into the encryptor's StreamWriter, so its text goes
                    // through the same stream as the WriteLine calls below.
                    new TextExceptionFormatter(stream.StreamWriter, ex).Format();
                    stream.WriteLine("");
                    stream.WriteLine("----------------------------------------------------------------------------------------------------------");
                    stream.WriteLine("Build number: " +
                                     Assembly.GetExecutingAssembly().GetName().Version.MinorRevision);
                    stream.WriteLine("");
                    stream.WriteLine("");
                    stream.Close();
                }
            }
            catch
            {
            }
        }
    }
}
