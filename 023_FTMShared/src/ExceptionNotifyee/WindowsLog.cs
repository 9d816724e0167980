/*
 * A singleton exception sink. It copies the static FileName and FtmVersion into the exception's
 * Data when they are set, then passes the exception to the Enterprise Library ExceptionPolicy
 * under "Default Policy". A null exception is ignored, and anything thrown during handling is
 * caught and dropped, so the caller never sees it.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace FTM.Shared.ExceptionNotifyee
{
    public class WindowsLog : IExceptionNotifyee
    {
        private static readonly WindowsLog _instance = new WindowsLog();

        public static IExceptionNotifyee Instance => _instance;

        public static string FileName { get; set; }

        public static string FtmVersion { get; set; }

        public void HandleException(Exception exception)
        {
            if (exception == null)
                return;

            try
            {
                if (!string.IsNullOrEmpty(FileName))
                    exception.Data["FileName"] = FileName;
                if (!string.IsNullOrEmpty(FtmVersion))
                    exception.Data["FtmVersion"] = FtmVersion;

                ExceptionPolicy.HandleException(exception, "Default Policy");
            }
            catch
            {
                //Ignore exceptions during exception handling
            }
        }
    }
}
