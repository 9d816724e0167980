using System.Collections.Generic;
using System.Threading;

namespace FTM.Charting.Shared.Containers.EventArgs
{
    /// <summary>
    /// Event arguments carrying named values. Every instance gets its own EventId, so a handler can
    /// tell a re-raised event (same instance, same id) from a new one.
    /// </summary>
    public class StringDictionaryEventArgs : System.EventArgs
    {
        private static long lastEventId;

        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private readonly long eventId = Interlocked.Increment(ref lastEventId);

        public long EventId
        {
            get { return eventId; }
        }

        public object this[string key]
        {
            get
            {
                object value;
                values.TryGetValue(key, out value);
                return value;
            }
            set { values[key] = value; }
        }

        /// <summary>
        /// Adding a key already present replaces its value.
        /// </summary>
        public void Add(string key, object value)
        {
            values[key] = value;
        }

        public bool Remove(string key)
        {
            return values.Remove(key);
        }

        public bool ContainsKey(string key)
        {
            return values.ContainsKey(key);
        }

        public ICollection<string> Keys
        {
            get { return values.Keys; }
        }
    }
}
