/*
 * Enumerations name the steps of a registration dialog and the results recorded for the main
 * registration and for the FamilySearch, TreeVault and Fenbera accounts. Each member is a plain
 * constant numbered from zero in declaration order. An alias reuses an earlier member's value
 * instead of adding a new one. The zero member of each type is the value an unassigned field
 * holds.
 */
namespace InstallerLib.Registration
{
    /// <summary>
    /// The members above the aliases take the values 0 through 31 in order. Inserting a member
    /// shifts every later value and every alias bound to it.
    /// </summary>
    public enum RegistrationSteps
    {
        Registration,
        LinkToDNA,
        Login,
        ThankYouAfterLogin,
        FSLogin,
        GotoFenbera,
        GotoFamilySearch,
        Done,
        Welcome,
        LoginAttempt,
        Registered,
        TreeVaultSync,
        TreeVault,
        FamilySearch,
        ThankYou,
        CloseDialog,
        StartTrial,
        FsCreateFreeAccount,
        RegisterOnUs,
        SubscriptionWebView,
        AttachDevice,
        EnterTreeVaultCode,
        FamilySearchCreateAccount,
        TreeVaultCreateAccount,
        TreeVaultPreview,
        AboutTreeVault,
        TreeVaultAfterCreateAccount,
        TreeVaultStatus,
        ConnectToTreeVault,
        HubStep,
        TreeVaultInfo,
        AccountExists,
        // Other names the registration dialog's steps use for the steps above: it opens at the
        // registration step, which moves on to the step the startup options name.
        START_FS_LOGIN = Registration,
        /// <summary>
        /// Aliases share a value, so a switch cannot have separate cases for, say, SignIn and
        /// Login. ToString on such a value may return any of its names.
        /// </summary>
        FORCE_LOGGING_AT_STARTUP = Login,
        SignIn = Login,
        UserConnection = FamilySearch,
        TreeVaultLogin = TreeVault,
        TREE_VAULT_ACCOUNT_MANAGER = TreeVault,
        Fenbera = Login,
        FenberaSignIn = Login,
        FamilySearchSignIn = FamilySearch,
        FamilySearchLogin = FamilySearch,
        WebViewAboutTreeVault = AboutTreeVault,
        MyRecording = AboutTreeVault,
        SignUp = CloseDialog,
        NotSet = Registration
    }

    public enum RegistrationResult
    {
        NotRegistered,
        Registered,
        Postponed,
        Skipped,
        NotIntereset,
        RegisteredFailed,
        RegisteredExpired,
        RegisteredWithError,
        Mispelled,
        /// <summary>
        /// Empty equals NotRegistered, so default(RegistrationResult) matches both names.
        /// </summary>
        Empty = NotRegistered
    }

    public enum FSRegistrationResult
    {
        NotRegistered,
        Registered,
        Postponed,
        NotInterested,
        Skipped,
        FamilySearchRegistered,
        Connect,
        Login,
        RememberLater,
        LaterActivated,
        Cancel,
        Remindmelater = RememberLater,
        Skiped = Skipped,
        Canceled = Cancel,
        /// <summary>
        /// Undefined and NotSet both equal 0, the default value.
        /// </summary>
        Undefined = NotRegistered,
        NotSet = NotRegistered
    }

    public enum TVRegistrationResult
    {
        NotRegistered,
        Registered,
        SkippedTreeVaultSync,
        SkippedAll,
        LoggedIn,
        LaterActivated,
        RemindMeLater,
        NotSet = NotRegistered
    }

    public enum FenberaRegistrationResult
    {
        NotRegistered,
        Registered,
        Skipped,
        Login,
        LaterActivated,
        Remindmelater,
        /// <summary>
        /// Unlike FSRegistrationResult, the three cancel members here are separate values: 6, 7 and
        /// 8. A check against one of them does not match the other two.
        /// </summary>
        Cancel,
        CancelledByUser,
        Canceled,
        IAlreadyHaveAnFenberaAccount,
        NotSet = NotRegistered
    }

    /// <summary>
    /// Whether the cloud-backup account was activated from the registration dialog.
    /// </summary>
    public enum TVAccountActivated
    {
        /// <summary>
        /// NotSet is 0, the value of a field that was never assigned.
        /// </summary>
        NotSet,
        AccountActivated
    }

    /// <summary>
    /// Which subscription card the cloud-backup account was last shown.
    /// </summary>
    public enum TVExpirationCardShown
    {
        None,
        TrialSubscription,
        TrialLastDay,
        AboutToExpire,
        Expired
    }
}
