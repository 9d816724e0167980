/*
 * Picks StyledTemplate for MediaDataItemStyled items and LightTemplate for everything else,
 * including a null item.
 */
using System.Windows;
using System.Windows.Controls;

namespace FTM.UI.PublishModule.ReportsWPF.Common
{
    public class MediaDataItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate LightTemplate { get; set; }
        public DataTemplate StyledTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is MediaDataItemStyled)
                return this.StyledTemplate;
            else
                return this.LightTemplate;
        }
    }
}
