using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using FTM.Data.DB;
using FTM.Shared.SortedList;
using TaldaTor.Shared;

namespace FTM.Data.NextDB.Managers
{
    internal sealed partial class NextDbPersonManager
    {
        /// <summary>
        /// Walks the tree file's relationships out from the person: partners through the
        /// Relationship rows, children and parents through the ChildRelationship rows.
        /// </summary>
        public Task<IDbFamilyCirclePeople> GetFamilyCirclePeople(int personId, int level, FamilyCircleSortOrder sortOrder, bool excludeFactOnly)
        {
            return Task.Run<IDbFamilyCirclePeople>(() =>
            {
                var steps = new Dictionary<int, int>();
                var pending = new Queue<int>();
                Action<int, int> visit = (id, step) =>
                {
                    if (id > 0 && !steps.ContainsKey(id))
                    {
                        steps[id] = step;
                        pending.Enqueue(id);
                    }
                };
                if (Get(personId) != null)
                    visit(personId, 0);
                while (pending.Count > 0)
                {
                    int id = pending.Dequeue(), next = steps[id] + 1;
                    foreach (var rel in Owner.Where<IDbRelationship>(DbUtil.Relationship, "Person1ID = ? OR Person2ID = ?", id, id))
                    {
                        visit(rel.Person1ID == id ? rel.Person2ID : rel.Person1ID, next);
                        foreach (var child in Owner.Where<IDbChildRelationship>(DbUtil.ChildRelationship, "RelationshipID = ?", rel.ID))
                            visit(child.PersonId, next);
                    }
                    foreach (var rel in Owner.Where<IDbRelationship>(DbUtil.Relationship,
                        "ID IN (SELECT RelationshipID FROM ChildRelationship WHERE PersonID = ?)", id))
                    {
                        visit(rel.Person1ID, next);
                        visit(rel.Person2ID, next);
                    }
                }
                var rows = steps.Select(s => new FamilyCirclePeople.Row(s.Key, s.Value, Get(s.Key))).Where(r => r.Person != null).ToList();
                return new FamilyCirclePeople(rows, level, sortOrder);
            });
        }
    }

    internal sealed class FamilyCirclePeople : IDbFamilyCirclePeople
    {
        internal sealed class Row
        {
            public readonly int Id, Step;
            public readonly IDbPerson Person;
            public string Name;
            public int Age;

            public Row(int id, int step, IDbPerson person)
            {
                Id = id;
                Step = step;
                Person = person;
                Name = person?.FullName ?? string.Empty;
                Age = AgeOf(person?.BirthDate);
            }

            /// <summary>
            /// Years from the birth date to today; 0 when the birth date is unknown.
            /// </summary>
            private static int AgeOf(string birthDate)
            {
                var date = string.IsNullOrEmpty(birthDate) ? null : birthDate.DecodeDate();
                if (date == null || date.Year == null)
                    return 0;
                var d = date as SDNDate ?? new SDNDate(SDNDate.Encode(date.Year, date.Month, date.Day, date.Modifier), date.Modifier);
                return new Age(d).Years;
            }
        }

        private readonly List<Row> _all;
        private int _level;
        private HashSet<int> _filter;
        private FilterMode _filterMode;
        private List<Row> _shown = new List<Row>();

        public FamilyCirclePeople(List<Row> rows, int level, FamilyCircleSortOrder sortOrder)
        {
            _all = sortOrder == FamilyCircleSortOrder.Age
                ? rows.OrderByDescending(r => r.Age).ThenBy(r => r.Name, StringComparer.CurrentCultureIgnoreCase).ToList()
                : rows.OrderBy(r => r.Step).ThenBy(r => r.Name, StringComparer.CurrentCultureIgnoreCase).ToList();
            MaxFamilyCircleLevel = rows.Count == 0 ? 0 : rows.Max(r => r.Step) + 1;
            _level = level;
            Refresh();
        }

        private void Refresh()
        {
            _shown = _all.Where(r => r.Step < _level
                && (_filter == null || _filter.Contains(r.Id) == (_filterMode != FilterMode.Exclude))).ToList();
        }

        public int Count => _shown.Count;

        public (int, string, int) this[int index] => (_shown[index].Id, _shown[index].Name, _shown[index].Age);

        public int MaxFamilyCircleLevel { get; }

        public int IndexOf(int personId) => _shown.FindIndex(r => r.Id == personId);

        public IList<int> GetOrderedIDs() => _shown.Select(r => r.Id).ToList();

        public Task<List<long>> FindAllNamesContains(string namePart)
        {
            return Task.FromResult(_all.Where(r => r.Step < _level && r.Name.IndexOf(namePart ?? string.Empty, StringComparison.CurrentCultureIgnoreCase) >= 0)
                .Select(r => (long)r.Id).ToList());
        }

        public Task SetFilteredIds(IList<int> filteredIds, FilterMode filterMode = FilterMode.Include, bool allWhenEmpty = false)
        {
            _filter = allWhenEmpty && (filteredIds == null || filteredIds.Count == 0) ? null : new HashSet<int>(filteredIds ?? new int[0]);
            _filterMode = filterMode;
            Refresh();
            return Task.CompletedTask;
        }

        public Task SetFamilyCircleLevel(int level)
        {
            _level = level;
            Refresh();
            return Task.CompletedTask;
        }

        public void UpdatePersonInfo(int id, string name, int age)
        {
            var row = _all.FirstOrDefault(r => r.Id == id);
            if (row != null)
            {
                row.Name = name ?? string.Empty;
                row.Age = age;
            }
        }

        public void Dispose()
        {
            _shown = new List<Row>();
        }
    }
}
