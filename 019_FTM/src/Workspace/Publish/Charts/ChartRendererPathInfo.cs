/*
 * Adapts a PathBuffer to the path interfaces used by PDF export: its System.Drawing path is
 * exposed as SDPath, and enumerating it yields the buffer's decomposed path elements. Both members
 * read from the stored buffer on every call.
 */
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Models;
using FTM.Reports.Export.PDF;
using FTM.Reports.Interfaces;
using FTM.Reports.Utils;
using System.Drawing.Drawing2D;

namespace FTM.Workspace.Publish.Charts
{
    class ChartRendererPathInfo : IPathInfo, ISDPathProvider, IPathDecompositor, System.Collections.Generic.IEnumerable<PathDecomposedElement>
    {
        public GraphicsPath SDPath => _buf.SDPath;

        PathBuffer _buf;

        internal ChartRendererPathInfo(PathBuffer buf)
        {
            this._buf = buf;
        }

        public System.Collections.Generic.IEnumerator<PathDecomposedElement> GetEnumerator() => _buf.GetElements();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
