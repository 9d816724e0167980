/*
 * Shows a two-level checkable tree and keeps a map in step with it. Each top-level node is a
 * person and each child is one of that person's facts that has a place; every node's Tag is a
 * Tuple of person and fact, with a null fact on person nodes. The Presenter setter must run first:
 * it links the presenter back to this view and builds the person info panel that the later code
 * reads sort order, colours and options from. InnerRefreshLinksList rebuilds the tree from the
 * presenter's person-to-facts list and restores earlier check states. Check, select and click
 * events then become presenter map calls, while the _treeNodeInitializing flag mutes AfterCheck
 * during changes made by code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Resources;

using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.CompositeUI.SmartParts;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Data;

using FTM.UI.Common;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using FTM.UI.PlaceModule.Views.PlacesTree;
using FTM.Shared;
using FTM.Services;
using PersonSortOrder = FTM.Data.FtmPersonSortOrder;

namespace FTM.UI.PlaceModule
{
    /// <summary>
    /// Provides a view component for PlacesPersonFactsViewPresenter.
    /// </summary>
    [ToolboxItem(false)]
    [SmartPart]
    public class PlacesPersonFactsView : UserControl, IPlacesPersonFactsView
    {
        /// <summary>
        /// Cleared at the start of every tree rebuild.
        /// </summary>
        private Dictionary<PersonID, TreeNode> linksDict = new Dictionary<PersonID, TreeNode>();
        /// <summary>
        /// Created once by InitializeControls. Later code reads its sort order, start and end
        /// colours, family options and centre-and-zoom flag, so those paths need the presenter to
        /// have been set first.
        /// </summary>
        private PlacesPersonView _personInfoView = null;
        /// <summary>
        /// Node recorded by NodeClicked and selected again when the context menu has opened, then
        /// reset to null.
        /// </summary>
        private IPlacesTreeNode selectedNode;

        // this will be used to track temporary actions on the tree that can trigger events that shouldn't be processed
        // but only for the initialization of the tree
        private bool _treeNodeInitializing;
        /// <summary>
        /// Last known check state of fact nodes, keyed "personID_factID". AfterCheck writes it. A
        /// rebuild reads it only for people who were not in the tree before. HandlePersonSelected
        /// replaces it with an empty dictionary.
        /// </summary>
        private Dictionary<string, bool> _factSelectedMemory = new Dictionary<string, bool>();
        private PlacesPersonFactsViewPresenter _presenter;

        /// <summary>
        /// Designer container for the context menu and tool tips; Dispose disposes it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel bottomPanel;
        private System.Windows.Forms.Button imgWarning;
        private System.Windows.Forms.ToolTip tip;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem goToToolStripMenuItem;
        private System.Windows.Forms.Label lblMSVirtualEarth;
        private System.Windows.Forms.LinkLabel linkPrivacy;
        private System.Windows.Forms.LinkLabel linkTerms;
        private System.Diagnostics.EventLog eventLog1;
        private System.Windows.Forms.Panel panelPersonInfo;
        private System.Windows.Forms.Label lblDividerBottom;
        private System.Windows.Forms.ToolStripMenuItem editPersonToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deletePlaceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem MoveToDescriptionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editThisPlaceNameToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemChangePlaceName;
        private System.Windows.Forms.ToolStripMenuItem mergePlaceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showAllPoiToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showOnlyThisPersonToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showAllPeopleToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectThisPersonToolStripMenuItem;
        /// <summary>
        /// The tree itself. Nodes at root level are people; their children are facts with places.
        /// </summary>
        private PlacesTreeControl placesTreeList1;

        /// <summary>
        /// SetDisplayColors sets colours on controls that InitializeComponent creates, so it has to
        /// run second.
        /// </summary>
        public PlacesPersonFactsView()
        {
            InitializeComponent();
            SetDisplayColors();
        }

        #region IPlacesPersonFactsView Members

        /// <summary>
        /// Called by the presenter when a preference (setting) is changed.
        /// Indicates which setting(s) were changed.
        /// </summary>
        void IPlacesPersonFactsView.PreferencesChanged(SettingsChanged info)
        {
            // Bit test on the flags value, so the colours are reapplied whenever
            // DimmedControlLevel is among the changed settings, even if other flags are set too.
            if ((info & SettingsChanged.DimmedControlLevel) == SettingsChanged.DimmedControlLevel)
            {
                SetDisplayColors();
            }
        }

        /// <summary>
        /// Collects the checked people and, for each one, their checked facts sorted by date, plus
        /// the person view's start and end colours as a two-element array. Unchecked person nodes
        /// are skipped even if some of their facts are checked.
        /// </summary>
        void IPlacesPersonFactsView.GetSelectedPeopleAndFacts(
            out SelectedPersonFactEventArgs peopleFactArgs, out Color[] colors)
        {
            peopleFactArgs = new SelectedPersonFactEventArgs();
            // The SortedList stays ordered by name and then by ID, which is the comparer below.
            peopleFactArgs.PersonFacts = new SortedList<IPerson, List<IFact>>(
                new PersonNameThenIdComparer()); 
            colors = new Color[] { this._personInfoView.StartColor, this._personInfoView.EndColor };

            foreach (IPlacesTreeNode node in placesTreeList1.Nodes)
            {
                if (node.Checked)
                {
                    Tuple<IPerson, IFact> pfPerson = node.Tag as Tuple<IPerson, IFact>;

                    List<IFact> factList = new List<IFact>();
                    
                    foreach (IPlacesTreeNode subNode in node.Nodes)
                    {
                        if (subNode.Checked)
                        {
                            Tuple<IPerson, IFact> pfFact = subNode.Tag as Tuple<IPerson, IFact>;
                            // Fact nodes always carry a fact, so this mostly guards against an odd
                            // Tag. A checked child with a null fact is left out rather than added
                            // as a null entry.
                            if (pfFact.Item2 != null) factList.Add(pfFact.Item2);
                        }
                    }
                    factList.Sort(new FactDateComparer());
                    // SortedList rejects duplicate keys. People the "R" comparer ranks equal are
                    // ordered by ID, so each person keeps an entry with their own facts.
                    if (peopleFactArgs.PersonFacts.ContainsKey(pfPerson.Item1))
                        peopleFactArgs.PersonFacts[pfPerson.Item1] = factList;
                    else
                    peopleFactArgs.PersonFacts.Add(pfPerson.Item1, factList);
                }
            }
        }

        /// <summary>
        /// Orders people by their "R"-format name and breaks ties by numeric ID. Two people whose
        /// names compare equal, with IDs 7 and 12, give 7.CompareTo(12) &lt; 0, so ID 7 sorts
        /// first. If either person is null, the name comparer's result is returned as it is.
        /// </summary>
        private class PersonNameThenIdComparer : IComparer<IPerson>
        {
            private readonly IComparer<IPerson> _byName = new PersonNameComparer("R");

            public int Compare(IPerson x, IPerson y)
            {
                int result = _byName.Compare(x, y);
                if (result == 0 && x != null && y != null)
                    result = ((int)x.ID).CompareTo((int)y.ID);
                return result;
            }
        }

        /// <summary>
        /// Selects and scrolls to the top-level node of the given person. The loop does not stop at
        /// the first match, so every person node with that ID is visited.
        /// </summary>
        void IPlacesPersonFactsView.SelectPersonFromList(PersonID personID)
        {
            foreach (IPlacesTreeNode node in placesTreeList1.Nodes)
            {
                Tuple<IPerson, IFact> pfPerson = node.Tag as Tuple<IPerson, IFact>;

                if (pfPerson.Item1.ID == personID)
                {
                    List<IPlacesTreeNode> selected = new List<IPlacesTreeNode>(placesTreeList1.SelectedNodes);
                    // && binds tighter than ||. The node is selected when nothing is selected yet,
                    // or when the first selected node exists and is a different node. It is left
                    // alone when it is already first in the selection.
                    if (selected.Count == 0 || selected[0] != null && selected[0] != node)
                    {
                        node.Selected = true;
                        placesTreeList1.EnsureVisible(node);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Colour scheme 0 uses the application's own palette. Any other value falls back to the
        /// Windows system colours.
        /// </summary>
        private void SetDisplayColors()
        {
            this.lblDividerBottom.BackColor = Settings.Default.GrayTextColor;
            this.placesTreeList1.BackColor = Settings.Default.ControlLightColor;
            // Panel that contains the link buttons
            this.panel1.BackColor = Settings.Default.ControlColor;

            if (Settings.Default.ColorScheme == 0)
            {
                this.placesTreeList1.SelectionColor = Settings.Default.ControlDarkDarkColor;
                this.placesTreeList1.SelectedTextColor = Settings.Default.HighlightTextColor;
                // An alpha of 128 makes the unfocused selection a half-transparent version of the
                // dark control colour.
                this.placesTreeList1.UnfocusedSelectionColor = Color.FromArgb(128, Settings.Default.ControlDarkColor);
            }
            else
            {
                this.placesTreeList1.SelectionColor = SystemColors.Highlight;
                this.placesTreeList1.SelectedTextColor = SystemColors.HighlightText;
                this.placesTreeList1.UnfocusedSelectionColor = SystemColors.Control;
            }
        }

        /// <summary>
        /// Sets the reference to this view's presenter object.
        /// </summary>
        [CreateNew]
        public PlacesPersonFactsViewPresenter Presenter
        {
            // [CreateNew] lets ObjectBuilder build a new presenter and inject it here. View is set
            // before InitializeControls because that method calls the presenter to create the
            // person view.
            set
            {
                this._presenter = value;
                this._presenter.View = this;
                InitializeControls();
            }
        }


        #region Initialization
        /// <summary>
        /// Initializes child controls.
        /// </summary>
        private void InitializeControls()
        {
            // The guard keeps a second setter call from adding another person view to the panel or
            // wiring its events twice.
            if (this._personInfoView == null)
            {
                this._personInfoView = this._presenter.CreatePersonView();
                this._personInfoView.Location = new System.Drawing.Point(0, 0);
                this._personInfoView.Dock = System.Windows.Forms.DockStyle.Fill;

                this._personInfoView.OptionsChanged +=
                    new EventHandler(_personInfoView_OptionsChanged);

                this._personInfoView.SortOrderChanged +=
                    new EventHandler(_personInfoView_SortOrderChanged);

                // The person view fills panelPersonInfo next to the tree panel.
                panelPersonInfo.Controls.Add(this._personInfoView);
            }
        }

        /// <summary>
        /// The sort order decides both the person order and the person-node label format ("R" or
        /// "FML"), so the whole tree is rebuilt before the facts are shown again.
        /// </summary>
        private void _personInfoView_SortOrderChanged(object sender, EventArgs e)
        {
            InnerRefreshLinksList();
            DisplayPersonFacts(this._presenter.SelectedPerson);
        }

        /// <summary>
        /// Option changes only change which people and details the person view lists, so the tree
        /// is not rebuilt here.
        /// </summary>
        private void _personInfoView_OptionsChanged(object sender, EventArgs e)
        {
            DisplayPersonFacts(this._presenter.SelectedPerson);
        }
        #endregion

        #region Refresh Links List

        private delegate void RefreshLinksListDelegate();

        /// <summary>
        /// Can be called off the UI thread. In that case the rebuild is posted with BeginInvoke and
        /// runs later on the control's thread, so the tree has not changed yet when this method
        /// returns.
        /// </summary>
        void IPlacesPersonFactsView.RefreshLinksList()
        {
            if(this.InvokeRequired)
            {
                this.BeginInvoke(new RefreshLinksListDelegate(InnerRefreshLinksList));
                return;
            }

            InnerRefreshLinksList();
        }

        /// <summary>
        /// Updates the tree view to show all Places that the user selected in the person
        /// list control. Also includes all family members that the user selected from the 
        /// Personview.xaml.
        /// </summary>
        private void InnerRefreshLinksList()
        {
            // Snapshot of the checked fact nodes taken before the tree is cleared.
            // CheckNodeIfNecessary compares it with ==, and on interface-typed tuple items that
            // means reference equality, so it only matches the same person and fact objects.
            List<Tuple<IPerson, IFact>> beforeClear =
                (from node in placesTreeList1.Nodes.SelectMany(n => n.Nodes).Where(n => n.Checked)
                 select (node.Tag as Tuple<IPerson, IFact>)).ToList();

            // People who were shown before the rebuild. Their fact checks come from the snapshot;
            // everyone else gets remembered or default checks.
            List<IPerson> peopleInTree = (from n in placesTreeList1.Nodes
                                          select (n.Tag as Tuple<IPerson, IFact>).Item1).ToList();

            // Paired with EndNodeListChange after all nodes are added, so the whole rebuild
            // happens inside one change bracket.
            placesTreeList1.BeginNodeListChange();
            placesTreeList1.ClearNodes();

            // Every check set by code from here on would otherwise reach AfterCheck and redraw the
            // map. The flag is cleared only after EndNodeListChange.
            _treeNodeInitializing = true;
            this.linksDict.Clear();
            // The people come from the presenter's person-to-facts list and are ordered by the
            // comparer that matches the person view's current sort order.
            List<IPerson> li = new List<IPerson>(this._presenter._sortlist.Keys);

            //sorting people 
            IComparer<IPerson> comparer = this._presenter.SelectComparer(this._personInfoView.SortOrder);
            li.Sort(comparer);

            foreach (IPerson person in li)
            {
                if (this._presenter._sortlist[person] != null)
                {
                    List<IFact> listoffact = this._presenter._sortlist[person] as List<IFact>;
                    // Chronological order matters: the birth year has to be known before temple
                    // ordinances are tested, and the Death/Burial switch below applies to every
                    // fact that comes after it.
                    listoffact.Sort(new ChronologicalFactComparer());

                    // Becomes true at the first Death or Burial fact and stays true for the rest
                    // of this person's facts. From then on temple ordinances are dropped, and
                    // remembered checks are not restored for later facts.
                    bool isOrdinance = false;
                    IDate BirthDate = null;
                    IPlacesTreeNode BirthNode = null;
                    IPlacesTreeNode VitalNode = null;
                    IPlacesTreeNode NullPlaceNode = null;

                    foreach (IFact sfact in listoffact)
                    {
                        IPlacesTreeNode factNode = null;

                        if (sfact.Type.ID == (int)PersonFactTypeID.Birth)
                        {
                            BirthDate = sfact.Date;
                        }

                        if (sfact.Type.ID == (int)PersonFactTypeID.Death || sfact.Type.ID == (int)PersonFactTypeID.Burial)
                        {
                            isOrdinance = true;
                        }

                        if (isOrdinance)
                        {
                            if (!IsTempleOrdinance(sfact))
                            {
                                factNode = AddLinkToTree(person, sfact);
                                // VitalNode becomes the node of a Death fact that has a place and
                                // is the person's preferred Death fact.
                                if (sfact.Type.ID == (int)PersonFactTypeID.Death && sfact.Place != null
                                    && person.Facts.GetPreferred(sfact.Type.ID) == sfact)
                                    VitalNode = factNode;
                            }
                        }
                        else
                        {
                            if (!IsTempleOrdinance(sfact))
                            {
                                factNode = AddLinkToTree(person, sfact);
                            }
                            else
                            {
                                //show this temple ordinance only if it was made before BirthDate + 100.
                                if (BirthDate != null && sfact.Date != null
                                    && BirthDate.Year != null && sfact.Date.Year != null)
                                {
                                    // With a birth in 1800, a baptism dated 1850 passes (1900 >
                                    // 1850), but one dated 1950 is hidden. Both years are
                                    // nullable, which is why they are checked for null first.
                                    if (BirthDate.Year + 100 > sfact.Date.Year)
                                        factNode = AddLinkToTree(person, sfact);
                                }
                                else
                                    factNode = AddLinkToTree(person, sfact);
                            }

                            // TryGetValue leaves false when the key is missing, so facts that were
                            // never checked start unchecked. factNode is null when the fact type
                            // has no place flag or the fact has no place.
                            if (factNode != null && !peopleInTree.Contains(person))
                            {
                                bool selectedFactNodes = false;
                                this._factSelectedMemory.TryGetValue(string.Format("{0}_{1}", person.ID, sfact.ID), out selectedFactNodes);
                                factNode.Checked = selectedFactNodes;
                            }
                        }
                        // The first fact in date order that has a place, is the person's preferred
                        // fact of its type and actually produced a node. A null factNode leaves
                        // BirthNode null, so a later fact can still take it.
                        if (BirthNode == null)
                        {
                            if (sfact.Place != null)
                                if (person.Facts.GetPreferred(sfact.Type.ID) == sfact)
                                    BirthNode = factNode;
                        }
                        // Overwritten by each later preferred fact with a place, so it holds
                        // whatever the last such fact in date order produced.
                        if (sfact.Place != null)
                            if (person.Facts.GetPreferred(sfact.Type.ID) == sfact)
                                NullPlaceNode = factNode;
                    }//end foreach

                    // Default checks for people new to the tree. Example: preferred Birth in A and
                    // Residence in B, no Death: both Birth and Residence are checked. Add a
                    // preferred Death in C: Birth and Death are checked, and Residence is not.
                    if (!peopleInTree.Contains(person))
                    {
                        if (BirthNode != null)
                        {
                            BirthNode.Checked = true;
                        }

                        if (VitalNode != null)
                        {
                            VitalNode.Checked = true;
                        }
                        else if(NullPlaceNode != null)
                        {
                            NullPlaceNode.Checked = true;
                        }
                    }
                }
            }

            // People who were already shown get their previous fact checks back from the snapshot.
            // Their facts that were not checked before, including facts added since, end up
            // unchecked.
            foreach (IPlacesTreeNode node in placesTreeList1.Nodes.Where(
                n => peopleInTree.Contains((n.Tag as Tuple<IPerson, IFact>).Item1)).SelectMany(n => n.Nodes))
            {
                CheckNodeIfNecessary(node, beforeClear);
            }

            // The first person node is selected and expanded so the list opens on a person.
            if (placesTreeList1.NodesCount != 0)
            {
                IPlacesTreeNode node = placesTreeList1.Nodes.First();
                node.Selected = true;
                node.Expand();
            }

            placesTreeList1.EndNodeListChange();
            _treeNodeInitializing = false;

            //show all locations on Map
            this.showAllPeopleToolStripMenuItem_Click(this, EventArgs.Empty);
        }

        /// <summary>
        /// Sets the check to true only when the snapshot holds the same person and fact objects.
        /// Nodes whose Tag is not a person/fact tuple are left as they are.
        /// </summary>
        private static void CheckNodeIfNecessary(IPlacesTreeNode node, IEnumerable<Tuple<IPerson, IFact>> selected)
        {
            Tuple<IPerson, IFact> item = node.Tag as Tuple<IPerson, IFact>;

            if (item != null)
            {
                node.Checked = selected.Any(s => s.Item1 == item.Item1 && s.Item2 == item.Item2);
            }
        }

        /// <summary>
        /// Tests the HasPlace bit of the fact type's info flags.
        /// </summary>
        private static bool IsPlaceFact(FactTypeInfo ftInfo)
        {
            return (ftInfo & FactTypeInfo.HasPlace) == FactTypeInfo.HasPlace;
        }

        /// <summary>
        /// Identify if the fact type is 'Temple Ordinance' such as Baptism, Endowment, Sealing or Sealing Spouse and
        /// return TRUE or FALSE accordingly.
        /// </summary>
        /// <param name="fact">Fact</param>
        /// <returns>TRUE or FALSE</returns>
        private bool IsTempleOrdinance(IFact fact)
        {
            if (fact.Type.ID == (int)PersonFactTypeID.Baptism || fact.Type.ID == (int)PersonFactTypeID.Endowment || fact.Type.ID == (int)PersonFactTypeID.Sealing || fact.Type.ID == (int)PersonFactTypeID.SealingSpouse)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns null for fact types without the HasPlace flag and for facts whose place is null.
        /// Otherwise it finds or creates the person's node and adds a fact child under it. A person
        /// node can therefore be created, checked and left with no children when the fact has no
        /// place.
        /// </summary>
        private IPlacesTreeNode AddLinkToTree(IPerson person, IFact fact)
        {
            if (!IsPlaceFact(fact.Type.Info))
            {
                return null;
            }

            // find the node for the person
            IPlacesTreeNode factNode = null;
            IPlacesTreeNode personNode = null;

            if (person != null)
            {
                // Linear search of the person nodes using Equals, so a person gets a single
                // top-level node no matter how many facts they have.
                foreach (IPlacesTreeNode node in placesTreeList1.Nodes)
                {
                    if ((node.Tag as Tuple<IPerson, IFact>).Item1.Equals(person))
                    {
                        personNode = node;
                        break;
                    }
                }

                if (personNode == null)
                {
                    // The label format follows the sort order: "FML" when sorting by given name,
                    // "R" otherwise, to match the order people appear in.
                    string format = "R";

                    if (_personInfoView.SortOrder == PersonSortOrder.GivenName)
                    {
                        format = "FML";
                    }
                    personNode = placesTreeList1.CreateNode(
                        person.ToString(format));
                    placesTreeList1.AddNode(personNode);
                    personNode.Tag = Tuple.Create(person, (IFact)null);
                    // New person nodes start checked. During a rebuild _treeNodeInitializing is
                    // set, so this check is not sent to the map.
                    personNode.Checked = true;
                }
                
            }

            // add the place node as a child node of the person
            if (personNode != null)
            {
                string dateString = "";
                if (fact.Date != null)
                {
                    // The date part is empty when the fact has no date, so the label is then just
                    // the type and the place on the next line.
                    dateString = " " + fact.Date;
                }

                if (fact.Place != null)
                {
                    // Each fact that gets a node is appended to the presenter's EventPlaceList.
                    _presenter.EventPlaceList.Add(fact);

                    string placeString = Environment.NewLine + fact.Place;
                    factNode =
                        placesTreeList1.CreateNode(
                        (string.Format(GlobalStrings.LabelFormat, fact.Type)) + dateString + placeString);
                    personNode.AddNode(factNode);
                    factNode.Tag = Tuple.Create(person, fact);
                }
            }

            return factNode;
        }

        #endregion

        // called by the presenter when something on the map causes the
        // selection in the place tree to change
        internal void HandlePersonSelected(IPerson person)
        {
            // The facts are shown first. Then the remembered checks are dropped, so the next
            // rebuild uses default checks, and the matching person node is selected.
            DisplayPersonFacts(person);

            this._factSelectedMemory = new Dictionary<string, bool>();
            foreach (IPlacesTreeNode node in placesTreeList1.Nodes)
            {
                if ((node.Tag as Tuple<IPerson, IFact>).Item1.Equals(person))
                {
                    node.Selected = true;
                    break;
                }
            }
        }

        #region Display Person Facts
        /// <summary>
        /// Order of calls: the presenter loads links for the person, builds the person list from
        /// the view's family and generation options, and then the person view shows that person.
        /// </summary>
        private void DisplayPersonFacts(IPerson person)
        {
            this._presenter.GetLinks(person);
            this._personInfoView.PersonList = this._presenter.GetPeopleList(
                this._personInfoView.IncludeImmediateFamily, this._personInfoView.GenerationsCount);
            this._personInfoView.DisplayPersonInfo(person);
        }


        #endregion
        #region Event Handlers

        /// <summary>
        /// Wired to the "Go to" menu item. It passes the node's fact, which is null for a person
        /// node.
        /// </summary>
        private void btnGoto_Click(object sender, EventArgs e)
        {
            IPlacesTreeNode node = placesTreeList1.SelectedNodes.FirstOrDefault();

            if (node != null)
            {
                Tuple<IPerson, IFact> pfPair = node.Tag as Tuple<IPerson, IFact>;
                if (pfPair != null)
                {
                    this._presenter.GotoPerson(pfPair.Item1, pfPair.Item2);
                }
            }
        }

        /// <summary>
        /// Sets each menu item just before the menu opens, from the first selected node and the
        /// presenter's read-only state. In read-only mode only "Edit person" is disabled here; "Go
        /// to" keeps whatever state it had.
        /// </summary>
        private void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            IPlacesTreeNode node = placesTreeList1.SelectedNodes.FirstOrDefault();

            if (!this._presenter.IsReadOnly())
            {
                editPersonToolStripMenuItem.Enabled = goToToolStripMenuItem.Enabled
                                                     = placesTreeList1.NodesCount != 0 && node != null;
            }
            else
            {
                editPersonToolStripMenuItem.Enabled = false;
            }

            // Update menu items based on the selected node.
            if (!this._presenter.IsReadOnly() && node != null)
            {
                Tuple<IPerson, IFact> pfPair = node.Tag as Tuple<IPerson, IFact>;
                // The place commands appear only in editable mode and only for a fact node whose
                // fact has a place.
                if (pfPair != null && pfPair.Item2 != null && pfPair.Item2.Place != null)
                {
                    IPlace place = pfPair.Item2.Place;

                    // A place counts as standardized when it has a name and a code above zero. A
                    // place with Code 0 or no code shows "Edit this place name".
                    bool isStandardized = place.Name != null && place.Code != null && place.Code > 0;
                    this.toolStripMenuItemChangePlaceName.Visible = this.toolStripMenuItemChangePlaceName.Enabled = true;
                    this.editThisPlaceNameToolStripMenuItem.Visible = !isStandardized;
                    this.editThisPlaceNameToolStripMenuItem.Enabled = !isStandardized;
                    this.MoveToDescriptionToolStripMenuItem.Visible = this.MoveToDescriptionToolStripMenuItem.Enabled = true;
                    this.deletePlaceToolStripMenuItem.Visible = this.deletePlaceToolStripMenuItem.Enabled = true;
                    this.mergePlaceToolStripMenuItem.Visible = this.mergePlaceToolStripMenuItem.Enabled = true;
                }
                else
                {
                    this.toolStripMenuItemChangePlaceName.Visible = this.toolStripMenuItemChangePlaceName.Enabled = false;
                    this.editThisPlaceNameToolStripMenuItem.Visible = this.editThisPlaceNameToolStripMenuItem.Enabled = false;
                    this.MoveToDescriptionToolStripMenuItem.Visible = this.MoveToDescriptionToolStripMenuItem.Enabled = false;
                    this.deletePlaceToolStripMenuItem.Visible = this.deletePlaceToolStripMenuItem.Enabled = false;
                    this.mergePlaceToolStripMenuItem.Visible = this.mergePlaceToolStripMenuItem.Enabled = false;
                }
            }
            else
            {
                this.toolStripMenuItemChangePlaceName.Visible = this.toolStripMenuItemChangePlaceName.Enabled = false;
                this.editThisPlaceNameToolStripMenuItem.Visible = this.editThisPlaceNameToolStripMenuItem.Enabled = false;
                this.MoveToDescriptionToolStripMenuItem.Visible = this.MoveToDescriptionToolStripMenuItem.Enabled = false;
                this.deletePlaceToolStripMenuItem.Visible = this.deletePlaceToolStripMenuItem.Enabled = false;
                this.mergePlaceToolStripMenuItem.Visible = this.mergePlaceToolStripMenuItem.Enabled = false;
            }

            if (node != null)
            {
                Tuple<IPerson, IFact> pfPair = node.Tag as Tuple<IPerson, IFact>;

                // "Show all people" is offered only when there is more than one person node.
                this.showAllPeopleToolStripMenuItem.Visible = this.showAllPeopleToolStripMenuItem.Enabled = this.placesTreeList1.NodesCount > 1;

                if (pfPair.Item1 != null)
                {
                    // "Show only this person" is offered when there are other people to hide, or
                    // when this node is unchecked and can be shown.
                    this.showOnlyThisPersonToolStripMenuItem.Visible =
                        this.showOnlyThisPersonToolStripMenuItem.Enabled =
                        this.placesTreeList1.NodesCount > 1 || !node.Checked;

                    // Counts this node's children that have a place. "Show all places" appears
                    // only when there are at least two of them.
                    int openFacts = 0;

                    foreach (IPlacesTreeNode fnode in node.Nodes)
                    {
                        Tuple<IPerson, IFact> tuple = fnode.Tag as Tuple<IPerson, IFact>;
                        if (tuple.Item2 != null && tuple.Item2.Place != null) openFacts++;
                    }

                    this.showAllPoiToolStripMenuItem.Visible = this.showAllPoiToolStripMenuItem.Enabled = openFacts > 1;

                    // "Select this person" is hidden when the node's person is already the
                    // presenter's selected person.
                    if (pfPair.Item1.ID == this._presenter.SelectedPerson.ID)
                    {
                        this.selectThisPersonToolStripMenuItem.Visible = this.selectThisPersonToolStripMenuItem.Enabled = false;
                    }
                    else
                    {
                        this.selectThisPersonToolStripMenuItem.Visible = this.selectThisPersonToolStripMenuItem.Enabled = true;
                    }
                }
                else
                {

                    this.showOnlyThisPersonToolStripMenuItem.Visible = this.showOnlyThisPersonToolStripMenuItem.Enabled = false;
                    this.showAllPoiToolStripMenuItem.Visible = this.showAllPoiToolStripMenuItem.Enabled = false;
                }
            }
            else
            {
                this.showAllPeopleToolStripMenuItem.Visible = this.showAllPeopleToolStripMenuItem.Enabled = false;
                this.showOnlyThisPersonToolStripMenuItem.Visible = this.showOnlyThisPersonToolStripMenuItem.Enabled = false;
                this.showAllPoiToolStripMenuItem.Visible = this.showAllPoiToolStripMenuItem.Enabled = false;
                this.selectThisPersonToolStripMenuItem.Visible = this.selectThisPersonToolStripMenuItem.Enabled = false;
            }
        }

        private void contextMenuStrip_Opened(object sender, EventArgs e)
        {
            // Restores the selection of the node that was clicked before the menu opened, then
            // forgets it so a later opening does not reuse it.
            if (this.selectedNode != null) this.selectedNode.Selected = true;
            this.selectedNode = null;
        }

        #region IPlacesPersonFactsView Members

        void IPlacesPersonFactsView.ReceiveFocus()
        {
            this.placesTreeList1.Focus();
        }

        #endregion

        private void linkTerms_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {   
                // Set the wait cursor
                this.Cursor = Cursors.WaitCursor;
                // The URL is fetched from the presenter each time and kept in the link's Tag. Any
                // failure, including a missing location, is swallowed, and the finally block
                // restores the cursor.
                linkTerms.Tag = this._presenter.getURL(FTM.Services.Location.PLACETERMS).Location.ToString();
                // if the url is found, open it in a browser
                if (linkTerms.Tag != null) Utils.OpenUrlInBrowser(linkTerms.Tag as string);
            }
            catch (Exception)
            {

            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void linkPrivacy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {   
                // Set the wait cursor
                this.Cursor = Cursors.WaitCursor;
                // Same as the terms link, with the privacy location.
                linkPrivacy.Tag = this._presenter.getURL(FTM.Services.Location.PLACEPRIVACY).Location.ToString();
                // if the url is found, open it in a browser
                if (linkPrivacy.Tag != null) Utils.OpenUrlInBrowser(linkPrivacy.Tag as string);
            }
            catch (Exception)
            {

            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
        private void editPersonToolStripMenuItem_Click(object sender, EventArgs e)
        {
            IPlacesTreeNode node = placesTreeList1.SelectedNodes.FirstOrDefault();

            if (node != null)
            {
                Tuple<IPerson, IFact> pfPair = node.Tag as Tuple<IPerson, IFact>;
                if (pfPair != null)
                {
                    this._presenter.EditPerson(pfPair.Item1);
                    return;
                }
                // Falls back to the presenter's selected person when the node's Tag is not a
                // person/fact tuple.
                this._presenter.EditPerson(this._presenter.SelectedPerson);
            }
        }

        /// <summary>
        /// Like the other place commands, the selected node only decides whether the call is made:
        /// it needs a fact with a place. The presenter method receives no argument.
        /// </summary>
        private void deletePlaceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            IPlacesTreeNode node = placesTreeList1.SelectedNodes.FirstOrDefault();

            if (node != null)
            {
                Tuple<IPerson, IFact> pfPair = node.Tag as Tuple<IPerson, IFact>;
                if (pfPair != null)
                {
                    if (pfPair.Item2 != null && pfPair.Item2.Place != null)
                        this._presenter.DeletePlace();
                }
            }
        }

        /// <summary>
        /// Runs only when the selected node is a fact with a place; the node only decides whether
        /// the call is made.
        /// </summary>
        private void MoveToDescriptionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            IPlacesTreeNode node = placesTreeList1.SelectedNodes.FirstOrDefault();

            if (node != null)
            {
                Tuple<IPerson, IFact> pfPair = node.Tag as Tuple<IPerson, IFact>;
                if (pfPair != null)
                {
                    if (pfPair.Item2 != null && pfPair.Item2.Place != null)
                        this._presenter.MoveToDescription();
                }
            }
        }

        /// <summary>
        /// Runs only for a fact node with a place. The call itself passes no node data.
        /// </summary>
        private void editThisPlaceNameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            IPlacesTreeNode node = placesTreeList1.SelectedNodes.FirstOrDefault();

            if (node != null)
            {
                Tuple<IPerson, IFact> pfPair = node.Tag as Tuple<IPerson, IFact>;
                if (pfPair != null)
                {
                    if (pfPair.Item2 != null && pfPair.Item2.Place != null)
                        this._presenter.SearchForPlace();
                }
            }
        }

        /// <summary>
        /// Same gate as the other place commands: a fact node with a place.
        /// </summary>
        private void toolStripMenuItemChangePlaceName_Click(object sender, EventArgs e)
        {
            IPlacesTreeNode node = placesTreeList1.SelectedNodes.FirstOrDefault();

            if (node != null)
            {
                Tuple<IPerson, IFact> pfPair = node.Tag as Tuple<IPerson, IFact>;
                if (pfPair != null)
                {
                    if (pfPair.Item2 != null && pfPair.Item2.Place != null)
                        this._presenter.ChangePlaceName();
                }
            }
        }

        /// <summary>
        /// Same gate as the other place commands: a fact node with a place.
        /// </summary>
        private void mergePlaceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            IPlacesTreeNode node = placesTreeList1.SelectedNodes.FirstOrDefault();

            if (node != null)
            {
                Tuple<IPerson, IFact> pfPair = node.Tag as Tuple<IPerson, IFact>;
                if (pfPair != null)
                {
                    if (pfPair.Item2 != null && pfPair.Item2.Place != null)
                        this._presenter.MergePlace();
                }
            }
        }

        /// <summary>
        /// Checks every child that has a place while AfterCheck is muted, then sends one redraw
        /// with all of them. The person node is checked after the flag is cleared, so that one
        /// change does reach the map. Example: three children, two with places: both get checked
        /// and OnMapRedrawLine gets those two facts.
        /// </summary>
        private void showAllPoiToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._treeNodeInitializing = true;
            IPlacesTreeNode node = placesTreeList1.SelectedNodes.FirstOrDefault();
            PersonID personID = (node.Tag as Tuple<IPerson, IFact>).Item1.ID;

            List<IFact> facts = new List<IFact>();

            foreach (IPlacesTreeNode subNode in node.Nodes)
            {
                Tuple<IPerson, IFact> pfFact = subNode.Tag as Tuple<IPerson, IFact>;
                if (pfFact.Item2 != null && pfFact.Item2.Place != null)
                {
                    facts.Add(pfFact.Item2);
                    subNode.Checked = true;
                }
            }
            if (facts.Count > 0)
                this._presenter.OnMapRedrawLine(personID, facts);
            this._treeNodeInitializing = false;
            node.Checked = true;
        }

        /// <summary>
        /// Works on the person node, using the parent when a fact node is selected. That node is
        /// checked and every other person node is unchecked, and each change goes through
        /// AfterCheck to show or hide that person on the map.
        /// </summary>
        private void showOnlyThisPersonToolStripMenuItem_Click(object sender, EventArgs e)
        {
            IPlacesTreeNode node = placesTreeList1.SelectedNodes.FirstOrDefault();

            if (node == null) return;

            IPlacesTreeNode targetNode = node.ParentNode == null ? node : node.ParentNode; //check fact or person node?

            foreach (IPlacesTreeNode m in placesTreeList1.Nodes)
            {
                if (m != targetNode)
                {
                    m.Checked = false;
                }
                else
                {
                    m.Checked = true;
                }
            }
        }

        private void showAllPeopleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // ToList takes a copy of the nodes, so the loop does not walk the live collection
            // while check handlers run.
            foreach (IPlacesTreeNode node in placesTreeList1.Nodes.ToList())
            {
                node.Checked = true;
            }
        }

        /// <summary>
        /// Makes the selected node's person the presenter's selected person. A fact node gives the
        /// same person, since its tuple carries it too.
        /// </summary>
        private void selectThisPersonToolStripMenuItem_Click(object sender, EventArgs e)
        {
            IPerson currentPerson = null;
            IPlacesTreeNode node = placesTreeList1.SelectedNodes.FirstOrDefault();

            if (node == null) return;

            currentPerson = (node.Tag as Tuple<IPerson, IFact>).Item1;

            if (currentPerson != null)
            {
                this._presenter.OnPlacesPersonSelected(currentPerson);
            }
        }

        /// <summary>
        /// Ignored while the flag is set. A person node shows or hides that person on the map. A
        /// fact node sends the whole set of its checked siblings as a new line for the person. A
        /// fact without a place is unchecked again and nothing is sent.
        /// </summary>
        private void placesTreeList1_AfterCheck(object source,
            PlacesTreeEventArgs args)
        {
            if (!_treeNodeInitializing)
            {
                if (args.TreeNode.ParentNode == null)
                {
                    IPerson currentPerson = (args.TreeNode.Tag as Tuple<IPerson, IFact>).Item1;
                    this._presenter.OnMapShowHidePerson(currentPerson.ID, args.TreeNode.Checked);
                }
                else
                {
                    Tuple<IPerson, IFact> pfCurrent = args.TreeNode.Tag as Tuple<IPerson, IFact>;
                    if (pfCurrent.Item2 == null || pfCurrent.Item2.Place == null)
                    {
                        // The flag stops this uncheck from coming back into this handler.
                        this._treeNodeInitializing = true;
                        args.TreeNode.Checked = false;
                        this._treeNodeInitializing = false;
                        return;
                    }

                    IPlacesTreeNode parent = args.TreeNode.ParentNode;

                    IList<IFact> selectedFacts = new List<IFact>();
                    foreach (IPlacesTreeNode node in parent.Nodes)
                    {
                        Tuple<IPerson, IFact> pf = node.Tag as Tuple<IPerson, IFact>;
                        // Every sibling whose fact ID equals the changed fact's ID writes under
                        // this one key, so if the same fact appears twice, the last of them in
                        // node order sets the stored value.
                        string key = string.Format("{0}_{1}", pfCurrent.Item1.ID, pfCurrent.Item2.ID); //we have the case where 2 times the  same place appear...

                        if(node.Checked)
                            selectedFacts.Add(pf.Item2);

                        //update memoryFacts
                        if (pf.Item2.ID == pfCurrent.Item2.ID)
                        {
                            if (this._factSelectedMemory.ContainsKey(key))
                                this._factSelectedMemory[key] = node.Checked; //update
                            else
                                this._factSelectedMemory.Add(key, node.Checked);//new
                        }
                    }
                    // Sent once after the loop, with every checked sibling, not just the node that
                    // changed.
                    this._presenter.OnMapRedrawLine(pfCurrent.Item1.ID, selectedFacts);
                }
            }
        }

        /// <summary>
        /// A person node centres the map on the person, using the person view's centre-and-zoom
        /// setting. A fact node moves the map only when it is checked and has a place, using the
        /// place ID.
        /// </summary>
        private void placesTreeList1_AfterSelect(object source,
            PlacesTreeEventArgs e)
        {
            if (e.TreeNode == null)
            {
                return;
            }

            Tuple<IPerson, IFact> pfPair = e.TreeNode.Tag as Tuple<IPerson, IFact>;


            if(pfPair == null) return;

            if (e.TreeNode.ParentNode == null)
            {
                this._presenter.OnMapSelectPerson(pfPair.Item1.ID, this._personInfoView.CenterAndZoom);
            }
            else
            {
                if (pfPair.Item2.Place != null && e.TreeNode.Checked)
                    this._presenter.OnMapSelectFact(pfPair.Item1.ID, pfPair.Item2.Place.ID);
            }
        }

        /// <summary>
        /// Goes to the person and fact of the node the user selected.
        /// </summary>
        private void placesTreeList1_DoubleClick(object sender, EventArgs e)
        {
            IPlacesTreeNode node = placesTreeList1.SelectedNodes.FirstOrDefault();
            if (node != null)
            {
                Tuple<IPerson, IFact> pfPair = node.Tag as Tuple<IPerson, IFact>;
                if (pfPair != null)
                {
                    this._presenter.GotoPerson(pfPair.Item1, pfPair.Item2);
                }
            }
        }

        private void placesTreeList1_NodeClicked(object source,
            PlacesTreeEventArgs args)
        {
            // Kept for contextMenuStrip_Opened. The presenter gets the node's fact, or null for a
            // person node, before the node is selected.
            selectedNode = args.TreeNode;
            if (selectedNode != null)
            {
                Tuple<IPerson, IFact> pfPair = selectedNode.Tag as Tuple<IPerson, IFact>;

                IFact fact = null;
                
                if(pfPair != null && pfPair.Item2 != null)
                {
                    fact = pfPair.Item2;
                }

                this._presenter.SelectFact(fact);
                selectedNode.Selected = true;
            }
        }
        #endregion

        /// <summary>
        /// The view disposes its presenter too, so both end together.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this._presenter != null)
                {
                    this._presenter.Dispose();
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
        /// Designer setup: builds the context menu and its items, the tree, link labels and panels,
        /// applies localized resources, and connects every handler in this class to its control
        /// event.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlacesPersonFactsView));
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.editPersonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.goToToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectThisPersonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editThisPlaceNameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemChangePlaceName = new System.Windows.Forms.ToolStripMenuItem();
            this.mergePlaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MoveToDescriptionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deletePlaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showAllPoiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showOnlyThisPersonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showAllPeopleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imgWarning = new System.Windows.Forms.Button();
            this.tip = new System.Windows.Forms.ToolTip(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.placesTreeList1 = new PlacesTreeControl();
            this.lblDividerBottom = new System.Windows.Forms.Label();
            this.linkPrivacy = new System.Windows.Forms.LinkLabel();
            this.linkTerms = new System.Windows.Forms.LinkLabel();
            this.lblMSVirtualEarth = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.eventLog1 = new System.Diagnostics.EventLog();
            this.panelPersonInfo = new System.Windows.Forms.Panel();
            this.contextMenuStrip.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.eventLog1)).BeginInit();
            this.panelPersonInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editPersonToolStripMenuItem,
            this.goToToolStripMenuItem,
            this.selectThisPersonToolStripMenuItem,
            this.editThisPlaceNameToolStripMenuItem,
            this.toolStripMenuItemChangePlaceName,
            this.mergePlaceToolStripMenuItem,
            this.MoveToDescriptionToolStripMenuItem,
            this.deletePlaceToolStripMenuItem,
            this.showAllPoiToolStripMenuItem,
            this.showOnlyThisPersonToolStripMenuItem,
            this.showAllPeopleToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            this.contextMenuStrip.Opened += new System.EventHandler(this.contextMenuStrip_Opened);
            // 
            // editPersonToolStripMenuItem
            // 
            this.editPersonToolStripMenuItem.Name = "editPersonToolStripMenuItem";
            resources.ApplyResources(this.editPersonToolStripMenuItem, "editPersonToolStripMenuItem");
            this.editPersonToolStripMenuItem.Click += new System.EventHandler(this.editPersonToolStripMenuItem_Click);
            // 
            // goToToolStripMenuItem
            // 
            this.goToToolStripMenuItem.Name = "goToToolStripMenuItem";
            resources.ApplyResources(this.goToToolStripMenuItem, "goToToolStripMenuItem");
            this.goToToolStripMenuItem.Click += new System.EventHandler(this.btnGoto_Click);
            // 
            // selectThisPersonToolStripMenuItem
            // 
            this.selectThisPersonToolStripMenuItem.Name = "selectThisPersonToolStripMenuItem";
            resources.ApplyResources(this.selectThisPersonToolStripMenuItem, "selectThisPersonToolStripMenuItem");
            this.selectThisPersonToolStripMenuItem.Click += new System.EventHandler(this.selectThisPersonToolStripMenuItem_Click);
            // 
            // editThisPlaceNameToolStripMenuItem
            // 
            this.editThisPlaceNameToolStripMenuItem.Name = "editThisPlaceNameToolStripMenuItem";
            resources.ApplyResources(this.editThisPlaceNameToolStripMenuItem, "editThisPlaceNameToolStripMenuItem");
            this.editThisPlaceNameToolStripMenuItem.Click += new System.EventHandler(this.editThisPlaceNameToolStripMenuItem_Click);
            // 
            // toolStripMenuItemChangePlaceName
            // 
            this.toolStripMenuItemChangePlaceName.Name = "toolStripMenuItemChangePlaceName";
            resources.ApplyResources(this.toolStripMenuItemChangePlaceName, "toolStripMenuItemChangePlaceName");
            this.toolStripMenuItemChangePlaceName.Click += new System.EventHandler(this.toolStripMenuItemChangePlaceName_Click);
            // 
            // mergePlaceToolStripMenuItem
            // 
            this.mergePlaceToolStripMenuItem.Name = "mergePlaceToolStripMenuItem";
            resources.ApplyResources(this.mergePlaceToolStripMenuItem, "mergePlaceToolStripMenuItem");
            this.mergePlaceToolStripMenuItem.Click += new System.EventHandler(this.mergePlaceToolStripMenuItem_Click);
            // 
            // MoveToDescriptionToolStripMenuItem
            // 
            this.MoveToDescriptionToolStripMenuItem.Name = "MoveToDescriptionToolStripMenuItem";
            resources.ApplyResources(this.MoveToDescriptionToolStripMenuItem, "MoveToDescriptionToolStripMenuItem");
            this.MoveToDescriptionToolStripMenuItem.Click += new System.EventHandler(this.MoveToDescriptionToolStripMenuItem_Click);
            // 
            // deletePlaceToolStripMenuItem
            // 
            this.deletePlaceToolStripMenuItem.Name = "deletePlaceToolStripMenuItem";
            resources.ApplyResources(this.deletePlaceToolStripMenuItem, "deletePlaceToolStripMenuItem");
            this.deletePlaceToolStripMenuItem.Click += new System.EventHandler(this.deletePlaceToolStripMenuItem_Click);
            // 
            // showAllPoiToolStripMenuItem
            // 
            this.showAllPoiToolStripMenuItem.Name = "showAllPoiToolStripMenuItem";
            resources.ApplyResources(this.showAllPoiToolStripMenuItem, "showAllPoiToolStripMenuItem");
            this.showAllPoiToolStripMenuItem.Click += new System.EventHandler(this.showAllPoiToolStripMenuItem_Click);
            // 
            // showOnlyThisPersonToolStripMenuItem
            // 
            this.showOnlyThisPersonToolStripMenuItem.Name = "showOnlyThisPersonToolStripMenuItem";
            resources.ApplyResources(this.showOnlyThisPersonToolStripMenuItem, "showOnlyThisPersonToolStripMenuItem");
            this.showOnlyThisPersonToolStripMenuItem.Click += new System.EventHandler(this.showOnlyThisPersonToolStripMenuItem_Click);
            // 
            // showAllPeopleToolStripMenuItem
            // 
            this.showAllPeopleToolStripMenuItem.Name = "showAllPeopleToolStripMenuItem";
            resources.ApplyResources(this.showAllPeopleToolStripMenuItem, "showAllPeopleToolStripMenuItem");
            this.showAllPeopleToolStripMenuItem.Click += new System.EventHandler(this.showAllPeopleToolStripMenuItem_Click);
            // 
            // imgWarning
            // 
            resources.ApplyResources(this.imgWarning, "imgWarning");
            this.imgWarning.FlatAppearance.BorderSize = 0;
            this.imgWarning.Name = "imgWarning";
            this.toolTip1.SetToolTip(this.imgWarning, resources.GetString("imgWarning.ToolTip"));
            // 
            // tip
            // 
            this.tip.AutoPopDelay = 5000;
            this.tip.InitialDelay = 0;
            this.tip.IsBalloon = true;
            this.tip.ReshowDelay = 0;
            this.tip.ShowAlways = true;
            this.tip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Warning;
            this.tip.ToolTipTitle = "Unrecognized place name";
            this.tip.UseAnimation = false;
            this.tip.UseFading = false;
            // 
            // bottomPanel
            // 
            this.bottomPanel = new System.Windows.Forms.Panel();
            this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomPanel.Name = "panel2";
            this.bottomPanel.TabIndex = 2;
            this.bottomPanel.Height = 50;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.linkPrivacy);
            this.panel1.Controls.Add(this.linkTerms);
            this.panel1.Controls.Add(this.lblDividerBottom);
            this.panel1.Controls.Add(this.lblMSVirtualEarth);
            this.panel1.Controls.Add(this.placesTreeList1);
            this.panel1.Controls.Add(this.bottomPanel);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            this.bottomPanel.ResumeLayout(false);
            this.bottomPanel.PerformLayout();
            this.linkPrivacy.TabIndex = 3;
            this.linkTerms.TabIndex = 4;
            this.lblDividerBottom.TabIndex = 5;
            this.lblMSVirtualEarth.TabIndex = 6;
            // 
            // placesTreeList1
            // 
            resources.ApplyResources(this.placesTreeList1, "placesTreeList1");
            this.placesTreeList1.TabIndex = 1;
            this.placesTreeList1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.placesTreeList1.CheckBoxes = true;
            this.placesTreeList1.Width = 233;
            this.placesTreeList1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.placesTreeList1.ContextMenuStrip = this.contextMenuStrip;
            this.placesTreeList1.HotTrackingColor = System.Drawing.SystemColors.HotTrack;
            this.placesTreeList1.ItemHeight = 28;
            this.placesTreeList1.Name = "placesTreeList1";
            this.placesTreeList1.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.placesTreeList1.SelectionColor = System.Drawing.SystemColors.Highlight;
            this.placesTreeList1.UnfocusedSelectionColor = System.Drawing.SystemColors.Control;
            this.placesTreeList1.UnfocusedSelectionTextColor = System.Drawing.SystemColors.ControlText;
            this.placesTreeList1.AfterCheck += new System.EventHandler<PlacesTreeEventArgs>(this.placesTreeList1_AfterCheck);
            this.placesTreeList1.AfterSelect += new System.EventHandler<PlacesTreeEventArgs>(this.placesTreeList1_AfterSelect);
            this.placesTreeList1.NodeClicked += new System.EventHandler<PlacesTreeEventArgs>(this.placesTreeList1_NodeClicked);
            this.placesTreeList1.DoubleClick += new System.EventHandler(this.placesTreeList1_DoubleClick);
            // 
            // lblDividerBottom
            // 
            resources.ApplyResources(this.lblDividerBottom, "lblDividerBottom");
            this.lblDividerBottom.BackColor = System.Drawing.SystemColors.ControlDark;
            this.lblDividerBottom.Name = "lblDividerBottom";
            // 
            // linkPrivacy
            // 
            resources.ApplyResources(this.linkPrivacy, "linkPrivacy");
            this.linkPrivacy.Name = "linkPrivacy";
            this.linkPrivacy.TabStop = true;
            this.linkPrivacy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkPrivacy_LinkClicked);
            // 
            // linkTerms
            // 
            resources.ApplyResources(this.linkTerms, "linkTerms");
            this.linkTerms.Name = "linkTerms";
            this.linkTerms.TabStop = true;
            this.linkTerms.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkTerms_LinkClicked);
            // 
            // lblMSVirtualEarth
            // 
            resources.ApplyResources(this.lblMSVirtualEarth, "lblMSVirtualEarth");
            this.lblMSVirtualEarth.Name = "lblMSVirtualEarth";
            // 
            // eventLog1
            // 
            this.eventLog1.SynchronizingObject = this;
            // 
            // panelPersonInfo
            // 
            resources.ApplyResources(this.panelPersonInfo, "panelPersonInfo");
            this.panelPersonInfo.Controls.Add(this.imgWarning);
            this.panelPersonInfo.Name = "panelPersonInfo";
            // 
            // PlacesPersonFactsView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelPersonInfo);
            this.Name = "PlacesPersonFactsView";
            resources.ApplyResources(this, "$this");
            this.contextMenuStrip.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.eventLog1)).EndInit();
            this.panelPersonInfo.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

    }
}
