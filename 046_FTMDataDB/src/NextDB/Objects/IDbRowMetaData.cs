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
}
