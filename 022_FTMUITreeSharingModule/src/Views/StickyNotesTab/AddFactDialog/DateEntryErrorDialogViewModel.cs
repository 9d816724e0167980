using FTM.Shared.ViewModels;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.TreeSharingModule.Views.StickyNotesTab.AddFactDialog
{
    /// <summary>
    /// The date error dialog's data: the date as typed (to be typed again), why it is wrong, the
    /// field's name as its title, and whether it may be kept as typed.
    /// </summary>
    public class DateEntryErrorDialogViewModel : ViewModelBase
    {
        public DateEntryErrorDialogViewModel(IDate date, string dateRawText, string reason, string title)
        {
            Date = date;
            DateRawText = dateRawText ?? date?.ToString() ?? string.Empty;
            Reason = reason;
            Title = title;
            AllowIgnore = true;
        }

        public IDate Date { get; }

        public string Reason { get; }

        public string Title { get; }

        public string DateRawText
        {
            get => Get<string>();
            set => Set(value);
        }

        public bool AllowIgnore
        {
            get => Get<bool>();
            set => Set(value);
        }

        public bool Ignore { get; set; }
    }
}
