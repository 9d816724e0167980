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
