using System;
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.Commands.CommandCreators
{
    /// <summary>
    /// How the undo history names changes.
    /// </summary>
    public static class CommandDescription
    {
        /// <summary>
        /// The owner the changes made while a scope is open belong to (the innermost scope of the
        /// thread wins): a change saved outside any command opens a default undo step named for
        /// that owner (CommandCreatorHelper.GetDefaultTitleAndDescription).
        /// </summary>
        public static class DefaultCommandOwnerTitleScope
        {
            [ThreadStatic]
            private static Stack<string> s_titles;

            /// <summary>
            /// The title of the innermost open scope, or null.
            /// </summary>
            public static string Current => s_titles != null && s_titles.Count > 0 ? s_titles.Peek() : null;

            /// <summary>
            /// Changes made until the scope is disposed belong to the person of this name.
            /// </summary>
            public static IDisposable OpenPersonScope(IPersonName name)
            {
                (s_titles ?? (s_titles = new Stack<string>())).Push(name?.ToString());
                return new Scope();
            }

            private sealed class Scope : IDisposable
            {
                private bool _disposed;

                public void Dispose()
                {
                    if (_disposed)
                        return;
                    _disposed = true;
                    s_titles.Pop();
                }
            }
        }
    }
}
