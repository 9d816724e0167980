/*
 * Shows a tabbed lower panel for the selected media item, switching one content area between a
 * notes view and a people/places links view. The presenter, injected through the Presenter setter,
 * owns both child views and the current media. This control only swaps those views into
 * contentPanel, marks the pressed tab and keeps each tab's count up to date. Tab clicks, keyboard
 * shortcuts and broker events (note added or deleted, links update completed) all go through
 * DisplayNotesView, DisplayPeoplePlacesView and UpdateNotesTabCount. The presenter must be set
 * before any Display method runs, because those methods read its views and media.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using FTM.Shared;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.MediaModule
{
    [SmartPart, System.ComponentModel.ToolboxItem(false)]
    internal class MediaDetailsBottomView : UserControl, IMediaDetailsBottomView
    {
        /// <summary>
        /// Tab last passed to ActivateTab; it stays null until a tab is first displayed.
        /// </summary>
        private TabButton _activeTab;
        /// <summary>
        /// Win32 key-down message id; ProcessCmdKey looks only at key-down messages and lets
        /// everything else through unchanged.
        /// </summary>
        const int WM_KEYDOWN = 0x100;
        /// <summary>
        /// Both tabs; the whole list is passed to every UpdateTabSize call so each tab can size
        /// itself against the other.
        /// </summary>
        private List<TabButton> _tabButtonsList;
        private MediaDetailsBottomViewPresenter _presenter;
        /// <summary>
        /// Starts as None and changes only in the two Display methods; WorkItem activation and the
        /// keyboard shortcuts read it to decide which tab to show next.
        /// </summary>
        private ActiveBottomView _activeBottomView = ActiveBottomView.None;

        public ActiveBottomView ActiveBottomView
        {
            get { return _activeBottomView; }
        }

        public MediaDetailsBottomView()
        {
            this.InitializeComponent();

            imageListUpDownButton.Images.Add(GlobalResources.circle_up_btn);
            imageListUpDownButton.Images.Add(GlobalResources.circle_down_btn);

            _tabButtonsList = new List<TabButton>
            {
                tabLinks, tabNotes
            };

            SetDisplayColors();
            this.FontChanged += OnFontChanged;
        }

        /// <summary>
        /// A font change alters the width of the tab text, so every tab is re-measured.
        /// </summary>
        private void OnFontChanged(object sender, EventArgs e)
        {
            foreach (TabButton tabButton in _tabButtonsList)
            {
                tabButton.UpdateTabSize(_tabButtonsList);
            }
        }

        void IMediaDetailsBottomView.PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info)
        {
            // Bit test on a flags value: info holding ColorScheme, alone or combined with other
            // flags, repaints; any set of flags without ColorScheme is ignored.
            if ((info & ProgramSettingsInfoChanged.SettingsChanged.ColorScheme) ==
                ProgramSettingsInfoChanged.SettingsChanged.ColorScheme)
            {
                SetDisplayColors();
            }
        }

        private void SetDisplayColors()
        {
            BackColor = Settings.Default.ControlLightColor;
            contentPanel.BackColor = Settings.Default.ControlLightColor;

            // Redraw but don't bring to the front
            this.tabLinks.Invalidate();
            this.tabNotes.Invalidate();
        }

        [CreateNew]
        public MediaDetailsBottomViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                // The presenter creates its notes and people/place views in its OnViewSet
                // override, and those views must exist before either Display method runs.
                _presenter.View = this;
            }
        }

        private void ActivateTab(TabButton activeTab)
        {
            _activeTab = activeTab;

            // Both tabs are reset first so that only the requested tab ends up in front and
            // pressed, whatever was active before.
            tabNotes.SendToBack();
            tabLinks.SendToBack();
            tabNotes.State = PushButtonState.Normal;
            tabLinks.State = PushButtonState.Normal;

            _activeTab.BringToFront();
            _activeTab.State = PushButtonState.Pressed;
        }

        /// <summary>
        /// Puts one view into contentPanel, replacing whatever was there. Passing force skips the
        /// same-view check, and a null view just empties the panel.
        /// </summary>
        private void ActivateView(Control view, bool force)
        {
            // Avoid unnecessary view changes (as this has a big subsequent performance hit)
            if (!force)
            {
                if (view != null)
                {
                    // Be infrastructure-efficient and always avoid unnecessary switches in the first place
                    if (contentPanel.Controls.Count == 1 && contentPanel.Controls[0] == view)
                        return;
                }
            }

            contentPanel.Controls.Clear();

            if (view != null)
            {
                contentPanel.Controls.Add(view);

                // Always compensate for border artifact width
                view.Size = new System.Drawing.Size(this.contentPanel.Width - 6, this.contentPanel.Height - 6);
                // Example: a 400×200 panel gives a 394×194 view placed at (3,3), a 3-pixel margin
                // on every side; contentPanel_Resize keeps the size in step afterwards.
                this.contentPanel.Controls[0].Location = new System.Drawing.Point(3, 3);
            }
        }

        [EventSubscription("MediaNoteAdded", ThreadOption.UserInterface)]
        [EventSubscription("MediaNoteDeleted", ThreadOption.UserInterface)]
        public void MediaNotesChanged(object sender, EventArgs e)
        {
            this.UpdateNotesTabCount();
        }

        [EventSubscription("MediaLinksUpdateCompleted", ThreadOption.UserInterface)]
        public void MediaLinksUpdateCompleted(object sender, EventArgs<int> e)
        {
            // The count arrives as the event payload, and the tab is re-measured because its label
            // width may change.
            tabLinks.Count = e.Data;
            tabLinks.UpdateTabSize(_tabButtonsList);
        }

        #region IMediaDetailsBottomView Members

        public void DisplayNotesView()
        {
            ActivateTab(tabNotes);

            // The active tab sits one pixel higher than the inactive one (Top 0 against 1).
            tabNotes.Top = 0;
            tabLinks.Top = 1;

            ActivateView(_presenter.NotesView, false);

            // Recorded only after the view swap, so WorkItem activation and the shortcuts see the
            // tab that is actually on screen.
            _activeBottomView = ActiveBottomView.Notes;

            UpdateNotesTabCount();

            // Loads the presenter's current media, which may be null, into the notes view once
            // that view is in the panel.
            _presenter.NotesView.DisplayNote(_presenter.Media);
        }

        public void DisplayPeoplePlacesView()
        {
            ActivateTab(tabLinks);

            tabNotes.Top = 1;
            tabLinks.Top = 0;

            ActivateView(_presenter.PeoplePlaceView, false);

            _activeBottomView = ActiveBottomView.PeoplePlaces;
        }

        public void UpdateNotesTabCount()
        {
            // Count is 0 when there is no media, when the media is not an INoteContainer, or when
            // its Notes list is null; otherwise it is the number of notes.
            tabNotes.Count = _presenter.Media is INoteContainer nc 
                ? nc.Notes?.Count ?? 0 
                : 0;

            tabNotes.UpdateTabSize(_tabButtonsList);
        }
        #endregion

        #region Private Members

        /// <summary>
        /// Also reached from tab_Click with null mouse args, which this handler never reads.
        /// TabPressed is raised whether or not the sender matched a tab.
        /// </summary>
        void Tabs_MouseClick(object sender, MouseEventArgs e)
        {
            TabButton tabButton = sender as TabButton;
            if (tabButton != null)
            {
                if (tabButton == tabNotes)
                {
                    DisplayNotesView();
                }
                else if (tabButton == tabLinks)
                {
                    DisplayPeoplePlacesView();
                }
            }

            _presenter.TabPressed();
        }

        #endregion

        #region CustomEvents

        private void contentPanel_Resize(object sender, EventArgs e)
        {
            // Avoid any unnecessary view changes (as this has a big subsequent performance hit)
            if (contentPanel.Controls.Count == 1)
            {
                // Only the size is updated; the location stays at (3,3), as set by ActivateView.
                contentPanel.Controls[0].Size = new System.Drawing.Size(
                    this.contentPanel.Width - 6, this.contentPanel.Height - 6);
            }
        }

        #endregion

        private void buttonUpDown_Click(object sender, EventArgs e)
        {
        }

        private void ArtifactDetailsBottomView_SizeChanged(object sender, EventArgs e)
        {
        }

        private void tab_Click(object sender, EventArgs e)
        {
            // Reuses the mouse handler for a plain Click.
            Tabs_MouseClick(sender, null);
        }

        void IMediaDetailsBottomView.ReceiveFocus()
        {
            // Reads the first child of contentPanel, so a view must already be displayed. Focus
            // moves to the next tab-stop control inside it, wrapping around.
            SelectNextControl(
                contentPanel.Controls[0],
                forward: true, tabStopOnly: true, nested: true, wrap: true);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (msg.Msg == WM_KEYDOWN)
            {
                switch (keyData)
                {
                    case (Keys.Home | Keys.Control):
                        // Once a tab has been shown, Ctrl+Home goes to the base command-key
                        // handling; before that it goes to ProcessKeyMessage instead.
                        return (_activeBottomView != ActiveBottomView.None) ?
                            base.ProcessCmdKey(ref msg, keyData) :
                            base.ProcessKeyMessage(ref msg);
                    case (Keys.PageUp | Keys.Shift | Keys.Control):
                    case (Keys.PageDown | Keys.Shift | Keys.Control):
                        // Ctrl+Shift+PageUp/PageDown switches tabs: from None it goes to links,
                        // from PeoplePlaces to notes, and from Notes nothing changes here. The key
                        // then still falls through to the base ProcessCmdKey below.
                        switch (_activeBottomView)
                        {
                            case ActiveBottomView.None:
                                tab_Click(this.tabLinks, EventArgs.Empty);
                                break;
                            case ActiveBottomView.PeoplePlaces:
                                tab_Click(this.tabNotes, EventArgs.Empty);
                                break;
                        }
                        break;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
        #region Component Designer generated code
        private System.ComponentModel.IContainer components;
        private TabButtonWithCount tabNotes;
        private TabButtonWithCount tabLinks;
        private Panel3D contentPanel;
        private System.Windows.Forms.Button buttonUpDown;
        private System.Windows.Forms.ImageList imageListUpDownButton;
        private System.Windows.Forms.Label lblMedia;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_presenter != null)
                {
                    // The presenter is created for this view through CreateNew and is disposed
                    // along with it.
                    _presenter.Dispose();
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MediaDetailsBottomView));
            this.buttonUpDown = new System.Windows.Forms.Button();
            this.imageListUpDownButton = new System.Windows.Forms.ImageList(this.components);
            this.contentPanel = new Panel3D();
            this.tabNotes = new TabButtonWithCount();
            this.tabLinks = new TabButtonWithCount();
            this.lblMedia = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // buttonUpDown
            // 
            this.buttonUpDown.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonUpDown.FlatAppearance.BorderSize = 0;
            this.buttonUpDown.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.buttonUpDown.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.buttonUpDown, "buttonUpDown");
            this.buttonUpDown.ImageList = this.imageListUpDownButton;
            this.buttonUpDown.Name = "buttonUpDown";
            this.buttonUpDown.TabStop = false;
            this.buttonUpDown.UseVisualStyleBackColor = true;
            this.buttonUpDown.Click += new System.EventHandler(this.buttonUpDown_Click);
            // 
            // imageListUpDownButton
            // 
            this.imageListUpDownButton.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageListUpDownButton, "imageListUpDownButton");
            this.imageListUpDownButton.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // contentPanel
            // 
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.BackColor = System.Drawing.Color.FromArgb(242, 245, 249);
            this.contentPanel.Draw3D = false;
            this.contentPanel.GradientBegin = System.Drawing.Color.FromArgb(242, 245, 249);
            this.contentPanel.GradientEnd = System.Drawing.Color.FromArgb(204, 220, 238);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.TabStop = true;
            this.contentPanel.Resize += new System.EventHandler(this.contentPanel_Resize);
            // 
            // tabNotes
            // 
            this.tabNotes.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.tabNotes, "tabNotes");
            this.tabNotes.Name = "tabNotes";
            this.tabNotes.UseVisualStyleBackColor = false;
            this.tabNotes.Click += new System.EventHandler(this.tab_Click);
            this.tabNotes.MouseClick += new System.Windows.Forms.MouseEventHandler(this.Tabs_MouseClick);
            // 
            // tabLinks
            // 
            this.tabLinks.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.tabLinks, "tabLinks");
            this.tabLinks.Name = "tabLinks";
            this.tabLinks.State = PushButtonState.Hot;
            this.tabLinks.UseVisualStyleBackColor = false;
            this.tabLinks.Click += new System.EventHandler(this.tab_Click);
            this.tabLinks.MouseClick += new System.Windows.Forms.MouseEventHandler(this.Tabs_MouseClick);
            // 
            // lblMedia
            // 
            resources.ApplyResources(this.lblMedia, "lblMedia");
            this.lblMedia.Name = "lblMedia";
            // 
            // MediaDetailsBottomView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.tabLinks);
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.tabNotes);
            this.Controls.Add(this.lblMedia);
            this.Controls.Add(this.buttonUpDown);
            resources.ApplyResources(this, "$this");
            this.Name = "MediaDetailsBottomView";
            this.SizeChanged += new System.EventHandler(this.ArtifactDetailsBottomView_SizeChanged);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
