namespace FTM.UI.Extra.Registration.ViewModels
{
    /// <summary>
    /// How a sign-in step of the registration dialog ended: signed in (Connect), put off, declined
    /// or cancelled. The dialog reads it when it decides which thank-you text to show.
    /// </summary>
    public enum LoginState
    {
        None,
        Connect,
        NotNow,
        NotInterested,
        RemindMeLater,
        ActivateLater,
        Cancel,
        CanceledByUser,
        TreeVaultLoginNotSet
    }
}
