using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FTM.Shared;
using FTM.UI.Common.Constants;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.WinForms;

namespace FTM.UI.Common
{
    /// <summary>
    /// The Preferences window: the General, Dates, References and Warnings tabs in the
    /// "TabWorkSpaceProgramSettings" workspace. OK saves every tab, stores the settings and
    /// publishes ProgramSettingsChanged with the groups the tabs report as changed; Cancel drops
    /// the changes.
    /// </summary>
    [ToolboxItem(false)]
    [SmartPart]
    public class ProgramSettingsView : UserControl, ISmartPartInfoProvider
    {
        private readonly TabWorkspace tabWorkspace = new TabWorkspace();
        private readonly Button btnOK = new Button();
        private readonly Button btnCancel = new Button();
        private WorkItem _workItem;
        private ProgramSettingsGeneralTab _generalTab;
        private ProgramSettingsDatesTab _datesTab;
        private ProgramSettingsReferencesTab _referencesTab;
        private ProgramSettingsWarningsTab _warningsTab;

        [EventPublication("ProgramSettingsChanged", PublicationScope.Global)]
        public event EventHandler<EventArgs<SettingsChanged>> ProgramSettingsChanged;

        public ProgramSettingsView()
        {
            tabWorkspace.Name = WorkspaceNames.TabWorkspaceProgramSettings;
            tabWorkspace.SetBounds(8, 8, 584, 452);
            tabWorkspace.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            btnOK.SetBounds(436, 468, 75, 23);
            btnOK.Anchor = btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.Text = GlobalStrings.OK;
            btnOK.Click += btnOK_Click;
            btnCancel.SetBounds(517, 468, 75, 23);
            btnCancel.Text = GlobalStrings.Cancel;
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { tabWorkspace, btnOK, btnCancel });
            Size = new Size(600, 500);
        }

        /// <summary>
        /// The tabs are built in this work item, so the tab workspace registered by name when the
        /// view was built is the one they are shown in.
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            set { _workItem = value; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (_generalTab != null)
                return;
            IWorkspace tabs = _workItem.Workspaces[WorkspaceNames.TabWorkspaceProgramSettings];
            _generalTab = _workItem.Items.AddNew<ProgramSettingsGeneralTab>();
            _datesTab = _workItem.Items.AddNew<ProgramSettingsDatesTab>();
            _referencesTab = _workItem.Items.AddNew<ProgramSettingsReferencesTab>();
            _warningsTab = _workItem.Items.AddNew<ProgramSettingsWarningsTab>();
            _generalTab.GeneralTabInit();
            _datesTab.DateTabInit();
            _referencesTab.ReferenceTabInit();
            _warningsTab.WarningsTabInit();
            tabs.Show(_generalTab);
            tabs.Show(_datesTab);
            tabs.Show(_referencesTab);
            tabs.Show(_warningsTab);
            tabs.Activate(_generalTab);
        }

        /// <summary>
        /// Brings the window to the front, with the first tab.
        /// </summary>
        public void ActivateView()
        {
            _workItem.Workspaces["ModalWindows"].Activate(this);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            SettingsChanged changed = ChangedGroups();
            _generalTab.GeneralTabSave();
            _datesTab.DateTabSave();
            _referencesTab.ReferencesTabSave();
            _warningsTab.WarningsTabSave();
            Settings.Default.Save();
            Properties.DateSettings.Default.Save();
            ProgramSettingsChanged?.Invoke(this, new EventArgs<SettingsChanged>(changed));
            Form form = FindForm();
            if (form != null)
                form.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The groups the tabs marked as changed, read before they save.
        /// </summary>
        private SettingsChanged ChangedGroups()
        {
            SettingsChanged changed = SettingsChanged.None;
            if (_generalTab._generalTabGeneralAreaChanged)
                changed |= SettingsChanged.General | SettingsChanged.LDS | SettingsChanged.LdsPlaceAuthorityChanged | SettingsChanged.ColorsAndFont;
            if (_generalTab._generalTabFastFieldAreaChanged || _generalTab._generalTabSearchHintsChanged || _generalTab._generalTabMergeDefaultChanged)
                changed |= SettingsChanged.General;
            if (_generalTab._generalTabSearchAreaChanged)
                changed |= SettingsChanged.PersonSearchOption;
            if (_generalTab._generalTabFactDisplayAreaChanged || _datesTab._NameOptionsAreaChanged)
                changed |= SettingsChanged.DisplayOptions;
            if (_datesTab._DateDisplayAreaChanged || _datesTab._DateInputAreaChanged || _datesTab._AncientDateAreaChanged
                || _datesTab._DoubleDateAreaChanged || _datesTab._DateLabelAreaChanged)
                changed |= SettingsChanged.Dates;
            if (_datesTab._placesAreaChanged || _datesTab._placeAreaHomeCountryChanged)
                changed |= SettingsChanged.PlaceNameAuthority;
            if (_referencesTab._refNumberAreaChanged)
                changed |= SettingsChanged.AutoRin;
            if (_referencesTab._LabelAreaChanged || _warningsTab._warningsAreaChanged)
                changed |= SettingsChanged.General;
            return changed;
        }

        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            Microsoft.Practices.SmartClient.Library.Workspaces.WindowSmartPartInfo info = new Microsoft.Practices.SmartClient.Library.Workspaces.WindowSmartPartInfo();
            info.Modal = true;
            info.ControlBox = true;
            info.MinimizeBox = false;
            info.MaximizeBox = false;
            info.Title = GlobalStrings.ProgramOptionsTitle;
            info.Description = GlobalStrings.ProgramOptionsDescription;
            info.Keys["AcceptButton"] = this.btnOK;
            info.Keys["CancelButton"] = this.btnCancel;
            info.Keys["FormBorderStyle"] = FormBorderStyle.FixedDialog;
            info.Keys["FormStartPosition"] = FormStartPosition.CenterParent;
            info.Keys["ShowInTaskBar"] = false;
            return info;
        }
    }
}
