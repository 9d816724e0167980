namespace InstallerLib.Registration
{
    /// <summary>
    /// Members carry implicit values from zero in declared order, so inserting or reordering steps
    /// renumbers any stored or compared values.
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
        LoginAttempt
    }

    public enum RegistrationResult
    {
        /// <summary>
        /// Zero value, so an uninitialized result reads as not registered.
        /// </summary>
        NotRegistered,
        Registered,
        Postponed,
        Skipped,
        NotIntereset
    }

    public enum FSRegistrationResult
    {
        NotRegistered,
        Registered,
        Postponed,
        NotInterested
    }
}
