using System.Collections.Generic;

namespace FTM.Data.DB
{
    /// <summary>
    /// Finds a person's ancestors (through the relationships the person is a child of) and
    /// descendants (through the children of the person's relationships). Each relative is listed
    /// once, the person itself never.
    /// </summary>
    internal sealed class DbRelatives
    {
        private readonly IFtmDatabase _db;

        public DbRelatives(IFtmDatabase db)
        {
            _db = db;
        }

        public IList<IDbPerson> FindRelatives(IDbPerson person, RelativeType type)
        {
            var found = new List<IDbPerson>();
            var seen = new HashSet<int> { person.ID };
            if (type != RelativeType.Descendents)
                Walk(person, true, seen, found);
            if (type != RelativeType.Ancestors)
                Walk(person, false, seen, found);
            return found;
        }

        private void Walk(IDbPerson start, bool up, HashSet<int> seen, List<IDbPerson> found)
        {
            var pending = new Queue<IDbPerson>();
            pending.Enqueue(start);
            while (pending.Count > 0)
            {
                foreach (int id in up ? Parents(pending.Dequeue()) : Children(pending.Dequeue()))
                {
                    if (id == 0 || !seen.Add(id))
                        continue;
                    var relative = _db.GetPerson(id);
                    if (relative == null)
                        continue;
                    found.Add(relative);
                    pending.Enqueue(relative);
                }
            }
        }

        private IEnumerable<int> Parents(IDbPerson person)
        {
            foreach (var child in _db.GetChildRelationships(person))
            {
                var relationship = _db.GetRelationship(child.RelationshipId);
                if (relationship == null)
                    continue;
                yield return relationship.Person1ID;
                yield return relationship.Person2ID;
            }
        }

        private IEnumerable<int> Children(IDbPerson person)
        {
            foreach (var relationship in _db.GetRelationships(person))
                foreach (var child in _db.GetChildRelationships(relationship))
                    yield return child.PersonId;
        }
    }
}
