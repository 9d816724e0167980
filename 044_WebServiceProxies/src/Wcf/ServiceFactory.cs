using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace FTM.Services.Wcf
{
    /// <summary>
    /// Opens a channel to one of the WCF web services at the address the settings give for it.
    /// timeout is in minutes; zero or less keeps the binding's own.
    /// </summary>
    public static class ServiceFactory
    {
        public static ILocatorService CreateLocatorService(int timeout)
        {
            return Create<ILocatorService>(WebServiceProxies.Properties.Settings.Default.LocatorServiceEndpoint, timeout);
        }

        public static ITransferService CreateTransferService(int timeout)
        {
            return Create<ITransferService>(WebServiceProxies.Properties.Settings.Default.TransferServiceEndpoint, timeout);
        }

        public static ISearchService CreateSearchService(int timeout)
        {
            return Create<ISearchService>(WebServiceProxies.Properties.Settings.Default.SearchServiceEndpoint, timeout);
        }

        public static IMultiSyncService CreateSyncService(int timeout)
        {
            return Create<IMultiSyncService>(WebServiceProxies.Properties.Settings.Default.SyncServiceEndpoint, timeout);
        }

        private static T Create<T>(string address, int timeout)
        {
            var uri = new Uri(address);
            Binding binding = uri.Scheme == Uri.UriSchemeHttps
                ? new BasicHttpBinding(BasicHttpSecurityMode.Transport)
                : new BasicHttpBinding(BasicHttpSecurityMode.None);
            var factory = new ChannelFactory<T>(binding, new EndpointAddress(uri));
            T channel = factory.CreateChannel();
            if (timeout > 0)
            {
                ((IContextChannel)channel).OperationTimeout = new TimeSpan(0, timeout, 0);
            }
            return channel;
        }
    }
}
