using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using FTM.Data;
using TaldaTor.Shared.Interfaces;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using FTM.UI.Extra.CommandViewer;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace FTM.UI.PlanModule
{
    /// <summary>
    /// The open tree's change history on the Plan workspace: the change log's commands (027's
    /// history viewer), read again each time the panel is shown.
    /// </summary>
    [ToolboxItem(false)]
    [SmartPart]
    public class PlanProjectHistoryPanel : UserControl, IPlanProjectHistoryPanel
    {
        private readonly ElementHost _host = new ElementHost { Dock = DockStyle.Fill };
        private readonly HistoryCommandViewer _viewer = new HistoryCommandViewer();

        public PlanProjectHistoryPanel()
        {
            _host.Child = _viewer;
            Controls.Add(_host);
            VisibleChanged += OnVisibleChanged;
        }

        [ServiceDependency]
        public WorkItem WorkItem { get; set; }

        private void OnVisibleChanged(object sender, EventArgs e)
        {
            if (!Visible)
                return;
            var dataManager = WorkItem?.Services.Get<IDataService>() as DataManager;
            if (dataManager == null)
            {
                _viewer.DataContext = null;
                return;
            }
            var model = new HistoryCommandViewerVm(dataManager.NextDB.DbChangeLogManager);
            model.FillCommandList.Execute(null);
            _viewer.DataContext = model;
        }

        public void PreferencesChanged(SettingsChanged info)
        {
            Invalidate(true);
        }
    }
}
