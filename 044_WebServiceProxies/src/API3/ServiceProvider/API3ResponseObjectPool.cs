using System.Collections.Generic;
using Sync.BRATAVO.Model;

namespace WebServiceProxies.API3.ServiceProvider
{
    /// <summary>
    /// Holds the replies of one download run, so they are let go together when the run releases
    /// the pool.
    /// </summary>
    public class API3ResponseObjectPool
    {
        private readonly object _lock = new object();
        private readonly List<BaseResponse> _responses = new List<BaseResponse>();

        public void Add(BaseResponse response)
        {
            lock (_lock)
            {
                _responses.Add(response);
            }
        }

        public void Release()
        {
            lock (_lock)
            {
                _responses.Clear();
            }
        }
    }
}
