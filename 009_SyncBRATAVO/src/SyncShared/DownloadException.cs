using System;

namespace FTM.Sync.Shared
{
    /// <summary>
    /// A tree file could not be fetched from the online service.
    /// </summary>
    public class DownloadException : Exception
    {
        public DownloadException(ServiceType service, string message)
            : base(message)
        {
            Service = service;
        }

        public DownloadException(ServiceType service, Exception innerException)
            : base(innerException?.Message, innerException)
        {
            Service = service;
        }

        public DownloadException(ServiceType service, Guid monitorId, Exception innerException, string message)
            : base(message, innerException)
        {
            Service = service;
            MonitorId = monitorId;
        }

        public ServiceType Service { get; }

        /// <summary>
        /// The id of the service's work the file belonged to.
        /// </summary>
        public Guid MonitorId { get; }
    }
}
