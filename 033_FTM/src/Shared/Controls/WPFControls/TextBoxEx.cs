/*
 * Mirrors TextBox's selection start and length into two dependency properties that bind two-way by
 * default, because SelectionStart and SelectionLength are plain CLR properties and cannot be
 * binding targets. Changes arriving through a binding are copied into the text box. Selection
 * changes made in the text box are written back into the dependency properties, which pushes them
 * to the binding source.
 */
using System.Windows;
using System.Windows.Controls;

namespace FTM.Shared.Controls.WPFControls
{
    /// <summary>
    /// Вспомогательный класс для расширенной функциональности <see cref="TextBox"/> и более универсальнго пользования WPF-свойствами позиции и длины выделения.
    /// </summary>
    public class TextBoxEx : TextBox
    {
        public static readonly DependencyProperty BindableSelectionStartProperty = 
            DependencyProperty.Register(
                nameof(BindableSelectionStart),
                typeof(int),
                typeof(TextBoxEx),
                new FrameworkPropertyMetadata(
                    0,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnBindableSelectionStartPropertyChanged));

        public int BindableSelectionStart
        {
            get { return (int)this.GetValue(BindableSelectionStartProperty); }
            set { this.SetValue(BindableSelectionStartProperty, value); }
        }

        private static void OnBindableSelectionStartPropertyChanged(DependencyObject d, 
            DependencyPropertyChangedEventArgs e)
        {
            var textBoxEx = (TextBoxEx) d;
            var newValue = (int) e.NewValue;
            // The comparison skips the write when the text box already has this value. That
            // happens when the change came from OnSelectionChanged, so the two directions do not
            // keep feeding each other.
            if (textBoxEx.SelectionStart != newValue)
                textBoxEx.SelectionStart = newValue;
        }

        public static readonly DependencyProperty BindableSelectionLengthProperty = 
            DependencyProperty.Register(
                nameof(BindableSelectionLength),
                typeof(int),
                typeof(TextBoxEx),
                new FrameworkPropertyMetadata(
                    0,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnBindableSelectionLengthPropertyChanged));

        public int BindableSelectionLength
        {
            get { return (int)this.GetValue(BindableSelectionLengthProperty); }
            set { this.SetValue(BindableSelectionLengthProperty, value); }
        }

        private static void OnBindableSelectionLengthPropertyChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var textBoxEx = (TextBoxEx) d;
            var newValue = (int)e.NewValue;
            if (textBoxEx.SelectionLength != newValue)
                textBoxEx.SelectionLength = newValue;
        }

        protected override void OnSelectionChanged(RoutedEventArgs e)
        {
            // Start is written before length. Each write reaches its property callback, which
            // finds the text box already equal and does nothing.
            base.OnSelectionChanged(e);
            BindableSelectionStart = SelectionStart;
            BindableSelectionLength = SelectionLength;
        }
    }
}
