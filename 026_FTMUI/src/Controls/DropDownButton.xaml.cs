/*
 * Implements a button whose arrow part opens a ContextMenu of caller-supplied elements and whose
 * main part can run a bound command. UpdateMenu builds the menu in code and binds it back to
 * DropDownMenuItems. The menu is rebuilt whenever that list is replaced through the property
 * setter. On a click on the toggle, the mouse position decides whether the arrow or the main part
 * was hit. The control then either opens the menu at the toggle through the custom placement
 * callback or runs Command, while the menu's Closed event and the control's IsEnabledChanged event
 * keep the toggle's checked state and the menu's open state in step.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace FTM.UI.Controls
{
    /// <summary>
    /// An button with a drop down menu
    /// </summary>
    public partial class DropDownButton : UserControl
    {
        /// <summary>
        /// Holds the UIElements shown as menu items; the menu's ItemsSource is bound to this
        /// property, so a newly assigned list shows up in the menu.
        /// </summary>
        public static readonly DependencyProperty DropDownMenuItemsProperty = DependencyProperty.Register("DropDownMenuItems", typeof(List<UIElement>), typeof(DropDownButton));

        /// <summary>
        /// Registers the Command dependency property
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(DropDownButton));

        /// <summary>
        /// Registers the IsBusy Dependency Property - make sure to delcare the Busy Indicator busy also.
        /// </summary>
        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register("IsBusy", typeof(bool), typeof(DropDownButton), new PropertyMetadata(true));



        /// <summary>
        /// Registers the UseLargerProgressRing Dependency Property
        /// </summary>
        public static readonly DependencyProperty UseLargerProgressRingProperty = DependencyProperty.Register("UseLargerProgressRing", typeof(bool), typeof(DropDownButton));


        /// <summary>
        /// Determines whether the drop down menu will show next to button
        /// </summary>
        public static readonly DependencyProperty IsDropDownMenuEnabledProperty = DependencyProperty.Register("IsDropDownMenuEnabled", typeof(bool), typeof(DropDownButton), new PropertyMetadata(true));

        public static readonly DependencyProperty UseLinkStyleProperty = DependencyProperty.Register("UseLinkStyle", typeof(bool), typeof(DropDownButton), new PropertyMetadata(true));

        public static readonly DependencyProperty IsArrowAlwaysVisibleProperty = DependencyProperty.Register("IsArrowAlwaysVisible", typeof(bool), typeof(DropDownButton), new PropertyMetadata(false));
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(DropDownButton), new PropertyMetadata(new CornerRadius(3)));
        public static readonly DependencyProperty ArrowButtonWidthProperty = DependencyProperty.Register("ArrowButtonWidth", typeof(double), typeof(DropDownButton), new PropertyMetadata((double)12));

        

        public static readonly DependencyProperty ShowSeparatorProperty = DependencyProperty.Register("ShowSeparator", typeof(bool), typeof(DropDownButton), new PropertyMetadata(true));
        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }


        public bool UseLargerProgressRing
        {
            get { return (bool)GetValue(UseLargerProgressRingProperty); }
            set { SetValue(UseLargerProgressRingProperty, value); }
        }
        public bool IsDropDownMenuEnabled
        {
            get { return (bool)GetValue(IsDropDownMenuEnabledProperty); }
            set { SetValue(IsDropDownMenuEnabledProperty, value); }
        }

        public bool UseLinkStyle
        {
            get { return (bool)GetValue(UseLinkStyleProperty); }
            set { SetValue(UseLinkStyleProperty, value); }
        }

        public bool IsArrowAlwaysVisible
        {
            get { return (bool)GetValue(IsArrowAlwaysVisibleProperty); }
            set { SetValue(IsArrowAlwaysVisibleProperty, value); }
        }

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public double ArrowButtonWidth
        {
            get { return (double)GetValue(ArrowButtonWidthProperty); }
            set { SetValue(ArrowButtonWidthProperty, value); }
        }

        public bool ShowSeparator
        {
            get { return (bool)GetValue(ShowSeparatorProperty); }
            set { SetValue(ShowSeparatorProperty, value); }
        }
        /// <summary>
        /// Read by CustomPopupPlacementCallback each time the menu opens: Right and Center shift
        /// the menu left relative to the arrow toggle, and any other value keeps the menu's left
        /// edge at the toggle's left edge.
        /// </summary>
        public static readonly DependencyProperty DropDownAlignmentProperty = DependencyProperty.Register("DropDownAlignment", typeof(AlignmentX), typeof(DropDownButton), new PropertyMetadata(AlignmentX.Right));
        public AlignmentX DropDownAlignment
        {
            get { return (AlignmentX)GetValue(DropDownAlignmentProperty); }
            set { SetValue(DropDownAlignmentProperty, value); }
        }

        /// <summary>
        /// Rebuilt by UpdateMenu and never placed in the visual tree; it is shown by setting IsOpen
        /// with the arrow toggle as PlacementTarget.
        /// </summary>
        private ContextMenu menu;
        /// <summary>
        /// The toggle from the most recent click; null until the first click, which is why
        /// Menu_Closed checks it.
        /// </summary>
        private ToggleButton arrowButton;

        public DropDownButton()
        {
            // A fresh list for each instance, set through the CLR setter, so UpdateMenu has
            // already built a menu before InitializeComponent runs.
            DropDownMenuItems = new List<UIElement>();

            InitializeComponent();

            UpdateMenu();

            this.IsEnabledChanged += Menu_IsEnabledChanged;
        }

        private void UpdateMenu()
        {
            // Only the Closed handler is detached from the previous menu, so a replaced menu no
            // longer resets the toggle.
            if (menu != null)
            {
                menu.Closed -= Menu_Closed;
                menu = null;
            }
            menu = new ContextMenu();

            // A binding with Source = this keeps ItemsSource following the dependency property
            // even when it changes through SetValue or a binding, which bypass the CLR setter and
            // so never reach UpdateMenu.
            menu.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("DropDownMenuItems") { Source = this });
            menu.MinHeight = 20;
            menu.MinWidth = 50;
            menu.Placement = PlacementMode.Custom;
            menu.HasDropShadow = true;
            menu.CustomPopupPlacementCallback = CustomPopupPlacementCallback;
            menu.Closed += Menu_Closed;
        }

        private void Menu_Closed(object sender, RoutedEventArgs e)
        {
            // Unchecks the arrow toggle so its pressed look ends with the menu, however the menu
            // was dismissed.
            if (arrowButton != null)
                arrowButton.IsChecked = false;
        }

        private void Menu_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only a change to disabled matters; becoming enabled again leaves the menu closed.
            if ((bool)e.NewValue == false)
                menu.IsOpen = false;
        }
        public List<UIElement> DropDownMenuItems
        {
            get { return (List<UIElement>)GetValue(DropDownMenuItemsProperty); }
            set
            {
                SetValue(DropDownMenuItemsProperty, value);
                UpdateMenu();
            }
        }

        private void btnDropDown_Click(object sender, RoutedEventArgs e)
        {
            arrowButton = sender as ToggleButton;
            // The arrow counts as hit when there is no Command, so without a command the whole
            // button opens the menu; otherwise it counts as hit only when the element directly
            // under the mouse is the Border named arrowBorder.
            var isArrowClicked = Command == null || (Mouse.DirectlyOver as Border)?.Name == "arrowBorder";
            // Opening the menu leaves the toggle checked until Menu_Closed unchecks it; in every
            // other case the toggle, which a click checks by itself, is reset at once so the main
            // part does not stay pressed.
            if (IsDropDownMenuEnabled && isArrowClicked)
            {
                if (arrowButton != null)
                    arrowButton.IsChecked = true;
                menu.PlacementTarget = arrowButton;
                menu.IsOpen = true;
            }
            else arrowButton.IsChecked = false;

            // A click on the main part runs Command with a null parameter, and only when
            // CanExecute(null) returns true.
            if (!isArrowClicked)
            {
                if (Command?.CanExecute(null) ?? false)
                {
                    Command.Execute(null);
                }
            }
        }

        private CustomPopupPlacement[] CustomPopupPlacementCallback(Size popupSize, Size targetSize, Point offset)
        {
            // Offsets are relative to the arrow toggle. Example with a 120-wide menu and a 20-wide
            // toggle: Right gives x = -120 + 20 + 5 = -95, so the menu's right edge lies 5 units
            // past the toggle's right edge; Center halves that to -47.5; any other alignment gives
            // 0.
            double x = DropDownAlignment == AlignmentX.Right ? -popupSize.Width + arrowButton.ActualWidth + 5 : DropDownAlignment == AlignmentX.Center ? (-popupSize.Width + arrowButton.ActualWidth + 5) / 2 : 0;
            var placement1 = new Point(x, arrowButton.ActualHeight + 1);
            var placement2 = new Point(x, -popupSize.Height - 1);
            // The position below the toggle with a 1-unit gap is listed first and the one above it
            // second; the popup falls back to the second when the first does not fit on screen.
            return new[] { new CustomPopupPlacement(placement1, PopupPrimaryAxis.Vertical), new CustomPopupPlacement(placement2, PopupPrimaryAxis.Vertical) };
        }

        /// <summary>
        /// Allows execution of a bound ICommand when button is clicked
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
    }
}
