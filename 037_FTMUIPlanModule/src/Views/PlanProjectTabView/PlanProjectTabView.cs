using System.ComponentModel;
using System.Windows.Forms;
using FTM.Shared;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace FTM.UI.PlanModule.Views.PlanProjectTabView
{
    /// <summary>
    /// The open tree's pages on the Plan workspace: its summary, its research tasks and its
    /// change history, one tab each.
    /// </summary>
    [ToolboxItem(false)]
    [SmartPart]
    public class PlanProjectTabView : UserControl, IPlanProjectTabView
    {
        private readonly TabControl tabControl = new TabControl { Name = "tabControl", Dock = DockStyle.Fill };
        private readonly TabPage summaryPage = new TabPage(GlobalStrings.Summary) { Name = "summaryPage" };
        private readonly TabPage tasksPage = new TabPage(GlobalStrings.TabTasksText) { Name = "tasksPage" };
        private readonly TabPage changesPage = new TabPage(GlobalStrings.ClickHistory) { Name = "changesPage" };

        public PlanProjectTabView()
        {
            tabControl.TabPages.AddRange(new[] { summaryPage, tasksPage, changesPage });
            Controls.Add(tabControl);
        }

        /// <summary>
        /// Puts the summary, tasks and changes panels on their pages (once).
        /// </summary>
        internal void SetPanels(Control summary, Control tasks, Control changes)
        {
            SetPanel(summaryPage, summary);
            SetPanel(tasksPage, tasks);
            SetPanel(changesPage, changes);
        }

        private static void SetPanel(TabPage page, Control panel)
        {
            if (page.Controls.Count == 0 || page.Controls[0] != panel)
            {
                page.Controls.Clear();
                panel.Dock = DockStyle.Fill;
                page.Controls.Add(panel);
            }
        }

        public void InitializeTabView()
        {
            tabControl.SelectedTab = summaryPage;
        }

        public void DisplayChangesView()
        {
            tabControl.SelectedTab = changesPage;
        }

        public void DisplayTasksView()
        {
            tabControl.SelectedTab = tasksPage;
        }

        public void PreferencesChanged()
        {
            Invalidate(true);
        }
    }
}
