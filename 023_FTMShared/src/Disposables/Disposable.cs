/*
 * A factory for disposables: Empty returns a shared no-op instance, and Create returns one that
 * runs an action once.
 */
using System;

namespace FTM.Shared.Disposables
{
    public static class Disposable
    {
        public static IDisposable Empty => EmptyDisposable.Instance;

        public static IDisposable Create(Action action) => new AnonymousDisposable(action);
    }
}
