/*
 * TreeView whose item containers are MyTreeViewItem, so every generated row gets that type's focus
 * and visual-parent behavior; items that already are MyTreeViewItem are shown as their own
 * containers.
 */
using System.Windows;
using System.Windows.Controls;

namespace FTM.UI.Places
{
    /// <summary>
    /// Tells styling tools that ItemContainerStyle targets MyTreeViewItem.
    /// </summary>
    [System.Windows.StyleTypedProperty(Property = "ItemContainerStyle", 
                                       StyleTargetType = typeof(FTM.UI.Places.MyTreeViewItem))]
    public class MyTreeView : TreeView
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new MyTreeViewItem();
        }
            
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is MyTreeViewItem;
        }
    }
}
