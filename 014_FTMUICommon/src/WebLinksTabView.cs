/*
 * Shows the web links owned by the presenter's selected person in a two-column, owner-drawn list,
 * and routes add, edit, delete and open actions from the toolbar, context menu, mouse and keyboard
 * to the injected presenter. The presenter must be set before any handler runs, because every
 * action, the read-only state and RefreshLinks go through it. RefreshLinks rebuilds the list from
 * the presenter's links, sorts it with WebLinksListViewColumnSorter and restores the current
 * selection; EnableLinksControls then syncs button states and the hint panel shown for an empty
 * list. Column clicks change the sorter's column and direction and re-sort in place, and hovering
 * the left icon strip swaps in a button image that opens the link on click.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using FTM.Shared;
using FTM.Shared.Controls;

using TaldaTor.Shared.Interfaces;

using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

using FTM.UI.Common.Properties;

namespace FTM.UI.Common
{
    /// <summary>
    /// This user control is the display pane for web links.
    /// </summary>

    [SmartPart]
    [ToolboxItem(false)]
    public partial class WebLinksTabView : UserControl, IWebLinksTabView
    {
        // The controlers that implement the logic behind this view
        private WebLinksTabViewPresenter viewPresenter = null;

        /// <summary>
        /// Shared with lstLinks as its ListViewItemSorter; its Column and Order decide every Sort()
        /// call in this view.
        /// </summary>
        private WebLinksListViewColumnSorter columnSorter;

        /// <summary>
        /// Last mouse-click position.
        /// </summary>
        private Point lastLocation;
        /// <summary>
        /// Item whose icon was last touched by MouseMove, kept so its icon can be reset to index 0
        /// when the pointer moves to another item or to empty space.
        /// </summary>
        private ListViewItem lviLast;

        #region Public Methods

        /// <summary>
        /// This properties is the key to our implentation of the Model-View-Controller pattern.  It basically
        /// defines which ViewPresenter class will serve as our controller for this view class.
        /// </summary>
        [CreateNew]
        public WebLinksTabViewPresenter Presenter
        {
            // Gives the presenter a back-reference to this view, then disables the whole toolbar
            // and list when the presenter reports read-only.
            set
            {
                this.viewPresenter = value;
                this.viewPresenter.View = this;

                toolStrip.Enabled = (!this.viewPresenter.IsReadOnly);
                lstLinks.Enabled = (!this.viewPresenter.IsReadOnly);
            }
        }

        public WebLinksTabView()
        {
            InitializeComponent();

            // Image order matters: index 0 is the normal link icon and index 1 the hover button
            // icon, matching the ImageIndex values used in RefreshLinks and lstLinks_MouseMove.
            toolStrip.Renderer = new ToolStripProfessionalRenderer(new BottomViewProfessionalColorTable()) { RoundedEdges = false };

            imageList.Images.Add(GlobalResources.rpane_weblinks);
            imageList.Images.Add(GlobalResources.rpane_weblinks_button);

            tsbAdd.Image = GlobalResources.weblink_new;
            tsbEdit.Image = GlobalResources.EditFactPencilIcon;
            tsbDelete.Image = GlobalResources.tb_delete;
            tsbGoto.Image = GlobalResources.rpane_weblinks;

            // The sort column is restored from user settings, but the direction always starts
            // ascending.
            columnSorter = new WebLinksListViewColumnSorter();
            columnSorter.Column = Properties.Settings.Default.LinksSortColumn;
            columnSorter.Order = SortOrder.Ascending;
            lstLinks.ListViewItemSorter = columnSorter;

            SetDisplayColors();
        }

        public void DisplayLinks(IWebLinkContainer container)
        {
            // Column widths are recomputed after the presenter takes the new container.
            this.viewPresenter.UpdateWebLinks(container);
            SetColumnWidths();
        }

        public void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info)
        {
            // Colors are only reapplied when the general-options flag is among the changed
            // settings; the read-only state below is re-evaluated on every change.
            if ((info & ProgramSettingsInfoChanged.SettingsChanged.GeneralOptions) != 0)
            {
                SetDisplayColors();
            }

            toolStrip.Enabled = (!this.viewPresenter.IsReadOnly);
            lstLinks.Enabled = (!this.viewPresenter.IsReadOnly);
        }

        public void RefreshLinks()
        {
            // BeginUpdate/EndUpdate keep the clear, refill, sort and resize from repainting the
            // list item by item.
            lstLinks.BeginUpdate();

            // clear out the listview
            lstLinks.Items.Clear();

            if (this.viewPresenter.HasWebLinks)
            {
                foreach (IWebLink weblink in this.viewPresenter.WebLinks)
                {
                    // Only links whose owner is the selected person are listed; a link that is not
                    // IOwned has a null owner, so it appears only when no person is selected.
                    if ((weblink != null) && ((weblink as IOwned)?.Owner == this.viewPresenter.SelectedPerson))
                    {
                        ListViewItem lvi = new ListViewItem(new string[] { weblink.Name, weblink.URL });

                        lvi.ImageIndex = 0;
                        lvi.Tag = weblink;

                        this.lstLinks.Items.Add(lvi);
                    }
                }

                // Sorts with columnSorter before choosing a selection, so the fallback Items[0] is
                // the first link in sorted order.
                this.lstLinks.Sort();

                // Make sure a link is selected
                if (lstLinks.Items.Count > 0)
                {
                    ListViewItem lvi = this.lstLinks.Items[0];

                    // Reselects the presenter's current link by ID; if it is no longer in the
                    // list, the first item is selected instead.
                    if (this.viewPresenter.CurrentWebLink != null)
                    {
                        lvi = FindLinksInList(this.viewPresenter.CurrentWebLink);
                        if (lvi == null)
                            lvi = this.lstLinks.Items[0];
                    }

                    SelectListItem(lvi);
                }
            }

            lstLinks.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            // Widens the name column for the icon that DrawListSubItem draws before the text plus
            // its 4-pixel inset; with a 16-pixel image the column grows by 20 pixels.
            colLinkName.Width += this.imageList.ImageSize.Width + 4;

            lstLinks.EndUpdate();
            lstLinks.Focus();

            EnableLinksControls();
        }

        protected override void OnLoad(EventArgs args)
        {
            // Sets button states and the empty-list hint before the first display, when no
            // selection exists yet.
            EnableLinksControls();

            base.OnLoad(args);
        }

        protected override void OnSizeChanged(EventArgs args)
        {
            base.OnSizeChanged(args);
            LoadColumnWidths();
        }

        protected override void Dispose(bool disposing)
        {
            // The presenter is disposed together with this view and the field cleared, so later
            // calls through viewPresenter will fail.
            if (disposing)
            {
                if (this.viewPresenter != null)
                {
                    this.viewPresenter.Dispose();
                    this.viewPresenter = null;
                }

                if (components != null)
                {
                    components.Dispose();
                    components = null;
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Matches by ID rather than by reference, so a link object reloaded with the same ID is
        /// still found; returns null when none matches. Relies on every item's Tag holding an
        /// IWebLink, as RefreshLinks sets.
        /// </summary>
        private ListViewItem FindLinksInList(IWebLink webLink)
        {
            foreach (ListViewItem lvi in lstLinks.Items)
            {
                if ((lvi.Tag as IWebLink).ID == webLink.ID)
                    return lvi;
            }

            return null;
        }

        /// <summary>
        /// Null is ignored; otherwise the item is selected, given focus and scrolled into view.
        /// </summary>
        private void SelectListItem(ListViewItem lvi)
        {
            if (lvi != null)
            {
                lvi.Selected = true;
                lvi.Focused = true;
                lvi.EnsureVisible();
            }
        }

        /// <summary>
        /// Edit, delete and go-to need a selected item, while add is left untouched; the hint panel
        /// shows only when the list is empty.
        /// </summary>
        private void EnableLinksControls()
        {
            bool hasLinks = (0 < lstLinks.Items.Count);
            bool selectedLinks = (0 < lstLinks.SelectedItems.Count);

            menuEditLink.Enabled = tsbEdit.Enabled = selectedLinks;
            menuDeleteLink.Enabled = tsbDelete.Enabled = selectedLinks;
            menuGotoLink.Enabled = tsbGoto.Enabled = selectedLinks;

            panelWhatToDo.Visible = !hasLinks;
        }

        private void SetDisplayColors()
        {
            lstLinks.BackColor = SystemColors.Window;
            // Colors come from the shared program settings; invalidating the toolbar makes its
            // renderer repaint with them.
            panelWhatToDo.BackColor = FTM.Shared.Settings.Default.ControlLightColor;
            lblAddLinksTitle.ForeColor = FTM.Shared.Settings.Default.ControlTextSoft;
            lblAddTask.ForeColor = FTM.Shared.Settings.Default.ControlTextSoft;
            toolStrip.Invalidate();
        }

        private void SaveColumnWidths()
        {
        }

        private void LoadColumnWidths()
        {
        }

        #endregion

        #region Toolbar Events

        private void tsbAdd_Click(object sender, EventArgs e)
        {
            if (!this.viewPresenter.IsReadOnly)
            {
                this.viewPresenter.CreateWebLink();
            }
        }

        private void tsbEdit_Click(object sender, EventArgs e)
        {
            // MultiSelect is off, so the first selected item is the only one.
            if ((!this.viewPresenter.IsReadOnly) && (0 < lstLinks.SelectedItems.Count))
            {
                this.viewPresenter.EditWebLink(lstLinks.SelectedItems[0].Tag as IWebLink);
            }
        }

        private void tsbDelete_Click(object sender, EventArgs e)
        {
            if ((!this.viewPresenter.IsReadOnly) && (0 < lstLinks.SelectedItems.Count))
            {
                IWebLink wl = lstLinks.SelectedItems[0].Tag as IWebLink;
                if (wl != null)
                {
                    // The link's name is formatted into the confirmation text, and only a Yes
                    // answer removes it.
                    string msg = String.Format(GlobalStrings.DeleteWebLinkConfirmation, wl.Name);

                    if (MessageBox.Show(msg, GlobalStrings.DeleteWebLinkTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                        == DialogResult.Yes)
                    {
                        this.viewPresenter.RemoveWebLink(wl);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike add, edit and delete, this path is not gated on read-only.
        /// </summary>
        private void tsbGoto_Click(object sender, EventArgs e)
        {
            if (0 < lstLinks.SelectedItems.Count)
            {
                this.viewPresenter.GotoWebLink(lstLinks.SelectedItems[0].Tag as IWebLink);
            }
        }

        #endregion

        #region listview events

        private void lstLinks_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (!this.viewPresenter.IsReadOnly)
            {
                IWebLink selectedWebLink = null;

                // Save the currently selected web link
                if (lstLinks.SelectedItems.Count != 0)
                    selectedWebLink = lstLinks.SelectedItems[0].Tag as IWebLink;

                // Clicking the current sort column flips its direction; clicking another column
                // sorts by it ascending. For example, Name ascending becomes Name descending,
                // while a click on the address column gives address ascending.
                if (e.Column == columnSorter.Column)
                {
                    if (columnSorter.Order == SortOrder.Ascending)
                        columnSorter.Order = SortOrder.Descending;
                    else
                        columnSorter.Order = SortOrder.Ascending;
                }
                else
                {
                    columnSorter.Column = e.Column;
                    columnSorter.Order = SortOrder.Ascending;
                }

                this.lstLinks.BeginUpdate();

                // Sorting moves items, so the link selected before the click is found again by ID
                // and kept selected and visible.
                this.lstLinks.Sort();

                // Make sure selected item stays in focus and stays in view
                if (selectedWebLink != null)
                {
                    ListViewItem lvi = FindLinksInList(selectedWebLink);
                    if (lvi != null)
                        SelectListItem(lvi);
                }

                this.lstLinks.EndUpdate();
            }
        }

        private void lstLinks_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableLinksControls();
        }

        private void lstLinks_MouseClick(object sender, MouseEventArgs e)
        {
            this.lastLocation = e.Location;

            // A click within the icon strip at the row's left edge opens the link directly instead
            // of only selecting the row.
            if (e.Location.X <= imageList.ImageSize.Width)
            {
                ListViewItem lvi = lstLinks.GetItemAt(e.Location.X, e.Location.Y);

                if (lvi != null)
                {
                    this.viewPresenter.GotoWebLink(lvi.Tag as IWebLink);
                }
            }
        }

        private void lstLinks_MouseMove(object sender, MouseEventArgs e)
        {
            ListViewItem lvi = lstLinks.GetItemAt(e.Location.X, e.Location.Y);

            // Over the icon strip of an item the hover image (index 1) and a hand cursor are
            // shown; elsewhere the item reverts to index 0.
            if ((e.Location.X <= imageList.ImageSize.Width) && (lvi != null))
            {
                lvi.ImageIndex = 1;
                lstLinks.Cursor = Cursors.Hand;
            }
            else
            {
                if (lvi != null)
                {
                    lvi.ImageIndex = 0;
                }
                lstLinks.Cursor = Cursors.Default;
            }

            // Resets the previous item's icon when the pointer leaves it for another item or for
            // empty space, so at most one row shows the hover image.
            if ((lviLast != null) && (lvi != lviLast))
            {
                lviLast.ImageIndex = 0;
            }
            lviLast = lvi;
        }

        private void lstLinks_DoubleClick(object sender, EventArgs e)
        {
            tsbEdit_Click(sender, e);
        }

        private void lstLinks_KeyDown(object sender, KeyEventArgs e)
        {
            // Return follows the double-click path and so edits the selected link; the null event
            // arguments are not read on that path.
            if (e.KeyCode == Keys.Return)
            {
                lstLinks_DoubleClick(this, null);
            }
        }

        private void lstLinks_KeyUp(object sender, KeyEventArgs e)
        {
            // Delete goes through the same confirmation as the toolbar button.
            if (e.KeyCode == Keys.Delete)
            {
                tsbDelete_Click(this, null);
            }
        }

        private void lstLinks_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            // Only acts once the list's handle exists, so width changes made while the control is
            // being built are ignored.
            if (lstLinks.Created)
                SaveColumnWidths();
        }

        private void lstLinks_DrawListSubItem(object sender, DrawThemedListViewSubItemEventArgs e)
        {
            // Text in every column is inset 4 pixels from the cell's left edge.
            Rectangle rText = e.Bounds;
            rText.X += 4;

            Rectangle rBkgnd = e.Bounds;

            // The name column is found by its display index, so the icon is drawn in whichever
            // position that column is shown.
            if (e.ColumnIndex == this.colLinkName.DisplayIndex)
            {
                if (0 <= e.Item.ImageIndex)
                {
                    Rectangle r = rText;
                    r.Width = imageList.ImageSize.Width;
                    r.Height = imageList.ImageSize.Height;
                    // With large fonts the icon is nudged down 2 pixels.
                    r.Y += FTM.Shared.Settings.Default.LargeFonts ? 2 : 0;

                    this.lstLinks.DrawImage(e.Graphics, r, e.BackColor, imageList.Images[e.Item.ImageIndex],e.Item.Selected);
                }

                rText.X += imageList.ImageSize.Width;
                // Text moves right past the icon and loses the icon width plus 4 pixels of width,
                // and the background then starts one pixel right of the text, so filling it does
                // not paint over the icon.
                rText.Width -= imageList.ImageSize.Width + 4;

                rBkgnd = rText;
                rBkgnd.X += 1;
                rBkgnd.Width -= 1;
            }

            this.lstLinks.FillRectangle(e.Graphics, rBkgnd, e.BackColor);

            this.lstLinks.DrawText(e.Graphics, rText, e.ForeColor, e.SubItem.Text);
        }

        private void lblAddLinksTitle_Click(object sender, EventArgs e)
        {
            lstLinks.Focus();
        }

        private void lstLinks_SizeChanged(object sender, EventArgs e)
        {
            SetColumnWidths();
        }
        #endregion

        /// <summary>
        /// Splits the width left after a vertical scroll bar between name and address by band. For
        /// example, a 420-pixel list with a 17-pixel scroll bar leaves 403, which falls in the 300
        /// to 499 band and gives 161 and 241 pixels after truncation.
        /// </summary>
        private void SetColumnWidths()
        {
            // Set the column widths of the items in the pane
            if (this.lstLinks.Columns == null || this.lstLinks.Columns.Count < 2)
                return;

            int width = this.lstLinks.Width - SystemInformation.VerticalScrollBarWidth;
            if (width < 300)
            {
                this.lstLinks.Columns[0].Width = (int)(width * 0.50);
                this.lstLinks.Columns[1].Width = (int)(width * 0.50);
            }
            else if (width < 500)
            {
                this.lstLinks.Columns[0].Width = (int)(width * 0.40);
                this.lstLinks.Columns[1].Width = (int)(width * 0.60);
            }
            else
            {
                this.lstLinks.Columns[0].Width = (int)(width * 0.30);
                this.lstLinks.Columns[1].Width = (int)(width * 0.70);
            }
        }

        private void contextMenu_Opening(object sender, CancelEventArgs e)
        {
            // Menu states are recomputed each time the menu opens and, unlike EnableLinksControls,
            // also depend on read-only, so every menu item is disabled in read-only mode.
            bool selectedLinks = (0 < lstLinks.SelectedIndices.Count);

            menuAddLink.Enabled = !this.viewPresenter.IsReadOnly;
            menuEditLink.Enabled = (!this.viewPresenter.IsReadOnly) & selectedLinks;
            menuDeleteLink.Enabled = (!this.viewPresenter.IsReadOnly) & selectedLinks;
            menuGotoLink.Enabled = (!this.viewPresenter.IsReadOnly) & selectedLinks;
        }
    }


    /// <summary>
    /// Implements the ListViewItemSorter interface for a ListView control
    /// so it can sort as we please.
    /// </summary>

    public class WebLinksListViewColumnSorter : IComparer
    {
        #region Public Methods

        /// <summary>
        /// 0 sorts by name and 1 by address; any other value makes all items compare equal.
        /// </summary>
        public int Column { get; set; }
        public SortOrder Order { get; set; }

        /// <summary>
        /// Order None is treated like ascending by Compare, since only Descending flips the result.
        /// </summary>
        public WebLinksListViewColumnSorter()
        {
            Column = 0;
            Order = SortOrder.None;
        }

        /// <summary>
        /// Compares two items in a Listview, returning an value indicating which should
        /// be sorted first.
        /// </summary>
        /// <param name="x">Item x in the comparison</param>
        /// <param name="y">Item y in the comparison</param>
        /// <returns>
        /// -1  if x is to be sorted before y
        ///  0  if x and y are equal
        ///  1  if x is to be sorted after y
        /// </returns>
        public int Compare(object x, object y)
        {
            // Just in case...
            if ((x == null) || (y == null))
                return 0;

            // Both items are expected to be ListViewItems whose Tag holds an IWebLink, as
            // RefreshLinks sets; items with a null Tag compare equal to everything.
            IWebLink xWebLink = (x as ListViewItem).Tag as IWebLink;
            IWebLink yWebLink = (y as ListViewItem).Tag as IWebLink;

            // Just in case...
            if ((xWebLink == null) || (yWebLink == null))
                return 0;

            SortOrder order = this.Order;
            int compareResult =0;

            switch (this.Column)
            {
                case 0: // Name
                    // String.Compare is culture-sensitive and places a null string before any
                    // non-null one.
                    compareResult = String.Compare(xWebLink.Name, yWebLink.Name);
                    break;
                case 1:
                    compareResult = String.Compare(xWebLink.URL, yWebLink.URL);
                    break;
            }

            // Adjust for descending order
            compareResult *= ((order == SortOrder.Descending)
                                ? -1 : 1);

            // For example, names "Alpha" and "Beta" give a negative result, so Alpha comes first;
            // in descending order the sign flips and Beta comes first.
            return compareResult;
        }
        #endregion

    }
}
