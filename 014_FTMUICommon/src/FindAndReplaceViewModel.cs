/*
 * Holds the options and text of a find-and-replace dialog for data binding, raising
 * PropertyChanged for each option only when its value actually changes. Whole-word matching and
 * wildcards are kept mutually exclusive, and including facts carries the same value into places.
 * The find and replace texts raise no notifications, and the two history lists are BindingList
 * instances created once in the constructor.
 */
using System.ComponentModel;

namespace FTM.UI.Common
{
    public class FindAndReplaceViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private bool _matchCase;
        private bool _findWholeWordsOnly;
        private bool _useWildCards;
        private bool _includeFacts;
        private bool _includeNotes;
        private bool _includeSources;
        private bool _includeMedia;
        private bool _includeTasks;
        private bool _includePlaces;

        public FindAndReplaceViewModel()
        {
            // The setters are private, so bound views always see these same instances; edits to
            // the lists are reported by their own change events.
            this.FindMru = new BindingList<string>();
            this.ReplaceMru = new BindingList<string>();
        }

        public bool MatchCase
        {
            get { return _matchCase; }
            set
            {
                if (_matchCase != value)
                {
                    _matchCase = value;
                    this.OnPropertyChanged("MatchCase");
                }
            }
        }

        public bool FindWholeWordsOnly
        {
            get { return _findWholeWordsOnly; }
            set
            {
                if (_findWholeWordsOnly != value)
                {
                    _findWholeWordsOnly = value;
                    OnPropertyChanged("FindWholeWordsOnly");
                    // Turning whole words on switches wildcards off. That setter sees a change
                    // from true to false and raises its own notification; because its value is
                    // false it does not call back, so the chain stops after one step.
                    if (value)
                    {
                        this.UseWildcards = false;
                    }
                }
            }
        }

        public bool UseWildcards
        {
            get { return _useWildCards; }
            set
            {
                if (_useWildCards != value)
                {
                    _useWildCards = value;
                    OnPropertyChanged("UseWildcards");
                    // Mirror of the rule above: enabling wildcards clears whole-word matching, and
                    // the recursion ends because the cleared setter is passed false.
                    if (value)
                    {
                        this.FindWholeWordsOnly = false;
                    }
                }
            }
        }

        public bool IncludeFacts
        {
            get { return _includeFacts; }
            set
            {
                // Turning facts off also turns places off, while setting IncludePlaces alone never
                // changes IncludeFacts.
                if (_includeFacts != value)
                {
                    _includeFacts = value;
                    OnPropertyChanged("IncludeFacts");
                    // places will be included automatically if fact is included
                    this.IncludePlaces = value;
                }
            }
        }

        public bool IncludeNotes
        {
            get { return _includeNotes; }
            set
            {
                if (_includeNotes != value)
                {
                    _includeNotes = value;
                    OnPropertyChanged("IncludeNotes");
                }
            }
        }

        public bool IncludeSources
        {
            get { return _includeSources; }
            set
            {
                if (_includeSources != value)
                {
                    _includeSources = value;
                    OnPropertyChanged("IncludeSources");
                }
            }
        }

        public bool IncludeMedia
        {
            get { return _includeMedia; }
            set
            {
                if (_includeMedia != value)
                {
                    _includeMedia = value;
                    OnPropertyChanged("IncludeMedia");
                }
            }
        }

        public bool IncludeTasks
        {
            get { return _includeTasks; }
            set
            {
                if (_includeTasks != value)
                {
                    _includeTasks = value;
                    OnPropertyChanged("IncludeTasks");
                }
            }
        }

        public bool IncludePlaces
        {
            get { return _includePlaces; }
            set
            {
                // Places can be set on their own, but the next change to IncludeFacts overwrites
                // this value.
                if (_includePlaces != value)
                {
                    _includePlaces = value;
                    OnPropertyChanged("IncludePlaces");
                }
            }
        }

        /// <summary>
        /// Plain auto-properties: setting them raises no PropertyChanged, so bound views are not
        /// told of changes made from code.
        /// </summary>
        public string FindText { get; set; }

        public string ReplaceText { get; set; }

        public BindingList<string> FindMru { get; private set; }

        public BindingList<string> ReplaceMru { get; private set; }

        private void OnPropertyChanged(string propertyName)
        {
            // Skips raising the event when nothing is subscribed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
