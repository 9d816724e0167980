/*
 * A singleton no-op disposable. The private constructor keeps Instance as the only object, and
 * Dispose does nothing.
 */
using System;

namespace FTM.Shared.Disposables
{
    internal sealed class EmptyDisposable : IDisposable
    {
        public static readonly EmptyDisposable Instance = new EmptyDisposable();

        private EmptyDisposable() { }

        public void Dispose() { }
    }
}
