/*
 * Shows one radio button per named color plus a no-color button, keeps the checked button matching
 * the GroupColor dependency property, and reports user picks through GroupColorSelected. A click
 * reads the color from the button's Tag and sets GroupColor. The change callback for GroupColor
 * unchecks the old button and checks the new one, and then the click raises the event. Setting
 * GroupColor from code moves the check in the same way but raises no event. Header only decides
 * whether the header row is visible.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using FTM.Shared;
using FTM.Shared.Controls;

namespace FTM.UI.Common
{
    /// <summary>
    /// Interaction logic for GroupColorSelector.xaml
    /// </summary>
    public partial class GroupColorSelector : UserControl
    {
        /// <summary>
        /// Maps each of the eight named colors to its button; Undefined is kept out and is served
        /// by groupColorOption0 in GetGroupColorButton.
        /// </summary>
        private Dictionary<SingleColors, RadioButton> _groupColorRadioButtons;

        public GroupColorSelector()
        {
            InitializeComponent();

            //the buttons corresponding to each color
            _groupColorRadioButtons = new Dictionary<SingleColors, RadioButton>()
                                          {{SingleColors.Red, groupColorOption1},
                                           {SingleColors.Orange, groupColorOption2},
                                           {SingleColors.Yellow, groupColorOption3},
                                           {SingleColors.Green, groupColorOption4},
                                           {SingleColors.LightBlue, groupColorOption5},
                                           {SingleColors.Blue, groupColorOption6},
                                           {SingleColors.Violet, groupColorOption7},
                                           {SingleColors.Pink, groupColorOption8}};
            // Tags let the click handler read a button's color back without a reverse lookup; the
            // no-color button gets Undefined.
            groupColorOption0.Tag = SingleColors.Undefined;
            //the border color of each button reflects it's color value
            foreach (var kvp in _groupColorRadioButtons)
            {
                var c = kvp.Key;
                var button = kvp.Value;

                button.Tag = c;
                // The border shows the value ColorCodingUtil gives for that color, converted to a
                // WPF color by ColorCast.
                button.BorderBrush = new System.Windows.Media.SolidColorBrush(ColorCodingUtil.GetSingleColorValue(c).ColorCast());
            }
        }

        /// <summary>
        /// The name of the group controlled by this selector.  If unspecified, the header will be collapsed
        /// </summary>
        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(string), typeof(GroupColorSelector), new PropertyMetadata(string.Empty, OnHeaderPropertyChanged));
        private static void OnHeaderPropertyChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            var selector = element as GroupColorSelector;
            if (selector == null)
                return; //cast failed

            // A null, non-string or empty value collapses the header; any other text shows it.
            selector.colorHeader.Visibility = string.IsNullOrEmpty(e.NewValue as string) ?
                Visibility.Collapsed : Visibility.Visible;
        }

        public SingleColors GroupColor
        {
            get { return (SingleColors)GetValue(GroupColorProperty); }
            set { SetValue(GroupColorProperty, value); }
        }
        public static readonly DependencyProperty GroupColorProperty =
            DependencyProperty.Register("GroupColor", typeof(SingleColors), typeof(GroupColorSelector), new PropertyMetadata(SingleColors.Undefined, OnGroupColorPropertyChanged));
        private static void OnGroupColorPropertyChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            var selector = element as GroupColorSelector;
            if (selector == null)
                return; //cast failed
            selector.OnGroupColorChanged((SingleColors)e.OldValue, (SingleColors)e.NewValue);
        }

        private void OnGroupColorChanged(SingleColors oldColor, SingleColors newColor)
        {
            var oldColorButton = GetGroupColorButton(oldColor);
            // IsChecked is nullable, so != false unchecks both a checked and an indeterminate
            // button and skips writes that would change nothing. For example, a change from Red to
            // Blue unchecks groupColorOption1 and checks groupColorOption6.
            if (oldColorButton != null && oldColorButton.IsChecked != false)
                oldColorButton.IsChecked = false;

            var newColorButton = GetGroupColorButton(newColor);
            if (newColorButton != null && newColorButton.IsChecked != true)
                newColorButton.IsChecked = true;
        }

        /// <summary>
        /// Fires when a new group color has been selected
        /// </summary>
        public event Action<SingleColors> GroupColorSelected = delegate { };

        private RadioButton GetGroupColorButton(SingleColors c)
        {
            // InitializeComponent runs before the dictionary is built, so a GroupColor set in
            // markup arrives here with a null dictionary and no button is returned.
            if (_groupColorRadioButtons == null)
                return null; //not loaded yet

            if (c == SingleColors.Undefined)
                return groupColorOption0;
            // A value that is neither Undefined nor one of the eight mapped colors has no button,
            // so the caller changes nothing.
            if (!_groupColorRadioButtons.ContainsKey(c))
                return null;

            return _groupColorRadioButtons[c];
        }

        /// <summary>
        /// called when user clicks one of the color selection buttons.
        /// </summary>
        private void GroupColorButton_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as RadioButton;
            if (button == null)
                return;
            // The Tag holds a boxed SingleColors; a missing or different Tag gives null, and the
            // click is ignored.
            var buttonTag = button.Tag as SingleColors?;
            if (!buttonTag.HasValue)
                return;
            SingleColors c = buttonTag.Value;
            // Clicking the button that is already selected neither sets the property again nor
            // raises the event.
            if (GroupColor == c)
                return;
            GroupColor = c;
            GroupColorSelected(c);  //fire events
        }

        /// <summary>
        /// called when this control is loaded, to load the correct color button into a checked state
        /// </summary>
        private void GroupColorSelector_Loaded(object sender, RoutedEventArgs e)
        {
            if (GroupColor == SingleColors.Undefined)
                groupColorOption0.IsChecked = true;

            // Syncs the checks once the control is loaded, which covers a GroupColor set before
            // the dictionary existed; when GroupColor is Undefined, every colored button ends up
            // unchecked.
            foreach (var kvp in _groupColorRadioButtons)
            {
                var c = kvp.Key;
                var button = kvp.Value;
                button.IsChecked = c == GroupColor;
            }
        }
    }
}
