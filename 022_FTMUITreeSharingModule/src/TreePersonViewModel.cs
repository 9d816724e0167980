/*
 * Wraps an IPerson as a bindable row: Name is formatted once at construction, Age and AgeString
 * are worked out from the birth date on every read, and both flags start false for other code to
 * set.
 */
using System.Globalization;
using FTM.Shared.ViewModels;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.TreeSharingModule
{
    public class TreePersonViewModel : ViewModelBase
    {
        public TreePersonViewModel(IPerson person)
        {
            Person = person;
            Name = person.Name.ToString("R");
            IsAlive = false;
            IsAliveAndNew = false;
        }

        public IPerson Person { get; }

        public string Name { get => Get<string>(); set => Set(value); }

        public int Age
        {
            get
            {
                var date = Person?.Birth?.Date;
                if (date == null) 
                    return 0;

                var sdn = date as SDNDate ?? new SDNDate(
                    SDNDate.Encode(date.Year, date.Month, date.Day, date.Modifier), date.Modifier);
                return new Age(sdn).Years;
            }
        }

        /// <summary>
        /// No birth date gives Age 0, so AgeString shows empty rather than "0"; negative ages are
        /// blanked too.
        /// </summary>
        public string AgeString => (Age <= 0) ? string.Empty : Age.ToString(CultureInfo.InvariantCulture);

        public bool IsAliveAndNew { get => Get<bool>(); set => Set(value); }

        public bool IsAlive { get => Get<bool>(); set => Set(value); }
    }
}
