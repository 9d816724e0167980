/*
 * Tree node for one person in the places tree, whose children are the distinct places found in
 * that person's facts and relationship facts. The person is read lazily from a shared sorted list
 * by index and cached. The node's identity is an ID given by the caller, or else the person's own
 * ID. Child place nodes are built without a place manager, so they load no children of their own,
 * and selecting the node reports it to PlacesViewModel.OnPersonSelected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Data;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;
using System.Windows.Input;
using TaldaTor.Shared;
using UIFramework;
using Colors = System.Drawing.Color;
using Colors2 = System.Windows.Media.Color;

namespace FTM.UI.Places
{
    public class PersonPlaceViewModel : PlaceViewModelBase
    {
        #region member variables

        /// <summary>
        /// Position of the person in _personSortedList; Person reads this once and caches the
        /// result in _person.
        /// </summary>
        private readonly int _listIndex;
        private readonly IFtmSortedList<IPerson> _personSortedList;
        private IPerson _person;
        private int? _id;
        /// <summary>
        /// WPF colors converted from the System.Drawing colors passed in; null when no list or an
        /// empty list was given.
        /// </summary>
        private IList<Colors2> _colors;

        private string _nameFormat = "R";

        #endregion

        #region ctor

        public PersonPlaceViewModel(PlaceViewModel parent,
                                    PlacesViewModel mainViewModel,
                                    int listIndex,
                                    IFtmSortedList<IPerson> personSortedList,
                                    int? id = null,
                                    IList<Colors> personColors = null)
            : base(parent, mainViewModel)
        {
            _listIndex = listIndex;
            _personSortedList = personSortedList;
            _id = id;
            if (personColors != null && personColors.Count > 0)
            {
                _colors = new List<Colors2>(personColors.Count);
                foreach (var color in personColors)
                {
                    var c = new Colors2 { R = color.R, G = color.G, B = color.B, A = color.A };
                    _colors.Add(c);
                }
            }

            // HasChildren is read here after all fields are set; when it is false DummyChild is
            // dropped so the node starts with no children.
            if (HasChildren == false)
            {
                Children.Remove(DummyChild);
            }
        }

        #endregion

        #region properties
        internal override bool HasChildren
        {
            get
            {
                return InnerHasChildren;
            }
        }

        private bool InnerHasChildren
        {
            get
            {
                // In a flat list nodes never expand, so no facts are scanned.
                if (_mainViewModel.IsFlatList)
                {
                    return false;
                }
                // IPerson2 answers directly through HasPlaces, skipping the fact scan below.
                if (Person is IPerson2)
                {
                    return ((IPerson2)Person).HasPlaces;
                }
                // Otherwise the person's own facts and those of every relationship are gathered,
                // the same set InnerLoadChildren uses, and any fact with a place means there are
                // children.
                List<IFact> facts = new List<IFact>(_person.Facts.GetAll());
                foreach (var relationship in Person.GetRelationships(false))
                {
                    facts.AddRange(relationship.Facts.GetAll());    
                }
                return facts.Any(f => f.Place != null);
            }
        }

        public IPerson Person
        {
            // Looked up on first access only; later reads return the cached person even if the
            // sorted list changes.
            get { return _person ?? (_person = _personSortedList[_listIndex]); }
        }

        public int ID
        {
            get { return _id ?? (int)Person.ID; }
        }

        public ICommand EditPerson
        {
            get
            {
                return _mainViewModel.EditPerson;
            }
        }

        public override string Name
        {
            get
            {
                return Person.ToString(NameFormat);
            }
        }

        public override string NameFormat
        {
            get
            {
                return _nameFormat;
            }
            set
            {
                _nameFormat = value;
            }

        }

        public string ToolTip
        {
            get
            {
                return BuildToolTip(Person);
            }
        }

        public IList<Colors2> ColorGroups
        {
            get
            {
                return _colors;
            }
        }
        #endregion

        #region methods
        private string BuildToolTip(IPerson person)
        {
            string toolTip = string.Empty;
            if (person != null)
            {
                char[] chars = { ' ', ',' };
                const string dateFormat = "{0:d, p}";
                var nameString = person.Name.ToString() + "\n";
                // Trim strips spaces and commas from both ends of each formatted fact; only the
                // death line has no trailing newline.
                var birthString = string.Format(dateFormat, person.Birth).Trim(chars) + "\n";
                var marriageString = string.Format(dateFormat, person.Marriage).Trim(chars) + "\n";
                if (person.Spouse != null)
                {
                    // The spouse name is appended on its own indented line under the marriage
                    // line.
                    marriageString += string.Format("     ({0})\n", person.Spouse.Name.ToString());
                }

                var deathString = string.Format(dateFormat, person.Death).Trim(chars);

                // The second format argument is always empty. A null person gives an empty string,
                // which still goes through ToToolTip.
                toolTip = string.Format(
                    GlobalStrings.PersonListToolTip,
                    nameString,
                    string.Empty,
                    birthString,
                    marriageString,
                    deathString);
            }

            return toolTip.ToToolTip();
        }

        protected override void InnerLoadChildren()
        {
            var facts = new List<IFact>(Person.Facts.GetAll());
            foreach (var relationship in Person.GetRelationships(false))
            {
                facts.AddRange(relationship.Facts.GetAll());    
            }
            // Duplicate places across facts collapse to one entry, and facts without a place are
            // dropped.
            var distinctPlaceList = new List<IPlace>(facts
                        .Select(f => f.Place)
                        .Distinct()
                        .Where(p => p != null));
            // Sorted by full place name with a null name treated as empty, so nameless places come
            // first.
            distinctPlaceList.Sort((x, y) => string.Compare(
                    x.Name != null ? x.Name.ToString() : string.Empty,
                    y.Name != null ? y.Name.ToString() : string.Empty));
            foreach (var place in distinctPlaceList)
            {
                // A null place manager gives each child no children, so place nodes under a person
                // are leaves; the format is set after creation, replacing the one chosen in the
                // constructor.
                var placeViewModel = PlaceViewModel.CreateInstance(this, _mainViewModel, place, null);
                placeViewModel.NameFormat = "G";
                Children.Add(placeViewModel);
            }
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            // Only the change to selected notifies the main view model; deselection is ignored.
            if (propertyName == "IsSelected" && IsSelected)
            {
                _mainViewModel.OnPersonSelected(this);
            }
        }

        public override bool Equals(object obj)
        {
            if (obj is PersonPlaceViewModel)
            {
                var persPlaceVm = (PersonPlaceViewModel)obj;
                // Two person nodes are equal when their IDs match, in line with GetHashCode, which
                // returns that ID.
                return ID == persPlaceVm.ID;
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return ID;
        }
        #endregion
    }
}
