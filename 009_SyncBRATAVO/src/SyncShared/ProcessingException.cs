using System;

namespace FTM.Sync.Shared
{
    /// <summary>
    /// The online service failed while processing an uploaded or requested tree file.
    /// </summary>
    public class ProcessingException : Exception
    {
        public ProcessingException(ServiceType service, string errorDetails)
            : base(errorDetails)
        {
            Service = service;
        }

        public ProcessingException(ServiceType service, Exception innerException)
            : base(innerException?.Message, innerException)
        {
            Service = service;
        }

        public ServiceType Service { get; }
    }
}
