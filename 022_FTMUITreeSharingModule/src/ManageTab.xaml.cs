/*
 * Creates a ManageTabViewModel, makes it the DataContext, and forwards activation, window focus
 * and disposal to it. It also cycles keyboard focus between the guest list area and the guest
 * details area with Ctrl+Tab and Ctrl+Shift+Tab. _focusedAreaIndex records which area holds focus:
 * the key handler moves it, and the focus events re-derive it when the user enters an area some
 * other way. Those focus handlers are detached while focus is moved programmatically.
 * Double-clicking the vertical splitter resets the three column widths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Practices.CompositeUI;
using FTM.UI.TreeSharingModule.Views.Shared;
using LinqToVisualTree;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// Interaction logic for ManageTab.xaml
    /// </summary>
    public partial class ManageTab : UserControl, ITreeSharingTabView
    {
        private readonly List<UIElement> _focusableAreas;
        /// <summary>
        /// -1 means no area is known. The first Ctrl+Tab goes to index 0, and the first
        /// Ctrl+Shift+Tab wraps to the last area.
        /// </summary>
        private int _focusedAreaIndex = -1;

        public ManageTab(WorkItem workItem, IConnectWorkspaceView connectWorkspaceView)
        {
            // DataContext is set before InitializeComponent, so bindings created while the XAML
            // loads already see the view model.
            var viewModel = new ManageTabViewModel(workItem, connectWorkspaceView);
            ITreeSharingTabViewModel controllerViewModel = viewModel;
            ViewModel = viewModel;
            DataContext = controllerViewModel;
            InitializeComponent();
            // The list order sets the cycling order.
            _focusableAreas = new List<UIElement>()
            {
                guestsListArea,
                guestDetailsArea
            };
        }

       

        public TabNavigationItem NavigationItem { get; set; }

        public ITreeSharingTabViewModel ViewModel { get; private set; }


        public bool IsActive
        {
            // Reports false once the view model has been disposed.
            get { return ViewModel?.IsActive ?? false; }
            set
            {
                if (ViewModel != null)
                    ViewModel.IsActive = value;
            }
        }
        
        public void OnActivated()
        {
            ViewModel?.OnActivated();
        }

        public void OnWindowActivated()
        {
            // The help-hint active flag changes only when the view model is a ManageTabViewModel.
            if (ViewModel is ManageTabViewModel)
            {
                HelpHintFlowHelper.Instance.IsMainFormActive = true;
            }
        }

        public void OnWindowDeactivated()
        {
            if (ViewModel is ManageTabViewModel)
            {
                HelpHintFlowHelper.Instance.IsMainFormActive = false;
            }
        }

        public void DisposeViewModel()
        {
            // DataContext is cleared before disposing, and ViewModel is nulled afterwards, so
            // IsActive and OnActivated become no-ops.
            DataContext = null;
            ViewModel?.Dispose();
            ViewModel = null;
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The Ctrl+Shift test comes first because Ctrl+Shift would also pass the Ctrl-only
            // test. With two areas, index 0 goes to -1 and wraps to 1.
            if (e.Key == Key.Tab && (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) == (ModifierKeys.Control | ModifierKeys.Shift))
            {
                _focusedAreaIndex--;
                if (_focusedAreaIndex < 0)
                    _focusedAreaIndex = _focusableAreas.Count - 1;
                e.Handled = true;
                FocusAreaAtCurrentIndex();
            }
            else if (e.Key == Key.Tab && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                // With two areas, index 1 goes to 2 and wraps to 0. Handled stops the default Tab
                // navigation.
                _focusedAreaIndex++;
                if (_focusedAreaIndex >= _focusableAreas.Count)
                    _focusedAreaIndex = 0;
                e.Handled = true;
                FocusAreaAtCurrentIndex();
            }
        }

        private void FocusAreaAtCurrentIndex()
        {
            // To avoid _focusedAreaIndex changing by OnGotFocus
            GotFocus -= OnGotFocus;
            GotKeyboardFocus -= OnGotKeyboardFocus;
            // Focuses the first focusable element inside the chosen area.
            _focusableAreas[_focusedAreaIndex].MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
            GotFocus += OnGotFocus;
            GotKeyboardFocus += OnGotKeyboardFocus;
        }

        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            HandleManuallyFocusedElement(e);
        }

        private void OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            HandleManuallyFocusedElement(e);
        }

        private void HandleManuallyFocusedElement(RoutedEventArgs e)
        {
            
            // Focus on a Hyperlink leaves the index unchanged.
            if (e.OriginalSource is DependencyObject originalSourceElement)
            {
                try
                {
                    if (originalSourceElement is System.Windows.Documents.Hyperlink)
                        return;
                    IEnumerable<UserControl> userControls = originalSourceElement.Ancestors<UserControl>();
                    // An area matches when an ancestor UserControl has the same runtime type as
                    // the area, not when it is the same instance. With no match, the index becomes
                    // -1, and any exception leaves the index as it was.
                    UIElement focusedArea = _focusableAreas?.FirstOrDefault(x => userControls.Any(control => control.GetType() == x.GetType()));
                    _focusedAreaIndex = focusedArea == null ? -1 : _focusableAreas.IndexOf(focusedArea);
                }
                catch (Exception)
                {

                }
            }
            
        }

        /// <summary>
        /// Star widths 2.5, 2.5 and 5 split the space 25%, 25% and 50%.
        /// </summary>
        private void VerticalGridSplitter_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            guestsListColumn.Width = new GridLength(2.5, GridUnitType.Star);
            guestDetailColumn.Width = new GridLength(2.5, GridUnitType.Star);
            matchGuestColumn.Width = new GridLength(5, GridUnitType.Star);
        }
    }
}
