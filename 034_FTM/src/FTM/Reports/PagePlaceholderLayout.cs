/*
 * A page-type layout that records, besides what the base class keeps for each container, the
 * transformed bounds of the container marked as page contents in ContentFrame; if several are
 * added, the last one wins.
 */
using System.Windows;
using System.Windows.Media;

namespace FTM.Reports {
    public class PagePlaceholderLayout : SerializableRenderer {
        public Rect ContentFrame { get; private set; }

        internal PagePlaceholderLayout(string layoutId): base(layoutId, LayoutType.Page) { }

        public override void AddContainer(FrameworkElement container, GeneralTransform transform) {
            base.AddContainer(container, transform);

            var tbounds = transform.TransformBounds(new Rect(container.RenderSize));
            if(ReportItemLayout.GetContainerType(container) == ContainerType.PageContents) {
                ContentFrame = tbounds;
            }
        }
    }
}
