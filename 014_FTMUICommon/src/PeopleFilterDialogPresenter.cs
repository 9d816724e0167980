/*
 * Runs a people filter dialog that reopens with the user's last confirmed choices, and builds
 * lists of a person's relatives by walking family relationships recursively. FilterInOut copies
 * the remembered selection fields into the dialog and copies them back only when the user
 * confirms. GetAncestors and GetDescendants set shared fields (generation limits, include flags
 * and lists of visited person IDs) and then call private recursive helpers that read them. Those
 * visited lists exist only during one public call. The ancestor walk also starts the descendant
 * walk for each parent's children, and both walks add to the same result collection.
 * GroupHeaderItem is a list view item that is used as a group header.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.CompositeUI.Forms;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.Commands;
using TaldaTor.Shared.Interfaces;
using FTM.People.Collection;
using Microsoft.Practices.CompositeUI;

namespace FTM.UI.Common
{
    /// <summary>
    /// Presenter that specifies the presentation logic for the people filter dialog.
    /// </summary>
    public class PeopleFilterDialogPresenter : Presenter<IPeopleFilterDialog>
    {
        /// <summary>
        /// Remembered dialog selections, which start at zero, an empty string and true. They last
        /// as long as this presenter instance, so each FilterInOut call opens the dialog with the
        /// values from the last confirmed run.
        /// </summary>
        private int listType = 0;
        private int factType = 0;
        private int factInfo = 0;
        private int filterCriteria = 0;
        private int sex = 0;
        private int relUnionNature = 0;
        private int relChildNature = 0;
        private int relStatus = 0;
        private string searchValue = "";
        private bool matchAll = true;

        /// <summary>
        /// Gets or sets the Data Service Manager.
        /// </summary>
        [ServiceDependency]
        public IDataService DataService { get; set; }

        public IPerson SelectedPerson
        {
            get
            {
                // Reads the root work item's shared state under "SelectedPerson". A stored value
                // of another type makes the cast throw InvalidCastException.
                IPerson selectedPerson = (IPerson)this.WorkItem.RootWorkItem.State["SelectedPerson"];
                return (selectedPerson);
            }
        }

        /// <summary>
        /// Returns the IDs chosen in the dialog, or an empty list when the dialog is closed with
        /// any result other than OK.
        /// </summary>
        public List<PersonID> FilterInOut(bool bFilterIn, FTM.Data.Sort.IFtmPersonSortedList personList)
        {
            List<PersonID> outList = new List<PersonID>();

            // Creating the dialog through the work item's Items lets the work item build it and
            // inject its dependencies. The using block disposes it on every exit path.
            using (PeopleFilterInOutDialog dialog = this.WorkItem.Items.AddNew<PeopleFilterInOutDialog>())
            {
                dialog.MasterList = personList;
                dialog.DataManager = this.DataService;

                // Set remembered state
                dialog.__ListType = this.listType;
                dialog.__FactType = this.factType;
                dialog.__FactInfo = this.factInfo;
                dialog.__FilterCriteria = this.filterCriteria;
                dialog.__Sex = this.sex;
                dialog.__RelUnionNature = this.relUnionNature;
                dialog.__RelChildNature = this.relChildNature;
                dialog.__RelStatus = this.relStatus;
                dialog.__SearchValue = this.searchValue;
                dialog.__MatchAll = this.matchAll;

                // Results and selections are copied back only on OK, so cancelling leaves the
                // remembered state as it was.
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    this.WorkItem.Items.Remove(dialog);
                    
                    outList = dialog.FilterList;

                    // Remember selections
                    this.listType = dialog.__ListType;
                    this.factType = dialog.__FactType;
                    this.factInfo = dialog.__FactInfo;
                    this.filterCriteria = dialog.__FilterCriteria;
                    this.sex = dialog.__Sex;
                    this.relUnionNature = dialog.__RelUnionNature;
                    this.relChildNature = dialog.__RelChildNature;
                    this.relStatus = dialog.__RelStatus;
                    this.searchValue = dialog.__SearchValue;
                    this.matchAll = dialog.__MatchAll;
                }
            }
            return (outList);
        }

        /// <summary>
        /// Defaults for the shared traversal settings, which each public call overwrites. The
        /// visited ID lists make each person expand at most once, and this also stops the recursion
        /// looping on cyclic family links.
        /// </summary>
        private int _ancestorMaxGen = 999;
        private bool _includeAllParents = true;
        private bool _includeAllSpouses = true;
        private int _decendantMaxGen = 1;
        private List<int> _ancestorsProcessed;
        private List<int> _descendantsProcessed;

        /// <summary>
        /// maxGen counts parent steps up from the person (0 is the person, 1 the parents, 2 the
        /// grandparents). decendantGen limits how far down the walk goes from each parent's
        /// children, and 0 skips siblings entirely. Spouses of every person who is expanded are
        /// added. Returns an empty list when DataService is null.
        /// </summary>
        public List<IPerson> GetAncestors(IPerson person, int maxGen, bool includeAllParents, bool includeAllSpouses, int decendantGen)
        {
            _ancestorMaxGen = maxGen;
            _includeAllParents = includeAllParents;
            _includeAllSpouses = includeAllSpouses;
            _decendantMaxGen = decendantGen;

            // Fresh lists on each call, so people visited in an earlier call are not skipped. The
            // private helpers dereference these lists, so they must only be reached through the
            // public methods.
            _ancestorsProcessed = new List<int>();
            _descendantsProcessed = new List<int>();
            List<IPerson> outPeopleList = new List<IPerson>();

            if (this.DataService != null)
            {
                outPeopleList.AddRange(GetAncestors(person));
            }

            _ancestorsProcessed = null;
            _descendantsProcessed = null;
            return outPeopleList;
        }
        private Collection<IPerson> GetAncestors(IPerson person)
        {
            Collection<IPerson> ancestors = new Collection<IPerson>();
            AddAncestors(ancestors, person, 0, false);
            return ancestors;
        }
        private void AddAncestors(Collection<IPerson> ancestors, IPerson person, int currentGen, bool includeSelf)
        {
            // Stops on a null person, on an ID already expanded, or when past the generation
            // limit. IDs are compared after a cast to int.
            if (person != null && _ancestorsProcessed.Contains((int)person.ID) == false && currentGen <= _ancestorMaxGen)
            {
                _ancestorsProcessed.Add((int)person.ID);

                // The starting person is entered with includeSelf false, so only the people
                // reached from them are added here.
                if (includeSelf) ancestors.Add(person);

                {
                    List<IRelationship> relationships = null;
                    // Either all of the person's relationships or only the preferred one. The
                    // partners are added to the result but not marked as visited, so they are
                    // expanded only if they are reached later as someone's parent.
                    if (_includeAllSpouses)
                    {
                        relationships = new List<IRelationship>(person.GetRelationships());
                    }
                    else
                    {
                        relationships = new List<IRelationship>();
                        relationships.Add(person.GetPreferredRelationship());
                    }
                    if (relationships != null && relationships.Count > 0)
                    {
                        foreach (IRelationship r in relationships)
                        {
                            if (r != null)
                            {
                                if (r.Primary != null && r.Primary.Equals(person) == false && ancestors.Contains(r.Primary) == false) ancestors.Add(r.Primary);
                                if (r.Secondary != null && r.Secondary.Equals(person) == false && ancestors.Contains(r.Secondary) == false) ancestors.Add(r.Secondary);
                            }
                        }
                    }
                }

                // Parents are fetched only below the limit. For example, with maxGen 2 the
                // grandparents (generation 2) are added, but their own parents are never looked
                // up.
                if (currentGen < _ancestorMaxGen)
                {
                    List<IRelationship> parents = null;
                    if (_includeAllParents)
                    {
                        parents = new List<IRelationship>(person.GetParents());
                    }
                    else
                    {
                        parents = new List<IRelationship>();
                        parents.Add(person.GetPreferredParents());
                    }
                    if (parents != null && parents.Count > 0)
                    {
                        foreach (IRelationship r in parents)
                        {
                            if (r != null)
                            {
                                
                                // Each parent's children enter the descendant walk at generation
                                // 1. With decendantGen 1, siblings and half-siblings (children of
                                // either parent with any partner) and their spouses are added, but
                                // not their children. This walk has its own visited list, so the
                                // starting person, as a child of their own parent, can be added to
                                // the result here.
                                if (_decendantMaxGen > 0)
                                {
                                    IList<IChild> primaryChildren = new List<IChild>();
                                    if (r.Primary != null) primaryChildren = r.Primary.GetChildren();
                                    foreach (IChild c in primaryChildren)
                                    {
                                        if (c != null) AddDescendants(ancestors, c.Person, 1, true);
                                    }
                                    IList<IChild> secondaryChildren = new List<IChild>();
                                    if (r.Secondary != null) secondaryChildren = r.Secondary.GetChildren();
                                    foreach (IChild c in secondaryChildren)
                                    {
                                        if (c != null) AddDescendants(ancestors, c.Person, 1, true);
                                    }
                                }

                                // Both parents are walked one generation higher and are added to
                                // the result themselves because includeSelf is true.
                                AddAncestors(ancestors, r.Primary, currentGen + 1, true);
                                AddAncestors(ancestors, r.Secondary, currentGen + 1, true);
                            }
                        }
                    }
                }
            }
        }
      


        /// <summary>
        /// maxGen counts child steps: 1 adds the children, 2 adds the grandchildren as well. This
        /// call forces all relationships to be used and does not touch _ancestorsProcessed. Returns
        /// an empty list when DataService is null.
        /// </summary>
        public List<IPerson> GetDescendants(IPerson person, int maxGen)
        {
            _includeAllSpouses = true;
            _decendantMaxGen = maxGen;

            _descendantsProcessed = new List<int>();
            List<IPerson> outPeopleList = new List<IPerson>();

            if (this.DataService != null)
            {
                outPeopleList.AddRange(GetDescendants(person));
            }
            _descendantsProcessed = null;
            return outPeopleList;
        }
        private Collection<IPerson> GetDescendants(IPerson person)
        {
            Collection<IPerson> descendants = new Collection<IPerson>();
            AddDescendants(descendants, person, 0, false);
            return descendants;
        }
        private void AddDescendants(Collection<IPerson> descendants, IPerson person, int currentGen, bool includeSelf)
        { 
            // Same guards as the ancestor walk, but using the descendant limit and the descendant
            // visited list.
            if (person != null && _descendantsProcessed.Contains((int)person.ID) == false && currentGen <= _decendantMaxGen)
            {
                _descendantsProcessed.Add((int)person.ID);
                
                // Called with includeSelf false from GetDescendants, so the starting person is
                // left out, although their spouses are still added below.
                if (includeSelf) descendants.Add(person);
                
                {
                    List<IRelationship> relationships = null;
                    if (_includeAllSpouses)
                    {
                        relationships = new List<IRelationship>(person.GetRelationships());
                    }
                    else
                    {
                        relationships = new List<IRelationship>();
                        relationships.Add(person.GetPreferredRelationship());
                    }
                    if (relationships != null && relationships.Count > 0)
                    {
                        foreach (IRelationship r in relationships)
                        {
                            if (r != null)
                            {
                                if (r.Primary != null && r.Primary.Equals(person) == false && descendants.Contains(r.Primary) == false) descendants.Add(r.Primary);
                                if (r.Secondary != null && r.Secondary.Equals(person) == false && descendants.Contains(r.Secondary) == false) descendants.Add(r.Secondary);
                                // The children of each relationship are walked one generation
                                // deeper. With maxGen 1, a child at generation 1 is added and
                                // their spouses are added too, but the grandchildren at generation
                                // 2 fail the guard.
                                foreach (IChild c in r.GetChildren(true))
                                {
                                    if (c != null) AddDescendants(descendants, c.Person, currentGen + 1, true);
                                }
                            }
                        }
                    }
                }
            }
        }

    }


    /// <summary>
    /// List view item used as a group header.
    /// </summary>
    public class GroupHeaderItem : ListViewItem
    {
        /// <summary>
        /// Instantiates a group header list view item
        /// </summary>
        /// <param name="text">The header text</param>
        public GroupHeaderItem(string text)
            : base(text)
        {
        }




    }

}
