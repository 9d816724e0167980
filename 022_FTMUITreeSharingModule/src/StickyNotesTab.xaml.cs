/*
 * WPF tab view that pairs a StickyNotesTabViewModel with a two-pane layout and adds Ctrl+Tab and
 * Ctrl+Shift+Tab cycling between the guest list and the sticky-notes list. The current pane is
 * kept as an index into _focusableAreas: key presses step it with wrap-around, and focus events
 * that reach the tab reset it to whichever pane now holds focus. Activation state is read and
 * written through the view model, which DisposeViewModel releases.
 */
using FTM.Shared;
using FTM.Shared.ViewModels;
using FTM.Sync;
using FTM.UI.Common;
using FTM.UI.Extra;
using FTM.UI.TreeSharingModule;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using SystemHash = System.Collections.Hashtable;
using LinqToVisualTree;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// Interaction logic for StickyNotesTab.xaml
    /// </summary>
    public partial class StickyNotesTab : UserControl, ITreeSharingTabView
    {
        /// <summary>
        /// -1 means no pane is current, so the next Ctrl+Tab goes to index 0 and the next
        /// Ctrl+Shift+Tab wraps to the last pane.
        /// </summary>
        private int _focusedAreaIndex = -1;
        private readonly List<UIElement> _focusableAreas;

        public StickyNotesTab(WorkItem workItem)
        {
            var viewModel = new StickyNotesTabViewModel(workItem);
            this.ViewModel = viewModel;

            ITreeSharingTabViewModel dataContext = viewModel;
            // Set before InitializeComponent so XAML bindings resolve against the view model as
            // the controls are built.
            this.DataContext = dataContext;

            InitializeComponent();

            // Built after InitializeComponent, which creates the named lists; list order is the
            // cycling order.
            _focusableAreas = new List<UIElement>
            {
                guestsList,
                stickyNotesList
            };
        }

        public TabNavigationItem NavigationItem { get; set; }
        public ITreeSharingTabViewModel ViewModel { get; private set; }
        public bool IsActive
        {
            get
            {
                return ViewModel?.IsActive ?? false;
            }
            set { if (ViewModel != null) { ViewModel.IsActive = value; } }
        }

        public void OnActivated()
        {
            // Focus moves to root even when no view model is left.
            ViewModel?.OnActivated();
            root.Focus();
        }
        public void OnWindowActivated() { }
        public void OnWindowDeactivated() { }
       
        public void DisposeViewModel()
        {
            // The data context is cleared before disposal so bindings let go of the view model
            // first; afterwards IsActive reads false.
            DataContext = null;
            ViewModel?.Dispose();
            ViewModel = null;
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Checked before the Ctrl-only case, whose mask ignores Shift and would otherwise also
            // match Ctrl+Shift+Tab.
            if (e.Key == Key.Tab
                && (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) == (ModifierKeys.Control | ModifierKeys.Shift))
            {
                // With two panes, index 0 steps to -1 and wraps to 1; from -1 it goes to -2 and
                // also wraps to 1.
                _focusedAreaIndex--;
                if (_focusedAreaIndex < 0)
                {
                    _focusedAreaIndex = _focusableAreas.Count - 1;
                }
                e.Handled = true;
                FocusAreaAtCurrentIndex();
                return;
            }
            if (e.Key == Key.Tab
                && (Keyboard.Modifiers & (ModifierKeys.Control)) == (ModifierKeys.Control))
            {
                _focusedAreaIndex++;
                if (_focusedAreaIndex >= _focusableAreas.Count)
                {
                    _focusedAreaIndex = 0;
                }
                e.Handled = true;
                FocusAreaAtCurrentIndex();
                return;
            }
        }

        private void FocusAreaAtCurrentIndex()
        {
            // The focus handlers are detached during this move so the events it raises do not
            // rewrite the index just chosen.
            GotFocus -= OnGotFocus;
            GotKeyboardFocus -= OnGotKeyboardFocus;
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
            // Focus on a hyperlink leaves the index unchanged.
            if (e.OriginalSource is Hyperlink)
            {
                return;
            }
            var focusedElement = e.OriginalSource as DependencyObject;
            if (focusedElement != null)
            {
                // Any exception from the tree walk is swallowed and the index stays as it was.
                try
                {
                    var parentUserControls = focusedElement.Ancestors<UserControl>();
                    // Panes match by runtime type against the UserControl ancestors of the focused
                    // element, not by instance; focus outside every pane resets the index to -1.
                    var focusedControl = _focusableAreas.FirstOrDefault(x => parentUserControls.Any(control => control.GetType().Equals(x.GetType())));
                    if (focusedControl == null)
                    {
                        _focusedAreaIndex = -1;
                    }
                    else
                    {
                        _focusedAreaIndex = _focusableAreas.IndexOf(focusedControl);
                    }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Double-clicking a splitter restores the default proportions: list column to notes column
        /// 1:5 here, and equal rows in the vertical handler below.
        /// </summary>
        private void GridSplitter_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            personListColumn.Width = new GridLength(1, GridUnitType.Star);
            stickyNotesColumn.Width = new GridLength(5, GridUnitType.Star); 
        }

        private void VerticalSplitter_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            guestListRow.Height = new GridLength(1, GridUnitType.Star);
            stickyNoteDetailRow.Height = new GridLength(1, GridUnitType.Star);
        }
    }
}
