/*
 * Button strip for the places screen. The add and delete buttons are bound to the AddPlace and
 * DeletePlace commands of the presenter's work item, while the print and share buttons open
 * context menus whose items forward to the injected presenter. The constructor builds tooltips,
 * loads the button images in a fixed order and wires the menus. The Presenter setter then binds
 * the commands, so the presenter must be set before add and delete do anything. Disposal unbinds
 * those commands again, and settings changes routed through the presenter repaint the background
 * colours.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using FTM.UI.Common;
using ProgramSettingsInfoChanged = FTM.UI.Common.ProgramSettingsInfoChanged;
using FTM.UI.PlaceModule;
using FTM.Shared;

using TaldaTor.Shared;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

namespace FTM.UI.PlaceModule
{
    [ToolboxItem(false)]
    [SmartPart]
    public partial class PlaceButtonPanel : UserControl, IPlaceButtonPanel
    {
        /// <summary>
        /// Created on the components container, but also disposed explicitly in
        /// PlaceButtonPanel_Disposed.
        /// </summary>
        ToolTip toolTip;

        #region Members

        /// <summary>
        /// Set through the injected Presenter property; the menu handlers below dereference it
        /// without a null check, so they rely on injection having happened first.
        /// </summary>
        private PlaceButtonPanelPresenter _presenter;

        #endregion

        public PlaceButtonPanel()
        {
            InitializeComponent();

            // Colours are read from settings here once and reapplied by SetDisplayColors when
            // display preferences change.
            this.BackColor = Settings.Default.BackgroundPanel;
            _PlaceButtonPanel.BackColor = Settings.Default.BackgroundPanel;
          
            // Assign tool tips to the buttons
            toolTip = new System.Windows.Forms.ToolTip(this.components);
            { // Scope block for initializer

                this.toolTip.Active = true;                                                 // Initial active setting
                this.toolTip.AutoPopDelay = 5000;                                           // Stay up 5 seconds before going away
                this.toolTip.AutomaticDelay = 1000;                                         // Delay until popup, reset for all calls
                this.toolTip.ReshowDelay = 500;                                             // Delay of popup between hovers            
                this.toolTip.ShowAlways = true;                                             // Show even if parent not active
            }
            // Tooltip texts come from the shared string table; only add, delete, print and share
            // get one.
            this.toolTip.SetToolTip(_PlaceButtonPanel.buttonAdd, GlobalStrings.PlaceAddTooltip);
            this.toolTip.SetToolTip(_PlaceButtonPanel.buttonDelete, GlobalStrings.PlaceDeleteTooltip);
            this.toolTip.SetToolTip(_PlaceButtonPanel.buttonPrint, GlobalStrings.PrintTooltip);
            this.toolTip.SetToolTip(_PlaceButtonPanel.buttonShare, GlobalStrings.ShareTooltip);

            // The images for the buttons
            _PlaceButtonPanel.imageListButtonPanel.Images.Add(GlobalResources.place_add);
            // This order fixes the image indices: add 0 (line above), delete 1, print 2, share 3,
            // then 4, print disabled 5 and share disabled 6. The assignments below and
            // _PlaceButtonPanel_Load use these numbers, so inserting an image shifts every later
            // index.
            _PlaceButtonPanel.imageListButtonPanel.Images.Add(GlobalResources.place_delete);
            _PlaceButtonPanel.imageListButtonPanel.Images.Add(GlobalResources.tb_print);
            _PlaceButtonPanel.imageListButtonPanel.Images.Add(GlobalResources.tb_share);
            _PlaceButtonPanel.imageListButtonPanel.Images.Add(GlobalResources.lpane_index);
            _PlaceButtonPanel.imageListButtonPanel.Images.Add(GlobalResources.tb_print_disabled);
            _PlaceButtonPanel.imageListButtonPanel.Images.Add(GlobalResources.tb_share_disabled);

            _PlaceButtonPanel.buttonAdd.ImageIndex = 0;
            _PlaceButtonPanel.buttonDelete.ImageIndex = 1;
            // Print and share open their menus on a plain click through the handlers below, not
            // only on right click.
            _PlaceButtonPanel.buttonPrint.ContextMenuStrip = contextMenuStripPrint;
            _PlaceButtonPanel.buttonShare.ContextMenuStrip = contextMenuStripShare;
            _PlaceButtonPanel.buttonColors.Visible = false;
            _PlaceButtonPanel.buttonPrint.Click += buttonPrint_Click;
            _PlaceButtonPanel.buttonShare.Click += buttonShare_Click;

            // The upload entry and the separator after it start hidden;
            // contextMenuStripShare_Opening only toggles Enabled, so it does not make them
            // visible.
            uploadToFenberacomToolStripMenuItem.Visible = false;
            toolStripMenuItem1.Visible = false;

            // Command invokers are removed in this Disposed handler rather than in Dispose(bool).
            Disposed += PlaceButtonPanel_Disposed;
        }

        /// <summary>
        /// Undoes the AddInvoker calls of the Presenter setter so the commands stop referencing
        /// these buttons; skipped when no presenter was ever set.
        /// </summary>
        private void PlaceButtonPanel_Disposed(object sender, EventArgs e)
        {
            toolTip.Dispose();

            if (_presenter != null)
            {
                _presenter.WorkItem.Commands["AddPlace"].RemoveInvoker(_PlaceButtonPanel.buttonAdd, "Click");
                _presenter.WorkItem.Commands["DeletePlace"].RemoveInvoker(_PlaceButtonPanel.buttonDelete, "Click");
            }
        }

        private void buttonPrint_Click(object sender, EventArgs e)
        {
            // Opens the print menu just under the button at its left edge, using coordinates of
            // the inner panel.
            _PlaceButtonPanel.buttonPrint.ContextMenuStrip.Show(_PlaceButtonPanel, new System.Drawing.Point(_PlaceButtonPanel.buttonPrint.Left, _PlaceButtonPanel.buttonPrint.Bottom), ToolStripDropDownDirection.BelowRight);
        }

        private void buttonShare_Click(object sender, EventArgs e)
        {
            _PlaceButtonPanel.buttonShare.ContextMenuStrip.Show(_PlaceButtonPanel, new System.Drawing.Point(_PlaceButtonPanel.buttonShare.Left, _PlaceButtonPanel.buttonShare.Bottom), ToolStripDropDownDirection.BelowRight);
        }

        /// <summary>
        /// Called by the presenter on ProgramSettingsChanged; only a change that includes the
        /// Display flag repaints, and other flags are ignored.
        /// </summary>
        void IPlaceButtonPanel.PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info)
        {
            if (info.HasFlag(ProgramSettingsInfoChanged.SettingsChanged.Display))
            {
                SetDisplayColors();
            }
        }

        /// <summary>
        /// Reapplies the panel background to the host, the inner panel and the four visible
        /// buttons.
        /// </summary>
        private void SetDisplayColors()
        {
            this.BackColor = Settings.Default.BackgroundPanel;
            _PlaceButtonPanel.BackColor = Settings.Default.BackgroundPanel;
            _PlaceButtonPanel.buttonAdd.BackColor = Settings.Default.BackgroundPanel;
            _PlaceButtonPanel.buttonDelete.BackColor = Settings.Default.BackgroundPanel;
            _PlaceButtonPanel.buttonPrint.BackColor = Settings.Default.BackgroundPanel;
            _PlaceButtonPanel.buttonShare.BackColor = Settings.Default.BackgroundPanel;
        }

        /// <summary>
        /// CreateNew makes the builder construct a new presenter and pass it in here during
        /// build-up.
        /// </summary>
        [CreateNew]
        public PlaceButtonPanelPresenter Presenter
        {
            set
            {
                _presenter = value;
                // View is set first so the presenter is linked to this control before the commands
                // are touched.
                _presenter.View = this;
                _presenter.WorkItem.Commands["AddPlace"].AddInvoker(_PlaceButtonPanel.buttonAdd, "Click");
                _presenter.WorkItem.Commands["DeletePlace"].AddInvoker(_PlaceButtonPanel.buttonDelete, "Click");
                // Delete starts enabled only if the DeletePlace command reports Enabled at this
                // moment.
                _PlaceButtonPanel.buttonDelete.Enabled = _presenter.WorkItem.Commands["DeletePlace"].Status == CommandStatus.Enabled;
            }
        }

        /// <summary>
        /// Picks the normal or greyed images for print and share from their Enabled state at load
        /// time; a later Enabled change does not swap the image here.
        /// </summary>
        private void _PlaceButtonPanel_Load(object sender, EventArgs e)
        {
            if(_PlaceButtonPanel.buttonPrint.Enabled)
            {
                _PlaceButtonPanel.buttonPrint.ImageIndex = 2;
            }
            else
            {
                _PlaceButtonPanel.buttonPrint.ImageIndex = 5;
            }
            if(_PlaceButtonPanel.buttonShare.Enabled)
            {
                _PlaceButtonPanel.buttonShare.ImageIndex = 3;
            }
            else
            {
                _PlaceButtonPanel.buttonShare.ImageIndex = 6;
            }
        }

        private void printMapToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.PrintMap();
        }

        private void printPlaceUsageReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Null is published here, where the ForThisPlace items pass SelectedPlace instead,
            // which is itself null until a place has been selected.
            _presenter.PrintPlaceUsage(null);
        }

        private void printPlaceUsageReportForThisPlaceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.PrintPlaceUsage(_presenter.SelectedPlace);
        }

        private void sendPlaceUsageReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The second argument is true for the send items and false for the export items.
            _presenter.SharePlaceUsage(null, true);
        }

        private void exportPlaceUsageReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.SharePlaceUsage(null, false);
        }

        private void uploadToFenberacomToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.UploadToFenbera();
        }

        private void sendPlaceUSageReportForThisPlaceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.SharePlaceUsage(_presenter.SelectedPlace, true);
        }

        private void exportPlaceUsageReportForThisPlaceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.SharePlaceUsage(_presenter.SelectedPlace, false);
        }

        /// <summary>
        /// Runs each time the share menu opens, so the upload item follows the current sync state:
        /// it is enabled only when the sync service reports no current state. The true argument
        /// requires the service to be registered in the root work item.
        /// </summary>
        private void contextMenuStripShare_Opening(object sender, CancelEventArgs e)
        {
            var syncService = _presenter.WorkItem.RootWorkItem.Services.Get<FTM.Shared.Services.ISyncService>(true);
            var syncState = syncService.GetCurrentState();

            uploadToFenberacomToolStripMenuItem.Enabled = syncState == null;
        }
    }
}
