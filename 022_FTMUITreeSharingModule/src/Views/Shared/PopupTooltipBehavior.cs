using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;

namespace FTM.UI.TreeSharingModule.Views.Shared
{
    /// <summary>
    /// Shows a popup with the element's tip (Content) while the mouse is over the element, and
    /// keeps it open while the mouse is over the popup, so links in it can be clicked.
    /// </summary>
    public class PopupTooltipBehavior : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register(nameof(Content), typeof(object), typeof(PopupTooltipBehavior), new PropertyMetadata(null));

        public object Content
        {
            get => GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        private Popup _popup;

        protected override void OnAttached()
        {
            base.OnAttached();
            _popup = new Popup
            {
                PlacementTarget = AssociatedObject,
                Placement = PlacementMode.Bottom,
                StaysOpen = true,
                Child = new Border { Child = new ContentPresenter { Content = Content } }
            };
            AssociatedObject.MouseEnter += AssociatedObject_MouseEnter;
            AssociatedObject.MouseLeave += Element_MouseLeave;
            _popup.MouseLeave += Element_MouseLeave;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.MouseEnter -= AssociatedObject_MouseEnter;
            AssociatedObject.MouseLeave -= Element_MouseLeave;
            _popup.MouseLeave -= Element_MouseLeave;
            ClosePopup();
            base.OnDetaching();
        }

        private void AssociatedObject_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ((ContentPresenter)((Border)_popup.Child).Child).Content = Content;
            _popup.IsOpen = Content != null;
        }

        private void Element_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!AssociatedObject.IsMouseOver && !_popup.IsMouseOver)
            {
                ClosePopup();
            }
        }

        public void ClosePopup()
        {
            if (_popup != null)
            {
                _popup.IsOpen = false;
            }
        }
    }
}
