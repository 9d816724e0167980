/*
 * Windows Forms ElementHost that embeds the WPF FamilySearchPanelView so it can sit among the
 * Windows Forms new-project panels. The constructor builds the view and its view model, passing
 * the presenter's WorkItem and this host as the IFamilySearchPanel. Both INewProjectPanel
 * callbacks are empty.
 */
using FTM.UI.PlanModule.BaseView;
using FTM.UI.PlanModule.Views.PlanNewProjectPanel.FamilySearchPanel.View;
using FTM.UI.PlanModule.Views.PlanNewProjectPanel.FamilySearchPanel.ViewModel;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.FamilySearchPanel
{
    /// <summary>
    /// The only constructor needs a presenter, so the type is kept out of the designer toolbox.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public sealed class FamilySearchPanelHost : ElementHost, IFamilySearchPanel, INewProjectPanel
    {
        #region Constructors

        public FamilySearchPanelHost(PlanNewProjectPanelPresenter presenter)
        {
            Cursor = Cursors.Default;
            Child = new FamilySearchPanelView { DataContext = new FamilySearchPanelViewModel(presenter.WorkItem, this) };
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// The WPF view lays itself out.
        /// </summary>
        public void ResizeControls()
        {
        }

        /// <summary>
        /// Settings changes are ignored by this panel.
        /// </summary>
        public void PreferencesChanged(Common.ProgramSettingsInfoChanged.SettingsChanged info)
        {
        }

        #endregion Methods
    }
}
