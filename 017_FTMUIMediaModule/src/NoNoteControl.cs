using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.UI.MediaModule
{
    /// <summary>
    /// Placeholder shown in the notes area instead of the note text while the media item has no
    /// general note; its text comes from the owning view's resources.
    /// </summary>
    [ToolboxItem(false)]
    public class NoNoteControl : Label
    {
        public NoNoteControl()
        {
            TextAlign = ContentAlignment.MiddleCenter;
        }
    }
}
