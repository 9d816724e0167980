using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FTM.Shared.SortedList;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// The order of a family circle's people: Default keeps the nearest relatives first, Age lists the oldest first.
    /// </summary>
    public enum FamilyCircleSortOrder
    {
        Default,
        Age
    }

    /// <summary>
    /// The people within some relationship steps (parent, child, spouse) of one person, as rows of
    /// (id, name, age); level 1 is the person alone, each level more adds one step. The rows shown
    /// can be narrowed to a set of ids.
    /// </summary>
    public interface IDbFamilyCirclePeople : IDisposable
    {
        int Count { get; }
        (int, string, int) this[int index] { get; }
        /// <summary>
        /// The level that reaches the furthest relative of the person.
        /// </summary>
        int MaxFamilyCircleLevel { get; }
        int IndexOf(int personId);
        IList<int> GetOrderedIDs();
        /// <summary>
        /// The people of the circle whose name holds the text, without regard to case.
        /// </summary>
        Task<List<long>> FindAllNamesContains(string namePart);
        /// <summary>
        /// Shows the circle's people that are among the ids (Include) or are not (Exclude); with
        /// allWhenEmpty a null or empty list shows the whole circle.
        /// </summary>
        Task SetFilteredIds(IList<int> filteredIds, FilterMode filterMode = FilterMode.Include, bool allWhenEmpty = false);
        Task SetFamilyCircleLevel(int level);
        void UpdatePersonInfo(int id, string name, int age);
    }
}
