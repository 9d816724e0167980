using System.ComponentModel;

namespace FTM.Shared.Interfaces
{
    /// <summary>
    /// The view model behind the diagnostic page: the page's address (empty until its data is
    /// ready, then announced through PropertyChanged) and the script invoker of the window that
    /// shows it.
    /// </summary>
    public interface IDiagnosticTestHost : IInvokeScriptHost, INotifyPropertyChanged
    {
        string DiagnosticTestEndpoint { get; }
    }
}
