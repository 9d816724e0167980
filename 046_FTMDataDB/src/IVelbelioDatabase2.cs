/*
 * Declares a smaller database contract that walks people, relationships and child links through
 * callbacks keyed by id. It also saves a given person order with progress reporting and returns
 * string-keyed dictionaries of fact descriptions and surnames.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.DB
{
    public interface IFtmDatabase2
    {
        void IteratePerson (Action<PersonID> callback);
        void IterateRelationship(Action<RelationshipID, PersonID, PersonID> callback);
        void IterateChildRelationship(Action<RelationshipID, PersonID> callback);

        /// <summary>
        /// The callback and userState follow the ProgressChangedEventHandler pattern from
        /// System.ComponentModel.
        /// </summary>
        void SaveSortedPeople(IEnumerable<PersonID> people, ProgressChangedEventHandler callback, object userState);

        IDictionary<string, int> GetFactDescriptions(int[] excludeFactTypes);

        IDictionary<string, int> GetSurnames();

        bool Importing { get; set; }
    }
}
