/*
 * Task provider that adds only id-and-text pairs for spell checking.
 */
using System;
using System.Collections.Generic;

namespace FTM.Data.DF.DataObjectProvider
{
    public interface ITaskProvider : IDataObjectProvider
    {
        IList<Tuple<long, string>> GetTaskInfoForSpellCheck();
    }
}
