using FTM.Data.DB;

namespace FTM.Data.NextDB.Objects
{
    // The tables of the tree file as the analyser lists them: each is described by the same
    // table and links as the record class of the older API.

    public class NextDbChildRelationship { public static IDbDataObjectMetaData MetaData { get { return DbUtil.ChildRelationship; } } }
    public class NextDbDeleted { public static IDbDataObjectMetaData MetaData { get { return DbUtil.Deleted; } } }
    public class NextDbFact { public static IDbDataObjectMetaData MetaData { get { return DbUtil.Fact; } } }
    public class NextDbFactType { public static IDbDataObjectMetaData MetaData { get { return DbUtil.FactType; } } }
    public class NextDbHistoryList { public static IDbDataObjectMetaData MetaData { get { return DbUtil.HistoryList; } } }
    public class NextDbMasterSource
    {
        public static IDbDataObjectMetaData MetaData { get { return DbUtil.MasterSource; } }
        // A master source's template data is stored as the older record class stores it.
        public static object[] DeserializeTemplateData(string s) { return DbMasterSource.DeserializeTemplateData(s); }
    }
    public class NextDbMediaFile { public static IDbDataObjectMetaData MetaData { get { return DbUtil.MediaFile; } } }
    public class NextDbMediaLink { public static IDbDataObjectMetaData MetaData { get { return DbUtil.MediaLink; } } }
    public class NextDbNote { public static IDbDataObjectMetaData MetaData { get { return DbUtil.Note; } } }
    public class NextDbPersonExternal { public static IDbDataObjectMetaData MetaData { get { return DbUtil.PersonExternal; } } }
    public class NextDbPlace { public static IDbDataObjectMetaData MetaData { get { return DbUtil.Place; } } }
    public class NextDbPublication { public static IDbDataObjectMetaData MetaData { get { return DbUtil.Publication; } } }
    public class NextDbRepository { public static IDbDataObjectMetaData MetaData { get { return DbUtil.Repository; } } }
    public class NextDbSource { public static IDbDataObjectMetaData MetaData { get { return DbUtil.Source; } } }
    public class NextDbSourceLink { public static IDbDataObjectMetaData MetaData { get { return DbUtil.SourceLink; } } }
    public class NextDbTag { public static IDbDataObjectMetaData MetaData { get { return DbUtil.Tag; } } }
    public class NextDbTagLink { public static IDbDataObjectMetaData MetaData { get { return DbUtil.TagLink; } } }
    public class NextDbTask { public static IDbDataObjectMetaData MetaData { get { return DbUtil.Task; } } }
    public class NextDbWebLink { public static IDbDataObjectMetaData MetaData { get { return DbUtil.WebLink; } } }
}
