using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using FTM.Charting.Shared.Drawing;
using FTM.Reports.Interfaces;
using FTM.Shared.PersonFormatUtilities;

namespace FTM.Reports
{
    /// <summary>
    /// Records the drawing calls of a page, in order, and replays them to another renderer as
    /// often as asked (a page drawn once and shown again from the record).
    /// </summary>
    public class CachedPrimitivesRenderer : IPrimitivesRenderer
    {
        private List<Action<IPrimitivesRenderer>> _calls = new List<Action<IPrimitivesRenderer>>();

        /// <summary>
        /// Replays the recorded calls to the renderer; clearAfter drops the record afterwards.
        /// </summary>
        public void Render(IPrimitivesRenderer renderer, bool clearAfter)
        {
            foreach (var call in _calls)
                call(renderer);
            if (clearAfter)
                _calls = new List<Action<IPrimitivesRenderer>>();
        }

        public void StartPage(Size pageSize) { _calls.Add(r => r.StartPage(pageSize)); }

        public void ClosePage() { _calls.Add(r => r.ClosePage()); }

        public void DrawImage(ImageSource src, Rect frame, bool isMainObject) { _calls.Add(r => r.DrawImage(src, frame, isMainObject)); }

        public void DrawText(string text, TextAttributes attrs, FormatExtras extras, Rect frame) { _calls.Add(r => r.DrawText(text, attrs, extras, frame)); }

        public void DrawTextOutlined(string text, TextAttributes attrs, Color color, FormatExtras extras, Rect frame) { _calls.Add(r => r.DrawTextOutlined(text, attrs, color, extras, frame)); }

        public void DrawLine(Pen pen, Point x, Point y) { _calls.Add(r => r.DrawLine(pen, x, y)); }

        public void DrawChartRectangle(ChartBrush brush, Pen pen, Rect rect, double cornerR) { _calls.Add(r => r.DrawChartRectangle(brush, pen, rect, cornerR)); }

        public void DrawRectangle(Brush brush, Pen pen, Rect rect, double cornerR) { _calls.Add(r => r.DrawRectangle(brush, pen, rect, cornerR)); }

        public void DrawPath(Brush brush, Pen pen, IPathInfo path) { _calls.Add(r => r.DrawPath(brush, pen, path)); }

        public void PushTransform(Transform tr) { _calls.Add(r => r.PushTransform(tr)); }

        public void PushClip(Rect clip) { _calls.Add(r => r.PushClip(clip)); }

        public void Pop() { _calls.Add(r => r.Pop()); }
    }
}
