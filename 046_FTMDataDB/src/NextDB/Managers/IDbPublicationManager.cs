using System;
using System.Collections.Generic;

using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// Manages the publications (books) of the tree file.
    /// </summary>
    public interface IDbPublicationManager : IDbDataManager<IDbPublication>
    {
        IDbPublication CreatePublication();
        /// <summary>
        /// Writes the publication data into the record and saves it (the dates are the record's own).
        /// </summary>
        void InitializeDbPublicationWithPublicationData(IDbPublication dest, PublicationData src);
    }

    /// <summary>
    /// The publications' descriptions (all but their content), for lists of publications.
    /// </summary>
    public interface IPublicationInfoManager
    {
        IEnumerable<IPublicationInfo> EnumeratePublicationInfo();

        /// <summary>
        /// Null when no publication has this id.
        /// </summary>
        IPublicationInfo GetPublicationInfo(PublicationID id);
    }

    /// <summary>
    /// A publication record seen as its description; changes are saved to the record at once.
    /// </summary>
    internal sealed class DbPublicationInfo : IPublicationInfo
    {
        private readonly IDbPublication _record;

        public DbPublicationInfo(IDbPublication record) { _record = record; }

        public PublicationID ID => _record.ID;
        public PublicationCategory Category { get => (PublicationCategory)_record.Category; set { _record.Category = (int)value; _record.Save(); } }
        public string Type { get => _record.Type; set { _record.Type = value; _record.Save(); } }
        public string Name { get => _record.Name; set { _record.Name = value; _record.Save(); } }
        public PublicationAttributes Attributes { get => (PublicationAttributes)_record.Attributes; set { _record.Attributes = (int)value; _record.Save(); } }
        public int Context { get => _record.Context; set { _record.Context = value; _record.Save(); } }
        public int Size => _record.Size;
        public DateTime CreateDate => _record.CreateDate;
        public DateTime ModifyDate => _record.ModifyDate;
    }

    /// <summary>
    /// Copies between publication records and publication data.
    /// </summary>
    public static class DbPublicationManager
    {
        public static PublicationData InitializePublicationDataWithDbPublication(PublicationData dest, IDbPublication src)
        {
            dest.ID = src.ID;
            dest.Category = (PublicationCategory)src.Category;
            dest.Type = src.Type;
            dest.Name = src.Name;
            dest.Attributes = (PublicationAttributes)src.Attributes;
            dest.Context = src.Context;
            dest.Xml = src.Xml;
            dest.CreateDate = src.CreateDate;
            dest.ModifyDate = src.ModifyDate;
            return dest;
        }
    }
}
