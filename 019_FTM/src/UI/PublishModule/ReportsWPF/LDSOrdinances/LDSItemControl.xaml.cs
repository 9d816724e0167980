/*
 * A label-and-text user control whose dependency properties push each new value into named XAML
 * parts from a change callback. Label and Text go into two TextBlocks, and the three Style
 * properties go to the label border, the label and the text. Setting Text also toggles a
 * highlight: non-empty text fills the label border with its own border brush and turns the label
 * text white, while empty or null text clears the fill and restores the saved foreground. The
 * callbacks use parts created by InitializeComponent.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace FTM.UI.PublishModule.ReportsWPF.LDSOrdinances
{
    /// <summary>
    /// Interaction logic for LDSItemControl.xaml
    /// </summary>
    public partial class LDSItemControl : UserControl
    {
        /// <summary>
        /// The callback runs only when the value changes, so the default of null causes no update
        /// until the first set.
        /// </summary>
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string), typeof(LDSItemControl), new UIPropertyMetadata(null,
                new PropertyChangedCallback((d, e) =>
                {
                    (d as LDSItemControl).LabelTB.Text = e.NewValue as string;
                })));
        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(LDSItemControl), new UIPropertyMetadata(null,
                new PropertyChangedCallback((d, e) =>
                {
                    var sender = d as LDSItemControl;

                    sender.TextTB.Text = e.NewValue as string;
                    // For empty or null text, the border fill is cleared, and the label foreground
                    // is restored only if an earlier highlight saved it.
                    if (String.IsNullOrEmpty(e.NewValue as string))
                    {
                        sender.LabelBrd.Background = null;
                        if (sender._normalLabelForeground != null)
                            sender.LabelTB.Foreground = sender._normalLabelForeground;
                    }
                    else
                    {
                        // The fill uses whatever border brush the label border has at the moment
                        // Text is set.
                        sender.LabelBrd.Background = sender.LabelBrd.BorderBrush;

                        // The white brush is created once, on the first highlight by any control,
                        // and frozen so that it is read-only and can be shared by every instance.
                        if (sLabelHighlightForeground == null)
                        {
                            sLabelHighlightForeground = new SolidColorBrush(Colors.White);
                            sLabelHighlightForeground.Freeze();
                        }
                        // Saved only the first time, so a restore always returns the foreground
                        // the label had before its first highlight.
                        if (sender._normalLabelForeground == null)
                            sender._normalLabelForeground = sender.LabelTB.Foreground;
                        sender.LabelTB.Foreground = sLabelHighlightForeground;
                    }
                })));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }


        public static readonly DependencyProperty LabelBorderStyleProperty =
            DependencyProperty.Register("LabelBorderStyle", typeof(Style), typeof(LDSItemControl), new UIPropertyMetadata(null,
                new PropertyChangedCallback((d, e) =>
                {
                    (d as LDSItemControl).LabelBrd.Style = e.NewValue as Style;
                })));
        public Style LabelBorderStyle
        {
            get { return (Style)GetValue(LabelBorderStyleProperty); }
            set { SetValue(LabelBorderStyleProperty, value); }
        }


        public static readonly DependencyProperty LabelStyleProperty =
            DependencyProperty.Register("LabelStyle", typeof(Style), typeof(LDSItemControl), new UIPropertyMetadata(null,
                new PropertyChangedCallback((d, e) =>
                {
                    (d as LDSItemControl).LabelTB.Style = e.NewValue as Style;
                })));
        public Style LabelStyle
        {
            get { return (Style)GetValue(LabelStyleProperty); }
            set { SetValue(LabelStyleProperty, value); }
        }

        public static readonly DependencyProperty TextStyleProperty =
            DependencyProperty.Register("TextStyle", typeof(Style), typeof(LDSItemControl), new UIPropertyMetadata(null,
                new PropertyChangedCallback((d, e) =>
                {
                    (d as LDSItemControl).TextTB.Style = e.NewValue as Style;
                })));
        public Style TextStyle
        {
            get { return (Style)GetValue(TextStyleProperty); }
            set { SetValue(TextStyleProperty, value); }
        }


        public LDSItemControl()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Static, so all controls share it; it is null until the first highlight.
        /// </summary>
        private static SolidColorBrush sLabelHighlightForeground;
        /// <summary>
        /// Saved per control; it is null until this control is first highlighted.
        /// </summary>
        private Brush _normalLabelForeground;
    }
}
