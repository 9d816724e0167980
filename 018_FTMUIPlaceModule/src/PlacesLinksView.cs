/*
 * Runs the place panel, which shows the selected place's name, short name and coordinates above a
 * tree of the people whose facts refer to that place. The presenter, injected through the
 * Presenter setter, holds the selected place and the person/fact pairs, and calls RefreshLinksList
 * to rebuild both panels. User edits in the name, short-name and coordinate controls are applied
 * to the presenter's SelectedPlace inside place commands and then passed back to it. The
 * _gpsMapMode flag tracks whether the next map click should supply coordinates, and every path
 * that ends that mode also tells the presenter, except SetLatLongFromMapClick.
 */
#pragma warning disable 168

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Web;
using System.Drawing;

using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

using FTM.Shared;
using FTM;
using FTM.UI.Common;

using FTM.UI.PlaceModule.Views.PlacesTree;

using FTM.Data.Commands.Places;
using FTM.Data.Commands.Places.CommandCreators;

using TaldaTor.Shared.LocationConfiguration;

namespace FTM.UI.PlaceModule {
	[ToolboxItem(false), SmartPart]
    public partial class PlacesLinksView : UserControl, IPlacesLinksView
    {
        /// <summary>
        /// Maps each person to their top-level tree node so several facts for one person are
        /// grouped under a single node; it is cleared and refilled on every refresh.
        /// </summary>
        private Dictionary<PersonID, IPlacesTreeNode> linksDict = new Dictionary<PersonID, IPlacesTreeNode>();

		/// <summary>
		/// Mirrors the expand-on-load check state and is set only by
		/// tsbExpandAllLoad_CheckStateChanged.
		/// </summary>
		private bool bExpandAll;

        private IPlacesTreeNode selectedNode;
        /// <summary>
        /// Last parent width applied by DoResize; it starts at 0, so a first resize to width 0 does
        /// nothing.
        /// </summary>
        private int _parentWidth;
        /// <summary>
        /// Supplies the standard coordinates for a place code, against which IsCustomGPS compares
        /// the coordinates currently entered.
        /// </summary>
        private PlaceAuthority _pAuth = new PlaceAuthority();

        /// <summary>
        /// True while a map click is expected to set this place's coordinates.
        /// </summary>
        private bool _gpsMapMode;

        /// <summary>
        /// Win32 key-down message id, used to react to Escape only on key press.
        /// </summary>
        private const int WM_KEYDOWN = 0x0100;

        private PlacesLinksViewPresenter _presenter;

		public PlacesLinksView()
		{
			// Designer setup must run first, because the lines below replace properties on
			// controls it creates.
			InitializeComponent();

            ParentChanged += new EventHandler(PlacesLinksView_ParentChanged);

            ToolStripProfessionalRenderer toolStripProfessionalRenderer
            = new ToolStripProfessionalRenderer(new BottomViewProfessionalColorTable());
            toolStripProfessionalRenderer.RoundedEdges = false;
            toolStrip.Renderer = toolStripProfessionalRenderer;

            this.tsbExpand.Image = GlobalResources.expandAll;
            this.tsbCollapse.Image = GlobalResources.collapseAll;
            this.tsbDirect.Image = GlobalResources.Pin_OnePlace;
            this.tsbIndirect.Image = GlobalResources.Pin_MultiplePlaces;
            // The two pin buttons act as a pair, so they start in opposite states taken from the
            // saved indirect-links setting.
            tsbDirect.Checked = !Settings.Default.ShowPlacesIndirect;
            tsbIndirect.Checked = Settings.Default.ShowPlacesIndirect;

            SetDisplayColors();

            btnGPS.Image = GlobalResources.MapLocation;

            // These images are appended after any images the designer loads from resources, so
            // their positions in the list depend on how many images were loaded there.
            imageList.Images.Add(GlobalResources.Pin_OnePlace);
            imageList.Images.Add(GlobalResources.Pin_MultiplePlaces);
        }

        void IPlacesLinksView.EnableGetPointFromMap(bool enable)
        {
            this.btnGPS.Enabled = enable;
        }

        void IPlacesLinksView.PreferencesChanged(FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged info)
        {
            // The flags value can report several changes at once; colors are redone only when the
            // color-scheme bit is set.
            if ((info & FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged.ColorScheme) != 0)
            {
                SetDisplayColors();
            }
        }

        private void SetDisplayColors()
        {
            this.BackColor = Settings.Default.ControlLightColor;
            cpPlaceName.BackColor = Settings.Default.ControlLightColor;
            cpPlaceName.BorderColor = Settings.Default.GrayTextColor;
            cpPlaceName.CaptionGradientBegin = Settings.Default.ControlDarkColor;
            cpPlaceName.CaptionGradientEnd = Settings.Default.ControlDarkDarkColor;

            cpAssocPeople.CaptionGradientBegin = Settings.Default.ControlDarkColor;
            cpAssocPeople.CaptionGradientEnd = Settings.Default.ControlDarkDarkColor;
            cpAssocPeople.BackColor = Settings.Default.ControlColor;

            lblDividerBottom.BackColor = Settings.Default.GrayTextColor;

            treeLinks.BackColor = Settings.Default.ControlLightColor;
            // Scheme 0 takes its selection colors from the settings, with the unfocused selection
            // at alpha 128 of the dark color; any other scheme falls back to system colors.
            if (Settings.Default.ColorScheme == 0)
            {
                treeLinks.SelectionColor = Settings.Default.ControlDarkDarkColor;
                treeLinks.SelectedTextColor = Settings.Default.HighlightTextColor;
                treeLinks.UnfocusedSelectionColor = Color.FromArgb(128, Settings.Default.ControlDarkColor);
            }
            else
            {
                treeLinks.SelectionColor = SystemColors.Highlight;
                treeLinks.SelectedTextColor = SystemColors.HighlightText;
                treeLinks.UnfocusedSelectionColor = SystemColors.Control;
            }
        }

        // called by framework (as opposed to the constructor, which is called by VS)
        [CreateNew]
        public PlacesLinksViewPresenter Presenter
		{
			set
			{
				_presenter = value;
				// The back-reference is set before anything else so later view calls from the
				// presenter reach this instance.
				_presenter.View = this;

                InitializeControls();

                // Go to is usable only when the tree already has nodes; InnerRefreshLinksList
                // recomputes this after every rebuild.
                this.btnGoto.Enabled = (treeLinks.NodesCount > 0);
            }
		}

        private void InitializeControls()
        {
        }

        void IPlacesLinksView.RefreshLinksList()
        {
            // A refresh ends any pending map-click mode on the calling thread, before the rebuild
            // is queued.
            if (_gpsMapMode)
            {
                _gpsMapMode = false;
                _presenter.EnableGetPointFromMapMode(false);
            }

            if (InvokeRequired)
            {
                // BeginInvoke queues the rebuild on the UI thread and returns at once, so the
                // caller does not wait for the tree to fill.
                BeginInvoke(new RefreshLinksListDelegate(InnerRefreshLinksList));
            }
            else
            {
                InnerRefreshLinksList();
            }
        }

        delegate void RefreshLinksListDelegate();

        private void InnerRefreshLinksList()
        {
            // Without a window handle the controls cannot be updated, so the refresh is skipped
            // until a later call.
            if (!IsHandleCreated) return;

            // populate place info panel

            cpPlaceName.CaptionText = _presenter.SelectedPlace != null
                                      ? _presenter.SelectedPlace.Name.ToString()
                                      : GlobalStrings.NoPlaceSelected;

            // The editing panel is filled and enabled only for a place with a valid ID, and stays
            // disabled in read-only mode; otherwise every field is cleared.
            if (_presenter.SelectedPlace != null && _presenter.SelectedPlace.ID.IsValid)
            {
                cpPlaceName.Enabled = !(_presenter.IsReadOnly());
                placeNameWithIconControl1.ReinitializeControl();
                placeNameWithIconControl1.PlaceName = _presenter.SelectedPlace.Name;
                hintTextBoxShortName.Text = _presenter.SelectedPlace.DisplayName;
                gpsTextInputControl1.SetCoordinates(_presenter.SelectedPlace.Latitude,
                                                    _presenter.SelectedPlace.Longitude,
                                                    _presenter.SelectedPlace.Code);
            }
            else
            {
                cpPlaceName.Enabled = false;
                placeNameWithIconControl1.PlaceName = null;
                hintTextBoxShortName.Text = "";
                gpsTextInputControl1.Text = "";
            }

            // fill list with person links

            treeLinks.BeginUpdate();

            // Tree and dictionary are emptied together so stale person nodes from the previous
            // place cannot be reused by AddLinkToLinksDictionary.
            treeLinks.ClearNodes();
            linksDict.Clear();

            // fill links into dictionary (de-duplicates and eliminates multiple loops)

            if (_presenter._sortlist != null)
            {
                // The expand and collapse commands follow whether there are any links; when
                // _sortlist is null their enabled state is left as it was.
                if (_presenter._sortlist.Count > 0)
                {
                    tsbCollapse.Enabled = tsbExpand.Enabled = tsbExpandAll.Enabled =
                    tsbExpandAllLoad.Enabled = expandAllOnLoadToolStripMenuItem.Enabled =
                    expandAllToolStripMenuItem.Enabled = collapseAllToolStripMenuItem.Enabled = true;

                    foreach (var tup in _presenter._sortlist)
                        AddLinkToLinksDictionary(tup.Item1, tup.Item2);
                }
                else
                {
                    tsbCollapse.Enabled = tsbExpand.Enabled = tsbExpandAll.Enabled =
                    tsbExpandAllLoad.Enabled = expandAllOnLoadToolStripMenuItem.Enabled =
                    expandAllToolStripMenuItem.Enabled = collapseAllToolStripMenuItem.Enabled = false;
                }
            }


            // populate tree from dictionary (easier than average because we don't need to insert/group)

            List<IPlacesTreeNode> list = new List<IPlacesTreeNode>();

            foreach (var key in linksDict.Keys)
            {
                IPlacesTreeNode node = linksDict[key];
                // Only person nodes holding at least one fact node are added to the tree.
                if (0 < node.NodesCount)
                    list.Add(node);
            }

            treeLinks.AddRange(list);

            // Assigning Checked can raise tsbExpandAllLoad_CheckStateChanged, which writes the
            // saved setting and syncs the context-menu item, so both stay in step with what is
            // shown here.
            if (bExpandAll || Properties.Settings.Default.PlacesLinksViewExpandOnLoad)
            {
                tsbExpandAllLoad.Checked = true;
                treeLinks.ExpandAll();
            }
            else
            {
                tsbExpandAllLoad.Checked = false;
                treeLinks.CollapseAll();
            }

            if (treeLinks.NodesCount != 0)
            {
                // The first node is selected and scrolled to the top so Go to and Edit person have
                // a target straight after loading.
                treeLinks.Nodes.First().Selected = true;
                treeLinks.TopNode = treeLinks.Nodes.FirstOrDefault();
            }

            treeLinks.EndUpdate();

            // The caption shows the count from treeLinks.NodesCount, e.g. three people with links
            // gives the label followed by ": 3".
            cpAssocPeople.CaptionText = GlobalStrings.PlacesAssociatedPeople + ": "
                                        + treeLinks.NodesCount.ToString();

            // Go to is enabled only when the rebuilt tree has at least one node.
            this.btnGoto.Enabled = (treeLinks.NodesCount > 0);
        }

        /// <summary>
        /// Adds one fact under its person's node, creating the person node on first sight. For
        /// example, a person with a birth and a death fact at this place yields one parent tagged
        /// (person, null) and two children tagged (person, fact).
        /// </summary>
        private void AddLinkToLinksDictionary(IPerson person, IFact fact)
        {
            IPlacesTreeNode pn = null;

            // A person already seen reuses the existing node, so repeated pairs for one person
            // collect under a single parent.
            if (!linksDict.TryGetValue(person.ID, out pn))
            {
                pn = treeLinks.CreateNode(person.Name.ToString("R") + " (" + person.ToString("ls") + ")");
                pn.Tag = Tuple.Create(person, (IFact)null);
                linksDict.Add(person.ID, pn);
            }

            // Each fact node's tag carries both the person and the fact, so Go to can open the
            // person at that fact.
            IPlacesTreeNode node = treeLinks.CreateNode(String.Format(GlobalStrings.LabelFormat, fact.Type) + " " +fact);
            node.Tag = Tuple.Create(person, fact);

            // HACK: need to show associated pin
            if (_presenter.SelectedPlace != null
                && _presenter.SelectedPlace.ID != PlaceID.None
                && fact.Place != null
                && fact.Place.ID == _presenter.SelectedPlace.ID)
            {
                // Fact nodes whose place is the selected place get image 0; other fact nodes keep
                // the tree's default image.
                node.ImageIndex = 0;
            }

            pn.AddNode(node);
        }

        internal void DisplayPersonLinks(IPlace place)
		{
            // The presenter loads the links and later calls RefreshLinksList to draw them.
            _presenter.GetLinks(place);
        }

        private void treeLinks_DoubleClick(object sender, EventArgs e)
        {

            // Only the first selected node is used; a person node yields a null fact in the call
            // below, a fact node yields its fact.
            IPlacesTreeNode node = treeLinks.SelectedNodes.FirstOrDefault();

            if (node != null)
            {
                var node2 = node.Tag as Tuple<IPerson, IFact>;
                if (node2 != null)
                {
                    _presenter.GotoPerson(node2.Item1, node2.Item2);
                }
            }

        }



        private void btnExpandAll_Click(object sender, EventArgs e)
        {
            treeLinks.ExpandAll();
        }

		private void btnCollapseAll_Click(object sender, EventArgs e)
		{
            treeLinks.CollapseAll();
		}

        private void tsbDirect_Click(object sender, EventArgs e)
        {
            // Clicking the button that is already on does nothing; otherwise both pin buttons flip
            // like radio buttons and the links are reloaded with the new mode.
            if(!tsbDirect.Checked)
            {
                tsbDirect.Checked = true;
                tsbIndirect.Checked = false;
                _presenter.ShowIndirectLinks = false;
                _presenter.GetLinks(_presenter.SelectedPlace);
            }
        }

        private void tsbIndirect_Click(object sender, EventArgs e)
        {
            if(!tsbIndirect.Checked)
            {
                tsbDirect.Checked = false;
                tsbIndirect.Checked = true;
                _presenter.ShowIndirectLinks = true;
                _presenter.GetLinks(_presenter.SelectedPlace);
            }
        }

        private void tsbExpandAllLoad_CheckStateChanged(object sender, EventArgs e)
        {
            // Saves the choice as the expand-on-load setting and mirrors it on the context-menu
            // item; turning it off leaves the tree as it is instead of collapsing it.
            Properties.Settings.Default.PlacesLinksViewExpandOnLoad = bExpandAll = tsbExpandAllLoad.Checked;
            expandAllOnLoadToolStripMenuItem.Checked = bExpandAll;

            if (bExpandAll)
                treeLinks.ExpandAll();
        }

        private void btnGoto_Click(object sender, EventArgs e)
        {
            // Same lookup as the double-click handler: the first selected node's person/fact tag
            // is passed to the presenter.
            IPlacesTreeNode node = treeLinks.SelectedNodes.FirstOrDefault();

            if (node != null)
            {
                var node2 = node.Tag as Tuple<IPerson, IFact>;
                if (node2 != null)
                {
                    _presenter.GotoPerson(node2.Item1, node2.Item2);
                }
            }
        }

        private void expandAllOnLoadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Toggling the toolbar item raises its CheckStateChanged handler, so the setting and
            // both check marks are updated in one place.
            tsbExpandAllLoad.Checked = !tsbExpandAllLoad.Checked;
        }

        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // In read-only mode editing a person is disabled, but Go to still depends only on a
            // node being selected.
            IPlacesTreeNode node = treeLinks.SelectedNodes.FirstOrDefault();

            if (_presenter.IsReadOnly())
            {
                editPersonToolStripMenuItem.Enabled = false;
            }
            else
                editPersonToolStripMenuItem.Enabled = ((treeLinks.NodesCount != 0) && (node != null));
            goToToolStripMenuItem.Enabled = ((treeLinks.NodesCount != 0) && (node != null));
        }

        private void contextMenuStrip_Opened(object sender, EventArgs e)
        {
            // The stored node is cleared each time the menu opens and set again by the next node
            // click.
            selectedNode = null;
        }

        private void treeLinks_NodeClicked(object sender, PlacesTreeEventArgs e)
        {
            selectedNode = e.TreeNode;
        }

        void IPlacesLinksView.ReceiveFocus()
        {
            treeLinks.Focus();
        }

        private void deletePlaceToolStripMenuItem_Click(object sender, EventArgs e)
        {
                // The presenter works on its own selected place; nothing from the tree is passed.
                _presenter.DeletePlace();
        }

        private void editThisPlaceNameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.SearchForPlace();
        }

        private void resolvePlaceNamesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.ResolvePlaceNames();
        }

        private void contextMenuStripPlaces_Opening(object sender, CancelEventArgs e)
        {
            // if read only with a place selected; disable all
            if (_presenter.IsReadOnly() && _presenter.SelectedPlace != null)
            {
                toolStripMenuItemChangePlaceName.Enabled = false;
                editThisPlaceNameToolStripMenuItem.Enabled = false;
                IgnoreWarningToolStripMenuItem.Enabled = false;
                resolvePlaceNamesToolStripMenuItem.Enabled = false;
                MoveToDescriptionToolStripMenuItem.Enabled = false;
                deletePlaceToolStripMenuItem.Enabled = false;
                mergePlaceToolStripMenuItem.Enabled = false;
                return;
            }

            toolStripMenuItemChangePlaceName.Enabled = _presenter.SelectedPlace != null;
            // Editing the name text is offered only for a place without a code.
            editThisPlaceNameToolStripMenuItem.Enabled =
                              _presenter.SelectedPlace != null && _presenter.SelectedPlace.Code == null;
            deletePlaceToolStripMenuItem.Enabled = _presenter.SelectedPlace != null;
            IgnoreWarningToolStripMenuItem.Enabled = _presenter.SelectedPlace != null;
            MoveToDescriptionToolStripMenuItem.Enabled = _presenter.SelectedPlace != null;
            mergePlaceToolStripMenuItem.Enabled = _presenter.SelectedPlace != null;
            resolvePlaceNamesToolStripMenuItem.Enabled = true;

        }

        private void MoveToDescriptionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.MoveToDescription();
        }

        private void IgnoreWarningToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.IgnorePlaceWarning();
        }

        private void linkTerms_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The terms link opens only when the presenter reports an online connection; otherwise
            // a message names the missing connection.
            if (_presenter.IsOnline)
            {
                try
                {
                    this.Cursor = Cursors.WaitCursor;
                    // Any exception while reading or opening the URL is discarded, and the finally
                    // block always restores the default cursor.
                    linkTerms.Tag = LocationProvider.Current.OnlineMapTermsURL.AbsoluteUri;
                    if (linkTerms.Tag != null)
                    {
                        Utils.OpenUrlInBrowser(linkTerms.Tag as string);
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    this.Cursor = Cursors.Default;
                }
            }
            else
            {
                MessageBox.Show(this.ParentForm, GlobalStrings.NoInternetConnection, GlobalStrings.NoInternetConnection);
            }
        }

        private void linkPrivacy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The privacy link has no online check, unlike the terms link; exceptions are
            // discarded and the cursor restored the same way.
            try
            {
                this.Cursor = Cursors.WaitCursor;
                linkPrivacy.Tag = LocationProvider.Current.OnlineMapPrivacyURL.AbsoluteUri;
                if (linkPrivacy.Tag != null)
                {
                    Utils.OpenUrlInBrowser(linkPrivacy.Tag as string);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void toolStripMenuItemChangePlaceName_Click(object sender, EventArgs e)
        {
            // The presenter call is made only when a place is selected.
            if (_presenter.SelectedPlace != null)
            {
                _presenter.ChangePlaceName();
            }
        }

        private void editPersonToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Person editing works from either a person node or a fact node, since both tags carry
            // the person.
            IPlacesTreeNode node = treeLinks.SelectedNodes.FirstOrDefault();

            if (node != null)
            {
                var node2 = node.Tag as Tuple<IPerson, IFact>;
                if (node2 != null)
                {
                    _presenter.EditPerson(node2.Item1);
                }
            }
        }

        private void mergePlaceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.MergePlace();
        }

        /// <summary>
        /// Handles coordinate edits from the GPS control; nothing happens while the panel is
        /// disabled, which covers read-only mode and no valid place.
        /// </summary>
        private void placeChanged(object sender, EventArgs e)
        {
            if (cpPlaceName.Enabled && _presenter.SelectedPlace != null)
            {
                float? lat = this.gpsTextInputControl1.Latitude;
                float? lon = this.gpsTextInputControl1.Longitude;

                // With both latitude and longitude present an edit-location command is used; with
                // either missing a delete-location command is used, e.g. "51.5," alone leads to
                // deletion. The place's name is replaced inside the command's using scope, before
                // it is disposed.
                using (IPlaceCommand command = lat.HasValue && lon.HasValue
                                              ? PlacesCommandCreator.CreateCommandEditPlaceLocation(_presenter.SelectedPlace)
                                              : PlacesCommandCreator.Create<CommandDeletePlaceLocation>(_presenter.SelectedPlace))
                {
                    // The new name copies the name control's value and overrides only the two
                    // coordinates typed here.
                    _presenter.SelectedPlace.Name = new PlaceName(placeNameWithIconControl1.PlaceName) { Latitude = lat, Longitude = lon };
                }

                // The presenter is told of the change after the command has been disposed.
                _presenter.ChangedPlaceName(_presenter.SelectedPlace);
            }
        }

        private void hintTextBoxShortName_Leave(object sender, EventArgs e)
        {
            // Nothing is written when focus leaves without a change; an emptied box uses the
            // delete-short-name command instead of the edit command.
            if (_presenter.SelectedPlace != null && hintTextBoxShortName.Text != _presenter.SelectedPlace.DisplayName)
            {
                using (IPlaceCommand command = !string.IsNullOrEmpty(hintTextBoxShortName.Text)
                                              ? PlacesCommandCreator.CreateCommandEditPlaceShortName(_presenter.SelectedPlace)
                                              : PlacesCommandCreator.Create<CommandDeletePlaceShortName>(_presenter.SelectedPlace))
                {
                    _presenter.SelectedPlace.DisplayName = hintTextBoxShortName.Text;
                }
            }
        }

        private void PlacesLinksView_ParentChanged(object sender, EventArgs e)
        {
            // Width changes come from the parent, so the handler is attached to each new parent's
            // SizeChanged event.
            if (this.Parent != null)
            {
                this.Parent.SizeChanged += new EventHandler(Parent_SizeChanged);
            }
        }

        private void Parent_SizeChanged(object sender, System.EventArgs e)
        {
            DoResize();
        }

        private void DoResize()
        {
            // With no parent the width falls back to the right edge of the GPS button, so the
            // layout keeps its current extent.
            int parentWidth = Parent != null ? Parent.Width : btnGPS.Width + btnGPS.Location.X;

            // An unchanged width skips the relayout entirely.
            if (parentWidth == this._parentWidth)
            {
                return;
            }
            this._parentWidth = parentWidth;

            this.SuspendLayout();
            // Fields stretch to 5 pixels short of the parent's right edge, e.g. width 400 with the
            // name control at x 100 gives 295, and the short-name box one pixel less, 294.
            this.placeNameWithIconControl1.Width = parentWidth - this.placeNameWithIconControl1.Location.X - 5;
            this.hintTextBoxShortName.Width = this.placeNameWithIconControl1.Width - 1;
            // This width is taken from the GPS button's position before the button is moved below,
            // so it reflects the layout from the previous resize.
            this.gpsTextInputControl1.Width = this.btnGPS.Location.X - this.gpsTextInputControl1.Location.X - 5;

            if (Parent != null)
            {
                // The GPS button is pinned 5 pixels from the parent's right edge, keeping its
                // vertical position.
                this.btnGPS.Location = new Point(parentWidth - this.btnGPS.Width - 5, this.btnGPS.Location.Y);
            }

            this.ResumeLayout(true);
        }

        /// <summary>
        /// Reports whether the entered coordinates differ from the standard ones for the code.
        /// </summary>
        private bool IsCustomGPS(int? code, float? lat, float? lon)
        {
            bool isCustom = false;

            // With no code (null or -1), any coordinate counts as custom, e.g. lat 51.5 with lon
            // null returns true and both null returns false.
            if ((code == null) || (code == -1))
            {
                if (lat != null || lon != null)
                {
                    isCustom = true;
                }
            }
            else
            {
                float? latlist, lonlist;
                _pAuth.GetCoordinates(code.Value, out latlist, out lonlist);

                // With a code, the authority's coordinates are compared as nullables, e.g.
                // authority (10, 20) against entered (10, null) is custom because null differs
                // from 20.
                if (latlist != lat || lonlist != lon)
                    isCustom = true;
            }

            return isCustom;
        }

        private void placeNameWithIconControl1_PlaceChanged(object sender, EventArgs e)
        {
            // place name deleted
            if (placeNameWithIconControl1.PlaceName == null)
            {
                // Clearing the name is treated as a request to delete the place.
                _presenter.DeletePlace();
                return;
            }

            bool custom = IsCustomGPS(gpsTextInputControl1.Code, gpsTextInputControl1.Latitude, gpsTextInputControl1.Longitude);
            IPlaceName newPlaceName = null;

            // The user is asked only when the current coordinates are custom and also differ from
            // those carried by the newly chosen name.
            if (custom == true
                && ((gpsTextInputControl1.Latitude != placeNameWithIconControl1.PlaceName.Latitude)
                        || (gpsTextInputControl1.Longitude != placeNameWithIconControl1.PlaceName.Longitude)))
            {
                if (MessageBox.Show(GlobalStrings.YouHaveDefinedCustomCoordinatesForThisPlace,
                                GlobalStrings.OverwriteCustomCoordinates, MessageBoxButtons.YesNo)
                    == DialogResult.Yes)
                {
                    gpsTextInputControl1.SetCoordinates(placeNameWithIconControl1.PlaceName.Latitude,
                                                        placeNameWithIconControl1.PlaceName.Longitude,
                                                        placeNameWithIconControl1.PlaceName.Code);
                    // Yes takes the new name's coordinates and code into the GPS field and keeps
                    // the name as chosen.
                    newPlaceName = placeNameWithIconControl1.PlaceName;
                }
                else
                {
                    // No keeps the typed coordinates by copying the chosen name with them
                    // overridden.
                    var lat = gpsTextInputControl1.Latitude;
                    var lon = gpsTextInputControl1.Longitude;
                    newPlaceName = new PlaceName(placeNameWithIconControl1.PlaceName) { Latitude = lat, Longitude = lon };
                }
            }
            else
            {
                // Without a conflict the GPS field is simply filled from the chosen name's
                // coordinates and code.
                gpsTextInputControl1.SetCoordinates(placeNameWithIconControl1.PlaceName.Latitude,
                                                    placeNameWithIconControl1.PlaceName.Longitude,
                                                    placeNameWithIconControl1.PlaceName.Code);
            	newPlaceName = placeNameWithIconControl1.PlaceName;
            }

            // Every branch that gets here passes a non-null name to the presenter.
            _presenter.ResolvePlaceName(newPlaceName);

        }

        void IPlacesLinksView.SetLatLongFromMapClick(float? lat, float? lon)
        {
            // Map mode ends here without a call to the presenter.
            _gpsMapMode = false;
            if (lat != null && lon != null)
            {
                // Both values must be present; the text is "lat, lon" built from each value's
                // default string form, and anything else clears the field.
                gpsTextInputControl1.Text = String.Format("{0}, {1}", lat.ToString(), lon.ToString());
            }
            else
            {
                gpsTextInputControl1.Text = String.Empty;
            }
        }

        void IPlacesLinksView.ShowLoadingPicture(bool show)
        {
            this.treeLinks.IsLoading = show;
        }

        private void setGPSFromMapToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Menu item and button both toggle the same mode, so a second click turns it off
            // again.
            _gpsMapMode = !_gpsMapMode;
            _presenter.EnableGetPointFromMapMode(_gpsMapMode);
        }

        private void useGPSFromParentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Leaving map mode first stops a later map click from overwriting the parent's
            // coordinates.
            if (_gpsMapMode)
            {
                _gpsMapMode = false;
                _presenter.EnableGetPointFromMapMode(false);
            }

            _presenter.SetGPSFromParent();
        }

        private void btnGPS_Click(object sender, EventArgs e)
        {
            _gpsMapMode = !_gpsMapMode;
            _presenter.EnableGetPointFromMapMode(_gpsMapMode);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Escape on key down always turns map mode off and notifies the presenter, even when
            // it was not on; the key still goes on to base handling.
            if (msg.Msg == WM_KEYDOWN && keyData == (Keys.Escape))
            {
                _gpsMapMode = false;
                _presenter.EnableGetPointFromMapMode(_gpsMapMode);
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void contextMenuStripGPS_Opening(object sender, CancelEventArgs e)
        {
            // In read-only mode or with no place selected, every GPS item is disabled and the
            // parent item unchecked.
            if (_presenter.IsReadOnly() || _presenter.SelectedPlace == null)
            {
                this.setGPSFromMapToolStripMenuItem.Enabled = false;
                this.useGPSFromParentToolStripMenuItem.Enabled = false;
                this.useGPSFromParentToolStripMenuItem.Checked = false;
                this.resetToDefaultToolStripMenuItem.Enabled = false;
                return;
            }

            this.setGPSFromMapToolStripMenuItem.Enabled = true;
            this.setGPSFromMapToolStripMenuItem.Checked = _gpsMapMode;
            // The presenter decides whether parent coordinates exist and whether the current ones
            // already match the default.
            useGPSFromParentToolStripMenuItem.Enabled = _presenter.CanUseGPSFromParent;
            resetToDefaultToolStripMenuItem.Enabled = !_presenter.IsDefaultGPS;
        }

        private void resetToDefaultToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Map mode ends first so a pending map click cannot replace the default coordinates
            // just restored.
            if (_gpsMapMode)
            {
                _gpsMapMode = false;
                _presenter.EnableGetPointFromMapMode(false);
            }

            _presenter.ResetGPSToDefault();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The presenter is disposed along with the view, followed by the designer
                // components container.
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

    }


}
