/*
 * Offers the target person's partners as a list for a spouse selector, ending with an add-new
 * entry that opens an add-person dialog instead of being selected. The list is built once in the
 * constructor from the person's sorted relationships: it takes the other party of each and
 * preselects the one whose ID matches the person's current spouse. Choosing the add entry reverts
 * the visible selection and shows the dialog with the opposite sex preselected. On success it
 * inserts the new or chosen person just above the add entry and selects it. SpouseItem wraps each
 * row as an existing person with its relationship, a typed name with a sex, or plain text.
 */
using FTM.Data;
using FTM.Shared.Utilities;
using FTM.Shared.ViewModels;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace FTM.UI.TreeSharingModule.Controls.SpouseSelectionControls
{
    public class SpouseSelectionControlViewModel : ViewModelBase
    {
        private readonly WorkItem _workItem;

        private NameAuthority _nAuth = new NameAuthority();

        private FtmPerson _targetPerson;

        private ObservableCollection<SpouseItem> _spouses;

        private SpouseItem _selectedSpouse;

        private SpouseItem _addNewSpouseItem;

        public SpouseSelectionControlViewModel(WorkItem wi, FtmPerson targetPerson)
        {
            this._workItem = wi;
            this._targetPerson = targetPerson;

            SetRelationsList();
        }

        private void SetRelationsList()
        {            
            var rels = _targetPerson.GetSortedRelationships();
            _spouses = new ObservableCollection<SpouseItem>();
            var addUnknownSpouseItem = false;

            if ((rels != null) && (rels.Count > 0))
            {
                var spouse = ((IPerson)_targetPerson).Spouse;
                foreach (var rel in rels)
                {
                    IPerson relatedPerson = null;
                    // Takes whichever side of the relationship is not the target; a relationship
                    // where neither side qualifies adds no row.
                    if (rel.Secondary != null && rel.Secondary.ID != (PersonID)_targetPerson.ID)
                        relatedPerson = rel.Secondary;
                    else if (rel.Primary != null && rel.Primary.ID != (PersonID)_targetPerson.ID)
                        relatedPerson = rel.Primary;

                    if (relatedPerson != null)
                    {
                        var item = new SpouseItem(relatedPerson, rel);
                        _spouses.Add(item);
                        if (item is not null && relatedPerson.ID == spouse.ID)
                        {
                            SelectedSpouse = item;
                            addUnknownSpouseItem = false;
                        }
                    }
                }
            }
            if (addUnknownSpouseItem)
            {
                var Item = new SpouseItem(FTM.Shared.GlobalStrings.UnknownSpouseLabel);
                _spouses.Add(Item);
                SelectedSpouse = Item;
            }
            // add line "Add spouse"
            _addNewSpouseItem = new SpouseItem(FTM.Shared.GlobalStrings.AddSpouseDropDown);
            // The add entry is appended last, and later inserts use its index so it stays at the
            // end.
            _spouses.Add(_addNewSpouseItem);
        }

        public ObservableCollection<SpouseItem> Spouses { get { return _spouses; } }

        public SpouseItem SelectedSpouse
        {
            get { return Get<SpouseItem>(); }
            set
            {
                // Reference comparison with the single add entry created in SetRelationsList.
                if (value == _addNewSpouseItem)
                {
                    // This is raised before any Set, so the binding reads the previous selection,
                    // which is still stored, and the list does not stay on the add entry.
                    RaisePropertyChanged("SelectedSpouse");
                    IPerson person = _targetPerson;

                    var vm = new AddPersonDialogViewModal(_workItem);
                    // Preselects the opposite sex: Male gives Female, Female gives Male, anything
                    // else gives Unknown.
                    switch (person.Sex)
                    {
                        case Sex.Male: vm.SelectedSex = Sex.Female; break;
                        case Sex.Female: vm.SelectedSex = Sex.Male; break;
                        default: vm.SelectedSex = Sex.Unknown; break;
                    }
                    AddPersonDialog dlg = new AddPersonDialog();
                    var gendred = KinshipRole.Genderize("E", person.Sex.Reverse());
                    // Without a kinship label the title is left as the view model sets it;
                    // otherwise the person's name is shortened to fit the dialog's font and width.
                    if (!gendred.Equals(string.Empty))
                    {
                        var deliverFont = new System.Drawing.Font(SpouseSelectionControlViewModel.Convert(dlg.FontFamily), (float)dlg.FontSize);
                        vm.Title = string.Format(FTM.Shared.GlobalStrings.AddCompound, gendred.ToKinship().ToProper(), person.Name.ToString(new FTM.UI.Common.CompressedPersonNameFormatInfo(deliverFont, (int)(dlg.Width - 162))));
                    }
                    dlg.DataContext = vm;
                    var res = dlg.ShowDialog();
                    if (res == true)
                    {
                        SpouseItem newItem = null;
                        if (vm.SelectedExistedPerson != null)
                        {
                            // An existing person already in the list is selected again rather than
                            // added twice; a new row for that person has no relationship.
                            newItem = Spouses.Where(item => item.Person?.ID == vm.SelectedExistedPerson.ID).FirstOrDefault();
                            if (newItem == null)
                            {
                                newItem = new SpouseItem(vm.SelectedExistedPerson, null);
                                _spouses.Insert(_spouses.IndexOf(_addNewSpouseItem), newItem);
                            }
                        }
                        else
                        {
                            IPersonName personName = null;
                            // A name that fails to parse still yields the partly parsed name
                            // carried by the exception.
                            try
                            {
                                personName = _nAuth.ParseName(vm.PersonName);
                            }
                            catch (NameParseException nEx)
                            {
                                personName = nEx.Error.ParsedName;
                            }
                            // Typed names become name-only rows whose text is marked with a
                            // leading asterisk.
                            newItem = new SpouseItem(personName, vm.SelectedSex);
                            _spouses.Insert(_spouses.IndexOf(_addNewSpouseItem), newItem);
                        }
                        Set(newItem);
                    }
                    else
                    {
                        // On cancel the current value is stored again, so the add entry is never
                        // kept as the selection.
                        Set(SelectedSpouse);
                    }
                    return;
                }
                
                Set(value);
            }
        }

        #region CompactToNormalFontFamilyConverter
        /// <summary>
        /// Uses the first family name the WPF font lists, else the family of the system message box
        /// font.
        /// </summary>
        public static System.Drawing.FontFamily Convert(System.Windows.Media.FontFamily wpfFontFamily)
        {
            var familyName = wpfFontFamily.FamilyNames.Values.FirstOrDefault();
            if (familyName != null)
            {
                return new System.Drawing.FontFamily(familyName);
            }
            return System.Drawing.SystemFonts.MessageBoxFont.FontFamily;
        }
        #endregion

        /// <summary>
        /// One row of the spouse list; the private parameterless constructor leaves callers only
        /// the three kinds of row.
        /// </summary>
        public class SpouseItem
        {
            #region props
            private IRelationship _relationship;

            private IPerson _person;

            private IPersonName _personName;

            private Sex _personSex;

            private string _text = String.Empty;
            #endregion

            private SpouseItem()
            {
            }

            public SpouseItem(string text)
            {
                _text = text;
            }

            public SpouseItem(IPersonName personName, Sex personSex)
            {
                _personName = personName;
                _personSex = personSex;
                // A null name shows the unknown spouse label after the asterisk.
                _text = $"*{personName?.ToString() ?? FTM.Shared.GlobalStrings.UnknownSpouseLabel}";
            }

            public SpouseItem(IPerson person, IRelationship relationship)
            {
                _relationship = relationship;
                _person = person;
            }

            public override string ToString()
            {
                // A person row shows the person's name; its Text stays empty.
                if (_person != null)
                    return _person.Name.ToString();
                return _text;
            }

            #region props2
            public string Text { get { return _text; } }

            public IPersonName PersonName { get { return _personName; } }

            public IPerson Person { get { return _person; } }

            public Sex PersonSex { get { return _personSex; } }
            #endregion
        }
    }
}
