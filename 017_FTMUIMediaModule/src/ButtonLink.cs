/*
 * Attaches a UrlData to a button from XAML and wires its behavior. Command-carrying data is copied
 * onto the Button's Command and CommandParameter, deferred until the button loads. Any other data
 * makes a click call the stored data's OnClick.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace FTM.UI.MediaModule;

	public class ButtonLink
	{
		public static UrlData GetUrlData(ButtonBase b) {
			return (UrlData)b.GetValue(UrlDataProperty);
			}
		
		public static void SetUrlData(ButtonBase b, UrlData value) {
			b.SetValue(UrlDataProperty, value);
			}
		
		public static readonly DependencyProperty UrlDataProperty =
			DependencyProperty.RegisterAttached("UrlData", typeof(UrlData), typeof(ButtonLink), new PropertyMetadata(null, (d, e) => {
				// Only Button targets react; other ButtonBase types just store the value.
				if (d is Button button) {
					OnUrlDataChanged(button, (UrlData)e.NewValue, (UrlData)e.OldValue);
					}
				}));
		
		private static void OnUrlDataChanged(Button button, UrlData newData, UrlData oldData)
		{
			// Removing the handler first keeps repeated assignments from stacking click handlers.
			button.Click -= OnButtonClick;
			if (newData is CommandUrlData cmdData) {
				if (button.IsLoaded) {
					button.Command = cmdData.Command;
					button.CommandParameter = cmdData.CommandParameter;
					}
				else {
					new CommandUrlData.DeferredLoader(button, cmdData);
					}
				}
			
			else {
				button.Command = null;
				button.CommandParameter = null;
				button.Click += OnButtonClick;
				}
			}
		
		private static void OnButtonClick(object sender, RoutedEventArgs e) {
			GetUrlData(sender as Button)?.OnClick(e);
			}
		}
