using System;
using System.Collections.Generic;
using FTM.Data.DF.DataObjects;

namespace FTM.Data.DF.DataObjectProvider
{
    /// <summary>
    /// Note provider for category lookups and spell-check data.
    /// </summary>
    public interface INoteProvider : IDataObjectProvider
    {
        /// <summary>
        /// Returns the first note linked to the provided object and has the specified category.
        /// </summary>
        /// <param name="dataObjectID">The ID of the Data object (fact, tag, relationship, person, ...)</param>
        /// <param name="linkTableID">The ID of data type in which the "dataObjectID" belongs.</param>
        /// <param name="category">The value of Category column in the Note data</param>
        /// <param name="takeIntoAccountEmptyCategory">
        /// If true: category null, empty string, whitespace characters are passed into query to compare "category".
        /// IF false: passing null, empty string, whitespace characters into "category" has no effect to the results (will be considered as NULL)
        /// </param>
        IDataObject GetFirstNoteWithCategory(long dataObjectID, long linkTableID, string category,
                                             bool takeIntoAccountEmptyCategory);

        IList<Tuple<long, string>> GetNoteInfoForSpellCheck();
    }
}
