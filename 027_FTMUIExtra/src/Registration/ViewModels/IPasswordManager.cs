namespace FTM.UI.Extra.Registration.ViewModels
{
    /// <summary>
    /// Remembers sign-in names and passwords per sign-in domain: a saved password is kept only
    /// once the sign-in with it is confirmed.
    /// </summary>
    public interface IPasswordManager
    {
        string LoginDomain { get; set; }

        string[] GetLogins();

        string GetPassword(string login);

        void SavePassword(string login, string password);

        void OnCredentialConfirmed();
    }
}
