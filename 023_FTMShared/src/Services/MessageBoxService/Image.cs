namespace FTM.Shared.Services.MessageBoxService {
    /// <summary>
    /// Shares its name with System.Drawing.Image. Inside this namespace, Image means this enum, and
    /// None is 0.
    /// </summary>
    public enum Image {
        None,
        Hand,
        Question,
        Exclamation,
        Asterisk,
        Stop,
        Error,
        Warning,
        Information,
        Application,
        TreeVaultAlert,
        TreeVaultInfo,
        TreeVaultInfo2X,
        FenberaSyncWarning,
        FenberaToPersonal,
        // The name the file-open failures show the error image under.
        Failure = Error
    }
}
