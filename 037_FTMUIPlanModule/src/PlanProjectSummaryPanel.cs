using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PlanModule
{
    /// <summary>
    /// The open tree's summary on the Plan workspace: its file, home and current person, size,
    /// last backup and the counts its presenter loads in the background.
    /// </summary>
    [ToolboxItem(false)]
    [SmartPart]
    public class PlanProjectSummaryPanel : UserControl, IPlanProjectSummaryPanel
    {
        private PlanProjectSummaryPanelPresenter _presenter;
        private readonly FlowLayoutPanel _layout = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false };
        private readonly Label labelFileName = new Label { Name = "labelFileName", AutoSize = true };
        private readonly LinkLabel linkHomePerson = new LinkLabel { Name = "linkHomePerson", AutoSize = true };
        private readonly LinkLabel linkCurrentPerson = new LinkLabel { Name = "linkCurrentPerson", AutoSize = true };
        private readonly Label labelFileInfo = new Label { Name = "labelFileInfo", AutoSize = true };
        private readonly Label labelBackupDate = new Label { Name = "labelBackupDate", AutoSize = true };
        private readonly Label labelPeople = new Label { Name = "labelPeople", AutoSize = true };
        private readonly Label labelMarriages = new Label { Name = "labelMarriages", AutoSize = true };
        private readonly Button buttonSetHomePerson = new Button { Name = "buttonSetHomePerson", AutoSize = true };

        public PlanProjectSummaryPanel()
        {
            _layout.Controls.AddRange(new Control[] { labelFileName, linkHomePerson, linkCurrentPerson, labelFileInfo, labelBackupDate, labelPeople, labelMarriages, buttonSetHomePerson });
            Controls.Add(_layout);
            linkHomePerson.LinkClicked += (s, e) => _presenter.GotoHomePerson();
            linkCurrentPerson.LinkClicked += (s, e) => _presenter.GotoCurrentPerson();
            buttonSetHomePerson.Click += (s, e) => _presenter.SetHomePerson();
        }

        [CreateNew]
        public PlanProjectSummaryPanelPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        public void DisplayFtmFilename(string ftmDbFilename)
        {
            labelFileName.Text = Path.GetFileNameWithoutExtension(ftmDbFilename);
        }

        public void DisplayFirstPerson(IPerson person)
        {
            linkHomePerson.Text = person != null ? person.Name.ToString() : string.Empty;
        }

        public void DisplayCurrentPerson(IPerson person)
        {
            linkCurrentPerson.Text = person != null ? person.Name.ToString() : string.Empty;
        }

        public void DisplayFileInfo(FileInfo fi)
        {
            labelFileName.Text = Path.GetFileNameWithoutExtension(fi.Name);
            labelFileInfo.Text = fi.Exists ? string.Format("{0:N0} KB, {1}", fi.Length / 1024, fi.LastWriteTime) : string.Empty;
        }

        public void DisplayBackupDate(string date)
        {
            labelBackupDate.Text = date ?? string.Empty;
        }

        public void UpdateUIComponentsState()
        {
            buttonSetHomePerson.Enabled = !_presenter.IsReadOnly();
        }

        public void PreferencesChanged(SettingsChanged info)
        {
            Invalidate(true);
        }

        /// <summary>
        /// Called from the presenter's counting task as each count arrives.
        /// </summary>
        public void LoadFileStatistics()
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)ShowStatistics);
            }
            else
            {
                ShowStatistics();
            }
        }

        private void ShowStatistics()
        {
            labelPeople.Text = _presenter.PersonCount >= 0 ? _presenter.PersonCount.ToString() : string.Empty;
            labelMarriages.Text = _presenter.MarriageCount >= 0 ? _presenter.MarriageCount.ToString() : string.Empty;
        }
    }
}
