/*
 * Stacks item layouts vertically within a page's content height. An ItemLayoutElement keeps only
 * the layout id, its position, height and range, so the renderer is looked up in a
 * LayoutsContainer at render or link time. TryAddLayout places each new layout below the previous
 * ones, or pins it to the bottom. ConsumeTailItems pulls items that may not end a page from the
 * previous page to the top of this one.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using FTM.BaseWPF;
using FTM.Reports.Interfaces;

namespace FTM.Reports {
    internal class ItemLayoutElement {
        public double Y { get; internal set; }
        public      double               Height { get; }
        private     string               LayoutId { get; }
        internal    SerializableRenderer.LayoutType    Type   { get; }
        internal    SerializableRenderer.LayoutFlags   Flags  { get; }
        internal    SerializableRenderer.Range         Range  { get; }

        public ItemLayoutElement(SerializableRenderer layout, double yPos, double height, SerializableRenderer.Range range) {
            LayoutId = layout.LayoutId;
            Type = layout.Type;
            Flags = layout.Flags;
            Y = yPos;
            Height = height;
            Range = range;
        }

        /// <summary>
        /// Returns null if the container has no layout with this id, for example after it was
        /// cleared.
        /// </summary>
        internal SerializableRenderer FindLayout(LayoutsContainer layouts) {
            return layouts.LayoutWithId(LayoutId);
        }
    }

    public class PageLayout {
        private readonly double _contentHeight;
        private double _availableHeight;
        private bool _hasHeaderAtTop;
        private readonly List<ItemLayoutElement> _layoutElements;
        public bool IsEmpty => _layoutElements.Count == 0;
        public int PageNumber { get; internal set; }
        public int PageIndex { get; }

        public PageLayout(double contentHeight, int pageIdx) {
            _contentHeight = contentHeight;
            _availableHeight = _contentHeight;
            _hasHeaderAtTop = false;
            _layoutElements = new List<ItemLayoutElement>();
            PageIndex = pageIdx;
            PageNumber = pageIdx;
        }

        internal SerializableRenderer.AddResult TryAddLayout(SerializableRenderer layout) {
            var isHeader = layout.Type == SerializableRenderer.LayoutType.Header;
            if(isHeader && _layoutElements.Count == 0) {
                _hasHeaderAtTop = true;
            }
            // A layout is forced onto an empty page, or one holding only a top header, so an item
            // taller than the page is still placed instead of never fitting.
            var forceLayout = _layoutElements.Count == 0 || _layoutElements.Count == 1 && _hasHeaderAtTop;

            var addResult = layout.TryAddWithAvailableHeight(_availableHeight, forceLayout, out var height,
                                                             out var deltaY, out var range);
            if(addResult == SerializableRenderer.AddResult.CanNotFit) {
                if (forceLayout) {
                    // A forced layout that could not fit is still reported as fully fitting.
                    addResult = SerializableRenderer.AddResult.CompletelyFit;
                }
                else {
                    return addResult;
                }
            }

            if ((layout.Flags & SerializableRenderer.LayoutFlags.BondToBottom) != 0) {
                // A bottom-bound layout ends at the content bottom and fills the page. With
                // contentHeight 1000, height 100 and deltaY 0, Y is 900 and available height drops
                // to 0.
                _layoutElements.Add(new ItemLayoutElement(layout, _contentHeight - height - deltaY, height, range));
                _availableHeight = 0;
            }
            else {
                // Placed at the top of the remaining space. With contentHeight 1000 and 700
                // available, Y = 300 - deltaY, and 700 - height stays available.
                _layoutElements.Add(new ItemLayoutElement(layout, _contentHeight - _availableHeight - deltaY, height, range));
                _availableHeight -= height;
            }

            return addResult;
        }

        internal void DeleteLastSeparators() {
            while(_layoutElements.Count > 0 && _layoutElements[_layoutElements.Count - 1].Type == SerializableRenderer.LayoutType.Separator) {
                _layoutElements.RemoveAt(_layoutElements.Count - 1);
            }
        }

        /// <summary>
        /// Scans back from the previous page's last element, but never its first, over elements
        /// flagged CanNotBeLastOnPage. For [A, B*, C*] idx stops at 0 and becomes 1, so B and C
        /// move here, restacked from Y 0. If C is unflagged, idx becomes 3 and nothing moves.
        /// </summary>
        internal void ConsumeTailItems(PageLayout prevPage) {
            var prevPageElements = prevPage?._layoutElements;
            var count = prevPageElements?.Count ?? 0;

            if(count <= 1) {
                return;
            }

            var idx = count - 1;
            for(;idx >= 1; idx--) {
                if((prevPageElements[idx].Flags & SerializableRenderer.LayoutFlags.CanNotBeLastOnPage) == 0) {
                    break;
                }
            }

            idx++;
            if(idx < count) {
                var firstIdx = idx;
                double Y = 0;

                for (; idx < count; idx++) {
                    var element = prevPageElements[idx];
                    element.Y = Y;
                    _layoutElements.Add(element);
                    Y += element.Height;
                    _availableHeight -= element.Height;
                }

                prevPageElements.RemoveRange(firstIdx, count - firstIdx);

                // A page left holding only a header is emptied, and the header's height is given
                // back.
                if (_layoutElements.Count == 1 &&
                    _layoutElements[0].Type == SerializableRenderer.LayoutType.Header) {
                    // no reason to use a page that has row header in it
                    _availableHeight += _layoutElements[0].Height;
                    _layoutElements.Clear();
                }
            }
        }

        /// <summary>
        /// Lazily yields the links of each element's layout, skipping elements whose layout is
        /// missing or has no links.
        /// </summary>
        public IEnumerable<string> GetHyperlinks(LayoutsContainer layouts) {
            if (_layoutElements == null) {
                yield break;
            }

            foreach(var item in _layoutElements) {
                var links = item.FindLayout(layouts)?.Links;
                if(links != null)
                foreach(var link in links) {
                    yield return link;
                }
            }
        }

        public void Render(IPrimitivesRenderer renderer, LayoutsContainer layouts) {
            foreach (ItemLayoutElement element in _layoutElements) {
                 RenderElement(element, renderer, layouts);
            }
        }

        private void RenderElement(ItemLayoutElement element, IPrimitivesRenderer renderer, LayoutsContainer layouts) {
            // Each element is drawn in its own coordinates, shifted down by its Y; Pop runs after
            // the try, so the transform stack stays balanced even if rendering throws.
            var transform = new TranslateTransform(0, element.Y);
            renderer.PushTransform(transform);
            try {
                element.FindLayout(layouts)?.Render(renderer, element.Range, null, false);
            }
            catch {}
            renderer.Pop();
        }
    }
}
