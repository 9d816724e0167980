using System.ComponentModel;

namespace FTM.Shared.Controls.RichTextEditor
{
    /// <summary>
    /// Where a rich-text editor gets and keeps its text: the note RTF and its private flag. It
    /// raises PropertyChanged("IsPrivate") when the flag changes elsewhere.
    /// </summary>
    public interface IRichTextEditorContentProvider : INotifyPropertyChanged
    {
        string Note { get; set; }
        bool IsPrivate { get; set; }
        /// <summary>A note under a private parent cannot be made public.</summary>
        bool IsParentNotePrivate { get; }
        /// <summary>Tells the user the private flag cannot be cleared.</summary>
        void ShowIsPrivateCannotBeChanged();
    }
}
