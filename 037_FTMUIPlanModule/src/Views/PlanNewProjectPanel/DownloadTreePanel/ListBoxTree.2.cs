/*
 * ListBox whose containers are ListBoxTreeItem instances, each of which sets StartDownloadItem to
 * true once it has stayed visible for a full second. Each visibility change either starts a fresh
 * one-second delay or cancels the pending one. When the flag is set, the container unsubscribes
 * from visibility changes, so later scrolling starts no more delays.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.DownloadTreePanel
{
    public class ListBoxTree : ListBox
    {
        /// <summary>
        /// Overriding the container factory makes the list wrap every item in a ListBoxTreeItem
        /// instead of a plain ListBoxItem.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ListBoxTreeItem();
        }
    }

    public class ListBoxTreeItem : ListBoxItem
    {
        public static readonly DependencyProperty StartDownloadItemProperty =
            DependencyProperty.Register("StartDownloadItem", typeof(bool), typeof(ListBoxTreeItem), new PropertyMetadata(false));

        /// <summary>
        /// Replaced on each visible transition and cancelled on each hidden one, so an item that is
        /// scrolled past quickly never gets its flag set.
        /// </summary>
        private CancellationTokenSource tokenSource = new CancellationTokenSource();

        public ListBoxTreeItem()
        {
            this.IsVisibleChanged += ListBoxTreeItem_IsVisibleChanged;
        }

        private void ListBoxTreeItem_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            DelayTime((bool)e.NewValue);
        }

        public bool StartDownloadItem
        {
            get { return (bool)GetValue(StartDownloadItemProperty); }
            set { SetValue(StartDownloadItemProperty, value); }
        }

        /// <summary>
        /// Example: shown at 0 s and hidden at 0.4 s; Cancel makes Task.Delay throw, the empty
        /// catch swallows it, and the flag stays false. If the item is shown and left visible for a
        /// second, the flag becomes true.
        /// </summary>
        public async void DelayTime(bool visible)
        {
            // Once the flag is true, a call only disposes the token source and returns.
            if (StartDownloadItem)
            {
                if (tokenSource != null)
                {
                    tokenSource.Dispose();
                    tokenSource = null;
                }
                return;
            }

            if (visible)
            {
                tokenSource = new CancellationTokenSource();

                try
                {
                    await Task.Delay(TimeSpan.FromSeconds(1), tokenSource.Token);
                    StartDownloadItem = true;
                    IsVisibleChanged -= ListBoxTreeItem_IsVisibleChanged;
                }
                catch
                {
                }
            }
            else
                tokenSource.Cancel();
        }
    }
}
