/*
 * Scrolls a virtualized TreeView down to the container of a given view model, then selects it and
 * brings it into view. The view model's position is turned into a root-first list of child
 * indices. Each step expands the current row, asks its MyVirtualizingStackPanel to realize the
 * index and waits on the dispatcher for the container. When the tree has not yet produced as many
 * root items as the view model holds, the request is parked in static fields and runs once the
 * item collection's CurrentChanged event fires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UIFramework;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Places
{
    public static class TreeViewitemFinder
    {
        /// <summary>
        /// One pending request at a time: a later deferred call overwrites these, and the handler
        /// clears them after running.
        /// </summary>
        private static System.Windows.Controls.TreeView _treeView;
        private static PlacesViewModel _pvm;
        private static TreeViewItemViewModel _item;

        public static void BringTreeViewItemIntoView(
                    this System.Windows.Controls.TreeView treeView, 
                    PlacesViewModel pvm, 
                    TreeViewItemViewModel item)
        {
            // When the root counts differ, the walk is deferred to the next CurrentChanged of the
            // tree's items.
            if (pvm.Items.Count != treeView.Items.Count)
            {
                _treeView = treeView;
                _pvm = pvm;
                _item = item;
                _treeView.Items.CurrentChanged += ItemsOnCurrentChanged;
            }
            else
            {
                BringTreeViewItemIntoViewImpl(treeView, pvm, item);
            }
        }

        private static void ItemsOnCurrentChanged(object sender,
                                                  EventArgs eventArgs)
        {
            var items = sender as System.Windows.Controls.ItemCollection;
            if (items != null)
            {
                // Unsubscribing first makes the handler run once per subscription.
                items.CurrentChanged -= ItemsOnCurrentChanged;
            }

            if (_treeView != null && _pvm != null && _item != null)
            {
                BringTreeViewItemIntoViewImpl(_treeView, _pvm, _item);
            }

            _treeView = null;
            _pvm = null;
            _item = null;
        }

        public static System.Windows.Controls.TreeViewItem
        BringTreeViewItemIntoViewImpl(
                    this System.Windows.Controls.TreeView treeView, 
                    PlacesViewModel pvm, 
                    TreeViewItemViewModel item)
        {
            try
            {
                System.Windows.Controls.ItemsControl itemsControl = treeView;

                var indices = BuildIndexList(pvm, item);

                for (int i = 0; i < indices.Length; i++)
                {
                    bool visualFound = false;
                    if (int.TryParse(indices[i], out var index))
                    {
                        if (itemsControl is System.Windows.Controls.TreeViewItem parentTvi && !parentTvi.IsExpanded)
                        {
                            // A collapsed parent never generates child containers, so it is expanded first.
                            parentTvi.IsExpanded = true;
                            parentTvi.ApplyTemplate();
                            parentTvi.UpdateLayout();
                        }
                        var vsp = FindVisualChild<MyVirtualizingStackPanel>(itemsControl);
                        // A missing panel, a negative index such as -1 from GetIndex, or an index
                        // past the item count leaves visualFound false, and the method returns
                        // null.
                        if (vsp != null && index >= 0 && index < itemsControl.Items.Count)
                        {
                            System.Windows.Controls.ItemsControl nextItemsControl = null;
                            while (nextItemsControl == null)
                            {
                                visualFound = true;
                                vsp.BringIntoView(index);
                                
                                // Invoking at Background priority lets the higher-priority layout
                                // work triggered by BringIntoView run before ContainerFromIndex is
                                // asked; the loop repeats until a container exists.
                                treeView.Dispatcher.Invoke(
                                    System.Windows.Threading.DispatcherPriority.Background,
                                    new System.Windows.Threading.DispatcherOperationCallback(delegate {
                                        nextItemsControl = 
                                            (System.Windows.Controls.ItemsControl)itemsControl.ItemContainerGenerator.ContainerFromIndex(index);
                                        return null;
                                    }));
                            }

                            itemsControl = nextItemsControl;
                            // After the container is found, the panel scrolls a page down and then
                            // a line up.
                            vsp.PageDown();
                            vsp.LineUp();
                        }
                    }

                    // Any level that cannot be reached stops the walk with null.
                    if (visualFound == false || itemsControl == null)
                    {
                        return null;
                    }
                }

                // The final container is selected and scrolled into view, then returned.
                if (itemsControl is System.Windows.Controls.TreeViewItem tvi)
                {
                    tvi.IsSelected = true;
                    tvi.BringIntoView();
                    return tvi;
                }
            }
            catch
            {
            }

            return null;
        }

        private static string[] BuildIndexList(PlacesViewModel pvm, 
                                               TreeViewItemViewModel vm)
        {
            TreeViewItemViewModel nextItem = vm;
            var sb = new StringBuilder();
            while (nextItem != null)
            {
                sb.Append(GetIndex(pvm, nextItem));
                sb.Append(",");
                nextItem = nextItem.Parent;
            }
            // Indices are collected for the item first, then for each parent up to the root;
            // trimming the trailing comma and reversing gives root-first order. For an item at
            // index 2 under a root at index 5, the text 2,5, becomes 2,5 and then the array 5, 2.
            IEnumerable<string> parts = sb.ToString().Trim(new char[] { ',' }).Split(',');
            parts = parts.Reverse();
            return parts.ToArray();
        }

        private static int GetIndex(PlacesViewModel pvm,
                                    TreeViewItemViewModel vm)
        {
            var parent = (object)vm.Parent ?? pvm;
            if (parent is TreeViewItemViewModel tvi)
            {
                // The parent's children are loaded first so IndexOf can find vm in a lazily filled
                // list.
                tvi.LoadChildren();
                return tvi.Children.IndexOf(vm);
            }
            else if (parent is PlacesViewModel pm)
            {
                return pm.Items.IndexOf(vm);
            }

            // -1 when the parent is neither kind; IndexOf also gives -1 when vm is absent.
            return -1;
        }

        private static T FindVisualChild<T>(System.Windows.Media.Visual visual) 
            where T : System.Windows.Media.Visual
        {
            // Depth-first search returning the first visual descendant of type T, or null.
            for (int i = 0; i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(visual); i++)
            {
                var child =
                        (System.Windows.Media.Visual)System.Windows.Media.VisualTreeHelper.GetChild(visual, i);
                if (child != null)
                {
                    if (child is T t)
                    {
                        return t;
                    }

                    var childItem = FindVisualChild<T>(child);
                    if (childItem != null)
                    {
                        return childItem;
                    }
                }
            }
            return null;
        }
    }
}
