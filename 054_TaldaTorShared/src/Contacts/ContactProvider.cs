namespace TaldaTor.Shared.Contacts
{
    /// <summary>
    /// Where a contact or contact group comes from.
    /// </summary>
    public enum ContactProvider
    {
        None,
        FtmSelf,
        Vault,
        CustomApp,
        WinPeople,
        WindowsPhoneInternal,
        apcOutlookNw
    }
}
