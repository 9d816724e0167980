/*
 * Chooses the data template for each tree cell: the mini template for person infos marked IsMini,
 * which FamilyViewSource sets on the outermost generation, the full cell template for other person
 * infos, and null for any other item.
 */
using System.Windows;
using System.Windows.Controls;

namespace FTM.Workspace.Publish.Reports.FamilyView
{
    public class TreeViewTemplateSelectr : DataTemplateSelector
    {
        public DataTemplate CellTemplate { get; set; }
        public DataTemplate CellMiniTemplate { get; set; }
        public DataTemplate BorderTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var info = item as TreeItem.PersonInfo;
            if (info == null) return null;
            return info.IsMini ? CellMiniTemplate : CellTemplate;
        }
    }
}
