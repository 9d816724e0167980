/*
 * Search box control with a bindable SearchText (empty by default) and a clear button that resets
 * it. When RestoreKeyboardFocusOnEnabling is true, the control records whether its inner text box
 * held keyboard focus at the moment the control was disabled. It gives that focus back once the
 * control is enabled again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace FTM.UI.TreeSharingModule.Views.Shared
{
	public partial class SearchTextBox
	{
		public static readonly DependencyProperty SearchTextProperty = DependencyProperty.Register(
			"SearchText", typeof(string), typeof(SearchTextBox), new PropertyMetadata(string.Empty));

		public string SearchText
		{
			get => (string) GetValue(SearchTextProperty);
			set => SetValue(SearchTextProperty, value);
		}

		/// <summary>
		/// Written only when the control becomes disabled and read when it becomes enabled again.
		/// </summary>
		private bool _searchTextBlockHasFocus;

		public static readonly DependencyProperty RestoreKeyboardFocusOnEnablingProperty = DependencyProperty.Register(
			"RestoreKeyboardFocusOnEnabling", typeof(bool), typeof(SearchTextBox), new PropertyMetadata(default(bool), OnRestoreKeyboardFocusChanged));

		public bool RestoreKeyboardFocusOnEnabling
		{
			get => (bool)GetValue(RestoreKeyboardFocusOnEnablingProperty);
			set => SetValue(RestoreKeyboardFocusOnEnablingProperty, value);
		}

		public SearchTextBox()
		{
			InitializeComponent();
		}

		private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
		{
			SearchText = string.Empty;
		}

		/// <summary>
		/// Unsubscribing when the old value is true and subscribing when the new value is true
		/// keeps at most one IsEnabledChanged handler attached. A false-to-false change leaves no
		/// handler attached.
		/// </summary>
		private static void OnRestoreKeyboardFocusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is SearchTextBox stb)
			{
				bool newValue, oldValue;
				if (e.NewValue is bool)
				{
					newValue = (bool)e.NewValue;
					if (e.OldValue is bool)
					{
						oldValue = (bool)e.OldValue;

						if (oldValue)
						{
							stb.IsEnabledChanged -= stb.root_IsEnabledChanged;
						}
						if (newValue)
						{
							stb.IsEnabledChanged += stb.root_IsEnabledChanged;
						}
					}
				}
			}
		}

		private void root_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (!(sender is UserControl))
			{
				return;
			}

			// Example: going from enabled to disabled records focus; going from disabled to
			// enabled with focus recorded restores it.
			if ((bool) e.OldValue && !(bool) e.NewValue)
			{
				// Going to be disabled
				_searchTextBlockHasFocus = searchText.IsKeyboardFocusWithin;
			}
			else if (!(bool) e.OldValue && (bool)e.NewValue)
			{
				// Going to be enabled. Try to set the focus on it if necessary
				if (_searchTextBlockHasFocus)
				{
					// Focus is deferred at Input priority because, at the moment IsEnabled flips,
					// the text box may not yet accept focus.
					Dispatcher.BeginInvoke(new Action(() =>
					{
						Keyboard.Focus(this.searchText);
					}), DispatcherPriority.Input);
				}
			}
		}
	}
}
