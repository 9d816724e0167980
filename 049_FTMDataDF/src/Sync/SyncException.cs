using System;
using FTM.Sync.Shared;

namespace FTM.Data.DF.Sync
{
    /// <summary>
    /// Sync can't be done; Service says which online service failed.
    /// </summary>
    public class SyncException : Exception
    {
        public SyncException(ServiceType service, string message)
            : base(message)
        {
            Service = service;
        }

        public ServiceType Service { get; }
    }
}
