using System.Windows;
using System.Windows.Controls;

namespace FTM.UI.Common.FamilyNode
{
    /// <summary>
    /// The family viewer's node for a <see cref="StickyNoteViewModel"/>; ShowNotes says whether its notes are shown.
    /// </summary>
    public class StickyNote : ContentControl
    {
        public static readonly DependencyProperty ShowNotesProperty = DependencyProperty.Register(
            nameof(ShowNotes), typeof(bool), typeof(StickyNote), new PropertyMetadata(false));

        public bool ShowNotes
        {
            get { return (bool)GetValue(ShowNotesProperty); }
            set { SetValue(ShowNotesProperty, value); }
        }
    }
}
