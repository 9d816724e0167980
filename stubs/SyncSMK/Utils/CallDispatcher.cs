// Stands in for the cloud-sync client's call-dispatcher contract: the client hands its event
// callbacks to the program's dispatcher so they run on the UI thread.
using System;
using System.Threading.Tasks;

namespace Sync.SMK.Utils.Threading
{
    public interface ICallDispatcher
    {
        bool HasToBeDispatched { get; }

        void Invoke(Action callback);

        Task InvokeAsync(Action callback);
    }
}
