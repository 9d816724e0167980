/*
 * Endpoint behavior that adds a new BehaviorType instance as a client inspector, and on the
 * service side as a dispatch inspector on every endpoint sharing the channel dispatcher.
 * BehaviorType must implement the inspector interface for the side it is used on. The cast through
 * object defers that check to run time, where a mismatch throws InvalidCastException.
 */
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace FTM.Services
{
    public class MessageInspectorBehavior<BehaviorType> : IEndpointBehavior
        where BehaviorType : new()
    {
        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection parameters)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime runtime)
        {
            runtime.MessageInspectors.Add((IClientMessageInspector)(object)new BehaviorType());
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher dispatcher)
        {
            foreach (EndpointDispatcher endpointDispatcher in dispatcher.ChannelDispatcher.Endpoints)
            {
                endpointDispatcher.DispatchRuntime.MessageInspectors.Add((IDispatchMessageInspector)(object)new BehaviorType());
            }
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }
    }
}
