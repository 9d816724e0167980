/*
 * Shows, in a virtual owner-drawn list, the people and facts tied to the selected source by
 * citations, building each row on demand from the presenter's Evidences sequence of (person, fact,
 * citation) tuples by row index. The presenter is injected through the Presenter setter, which
 * hands this view back to it; the presenter then calls RefreshLinksList, InvalidateLinksList and
 * the loading-message methods, possibly from other threads. Toolbar buttons, context menu items
 * and the Enter and Delete keys share handlers that look up the selected row's tuple and ask the
 * presenter to link, unlink, rate, edit or go to the person. The rating cell holds a digit
 * followed by a Boolean word, which the draw handler turns into stars. The presenter's read-only
 * state disables the toolbar and some menu items.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

using FTM.Shared;
using FTM.Shared.Controls;

using FTM.Data;

using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;

using FTM.UI.Common;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using static FTM.Shared.Utils;
using FTM.Shared.Controls.ImageProcessing;

using TaldaTor.Shared;
using System.Drawing;

namespace FTM.UI.SourceModule
{
    [ToolboxItem(false)]
    [SmartPart]
    public partial class SourcesPeoplePlaceView : System.Windows.Forms.UserControl, ISourcesPeoplePlaceView
    {
        /// <summary>
        /// Null until the Presenter setter runs; every handler below dereferences it, and Dispose
        /// disposes it.
        /// </summary>
        private SourcesPeoplePlaceViewPresenter _presenter;

        /// <summary>
        /// Raised at the end of each list rebuild with the row count (VirtualListSize), published
        /// globally through the event broker.
        /// </summary>
        [EventPublication("SourceLinksUpdateCompleted", PublicationScope.Global)]
        public event EventHandler<FTM.Shared.EventArgs<int>> SourceLinksUpdateFinished;

        /// <summary>
        /// Both delegates wrap parameterless methods so BeginInvoke can run them on the UI thread.
        /// </summary>
        public delegate void InvalidateLinksListCallback();
        public delegate void RefreshLinksListCallback();

        public SourcesPeoplePlaceView()
        {
            this.InitializeComponent();

            // The renderer uses a custom color table and square edges for the toolbar in place of
            // the designer's default renderer.
            ToolStripProfessionalRenderer renderer = new ToolStripProfessionalRenderer(
                new BottomViewProfessionalColorTable());
            renderer.RoundedEdges = false;
            this.toolStrip.Renderer = renderer;

            this.lstLinks.BackColor = Shared.Settings.Default.ControlLightLightColor;
            this.tsbAdd.Image = Shared.GlobalResources.rpane_links;
            this.tsbDelete.Image = Shared.GlobalResources.unlink;
            this.tsbRate.Image = Shared.GlobalResources.RateArtifactStandardized;
            this.pictArrow.Image = Shared.GlobalResources.point_to_add_arrow;
            this.pictLoading.Image = Shared.GlobalResources.loading_spinner;

            // The help panel starts visible and stays so until UpdateLinksList finds at least one
            // evidence row.
            this.panelWhatToDo.Visible = true;

            // RetrieveVirtualItem looks these images up by key with IndexOfKey, so the key strings
            // here and there must match.
            this.imageList.Images.Add("person_male", Shared.GlobalResources.person_male_small);
            this.imageList.Images.Add("person_female", Shared.GlobalResources.person_female_small);
            this.imageList.Images.Add("person_fact_male", Shared.GlobalResources.person_fact_male_small);
            this.imageList.Images.Add("person_fact_female", Shared.GlobalResources.person_fact_female_small);
            this.imageList.Images.Add("place", Shared.GlobalResources.place_small);
            this.imageList.Images.Add("place_fact", Shared.GlobalResources.place_small);
            this.imageList.Images.Add("source", Shared.GlobalResources.source_small);

            // Keeping the bare header in Tag lets each rebuild write "Tag: count" afresh;
            // appending to Text instead would stack counts, for example "Person: 3: 4".
            this.lstLinks.Columns[0].Tag = this.lstLinks.Columns[0].Text; //Used to build column title with a count below
        }

        /// <summary>
        /// The CreateNew attribute makes the object builder construct a new presenter and pass it
        /// through this setter.
        /// </summary>
        [CreateNew]
        public SourcesPeoplePlaceViewPresenter Presenter
        {
            set
            {
                this._presenter = value;

                // The back reference must be set before the presenter can call any view method.
                this._presenter.View = this;

                if (this._presenter.IsReadOnly())
                {
                    this.toolStrip.Enabled = false;
                }
                else
                {
                    this.toolStrip.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Settings may change the read-only state, so the toolbar's enabled state is computed
        /// again from the presenter.
        /// </summary>
        void ISourcesPeoplePlaceView.PreferencesChanged(SettingsChanged info)
        {
            if (this._presenter.IsReadOnly())
            {
                this.toolStrip.Enabled = false;
            }
            else
            {
                this.toolStrip.Enabled = true;
            }
        }

        /// <summary>
        /// Does nothing for a null person or an empty list.
        /// </summary>
        void ISourcesPeoplePlaceView.SelectPerson(IPerson person)
        {
            if (this.lstLinks.Items.Count != 0)
            {
                if(person != null)
                {
                    for (int i = 0; i < this.lstLinks.Items.Count; i++)
                    {
                        // The bound check guards against rows that no longer have a matching tuple
                        // in Evidences.
                        if (i < this._presenter.Evidences.Count() && 
                            this._presenter.Evidences.ElementAt(i).Item1.ID == person.ID)
                        {
                            // With MultiSelect off, if several rows share the person, the last
                            // matching row ends up selected and focused.
                            this.lstLinks.Items[i].Selected = true;
                            this.lstLinks.FocusedItem = this.lstLinks.Items[i];
                            this.lstLinks.Items[i].EnsureVisible();
                        }
                    }

                }
            }
        }

        #region Private Support Methods

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            SetColumnWidths();
        }

        private void SetColumnWidths()
        {
            // The fact column takes the leftover width but never less than the link column; for
            // example a 600 wide list with 150 link, 80 rating and a 17 scrollbar gives
            // 600-150-80-17-4 = 349.
            this.colFact.Width = Math.Max(this.colLink.Width, this.lstLinks.Width -
                this.colLink.Width - this.colRating.Width - SystemInformation.VerticalScrollBarWidth - 4);
        }

        #endregion

        #region Links ListView Management

        /// <summary>
        /// BeginInvoke queues the rebuild and returns at once, so from a worker thread the list may
        /// not yet be rebuilt when this returns.
        /// </summary>
        public void RefreshLinksList()
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new RefreshLinksListCallback(UpdateLinksList));
            }
            else
            {
                UpdateLinksList();
            }
        }

        /// <summary>
        /// Runs on the UI thread; rebuilds the list from the presenter's current Evidences.
        /// </summary>
        private void UpdateLinksList()
        {
            this.lstLinks.BeginUpdate();
            this.lstLinks.Items.Clear();
            // Resetting the virtual size to zero makes the list fetch every row again through
            // RetrieveVirtualItem after the new size is set.
            this.lstLinks.VirtualListSize = 0;

            // A null or empty Evidences leaves zero rows and shows the help panel instead.
            if(this._presenter.Evidences == null ||
                this._presenter.Evidences.Count() == 0)
            {
                this.panelWhatToDo.Visible = true;
            }
            else
            {
                // Any exception from setting the size is swallowed.
                try
                {
                    this.lstLinks.VirtualListSize = this._presenter.Evidences.Count();
                }
                catch(Exception)
                {
                }

                this.panelWhatToDo.Visible = false;

                // Selecting and focusing the first row gives the toolbar and menu a target
                // straight away.
                this.lstLinks.Items[0].Selected = true;
                this.lstLinks.FocusedItem = this.lstLinks.Items[0];

            }

            // The count sent is the virtual size, 0 when there are no evidences.
            SourceLinksUpdateFinished?.Invoke(this, new FTM.Shared.EventArgs<int>(
                this.lstLinks.VirtualListSize));

            // Adding a link needs a selected source.
            this.tsbAdd.Enabled = (this._presenter.SelectedSource != null);

            // Delete and rate are turned off first and turned back on only when Evidences has
            // rows.
            this.tsbDelete.Enabled = this.tsbRate.Enabled = false;

            if (this._presenter.Evidences != null)
            {
                this.tsbDelete.Enabled = this._presenter.Evidences.Count() != 0;
                this.tsbRate.Enabled = this._presenter.Evidences.Count() != 0;
            }

            // Add the item count to the title of the column
            this.lstLinks.Columns[0].Text = lstLinks.Columns[0].Tag.ToString() + ": " +
                this.lstLinks.Items.Count.ToString();

            // Closes the BeginUpdate at the top so the list repaints once.
            this.lstLinks.EndUpdate();
            // Hides the spinner and shows the list again after every rebuild.
            HideLoadingMessage();
        }

        /// <summary>
        /// Forces a repaint without changing the row count, so the owner-draw handlers run again on
        /// current data.
        /// </summary>
        public void InvalidateLinksList()
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new InvalidateLinksListCallback(InvalidateLinksListUI));
            }
            else
            {
                InvalidateLinksListUI();
            }
        }

        private void InvalidateLinksListUI()
        {
            this.lstLinks.Invalidate();
        }

        /// <summary>
        /// Invoke runs synchronously on the UI thread, blocking the caller until the controls are
        /// updated.
        /// </summary>
        private void HideLoadingMessage()
        {
            this.Invoke(new System.Action(() =>
            {
                this.pictLoading.Visible = false;
                this.lblLoading.Visible = false;

                this.lstLinks.Visible = true;
            }));
        }

        /// <summary>
        /// Hides the list and shows the spinner and label until HideLoadingMessage is called, which
        /// UpdateLinksList does at its end.
        /// </summary>
        public void ShowLoadingMessage()
        {
            this.Invoke(new System.Action(() =>
            {
                this.pictLoading.Visible = true;
                this.lblLoading.Visible = true;

                this.lstLinks.Visible = false;
            }));
        }

        #endregion

        #region Link Management

        /// <summary>
        /// Shared with the context menu's add item.
        /// </summary>
        private void tsbAdd_Click(object sender, EventArgs e)
        {
            this._presenter.LinkSourceToPerson();
        }

        /// <summary>
        /// Shared with the unlink menu item and the Delete key; asks for confirmation before the
        /// presenter removes the link.
        /// </summary>
        private void tsbDelete_Click(object sender, EventArgs e)
        {
            // The default format is cloned so clearing the flag does not change the shared
            // default.
            CitationFormatInfo citationFormat =
                (CitationFormatInfo)CitationFormatInfo.Default.Clone();
            citationFormat.Options &= ~RtfFormatInfo.FormatOptions.NoEmbellishments;

            // Nothing happens when no row is selected.
            if (this.lstLinks.SelectedIndices.Count != 0)
            {
                Tuple<IPerson, IFact, ICitation> item = this._presenter.Evidences.ElementAt(
                    this.lstLinks.SelectedIndices[0]);

                string sourceText = item.Item3.ToString(citationFormat);

                // Long citations are cut for the dialog; a 1500 character text shows its first
                // 1000 characters followed by "...".
                if (sourceText.Length > 1000)
                {
                    sourceText = sourceText.Substring(0, 1000) + "...";
                }

                // Format arguments are the citation text after two carriage returns, the fact type
                // and the person's text.
                if (DialogResult.Yes == MessageBox.Show(string.Format(
                    GlobalStrings.DeleteSourceLinkConfirmation,
                    "\r" + "\r" + sourceText,
                    item.Item2.Type.ToString(),
                    item.Item1.ToString()),
                    GlobalStrings.UnlinkSourcePersonPlaceTitle,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    // The fact is passed as a citation container; the as cast yields null when the
                    // fact does not implement it.
                    this._presenter.DeleteSourceLink(item.Item2 as ICitationContainer, item.Item3);
                }
            }
        }

        #region tsbRate_Click()
        /// <summary>
        /// Shared with the rate menu item; opens the rating dialog for the selected row's citation
        /// and updates the row's star text.
        /// </summary>
        private void tsbRate_Click(object sender, EventArgs e)
        {
            if (this.lstLinks.SelectedIndices.Count != 0)
            {
                Tuple<IPerson, IFact, ICitation> item = this._presenter.Evidences.ElementAt(
                    this.lstLinks.SelectedIndices[0]);

                if (item.Item3 != null)
                {
                    // When the citation is not IEvidence, the dialog starts from a fresh
                    // EvidenceData with no copied values.
                    IEvidence source = item.Item3 as IEvidence;

                    EvidenceData evidence = new EvidenceData();
                    if (source != null)
                    {
                        evidence.Calculated = source.Calculated;
                        evidence.Clear = source.Clear;
                        evidence.Direct = source.Direct;
                        evidence.Justification = source.Justification;
                        evidence.Original = source.Original;
                        evidence.Primary = source.Primary;
                        evidence.Score = source.Score;
                        evidence.Footnote = item.Item3.ToString();
                    }

                    InstrumentationTracer.TraceEvent(TraceEventType.Information, 4, "Sources.RateCitation");
                    // Passed by ref so the presenter can hand back the rated values, which are
                    // read below.
                    this._presenter.RateDialog(ref evidence, item);

                    try
                    {
                        if (this.lstLinks.SelectedIndices[0] > -1 && this.lstLinks.Items[this.lstLinks.SelectedIndices[0]].SubItems[2] != null) //source
                        {
                            // Writes the same "ScoreCalculated" text that DrawSubItem parses, for
                            // example score 3 and calculated true give "3True".
                            this.lstLinks.Items[this.lstLinks.SelectedIndices[0]].SubItems[2].Text = evidence.Score.ToString() + evidence.Calculated.ToString(); //source
                        }
                        else //person
                        {
                            this.lstLinks.Items[0].SubItems[2].Text = evidence.Score.ToString() + evidence.Calculated.ToString();
                        }
                    }
                    catch (NullReferenceException)
                    {

                    }
                }
            }
        }
        #endregion

        #region lstLinks_SelectedIndexChanged()
        /// <summary>
        /// Delete and rate are only usable while a row is selected.
        /// </summary>
        private void lstLinks_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.tsbDelete.Enabled = (this.lstLinks.SelectedIndices.Count > 0);
            this.tsbRate.Enabled = (this.lstLinks.SelectedIndices.Count > 0);
        }
        #endregion

        #region lstLinks_RetrieveVirtualItem()
        /// <summary>
        /// Builds each row on demand from Evidences[e.ItemIndex]; a row past the end of Evidences
        /// keeps empty text and the default rating.
        /// </summary>
        private void lstLinks_RetrieveVirtualItem(object sender,
            RetrieveVirtualItemEventArgs e)
        {
            ListViewItem lvi = new ListViewItem(new string[3] { "", "", "" });
            // The default keeps every rating cell parseable by DrawSubItem even when no evidence
            // data exists.
            lvi.SubItems[this.colRating.Index].Text = "0False"; //0 is the # of stars to fill in. False selects the blue star image

            if (this._presenter.Evidences.Count() > e.ItemIndex)
            {
                Tuple<IPerson, IFact, ICitation> evidence =
                    this._presenter.Evidences.ElementAt(e.ItemIndex);

                lvi.SubItems[this.colLink.Index].Text = evidence.Item1.Name.ToString("R");

                // The fact column is filled only when both fact and citation exist, as "Type:
                // fact".
                if(evidence.Item2 != null && evidence.Item3 != null)
                {
                    lvi.SubItems[this.colFact.Index].Text = String.Format("{0}: {1}",
                        evidence.Item2.Type, evidence.Item2);
                }

                if (evidence.Item3 is IEvidence)
                {
                    IEvidence citation = evidence.Item3 as IEvidence;

                    // For example score 2 with calculated false gives "2False", drawn as two
                    // filled blue stars.
                    lvi.SubItems[this.colRating.Index].Text = citation.Score.ToString() +
                        citation.Calculated.ToString(); //0 indicates number of stars to fill in
                }

                // The tag keeps the whole tuple with the row.
                lvi.Tag = evidence;

                // Any sex other than Male gets the female icon.
                if (evidence.Item1.Sex == Sex.Male)
                {
                    lvi.ImageIndex = this.imageList.Images.IndexOfKey("person_fact_male");
                }
                else
                {
                    lvi.ImageIndex = this.imageList.Images.IndexOfKey("person_fact_female");
                }
            }

            e.Item = lvi;
        }
        #endregion

        /// <summary>
        /// Shared with the go-to menu item and the Enter key; the range check skips indexes that no
        /// longer match a tuple.
        /// </summary>
        private void lstLinks_DoubleClick(object sender, EventArgs e)
        {
            if (this.lstLinks.SelectedIndices.Count != 0)
            {
                int index = this.lstLinks.SelectedIndices[0];

                if (index < this._presenter.Evidences.Count() && index >= 0)
                {
                    Tuple<IPerson, IFact, ICitation> item = this._presenter.Evidences.ElementAt(
                        index);

                    this._presenter.GotoLinkedPerson(
                        item.Item1, item.Item2);
                }
            } 
        }

        #region Enter/Delete Keys Pressed
        /// <summary>
        /// Enter acts like a double click; the handler does not read its EventArgs, so null is
        /// passed.
        /// </summary>
        private void lstLinks_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.lstLinks_DoubleClick(this, null);
            }
        }

        /// <summary>
        /// Delete is handled on key up and runs the same confirmation path as the unlink button.
        /// </summary>
        private void lstLinks_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                this.tsbDelete_Click(this, null);
            }
        }
        #endregion

        #endregion

        #region Owner Draw
        /// <summary>
        /// Headers keep system drawing; only the rows are custom drawn.
        /// </summary>
        private void lstLinks_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
        }

        /// <summary>
        /// Custom-draws selected link and fact cells and every rating cell; everything else falls
        /// back to default drawing at the end.
        /// </summary>
        private void lstLinks_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            // A cell counts as selected only when both the draw state and the item itself say so.
            bool isSelected = ((e.ItemState & ListViewItemStates.Selected) == ListViewItemStates.Selected) && 
                e.Item.Selected;
            Color backColor = this.BackColor;
            Color foreColor = this.ForeColor;

            // A focused item, or a stateless one while the list has focus, gets the highlight;
            // color scheme 0 uses the application's own colors, any other uses system colors.
            if ((e.ItemState & ListViewItemStates.Focused) == ListViewItemStates.Focused ||
                (e.ItemState == 0 && this.lstLinks.Focused))
            {
                if (Shared.Settings.Default.ColorScheme == 0)
                {
                    backColor = Shared.Settings.Default.ControlDarkDarkColor;
                    foreColor = Shared.Settings.Default.HighlightTextColor;
                }
                else
                {
                    backColor = SystemColors.Highlight;
                    foreColor = SystemColors.HighlightText;
                }
            }
            else if (e.Item.Focused)
            {
                // A focused item without the focused state gets a half-transparent dark background
                // (alpha 128).
                backColor = Color.FromArgb(128, Shared.Settings.Default.ControlDarkColor);
            }

            if (this.colLink.Index == e.ColumnIndex)
            {
                if (isSelected)
                {
                    Rectangle imageRegion = e.Bounds;
                    imageRegion.Width = this.lstLinks.SmallImageList.ImageSize.Width;
                    imageRegion.Height = this.lstLinks.SmallImageList.ImageSize.Height;
                    imageRegion.X += 4;

                    // If fonts are to be enlarged, align the item image more towards
                    // top of the row.
                    imageRegion.Y = imageRegion.Y + (Shared.Settings.Default.LargeFonts ? 2 : 0);

                    if (e.Item.ImageIndex >= 0)
                    {
                        this.DrawImage(e.Graphics, imageRegion, backColor, 
                            this.lstLinks.SmallImageList.Images[e.Item.ImageIndex],
                            e.Item.Selected);
                    }

                    // With bounds starting at X 0 and a 16 wide icon, the icon sits at X 4 and the
                    // text area starts at X 20.
                    Rectangle textRegion = e.Bounds;
                    textRegion.X += imageRegion.X + imageRegion.Width;
                    textRegion.Width -= textRegion.X;

                    this.FillRectangle(e.Graphics, textRegion, backColor);

                    // The fill covers the full remaining width while the text region is kept 14
                    // narrower.
                    textRegion = e.Bounds;
                    textRegion.X += imageRegion.X + imageRegion.Width;
                    textRegion.Width -= 14;

                    this.DrawText(e.Graphics, textRegion, foreColor, e.Item.Text);
                }
            }
            else if (this.colFact.Index == e.ColumnIndex)
            {
                if (isSelected)
                {
                    Rectangle textRegion = e.Bounds;
                    textRegion.X += 4;

                    this.FillRectangle(e.Graphics, e.Bounds, backColor);

                    this.DrawText(e.Graphics, textRegion, foreColor, e.SubItem.Text);
                }
            }
            else if (this.colRating.Index == e.ColumnIndex)
            {
                // Only the first character is read as the count of filled stars, and the rest must
                // parse as a Boolean; "3True" gives three gold stars.
                int rating = Int32.Parse(e.SubItem.Text.Substring(0, 1));
                bool isGold = Boolean.Parse(e.SubItem.Text.Substring(1));
                Image starEmpty = GlobalResources.star_empty_small;
                Image starFilled = isGold ? GlobalResources.star_gold_small :
                    GlobalResources.star_blue_small;

                // The background is filled only for selected rows; other rows keep the default
                // background under the stars.
                if (e.Item.Selected)
                {
                    using (SolidBrush backgroundBrush = new SolidBrush(backColor))
                    {
                        e.Graphics.FillRectangle(backgroundBrush, e.Bounds);
                    }
                }

                Rectangle starRect = e.Bounds;
                // The stars are centered vertically; a row 20 high with 12 high stars starts them
                // 4 below the top.
                starRect.Y = starRect.Y + (int)((starRect.Height - starEmpty.Height) / 2.0);
                starRect.Width = starEmpty.Width;
                starRect.Height = starEmpty.Height;

                // Draw the stars in the list view. 
                // The larger value of rating is, the more stars in the cell should be filled in
                for (int i = 1; i <= 4; i++)
                {
                    if (rating >= i)
                    {
                        e.Graphics.DrawImage(starFilled, starRect);
                    }
                    else
                    {
                        e.Graphics.DrawImage(starEmpty, starRect);
                    }
                    starRect.X += starEmpty.Width;
                }
            }

            // Unselected link and fact cells use default drawing; rating cells are always drawn
            // here.
            if (!isSelected && this.colRating.Index != e.ColumnIndex)
            {
                e.DrawDefault = true;
            }
        }

        /// <summary>
        /// Draws the icon, then for selected rows overlays a 0.75 mask in the row's back color.
        /// </summary>
        private void DrawImage(Graphics graphics, Rectangle imageRegion,
            Color backColor,
            Image itemImage, bool isSelected)
        {
            graphics.DrawImage(itemImage, imageRegion);

            if (isSelected)
            {
                // Draw the image with a semi-transparent mask over it.
                FTM.Shared.Controls.ImageProcessing.ImageUtils.DrawMaskedImage(graphics, itemImage,
                    imageRegion, backColor, 0.75f);
            }
        }

        /// <summary>
        /// Draws text vertically centered with ellipsis trimming in antialias mode, then restores
        /// the previous smoothing mode so later drawing on the same Graphics is unaffected.
        /// </summary>
        private void DrawText(Graphics graphics, Rectangle textRegion,
            Color textColor, string itemText)
        {
            using (StringFormat stringFormat =
                new StringFormat(StringFormat.GenericDefault))
            {
                stringFormat.LineAlignment = StringAlignment.Center;
                stringFormat.FormatFlags = StringFormatFlags.LineLimit;
                stringFormat.Trimming = StringTrimming.EllipsisCharacter;

                using (SolidBrush textBrush = new SolidBrush(textColor))
                {
                    System.Drawing.Drawing2D.SmoothingMode previousMode = graphics.SmoothingMode;
                    graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                    graphics.DrawString(itemText, this.Font, textBrush,
                        textRegion, stringFormat);

                    graphics.SmoothingMode = previousMode;
                }
            }
        }

        /// <summary>
        /// Creates and disposes a brush for each fill.
        /// </summary>
        private void FillRectangle(Graphics graphics, Rectangle fillRegion,
            Color fillColor)
        {
            using (SolidBrush fillBrush = new SolidBrush(fillColor))
            {
                graphics.FillRectangle(fillBrush, fillRegion);
            }
        }

        #endregion Owner Draw
        #region Context Menu

        /// <summary>
        /// Texts are reset to their generic forms on each opening, then named after the row when
        /// exactly one row is selected.
        /// </summary>
        private void contextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.menuUnlink.Text = GlobalStrings.Unlink;
            this.menuGoto.Text = GlobalStrings.GoTo;

            // Only unlink allows more than one selection; go-to, edit and rate need exactly one.
            this.menuUnlink.Enabled = this.lstLinks.SelectedIndices.Count >= 1;
            this.menuGoto.Enabled = this.lstLinks.SelectedIndices.Count == 1;
            this.menuEditPerson.Enabled = this.lstLinks.SelectedIndices.Count == 1;
            this.menuRate.Enabled = this.lstLinks.SelectedIndices.Count == 1;

            if (this.lstLinks.SelectedIndices.Count == 1)
            {
                string tag = this.lstLinks.Items[this.lstLinks.SelectedIndices[0]].Text;

                this.menuUnlink.Text = string.Format(GlobalStrings.UnlinkSourceFrom, tag);
                this.menuGoto.Text = String.Format(GlobalStrings.GoToDest, tag);
            }

            // If the source is readonly, disable the appropriate menu options
            if(this._presenter.IsReadOnly())
            {
                this.menuUnlink.Enabled = false;
                this.addNewLinkToPersonToolStripMenuItem.Enabled = false;
                this.menuRate.Enabled = false;
            }
        }

        /// <summary>
        /// Opens the person editor for the selected row's person; nothing happens without a
        /// selection.
        /// </summary>
        private void menuEditPerson_Click(object sender, EventArgs e)
        {
            if (this.lstLinks.SelectedIndices.Count != 0)
            {
                Tuple<IPerson, IFact, ICitation> item = this._presenter.Evidences.ElementAt(
                    this.lstLinks.SelectedIndices[0]);

                this._presenter.EditPerson(item.Item1);
            }
        }

        #endregion

        /// <summary>
        /// Disposes the injected presenter along with the designer's components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if(this._presenter != null)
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
    }
}
