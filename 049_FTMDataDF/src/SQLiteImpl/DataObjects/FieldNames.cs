/*
 * Supplies the string constants that name SQLite columns, and in two cases tables, so data-layer
 * code can build SQL text and look up row dictionaries by a shared name instead of repeating
 * literals. The outer class holds names that several tables share, and each nested class groups
 * the names used with one table. Every class is sealed with a private constructor, so none can be
 * instantiated and each serves only as a container. Because these are const fields, their values
 * are copied into each caller when it is compiled, so a changed value needs every using assembly
 * rebuilt.
 */
using System;

namespace FTM.Data.DF.SQLiteImpl.DataObjects
{
    public sealed class FieldNames
    {
        /// <summary>
        /// SQLiteDataObject looks for this key in its content dictionary to find the row id, and it
        /// rejects content without it unless isIDAvailable is passed as false.
        /// </summary>
        public const string ID = "ID";
        public const string UID = "UID";
        public const string CreateDate = "CreateDate";
        public const string UpdateDate = "UpdateDate";
        /// <summary>
        /// The nested classes Fact, Person, Relationship, ChildRelationship, FactType, MediaLink
        /// and Note repeat this same "Private" string under their own names, so any of those
        /// constants addresses the same column name.
        /// </summary>
        public const string Private = "Private";

        private FieldNames() { }

        public sealed class Journal
        {
            public const string TableName = "TableName";
            /// <summary>
            /// The constant is named OperationType but its value is "Type", so the column it
            /// addresses is Type; code that writes the literal "OperationType" would not match it.
            /// </summary>
            public const string OperationType = "Type";
            public const string ValuesData = "ValuesData";

            private Journal() { }
        }
        /// <summary>
        /// Mixes a table name with column names: FactTableName holds "Fact", while the other
        /// constants are columns used with it.
        /// </summary>
        public sealed class Fact
        {
            public const string FactTableName = "Fact";
            public const string Text = "Text";
            /// <summary>
            /// The LinkID and LinkTableID pair recurs with identical strings in Fact, SourceLink,
            /// TagLink, Task, WebLink, MediaLink and Note, so only the table a query runs against
            /// tells these columns apart.
            /// </summary>
            public const string LinkID = "LinkID";
            public const string LinkTableID = "LinkTableID";
            public const string FactTypeID = "FactTypeID";
            public const string Preferred = "Preferred";
            public const string Private = "Private";
            public const string MediaLinkedCounts = "MediaLinkedCounts";
            public const string SourceLinkedCounts = "SourceLinkedCounts";

            private Fact() { }
        }
        /// <summary>
        /// PersonTableName holds "Person" rather than a column; CreateDate and UpdateDate repeat
        /// the outer values with the same strings.
        /// </summary>
        public sealed class Person
        {
            public const string PersonTableName = "Person";
            public const string Title = "Title";
            public const string GivenName = "GivenName";
            public const string FamilyName = "FamilyName";
            public const string NameSuffix = "NameSuffix";
            public const string FullName = "FullName";
            public const string FullNameReversed = "FullNameReversed";
            public const string NameFactID = "NameFactID";
            public const string PreferredRelID = "PreferredRelID";
            public const string PersonGUID = "PersonGUID";
            public const string Private = "Private";
            public const string MediaLinkedCounts = "MediaLinkedCounts";
            public const string LinkedCounts = "LinkedCounts";
            public const string Sequence = "Sequence";
            public const string BirthDate = "BirthDate";
            public const string BirthFactID = "BirthFactID";
            public const string BirthPlaceID = "BirthPlaceID";
            public const string Sex = "Sex";
            public const string SexFactID = "SexFactID";
            public const string CreateDate = "CreateDate";
            public const string UpdateDate = "UpdateDate";
            //From here are the columns which are removed from the Person table but remains in the DDL. They are
            //still needed for backup/restore.
            public const string BirthDateSort1 = "BirthDateSort1";
            /// <summary>
            /// The block keeps a regular pattern: the death and marriage groups each have Date,
            /// FactID, PlaceID, DateSort1, DateModifier1 and DateYear, birth has only Sort1,
            /// Modifier1 and Year here, and MarriagePlace is the one extra entry.
            /// </summary>
            public const string BirthDateModifier1 = "BirthDateModifier1";
            public const string BirthDateYear = "BirthDateYear";
            public const string DeathDate = "DeathDate";
            public const string DeathFactID = "DeathFactID";
            public const string DeathPlaceID = "DeathPlaceID";
            public const string DeathDateSort1 = "DeathDateSort1";
            public const string DeathDateModifier1 = "DeathDateModifier1";
            public const string DeathDateYear = "DeathDateYear";
            public const string MarriageDate = "MarriageDate";
            public const string MarriageFactID = "MarriageFactID";
            public const string MarriagePlaceID = "MarriagePlaceID";
            public const string MarriagePlace = "MarriagePlace";
            public const string MarriageDateSort1 = "MarriageDateSort1";
            public const string MarriageDateModifier1 = "MarriageDateModifier1";
            public const string MarriageDateYear = "MarriageDateYear";

            private Person() { }
        }
        /// <summary>
        /// PersonID and ExternalID spell the suffix "ID", while the sync classes below spell it
        /// "Id"; the constant should be used rather than retyping the string.
        /// </summary>
        public sealed class PersonExternal
        {
            public const string PersonID = "PersonID";
            public const string ProviderID = "ProviderID";
            public const string ExternalID = "ExternalID";

            private PersonExternal() { }
        }
        /// <summary>
        /// Place, Repository and Setting each expose only Name, the same "Name" string used by
        /// Publication, Tag, FactType and PersonGroup.
        /// </summary>
        public sealed class Place
        {
            public const string Name = "Name";

            private Place() { }
        }
        /// <summary>
        /// DeleteDate is a column of its own here rather than the outer UpdateDate or CreateDate.
        /// </summary>
        public sealed class Deleted
        {
            public const string ItemID = "ItemID";
            public const string TableID = "TableID";
            public const string DeleteDate = "DeleteDate";

            private Deleted() { }
        }
        public sealed class Publication
        {
            public const string Category = "Category";
            public const string Type = "Type";
            public const string Name = "Name";
            public const string Attributes = "Attributes";
            public const string Context = "Context";
            public const string Size = "Size";
            public const string Xml = "Xml";

            private Publication() { }
        }
        /// <summary>
        /// Person1ID and Person2ID form a numbered pair, as do Order1 and Order2, so code that
        /// handles one side of a row uses the matching number on the other.
        /// </summary>
        public sealed class Relationship
        {
            public const string Person1ID = "Person1ID";
            public const string Person2ID = "Person2ID";
            public const string RelType = "RelType";
            public const string Status = "Status";
            public const string Nature = "Nature";
            public const string Order1 = "Order1";
            public const string Order2 = "Order2";
            public const string Private = "Private";

            private Relationship() { }
        }
        public sealed class Repository
        {
            public const string Name = "Name";

            private Repository() { }
        }
        public sealed class Setting
        {
            public const string Name = "Name";

            private Setting() { }
        }
        /// <summary>
        /// MediaLinkedCounts carries the same string here as in Fact and Person.
        /// </summary>
        public sealed class Source
        {
            public const string IncludeComment = "IncludeComment";
            public const string MediaLinkedCounts = "MediaLinkedCounts";

            private Source() { }

            /// <summary>
            /// PreparedText is the only constant whose value begins in lower case and uses
            /// different wording: it holds "formattedText", so lookups must use that string rather
            /// than the constant's name.
            /// </summary>
            public sealed class CustomTable
            {
                public const string PreparedText = "formattedText";

                private CustomTable() { }
            }
        }
        public sealed class SourceLink
        {
            public const string LinkID = "LinkID";
            public const string LinkTableID = "LinkTableID";
            public const string SourceID = "SourceID";
            public const string IsSource = "IsSource";
            public const string Stars = "Stars";
            public const string CalcFlags = "CalcFlags";
            //the following column is used in the Me-version only
            public const string Calculated = "Calculated";

            private SourceLink() { }
        }
        public sealed class Tag
        {
            public const string Name = "Name";
            public const string IsSystem = "IsSystem";
            public const string Emphasize = "Emphasize";

            private Tag() { }
        }
        /// <summary>
        /// Joins a TagID to the shared LinkID and LinkTableID pair.
        /// </summary>
        public sealed class TagLink
        {
            public const string TagID = "TagID";
            public const string LinkID = "LinkID";
            public const string LinkTableID = "LinkTableID";

            private TagLink() { }
        }
        public sealed class Task
        {
            public const string LinkID = "LinkID";  //Person.ID, Fact.ID or Relationship.ID
            public const string LinkTableID = "LinkTableID"; //1 = person, 2 = fact, 3 = relationship
            public const string Category = "Category"; //For in-person search
            public const string TaskPriority = "TaskPriority";
            public const string CreateDate = "CreateDate";
            public const string DueDate = "DueDate";
            public const string Complete = "Complete";
            public const string SystemTask = "SystemTask"; //True for rules-based tasks
            public const string TaskText = "TaskText";

            private Task() { }
        }
        public sealed class WebLink
        {
            public const string LinkID = "LinkID";
            public const string LinkTableID = "LinkTableID";

            private WebLink() { }
        }
        /// <summary>
        /// Nature1 and Nature2 are a numbered pair, and Preferred carries the same string as
        /// Fact.Preferred.
        /// </summary>
        public sealed class ChildRelationship
        {
            public const string PersonID = "PersonID";
            public const string RelationshipID = "RelationshipID";
            public const string Preferred = "Preferred";
            public const string Nature1 = "Nature1";
            public const string Nature2 = "Nature2";
            public const string ChildOrder = "ChildOrder";
            public const string Private = "Private";

            private ChildRelationship() { }
        }
        /// <summary>
        /// Tag here is a column holding "Tag", not a reference to the nested Tag class.
        /// </summary>
        public sealed class FactType
        {
            public const string Name = "Name";
            public const string ShortName = "ShortName";
            public const string Abbreviation = "Abbreviation";
            public const string FactClass = "FactClass";
            public const string Tag = "Tag";
            public const string FactCategory = "FactCategory";
            public const string Private = "Private";

            private FactType() { }
        }
        public sealed class HistoryList
        {
            public const string ObjectID = "ObjectID";
            public const string ActionDescription = "ActionDescription";
            public const string ObjectType = "ObjectType";

            private HistoryList() { }
        }
        public sealed class MasterSource
        {
            public const string Title = "Title";
            public const string SourceType = "SourceType";

            private MasterSource() { }
        }

        /// <summary>
        /// Uses IsPrivate where most other classes use Private, so code that filters private rows
        /// must pick this constant for media files.
        /// </summary>
        public sealed class MediaFile
        {
            public const string FileName = "FileName";
            public const string FileCaption = "FileCaption";
            public const string ModifiedTime = "ModifiedTime";
            public const string GUID = "GUID";
            public const string IsPrivate = "IsPrivate";

            private MediaFile() { }
        }
        public sealed class MediaLink
        {
            public const string LinkID = "LinkID";
            public const string LinkTableID = "LinkTableID";
            public const string MediaFileID = "MediaFileID";
            public const string Private = "Private";
            public const string FileOrder = "FileOrder";

            private MediaLink() { }
        }
        /// <summary>
        /// Uses ModifyDate where the outer set has UpdateDate.
        /// </summary>
        public sealed class Note
        {
            public const string LinkID = "LinkID";
            public const string LinkTableID = "LinkTableID";
            public const string Category = "Category";
            public const string Private = "Private";
            public const string CreateDate = "CreateDate";
            public const string ModifyDate = "ModifyDate";

            private Note() { }
        }
        /// <summary>
        /// The four Subgroup constants differ only in the letter pairs FF, FM, MF and MM, so code
        /// that handles one usually has to handle all four.
        /// </summary>
        public sealed class PersonGroup
        {
            public const string Name = "Name";
            public const string Type = "Type";
            public const string Color = "Color";
            public const string RootPersonID = "RootPersonID";
            public const string SubgroupFFID = "SubgroupFFID";
            public const string SubgroupFMID = "SubgroupFMID";
            public const string SubgroupMFID = "SubgroupMFID";
            public const string SubgroupMMID = "SubgroupMMID";

            private PersonGroup() { }
        }
        /// <summary>
        /// ID repeats the outer FieldNames.ID string.
        /// </summary>
        public sealed class FamilySearchHint
        {
            public const string ID = "ID";
            public const string FSPersonID = "FSPersonID";
            public const string Status = "Status";

            private FamilySearchHint() { }
        }
        /// <summary>
        /// SyncPerson and SyncFact share FtmId, AmtId, CreateDate and ModifyDate; the sync
        /// providers write column names as literals inside their SQL instead of using these
        /// constants, so a value changed here does not reach those queries.
        /// </summary>
        public sealed class SyncPerson
        {
            public const string FtmId = "FtmId";
            public const string AmtId = "AmtId";
            public const string FamilySearchId = "FamilySearchId";
            public const string CreateDate = "CreateDate";
            public const string ModifyDate = "ModifyDate";

            private SyncPerson() { }
        }
        public sealed class SyncFact
        {
            public const string FtmId = "FtmId";
            public const string AmtId = "AmtId";
            public const string OwnerId = "OwnerId";
            public const string CreateDate = "CreateDate";
            public const string ModifyDate = "ModifyDate";

            private SyncFact() { }
        }
    }
}
