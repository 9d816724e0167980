/*
 * Defines a small page descriptor and a StackPanel that shows each item of an IItemsSource of
 * PageInfo values as a child element. Changing ItemsSource moves the SourceChanged subscription
 * from the old source to the new one and then resyncs. Changing ItemTemplate clears every child so
 * all of them are rebuilt from the new template. A resync trims or grows the children to match the
 * source count, reusing the ones that remain. It then gives each child its item as DataContext, or
 * as text when there is no template.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace FTM.Workspace.Publish.View
{
    public class PageInfo
    {
        public int PageIndex { get; }

        public Size PageSize { get; }

        internal PageInfo(int pageIdx, Size pageSize)
        {
            PageIndex = pageIdx;
            PageSize = pageSize;
        }
    }

    public class UIItemsRow : StackPanel
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource),
                typeof(IItemsSource),
                typeof(UIItemsRow),
                new PropertyMetadata((d,e) =>
                {
                  ((UIItemsRow)d).OnItemsSourceChanged(e.NewValue as IItemsSource, e.OldValue as IItemsSource);
                }));

        public IItemsSource ItemsSource
        {
            get => (IItemsSource)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public static readonly DependencyProperty ItemTemplateProperty =
            DependencyProperty.Register(nameof(ItemTemplate),
                typeof(DataTemplate),
                typeof(UIItemsRow),
                new PropertyMetadata((d, e) =>
                {
                    ((UIItemsRow)d).OnItemTemplateChanged();
                }));

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        /// <summary>
        /// Existing children were built from the old template, so all of them are discarded before
        /// rebuilding.
        /// </summary>
        private void OnItemTemplateChanged()
        {
            Children.Clear();
            OnItemsChanged(ItemsSource);
        }

        private void OnItemsSourceChanged(IItemsSource newSource, IItemsSource oldSource)
        {
            // Unsubscribing the old source stops its later changes from rebuilding this panel.
            if (oldSource is { })
                oldSource.SourceChanged -= OnItemsChanged;

            if (newSource is { })
                newSource.SourceChanged += OnItemsChanged;
            // This reads the property, which already holds newSource at this point.
            OnItemsChanged(ItemsSource);
        }

        private void OnItemsChanged(IItemsSource newSource)
        {
            var prevCount = Children.Count;
            // A null source counts as zero items, so every child is removed.
            var newCount = newSource is { } ? newSource.Count : 0;
            // Extra children are removed from the end; with 5 children and 3 items, the children
            // at indices 3 and 4 are dropped.
            if (prevCount > newCount)
                Children.RemoveRange(newCount, prevCount - newCount);

            var itemsTemplate = ItemTemplate;
            while (Children.Count < newCount)
            {

                // Without a template, each item is shown as a TextBlock holding its ToString text.
                if (itemsTemplate is { })
                {
                    var instance = itemsTemplate.LoadContent() as FrameworkElement;
                    Children.Add(instance);
                }
                else
                {
                    var instance = new TextBlock();
                    Children.Add(instance);
                }
            }

            for (int i = 0; i < newCount; i++)
            {
                var widget = Children[i] as FrameworkElement;
                // Children that are not FrameworkElements receive no item.
                if (widget is { })
                {
                    var item = newSource[i];
                    if (itemsTemplate is { })
                    {
                        widget.DataContext = item;
                    }
                    else
                    {
                        var tb = (TextBlock)widget;
                        tb.Text = item?.ToString();
                    }
                }
            }
        }

        public interface IItemsSource
        {
            event Action<IItemsSource> SourceChanged;
            int Count { get; }
            PageInfo this[int index] { get; }
        }
    }
}
