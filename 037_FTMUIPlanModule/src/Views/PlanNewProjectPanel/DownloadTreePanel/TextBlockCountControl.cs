/*
 * A bare Control that exposes a Text string for its template to display and has no logic of its
 * own.
 */
namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.DownloadTreePanel
{
	using System.Windows;
	using System.Windows.Controls;

	public class TextBlockCountControl : Control
	{
		public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TextBlockCountControl));

		public string Text
		{
			get
			{
				return (string)this.GetValue(TextProperty);
			}

			set
			{
				this.SetValue(TextProperty, value);
			}
		}
	}
}
