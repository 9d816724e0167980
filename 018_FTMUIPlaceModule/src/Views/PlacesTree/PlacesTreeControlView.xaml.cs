/*
 * The WPF side of the places tree. It passes clicks, double-clicks and selection changes from
 * MainTreeView to the view model or to its own events, and answers the view model's
 * NodeEnsureVisible requests by selecting and scrolling. When the DataContext changes, the
 * NodeEnsureVisible subscription moves from the old view model to the new one, so only the current
 * one drives scrolling. On Loaded it watches the item containers, so the first root item added
 * gets selected. It also gives the progress picture box a timer image and the view model's back
 * colour.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using FTM.UI.Places;
using DMTreeView = System.Windows.Forms.TreeView;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using DMColor = System.Drawing.Color;
using WMColor = System.Windows.Media.Color;
using BMPImage = System.Windows.Media.Imaging.BitmapSource;
using FontStyle = System.Drawing.FontStyle;
using System.Windows.Interop;
using FTM.UI.PlaceModule.Properties;


namespace FTM.UI.PlaceModule.Views.PlacesTree
{
    /// <summary>
    /// Interaction logic for PlacesTreeControlView.xaml
    /// </summary>
    public partial class PlacesTreeControlView : UserControl
    {
        /// <summary>
        /// Both events start with an empty handler, so they can be raised without a null check.
        /// </summary>
        public event Action<PlacesTreeNode> NodeClick = (c) => { };
        public event MouseButtonEventHandler NodeMouseDoubleClick = (c, e) => { };

        public PlacesTreeControlView()
        {
            InitializeComponent();

            DataContextChanged += PlacesTreeControlView_DataContextChanged;

            this.MouseDoubleClick += PlacesTreeControlView_MouseDoubleClick;
        }

        /// <summary>
        /// Only a left-button double-click is passed on, and only when the element under the mouse
        /// has a PlacesTreeNode as its DataContext, so double-clicks on empty space are dropped.
        /// </summary>
        private void PlacesTreeControlView_MouseDoubleClick(object sender, MouseButtonEventArgs mouseEvtArgs)
        {
            if (mouseEvtArgs.ChangedButton == MouseButton.Left)
            {
                FrameworkElement originalSource = mouseEvtArgs.OriginalSource as FrameworkElement;
                if (originalSource == null)
                    return;
                if (!(originalSource.DataContext is PlacesTreeNode))
                    return;

                NodeMouseDoubleClick(sender, mouseEvtArgs);
            }
        }

        private void PlacesTreeControlView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            PlacesTreeControlVM newValue = e.NewValue != null ? e.NewValue as PlacesTreeControlVM : null;
            PlacesTreeControlVM oldValue = e.OldValue != null ? e.OldValue as PlacesTreeControlVM : null;
            if (oldValue != null)
                oldValue.NodeEnsureVisible -= new System.Action<PlacesTreeNode>(EnsureVisible);
            if (newValue == null)
                return;
            newValue.NodeEnsureVisible += new System.Action<PlacesTreeNode>(EnsureVisible);
        }

        /// <summary>
        /// ContainerFromItem searches only MainTreeView's own containers, so this acts only on root
        /// nodes whose containers have been built; anything else returns silently. The one-shot
        /// Selected handler removes itself and then scrolls the item into view. Setting IsSelected
        /// also fires SelectedItemChanged, which marks the node Selected and raises NodeSelect.
        /// </summary>
        private void EnsureVisible(PlacesTreeNode node)
        {
            if (node == null)
                return;
            TreeViewItem item = this.MainTreeView.ItemContainerGenerator.ContainerFromItem(node) as TreeViewItem;
            if (item == null)
                return;
            RoutedEventHandler OnTreeViewItemSelected = null;
            OnTreeViewItemSelected = (RoutedEventHandler)
                ((sender, args) =>
                {
                    item.Selected -= OnTreeViewItemSelected;
                    item.BringIntoView();
                });
            item.Selected += OnTreeViewItemSelected;
            item.IsSelected = true;
        }

        /// <summary>
        /// Searches for an item's container through the tree. Each child container is expanded and
        /// laid out so its own children are built, and it is collapsed again if the item is not
        /// beneath it. The loop stops at the first index that has no container.
        /// </summary>
        private TreeViewItem FindTreeViewItem(
          object obj,
          TreeViewItem parent = null)
        {
            ItemContainerGenerator itemContainerGenerator = parent != null ? parent.ItemContainerGenerator : this.MainTreeView.ItemContainerGenerator;
            if (itemContainerGenerator == null)
                return null;

            TreeViewItem treeViewItem = itemContainerGenerator.ContainerFromItem(obj) as TreeViewItem;
            if (treeViewItem != null)
                return treeViewItem;

            int index = 0;
            TreeViewItem parent1 = null;
            do
            {
                parent1 = itemContainerGenerator.ContainerFromIndex(index) as TreeViewItem;
                if (parent1 != null)
                {
                    parent1.IsExpanded = true;
                    parent1.UpdateLayout();
                    treeViewItem = this.FindTreeViewItem(obj, parent1);
                    if (treeViewItem != null)
                        return treeViewItem;

                    parent1.IsExpanded = false;
                }

                ++index;
            }
            while (parent1 != null);

            return null;
        }

        /// <summary>
        /// Keeps the nodes' Selected flags in step with the tree, which SelectedNodes in the host
        /// control relies on. The new value is null when the selection is cleared, and it is passed
        /// on to OnNodeSelected as it is.
        /// </summary>
        private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            PlacesTreeControlVM pV = this.DataContext as PlacesTreeControlVM;
            if (pV == null)
                return;

            PlacesTreeNode old = e.OldValue as PlacesTreeNode;
            if (old != null)
            {
                old.Selected = false;
            }

            PlacesTreeNode node = e.NewValue as PlacesTreeNode;
            if (node != null)
            {
                node.Selected = true;
            }

            pV.OnNodeSelected(node);
        }

        /// <summary>
        /// ClickCount 1 skips the second press of a double-click, so one double-click raises
        /// NodeClick once.
        /// </summary>
        private void TreeView_ItemPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 1 && e.ChangedButton == MouseButton.Left)
            {
                FrameworkElement p = sender as FrameworkElement;
                if (p == null)
                    return;
                PlacesTreeNode node = p.DataContext as PlacesTreeNode;
                if (node == null)
                    return;

                NodeClick(node);
            }
        }

        /// <summary>
        /// Attaches the ItemsChanged handler only after the tree has loaded, when its container
        /// generator is in use. The picture box is a System.Drawing control, so the view model's
        /// back colour is rebuilt from its four channels.
        /// </summary>
        private void MainTreeView_Loaded(object sender, RoutedEventArgs e)
        {
            MainTreeView.ItemContainerGenerator.ItemsChanged += OnItemsChanged;
            
            placesPictureBoxProgress.Image = PlacesListViewResources.timer;

            var c = (this.DataContext as PlacesTreeControlVM).BackColor;
            placesPictureBoxProgress.BackColor = DMColor.FromArgb(c.A, c.R, c.G, c.B);
        }

        private void OnItemsChanged(object sender, ItemsChangedEventArgs e)
        {
            // Only when an addition leaves exactly one root item is the first container selected,
            // which fires SelectedItemChanged. If that container has not been built yet, nothing
            // happens.
            if (e.Action == NotifyCollectionChangedAction.Add && MainTreeView.Items.Count == 1)
            {
                if (MainTreeView.ItemContainerGenerator.ContainerFromIndex(0) is TreeViewItem item)
                {
                    item.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Marks the expander's double-click as handled.
        /// </summary>
        private void Expander_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
    }
}
