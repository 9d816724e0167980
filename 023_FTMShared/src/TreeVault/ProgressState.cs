namespace FTM.Shared.TreeVault
{
    public enum ProgressState
    {
        Begin,
        End,
        BeginCommit,
        EndCommit,
        Part,
        Initializing,
        InterationComplete
    }

    /// <summary>
    /// Unknown is 0, so an unset status reads as Unknown.
    /// </summary>
    public enum OriginalFileStatus
    {
        Unknown,
        Exists,
        NotExists,
        NoOriginal,
        ExistsButNotLocaly,
        // The name the diagnostic page reads for an original tree that no longer exists.
        Gone = NotExists,
    }
}
