// Stand-in for namespaces of the smart-client library that the project's files name in `using`
// lines without using any type from them (Microsoft.Practices.SmartClient.Interfaces and
// Microsoft.Practices.SmartClient.Library .ViewModel, .Messaging, .EventBroker, .EventArgs,
// .WorkItems). A namespace exists only with a type in it, so each holds one internal marker.
namespace Microsoft.Practices.SmartClient.Interfaces { internal static class NamespaceMarker { } }
namespace Microsoft.Practices.SmartClient.Library.ViewModel { internal static class NamespaceMarker { } }
namespace Microsoft.Practices.SmartClient.Library.Messaging { internal static class NamespaceMarker { } }
namespace Microsoft.Practices.SmartClient.Library.EventBroker { internal static class NamespaceMarker { } }
namespace Microsoft.Practices.SmartClient.Library.EventArgs { internal static class NamespaceMarker { } }
namespace Microsoft.Practices.SmartClient.Library.WorkItems { internal static class NamespaceMarker { } }
