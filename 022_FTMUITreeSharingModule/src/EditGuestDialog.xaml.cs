using System.Windows;
using FTM.UI.Common.Constants;
using TaldaTor.Shared;
using FTM.UI.Common;
using FTM.UI.Controls;
using FTM.Shared.Utilities;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// Phone check used by the edit guest dialog. It returns true when the number is accepted.
    /// </summary>
    public interface IEditGuestDialogPhoneValidator
    {
        bool IsValidPhone(string phoneNumber);
    }
}
