/*
 * A WCF behavior that can be attached at service, endpoint or contract level. At any of these
 * levels it installs an ExceptionMarshallingErrorHandler on the service side and an
 * ExceptionMarshallingMessageInspector on the client side. All interface methods funnel into two
 * private helpers, and the required methods that have nothing to add stay empty. Because it
 * derives from Attribute it can be placed on a class, and ExceptionMarshallingElement exposes it
 * to configuration.
 */
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using FTM.Services;

namespace FTM.Services
{
    public class ExceptionMarshallingBehavior : Attribute, IServiceBehavior, IEndpointBehavior, IContractBehavior
    {
        /// <summary>
        /// Returns early if an inspector of this type is already present. This way, applying the
        /// behavior at both contract and endpoint level adds only one inspector, and a fault isn't
        /// converted twice.
        /// </summary>
        private void ApplyClientBehavior(ClientRuntime runtime)
        {
            foreach (IClientMessageInspector clientInspector in runtime.MessageInspectors)
            {
                if (clientInspector is ExceptionMarshallingMessageInspector)
                {
                    return;
                }
            }

            runtime.MessageInspectors.Add(new ExceptionMarshallingMessageInspector());
        }

        /// <summary>
        /// The same duplicate check applies to the error handler. Several endpoints can share one
        /// ChannelDispatcher, and without the check the handler would be added once per endpoint.
        /// </summary>
        private void ApplyDispatchBehavior(ChannelDispatcher dispatcher)
        {
            foreach (IErrorHandler errorHandler in dispatcher.ErrorHandlers)
            {
                if (errorHandler is ExceptionMarshallingErrorHandler)
                {
                    return;
                }
            }

            dispatcher.ErrorHandlers.Add(new ExceptionMarshallingErrorHandler());
        }

        void IContractBehavior.AddBindingParameters(ContractDescription contract, ServiceEndpoint endpoint, BindingParameterCollection parameters)
        {
        }

        void IContractBehavior.ApplyClientBehavior(ContractDescription contract, ServiceEndpoint endpoint, ClientRuntime runtime)
        {
            ApplyClientBehavior(runtime);
        }

        void IContractBehavior.ApplyDispatchBehavior(ContractDescription contract, ServiceEndpoint endpoint, DispatchRuntime runtime)
        {
            ApplyDispatchBehavior(runtime.ChannelDispatcher);
        }

        void IContractBehavior.Validate(ContractDescription contract, ServiceEndpoint endpoint)
        {
        }

        void IEndpointBehavior.AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection parameters)
        {
        }

        void IEndpointBehavior.ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime runtime)
        {
            ApplyClientBehavior(runtime);
        }

        void IEndpointBehavior.ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher dispatcher)
        {
            ApplyDispatchBehavior(dispatcher.ChannelDispatcher);
        }

        void IEndpointBehavior.Validate(ServiceEndpoint endpoint)
        {
        }

        void IServiceBehavior.AddBindingParameters(ServiceDescription service, ServiceHostBase host, Collection<ServiceEndpoint> endpoints, BindingParameterCollection parameters)
        {
        }

        /// <summary>
        /// At service level every channel dispatcher of the host is covered. IServiceBehavior has
        /// no client-side counterpart.
        /// </summary>
        void IServiceBehavior.ApplyDispatchBehavior(ServiceDescription service, ServiceHostBase host)
        {
            foreach (ChannelDispatcher dispatcher in host.ChannelDispatchers)
            {
                ApplyDispatchBehavior(dispatcher);
            }
        }

        void IServiceBehavior.Validate(ServiceDescription service, ServiceHostBase host)
        {
        }
    }
}
