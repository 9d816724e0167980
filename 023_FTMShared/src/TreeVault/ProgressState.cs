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
        InterationComplete,

        // The steps of a cloud upload: the request to the server, the start of the upload, waiting
        // for the server's messages, the server verifying, the upload itself.
        StartRequest,
        Start,
        WaitingMessages,
        Verifying,
        Upload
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
