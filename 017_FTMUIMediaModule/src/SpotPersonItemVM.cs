/*
 * Wraps one album-walk tap person for display in a list, exposing its tree person, a display name
 * and a sex. A click hands this instance to the callback supplied by the owner, which defaults to
 * none.
 */
using FTM.Shared;
using FTM.Shared.AlbumWalk.Interfaces;
using FTM.Shared.ViewModels;
using TaldaTor.Shared.Interfaces;
using System;
using System.Windows.Input;

namespace FTM.UI.MediaModule
{
    public class SpotPersonItemVM : ViewModelBase
    {
        private readonly Action<SpotPersonItemVM> _clickAction;
        private readonly IAWTapPerson _tapPerson;

        public Guid PersonGuid
        {
            get
            {
                // A tap person id that isn't a GUID yields Guid.Empty instead of throwing.
                if (!Guid.TryParse(_tapPerson.Id, out var personGuid))
                    return Guid.Empty;
                return personGuid;
            }
        }

        public IPerson Person
        {
            get => Get<IPerson>();
            set => Set(value);
        }

        public string PersonName
        {
            get => Get<string>();
            set => Set(value);
        }

        public Sex Sex
        {
            get => Get<Sex>();
            set => Set(value);
        }

        public ICommand ClickCommand => CreateCommand(ClickExecute);

        public SpotPersonItemVM(IAWTapPerson tapPerson, Action<SpotPersonItemVM> clickAction = null)
        {
            _tapPerson = tapPerson;
            _clickAction = clickAction;

            Person = _tapPerson?.FTMPerson;
            // The name comes from the tree person's ToString if present, otherwise from the tap
            // title, otherwise from a generic unknown-person label.
            PersonName = Person?.ToString() ?? _tapPerson?.Title ?? GlobalStrings.Unknown + " " + GlobalStrings.Person;
            // Without a tree person, the sex defaults to Unknown.
            Sex = Person?.Sex ?? Sex.Unknown;
        }

        private void ClickExecute()
        {
            _clickAction?.Invoke(this);
        }
    }
}
