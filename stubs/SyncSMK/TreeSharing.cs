// Stands in for the cloud-sync client's tree-sharing results (invitations to an online tree),
// reported by a web service that can't be had.
using System;
using System.Collections.Generic;

namespace Sync.SMK
{
    public enum TreeSharingOperations
    {
        AddNewSharedUser,
        Invitation
    }

    public enum TreeSharingOperationFailureCauses
    {
        Unknown,
        TooManyInvites
    }

    public class TreeSharingOperationCompletedEventArgs : EventArgs
    {
        public TreeSharingOperations Operation { get; set; }

        public bool Success { get; set; }

        public TreeSharingOperationFailureCauses FailureCause { get; set; }

        public string TreeName { get; set; }

        public IEnumerable<string> Emails { get; set; }
    }
}
