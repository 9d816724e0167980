// Stand-in for namespaces of the composite UI application block that the project's files name
// in `using` lines without using any type from them (Microsoft.Practices.CompositeUI.Mvp, .Forms,
// .Events, .UIElements.SmartMenu). A namespace exists only with a type in it, so each holds one
// internal marker.
namespace Microsoft.Practices.CompositeUI.Mvp { internal static class NamespaceMarker { } }
namespace Microsoft.Practices.CompositeUI.Forms { internal static class NamespaceMarker { } }
namespace Microsoft.Practices.CompositeUI.Events { internal static class NamespaceMarker { } }
namespace Microsoft.Practices.CompositeUI.UIElements.SmartMenu { internal static class NamespaceMarker { } }
