/*
 * Shows the people, relationships, places, citations and master sources linked to the current
 * media in a virtual, owner-drawn list, and lets the user add, remove, open and edit those links.
 * The injected presenter holds the data in pfaeList, a list of (linked object, optional fact,
 * media) tuples, and the view builds each row from it on demand instead of storing items.
 * UpdateMedia passes the media selection to the presenter and asks it to refresh, and
 * RefreshLinksList resizes the list and switches between the list and an empty-state hint. The
 * toolbar, context menu, double-click and key handlers each map the first selected index back to
 * its tuple and hand the action to the presenter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FactType = TaldaTor.Shared.FactType;

namespace FTM.UI.MediaModule
{
    [ToolboxItem(false)]
    [SmartPart]
    public class MediaDetailsPeoplePlaceView : UserControl, IMediaDetailsPeoplePlaceView
    {
        /// <summary>
        /// Assigned only through the Presenter setter, and nearly every handler dereferences it, so
        /// the view must not be used before injection.
        /// </summary>
        MediaDetailsPeoplePlaceViewPresenter _presenter;

        /// <summary>
        /// Owns the context menu and image list created in InitializeComponent and is disposed in
        /// Dispose.
        /// </summary>
        private IContainer components;
        private ThemedListView lstLinks;
        private ColumnHeader colLink;
        private ColumnHeader colFact;
        private ToolStripEx toolStrip;
        private ToolStripButton tsbDetach;
        /// <summary>
        /// Empty-state hint shown instead of a useful list when there are no links.
        /// </summary>
        private Panel panelWhatToDo;
        private PictureBox pictArrow;
        private Label lblAddLink;
        private ToolStripDropDownButton tsbAdd;
        private ToolStripMenuItem linkToPeoplePlaces;
        private ToolStripMenuItem linkToSources;
        private Label lblAddTaskTitle;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem menuUnlink;
        private ToolStripMenuItem menuGoto;
        /// <summary>
        /// Its images are added under string keys in the constructor, and RetrieveVirtualItem looks
        /// them up by key rather than by position.
        /// </summary>
        private ImageList imageList;
        private ToolStripMenuItem addNewLinkToPersonToolStripMenuItem;
        private ToolStripMenuItem addNewLinkToSourceToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem menuEditPerson;

        #region Constructors

        public MediaDetailsPeoplePlaceView()
        {
            // Must run first, because every following line assigns to controls that
            // InitializeComponent creates.
            InitializeComponent();

            toolStrip.Renderer = new ToolStripProfessionalRenderer(new FTM.UI.Common.BottomViewProfessionalColorTable()) { RoundedEdges = false };
            tsbAdd.Image = FTM.Shared.GlobalResources.rpane_links;
            tsbDetach.Image = GlobalResources.unlink;
            pictArrow.Image = GlobalResources.point_to_add_arrow;
            // The list starts empty until the presenter fills pfaeList, so the hint is shown from
            // the start.
            panelWhatToDo.Visible = true;

            // Some keys share an image ("place" and "place_fact", "source" and "master_source"),
            // so rows keep distinct keys even where the icon is the same.
            imageList.Images.Add("person_male", GlobalResources.person_male_small);
            imageList.Images.Add("person_female", GlobalResources.person_female_small);
            imageList.Images.Add("person_fact_male", GlobalResources.person_fact_male_small);
            imageList.Images.Add("person_fact_female", GlobalResources.person_fact_female_small);
            imageList.Images.Add("relationship", GlobalResources.relation);
            imageList.Images.Add("place", GlobalResources.place_small);
            imageList.Images.Add("place_fact", GlobalResources.place_small);
            imageList.Images.Add("source", GlobalResources.source_small);
            imageList.Images.Add("master_source", GlobalResources.source_small);

            // Runs after the designer resources, so the settings colours replace the DarkGray the
            // designer gives the two labels.
            SetDisplayColors();        
        }

        #endregion Constructors

        public void UpdateMedia(IList<IMedia> media)
        {
            // The selection is stored before the refresh so the refresh works on the new media and
            // not on the previous selection.
            _presenter._selectedMedia = media;
            _presenter.RefreshLinksList();
        }

        void IMediaDetailsPeoplePlaceView.PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info)
        {
            // Bit test on the flags: only a change to the custom general display colours recolours
            // the control, while the read-only check below runs on every preferences change.
            if ((info & ProgramSettingsInfoChanged.SettingsChanged.GeneralDisplayCustom) != 0)
            {
                SetDisplayColors();
            }

            toolStrip.Enabled = !_presenter.DataService.IsReadOnly; // updates the buttons and menus as well
        }
        private void SetDisplayColors()
        {
            BackColor = FTM.Shared.Settings.Default.ControlLightColor;
            lstLinks.BackColor = FTM.Shared.Settings.Default.ControlLightLightColor;

            lblAddTaskTitle.ForeColor = FTM.Shared.Settings.Default.ControlTextSoft;
            lblAddLink.ForeColor = FTM.Shared.Settings.Default.ControlTextSoft;
        }

        /// <summary>
        /// ObjectBuilder creates a new presenter for this view and passes it to this write-only
        /// setter.
        /// </summary>
        [CreateNew]
        public MediaDetailsPeoplePlaceViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                // View is set before ForcedRefresh, so anything the refresh does through the view
                // already has a target.
                _presenter.View = this;

                _presenter.ForcedRefresh();

                // A read-only data service disables the whole toolbar, along with both of its
                // buttons.
                toolStrip.Enabled = !_presenter.DataService.IsReadOnly;
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Any resize recomputes the fact column, so it fills the width left by the link
            // column.
            SetColumnWidths();
        }

        private void SetColumnWidths()
        {
            // The fact column takes what is left after the link column, the scrollbar and 4 px,
            // but never less than the link column's width; e.g. list 400, link 150, scrollbar 17
            // gives 400-150-17-4 = 229, while list 250 gives 79, which becomes 150.
            colFact.Width = Math.Max(colLink.Width, lstLinks.Width - colLink.Width - SystemInformation.VerticalScrollBarWidth - 4);
        }

        public void SelectListItem(int index)
        {
            // An index outside the virtual size does nothing, so calling SelectListItem(0) on an
            // empty list is harmless.
            if (index >= 0 && index < lstLinks.VirtualListSize)
            {
                lstLinks.SelectedIndices.Clear(); // make sure it doesn't already have one selected
                lstLinks.SelectedIndices.Add(index);
                // In virtual mode, reading Items[index] raises RetrieveVirtualItem to build that
                // row.
                lstLinks.FocusedItem = lstLinks.Items[index];

                lstLinks.EnsureVisible(index);
            }
        }

        public void Wait(bool waiting)
        {
            // Toggles the wait cursor on this control and its children while the presenter works.
            UseWaitCursor = waiting;
        }

        public void RefreshLinksList()
        {
            // BeginUpdate and EndUpdate stop repainting while the list is cleared and resized.
            lstLinks.BeginUpdate();
            lstLinks.Items.Clear();
            // Resetting the virtual size to zero first makes sure no stale rows remain when the
            // new count is set.
            lstLinks.VirtualListSize = 0;

            if (_presenter.pfaeList == null || _presenter.pfaeList.Count == 0)
            {
                panelWhatToDo.Visible = true;
            }
            else
            {
                try
                {
                    // The virtual size equals the tuple count; rows are then created on demand by
                    // RetrieveVirtualItem.
                    lstLinks.VirtualListSize = _presenter.pfaeList.Count;
                }
                catch (Exception)
                {
                }

                panelWhatToDo.Visible = false;
                // Selecting the first row also brings it into view and gives it focus.
                SelectListItem(0);
            }

            // Add needs media to link to; Detach ends up enabled exactly when the list is
            // non-empty, which replaces whatever the selection handler set during SelectListItem.
            tsbAdd.Enabled = _presenter.HasMedia;
            tsbDetach.Enabled = false;
            if (_presenter.pfaeList != null)
            {
                tsbDetach.Enabled = _presenter.pfaeList.Count != 0;
            }

            lstLinks.EndUpdate();
        }

        private void tsbAddPeoplePlaceLink_Click(object sender, EventArgs e)
        {
            _presenter.LinkMediaToPersonPlace(true);
        }

        private void tsbAddSourceLink_Click(object sender, EventArgs e)
        {
            _presenter.LinkMediaToSource();
        }

        private void tsbDetach_Click(object sender, EventArgs e)
        {
            if (lstLinks.SelectedIndices.Count != 0)
            {
                // MultiSelect is off, so the first selected index is the only one; all three tuple
                // parts go to the presenter so it knows the linked object, the fact and the media.
                Tuple<object, IFact, IMedia> selectedItem = _presenter.pfaeList[lstLinks.SelectedIndices[0]];
                _presenter.DetachMediaLink(selectedItem.Item1, selectedItem.Item2, selectedItem.Item3);
            }
        }

        private void lstLinks_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Detach follows the selection, so it is disabled when the selection is cleared.
            tsbDetach.Enabled = (lstLinks.SelectedIndices.Count != 0);
        }

        private void lstLinks_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            Tuple<object, IFact, IMedia> pfaeItem = null;

            // Every row starts with two blank cells (link and fact) and no icon, so a type that
            // matches none of the branches shows as an empty row.
            ListViewItem result = new ListViewItem(new string[2] { "", "" });
            result.ImageIndex = -1;

            // Guards against indexing an empty list; otherwise ItemIndex falls within
            // VirtualListSize, which was set from this same count.
            if (0 < _presenter.pfaeList.Count)
            {
                pfaeItem = _presenter.pfaeList[e.ItemIndex];
                if (pfaeItem != null)
                {
                    if (pfaeItem.Item1 is IPerson)
                    {
                        IPerson person = pfaeItem.Item1 as IPerson;
                        IFact fact = pfaeItem.Item2;

                        // The link cell and tooltip show the person's name in its "R" format.
                        result.SubItems[colLink.Index].Text = person.Name.ToString("R");
                        result.ToolTipText = result.SubItems[colLink.Index].Text;

                        if (fact != null)
                        {
                            // The fact cell reads as "type: fact", and the same text is added to
                            // the tooltip as a second line.
                            result.SubItems[colFact.Index].Text = string.Format("{0}: {1}", fact.Type.ToString(), fact.ToString());

                            // Any sex other than Male gets the female icon.
                            if (person.Sex == Sex.Male)
                                result.ImageIndex = imageList.Images.IndexOfKey("person_fact_male");
                            else
                                result.ImageIndex = imageList.Images.IndexOfKey("person_fact_female");

                            result.ToolTipText += string.Format("\n{0}", result.SubItems[colFact.Index].Text);
                        }
                        else if (person.Sex == Sex.Male)
                        {
                            result.ImageIndex = imageList.Images.IndexOfKey("person_male");
                        }
                        else
                        {
                            result.ImageIndex = imageList.Images.IndexOfKey("person_female");
                        }
                    }
                    else if (pfaeItem.Item1 is IRelationship)
                    {
                        IRelationship relationship = pfaeItem.Item1 as IRelationship;
                        IFact fact = pfaeItem.Item2;

                        // The relationship's ToString text fills both the link cell and the
                        // tooltip.
                        string displayString = relationship.ToString();

                        result.SubItems[colLink.Index].Text = displayString;
                        result.ToolTipText = result.SubItems[colLink.Index].Text;

                        if (fact != null)
                        {
                            result.SubItems[colFact.Index].Text = string.Format("{0}: {1}", fact.Type.ToString(), fact.ToString());
                            // The same relationship icon is used whether or not a fact is
                            // attached.
                            result.ImageIndex = imageList.Images.IndexOfKey("relationship");

                            result.ToolTipText += string.Format("\n{0}", result.SubItems[colFact.Index].Text);
                        }
                        else
                        {
                            result.ImageIndex = imageList.Images.IndexOfKey("relationship");
                        }
                    }
                    else if (pfaeItem.Item1 is IPlace)
                    {
                        IPlace place = pfaeItem.Item1 as IPlace;
                        IFact fact = pfaeItem.Item2;

                        result.SubItems[colLink.Index].Text = place.Name.ToString();
                        result.ToolTipText = place.Name.ToString();

                        if (fact != null)
                        {
                            // The tooltip uses the fact's "lf" format, while the cell uses "type:
                            // default text".
                            result.ToolTipText += string.Format("\n{0}", fact.ToString("lf"));
                            result.SubItems[colFact.Index].Text = string.Format("{0}: {1}", fact.Type.ToString(), fact.ToString());
                            result.ImageIndex = imageList.Images.IndexOfKey("place_fact");
                        }
                        else
                        {
                            result.ImageIndex = imageList.Images.IndexOfKey("place");
                        }
                    }
                    else if (pfaeItem.Item1 is ICitation)
                    {
                        // The options are changed on the clone, not on CitationFormatInfo.Default
                        // itself.
                        TaldaTor.Shared.Data.CitationFormatInfo f = (TaldaTor.Shared.Data.CitationFormatInfo)TaldaTor.Shared.Data.CitationFormatInfo.Default.Clone();
                        // AND with the complement clears only the Superscript and Underline flags
                        // and keeps every other option.
                        f.Options &= ~(TaldaTor.Shared.Data.RtfFormatInfo.FormatOptions.Superscript | TaldaTor.Shared.Data.RtfFormatInfo.FormatOptions.Underline);

                        IFormattableEx c = pfaeItem.Item1 as IFormattableEx;
                        // Citations fill only the link cell, using the "FRN" format passed through
                        // TruncateDisplayString; the fact cell stays blank.
                        result.SubItems[colLink.Index].Text = Utils.TruncateDisplayString(c.ToString("FRN", f));
                        result.ImageIndex = imageList.Images.IndexOfKey("source");
                        result.ToolTipText = result.SubItems[colLink.Index].Text;
                    }
                    else if (pfaeItem.Item1 is IMasterSource)
                    {
                        IMasterSource m = pfaeItem.Item1 as IMasterSource;
                        result.SubItems[colLink.Index].Text = m.ToString();
                        result.ImageIndex = imageList.Images.IndexOfKey("master_source");
                        result.ToolTipText = result.SubItems[colLink.Index].Text;
                    }
                }
            }

            // Each row carries its tuple, or null when none was found, in Tag.
            result.Tag = pfaeItem;
            e.Item = result;
        }

        private void lstLinks_DoubleClick(object sender, EventArgs e)
        {
            if (lstLinks.SelectedIndices.Count != 0)
            {
                // Opens the linked item by type; places have no branch, so double-clicking a place
                // row does nothing.
                Tuple<object, IFact, IMedia> selectedItem = _presenter.pfaeList[lstLinks.SelectedIndices[0]];

                if (selectedItem.Item1 is IPerson)
                {
                    IPerson person = (IPerson)selectedItem.Item1;
                    IFact fact = selectedItem.Item2;

                    _presenter.GotoLinkedPerson(person, fact);
                }
                else if (selectedItem.Item1 is IRelationship)
                {
                    IRelationship relationship = (IRelationship)selectedItem.Item1;
                    // A relationship opens through its primary person, falling back to the
                    // secondary; with neither, nothing happens.
                    IPerson person = relationship.Primary ?? relationship.Secondary;
                    if (person != null)
                    {
                        _presenter.GotoLinkedRelationship(person, relationship);
                    }
                }
                else if (selectedItem.Item1 is ICitation) // Citation & Master Sources
                {
                    ICitation citation = (ICitation)selectedItem.Item1;
                    _presenter.GotoLinkedSourceCitation(citation);
                }
                else if (selectedItem.Item1 is IMasterSource) // Citation & Master Sources
                {
                    IMasterSource masterSource = (IMasterSource)selectedItem.Item1;
                    _presenter.GotoLinkedMasterSource(masterSource);
                }
            }
        }

        private void lstLinks_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Return reuses the double-click path; passing null arguments works because that
                // handler never reads them.
                this.lstLinks_DoubleClick(this, null);
            }
        }

        private void lstLinks_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                // Delete reuses the detach handler, including its check that a row is selected.
                this.tsbDetach_Click(this, null);
            }
        }

        private void lstLinks_DrawListSubItem(object sender, DrawThemedListViewSubItemEventArgs e)
        {
            Rectangle r = e.Bounds;
            // r is the icon rectangle, sized to the image list and placed 4 px in from the cell's
            // left edge, plus 2 px down when large fonts are on.
            r.Width = lstLinks.SmallImageList.ImageSize.Width;
            r.Height = lstLinks.SmallImageList.ImageSize.Height;

            r.X += 4;
            r.Y += (FTM.Shared.Settings.Default.LargeFonts ? 2 : 0);

            if (e.ColumnIndex == 0)
            {
                if (e.Item.ImageIndex >= 0)
                {
                    lstLinks.DrawImage(e.Graphics, r, e.BackColor, lstLinks.SmallImageList.Images[e.Item.ImageIndex], e.Item.Selected);
                }

                Rectangle textRectangle = e.Bounds;
                // Text begins after the icon: with Bounds.X 0 and 16 px images, r.X is 4 and the
                // text starts at 0+4+16 = 20.
                textRectangle.X += r.X + r.Width;
                textRectangle.Width -= 14;
                // Unfocused rows lose 6 px more of text width on top of the fixed 14 px.
                if ((e.State & ListViewItemStates.Focused) != ListViewItemStates.Focused)
                    textRectangle.Width -= 6;

                lstLinks.FillRectangle(e.Graphics, textRectangle, e.BackColor);
                lstLinks.DrawText(e.Graphics, textRectangle, e.ForeColor, e.Item.Text);
            }
            else
            {
                Rectangle textRectangle = e.Bounds;
                textRectangle.X += 4;
                // Other columns inset the text 4 px, widen it by the icon width and narrow it by
                // the scrollbar width, while the background fills the whole cell.
                textRectangle.Width += r.Width;
                textRectangle.Width -= SystemInformation.VerticalScrollBarWidth;

                lstLinks.FillRectangle(e.Graphics, e.Bounds, e.BackColor);
                lstLinks.DrawText(e.Graphics, textRectangle, e.ForeColor, e.SubItem.Text);
            }
        }

        private void contextMenu_Opening(object sender, CancelEventArgs e)
        {
            // The texts are reset to plain defaults on every opening, then replaced with
            // title-specific text when a row is selected.
            menuUnlink.Text = GlobalStrings.Unlink;
            menuGoto.Text = GlobalStrings.GoTo;
            
            // Unlink and the add items also require a writable data service, while Go To and Edit
            // stay available in read-only mode.
            bool hasSelection = lstLinks.SelectedIndices.Count != 0 && !_presenter.DataService.IsReadOnly;
            menuUnlink.Enabled = hasSelection;
            addNewLinkToPersonToolStripMenuItem.Enabled = hasSelection;
            addNewLinkToSourceToolStripMenuItem.Enabled = hasSelection;

            if (lstLinks.SelectedIndices.Count != 0)
            {
                Tuple<object, IFact, IMedia> item = _presenter.pfaeList[lstLinks.SelectedIndices[0]];
                menuGoto.Enabled = (lstLinks.SelectedIndices.Count != 0);

                // Items[...].Text is the link cell built by RetrieveVirtualItem; a 45-character
                // title becomes its first 40 characters plus "...".
                string title = lstLinks.Items[lstLinks.SelectedIndices[0]].Text;
                title = title.Length > 40 ? title.Substring(0, 40) + "..." : title;
                menuUnlink.Text = string.Format(GlobalStrings.UnlinkMediaFrom, title);
 
                // Sources get the "open" wording and every other type gets the "go to" wording.
                if (item.Item1 is ICitation || item.Item1 is IMasterSource)
                    menuGoto.Text = string.Format(GlobalStrings.OpenCombined, title);
                else
                    menuGoto.Text = string.Format(GlobalStrings.GoToDest, title);

                // Edit is offered only for people and relationships, and its label names which of
                // the two it will edit.
                if (item.Item1 is IPerson || item.Item1 is IRelationship)
                {
                    if (item.Item1 is IPerson)
                        menuEditPerson.Text = GlobalStrings.EditPerson;
                    else
                        menuEditPerson.Text = GlobalStrings.EditRelationship;

                    menuEditPerson.Enabled = true;
                }
                else
                {
                    menuEditPerson.Enabled = false;
                }
            }
            else
            {
                menuGoto.Enabled = false;
                menuEditPerson.Enabled = false;
                menuUnlink.Enabled = false;
                addNewLinkToPersonToolStripMenuItem.Enabled = false;
                addNewLinkToSourceToolStripMenuItem.Enabled = false;
            }
        }

        private void menuEditPerson_Click(object sender, EventArgs e)
        {
            // Dispatches on the linked type; any other type does nothing.
            if (lstLinks.SelectedIndices.Count != 0)
            {
                Tuple<object, IFact, IMedia> item = _presenter.pfaeList[lstLinks.SelectedIndices[0]];
                if (item.Item1 is IPerson)
                {
                    IPerson person = item.Item1 as IPerson;
                    _presenter.EditPerson(person);
                }
                else if (item.Item1 is IRelationship)
                {
                    _presenter.EditRelationship(item.Item1 as IRelationship);
                }
            }
        }

        private void tsbAdd_DropDownOpening(object sender, EventArgs e)
        {
            // Checked each time the drop-down opens, so linking to a source is possible only when
            // at least one citation exists.
            linkToSources.Enabled = _presenter.DataService.Citations.Count > 0;
        }

        protected override void Dispose(bool disposing)
        {
            // The presenter and components are disposed only on an explicit dispose, not from a
            // finalizer.
            if (disposing)
            {
                if (_presenter != null)
                {
                    _presenter.Dispose();
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Puts the list in virtual, owner-drawn, single-select details view and wires the context
        /// menu to the toolbar handlers: the add items and Unlink share the toolbar click handlers,
        /// and Go To shares the double-click handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MediaDetailsPeoplePlaceView));
            this.lstLinks = new ThemedListView();
            this.colLink = new ColumnHeader();
            this.colFact = new ColumnHeader();
            this.contextMenu = new ContextMenuStrip(this.components);
            this.addNewLinkToPersonToolStripMenuItem = new ToolStripMenuItem();
            this.addNewLinkToSourceToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem1 = new ToolStripSeparator();
            this.menuUnlink = new ToolStripMenuItem();
            this.menuEditPerson = new ToolStripMenuItem();
            this.menuGoto = new ToolStripMenuItem();
            this.imageList = new ImageList(this.components);
            this.panelWhatToDo = new Panel();
            this.lblAddTaskTitle = new Label();
            this.pictArrow = new PictureBox();
            this.lblAddLink = new Label();
            this.toolStrip = new ToolStripEx();
            this.tsbAdd = new ToolStripDropDownButton();
            this.linkToPeoplePlaces = new ToolStripMenuItem();
            this.linkToSources = new ToolStripMenuItem();
            this.tsbDetach = new ToolStripButton();
            this.contextMenu.SuspendLayout();
            this.panelWhatToDo.SuspendLayout();
            ((ISupportInitialize)(this.pictArrow)).BeginInit();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // lstLinks
            // 
            resources.ApplyResources(this.lstLinks, "lstLinks");
            this.lstLinks.BorderStyle = BorderStyle.None;
            this.lstLinks.Columns.AddRange(new ColumnHeader[] {
            this.colLink,
            this.colFact});
            this.lstLinks.ContextMenuStrip = this.contextMenu;
            this.lstLinks.FullRowSelect = true;
            this.lstLinks.Groups.AddRange(new ListViewGroup[] {
            ((ListViewGroup)(resources.GetObject("lstLinks.Groups"))),
            ((ListViewGroup)(resources.GetObject("lstLinks.Groups1"))),
            ((ListViewGroup)(resources.GetObject("lstLinks.Groups2")))});
            this.lstLinks.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.lstLinks.HideSelection = false;
            this.lstLinks.MultiSelect = false;
            this.lstLinks.Name = "lstLinks";
            this.lstLinks.OwnerDraw = true;
            this.lstLinks.ShowItemToolTips = true;
            this.lstLinks.SmallImageList = this.imageList;
            this.lstLinks.Sorting = SortOrder.Ascending;
            this.lstLinks.UseCompatibleStateImageBehavior = false;
            this.lstLinks.UseThemedColor = true;
            this.lstLinks.View = View.Details;
            this.lstLinks.VirtualMode = true;
            this.lstLinks.DrawListSubItem += new EventHandler<DrawThemedListViewSubItemEventArgs>(this.lstLinks_DrawListSubItem);
            this.lstLinks.RetrieveVirtualItem += new RetrieveVirtualItemEventHandler(this.lstLinks_RetrieveVirtualItem);
            this.lstLinks.SelectedIndexChanged += new EventHandler(this.lstLinks_SelectedIndexChanged);
            this.lstLinks.DoubleClick += new EventHandler(this.lstLinks_DoubleClick);
            this.lstLinks.KeyDown += new KeyEventHandler(this.lstLinks_KeyDown);
            this.lstLinks.KeyUp += new KeyEventHandler(this.lstLinks_KeyUp);
            // 
            // colLink
            // 
            resources.ApplyResources(this.colLink, "colLink");
            // 
            // colFact
            // 
            resources.ApplyResources(this.colFact, "colFact");
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new ToolStripItem[] {
            this.addNewLinkToPersonToolStripMenuItem,
            this.addNewLinkToSourceToolStripMenuItem,
            this.toolStripMenuItem1,
            this.menuUnlink,
            this.menuEditPerson,
            this.menuGoto});
            this.contextMenu.Name = "contextMenu";
            resources.ApplyResources(this.contextMenu, "contextMenu");
            this.contextMenu.Opening += new CancelEventHandler(this.contextMenu_Opening);
            // 
            // addNewLinkToPersonToolStripMenuItem
            // 
            this.addNewLinkToPersonToolStripMenuItem.Name = "addNewLinkToPersonToolStripMenuItem";
            resources.ApplyResources(this.addNewLinkToPersonToolStripMenuItem, "addNewLinkToPersonToolStripMenuItem");
            this.addNewLinkToPersonToolStripMenuItem.Click += new EventHandler(this.tsbAddPeoplePlaceLink_Click);
            // 
            // addNewLinkToSourceToolStripMenuItem
            // 
            this.addNewLinkToSourceToolStripMenuItem.Name = "addNewLinkToSourceToolStripMenuItem";
            resources.ApplyResources(this.addNewLinkToSourceToolStripMenuItem, "addNewLinkToSourceToolStripMenuItem");
            this.addNewLinkToSourceToolStripMenuItem.Click += new EventHandler(this.tsbAddSourceLink_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // menuUnlink
            // 
            this.menuUnlink.Name = "menuUnlink";
            resources.ApplyResources(this.menuUnlink, "menuUnlink");
            this.menuUnlink.Click += new EventHandler(this.tsbDetach_Click);
            // 
            // menuEditPerson
            // 
            this.menuEditPerson.Name = "menuEditPerson";
            resources.ApplyResources(this.menuEditPerson, "menuEditPerson");
            this.menuEditPerson.Click += new EventHandler(this.menuEditPerson_Click);
            // 
            // menuGoto
            // 
            this.menuGoto.Name = "menuGoto";
            resources.ApplyResources(this.menuGoto, "menuGoto");
            this.menuGoto.Click += new EventHandler(this.lstLinks_DoubleClick);
            // 
            // imageList
            // 
            this.imageList.ColorDepth = ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageList, "imageList");
            this.imageList.TransparentColor = Color.Magenta;
            // 
            // panelWhatToDo
            // 
            this.panelWhatToDo.Controls.Add(this.lblAddTaskTitle);
            this.panelWhatToDo.Controls.Add(this.pictArrow);
            this.panelWhatToDo.Controls.Add(this.lblAddLink);
            resources.ApplyResources(this.panelWhatToDo, "panelWhatToDo");
            this.panelWhatToDo.Name = "panelWhatToDo";
            // 
            // lblAddTaskTitle
            // 
            resources.ApplyResources(this.lblAddTaskTitle, "lblAddTaskTitle");
            this.lblAddTaskTitle.ForeColor = Color.DarkGray;
            this.lblAddTaskTitle.Name = "lblAddTaskTitle";
            // 
            // pictArrow
            // 
            resources.ApplyResources(this.pictArrow, "pictArrow");
            this.pictArrow.Name = "pictArrow";
            this.pictArrow.TabStop = false;
            // 
            // lblAddLink
            // 
            resources.ApplyResources(this.lblAddLink, "lblAddLink");
            this.lblAddLink.Cursor = Cursors.Arrow;
            this.lblAddLink.ForeColor = Color.DarkGray;
            this.lblAddLink.Name = "lblAddLink";
            // 
            // toolStrip
            // 
            this.toolStrip.ClickThrough = true;
            this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new ToolStripItem[] {
            this.tsbAdd,
            this.tsbDetach});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.RenderMode = ToolStripRenderMode.Professional;
            this.toolStrip.SuppressHighlighting = false;
            this.toolStrip.TabStop = true;
            // 
            // tsbAdd
            // 
            this.tsbAdd.DropDownItems.AddRange(new ToolStripItem[] {
            this.linkToPeoplePlaces,
            this.linkToSources});
            resources.ApplyResources(this.tsbAdd, "tsbAdd");
            this.tsbAdd.Name = "tsbAdd";
            this.tsbAdd.DropDownOpening += new EventHandler(this.tsbAdd_DropDownOpening);
            // 
            // linkToPeoplePlaces
            // 
            this.linkToPeoplePlaces.Name = "linkToPeoplePlaces";
            resources.ApplyResources(this.linkToPeoplePlaces, "linkToPeoplePlaces");
            this.linkToPeoplePlaces.Click += new EventHandler(this.tsbAddPeoplePlaceLink_Click);
            // 
            // linkToSources
            // 
            this.linkToSources.Name = "linkToSources";
            resources.ApplyResources(this.linkToSources, "linkToSources");
            this.linkToSources.Click += new EventHandler(this.tsbAddSourceLink_Click);
            // 
            // tsbDetach
            // 
            this.tsbDetach.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbDetach, "tsbDetach");
            this.tsbDetach.Name = "tsbDetach";
            this.tsbDetach.Click += new EventHandler(this.tsbDetach_Click);
            // 
            // MediaDetailsPeoplePlaceView
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.panelWhatToDo);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.lstLinks);
            this.Name = "MediaDetailsPeoplePlaceView";
            resources.ApplyResources(this, "$this");
            this.contextMenu.ResumeLayout(false);
            this.panelWhatToDo.ResumeLayout(false);
            ((ISupportInitialize)(this.pictArrow)).EndInit();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
