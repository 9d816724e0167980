using System.Windows.Controls;

namespace FTM.UI.Common.TreeVaultInviteGuest.Controls
{
    /// <summary>
    /// The text box of a place field (022's PlaceNameControl), which reads its text and follows
    /// its text changes, focus loss and keys; the field works out the place from the text.
    /// </summary>
    public class AutoCompleteTextBox : TextBox
    {
    }
}
