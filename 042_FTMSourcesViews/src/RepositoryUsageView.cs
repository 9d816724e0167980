using System.Windows.Forms;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Sources.Views
{
    /// <summary>
    /// Lists the master sources held in one repository. Setting a null repository disables the view,
    /// so the caller does not show it.
    /// </summary>
    public class RepositoryUsageView : Form
    {
        private readonly IDataService _dataService;
        private readonly ListBox _sources = new ListBox { Dock = DockStyle.Fill };
        private IRepository _repository;

        public RepositoryUsageView(IDataService dataService)
        {
            _dataService = dataService;
            Controls.Add(_sources);
            StartPosition = FormStartPosition.CenterParent;
            FormClosing += (s, e) => Settings.Default.RepositoryUsageViewSize = Size;
        }

        public IRepository Repository
        {
            get { return _repository; }
            set
            {
                _repository = value;
                _sources.Items.Clear();
                Enabled = value != null;
                if (value == null)
                    return;
                Text = value.Name;
                foreach (var masterSource in _dataService.MasterSources.FindAll(_dataService.FilterMasterSource_ByRepository(value.ID)))
                    _sources.Items.Add(masterSource.Title);
            }
        }
    }
}
