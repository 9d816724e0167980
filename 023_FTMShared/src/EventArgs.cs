using System;

namespace FTM.Shared
{
    /// <summary>
    /// Event arguments that carry one value of any type in Data.
    /// </summary>
    public class EventArgs<T> : EventArgs
    {
        public EventArgs(T data)
        {
            Data = data;
        }

        public T Data { get; }
    }
}
