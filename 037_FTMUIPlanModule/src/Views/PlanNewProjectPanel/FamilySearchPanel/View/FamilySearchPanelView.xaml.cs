using System.Windows.Controls;

namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.FamilySearchPanel.View
{
    /// <summary>
    /// The FamilySearch download view (its FamilySearchPanelViewModel is the DataContext):
    /// sign-in, the start person (me or a person ID), the generations and the new tree's name and
    /// folder.
    /// </summary>
    public partial class FamilySearchPanelView : UserControl
    {
        public FamilySearchPanelView()
        {
            InitializeComponent();
        }
    }
}
