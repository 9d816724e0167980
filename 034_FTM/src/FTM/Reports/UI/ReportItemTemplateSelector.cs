/*
 * Picks each report item's data template by looking up its DataTemplateKey in the current report's
 * resources; empty items, and any item when no report is set, get no template.
 */
using System.Windows;
using System.Windows.Controls;

namespace FTM.Reports.UI
{
    public class ReportItemTemplateSelector : DataTemplateSelector
    {
        public Report CurrentReport { get; internal set; }
        
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if ((item as ReportDataItem)?.IsEmpty == true)
            {
                return null;
            }
            return CurrentReport?.Resources.GetResource<DataTemplate>((item as ReportDataItem)?.DataTemplateKey);
        }
    }
}
