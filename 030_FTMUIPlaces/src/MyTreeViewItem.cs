/*
 * Tree row that keeps MyTreeViewItem as the container type at every depth and selects itself on
 * focus.
 */
using System.Windows;
using System.Windows.Controls;

namespace FTM.UI.Places
{
    [System.Windows.StyleTypedProperty(Property = "ItemContainerStyle", 
                                       StyleTargetType = typeof(MyTreeViewItem))]
    public class MyTreeViewItem : TreeViewItem
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new MyTreeViewItem();
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            // Focus sets IsSelected, then the same event is raised again on this element.
            IsSelected = true;
            RaiseEvent(e);
        }
        
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is MyTreeViewItem;
        }
                    
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
        }

        /// <summary>
        /// Public access to the protected VisualParent for TreeViewItemBehavior's upward search;
        /// null if that parent is not a FrameworkElement.
        /// </summary>
        public FrameworkElement GetVisualParent()
        {
            var visualParent = this.VisualParent as FrameworkElement;
            return visualParent;
        }
    }
}
