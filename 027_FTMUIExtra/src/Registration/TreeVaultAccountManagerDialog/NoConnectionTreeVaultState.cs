namespace FTM.UI.Common.TreeVaultAccountManagerDialog
{
    /// <summary>
    /// Why the cloud-backup pages can't be shown: nothing wrong, the connection is being retried,
    /// or which service could not be reached.
    /// </summary>
    public enum NoConnectionTreeVaultState
    {
        None,
        RetryingConnection,
        NoInternetHost,
        FtmService,
        NoConnectionTV,
        NoConnectionFTMPayment
    }
}
