using System.Windows.Controls;
using FTM.Shared;

namespace FTM.UI.Common.ProblematicMedia.Views
{
    /// <summary>
    /// Shows a ProblematicMediaViewModel (its DataContext).
    /// </summary>
    public class ProblematicMedia : UserControl
    {
        public ProblematicMedia()
        {
            Content = new TextBlock { Text = GlobalStrings.TVProblematicMediaDialog_ListHeader };
        }
    }
}
