using System.Windows;
using FTM.ExeConfigLib;
using FTM.UI.Common.Constants;
using TaldaTor.Shared;
using FTM.UI.Common;
using FTM.UI.Controls;
using FTM.Shared.Controls.PhoneNumberBox;
using FTM.Shared.Converters;
using FTM.Shared.Utilities;
using FTM.UI.Common.TreeVaultInviteGuest.Constants;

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
