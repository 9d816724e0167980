/*
 * Runs OnKeyUpCommand with a null parameter when the Space key is released over the attached
 * control. Other keys are ignored. The KeyUp handler is added in OnAttached and removed in
 * OnDetaching.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace FTM.Media.Views
{
    public class KeyUpBehavior : Behavior<Control>
    {
        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.KeyUp += KeyUp;
        }
        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.KeyUp -= KeyUp;
        }
        private void KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                OnKeyUpCommand?.Execute(null);
            }
        }


        /// <summary>
        /// The registered name is "OnKeyUpCommand", matching the CLR property rather than the
        /// field, so XAML bindings use that name.
        /// </summary>
        public static readonly DependencyProperty KeyUpCommandProperty =
            DependencyProperty.Register("OnKeyUpCommand", typeof(ICommand), typeof(KeyUpBehavior), new PropertyMetadata(null));
        public ICommand OnKeyUpCommand
        {
            get => (ICommand)GetValue(KeyUpCommandProperty);
            set => SetValue(KeyUpCommandProperty, value);
        }
    }
}
