using System;

namespace FTM.Sync.Shared
{
    /// <summary>
    /// A tree file could not be sent to the online service.
    /// </summary>
    public class UploadException : Exception
    {
        public UploadException(ServiceType service, Exception innerException)
            : base(innerException?.Message, innerException)
        {
            Service = service;
        }

        public UploadException(ServiceType service, Exception innerException, string message)
            : base(message, innerException)
        {
            Service = service;
        }

        public UploadException(ServiceType service, Exception innerException, string location, string fileName)
            : base(string.Format("Upload of {0} to {1} failed.", fileName, location), innerException)
        {
            Service = service;
            Location = location;
            FileName = fileName;
        }

        public ServiceType Service { get; }

        public string Location { get; }

        public string FileName { get; }
    }
}
