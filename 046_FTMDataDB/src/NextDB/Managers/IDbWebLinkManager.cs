using System;
using System.Collections.Generic;

using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// Manages the web links of the tree file.
    /// </summary>
    public interface IDbWebLinkManager : IDbDataManager<IDbWebLink>
    {
        event EventHandler<DataEventArgs> WebLinkSaved;
        /// <summary>
        /// Writes the link data into the record and saves it.
        /// </summary>
        void InitializeDbWebLinkWithWebLinkData(IDbWebLink dest, WebLinkData src);
    }

    /// <summary>
    /// Copies between web link records and web link data.
    /// </summary>
    public static class DbWebLinkManager
    {
        public static WebLinkData InitializeWebLinkDataWithDbWebLink(WebLinkData dest, IDbWebLink src)
        {
            dest.ID = src.ID;
            dest.Name = src.Title;
            dest.URL = src.Url;
            return dest;
        }
    }
}
