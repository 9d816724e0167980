using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using FTM.Data.DB;
using FTM.Data.NextDB.Sort;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// Manages the repositories of the tree file.
    /// </summary>
    public interface IDbRepositoryManager : IDbDataManager<IDbRepository>
    {
        IDbRepository CreateRepository();
        int RepositoryCount { get; }
        /// <summary>
        /// The repositories sorted by name, built off the calling thread.
        /// </summary>
        Task<IDbUpdatableRepositorySortedList> GetSortedByName(bool ascending);
        event EventHandler<DataEventArgs> RepositorySaved;
        /// <summary>
        /// Writes the repository data into the record and saves it.
        /// </summary>
        void InitializeDbRepositoryWithRepositoryData(IDbRepository dest, RepositoryData src);
    }

    /// <summary>
    /// Copies between repository records and repository data.
    /// </summary>
    public static class DbRepositoryManager
    {
        /// <summary>
        /// True when the data has no name, address, phone or email.
        /// </summary>
        public static bool RepositoryDataIsEmpty(RepositoryData data)
        {
            return string.IsNullOrEmpty(data.Name) && string.IsNullOrEmpty(data.Address)
                && string.IsNullOrEmpty(data.Phone) && string.IsNullOrEmpty(data.Email);
        }

        public static RepositoryData InitializeRepositoryDataWithDbRepository(RepositoryData dest, IDbRepository src)
        {
            dest.ID = (RepositoryID)src.ID;
            dest.Name = src.Name;
            dest.Address = src.Address;
            dest.Phone = src.Phone;
            dest.Email = src.Email;
            return dest;
        }
    }
}
