/*
 * Behavior that runs a bound command when the Space key is released on the attached control; other
 * keys are ignored.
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
                OnKeyUpCommand?.Execute(null);
        }

        /// <summary>
        /// Registered under the name OnKeyUpCommand, so markup and bindings use that name rather
        /// than the field's name.
        /// </summary>
        public static readonly DependencyProperty KeyUpCommandProperty = DependencyProperty.Register(nameof(OnKeyUpCommand), typeof(ICommand), typeof(KeyUpBehavior), new PropertyMetadata(null));

        public ICommand OnKeyUpCommand
        {
            get { return (ICommand)GetValue(KeyUpCommandProperty); }
            set { SetValue(KeyUpCommandProperty, value); }
        }
    }
}
