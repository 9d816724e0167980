/*
 * A disposable command scope whose work can be abandoned through Cancel.
 */
using System;

namespace FTM.Shared.Commands
{
    public interface ICommandBoundary : IDisposable
    {
        void Cancel();
    }
}
