/*
 * Contract for preparing a database for export: open it, count or delete filtered records, adjust
 * media, then close.
 */
using System;
using System.Collections.Generic;

using FTM.Shared;

namespace FTM.Data.DB
{
    public interface IDataExportProvider
    {
        bool Open();
        void Close();

        long GetRecordCount(string tableName, String filterExpression);
        void DeleteRecords(string tableName, String filterExpression);

        void ResetMediaCounts();

        void DeleteHiddenPublications();

        /// <summary>
        /// Passed by ref, so the caller sees any dictionary the callee assigns.
        /// </summary>
        void MakeMediaRelative(string originalMediaFolder, string newMediaFolder, ref Dictionary<string, string> mapping);
    }
}
