/*
 * Supplies three insert panels that let the user pick one of a person's facts, a fact's source
 * citation or a media item, and hand it over as a FormattableDataObject, either by drag and drop
 * or through ItemToInsert after the item-selected notification. The two fact panels use a list
 * view filled by their base class. Update saves the selected fact's ID, lets the base refill the
 * list, then reselects that fact or the first row, which raises the list's selection event. In the
 * data panel that event rebuilds one display panel per available part of the fact and focuses the
 * last one, whose Enter handler makes it the selection ItemToInsert reads. In the source panel it
 * refills the citation combo box, whose own event fills the read-only text box, while the media
 * panel loads the person's media asynchronously into a drag-out list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.ObjectBuilder;
using DEE = TaldaTor.Shared.DataEventType;
using DSE = TaldaTor.Shared.DataSetEventType;
using FTM.UI.Common;
using FTM.Data;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using FTM.Shared.PersonFormatUtilities;

namespace FTM.Media.Views
{
    /// <summary>
    /// Shows the selected fact's parts as separate panels under the fact list; the panel the user
    /// enters decides what ItemToInsert returns, and the Include Source menu item decides whether
    /// citation IDs go with it.
    /// </summary>
    [ToolboxItem(false)]
    public class InsertFactDataPanel : BaseInsertFactDataPanel
    {
        #region Private Instance Variables
        /// <summary>
        /// Fills the bottom area and holds the FactDisplayPanels that UpdateDataPanels rebuilds for
        /// each new list selection.
        /// </summary>
        private Panel _factControlPanel;
        /// <summary>
        /// The panel entered last; null means nothing is selected, so ItemToInsert returns null.
        /// </summary>
        private FactDisplayPanel _selectedPanel;
        private ToolStripMenuItem _includeSourcesMenuItem;
        /// <summary>
        /// Starts as Enabled only (2): the menu item is usable but unchecked, so citations are not
        /// included until the user checks it.
        /// </summary>
        private IncludeCitationStatus _includeSources = IncludeCitationStatus.Enabled;
        #endregion

        public InsertFactDataPanel()
        {
            InitializeComponent();

            // Add a panel for fact display controls
            _factControlPanel = new Panel();
            _factControlPanel.Dock = DockStyle.Fill;
            _factControlPanel.BackColor = Color.White;
            _factControlPanel.AutoScroll = true;
            // Leave dims the selected panel when focus moves out; Click on empty space clears the
            // selection.
            _factControlPanel.Leave += new EventHandler(_factControlPanel_Leave);
            _factControlPanel.Click += new EventHandler(_factControlPanel_Click);
            AddControlToBottomPanel(_factControlPanel);

            // Wire up a "selected index changed" handler
            listView1.SelectedIndexChanged += new EventHandler(listView1_SelectedIndexChanged);

            // Add our own menu items to the context menu
            _includeSourcesMenuItem = new ToolStripMenuItem(GlobalStrings.IncludeSource);
            // CheckOnClick lets a click toggle Checked, which raises CheckedChanged.
            _includeSourcesMenuItem.CheckOnClick = true;
            _includeSourcesMenuItem.CheckedChanged += new EventHandler(_includeSourcesMenuItem_CheckedChanged);
            // Enabled changes go to the same handler, so listeners also learn when the option
            // becomes unavailable, not only when it is toggled.
            _includeSourcesMenuItem.EnabledChanged += new EventHandler(_includeSourcesMenuItem_CheckedChanged);
            // Fact panels get this same strip in CreatePanel, so right-clicking a fact part also
            // shows the item.
            ContextMenuStrip.Items.Add(_includeSourcesMenuItem);
        }

        #region Public Events
        /// <summary>
        /// Raised with the combined flags each time the menu item's check or enabled state changes,
        /// provided a handler is attached.
        /// </summary>
        public event EventHandler<EventArgs<IncludeCitationStatus>> IncludeCitationStatusChanged;
        #endregion

        #region Control Event Handlers
        /// <summary>
        /// A click on the container outside any fact panel drops the selection: focus returns to
        /// the container and listeners are told, after which ItemToInsert yields null.
        /// </summary>
        private void _factControlPanel_Click(object sender, EventArgs e)
        {
            if (_selectedPanel != null)
            {
                _selectedPanel.Focus();
                _selectedPanel = null;
                _factControlPanel.Focus();
                OnItemSelected();
            }
        }

        /// <summary>
        /// When focus leaves the whole container the selected panel is drawn inactive but stays
        /// selected, so it can still be inserted.
        /// </summary>
        private void _factControlPanel_Leave(object sender, EventArgs e)
        {
            if (_selectedPanel != null)
                _selectedPanel.SetInactive();
        }

        /// <summary>
        /// Runs its body only while someone listens; it then reports the new status and copies it
        /// into IncludeSources, so the property follows the menu item.
        /// </summary>
        private void _includeSourcesMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            if (IncludeCitationStatusChanged != null)
            {
                IncludeCitationStatusChanged(this, new EventArgs<IncludeCitationStatus>(GetIncludeCitationStatus()));
                IncludeSources = GetIncludeCitationStatus();
            }
        }

        /// <summary>
        /// Builds the flag value from the menu item: checked and enabled gives 1 | 2 = 3, enabled
        /// but unchecked gives 0 | 2 = 2, disabled and unchecked gives 0.
        /// </summary>
        private IncludeCitationStatus GetIncludeCitationStatus()
        {
            var statusChecked = _includeSourcesMenuItem.Checked ? IncludeCitationStatus.Checked : default(IncludeCitationStatus);
            var statusEnabled = _includeSourcesMenuItem.Enabled ? IncludeCitationStatus.Enabled : default(IncludeCitationStatus);
            return statusEnabled | statusChecked;
        }
        #endregion

        #region Flag enum to define Sources checkbox
        /// <summary>
        /// Bit flags, so one value carries both states; each is tested with a mask, as
        /// IncludeSources and ItemToInsert do.
        /// </summary>
        [Flags]
        public enum IncludeCitationStatus
        {
            Checked = 1,
            Enabled = 2
        }
        #endregion

        #region Update
        /// <summary>
        /// Rebuilding the list loses the selection, so the selected fact's ID is kept across
        /// base.Update and looked up again; if it is gone, or nothing was selected, the first row
        /// is chosen, and an empty list is left with no selection.
        /// </summary>
        public override void Update(IPerson person)
        {
            // Save the current selection
            var selID = (FactID)(-1);
            var selIndex = 0;
            if (listView1.SelectedIndices.Count > 0)
                selID = (listView1.SelectedItems[0].Tag as IFact).ID;

            base.Update(person);

            // Try to reset selection
            if ((int)selID > 0)
            {
                // The -1 starting value marks nothing selected, so this search runs only for a
                // real ID.
                for (var i = 0; i < listView1.Items.Count; i++)
                {
                    if ((listView1.Items[i].Tag as IFact).ID == selID)
                    {
                        selIndex = i;
                        break;
                    }
                }
            }
            // Clearing before adding makes the selection event fire, so the fact panels are
            // rebuilt even when the same row is reselected.
            listView1.SelectedIndices.Clear();
            // Example: after a refill with 4 rows and the saved fact at row 2, row 2 is selected;
            // with 0 rows the check fails and nothing is selected.
            if (listView1.Items.Count > selIndex)
                listView1.SelectedIndices.Add(selIndex);
        }
        #endregion

        /// <summary>
        /// Setting it pushes both flags onto the menu item; for example 3 checks and enables it, 2
        /// enables it unchecked.
        /// </summary>
        public IncludeCitationStatus IncludeSources
        {
            get { return _includeSources; }
            set
            {
                _includeSources = value;
                _includeSourcesMenuItem.Checked = (value & IncludeCitationStatus.Checked) == IncludeCitationStatus.Checked;
                _includeSourcesMenuItem.Enabled = (value & IncludeCitationStatus.Enabled) == IncludeCitationStatus.Enabled;
            }
        }

        #region Private Methods
        /// <summary>
        /// Every panel shows the same fact under a different format string and provider; these two
        /// values are later copied into the insertable item by ItemToInsert.
        /// </summary>
        private FactDisplayPanel CreatePanel(string title, IFact fact, String formatString, IFormatProvider formatProvider)
        {
            var dataPanel = new FactDisplayPanel();
            dataPanel.PanelObject = fact;
            dataPanel.FormatString = formatString;
            dataPanel.FormatProvider = formatProvider;
            dataPanel.Title = title;
            dataPanel.Dock = DockStyle.Top;
            dataPanel.Enter += new EventHandler(dataPanel_Enter);
            // MouseDown handles dragging and the context menu; Enter records the selection.
            dataPanel.MouseDown += new MouseEventHandler(dataPanel_MouseDown);
            dataPanel.ContextMenuStrip = this.ContextMenuStrip;
            return dataPanel;
        }

        /// <summary>
        /// The left button starts a drag of the current ItemToInsert, which reflects the panel
        /// entered last; the right button shows the shared menu at the click point relative to the
        /// clicked panel.
        /// </summary>
        private void dataPanel_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                DoDragDrop(this.ItemToInsert, DragDropEffects.All);
            if (e.Button == MouseButtons.Right)
                this.ContextMenuStrip.Show(sender as Control, e.X, e.Y);
        }

        /// <summary>
        /// Called when a fact panel gets focus, including the Focus call at the end of
        /// UpdateDataPanels; the entered panel becomes the one ItemToInsert reads, and listeners
        /// are notified.
        /// </summary>
        private void dataPanel_Enter(object sender, EventArgs e)
        {
            if (_selectedPanel != null)
                _selectedPanel.SetActive();
            _selectedPanel = sender as FactDisplayPanel;
            OnItemSelected();
        }

        /// <summary>
        /// A new list row clears the old selection before the panels are rebuilt; the rebuild then
        /// focuses a new panel, which selects it again through dataPanel_Enter.
        /// </summary>
        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            _selectedPanel = null;
            OnItemSelected();
            UpdateDataPanels();
        }

        /// <summary>
        /// Adds a panel for each part the fact has, checked in a fixed order, and focuses the last
        /// one added, so when a sentence exists the sentence panel starts selected.
        /// </summary>
        private void UpdateDataPanels()
        {
            _factControlPanel.Controls.Clear();
            FactDisplayPanel selPanel = null;
            if (listView1.SelectedItems.Count > 0)
            {
                var fact = listView1.SelectedItems[0].Tag as IFact;
                // The person's preferred name fact gets no description or sentence panel; only its
                // place, date and data parts can be shown.
                var pref = this.Presenter.SelectdPerson.Facts.GetPreferred(FactTypeID.Name);
                // A row whose tag is not an IFact leaves the container empty and nothing focused.
                if (fact == null)
                    return;
                if (!String.IsNullOrEmpty(fact.Text) && fact != pref)
                {
                    selPanel = CreatePanel(GlobalStrings.Description, fact, "t", null);
                    _factControlPanel.Controls.Add(selPanel);
                }
                if (fact.Place != null)
                {
                    selPanel = CreatePanel(GlobalStrings.Place, fact, "p", null);
                    _factControlPanel.Controls.Add(selPanel);
                }
                if (fact.Date != null)
                {
                    selPanel = CreatePanel(GlobalStrings.Date, fact, "d", null);
                    _factControlPanel.Controls.Add(selPanel);
                }
                if (!String.IsNullOrEmpty(fact.ToString()))
                {
                    // The plain data view is given an empty format string.
                    selPanel = CreatePanel("Data", fact, String.Empty, null);
                    _factControlPanel.Controls.Add(selPanel);
                }
                CustomFactSentenceFormatInfo customSentecenFormatInfo = new CustomFactSentenceFormatInfo();
                customSentecenFormatInfo.RootPerson = this.Presenter.SelectdPerson;
                // The sentence text built here decides whether the panel is shown. The panel gets
                // the type's sentence format, together with the same provider and root person.
                var sentence = fact.ToString(fact.Type.SentenceFormat, customSentecenFormatInfo);
                if (fact != pref && !String.IsNullOrEmpty(sentence))
                {
                    selPanel = CreatePanel("Sentence", fact, fact.Type.SentenceFormat, customSentecenFormatInfo);
                    _factControlPanel.Controls.Add(selPanel);
                }
            }
            // When no part qualified, selPanel stays null and nothing is focused, so the selection
            // cleared in listView1_SelectedIndexChanged stays cleared.
            if (selPanel != null)
                selPanel.Focus();
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Returns null without a selected panel or fact. Facts of the Fact class are inserted
        /// through their owner, the person when the list group has no tag or the relationship when
        /// the group tag is one, with "autoID" in front of the panel format, so "p" becomes
        /// "autoIDp". Other IFact implementations are inserted by their own ID and carry their
        /// citation IDs when the Checked bit is set.
        /// </summary>
        public override object ItemToInsert
        {
            get
            {
                if (_selectedPanel == null)
                    return null;
                var item = new InsertableDataItem();
                var fact = _selectedPanel.PanelObject as IFact;
                if (fact == null)
                    return null;
                if (fact is Fact)
                {
                    // Reads the group of the first selected list row, so a list selection must
                    // exist here.
                    var tag = listView1.SelectedItems[0].Group.Tag;
                    if (tag == null)
                    {
                        var person = this.Presenter.SelectdPerson;
                        item.ObjectId = person.ID.ToString();
                        item.ObjectType = SmartStoryObjectType.Person;
                    }
                    else if (tag is IRelationship)
                    {
                        var rel = tag as IRelationship;
                        item.ObjectId = rel.ID.ToString();
                        item.ObjectType = SmartStoryObjectType.Relationship;
                    }
                    // A group tag that is neither null nor an IRelationship reaches this point
                    // with ObjectId and ObjectType unset.
                    item.FormatString = "autoID" + _selectedPanel.FormatString;
                    item.FormatProvider = _selectedPanel.FormatProvider;
                }
                else
                {
                    item.ObjectId = fact.ID.ToString();
                    item.ObjectType = SmartStoryObjectType.Fact;
                    item.FormatString = _selectedPanel.FormatString;
                    item.FormatProvider = _selectedPanel.FormatProvider;
                    // Only the Checked bit is tested, so the value 1 (checked but disabled) still
                    // includes citations, while 2 does not.
                    if ((IncludeSources & IncludeCitationStatus.Checked) == IncludeCitationStatus.Checked)
                    {
                        // Relies on the fact also implementing ICitationContainer; each citation
                        // contributes its ID as a string.
                        var citationIds = (fact as ICitationContainer).Citations.GetAll().Select(c => c.ID.ToString());
                        item.citationIDs = citationIds.ToArray();
                    }
                }
                return new FormattableDataObject(item);
            }
        }
        #endregion
    }

    /// <summary>
    /// Shows the selected fact's citations in a drop-down list with the chosen citation's text
    /// underneath; the user can drag either the whole citation or a piece of selected text.
    /// </summary>
    [ToolboxItem(false)]
    public class InsertFactSourcePanel : BaseInsertFactDataPanel
    {

        #region Private Instance Variables
        private ComboBox comboBoxCitations;
        private TextBox textBoxContent;        
        #endregion

        public InsertFactSourcePanel()
        {
            InitializeComponent();

            // Add a top panel for the citation control
            comboBoxCitations = new ComboBox();
            comboBoxCitations.Dock = DockStyle.Top;
            // DropDownList stops typing, so the selected item is always one of the added entries.
            comboBoxCitations.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxCitations.SelectedIndexChanged += new EventHandler(comboBoxCitations_SelectedIndexChanged);

            // Add a bottom panel for the citation source text                        
            textBoxContent = new TextBox();            
            textBoxContent.Dock = DockStyle.Fill;
            textBoxContent.ReadOnly = true;
            textBoxContent.Multiline = true;
            textBoxContent.BackColor = Color.White;
            // The hand cursor and the MouseDown handler mark the read-only text as a drag source.
            textBoxContent.Cursor = Cursors.Hand;
            textBoxContent.MouseDown += new MouseEventHandler(textBoxContent_MouseDown);
            textBoxContent.ContextMenu = new ContextMenu(); // Kill the textbox default context menu

            AddControlToBottomPanel(textBoxContent);
            AddControlToBottomPanel(comboBoxCitations);

            // Wire up a "selected index changed" handler
            listView1.SelectedIndexChanged += new EventHandler(listView1_SelectedIndexChanged);
        }

        #region Control Event Handlers
        /// <summary>
        /// A drag starts only when there is something to insert, so pressing on a box with no
        /// citation and no selected text does nothing.
        /// </summary>
        private void textBoxContent_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && this.ItemToInsert != null)
                DoDragDrop(this.ItemToInsert, DragDropEffects.All);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Selected text in the box wins and is inserted as plain text; otherwise the chosen
        /// citation is inserted as a Source item, and null comes back when the combo holds only the
        /// no-citation placeholder string or nothing at all.
        /// </summary>
        public override object ItemToInsert
        {
            get
            {
                if (String.IsNullOrEmpty(textBoxContent.SelectedText))
                {
                    if (!(comboBoxCitations.SelectedItem is CitationListItem))
                        return null;

                    var item = new InsertableDataItem();
                    var s = ((CitationListItem)comboBoxCitations.SelectedItem).Citation;

                    if (s == null)
                        return null;

                    item.ObjectId = s.ID.ToString();
                    item.ObjectType = SmartStoryObjectType.Source;

                    return new FormattableDataObject(item);
                }
                else
                    return new FormattableDataObject(textBoxContent.SelectedText);
            }
        }

        /// <summary>
        /// Builds one Source item per citation of the fact in the first selected row; a selected
        /// row is required, and a fact without citations gives an empty array.
        /// </summary>
        public FormattableDataObject[] AllInsertableItems
        {
            get
            {
                var list = new List<FormattableDataObject>();
                var fact = listView1.SelectedItems[0].Tag as IFact;

                foreach (var c in (fact as ICitationContainer).Citations.GetAll())
                {
                    var item = new InsertableDataItem();
                    item.ObjectId = c.ID.ToString();
                    item.ObjectType = SmartStoryObjectType.Source;
                    list.Add(new FormattableDataObject(item));
                }
                return list.ToArray();
            }
        }
        #endregion
        #region Inner Struct
        /// <summary>
        /// Wraps a citation so the combo box can display it: its ToString turns the citation's RTF
        /// into text via Utils.RtfToText with true.
        /// </summary>
        public struct CitationListItem
        {

            public ICitation Citation;

            public CitationListItem(ICitation c)
            {
                Citation = c;
            }
            public override string ToString()
            {
                return Utils.RtfToText(Citation.ToString(), true);
            }
        }
        #endregion

        #region Update
        /// <summary>
        /// Same keep-and-restore as in the data panel, but the -1 start value is recognised through
        /// IsValid instead of a sign check.
        /// </summary>
        public override void Update(IPerson person)
        {
            // Save the current selection
            var selID = (FactID)(-1);
            var selIndex = 0;
            if (listView1.SelectedIndices.Count > 0)
                selID = (listView1.SelectedItems[0].Tag as IFact).ID;

            base.Update(person);

            // Try to reset selection
            if (selID.IsValid)
            {
                for (var i = 0; i < listView1.Items.Count; i++)
                {
                    if ((listView1.Items[i].Tag as IFact).ID == selID)
                    {
                        selIndex = i;
                        break;
                    }
                }
            }
            // Clearing before adding raises the selection event that refills the citation combo
            // box.
            listView1.SelectedIndices.Clear();
            if (listView1.Items.Count > selIndex)
                listView1.SelectedIndices.Add(selIndex);
        }
        #endregion

        #region Control Event Handlers
        /// <summary>
        /// Refills the combo for the newly selected fact: with citations it is enabled and its
        /// first entry chosen, without them a disabled placeholder string stands in, and with no
        /// row selected everything is emptied. Listeners are told in each case.
        /// </summary>
        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listView1.SelectedIndices.Count > 0)
            {
                comboBoxCitations.Items.Clear();
                var fact = listView1.SelectedItems[0].Tag as IFact;
                var container = fact as ICitationContainer;
                if (container.Citations.Count > 0)
                {
                    comboBoxCitations.Enabled = true;
                    foreach (var citation in container.Citations.GetAll())
                    {
                        comboBoxCitations.Items.Add(new CitationListItem(citation));
                        // Setting index 0 on each pass keeps the first citation chosen, and
                        // choosing it fills the text box through
                        // comboBoxCitations_SelectedIndexChanged.
                        comboBoxCitations.SelectedIndex = 0;
                    }
                    textBoxContent.BackColor = SystemColors.GradientInactiveCaption;
                }
                else
                {
                    comboBoxCitations.Items.Add(GlobalStrings.NoSourceCitationInformation);
                    comboBoxCitations.Enabled = false;
                    // Selecting the placeholder puts its text into the text box as well.
                    comboBoxCitations.SelectedIndex = 0;
                    textBoxContent.BackColor = SystemColors.Window;
                }
            }
            else
            {
                comboBoxCitations.Enabled = false;
                comboBoxCitations.Items.Clear();
                textBoxContent.Clear();
            }
            OnItemSelected();
        }

        /// <summary>
        /// For a CitationListItem the already converted ToString result goes through
        /// Utils.RtfToText again, this time with false; the placeholder string passes through the
        /// same call.
        /// </summary>
        private void comboBoxCitations_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxCitations.SelectedItem != null)
                textBoxContent.Text = Utils.RtfToText(comboBoxCitations.SelectedItem.ToString(), false);
            else
                textBoxContent.Clear();
        }
        /// <summary>
        /// Splits the list width: for a 300-pixel list the first column gets 100 and the second 300
        /// - 100 - 5 = 195.
        /// </summary>
        private void listView1_SizeChanged(object sender, EventArgs e)
        {
            listView1.Columns[0].Width = listView1.Width / 3;
            listView1.Columns[1].Width = listView1.Width - listView1.Columns[0].Width - 5;
        }

        #endregion
    }

    /// <summary>
    /// Lists the person's media except files with the .ftms extension and offers the selected item
    /// for insertion.
    /// </summary>
    [ToolboxItem(false)]
    public class InsertMediaPanel : UserControl, ITextItemReportInsertObjectPanel
    {
        private IContainer components;
        private TextItemReportInsertObjectPanelPresenter _presenter;
        private MediaListView mediaView;

        /// <summary>
        /// Injected through the CreateNew attribute; only a setter exists.
        /// </summary>
        [CreateNew]
        public TextItemReportInsertObjectPanelPresenter Presenter
        {
            // Links the presenter back to this view and registers the media view in the
            // presenter's work item. Because this runs after the constructor, the
            // IgnoreSavedMediaSize value set here replaces the false from InitializeComponent.
            set
            {
                _presenter = value;
                _presenter.View = this;
                _presenter.WorkItem.Items.Add(mediaView);
                mediaView.IgnoreSavedMediaSize = true;
            }
        }

        /// <summary>
        /// Raised whenever the media view's selection changes, so the host can read ItemToInsert
        /// again.
        /// </summary>
        public event EventHandler ItemSelected;

        /// <summary>
        /// Only the first selected media item is offered; MultipleSelect is off, so there is at
        /// most one.
        /// </summary>
        public object ItemToInsert
        {
            get
            {
                if (mediaView.SelectedItems.Count > 0)
                    return new FormattableDataObject(mediaView.SelectedItems[0]);
                else
                    return null;
            }
        }

        #region Construction
        public InsertMediaPanel()
        {
            InitializeComponent();
        }
        #endregion

        #region Update
        /// <summary>
        /// Does nothing until the panel has a parent and a person is given; the person must also be
        /// an IMediaContainer whose Media is an IMediaManager.
        /// </summary>
        public void Update(IPerson person)
        {
            if (Parent != null && person != null)
            {
                var container = person as IMediaContainer;
                var media = container.Media as IMediaManager;
                mediaView.MediaContainer = container;
                // The sorted media load runs asynchronously; the continuation runs only for a task
                // that completed without fault or cancellation, on the synchronization context
                // current when Update is called, so the view is touched on that thread.
                media.GetSortedAssociatedMedia(true, true, false).IgnoreExceptions().ContinueWith(task =>
                    {
                        var sortedMedia = task.Result;
                        try
                        {
                            if (sortedMedia != null)
                            {
                                // Build a mediaList of items that are not slideshows
                                IEnumerable<IMedia> items = sortedMedia.ToEnumerable().Where(med =>
                                    {
                                        // A file name that makes this check throw, such as a null
                                        // Filename whose null extension has no ToLower, drops that
                                        // item instead of failing the whole list.
                                        var keep = false;
                                        try
                                        {
                                            keep = System.IO.Path.GetExtension(med.Filename).ToLower() != ".ftms";
                                        }
                                        catch (Exception)
                                        {
                                        }
                                        return keep;
                                    });
                                var mediaList = new MediaList();
                                // The Where filter is lazy and is evaluated here, inside the outer
                                // try.
                                mediaList.AddRange(items);
                                mediaView.InitializeView(new Data.Sort.FtmMediaSortedFromList(mediaList), null);
                            }
                        }
                        // Ignore all exceptions 
                        catch (Exception)
                        {
                        }
                    }, CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion,
                       TaskScheduler.FromCurrentSynchronizationContext());
            }
        }
        #endregion

        #region Event Handling
        private void mediaView_SelectedItemsChanged(object sender, MediaEventArgs args)
        {
            if (ItemSelected != null)
                ItemSelected(this, EventArgs.Empty);
        }

        /// <summary>
        /// Hands the current selection to the presenter's media viewer dialog.
        /// </summary>
        private void mediaView_ItemsSelected(object sender, EventArgs e)
        {
            _presenter.GetMediaViewerDialog(mediaView.SelectedItems);
        }
        #endregion

        /// <summary>
        /// Disposes the presenter along with the components, so the presenter set through the
        /// injected property ends with this panel.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();

                if (_presenter != null)
                    _presenter.Dispose();
            }

            base.Dispose(disposing);
        }
        /// <summary>
        /// Sets the media view up as a display-only drag source: add, delete, edit, detail view and
        /// every drag option except dragging out are off, one item can be selected, the first is
        /// preselected, and the context menu is hidden even though its options are set.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof (InsertMediaPanel));
            this.mediaView = new MediaListView();
            this.SuspendLayout();
            // 
            // mediaView
            // 
            this.mediaView.AllowAdd = false;
            this.mediaView.AllowDelete = false;
            this.mediaView.AllowDragBetween = false;
            this.mediaView.AllowDragIn = false;
            this.mediaView.AllowDragMove = false;
            this.mediaView.AllowDragOut = true;
            this.mediaView.AllowDuplicates = false;
            this.mediaView.AllowEdit = false;
            this.mediaView.AllowViewDetails = false;
            this.mediaView.ContextMenuOptions = ((MenuOptions) ((((MenuOptions.Add | MenuOptions.Edit)
                                                                  | MenuOptions.Categorize) | MenuOptions.Print)
                                                                | MenuOptions.LinkTo));
            resources.ApplyResources(this.mediaView, "mediaView");
            this.mediaView.IgnoreSavedMediaSize = false;
            this.mediaView.ImageSize = MediaSize.Medium;
            this.mediaView.IsCollectionView = false;
            this.mediaView.MultipleSelect = false;
            this.mediaView.Name = "mediaView";
            this.mediaView.PublishEvents = false;
            this.mediaView.SelectFirstItem = true;
            this.mediaView.ShowContextMenu = false;
            this.mediaView.ShowDetailsView = false;
            this.mediaView.ShowToolTips = true;
            this.mediaView.ShowUsageInsteadOfUnlink = false;
            this.mediaView.ItemsSelected +=
                new EventHandler(this.mediaView_ItemsSelected);
            this.mediaView.SelectedItemsChanged +=
                new EventHandler<MediaEventArgs>(this.mediaView_SelectedItemsChanged);
            // 
            // InsertMediaPanel
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.mediaView);
            this.Name = "InsertMediaPanel";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }
    }
}
