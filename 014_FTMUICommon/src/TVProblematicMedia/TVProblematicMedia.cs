using System.Windows.Controls;
using FTM.Shared;

namespace FTM.UI.Common.TVProblematicMedia
{
    /// <summary>
    /// Shows a TVProblematicMediaViewModel (its DataContext).
    /// </summary>
    public class TVProblematicMedia : UserControl
    {
        public TVProblematicMedia()
        {
            Content = new TextBlock { Text = GlobalStrings.TVProblematicMediaDialog_ListHeader };
        }
    }
}
