/*
 * Holds one tree document's metadata as a mutable struct. Its constructor rejects null for four
 * string fields, and Equals and GetHashCode cover all seventeen properties. Both read the same
 * fields, so instances that compare equal give equal hash codes. Values made with
 * default(DocumentInfo) skip the constructor and can hold nulls in the required fields.
 */
using System;

namespace FTM.Shared.TreeVault
{
    public struct DocumentInfo
    {
        /// <summary>
        /// Numbering starts at 1, so the constructor's default homePersonSex, which is 0, matches
        /// none of U, M or F.
        /// </summary>
        public enum HomePersonSexEnum
        {
            U = 1,
            M = 2,
            F = 3
        }

        /// <summary>
        /// Every parameter is optional, yet syncId, docName, homePerson and homePersonPicture
        /// default to null and throw when left out, so callers must pass those four.
        /// </summary>
        public DocumentInfo(string syncId = default(string), string docName = default(string), long fenberaTreeId = default(long), bool databaseAlreadyUploaded = default(bool), int personsCount = default(int), int mediaCount = default(int), string homePerson = default(string), HomePersonSexEnum homePersonSex = default(HomePersonSexEnum), string homePersonPicture = default(string), string lastFileLocationURI = default(string), string lastMachine = default(string), bool isModified = default(bool), DateTime createDate = default(DateTime), DateTime modifyDate = default(DateTime), DateTime serverDate = default(DateTime), int dBSize = default(int), int mediaSize = default(int))
        {
            // Each required field is checked just before it is assigned, so the first null in the
            // order syncId, docName, homePerson, homePersonPicture decides which message is
            // thrown. Empty strings pass these checks.
            if (syncId == null) throw new System.IO.InvalidDataException("syncId is a required property for DocumentGetResponse and cannot be null");
            SyncId = syncId;
            if (docName == null) throw new System.IO.InvalidDataException("docName is a required property for DocumentGetResponse and cannot be null");
            DocName = docName;
            // Numeric, boolean and date values are stored as given with no range check, so zero,
            // negative counts and DateTime.MinValue are all accepted.
            FenberaTreeId = fenberaTreeId;
            DatabaseAlreadyUploaded = databaseAlreadyUploaded;
            PersonsCount = personsCount;
            MediaCount = mediaCount;
            if (homePerson == null) throw new System.IO.InvalidDataException("homePerson is a required property for DocumentGetResponse and cannot be null");
            HomePerson = homePerson;
            // HomePersonSex is not validated, so any int cast to the enum is kept.
            HomePersonSex = homePersonSex;
            if (homePersonPicture == null) throw new System.IO.InvalidDataException("homePersonPicture is a required property for DocumentGetResponse and cannot be null");
            HomePersonPicture = homePersonPicture;
            // A throw from any check above ends construction, so the caller never receives a
            // partly filled value.
            IsModified = isModified;
            CreateDate = createDate;
            ModifyDate = modifyDate;
            ServerDate = serverDate;
            // DBSize and MediaSize are int, so they cannot go above int.MaxValue in whatever unit
            // callers use.
            DBSize = dBSize;
            MediaSize = mediaSize;
            // LastFileLocationURI and LastMachine are the only strings allowed to stay null.
            LastFileLocationURI = lastFileLocationURI;
            LastMachine = lastMachine;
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
        /// Gets or Sets FenberaTreeId
        /// </summary>
        public long FenberaTreeId { get; set; }

        /// <summary>
        /// Gets or Sets DatabaseAlreadyUploaded
        /// </summary>
        public bool DatabaseAlreadyUploaded { get; set; }

        /// <summary>
        /// Gets or Sets PersonsCount
        /// </summary>
        public int PersonsCount { get; set; }

        /// <summary>
        /// Gets or Sets MediaCount
        /// </summary>
        public int MediaCount { get; set; }

        /// <summary>
        /// Gets or Sets HomePerson
        /// </summary>
        public string HomePerson { get; set; }

        /// <summary>
        /// Gets or Sets HomePersonPicture
        /// </summary>
        public string HomePersonPicture { get; set; }

        /// <summary>
        /// Gets or Sets LastFileLocationURI
        /// </summary>
        public string LastFileLocationURI { get; set; }

        /// <summary>
        /// Gets or Sets LastMachine
        /// </summary>
        public string LastMachine { get; set; }

        /// <summary>
        /// Gets or Sets IsModified
        /// </summary>
        public bool IsModified { get; set; }

        /// <summary>
        /// Gets or Sets CreateDate
        /// </summary>
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// Gets or Sets ModifyDate
        /// </summary>
        public DateTime ModifyDate { get; set; }

        /// <summary>
        /// Gets or Sets ServerDate
        /// </summary>
        public DateTime ServerDate { get; set; }

        /// <summary>
        /// Gets or Sets DBSize
        /// </summary>
        public int DBSize { get; set; }

        /// <summary>
        /// Gets or Sets MediaSize
        /// </summary>
        public int MediaSize { get; set; }

        /// <summary>
        /// Gets or Sets HomePersonSex
        /// </summary>
        public HomePersonSexEnum HomePersonSex { get; set; }

        /// <summary>
        /// Returns true if DocumentInfo instances are equal
        /// </summary>
        /// <param name="input">Instance of DocumentInfo to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(DocumentInfo input)
        {
            // Fields are tested in order, stopping at the first mismatch. For strings, == treats
            // two nulls as equal and a null against a non-null as unequal, and the comparison is
            // ordinal and case-sensitive. For counts, flags, the enum and the dates, the second
            // test repeats the first, so they reduce to plain value equality.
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
                    FenberaTreeId == input.FenberaTreeId ||
                    FenberaTreeId.Equals(input.FenberaTreeId)
                ) &&
                (
                    DatabaseAlreadyUploaded == input.DatabaseAlreadyUploaded ||
                    DatabaseAlreadyUploaded.Equals(input.DatabaseAlreadyUploaded)
                ) &&
                (
                    PersonsCount == input.PersonsCount ||
                    PersonsCount.Equals(input.PersonsCount)
                ) &&
                (
                    MediaCount == input.MediaCount ||
                    MediaCount.Equals(input.MediaCount)
                ) &&
                (
                    HomePerson == input.HomePerson ||
                    (HomePerson != null &&
                    HomePerson.Equals(input.HomePerson))
                ) &&
                (
                    HomePersonSex == input.HomePersonSex ||
                    HomePersonSex.Equals(input.HomePersonSex)
                ) &&
                (
                    HomePersonPicture == input.HomePersonPicture ||
                    (HomePersonPicture != null &&
                    HomePersonPicture.Equals(input.HomePersonPicture))
                ) &&
                (
                    LastFileLocationURI == input.LastFileLocationURI ||
                    (LastFileLocationURI != null &&
                    LastFileLocationURI.Equals(input.LastFileLocationURI))
                ) &&
                (
                    LastMachine == input.LastMachine ||
                    (LastMachine != null &&
                    LastMachine.Equals(input.LastMachine))
                ) &&
                (
                    IsModified == input.IsModified ||
                    IsModified.Equals(input.IsModified)
                ) &&
                (
                    CreateDate == input.CreateDate ||
                    (CreateDate != null &&
                    CreateDate.Equals(input.CreateDate))
                ) &&
                (
                    ModifyDate == input.ModifyDate ||
                    (ModifyDate != null &&
                    ModifyDate.Equals(input.ModifyDate))
                ) &&
                (
                    ServerDate == input.ServerDate ||
                    (ServerDate != null &&
                    ServerDate.Equals(input.ServerDate))
                ) &&
                (
                    DBSize == input.DBSize ||
                    DBSize.Equals(input.DBSize)
                ) &&
                (
                    MediaSize == input.MediaSize ||
                    MediaSize.Equals(input.MediaSize)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-add wrap around on overflow instead of throwing when
            // the build has overflow checking on.
            unchecked
            {
                // The running value starts at 41, and each included field multiplies it by 59 and
                // adds its own hash. For example, after a SyncId whose hash is 7, the value is 41
                // * 59 + 7 = 2426.
                int hashCode = 41;
                // A null string skips its step entirely. This changes only the value reached,
                // because equal instances have the same nulls and still hash alike.
                if (SyncId != null)
                    hashCode = hashCode * 59 + SyncId.GetHashCode();
                if (DocName != null)
                    hashCode = hashCode * 59 + DocName.GetHashCode();
                // Value-type fields are always mixed in, including zero and false.
                hashCode = hashCode * 59 + FenberaTreeId.GetHashCode();
                hashCode = hashCode * 59 + DatabaseAlreadyUploaded.GetHashCode();
                hashCode = hashCode * 59 + PersonsCount.GetHashCode();
                hashCode = hashCode * 59 + MediaCount.GetHashCode();
                if (HomePerson != null)
                    hashCode = hashCode * 59 + HomePerson.GetHashCode();
                // HomePersonSex hashes its underlying number, so the constructor's default of 0
                // still contributes.
                hashCode = hashCode * 59 + HomePersonSex.GetHashCode();
                if (HomePersonPicture != null)
                    hashCode = hashCode * 59 + HomePersonPicture.GetHashCode();
                if (LastFileLocationURI != null)
                    hashCode = hashCode * 59 + LastFileLocationURI.GetHashCode();
                if (LastMachine != null)
                    hashCode = hashCode * 59 + LastMachine.GetHashCode();
                hashCode = hashCode * 59 + IsModified.GetHashCode();
                // For DateTime fields the null test always passes, so every date,
                // DateTime.MinValue included, is mixed in.
                if (CreateDate != null)
                    hashCode = hashCode * 59 + CreateDate.GetHashCode();
                if (ModifyDate != null)
                    hashCode = hashCode * 59 + ModifyDate.GetHashCode();
                if (ServerDate != null)
                    hashCode = hashCode * 59 + ServerDate.GetHashCode();
                hashCode = hashCode * 59 + DBSize.GetHashCode();
                hashCode = hashCode * 59 + MediaSize.GetHashCode();
                // The order of the steps is part of the result: moving one field changes the hash
                // of most instances.
                return hashCode;
            }
        }
    }
}
