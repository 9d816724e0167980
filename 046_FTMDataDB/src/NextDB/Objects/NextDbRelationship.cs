using System.Xml;

using FTM.Data.DB;

namespace FTM.Data.NextDB.Objects
{
    /// <summary>
    /// A couple of the tree file: the older record, with the fact count, which the older record
    /// refuses, read from the couple's facts.
    /// </summary>
    public class NextDbRelationship : DbRelationship, IDbRelationship
    {
        internal static readonly NextDbRelationship Prototype = new NextDbRelationship(null, 0);

        public static IDbDataObjectMetaData MetaData { get { return DbUtil.Relationship; } }

        public NextDbRelationship(IFtmDatabase db, object[] data) : base(db, data) { }
        public NextDbRelationship(IFtmDatabase db, XmlNode node) : base(db, node) { }
        public NextDbRelationship(IFtmDatabase db, int id) : base(db, id) { }

        public override IDbDataObject NewInstance(IFtmDatabase db, object[] data) { return new NextDbRelationship(db, data); }
        public override IDbDataObject NewInstance(IFtmDatabase db, XmlNode node) { return new NextDbRelationship(db, node); }
        public override IDbDataObject NewInstance(IFtmDatabase db, int id) { return new NextDbRelationship(db, id); }

        int IDbRelationship.FactCount { get { return ((IDbRelationship)this).Facts.Count; } }
    }
}
