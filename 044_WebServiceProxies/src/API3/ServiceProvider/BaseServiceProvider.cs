using System.Linq;
using Sync.BRATAVO;
using Sync.BRATAVO.Model;
using WebServiceProxies.API3.Exception;

namespace WebServiceProxies.API3.ServiceProvider
{
    /// <summary>
    /// Provider for the tree service calls whose reply is a BaseResponse: a reply that carries
    /// errors is thrown as API3ResponseException holding the request and the reply.
    /// </summary>
    public class BaseServiceProvider<D, U> : GenericServiceProvider<D, U>
            where D : class
            where U : BaseResponse
    {
        private readonly API3ResponseObjectPool _responseObjectPool;

        public BaseServiceProvider(IRestRequest request, D requestData)
            : base(request, requestData) { }

        /// <summary>
        /// Replies are kept in the pool until the pool is released.
        /// </summary>
        public BaseServiceProvider(IRestRequest request, D requestData, API3ResponseObjectPool responseObjectPool)
            : base(request, requestData)
        {
            _responseObjectPool = responseObjectPool;
        }

        public override U SendRequest()
        {
            U output = base.SendRequest();

            if (output != null)
            {
                _responseObjectPool?.Add(output);

                if (output.Errors != null && output.Errors.Any())
                {
                    throw new API3ResponseException<D, U>(RequestData, output);
                }
            }

            return output;
        }
    }
}
