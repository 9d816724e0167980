/*
 * Hosts the media view's add, delete, print and share buttons and turns clicks and menu choices
 * into calls on a MediaButtonPanelPresenter. The presenter is injected through the Presenter
 * setter, which links this panel back as its View. UpdateButtonState reads the presenter's
 * selection, read-only flag and sync state, and runs again when the presenter arrives, when
 * preferences change, when a menu opens and when the panel becomes visible. Add, print and share
 * open their menus below themselves, while delete acts at once.
 */
using FTM.Shared;
using FTM.Shared.Interfaces;
using FTM.Shared.Services;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace FTM.UI.MediaModule
{
    [SmartPart]
    [ToolboxItem(false)]
    public partial class MediaButtonPanel : UserControl, IMediaButtonPanel
    {

        /// <summary>
        /// Set only by the Presenter setter; UpdateButtonState and most handlers dereference it, so
        /// they rely on injection having happened first.
        /// </summary>
        MediaButtonPanelPresenter _presenter;

        public MediaButtonPanel()
        {
            InitializeComponent();
            _MediaButtonPanel.buttonAdd.Click += new EventHandler(buttonAdd_Click);
            _MediaButtonPanel.buttonDelete.Click += new EventHandler(buttonDelete_Click);
            toolTip.SetToolTip(_MediaButtonPanel.buttonAdd, GlobalStrings.AddMedia);
            toolTip.SetToolTip(_MediaButtonPanel.buttonDelete, GlobalStrings.DeleteMedia);
            toolTip.SetToolTip(_MediaButtonPanel.buttonPrint, GlobalStrings.Print);
            toolTip.SetToolTip(_MediaButtonPanel.buttonShare, GlobalStrings.Share);

            // The order of these seven images fixes their indices (0 add, 1 delete, 2 print, 3
            // share, 4 index, 5 print disabled, 6 share disabled). The ImageIndex values here and
            // in _MediaButtonPanel_Load depend on this order, so inserting an image shifts them
            // all.
            _MediaButtonPanel.imageListButtonPanel.Images.Add(GlobalResources.artifact_add_large);
            _MediaButtonPanel.imageListButtonPanel.Images.Add(GlobalResources.artifact_delete_large);
            _MediaButtonPanel.imageListButtonPanel.Images.Add(GlobalResources.tb_print);
            _MediaButtonPanel.imageListButtonPanel.Images.Add(GlobalResources.tb_share);
            _MediaButtonPanel.imageListButtonPanel.Images.Add(GlobalResources.lpane_index);
            _MediaButtonPanel.imageListButtonPanel.Images.Add(GlobalResources.tb_print_disabled);
            _MediaButtonPanel.imageListButtonPanel.Images.Add(GlobalResources.tb_share_disabled);

            _MediaButtonPanel.buttonAdd.ImageIndex = 0;
            _MediaButtonPanel.buttonAdd.ContextMenuStrip = contextMenuStripAdd;
            _MediaButtonPanel.buttonDelete.ImageIndex = 1;
            _MediaButtonPanel.buttonPrint.ContextMenuStrip = contextMenuStripPrint;
            _MediaButtonPanel.buttonShare.ContextMenuStrip = contextMenuStripShare;
            _MediaButtonPanel.buttonColors.Visible = false;
            SetDisplayColors();

            _MediaButtonPanel.buttonPrint.Click += new EventHandler(buttonPrint_Click);
            _MediaButtonPanel.buttonShare.Click += new EventHandler(buttonShare_Click);

            // Hides the upload item and the separator after it, though UpdateButtonState still
            // sets the upload item's Enabled flag.
            uploadToFenberacomToolStripMenuItem.Visible = false;
            toolStripMenuItem1.Visible = false;
        }

        /// <summary>
        /// Shows the menu with its top-left at the button's bottom-left, in _MediaButtonPanel
        /// coordinates, opening down and right; share and add work the same way.
        /// </summary>
        private void buttonPrint_Click(object sender, EventArgs e)
        {
            _MediaButtonPanel.buttonPrint.ContextMenuStrip.Show(
                _MediaButtonPanel,
                new Point(_MediaButtonPanel.buttonPrint.Left, _MediaButtonPanel.buttonPrint.Bottom),
                ToolStripDropDownDirection.BelowRight);
        }

        private void buttonShare_Click(object sender, EventArgs e)
        {
            _MediaButtonPanel.buttonShare.ContextMenuStrip.Show(
                _MediaButtonPanel,
                new Point(_MediaButtonPanel.buttonShare.Left, _MediaButtonPanel.buttonShare.Bottom),
                ToolStripDropDownDirection.BelowRight);
        }

        /// <summary>
        /// The info value is a set of flags, so the bitwise test finds the display bit among any
        /// others. Colors are reapplied only for that bit, but button state is refreshed on every
        /// change.
        /// </summary>
        void IMediaButtonPanel.PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info)
        {
            if ((info & ProgramSettingsInfoChanged.SettingsChanged.DisplayChanged) != 0)
            {
                SetDisplayColors();
            }
            UpdateButtonState();
        }

        /// <summary>
        /// The print menu is enabled or disabled as a whole strip. In the share menu, the upload
        /// item is enabled only while the sync service reports no current state (null), and every
        /// other item, separators included, follows the selection. Example: read-only data with one
        /// item selected disables add and delete but leaves print enabled.
        /// </summary>
        public void UpdateButtonState()
        {
            contextMenuStripPrint.Enabled = _presenter.HasSelectedMedia;
            foreach (var toolStripItem in contextMenuStripShare.Items)
            {
                if (toolStripItem == uploadToFenberacomToolStripMenuItem)
                {
                    var syncState = _presenter.WorkItem.RootWorkItem.Services.Get<ISyncService>(true).GetCurrentState();
                    (toolStripItem as ToolStripItem).Enabled = syncState == null;
                }
                else
                {
                    (toolStripItem as ToolStripItem).Enabled = _presenter.HasSelectedMedia;
                }
            }

            // Delete needs both writable data and a selection; add needs only writable data.
            _MediaButtonPanel.buttonAdd.Enabled = !_presenter.DataService.IsReadOnly;
            _MediaButtonPanel.buttonDelete.Enabled = !_presenter.DataService.IsReadOnly && _presenter.HasSelectedMedia;
        }

        /// <summary>
        /// Applies the background panel setting to the control, the inner panel and its four shown
        /// buttons; it runs from the constructor and again on display changes.
        /// </summary>
        void SetDisplayColors()
        {
            BackColor = Settings.Default.BackgroundPanel;
            _MediaButtonPanel.BackColor = Settings.Default.BackgroundPanel;
            _MediaButtonPanel.buttonAdd.BackColor = Settings.Default.BackgroundPanel;
            _MediaButtonPanel.buttonDelete.BackColor = Settings.Default.BackgroundPanel;
            _MediaButtonPanel.buttonPrint.BackColor = Settings.Default.BackgroundPanel;
            _MediaButtonPanel.buttonShare.BackColor = Settings.Default.BackgroundPanel;
        }

        /// <summary>
        /// ObjectBuilder creates a new presenter for this attribute and assigns it here. View is
        /// set before UpdateButtonState so the presenter is linked to this panel by the time its
        /// state is read.
        /// </summary>
        [CreateNew]
        public MediaButtonPanelPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
                UpdateButtonState();
            }
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            _MediaButtonPanel.buttonAdd.ContextMenuStrip.Show(
                _MediaButtonPanel,
                new Point(_MediaButtonPanel.buttonAdd.Left, _MediaButtonPanel.buttonAdd.Bottom),
                ToolStripDropDownDirection.BelowRight);
        }
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            _presenter.DeleteMediaObject();
        }

        /// <summary>
        /// Chooses the normal or greyed image from each button's Enabled state at load: print uses
        /// 2 or 5, share 3 or 6. These ImageIndex values are set only here.
        /// </summary>
        private void _MediaButtonPanel_Load(object sender, EventArgs e)
        {
            _MediaButtonPanel.buttonPrint.ImageIndex = _MediaButtonPanel.buttonPrint.Enabled ? 2 : 5;
            _MediaButtonPanel.buttonShare.ImageIndex = _MediaButtonPanel.buttonShare.Enabled ? 3 : 6;
        }

        private void printMediaItemToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.PrintMediaItem();
        }

        private void printMediaItemReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.PrintMediaItemReport();
        }

        private void printMediaUsageReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.PrintMediaUsageReport();
        }

        /// <summary>
        /// True and false pick the send and export variants of the same report, matching the two
        /// groups in the share menu.
        /// </summary>
        private void sendMediaItemReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.ShareMediaItemReport(true);
        }

        private void sendMediaUsageReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.ShareMediaUsageReport(true);
        }

        private void exportMediaItemReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.ShareMediaItemReport(false);
        }

        private void exportMediaUsageReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.ShareMediaUsageReport(false);
        }

        private void uploadToFenberacomToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.UploadToFenbera();
        }

        private void addMediaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.ShowAddMediaDialog();
        }

        private void scanMediaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.ShowScanImageDialog();
        }

        /// <summary>
        /// The same Opening handler serves all three menus; the share menu matches neither branch
        /// and opens unchanged.
        /// </summary>
        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            if (sender == contextMenuStripAdd)
            {
                // Cancelling stops the add menu from appearing when the data is read-only,
                // including when it is opened by right-clicking the add button.
                e.Cancel = _presenter.DataService.IsReadOnly;
            }
            if (sender == contextMenuStripPrint)
            {
                var hasSeletedMedia = _presenter.HasSelectedMedia;
                // The count is checked only when something is selected.
                var hasMultipleMedia = hasSeletedMedia && _presenter.SelectedMedia.Count > 1;
                var hasAwalk = _presenter.SelectedMedia.Any(c => ImageUtils.IsAwalk(c.Filename));
                // Items 0 and 1 are the print-item and item-report entries, in designer order.
                // Example: with two items selected, both are disabled. With one selected item
                // whose filename passes ImageUtils.IsAwalk, only item 0 is disabled. The usage and
                // error entries are left unchanged.
                contextMenuStripPrint.Items[0].Enabled =
                    hasSeletedMedia && !hasMultipleMedia && !hasAwalk;
                contextMenuStripPrint.Items[1].Enabled =
                    hasSeletedMedia && !hasMultipleMedia;
            }
        }

        /// <summary>
        /// Runs after Opening, so the wider UpdateButtonState refresh follows the per-item settings
        /// made there.
        /// </summary>
        private void contextMenuStrip_Opened(object sender, EventArgs e)
        {
            UpdateButtonState();
        }

        private void typeANewStoryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.LaunchStoryDialog();
        }

        /// <summary>
        /// Refreshes only when the panel becomes visible, so it picks up selection or read-only
        /// changes made while it was hidden.
        /// </summary>
        private void MediaButtonPanel_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                UpdateButtonState();
            }
        }

        /// <summary>
        /// Error reports follow the same print, send (true) and export (false) pattern as the item
        /// and usage reports.
        /// </summary>
        private void printMediaErrorReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.PrintMediaErrorReport();
        }

        private void sendMediaErrorReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.ShareMediaErrorReport(true);
        }

        private void exportMediaErrorReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.ShareMediaErrorReport(false);
        }
    }
}
