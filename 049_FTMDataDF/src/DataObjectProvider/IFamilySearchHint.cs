/*
 * Tracks matches per person by string match id and long person id. It covers status, the accepted,
 * ignored and full lists, accept or ignore calls that return bool, and removal. Only
 * RemoveMatchesForPerson takes an int person id.
 */
using System.Collections.Generic;

namespace FTM.Data.DF.DataObjectProvider
{
    public interface IFamilySearchHint
    {
        FamilySearchMatchStatusType StatusForMatch(string matchID, long personID);
        List<string> GetIgnoreListForPerson(long personID);
        List<string> GetAcceptedListForPerson(long personID);
        List<string> GetAllMatchesForPerson(long personID);
        bool AcceptMatchForPerson(string matchID, long personID);
        bool IgnoreMatchForPerson(string matchID, long personID);
        void RemoveMatchForPerson(string matchID, long personID);
        void RemoveMatchesForPerson(int personID);
    }
}
