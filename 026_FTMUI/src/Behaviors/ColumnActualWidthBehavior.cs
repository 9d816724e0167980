/*
 * Exposes a ColumnDefinition's rendered width as a read-only attached property that bindings can
 * follow. On attach the width is copied once. If the column sits in a Grid, every SizeChanged of
 * that Grid copies ColumnDefinition.ActualWidth again, and detaching removes that handler.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace FTM.UI.Behaviors
{
    public class ColumnActualWidthBehavior : Behavior<ColumnDefinition>
    {
        /// <summary>
        /// Grid found when the behavior attached; non-null also records that Grid_SizeChanged is
        /// subscribed, for OnDetaching to undo.
        /// </summary>
        private Grid _parent;

        public static readonly DependencyPropertyKey ActualWidthPropertyKey = DependencyProperty.RegisterAttachedReadOnly("ActualWidth", typeof (double), typeof(ColumnActualWidthBehavior), new PropertyMetadata());
        public static readonly DependencyProperty ActualWidthProperty = ActualWidthPropertyKey.DependencyProperty;

        public static double GetActualWidth(DependencyObject obj)
        {
            return (double)obj.GetValue(ActualWidthProperty);
        }

        public static void SetActualWidth(DependencyObject obj, double value)
        {
            obj.SetValue(ActualWidthPropertyKey, value);
        }

        protected override void OnAttached()
        {
            // Non-null means this instance is already hooked to a Grid, so a second attach does
            // not subscribe twice.
            if(_parent != null)
                return;

            var parent = AssociatedObject.Parent as Grid;
            // The width is copied even when the parent is not a Grid; in that case it stays at
            // this first reading.
            SetActualWidth(AssociatedObject, AssociatedObject.ActualWidth);
            if(parent != null)
            {
                parent.SizeChanged += Grid_SizeChanged;
                _parent = parent;
            }
        }

        protected override void OnDetaching()
        {
            if (_parent == null)
                return;

            _parent.SizeChanged -= Grid_SizeChanged;
            _parent = null;
        }

        private void Grid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            SetActualWidth(AssociatedObject, AssociatedObject.ActualWidth);
        }
    }
}
