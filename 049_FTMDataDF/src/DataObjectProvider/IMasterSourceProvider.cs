/*
 * Master source provider that adds media-based lookups of source ids, a full id list and text
 * pairs for spell checking.
 */
using System;
using System.Collections.Generic;

namespace FTM.Data.DF.DataObjectProvider
{
    public interface IMasterSourceProvider : IDataObjectProvider
    {
        IList<long> GetAssociatedSourceObjectIDsWhichContainsMedia(long mediaFileID);
        IList<long> GetAllIDs();
        IList<Tuple<long, string>> GetMasterSourceInfoForSpellCheck();
    }
}
