using System.Windows;
using System.Windows.Media;

namespace FTM.Themes.Controls
{
    /// <summary>
    /// An element that draws its Data: what is drawn is the data's own (a report page, ...), the
    /// element gives it its size and is drawn again whenever the data changes.
    /// </summary>
    public class DrawingVisualHost : FrameworkElement
    {
        /// <summary>
        /// What a DrawingVisualHost draws.
        /// </summary>
        public abstract class DrawData
        {
            protected abstract void Render(DrawingVisualHost parent, DrawingContext dc);

            internal void RenderTo(DrawingVisualHost parent, DrawingContext dc)
            {
                Render(parent, dc);
            }
        }

        public static readonly DependencyProperty DataProperty = DependencyProperty.Register(
            nameof(Data), typeof(DrawData), typeof(DrawingVisualHost),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public DrawData Data
        {
            get { return (DrawData)GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            Data?.RenderTo(this, drawingContext);
        }
    }
}
