using System.Windows.Forms;

namespace FTM.Charting.Shared.Containers.EventArgs
{
    /// <summary>
    /// An event's value with the modifier keys held when it was raised.
    /// </summary>
    public class EventArgsWithKeyData<T> : System.EventArgs
    {
        public EventArgsWithKeyData(T data, Keys keys)
        {
            Data = data;
            Keys = keys;
        }

        public T Data { get; }

        public Keys Keys { get; }
    }
}
