using System;

namespace FTM.Charting.Shared.Views.GraphView
{
    /// <summary>
    /// A change to the places of a graph chart's boxes, made by the view's presenter and carried
    /// out when the caller applies it (the chart layout dialog applies each, then disposes it).
    /// </summary>
    public interface ILayoutTransform : IDisposable
    {
        void TransformLayout();
    }
}
