/*
 * A list item container that sets StartDownloadItem only after it has stayed visible for about one
 * second, so items scrolled quickly past are not marked. Each visibility change runs DelayTime on
 * a pool thread. Becoming visible starts a cancellable delay and becoming hidden cancels it. Once
 * the flag is set, the item unsubscribes from visibility changes.
 */
namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.DownloadTreePanel
{
	using System;
	using System.Threading;
	using System.Threading.Tasks;
	using System.Windows;
	using System.Windows.Controls;

	public class ListBoxTreeItem : ListBoxItem
	{
		public ListBoxTreeItem()
			: base()
		{
			this.IsVisibleChanged += ListBoxTreeItem_IsVisibleChanged;
		}

		private void ListBoxTreeItem_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// e.NewValue is the new IsVisible value. Because DelayTime starts off the UI thread,
			// it reads and writes the dependency property only through the Dispatcher.
			Task.Run(() => { this.DelayTime((bool)e.NewValue); });
		}

		public static readonly DependencyProperty StartDownloadItemProperty =
				DependencyProperty.Register("StartDownloadItem", typeof(bool), typeof(ListBoxTreeItem), new PropertyMetadata(default(bool)));

		public bool StartDownloadItem
		{
			get
			{
				return (bool)GetValue(StartDownloadItemProperty);
			}
			set
			{
				SetValue(StartDownloadItemProperty, value);
			}
		}

		private CancellationTokenSource tokenSource = new CancellationTokenSource();

		public async void DelayTime(bool visible)
		{
			if (await Dispatcher.InvokeAsync(() => this.StartDownloadItem))
			{
				if (this.tokenSource != null)
				{
					this.tokenSource.Dispose();
					this.tokenSource = null;
				}
				return;
			}

			if (visible)
			{
				this.tokenSource = new CancellationTokenSource();
				try
				{
					// Cancelling the token makes Task.Delay throw, and the empty catch swallows
					// that, so StartDownloadItem stays false for that visibility period.
					await Task.Delay(TimeSpan.FromSeconds(1), this.tokenSource.Token);
					await this.Dispatcher.InvokeAsync(() =>
					{
						this.StartDownloadItem = true;
						this.IsVisibleChanged -= this.ListBoxTreeItem_IsVisibleChanged;
					});
				}
				catch { }
			}
			else
			{
				this.tokenSource.Cancel();
			}
		}
	}
}
