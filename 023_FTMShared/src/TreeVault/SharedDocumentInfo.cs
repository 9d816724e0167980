/*
 * Describes a shared document with its owner and its list of viewers. Equals and the == and !=
 * operators give value equality, backed by a matching hash. The static NoGuests value marks a
 * document without guest access. Constructed values get HaveGuests true unless told otherwise, and
 * in this code HaveGuests is set only by the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FTM.Shared.TreeVault
{
    public struct SharedDocumentInfo
    {
        /// <summary>
        /// With every field null and HaveGuests false, NoGuests equals default(SharedDocumentInfo)
        /// under Equals, so an uninitialised value also reads as having no guests.
        /// </summary>
        public static SharedDocumentInfo NoGuests = new SharedDocumentInfo(null, null, null, null, null, null, false);

        /// <summary>
        /// Nothing is required here, unlike DocumentInfo: every argument may be null.
        /// </summary>
        public SharedDocumentInfo(
            string syncId = default,
            string docName = default,
            DateTime? modifyDate = default, 
            DateTime? creationDate = default,
            string ownerName = default,
            List<ViewerDocument> viewers = default, 
            bool haveGuests = true)
        {
            // The viewers list is stored as the same reference, so changes later made through the
            // caller's list show up here.
            SyncId = syncId;
            DocName = docName;
            ModifyDate = modifyDate;
            CreationDate = creationDate;
            OwnerName = ownerName;
            Viewers = viewers;
            HaveGuests = haveGuests;
        }

        /// <summary>
        /// Gets or Sets SyncId
        /// </summary>
        public string SyncId { get; set; }

        /// <summary>
        /// Gets or Sets DocName
        /// </summary>
        public string DocName { get; set; }

        /// <summary>
        /// Gets or Sets ModifyDate
        /// </summary>
        public DateTime? ModifyDate { get; set; }

        /// <summary>
        /// Gets or Sets CreationDate
        /// </summary>
        public DateTime? CreationDate { get; set; }

        /// <summary>
        /// Gets or Sets OwnerName
        /// </summary>
        public string OwnerName { get; set; }

        /// <summary>
        /// Gets or Sets Viewers
        /// </summary>
        public List<ViewerDocument> Viewers { get; set; }

        /// <summary>
        /// Gets indicator of guests access to document 
        /// </summary>
        public bool HaveGuests { get; private set; }

        /// <summary>
        /// Returns true if SharedDocumentInfo instances are equal
        /// </summary>
        /// <param name="input">Instance of SharedDocumentInfo to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(SharedDocumentInfo input)
        {
            // Fields are compared in order, stopping at the first mismatch. Viewers match when
            // both are the same list, or when both are non-null with equal elements in the same
            // order. A null list therefore never equals an empty one, and the same viewers in a
            // different order do not match.
            return
                (
                    SyncId == input.SyncId ||
                    (SyncId != null &&
                     SyncId.Equals(input.SyncId))
                ) &&
                (
                    DocName == input.DocName ||
                    (DocName != null &&
                     DocName.Equals(input.DocName))
                ) &&
                (
                    ModifyDate == input.ModifyDate ||
                    (ModifyDate != null &&
                     ModifyDate.Equals(input.ModifyDate))
                ) &&
                (
                    CreationDate == input.CreationDate ||
                    (CreationDate != null &&
                     CreationDate.Equals(input.CreationDate))
                ) &&
                (
                    OwnerName == input.OwnerName ||
                    (OwnerName != null &&
                     OwnerName.Equals(input.OwnerName))
                ) &&
                (
                    Viewers == input.Viewers ||
                    (Viewers != null &&
                    input.Viewers != null &&
                    Viewers.SequenceEqual(input.Viewers))
                ) &&
                (
                    HaveGuests == input.HaveGuests
                );
        }

        /// <summary>
        /// == compares values through Equals, and != below is its negation.
        /// </summary>
        public static bool operator ==(SharedDocumentInfo leftVal, SharedDocumentInfo rightVal)
        {
            return leftVal.Equals(rightVal);
        }

        public static bool operator !=(SharedDocumentInfo leftVal, SharedDocumentInfo rightVal)
        {
            return !leftVal.Equals(rightVal);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // Starts at 41 and folds in each present field as hash * 59 + fieldHash, skipping
                // null strings, empty dates and a null Viewers.
                int hashCode = 41;
                if (SyncId != null)
                    hashCode = hashCode * 59 + SyncId.GetHashCode();
                if (DocName != null)
                    hashCode = hashCode * 59 + DocName.GetHashCode();
                // A nullable date adds the hash of its value only when HasValue is true.
                if (ModifyDate.HasValue)
                    hashCode = hashCode * 59 + ModifyDate.GetHashCode();
                if (CreationDate.HasValue)
                    hashCode = hashCode * 59 + CreationDate.GetHashCode();
                if (OwnerName != null)
                    hashCode = hashCode * 59 + OwnerName.GetHashCode();
                if (Viewers != null)
                    hashCode = hashCode * 59 + Viewers.GetHashCode();
                // HaveGuests is always mixed in, so NoGuests and an empty value built with
                // HaveGuests true hash differently.
                hashCode = hashCode * 59 + HaveGuests.GetHashCode();

                return hashCode;
            }
        }
    }
}
