// Stand-in for the utility types of the composite UI application block
// (Microsoft.Practices.CompositeUI.Utility). Written from the callers in this project.
using System;

namespace Microsoft.Practices.CompositeUI.Utility
{
    /// <summary>Event arguments carrying one value.</summary>
    public class DataEventArgs<TData> : EventArgs
    {
        public DataEventArgs(TData data)
        {
            Data = data;
        }

        public TData Data { get; }

        public override string ToString() => Data?.ToString() ?? string.Empty;
    }
}
