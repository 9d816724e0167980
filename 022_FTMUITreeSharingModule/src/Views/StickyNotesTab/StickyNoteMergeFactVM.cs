using System;
using System.Windows.Input;
using FTM.Shared.ViewModels;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.TreeSharingModule.Views.StickyNotesTab
{
    /// <summary>
    /// One fact of the sticky notes' merge list: a fact of its own (built from the fact data
    /// given), with the edit and delete actions of the tab that lists it.
    /// </summary>
    public class StickyNoteMergeFactVM : ViewModelBase
    {
        private readonly Action<StickyNoteMergeFactVM> _editAction;
        private readonly Action<StickyNoteMergeFactVM> _deleteAction;

        public StickyNoteMergeFactVM(FactData factData, Action<StickyNoteMergeFactVM> editAction,
            Action<StickyNoteMergeFactVM> deleteAction)
        {
            _editAction = editAction;
            _deleteAction = deleteAction;
            SetFactData(factData);
        }

        public IFact Fact { get; private set; }

        /// <summary>
        /// The fact type's label (its name when it has none).
        /// </summary>
        public string Name => Fact?.Type?.Label ?? Fact?.Type?.Name;

        /// <summary>
        /// The fact's text (a name fact's name).
        /// </summary>
        public string Text
        {
            get => Fact?.Text;
            set
            {
                Fact.Text = value;
                Update();
            }
        }

        /// <summary>
        /// The fact as the list shows it (date, place and text).
        /// </summary>
        public string Value => Fact?.ToString();

        public ICommand EditCommand => Get<ICommand>() ?? CreateCommand(() => _editAction?.Invoke(this));

        public ICommand DeleteCommand => Get<ICommand>() ?? CreateCommand(() => _deleteAction?.Invoke(this));

        /// <summary>
        /// The item's fact is replaced by one made of the data given.
        /// </summary>
        public void SetFactData(FactData factData)
        {
            Fact = new TaldaTor.Shared.Data.Fact(null, factData);
            RaisePropertyChanged(nameof(Fact));
            Update();
        }

        /// <summary>
        /// Tells the view the fact changed.
        /// </summary>
        public void Update()
        {
            RaisePropertyChanged(nameof(Name));
            RaisePropertyChanged(nameof(Text));
            RaisePropertyChanged(nameof(Value));
        }
    }
}
