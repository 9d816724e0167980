using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FTM.Shared;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.SmartClient.Library.Workspaces;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Sources.Views
{
    /// <summary>
    /// Finds a citation in the tree: the list shows every citation (its source's title, detail and text), the
    /// box above narrows it to those containing the typed text, and OK returns the chosen one in
    /// Source. Shown in the modal windows workspace by FindSourceDialogController.
    /// </summary>
    public class FindSourceDialog : UserControl, IFindSourceDialog, ISmartPartInfoProvider
    {
        private FindSourceDialogPresenter _presenter;
        private readonly TextBox _findTextBox;
        private readonly ListBox _citationListBox;
        private readonly Button _okButton;
        private readonly Button _cancelButton;
        private IList<ICitation> _citations = new List<ICitation>();

        public FindSourceDialog()
        {
            _findTextBox = new TextBox { Name = "findTextBox", Dock = DockStyle.Top };
            _findTextBox.TextChanged += (sender, e) => FillList();
            _citationListBox = new ListBox { Name = "citationListBox", Dock = DockStyle.Fill, IntegralHeight = false };
            _citationListBox.DoubleClick += (sender, e) => _okButton.PerformClick();
            _citationListBox.Format += (sender, e) => e.Value = DisplayText((ICitation)e.ListItem);
            _okButton = new Button { Name = "okButton", Text = GlobalStrings.OK };
            _cancelButton = new Button { Name = "cancelButton", Text = GlobalStrings.Cancel };
            _okButton.Click += OnOk;
            _cancelButton.Click += (sender, e) => ParentForm?.Close();
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 32 };
            buttons.Controls.Add(_cancelButton);
            buttons.Controls.Add(_okButton);
            Controls.Add(_citationListBox);
            Controls.Add(_findTextBox);
            Controls.Add(buttons);
            Size = new System.Drawing.Size(500, 400);
        }

        [CreateNew]
        public FindSourceDialogPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        /// <summary>
        /// True when the chosen citation replaces Source rather than being linked.
        /// </summary>
        public bool Replacing { get; set; }

        /// <summary>
        /// The citation the dialog starts on; after OK, the chosen one (unchanged on Cancel).
        /// </summary>
        public ICitation Source { get; set; }

        public IPerson SelectedPerson { get; set; }

        public IList<IMedia> Media { get; set; }

        public ISmartPartInfo GetSmartPartInfo(Type type)
        {
            WindowSmartPartInfo info = new WindowSmartPartInfo { Modal = true, ControlBox = true, MinimizeBox = false, MaximizeBox = true };
            info.Keys["AcceptButton"] = _okButton;
            info.Keys["CancelButton"] = _cancelButton;
            info.Keys["FormStartPosition"] = FormStartPosition.CenterParent;
            info.Title = Replacing ? GlobalStrings.SourceReplaceTitle : GlobalStrings.SourceLinkToDialogTitle;
            info.Description = string.Empty;
            return info;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            _citations = _presenter.GetCitationsFromContainer(null, SourceListFilterType.All, true, CancellationToken.None).Result.Item1;
            FillList();
            ICitation start = Source ?? _presenter.LastLinkedCitation;
            if (start != null)
            {
                _citationListBox.SelectedItem = _citations.FirstOrDefault(c => c.ID == start.ID);
            }
        }

        private void FillList()
        {
            string find = _findTextBox.Text.Trim();
            _citationListBox.BeginUpdate();
            _citationListBox.Items.Clear();
            foreach (ICitation citation in _citations.Where(c => find.Length == 0 || DisplayText(c).IndexOf(find, StringComparison.CurrentCultureIgnoreCase) >= 0))
            {
                _citationListBox.Items.Add(citation);
            }
            _citationListBox.EndUpdate();
            if (_citationListBox.Items.Count > 0)
            {
                _citationListBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// The source's title, then the citation's detail and text.
        /// </summary>
        private static string DisplayText(ICitation citation)
        {
            return string.Join(", ", new[] { citation.Master?.Title, citation.Location, citation.CitationText }.Where(s => !string.IsNullOrEmpty(s)));
        }

        private void OnOk(object sender, EventArgs e)
        {
            ICitation chosen = _citationListBox.SelectedItem as ICitation;
            if (chosen == null)
            {
                return;
            }
            Source = chosen;
            if (_presenter.WorkItem != null)
            {
                _presenter.WorkItem.RootWorkItem.State["LastCitationLinked"] = chosen;
            }
            ParentForm?.Close();
        }
    }
}
