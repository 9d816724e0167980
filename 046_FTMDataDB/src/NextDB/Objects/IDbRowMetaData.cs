using FTM.Data.DB;

namespace FTM.Data.NextDB.Objects
{
    // Positions in the rows the record managers report a save with (DataEventArgs.OldValues and
    // NewValues, and a record's Data), under the names the program reads them by: the columns of
    // the record classes' tables.

    public static class IDbFactMetaData
    {
        public static class Members
        {
            public const int FactTypeId = DbFact.ColumnFactTypeID;
        }
    }

    public static class IDbChildRelationshipMetaData
    {
        public static class Members
        {
            /// <summary>
            /// Whether these are the child's preferred parents.
            /// </summary>
            public const int RelToParents = DbChildRelationship.ColumnPreferred;
        }
    }

    public static class IDbTagMetaData
    {
        public static class Members
        {
            public const int Name = DbTag.ColumnName;
        }
    }

    public static class IDbMediaFileMetaData
    {
        public static class File
        {
            /// <summary>
            /// The picture of the media file as the file keeps it.
            /// </summary>
            public const int Data = DbMediaFile.ColumnThumbnail;
        }
    }

    public static class IDbWebLinkMetaData
    {
        public static class Members
        {
            public const int Link = DbWebLink.ColumnLinkID;
            public const int LinkTable = DbWebLink.ColumnLinkTableID;
        }
    }

    public static class IDbMediaLinkMetaData
    {
        public static class Members
        {
            public const int ObjectID = DbMediaLink.ColumnLinkID;
            public const int ObjectType = DbMediaLink.ColumnLinkTableID;
            public const int MultimediaObjectID = DbMediaLink.ColumnMediaFileID;
        }
    }

    public static class IDbPersonMetaData
    {
        // Each group names the person row's summary of one preferred fact: its text, place,
        // date and the preferred fact's id.
        public static class Name
        {
            public const int PreferredFact = DbPerson.ColumnNameFactID;
        }

        public static class Sex
        {
            public const int Fact = DbPerson.ColumnSex;
            public const int PreferredFact = DbPerson.ColumnSexFactID;
        }

        public static class Birth
        {
            public const int Fact = DbPerson.ColumnBirthDate;
            public const int PlaceFact = DbPerson.ColumnBirthPlace;
            public const int FactDate = DbPerson.ColumnBirthDateModifier1;
            public const int PreferredFact = DbPerson.ColumnBirthFactID;
        }

        public static class Death
        {
            public const int Fact = DbPerson.ColumnDeathDate;
            public const int PlaceFact = DbPerson.ColumnDeathPlace;
            public const int FactDate = DbPerson.ColumnDeathDateModifier1;
            public const int PreferredFact = DbPerson.ColumnDeathFactID;
        }

        /// <summary>
        /// The tree file's person row keeps no burial summary: these name columns an edit never
        /// changes (the row's UID and id), so a burial change is not seen from the person row.
        /// </summary>
        public static class Burial
        {
            public const int Fact = DbPerson.ColumnUID;
            public const int PlaceFact = DbPerson.ColumnUID;
            public const int FactDate = DbPerson.ColumnId;
            public const int PreferredFact = DbPerson.ColumnId;
        }

        public static class AlternateDisplay
        {
            /// <summary>
            /// The preferred spouse's relationship.
            /// </summary>
            public const int Preference = DbPerson.ColumnPreferredRelID;
        }

        public const int Photo = DbPerson.ColumnPreferredMediaFileID;
    }
}
