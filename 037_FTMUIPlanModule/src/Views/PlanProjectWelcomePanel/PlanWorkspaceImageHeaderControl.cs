using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using FTM.Shared;

namespace FTM.UI.PlanModule.Views.PlanProjectWelcomePanel
{
    /// <summary>
    /// The Plan workspace's welcome header: the getting-started line on a white band.
    /// </summary>
    public class PlanWorkspaceImageHeaderControl : UserControl
    {
        public PlanWorkspaceImageHeaderControl()
        {
            Background = Brushes.White;
            Content = new TextBlock
            {
                Text = GlobalStrings.GettingStartedNewTree,
                FontSize = 18,
                Margin = new Thickness(12),
                TextWrapping = TextWrapping.Wrap
            };
        }
    }
}
