/*
 * Base contract for every stored record: raw column values, modified state, timestamps, saving,
 * removal, triggers and XML output.
 */
using System;
using System.Xml;

namespace FTM.Data.DB
{
    public interface IDbDataObject : IDbDataObjectMetaData
    {
        [Obsolete("RXB.PQ: Need to re-implement - we have to encapsulate this state")]
        object[] Data { get; set; }

        bool Modified { get; }

        [Obsolete("RXB.PQ: Need to remove")]
        IFtmDatabase Db { get; set; }
        int ID { get; }

        DateTime CreateDate { get; set; }
        DateTime UpdateDate { get; set; }

        bool Save();
        bool SaveWithoutTimeStamp();

        bool Remove();

        /// <summary>
        /// Receives the row's column values before and after a change, as object arrays shaped like
        /// Data.
        /// </summary>
        void PerformTriggers(object[] oldData, object[] newData);
        
        XmlNode ToXmlNode(XmlDocument doc);
    }
}
