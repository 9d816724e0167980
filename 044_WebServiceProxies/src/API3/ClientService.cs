namespace WebServiceProxies.API3
{
    /// <summary>
    /// Base of the REST (API3) client services: the timeout and the server certificate check of
    /// the WCF client services, without their channels.
    /// </summary>
    public class ClientService : WebServiceProxies.ClientService
    {
    }
}
