using System;

namespace FTM.Shared.TreeVault
{
    /// <summary>
    /// One invited viewer of a shared document.
    /// </summary>
    public struct ViewerDocument
    {
        /// <summary>
        /// Status Enum
        /// </summary>
        public enum StatusEnum
        {
            /// <summary>
            /// A local guest whose state the sharing service has not told (0: GetStatusMessage
            /// shows it as not sent).
            /// </summary>
            Unknown = 0,
            Invited = 1,
            Joined = 2,
            Rejected = 3,
            InvitationAccepted = 4,
            /// <summary>
            /// A local guest's record matched with the service's viewer, and one whose
            /// invitation waits for an answer (the guest list ranks Matched above Pending).
            /// </summary>
            Matched = 5,
            Pending = 6
        }

        public ViewerDocument(
            string email = default(string),
            string alias = default(string), 
            DateTime? docViewedDate = default(DateTime?),
            DateTime? acceptedModify = default(DateTime?),
            StatusEnum? status = StatusEnum.Invited)
        {
            // email is required. A null status falls back to Invited, so Status is never null
            // after this constructor. default(ViewerDocument) bypasses this and has a null Email
            // and Status.
            if (email == null) throw new System.IO.InvalidDataException("email is a required property for DocumentViewer and cannot be null");
            Email = email;
            Alias = alias;
            DocViewedDate = docViewedDate;
            AcceptedModify = acceptedModify;
            if (status == null)
            {
                Status = StatusEnum.Invited;
            }
            else
            {
                Status = status;
            }
        }

        /// <summary>
        /// Gets or Sets Email
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Gets or Sets Alias
        /// </summary>
        public string Alias { get; set; }

        /// <summary>
        /// Gets or Sets DocViewedDate
        /// </summary>
        public DateTime? DocViewedDate { get; set; }

        /// <summary>
        /// Gets or Sets AcceptedModify
        /// </summary>
        public DateTime? AcceptedModify { get; set; }

        /// <summary>
        /// Gets or Sets Status
        /// </summary>
        public StatusEnum? Status { get; set; }

        
        /// <summary>
        /// Returns true if DocumentViewer instances are equal
        /// </summary>
        /// <param name="input">Instance of DocumentViewer to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(ViewerDocument input)
        {
            // AcceptedModify is left out, so viewers that differ only in it are equal. GetHashCode
            // leaves it out too, which keeps the two consistent.
            return
                (
                    Email == input.Email ||
                    (Email != null &&
                    Email.Equals(input.Email))
                ) &&
                (
                    Alias == input.Alias ||
                    (Alias != null &&
                    Alias.Equals(input.Alias))
                ) &&
                (
                    DocViewedDate == input.DocViewedDate ||
                    (DocViewedDate != null &&
                    DocViewedDate.Equals(input.DocViewedDate))
                ) &&
                (
                    Status == input.Status ||
                    ( Status != null && Status.Equals(input.Status))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // Seed 41 and multiplier 59, as in the other document types. Null fields are
                // skipped.
                int hashCode = 41;
                if (Email != null)
                    hashCode = hashCode * 59 + Email.GetHashCode();
                if (Alias != null)
                    hashCode = hashCode * 59 + Alias.GetHashCode();
                if (DocViewedDate != null)
                    hashCode = hashCode * 59 + DocViewedDate.GetHashCode();
                if (Status != null)
                    hashCode = hashCode * 59 + Status.GetHashCode();

                return hashCode;
            }
        }

        public static bool operator ==(ViewerDocument leftVal, ViewerDocument rightVal)
        {
            return leftVal.Equals(rightVal);
        }

        public static bool operator !=(ViewerDocument leftVal, ViewerDocument rightVal)
        {
            return !leftVal.Equals(rightVal);
        }
    }

    public static class StatusEnumExtentions
    {
        /// <summary>
        /// invitationSent only matters for Invited. Joined and InvitationAccepted show the same
        /// text, and unnamed values show as not sent.
        /// </summary>
        public static string GetStatusMessage(this ViewerDocument.StatusEnum status, bool invitationSent)
        {
            switch (status)
            {
                case ViewerDocument.StatusEnum.InvitationAccepted:
                    return GlobalStrings.Accepted;
                case ViewerDocument.StatusEnum.Rejected:
                    return "Rejected";
                case ViewerDocument.StatusEnum.Joined:
                    return GlobalStrings.Accepted;
                case ViewerDocument.StatusEnum.Invited:
                    return invitationSent ? GlobalStrings.Sent : GlobalStrings.NotSent;
                default:
                    return GlobalStrings.NotSent;
            }
        }
    }
}
