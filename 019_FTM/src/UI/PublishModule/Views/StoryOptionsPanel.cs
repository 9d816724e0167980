using System.Windows.Forms;

namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// The story options panel a text item's presenter keeps in its work item while the item is
    /// edited.
    /// </summary>
    internal class StoryOptionsPanel : UserControl
    {
    }
}
