using System.ComponentModel;
using System.Windows.Forms;
using FTM.UI.PlanModule.Views.PlanProjectSummaryPanel;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

namespace FTM.UI.PlanModule
{
    /// <summary>
    /// The summary page of the open tree: the summary panel, then the linked-tree panel (shown
    /// shared or not shared, as its presenter finds the tree) and the cloud-backup panel.
    /// </summary>
    [ToolboxItem(false)]
    [SmartPart]
    public class PlanProjectSummaryContainerControl : UserControl, IPlanProjectSummaryContainerControl
    {
        private readonly TableLayoutPanel _layout = new TableLayoutPanel { Name = "layout", Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 2 };
        private PlanProjectSummaryContainerControlPresenter _presenter;
        private PlanProjectFenberaPanel _sharingPanel;

        public PlanProjectSummaryContainerControl()
        {
            _layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            _layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            _layout.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
            _layout.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
            Controls.Add(_layout);
        }

        [CreateNew]
        public PlanProjectSummaryContainerControlPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;

                var summary = _presenter.GetProjectSummaryPanel();
                summary.Dock = DockStyle.Fill;
                _layout.Controls.Add(summary, 0, 0);
                _layout.SetRowSpan(summary, 2);

                _sharingPanel = _presenter.GetProjectSharingSharedPanel();
                _sharingPanel.Dock = DockStyle.Fill;
                _layout.Controls.Add(_sharingPanel, 1, 0);

                var treeVault = _presenter.WorkItem.Items.AddNew<PlanProjectTreeVaultPanel>();
                treeVault.Dock = DockStyle.Fill;
                _layout.Controls.Add(treeVault, 1, 1);
            }
        }

        public void ShowSyncNotSharedPanel()
        {
            _sharingPanel.ShowNotShared();
        }

        public void ShowSyncSharedPanel()
        {
            _sharingPanel.ShowShared();
        }
    }
}
