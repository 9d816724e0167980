/*
 * An internal stack of CommandBoundary objects. A default boundary is pushed with a title and
 * closed, and other boundaries are pushed, popped with an end-of-stack flag, removed at any depth,
 * or found as the last one of a given type.
 */
using System;

namespace FTM.Shared.Commands
{
    internal interface ICommandBoundaryStack
    {
        void PushDefault(String title, String description);
        void CloseDefault();

        CommandBoundary Current { get; }

        void Push(CommandBoundary cmd);
        CommandBoundary Pop(out Boolean endOfStack);

        void Remove(CommandBoundary cmd);

        Boolean StackEmpty { get; }
        T FindLastOf<T>() where T : CommandBoundary;
    }
}
