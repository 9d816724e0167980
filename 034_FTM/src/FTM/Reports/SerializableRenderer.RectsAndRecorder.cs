/*
 * Records layout drawing calls as a list of replayable commands, so a laid-out item, header or
 * separator can later be drawn whole or in vertical slices across pages. AddSeparator marks split
 * points as a Y position plus a command index. AddNonSplittableRange followed by AnalyzeSeparators
 * discards split points that fall inside unbreakable bands. After SetSizes supplies the height,
 * pagination calls PrepareForAdd and then TryAddWithAvailableHeight repeatedly, each call
 * consuming the next slice. Render replays a returned command range and hands container frames to
 * a callback instead of drawing them.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using FTM.Reports.Interfaces;
using FTM.Shared.PersonFormatUtilities;

namespace FTM.Reports
{
    /// <summary>
    /// Fill command whose four corner radii are averaged into a single radius, so corners of 4, 4,
    /// 8 and 8 draw with 6.
    /// </summary>
    internal class SerializableFillRect : SerializableRenderCommand
    {
        private readonly Rect _rect;
        private readonly CornerRadius? _corners;
        private readonly Brush _brush;
        private readonly double _cornerR;

        internal SerializableFillRect(Rect rect, CornerRadius? corners, Brush brush)
        {
            _rect   = rect;
            _corners = corners;
            _cornerR = corners == null ? 0.0 : 0.25 * (corners.Value.TopLeft + corners.Value.BottomLeft + corners.Value.TopRight + corners.Value.BottomRight);
            // Solid brushes are cloned and frozen, and image brushes are rebuilt from the listed
            // properties and frozen, so later property changes on the caller's brush do not alter
            // the recording. Any other brush type leaves _brush null, and a null brush is passed
            // to the renderer.
            if (brush is SolidColorBrush)
            {
                _brush = brush?.Clone();
                _brush?.Freeze();
            }
            else if (brush is ImageBrush ib)
            {
                _brush = new ImageBrush()
                {
                    ImageSource = ib.ImageSource,
                    Opacity = ib.Opacity,
                    TileMode = ib.TileMode,
                    Stretch = ib.Stretch,
                    Viewport = ib.Viewport,
                    ViewportUnits = ib.ViewportUnits
                };
                _brush.Freeze();
            }
        }

        #region Overrides of SerializableRenderCommand

        internal override void Render(IPrimitivesRenderer renderer, bool isMainObject)
        {
            renderer.DrawRectangle(_brush, null, _rect, _cornerR);
        }

        #endregion
    }

    /// <summary>
    /// Stroke command that uses a frozen clone of the pen and the same averaged corner radius as
    /// the fill command; a null pen stays null.
    /// </summary>
    internal class SerializableStrokeRect : SerializableRenderCommand
    {
        private readonly Rect _rect;
        private readonly CornerRadius? _corners;
        private readonly double _cornerR;
        private readonly Pen _pen;

        public SerializableStrokeRect(Rect rect, CornerRadius? corners, Pen pen)
        {
            _rect    = rect;
            _corners = corners;
            _cornerR = corners == null ? 0.0 : 0.25 * (corners.Value.TopLeft + corners.Value.BottomLeft + corners.Value.TopRight + corners.Value.BottomRight);
            _pen     = pen?.Clone();
            _pen?.Freeze();
        }

        #region Overrides of SerializableRenderCommand

        internal override void Render(IPrimitivesRenderer renderer, bool isMainObject)
        {
            renderer.DrawRectangle(null, _pen, _rect, _cornerR);
        }

        #endregion
    }

    /// <summary>
    /// Marks where an embedded container sits, with its frame converted into layout coordinates by
    /// the transform. It draws nothing itself, because SerializableRenderer.Render hands its frame
    /// and type to a callback instead.
    /// </summary>
    internal class SerializableRenderContainer : SerializableRenderCommand
    {
        internal readonly Rect Frame;
        internal readonly ContainerType ContainerType;

        public SerializableRenderContainer(FrameworkElement container, GeneralTransform transform)
        {
            Frame = transform.TransformBounds(new Rect(container.RenderSize));
            ContainerType = ReportItemLayout.GetContainerType(container);
        }

        #region Overrides of SerializableRenderCommand

        internal override void Render(IPrimitivesRenderer renderer, bool isMainObject)
        {}

        #endregion
    }

    public class SerializableRenderer : ILayoutResult
    {
        /// <summary>
        /// Slice of the command list; FullRange has a negative start, which means every command,
        /// and its Length is ignored.
        /// </summary>
        public struct Range
        {
            public static readonly Range FullRange = new Range(-1, 0);
            public readonly int Start;
            public readonly int Length;
            public bool IsFull => Start < 0;
            public Range(int start, int leng)
            {
                Start = start;
                Length = leng;
            }
        }
        public enum LayoutType
        {
            Item,
            Header,
            Separator,
            Page
        }

        /// <summary>
        /// Placement hints copied from the data item; headers always get CanNotBeLastOnPage.
        /// </summary>
        [Flags]
        public enum LayoutFlags
        {
            Default             = 0,
            CanNotBeLastOnPage  = 0x0001,
            BondToBottom        = 0x0002,
            AddSeparatorAfter   = 0x0004
        }

        /// <summary>
        /// A permitted split point: Y is its vertical offset, and Index is the command count at the
        /// moment it was recorded, so commands before Index belong to the slice above it.
        /// </summary>
        private class SeparatorInfo        
        {
            internal double  Y { get; }
            internal int     Index { get; }
            internal SeparatorInfo(double y, int i)
            {
                Y = y;
                Index = i;
            }
        }

        private struct VRange
        {
            internal double Y { get; }
            internal double Height { get; }
            internal VRange(double y, double h)
            {
                Y = y;
                Height = h;
            }
        }

        internal enum AddResult
        {
            CanNotFit,
            CompletelyFit,
            PartialyFit
        }

        private List<SerializableRenderCommand> _commands;
        private List<SeparatorInfo> _separators;
        private HashSet<string>     _hyperlinks;
        private Size _renderSize;
        private Size _desiredSize;
        private List<VRange> _nonSplitRanges;
        /// <summary>
        /// Index of the last separator consumed by TryAddWithAvailableHeight, or -1 when no slice
        /// has been taken yet.
        /// </summary>
        private int _currentSeparatorIndex;

        public string LayoutId { get; }
        public string TableId { get; }
        public LayoutType Type { get; }
        public LayoutFlags Flags { get; }
        public IReadOnlyCollection<string> Links => _hyperlinks;

        /// <summary>
        /// Fitting uses the desired height passed to SetSizes, not the render size.
        /// </summary>
        private double LayoutHeight => _desiredSize.Height;

        public static SerializableRenderer RendererWithDataItem(ReportDataItem item)
        {
            return new SerializableRenderer(item);
        }
        public static SerializableRenderer RendererWithHeaderId(string headerId)
        {
            return new SerializableRenderer(headerId, LayoutType.Header);
        }
        public static SerializableRenderer RendererForItemSeparator(string separatorId)
        {
            return new SerializableRenderer(separatorId, LayoutType.Separator);
        }

        protected SerializableRenderer(ReportDataItem item)
        {
            Type = LayoutType.Item;
            LayoutId = item.Id.ToString();
            TableId = item.TableId;
            LayoutFlags flags = LayoutFlags.Default;
            if (item.CanNotBeLastOnPage)
            {
                flags |= LayoutFlags.CanNotBeLastOnPage;
            }
            if (item.BondToBottom)
            {
                flags |= LayoutFlags.BondToBottom;
            }
            if (item.DisplaySeparator)
            {
                flags |= LayoutFlags.AddSeparatorAfter;
            }
            Flags = flags;
            _commands = new List<SerializableRenderCommand>();
        }

        protected SerializableRenderer(string layoutId, LayoutType type)
        {
            LayoutId = layoutId;
            Type = type;
            if (type == LayoutType.Header)
            {
                Flags |= LayoutFlags.CanNotBeLastOnPage;
            }
            _commands = new List<SerializableRenderCommand>();
        }
        
        public void SetSizes(Size renderSize, Size desiredSize)
        {
            _renderSize = renderSize;
            _desiredSize = desiredSize;
        }

        internal void AddNonSplittableRange(double startY, double height)
        {
            if (_nonSplitRanges == null)
            {
                _nonSplitRanges = new List<VRange>();
            }
            _nonSplitRanges.Add(new VRange(startY, height));
        }

        /// <summary>
        /// Drops every separator whose Y falls inside any recorded band, counting the lower edge
        /// but not the upper edge. For a band at 100 with height 50, a separator at 120 is removed
        /// and one at 150 is kept. The bands are cleared afterward, and the method does nothing
        /// unless both bands and separators exist.
        /// </summary>
        internal void AnalyzeSeparators()
        {
            if (_nonSplitRanges == null || _separators == null)
            {
                return;
            }
            _separators.RemoveAll( s => {
                    foreach (VRange r in _nonSplitRanges)
                    {
                        if (s.Y >= r.Y && s.Y < (r.Y + r.Height))
                            return true;
                    }
                    return false;
                }
            );
            _nonSplitRanges = null;
        }

        /// <summary>
        /// Must run before the first TryAddWithAvailableHeight call of a page flow; otherwise the
        /// index starts at 0 and the first separator is treated as already consumed.
        /// </summary>
        internal void PrepareForAdd()
        {
            _currentSeparatorIndex = -1;
        }

        /// <summary>
        /// Fits the next slice, starting after the last consumed separator, into availableHeight.
        /// Example with height 500 and separators at Y 200 (index 10) and Y 350 (index 20): after
        /// PrepareForAdd, a call with 300 finds that 200 fits and 350 does not, returning
        /// PartialyFit, range (0, 10), taken 200, offset 0. A following call with 400 has 300 left,
        /// returning CompletelyFit, range from 10 to the end, taken 300, offset 200.
        /// </summary>
        internal AddResult TryAddWithAvailableHeight(double availableHeight, bool acceptAnyway, out double takenSpace, out double yOffset, out Range range)
        {
            SeparatorInfo curs = _currentSeparatorIndex >= 0 ? _separators[_currentSeparatorIndex] : null;
            double v1 = curs?.Y ?? 0;
            int cmdstart = curs?.Index ?? 0;
            double remaing = LayoutHeight - v1;
            if (remaing <= availableHeight)
            {
                range = (curs == null) ? Range.FullRange : new Range(cmdstart, _commands.Count - cmdstart);
                takenSpace = remaing;
                yOffset = v1;
                return AddResult.CompletelyFit;
            }
            // Separators must be in ascending Y order, because the scan stops at the first one
            // that does not fit; prev ends as the last split point that still fits.
            if ((_separators != null))
            {
                SeparatorInfo prev = null;
                int i;
                int cnt = _separators.Count;
                i = _currentSeparatorIndex >= 0 ? _currentSeparatorIndex + 1 : 0;
                for (; i < cnt; i++)
                {
                    SeparatorInfo s = _separators[i];
                    if (s.Y - v1 >= availableHeight)
                        break;
                    prev = s;
                }
                if (prev != null)
                {
                    _currentSeparatorIndex = i - 1;
                    range = new Range(cmdstart, prev.Index - cmdstart);
                    takenSpace = prev.Y - v1;
                    yOffset = v1;
                    return AddResult.PartialyFit;
                }
            }
            // No split point fits, so the whole layout is reported with its full height and the
            // consumed-separator index is left unchanged.
            range = Range.FullRange;
            takenSpace = LayoutHeight;
            yOffset = 0;
            return AddResult.CanNotFit;
        }

        #region Implements ILayoutResult

        public virtual void RenderText(string text, Rect frame, TextAttributes attrs, FormatExtras extras)
        {
            _commands.Add(new SerializableRenderText(text, frame, attrs, extras));

            // Hyperlink strings found in the text's format extras are collected once each into
            // Links, which stays null until the first link arrives.
            if (extras?.TryGetValue(FormatExtras.kKeyHyperlink, out object hl) == true)
            {
                string link = hl as string;
                if (link != null)
                {
                    if (_hyperlinks == null)
                    {
                        _hyperlinks = new HashSet<string>();
                    }
                    _hyperlinks.Add(link);
                }
            }
        }

        public virtual void RenderImage(ImageSource src, Rect frame)
        {
            _commands.Add(new SerializableRenderImage(src, frame));
        }

        public virtual void StrokeLine(Point x, Point y, Pen pen)
        {
            _commands.Add(new SerializableStrokeLine(x, y, pen));
        }

        public virtual void FillRect(Rect rect, CornerRadius? corners, Brush brush)
        {
            _commands.Add(new SerializableFillRect(rect, corners, brush));
        }
        public virtual void StrokeRect(Rect rect, CornerRadius? corners, Pen pen)
        {
            _commands.Add(new SerializableStrokeRect(rect, corners, pen));
        }

        public virtual void AddContainer(FrameworkElement container, GeneralTransform transform)
        {
            _commands.Add(new SerializableRenderContainer(container, transform));
        }

        /// <summary>
        /// Records the split point at the current command count, so it must be called after the
        /// commands drawn above it.
        /// </summary>
        public virtual void AddSeparator(double top)
        {
            if (_separators == null)
            {
                _separators = new List<SeparatorInfo>();
            }
            _separators.Add(new SeparatorInfo(top, _commands.Count));
        }
        #endregion

        /// <summary>
        /// Replays the commands in the range, clamping the end to the list length. Containers go to
        /// containerRenderer, or are skipped when it is null, and every other command draws itself.
        /// </summary>
        public void Render(IPrimitivesRenderer renderer, Range range, Action<Rect, ContainerType>containerRenderer, bool isMainObject = false)
        { 
            int s = range.IsFull ? 0 : range.Start;
            int e = range.IsFull ? _commands.Count : Math.Min(range.Start + range.Length, _commands.Count);
            for (int i = s; i < e; i++)
            {
                SerializableRenderCommand cmd = _commands[i];
                if (cmd is SerializableRenderContainer cont)
                {
                    containerRenderer?.Invoke(cont.Frame, cont.ContainerType);
                }
                else cmd.Render(renderer, isMainObject);
            }
        }
    }
}
