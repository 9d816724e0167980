using System;

namespace FTM.Shared
{
    /// <summary>
    /// Passed with the UserDecisionRequired command before an operation that would stop a running
    /// tree upload or sync: the shell asks the user and sets ContinueUploading when the user keeps
    /// the upload, and the caller then abandons its operation.
    /// </summary>
    public class UserDecisionRequiredEventArgs : EventArgs
    {
        public bool ContinueUploading { get; set; }
    }
}
