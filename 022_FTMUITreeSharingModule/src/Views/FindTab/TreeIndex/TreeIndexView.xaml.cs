namespace FTM.UI.TreeSharingModule.Views.FindTab.TreeIndex
{
    using Data;
    using TaldaTor.Shared;
    using TaldaTor.Shared.Interfaces;
    using TaldaTor.Shared.Properties;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using Shared;
    using FTM.Shared.ViewModels;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;

    /// <summary>
    /// Sizes one grid column to take up whatever width the other columns leave. values[0] is the
    /// total width as a double, and values[1] is the column itself. For example, a total of 500
    /// with other columns at 120 and 200 gives 180.
    /// </summary>
    public class FillColumnWidthConverter : IMultiValueConverter
    {
        private const double c_minimalWidth = 10d;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The column's Parent must be a Grid. If values[1] is not a ColumnDefinition, or the total
        /// is not a double, the result stays 0.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var width = 0d;
            if (values[1] is ColumnDefinition currentColumn)
            {
                var totalWidth = values[0];
                if (totalWidth is double tw)
                {
                    width = tw - (currentColumn.Parent as Grid).ColumnDefinitions.Where((c) => c != currentColumn).Sum((c) => c.ActualWidth);
                    // A negative or tiny remainder is raised to 10, so a total of 300 against 320
                    // of other columns gives 10 rather than -20.
                    if (width < c_minimalWidth) width = c_minimalWidth;
                }
            }

            return width;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// This attached property only stores a ColumnDefinition on the element it is set on.
    /// </summary>
    public static class ColumnFill
    {
        public static readonly DependencyProperty ColumnFillBehaviorProperty =
            DependencyProperty.RegisterAttached("ColumnFillBehavior", typeof(ColumnDefinition), typeof(ColumnFill));

        public static ColumnDefinition GetColumnFillBehavior(DependencyObject obj)
        {
            return (ColumnDefinition)obj.GetValue(ColumnFillBehaviorProperty);
        }

        public static void SetColumnFillBehavior(DependencyObject obj, ColumnDefinition value)
        {
            obj.SetValue(ColumnFillBehaviorProperty, value);
        }
    }

    /// <summary>
    /// This is one row of the tree index. Name, Age and the contact strings are read from the
    /// lazily fetched person.
    /// </summary>
    internal class TreeIndexPersonViewModel : ViewModelBase
    {
        private IPerson _person;
        private int _personId;
        private Func<int, IPerson> _personGetter;
        private string _email;
        private string _phone;
        private Predicate<long> _isPersonInGuestList;

        /// <summary>
        /// IsAlive and IsAliveAndNew start false and are left for the caller to set. CanBeAdded is
        /// true only when a predicate is given and it reports the person as not in the guest list.
        /// </summary>
        public TreeIndexPersonViewModel(int personId, string name, int age, Func<int, IPerson> personGetter, Predicate<long> isPersonInGuestList)
        {
            _personId = personId;
            _personGetter = personGetter;

            string nameText = string.Empty;
            if (_personGetter != null)
            {
                // Reading Person here fetches and caches the person. Its name wins over the passed
                // name unless it is null or empty.
                nameText = Person?.Name?.ToString();
            }

            if (string.IsNullOrEmpty(nameText))
            {
                nameText = name;
            }

            Name = nameText;

            Age = age;

            IsAlive = false;

            IsAliveAndNew = false;

            _isPersonInGuestList = isPersonInGuestList;
            CanBeAdded = _isPersonInGuestList?.Invoke(PersonId) == false;
        }

        public int PersonId => _personId;

        /// <summary>
        /// A non-null result is fetched once and then cached. A null result is fetched again on
        /// every access. The getter must be non-null whenever this is read.
        /// </summary>
        public IPerson Person
        {
            get
            {
                if (_person == null)
                {
                    _person = _personGetter(_personId);
                }

                return _person;
            }
        }

        public string Name { get => Get<string>(nameof(Name)); private set => Set(value, nameof(Name)); }

        public int Age { get => Get<int>(nameof(Age)); private set => Set(value, nameof(Age)); }

        /// <summary>
        /// An age of 0 or below shows as blank.
        /// </summary>
        public string AgeString => Age > 0 ? Age.ToString(CultureInfo.InvariantCulture) : string.Empty;

        public bool IsAliveAndNew
        {
            get => Get<bool>(nameof(IsAliveAndNew));
            set
            {
                if (Set(value, nameof(IsAliveAndNew)))
                {
                    // The composite sort key depends on this flag, so its binding is notified as
                    // well.
                    RaisePropertyChanged(nameof(IsAliveAndNewOrCanBeAdded));
                }
            }
        }

        public bool IsAlive { get => Get<bool>(nameof(IsAlive)); set => Set(value, nameof(IsAlive)); }

        public bool HaveEmail => !string.IsNullOrEmpty(Email);

        /// <summary>
        /// Null means not looked up yet, and empty means looked up with none found. UpdatePerson
        /// resets the field to null to force a re-read.
        /// </summary>
        public string Email
        {
            get
            {
                if (_email == null)
                {
                    string emailRaw = null;
                    if (Person is FtmPerson p)
                    {
                        emailRaw = p.GetPrefferedEmail();
                    }

                    _email = emailRaw ?? string.Empty;
                }

                return _email;
            }
        }

        /// <summary>
        /// Not cached: every read joins all email facts with ", ", or returns empty when there are
        /// none.
        /// </summary>
        public string Emails
        {
            get
            {
                string emailRaw = null;
                if (Person is FtmPerson p)
                {
                    string[] emails = p.GetEmailFacts();
                    if (emails?.Length > 0)
                    {
                        emailRaw = string.Join(", ", emails);
                    }
                }

                return emailRaw ?? string.Empty;
            }
        }

        public string Phone
        {
            get
            {
                if (_phone == null)
                {
                    string phoneRaw = null;
                    if (Person is FtmPerson p)
                    {
                        phoneRaw = p.GetPrefferedPhone();
                    }

                    _phone = phoneRaw ?? string.Empty;
                }

                return _phone;
            }
        }

        /// <summary>
        /// Not cached: every read joins all phone facts with ", ", or returns empty when there are
        /// none.
        /// </summary>
        public string Phones
        {
            get
            {
                string phoneRaw = null;
                if (Person is FtmPerson p)
                {
                    string[] phones = p.GetPhoneFacts();
                    if (phones?.Length > 0)
                    {
                        phoneRaw = string.Join(", ", phones);
                    }
                }

                return phoneRaw ?? string.Empty;
            }
        }

        public bool CanBeAdded
        {
            get => Get<bool>(nameof(CanBeAdded));
            set
            {
                if (Set(value, nameof(CanBeAdded)))
                {
                    RaisePropertyChanged(nameof(IsAliveAndNewOrCanBeAdded));
                }
            }
        }

        /// <summary>
        /// The cached Person object is kept, and only the cached contact strings are cleared and
        /// re-announced. Unlike the constructor, this call needs a non-null guest-list predicate.
        /// </summary>
        public void UpdatePerson(string name, int age)
        {
            Name = name;
            Age = age;
            RaisePropertyChanged(nameof(AgeString));

            _phone = null;
            RaisePropertyChanged(nameof(Phone));
            RaisePropertyChanged(nameof(Phones));

            _email = null;
            RaisePropertyChanged(nameof(Email));
            RaisePropertyChanged(nameof(Emails));

            CanBeAdded = !_isPersonInGuestList(PersonId);
        }

        /// <summary>
        /// This is the sort key. 0 means alive and new but not addable, 1 alive, new and addable, 2
        /// neither new nor addable, and 3 addable only.
        /// </summary>
        public int IsAliveAndNewOrCanBeAdded => (IsAliveAndNew ? 0 : 2) + (CanBeAdded ? 1 : 0);
    }

    /// <summary>
    /// Only the Age column, matched case-insensitively, gets a custom comparer; every other name
    /// yields null. One comparer instance is reused, so each call overwrites its direction.
    /// </summary>
    public class TreePersonVMComparerProvider : IGridViewSortComparerProvider
    {
        private TreePersonVMAgeComparer _ageComparer;

        public IComparer GetComparer(string propertyName, ListSortDirection sortDirection)
        {
            if (propertyName?.Equals(nameof(TreeIndexPersonViewModel.Age), StringComparison.OrdinalIgnoreCase) == true)
            {
                TreePersonVMAgeComparer ageComparer = _ageComparer ?? (_ageComparer = new TreePersonVMAgeComparer());
                ageComparer.SortDirection = sortDirection;
                return ageComparer;
            }

            return null;
        }
    }

    internal class TreePersonVMAgeComparer : IComparer, IComparer<TreeIndexPersonViewModel>
    {
        public ListSortDirection SortDirection { get; set; }

        public int Compare(object lft, object rgt)
        {
            return Compare(lft as TreeIndexPersonViewModel, rgt as TreeIndexPersonViewModel);
        }

        /// <summary>
        /// Only rows marked alive contribute their age. Rows that are dead or null compare as
        /// having no age.
        /// </summary>
        public int Compare(TreeIndexPersonViewModel lft, TreeIndexPersonViewModel rgt)
        {
            int? lftAge = lft?.IsAlive == true ? (int?)lft.Age : null;
            int? rgtAge = rgt?.IsAlive == true ? (int?)rgt.Age : null;
            return Compare(lftAge, rgtAge);
        }

        /// <summary>
        /// Missing ages always go last, whatever the direction, because mult only applies between
        /// two real ages. Descending with 30 against 50 gives -1 * -1 = 1, so 50 sorts first.
        /// </summary>
        public int Compare(int? x, int? y)
        {
            if (x == null && y == null)
            {
                return 0;
            }

            int mult = SortDirection == ListSortDirection.Ascending ? 1 : -1;

            if (x == null && y != null)
            {
                // x is null, and should be at the end
                return 1;
            }

            if (x != null && y == null)
            {
                // y is null, x should be at the begining
                return -1;
            }

            if (x == y)
            {
                return 0;
            }

            if (x > y)
            {
                return 1 * mult;
            }

            if (x < y)
            {
                return -1 * mult;
            }

            return 0;
        }
    }
}
