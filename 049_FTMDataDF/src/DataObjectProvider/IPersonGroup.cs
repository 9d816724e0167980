/*
 * Manages colored person groups. It reads the groups and colors for a person and creates custom,
 * single-person, ancestor, descendant and four-color groups. It also deletes, restores, updates
 * and rechecks them. Removal and restore calls carry a string deletionID, and groups come back
 * either as ids or as PersonGroup values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.DF.DataObjectProvider
{
    public interface IPersonGroup
    {
        List<Color> GetColorsForPerson(long personID);
        /// <summary>
        /// GetGroups has two overloads: with a Color it returns PersonGroup values, and without one
        /// it returns a list of long ids.
        /// </summary>
        List<PersonGroup> GetGroups(long personID, Color color);
        List<long> GetGroups(long personID);

        /// <param name="countPersons">countPersons = false; faster</param>
        List<PersonGroup> GetAllGroups(bool countPersons = false);
        PersonGroup GetPersonGroup(long groupID);
        /// <summary>
        /// Returns nothing, so results come back only through the four lists the caller passes in.
        /// </summary>
        void GetGroupsForFourColor(long rootPerson, List<long> groupFFIDs, List<long> groupFMIDs, List<long> groupMFIDs, List<long> groupMMIDs);
        List<long> GetPersonsForGroup(long groupID);

        Color? ColorForGroup(long rootPersonID, PersonGroupType type);
        List<Color> ColorsForFourColorGroup(long rootPersonID);
        long CreateGroup(long personID, Color color);
        long CreateGroup(List<long> persons, Color color, long rootPerson, PersonGroupType type);
        long CreateGroup(List<long> persons, Color? color, string name);
        /// <summary>
        /// In the four-list overload, each list pairs with the color after it, all under one
        /// rootPerson.
        /// </summary>
        long CreateGroup(
            List<long> group1, Color color1,
            List<long> group2, Color color2,
            List<long> group3, Color color3,
            List<long> group4, Color color4,
            long rootPerson);

        void DeleteGroup(long rootPersonID, PersonGroupType type);
        /// <summary>
        /// DeleteGroup is overloaded by what identifies the group: a root person plus a type, or a
        /// group id plus a deletionID.
        /// </summary>
        void DeleteGroup(long groupID, string deletionID);
        void DeleteAllGroups(string deletionID);

        void DeleteGroups(long rootPersonID, string deletionID);

        /// <summary>
        /// RestoreAllGroups takes the same deletionID string as DeleteAllGroups;
        /// clearCustomGroupDescriptions defaults to false.
        /// </summary>
        void RestoreAllGroups(string deletionID, bool clearCustomGroupDescriptions = false);

        void DeletePersonAllGroups(long personID);

        void AddPersonToGroup(long groupID, long personID, GroupType groupType);
        void AddPersonToGroup(long groupID, long personID);
        void DeletePersonFromAllGroups(long personID);

        void DeleteGroupRecord(long groupID);

        void UpdateCustomGroup(long groupID, List<long> persons, Color? color, string name, string updateID);
        void UpdateCustomGroup(long groupID, Color? color, string name);

        List<long> RootPersonsInFourColorGroup(long personID);
        void UpdateFourColorGroup(long personID, List<long> group1, List<long> group2, List<long> group3, List<long> group4, string deletionID = null);

        List<Tuple<long, long>> GetGroupsForPerson(long personID, PersonGroupType groupType);
        List<Tuple<long, long, long>> GetGroupsForPersonFourColors(long personID);

        void UpdateGroup(long group, List<long> persons, string deletionID);
        void RecalculateCustomGroups(List<long> deletedPersons, string deletionID);
        void CheckGroup(long groupId);
    }
}
