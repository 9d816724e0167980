using System;

namespace FTM.Shared
{
    /// <summary>
    /// Raising of events: an event with no subscribers is raised without effect.
    /// </summary>
    public static class EventExtensions
    {
        public static void Raise<T>(this EventHandler<T> handler, object sender, T e) where T : EventArgs
        {
            handler?.Invoke(sender, e);
        }

        /// <summary>
        /// Raises an event that carries one value, wrapped in EventArgs of that value.
        /// </summary>
        public static void Raise<T>(this EventHandler<EventArgs<T>> handler, object sender, T data)
        {
            handler?.Invoke(sender, new EventArgs<T>(data));
        }

        /// <summary>
        /// The value wrapped in EventArgs of that value.
        /// </summary>
        public static EventArgs<T> Arguments<T>(this T data)
        {
            return new EventArgs<T>(data);
        }

        public static void Raise(this EventHandler handler, object sender, EventArgs e = null)
        {
            handler?.Invoke(sender, e ?? EventArgs.Empty);
        }
    }
}
