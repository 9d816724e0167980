using System;
using System.Collections.Generic;

using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// Manages the person records of the tree file.
    /// </summary>
    public interface IDbPersonManager : IDbDataManager<IDbPerson>
    {
        IDbPerson CreatePerson();
        IDbPerson CreatePerson(int id, Guid pid);
        IDbPerson FindDuplicatePerson(IDbPerson person);
        IDbPerson GetFirstPerson(params int[] ignore);
        IList<IDbPerson> GetAssociatedPeople(IDbSource source);
        IList<IDbPerson> GetAllAssociatedPeople(IDbSource source);
        IList<IDbPerson> AllPeopleWithMedia { get; }
        IList<IDbPerson> AllPeopleWithSources { get; }
        IDictionary<string, int> GetSurnames();
        void IteratePersonID(Action<PersonID> callback);
        IList<int> GetPersonIdsByPreferedMediaId(int mediaId);
        int PersonCount { get; }
        event EventHandler<DataEventArgs> PersonSaved;
    }
}
