/*
 * A button strip for the tree-sharing workspace that passes user commands to registered
 * subscribers and shows a statistics popup for the current tab. Subscribers register through
 * Subscribe. Clicks and the public *_Execute methods loop over them, some calls reaching only
 * subscribers whose IsActive is true. Any subscriber's CanExecuteChanged makes the panel ask every
 * active subscriber about every command, combine the answers with AND, and enable or disable the
 * buttons to match. ShowTab records the tab, which decides both the visible buttons and which
 * stats view the stats button opens. SetDataService and SetWorkItem supply the data used by the
 * fact menu and the stats view models.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Data;
using FTM.Shared;
using FTM.UI.Common;
using FTM.UI.TreeSharingModule.Controls.StatsPopup;

namespace FTM.UI.TreeSharingModule
{
    public partial class TreeSharingButtonPanel : UserControl, ITreeSharingButtonPanel
    {
        private ToolTip toolTip;

        /// <summary>
        /// Called by the tips button's click handler; if nothing is assigned, the click does
        /// nothing.
        /// </summary>
        public Action ShowTips;

        /// <summary>
        /// A factory, not a service instance: it is invoked again on each use, so every lookup gets
        /// whatever service the factory returns at that moment.
        /// </summary>
        private Func<IDataService> _getDataService;

        /// <summary>
        /// Passed to each new stats view model when the stats popup opens; it stays null until
        /// SetWorkItem is called.
        /// </summary>
        private WorkItem _workItem;

        /// <summary>
        /// These three flags have no button on this panel; ApplyCanExecuteImpl updates them and
        /// then raises InvalidatedCanExecute so other controls can read them again. Until the first
        /// recompute they stay true.
        /// </summary>
        public bool ChangeCanExecute { get; private set; } = true;
        public bool SendInvitationCanExecute { get; private set; } = true;
        public bool ResendInvitationCanExecute { get; private set; } = true;

        /// <summary>
        /// Задействованная вкладка интерфейса
        /// </summary>
        private WorkspaceTabs? _tab;

        /// <summary>
        /// Each stats view is created once and reused; every time the popup opens, the matching
        /// view gets a fresh view model as its DataContext.
        /// </summary>
        private GuestStats _guestStats = new GuestStats();
        private MatchStats _matchStats = new MatchStats();
        private SendInvitationStats _sendInvitationStats = new SendInvitationStats();
        private GetHintsStats _getHintsStats = new GetHintsStats();

        public TreeSharingButtonPanel()
        {

            // Must run first, because it creates the buttons, image list and popup that the rest
            // of the constructor configures.
            InitializeComponent();
            Disposed += TreeSharingButtonPanel_Disposed;
            Font = new Font(GlobalStrings.Font_MSSanSerif, 8.25F, FontStyle.Regular);

            UpdateBackColors();

            // Owned by the components container, so Dispose(bool) releases it along with the image
            // list. The delays are in milliseconds: a tip appears after about 1 s and hides after
            // 5 s.
            toolTip = new ToolTip(components)
            {
                Active = true,
                AutoPopDelay = 5000,
                AutomaticDelay = 1000,
                ReshowDelay = 500,

                ShowAlways = true
            };

            toolTip.SetToolTip(buttonAdd, GlobalStrings.GuestAddTooltip);
            toolTip.SetToolTip(buttonDelete, GlobalStrings.GuestDeleteTooltip);
            toolTip.SetToolTip(buttonStopAccess, GlobalStrings.StopAccessTooltip);
            
            toolTip.SetToolTip(buttonAddFact, GlobalStrings.GuestAddFactTooltip);
            toolTip.SetToolTip(buttonAddNote, GlobalStrings.GuestAddNoteTooltip);
            toolTip.SetToolTip(buttonDeleteRH, GlobalStrings.GuestDeleteNoteTooltip);

            toolTip.SetToolTip(buttonTips, GlobalStrings.TipsTooltip);
            toolTip.SetToolTip(buttonStats, GlobalStrings.StatsTooltip);

            // ImageList indices follow the order of Add, so these eleven images get indices 0 to
            // 10 in the order written here.
            imageListButtonPanel.Images.Add(GlobalResources.guest_add);
            imageListButtonPanel.Images.Add(GlobalResources.guest_del);
            imageListButtonPanel.Images.Add(GlobalResources.TreeSharing_StopAccess);

            imageListButtonPanel.Images.Add(GlobalResources.use_savedSettings);
            imageListButtonPanel.Images.Add(GlobalResources._switch);
            imageListButtonPanel.Images.Add(GlobalResources.EditFactPencilIcon);

            imageListButtonPanel.Images.Add(GlobalResources.RH_AddFact);
            imageListButtonPanel.Images.Add(GlobalResources.RH_AddNote);
            imageListButtonPanel.Images.Add(GlobalResources.RH_DeleteRelativeHints);

            imageListButtonPanel.Images.Add(GlobalResources.Tips);
            imageListButtonPanel.Images.Add(GlobalResources.Stats);

            // Each index must match the position of its image above; for example, buttonAddFact
            // uses 6, which is RH_AddFact, the seventh image added.
            buttonAdd.ImageIndex = 0;
            buttonDelete.ImageIndex = 1;
            buttonStopAccess.ImageIndex = 2;

            buttonAddFact.ImageIndex = 6;
            buttonAddNote.ImageIndex = 7;
            buttonDeleteRH.ImageIndex = 8;

            buttonTips.ImageIndex = 9;
            buttonStats.ImageIndex = 10;

            buttonAdd.Click += ButtonAdd_Click;
            buttonDelete.Click += ButtonDelete_Click;
            buttonStopAccess.Click += ButtonStopAccess_Click;

            buttonAddFact.Click += ButtonAddFact_Click;
            buttonAddNote.Click += ButtonAddNote_Click;
            buttonDeleteRH.Click += ButtonDeleteRH_Click;

            buttonTips.Click += ButtonTips_Click;
            buttonStats.Click += ButtonStats_Click;

            // Starts empty; PrepareAddFactsContextMenu fills it each time the button is clicked.
            buttonAddFact.ContextMenu = new ContextMenu();

            // Guests is the starting tab, so before any ShowTab call from outside the stats button
            // opens the match statistics view.
            ShowTab(WorkspaceTabs.Guests);

            ButtonsUpdated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Runs when the control is disposed and releases the WPF host of the stats popup.
        /// </summary>
        private void TreeSharingButtonPanel_Disposed(object sender, EventArgs e)
        {
            statsPopupElementHost.Dispose();
        }

        internal void SetDataService(Func<IDataService> getDataService)
        {
            _getDataService = getDataService;
        }

        internal void SetWorkItem(WorkItem workItem)
        {
            _workItem = workItem;
        }

        /// <summary>
        /// Detaches from every subscriber before dropping the service factory and work item, so
        /// later subscriber notifications no longer reach a disposed panel.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                UnsubscribeAll();
                _getDataService = null;
                _workItem = null;
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Repaints the panel and all eight buttons with the configured panel background; it is
        /// called from the constructor and again by PreferencesChanged when colours change.
        /// </summary>
        private void UpdateBackColors()
        {
            BackColor = FTM.Shared.Settings.Default.BackgroundPanel;
            buttonAdd.BackColor = FTM.Shared.Settings.Default.BackgroundPanel;
            buttonDelete.BackColor = FTM.Shared.Settings.Default.BackgroundPanel;
            buttonStopAccess.BackColor = FTM.Shared.Settings.Default.BackgroundPanel;

            buttonAddFact.BackColor = FTM.Shared.Settings.Default.BackgroundPanel;
            buttonAddNote.BackColor = FTM.Shared.Settings.Default.BackgroundPanel;
            buttonDeleteRH.BackColor = FTM.Shared.Settings.Default.BackgroundPanel;

            buttonTips.BackColor = FTM.Shared.Settings.Default.BackgroundPanel;
            buttonStats.BackColor = FTM.Shared.Settings.Default.BackgroundPanel;
        }

        /// <summary>
        /// Add is raised as an event for outside listeners and is not passed to subscribers.
        /// </summary>
        private void ButtonAdd_Click(object sender, EventArgs e)
        {
            AddClick?.Invoke();
        }

        private void ButtonEdit_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < _subscribers.Count; i++)
            {
                _subscribers[i].EditExecute();
            }
        }

        private void ButtonUpdate_Click(object sender, EventArgs e)
        {
        }

        private void ButtonDelete_Click(object sender, EventArgs e)
        {
            Delete_Guest_Execute();
        }

        /// <summary>
        /// Sent to every subscriber, active or not; the fact, note and hint commands below skip
        /// inactive ones.
        /// </summary>
        public void Delete_Guest_Execute()
        {
            for (int i = 0; i < _subscribers.Count; i++)
            {
                _subscribers[i].DeleteExecute();
            }
        }

        private void ButtonStopAccess_Click(object sender, EventArgs e)
        {
            Stop_Access_Execute();
        }

        /// <summary>
        /// Like deletion, this goes to every subscriber without checking IsActive.
        /// </summary>
        public void Stop_Access_Execute()
        {
            for (int i = 0; i < _subscribers.Count; i++)
            {
                _subscribers[i].StopAccessExecute();
            }
        }

        private void ButtonAddFact_Click(object sender, EventArgs e)
        {
            PrepareAddFactsContextMenu();
            // The menu opens at the button's bottom-left corner, measured in this panel's
            // coordinates.
            buttonAddFact.ContextMenu.Show(this, new System.Drawing.Point(buttonAddFact.Left, buttonAddFact.Bottom), LeftRightAlignment.Right);
        }
        
        /// <summary>
        /// The menu is rebuilt on each click, so changes to the saved fact type list appear the
        /// next time it opens. Fact types the data service can't resolve are left out, as is
        /// Entourage, and the "more facts" item is always added last, so the menu is never empty.
        /// </summary>
        private void PrepareAddFactsContextMenu()
        {
            buttonAddFact.ContextMenu.MenuItems.Clear();
            FTM.Shared.OrderedFactTypeItem orderedFactType;
            var selectedFacts = GetSelectedFacts();
            for (int i = 0; i < selectedFacts.Count; i++)
            {
                orderedFactType = selectedFacts[i];
                var ft = GetFactType((FactTypeID)orderedFactType.ID);
                if (ft == null || ft.ID == FactTypeID.Entourage)
                    continue;
                var mi = new MenuItem(String.Format(GlobalStrings.MenuDialogNextTemplate, ft.Label));
                // The tag carries the fact type ID to OnAddFactClick, which acts only when it is a
                // boxed int.
                mi.Tag = orderedFactType.ID;
                mi.Click += OnAddFactClick;
                buttonAddFact.ContextMenu.MenuItems.Add(mi);
            }
            var milast = new MenuItem(GlobalStrings.MoreFacts);
            milast.Click += OnAddFactMoreClick;
            buttonAddFact.ContextMenu.MenuItems.Add(milast);
        }
        
        /// <summary>
        /// Returns null when no factory is set or the factory returns null, and
        /// PrepareAddFactsContextMenu then skips that entry.
        /// </summary>
        internal IFactType GetFactType(FactTypeID factTypeID)
        {
            IDataService ds = _getDataService?.Invoke();
            if (ds == null)
                return null;
            return ds.FactTypes.Get(factTypeID);
        }
        
        /// <summary>
        /// Reads the fact types saved in the settings, or uses a default list when there are none.
        /// </summary>
        public FTM.Shared.OrderedFactTypesList GetSelectedFacts()
        {
            FTM.Shared.OrderedFactTypesList facts = null;
            if (_getDataService != null)
            {
                // The factory's result is cast to DataManager, so a data service of any other type
                // makes this cast throw.
                facts = ((FTM.Data.DataManager)_getDataService.Invoke()).Settings.PeCoFactTypes;
            }

            // Both a missing list and an empty one lead to the default: Birth, Marriage and Death,
            // ordered 1 to 3.
            if (facts == null || facts.Count == 0)
            {
                // если нет предварительных установок, то по умолчанию
                facts = new FTM.Shared.OrderedFactTypesList();
                facts.Add(new FTM.Shared.OrderedFactTypeItem(FactTypeID.Birth, 1));
                facts.Add(new FTM.Shared.OrderedFactTypeItem(FactTypeID.Marriage, 2));
                facts.Add(new FTM.Shared.OrderedFactTypeItem(FactTypeID.Death, 3));
            }

            return facts;
        }

        /// <summary>
        /// Menu clicks whose sender isn't a MenuItem, or whose tag isn't an int, are ignored
        /// without error.
        /// </summary>
        private void OnAddFactClick(object sender, EventArgs e)
        {
            var mi = sender as MenuItem;
            if (mi != null)
            {
                object tag = mi.Tag;
                if (tag is int)
                {
                    int factTypeID = (int)tag;

                    Add_Fact_Execute(factTypeID);
                }
            }
        }
        
        /// <summary>
        /// Only active subscribers receive the fact type ID; with none active the click has no
        /// effect.
        /// </summary>
        public void Add_Fact_Execute(int factTypeId)
        {
            for (int i = 0; i < _subscribers.Count; i++)
            {
                if (_subscribers[i].IsActive)
                    _subscribers[i].AddFactExecute(factTypeId);
            }
        }
        
        private void OnAddFactMoreClick(object sender, EventArgs e)
        {
            Add_Fact_More_Execute();
        }
        
        /// <summary>
        /// Runs when the "more facts" menu item is clicked; only active subscribers are called.
        /// </summary>
        public void Add_Fact_More_Execute()
        {
            for (int i = 0; i < _subscribers.Count; i++)
            {
                if (_subscribers[i].IsActive)
                    _subscribers[i].AddMoreFactExecute();
            }
        }
        
        /// <summary>
        /// Добавить примечание
        /// </summary>
        private void ButtonAddNote_Click(object sender, EventArgs e)
        {
            Add_Note_Execute();
        }
        
        /// <summary>
        /// Only active subscribers are asked to add the note.
        /// </summary>
        public void Add_Note_Execute()
        {
            for (int i = 0; i < _subscribers.Count; i++)
            {
                if (_subscribers[i].IsActive)
                    _subscribers[i].AddNoteExecute();
            }
        }
        
        /// <summary>
        /// Удалить родственную подсказку
        /// </summary>
        private void ButtonDeleteRH_Click(object sender, EventArgs e)
        {
            Delete_RH_Execute();
        }

        /// <summary>
        /// The tips action is supplied from outside through ShowTips.
        /// </summary>
        private void ButtonTips_Click(object sender, EventArgs e)
        {
            ShowTips?.Invoke();
        }

        private void ButtonStats_Click(object sender, EventArgs e)
        {
            ShowStats();
        }

        /// <summary>
        /// With no tab set there is no stats view to choose, so the click is ignored.
        /// </summary>
        private void ShowStats()
        {
            if (!_tab.HasValue) return;

            // The popup must be built on the UI thread, so calls from other threads are marshalled
            // there with a blocking Invoke.
            if (InvokeRequired)
            {
                Invoke(new Action(ShowStatsImpl));
                return;
            }

            ShowStatsImpl();
        }

        /// <summary>
        /// Picks the stats view for the current tab, sizes the host to the view's content size, and
        /// opens the popup under the stats button.
        /// </summary>
        private void ShowStatsImpl()
        {
            try
            {
                switch (_tab)
                {
                    case WorkspaceTabs.StickyNotes:
                        // A new view model is built on every open, so the popup shows the state as
                        // of that click.
                        _getHintsStats.DataContext = new GetHintsStatsViewModel(_workItem); 
                        this.statsPopupElementHost.Child = _getHintsStats;
                        // The cast to int drops any fraction of the content size.
                        this.statsPopupElementHost.Width = (int)GetHintsStats.ContentWidth;
                        this.statsPopupElementHost.Height = (int)GetHintsStats.ContentHeight;
                        break;
                    case WorkspaceTabs.Guests:
                        _matchStats.DataContext = new MatchStatsViewModel(_workItem); 
                        this.statsPopupElementHost.Child = _matchStats;
                        this.statsPopupElementHost.Width = (int)MatchStats.ContentWidth;
                        this.statsPopupElementHost.Height = (int)MatchStats.ContentHeight;
                        break;
                    case WorkspaceTabs.Prospects:
                        _guestStats.DataContext = new GuestStatsViewModel(_workItem); 
                        this.statsPopupElementHost.Child = _guestStats;
                        this.statsPopupElementHost.Width = (int)GuestStats.ContentWidth;
                        this.statsPopupElementHost.Height = (int)GuestStats.ContentHeight;
                        break;
                    case WorkspaceTabs.Invitation:
                        _sendInvitationStats .DataContext = new SendInvitationStatsViewModel(_workItem);
                        this.statsPopupElementHost.Child = _sendInvitationStats;
                        this.statsPopupElementHost.Width = (int)SendInvitationStats.ContentWidth;
                        this.statsPopupElementHost.Height = (int)SendInvitationStats.ContentHeight;
                        break;
                }

                // The handler is attached on each open and removed on close, so one handler is
                // active per shown popup rather than one more each time.
                statsPopup.Closed += StatsPopup_Closed;

                // The popup is placed 200 pixels left of the stats button's left edge, at its
                // bottom, and opens down and to the right; for example, a button at Left 400 and
                // Bottom 28 gives an anchor of (200, 28) in panel coordinates.
                statsPopup.Show(this, new Point(buttonStats.Bounds.Left -200, buttonStats.Bounds.Bottom), ToolStripDropDownDirection.BelowRight);
            }
            catch (Exception)
            {
                // If building or showing the popup throws, the close handler is removed so it
                // doesn't stay attached; the exception is not rethrown.
                statsPopup.Closed -= StatsPopup_Closed;
            }
        }

        /// <summary>
        /// Clearing the host's child on close lets the next open assign a different view. For a tab
        /// value no case handles, the popup opens with that null child.
        /// </summary>
        private void StatsPopup_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            this.statsPopupElementHost.Child = null;

            statsPopup.Closed -= StatsPopup_Closed;
        }
        
        /// <summary>
        /// Only active subscribers are asked to delete the relative hint.
        /// </summary>
        public void Delete_RH_Execute()
        {
            for (int i = 0; i < _subscribers.Count; i++)
            {
                if (_subscribers[i].IsActive)
                    _subscribers[i].DeleteRHExecute();
            }
        }

        /// <summary>
        /// This command and the invitation command below have no button here; other callers trigger
        /// them, and they go to every subscriber regardless of IsActive.
        /// </summary>
        public void Change_Relation_Execute()
        {
            for (int i = 0; i < _subscribers.Count; i++)
            {
                _subscribers[i].ChangeRelationExecute();
            }
        }

        public void Send_Invitation_Execute()
        {
            for (int i = 0; i < _subscribers.Count; i++)
            {
                _subscribers[i].SendInvitationExecute();
            }
        }

        /// <summary>
        /// Applies the panel background again once the control is loaded.
        /// </summary>
        private void ButtonPanel_Load(object sender, EventArgs e)
        {
            BackColor = FTM.Shared.Settings.Default.BackgroundPanel;
        }

        /// <summary>
        /// Shared by all eight buttons. Bringing the button to the front keeps its raised hover
        /// look from being hidden by a neighbour. The cast assumes the sender is a Button.
        /// </summary>
        private void button_MouseEnter(object sender, EventArgs e)
        {
            var button = sender as Button;
            button.BringToFront();
            
            button.FlatStyle = FlatStyle.Standard;
            button.BackColor = FTM.Shared.Settings.Default.ButtonOrangeDarkLight;
        }

        private void button_MouseLeave(object sender, EventArgs e)
        {
            ((Button)sender).FlatStyle = FlatStyle.Flat;
            ((Button)sender).BackColor = FTM.Shared.Settings.Default.BackgroundPanel;
        }

        /// <summary>
        /// Despite its name, all eight buttons use this handler for their pressed look; MouseLeave
        /// later restores the flat style and background.
        /// </summary>
        private void buttonFind_MouseDown(object sender, MouseEventArgs e)
        {
            ((Button)sender).FlatStyle = FlatStyle.Standard;
            ((Button)sender).BackColor = FTM.Shared.Settings.Default.ButtonOrangeLightDark;
        }

        /// <summary>
        /// Only a change that includes the Color flag causes a recolour; the bitwise test works
        /// whether that flag comes alone or with others.
        /// </summary>
        public void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info)
        {
            if ((info & ProgramSettingsInfoChanged.SettingsChanged.Color) > 0)
            {
                UpdateBackColors();
            }
        }

        public void PrivatizeControl(bool privatize)
        {
        }

        public event EventHandler InvalidatedCanExecute;

        /// <summary>
        /// Registered command receivers, in the order they subscribed; each command loop calls them
        /// in this order.
        /// </summary>
        private List<ITreeSharingButtonPanelSubscriber> _subscribers = new List<ITreeSharingButtonPanelSubscriber>();

        public event Action AddClick;

        public event EventHandler ButtonsUpdated;

        /// <summary>
        /// Adding a subscriber twice is ignored, so its CanExecuteChanged handler is hooked only
        /// once. Subscribing doesn't recompute button states; they update at the next
        /// CanExecuteChanged from any subscriber.
        /// </summary>
        public void Subscribe(ITreeSharingButtonPanelSubscriber s)
        {
            if (_subscribers.Contains(s))
                return;

                _subscribers.Add(s);
            s.CanExecuteChanged += OnSubscriberRaiseCanExecute;
        }
        /// <summary>
        /// The handler is detached only when the subscriber was actually in the list.
        /// </summary>
        public void Unsubscribe(ITreeSharingButtonPanelSubscriber s)
        {
            if (_subscribers.Remove(s))
            {
                s.CanExecuteChanged -= OnSubscriberRaiseCanExecute;
            }
        }

        /// <summary>
        /// Detaches from every subscriber before clearing the list, so no subscriber can still call
        /// into this panel.
        /// </summary>
        private void UnsubscribeAll()
        {
            for (int i = 0; i < _subscribers.Count; i++)
            {
                _subscribers[i].CanExecuteChanged -= OnSubscriberRaiseCanExecute;
            }
            _subscribers.Clear();
        }

        /// <summary>
        /// Each flag is the AND of the answers from all active subscribers, and once a flag is
        /// false no further subscriber is asked about it. Example: with two active subscribers
        /// where the first allows deletion and the second doesn't, deleteCanExecute becomes false;
        /// if the first already refused, the second is never asked.
        /// </summary>
        private void OnSubscriberRaiseCanExecute()
        {
            // All flags start true, so when no subscriber is active every button is enabled.
            bool addCanExecute = true;
            bool editCanExecute = true;
            bool deleteCanExecute = true;
            bool stopAccessCanExecute = true;
            bool addFactCanExecute = true;
            bool addNoteCanExecute = true;
            bool delRHCanExecute = true;
            bool tipsCanExecute = true;
            bool statsCanExecute = true;
            bool changeCanExecute = true;
            bool sendInvitationCanExecute = true;
            bool reSendInvitationCanExecute = true;
            foreach (var subscriber in _subscribers)
            {
                // Inactive subscribers take no part in the result.
                if (subscriber.IsActive == false) continue;

                if (addCanExecute)
                {
                    addCanExecute = subscriber.AddCanExecute();
                }

                if (editCanExecute)
                {
                    editCanExecute = subscriber.EditCanExecute();
                }

                if (deleteCanExecute)
                {
                    deleteCanExecute = subscriber.DeleteCanExecute();
                }

                if (stopAccessCanExecute)
                {
                    stopAccessCanExecute = subscriber.StopAccessCanExecute();
                }

                if (addFactCanExecute)
                {
                    addFactCanExecute = subscriber.AddFactCanExecute();
                }

                if (addNoteCanExecute)
                {
                    addNoteCanExecute = subscriber.AddNoteCanExecute();
                }

                if (delRHCanExecute)
                {
                    delRHCanExecute = subscriber.DeleteRHCanExecute();
                }

                if (changeCanExecute)
                {
                    changeCanExecute = subscriber.ChangeRelationCanExecute();
                }

                if (sendInvitationCanExecute)
                {
                    sendInvitationCanExecute = subscriber.SendInvitationCanExecute();
                }

                if (reSendInvitationCanExecute)
                {
                    reSendInvitationCanExecute = subscriber.ResendInvitationCanExecute();
                }
                if (tipsCanExecute)
                {
                    tipsCanExecute = subscriber.TipsCanExecute();
                }
                if (statsCanExecute)
                {
                    statsCanExecute = subscriber.StatsCanExecute();
                }
            }

            // Button Enabled states must be set on the UI thread, so a notification from a
            // background thread is marshalled there.
            if (InvokeRequired)
            {
                Invoke(new Action(() => ApplyCanExecuteImpl(addCanExecute, deleteCanExecute,
                stopAccessCanExecute, addFactCanExecute, addNoteCanExecute,
                delRHCanExecute, tipsCanExecute, statsCanExecute, changeCanExecute,
                sendInvitationCanExecute, reSendInvitationCanExecute)));
                return;
            }

            ApplyCanExecuteImpl(addCanExecute, deleteCanExecute,
                stopAccessCanExecute, addFactCanExecute, addNoteCanExecute,
                delRHCanExecute, tipsCanExecute, statsCanExecute, changeCanExecute,
                sendInvitationCanExecute, reSendInvitationCanExecute);
        }

        /// <summary>
        /// Writes the combined flags to the buttons and the public properties, then tells listeners
        /// to read the properties again.
        /// </summary>
        private void ApplyCanExecuteImpl(bool addCanExecute, bool deleteCanExecute, 
            bool stopAccessCanExecute, bool addFactCanExecute, bool addNoteCanExecute,
            bool delRHCanExecute, bool tipsCanExecute, bool statsCanExecute, bool changeCanExecute,
            bool sendInvitationCanExecute, bool reSendInvitationCanExecute)
        {
            buttonAdd.Enabled = addCanExecute;
            buttonDelete.Enabled = deleteCanExecute;
            buttonStopAccess.Enabled = stopAccessCanExecute;

            buttonAddFact.Enabled = addFactCanExecute;
            buttonAddNote.Enabled = addNoteCanExecute;
            buttonDeleteRH.Enabled = delRHCanExecute;

            buttonTips.Enabled = tipsCanExecute;
            buttonStats.Enabled = statsCanExecute;

            ChangeCanExecute = changeCanExecute;

            SendInvitationCanExecute = sendInvitationCanExecute;
            ResendInvitationCanExecute = reSendInvitationCanExecute;


            // Raised after all properties are updated, so a handler sees a complete set of new
            // values.
            InvalidatedCanExecute?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The tab is stored even when it is null, so a null tab also turns off the stats popup;
        /// button layout is left as it was in that case.
        /// </summary>
        public void ShowTab(WorkspaceTabs? tab)
        {
            _tab = tab;
            if (!tab.HasValue)
                return;

            if (InvokeRequired)
            {
                Invoke(new Action(() => ShowTabImpl(tab)));
                return;
            }

            ShowTabImpl(tab);
        }

        /// <summary>
        /// Places buttons to the left of the stats button on its row and chooses which ones are
        /// visible: fact and note on StickyNotes, delete and stop access on Invitation, and none of
        /// these six on the other tabs.
        /// </summary>
        private void ShowTabImpl(WorkspaceTabs? tab)
        {
            switch (tab.Value)
            {
                case WorkspaceTabs.StickyNotes:
                    // Buttons are chained leftward from the stats button: with stats at X 300 and
                    // 30-pixel-wide buttons, stop access goes to X 270 and delete to X 240.
                    buttonStopAccess.Location = new Point(buttonStats.Location.X - buttonStopAccess.Size.Width, buttonStats.Location.Y);
                    buttonDelete.Location = new Point(buttonStopAccess.Location.X - buttonDelete.Size.Width, buttonStats.Location.Y);

                    buttonAdd.Visible = false;
                    buttonDelete.Visible = false;
                    buttonStopAccess.Visible = false;
                    buttonAddFact.Visible = true;
                    buttonAddNote.Visible = true;
                    buttonDeleteRH.Visible = false;
                    break;

                case WorkspaceTabs.Guests:
                    buttonStopAccess.Location = new Point(buttonStats.Location.X - buttonStopAccess.Size.Width, buttonStats.Location.Y);
                    buttonDelete.Location = new Point(buttonStopAccess.Location.X - buttonDelete.Size.Width, buttonStats.Location.Y);

                    buttonAdd.Visible = false;
                    buttonDelete.Visible = false;
                    buttonStopAccess.Visible = false;
                    buttonAddFact.Visible = false;
                    buttonAddNote.Visible = false;
                    buttonDeleteRH.Visible = false;
                    break;

                case WorkspaceTabs.Invitation:
                    buttonStopAccess.Location = new Point(buttonStats.Location.X - buttonStopAccess.Size.Width, buttonStats.Location.Y);
                    buttonDelete.Location = new Point(buttonStopAccess.Location.X - buttonDelete.Size.Width, buttonStats.Location.Y);

                    buttonAdd.Visible = false;
                    buttonDelete.Visible = true;
                    buttonStopAccess.Visible = true;
                    buttonAddFact.Visible = false;
                    buttonAddNote.Visible = false;
                    buttonDeleteRH.Visible = false;
                    break;

                case WorkspaceTabs.Prospects:
                    // With stop access hidden on this tab, delete is placed directly left of the
                    // stats button.
                    buttonDelete.Location = new Point(buttonStats.Location.X - buttonDelete.Size.Width, buttonStats.Location.Y);

                    buttonAdd.Visible = false;
                    buttonDelete.Visible = false;
                    buttonStopAccess.Visible = false;
                    buttonAddFact.Visible = false;
                    buttonAddNote.Visible = false;
                    buttonDeleteRH.Visible = false;
                    break;

                default:
                    buttonStopAccess.Location = new Point(buttonStats.Location.X - buttonStopAccess.Size.Width, buttonStats.Location.Y);
                    buttonDelete.Location = new Point(buttonStopAccess.Location.X - buttonDelete.Size.Width, buttonStats.Location.Y);

                    buttonAdd.Visible = false;
                    buttonDelete.Visible = false;
                    buttonStopAccess.Visible = false;
                    buttonAddFact.Visible = false;
                    buttonAddNote.Visible = false;
                    buttonDeleteRH.Visible = false;
                    break;
            }

            // Raised after every layout change so listeners can react to the new set of visible
            // buttons.
            ButtonsUpdated?.Invoke(this, EventArgs.Empty);
        }

    }
}
