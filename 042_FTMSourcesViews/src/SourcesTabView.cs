using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared.Interfaces;
using ProgramSettingsInfoChanged = FTM.UI.Common.ProgramSettingsInfoChanged;

namespace FTM.Sources.Views
{
    /// <summary>
    /// The citations of one fact, as a list; the presenter adds, links, edits, rates, copies,
    /// replaces and deletes them.
    /// </summary>
    public class SourcesTabView : UserControl, ISourcesTabView
    {
        private SourcesTabViewPresenter _presenter;
        private readonly ListBox _citationListBox = new ListBox { Name = "citationListBox", Dock = DockStyle.Fill, IntegralHeight = false };

        public SourcesTabView()
        {
            Controls.Add(_citationListBox);
        }

        [CreateNew]
        public SourcesTabViewPresenter Presenter
        {
            get { return _presenter; }
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        /// <summary>
        /// The fact (or other citation container) whose citations the tab shows.
        /// </summary>
        public ICitationContainer CitationContainer
        {
            get { return _presenter.CitationContainer; }
            set
            {
                _presenter.CitationContainer = value;
                DisplaySources(value as IFact, true);
            }
        }

        public ICitation SelectedSource
        {
            get { return _citationListBox.SelectedItem as ICitation; }
        }

        public ListBox.ObjectCollection Sources
        {
            get { return _citationListBox.Items; }
        }

        public void Enable(bool enable)
        {
            Enabled = enable;
        }

        public void DisplaySources(IFact fact, bool refresh)
        {
            ICitation selected = SelectedSource;
            _citationListBox.BeginUpdate();
            _citationListBox.Items.Clear();
            ICitationContainer container = fact as ICitationContainer ?? _presenter.CitationContainer;
            if (container != null)
            {
                foreach (ICitation citation in container.Citations.GetAssociatedCitations())
                {
                    _citationListBox.Items.Add(citation);
                }
            }
            _citationListBox.EndUpdate();
            if (selected != null)
            {
                SelectSource(selected);
            }
        }

        public void SelectSource(ICitation source)
        {
            _citationListBox.SelectedItem = source == null ? null : _citationListBox.Items.Cast<ICitation>().FirstOrDefault(c => c.ID == source.ID);
        }

        public void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info)
        {
            _citationListBox.Invalidate();
        }
    }
}
