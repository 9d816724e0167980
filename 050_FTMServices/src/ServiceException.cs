using System;

namespace FTM.Services
{
    /// <summary>
    /// Thrown on the client when a service replies with a ServiceFault; carries the fault's error text.
    /// </summary>
    [Serializable]
    public class ServiceException : Exception
    {
        public ServiceException(string message)
            : base(message)
        {
        }
    }
}
