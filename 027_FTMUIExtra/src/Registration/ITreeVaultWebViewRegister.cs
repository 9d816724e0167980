namespace FTM.UI.Extra.Registration
{
    /// <summary>
    /// What the cloud-backup sign-up page can ask of the program once the account is made or the
    /// page is left.
    /// </summary>
    public interface ITreeVaultWebViewRegister
    {
        void Cancel();

        void Connect();
    }
}
