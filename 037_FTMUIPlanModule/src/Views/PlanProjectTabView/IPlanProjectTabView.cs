/*
 * Tab view contract: initialise, show the changes or tasks view, and react to preference changes.
 */
using System.Windows.Forms;

namespace FTM.UI.PlanModule.Views.PlanProjectTabView
{
    public interface IPlanProjectTabView
    {
        void InitializeTabView();

        void DisplayChangesView();

        void DisplayTasksView();

        void PreferencesChanged();
    }
}
