using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Data;
using FTM.Data.Commands.Person;
using FTM.Data.DB;
using FTM.Data.NextDB.Managers;
using FTM.Shared.Commands;
using TaldaTor.Shared.Interfaces;

namespace FTM.People
{
    /// <summary>
    /// Merges one person into another: the facts, notes, media, citations, web links and
    /// tasks of the person merged away, their partnerships and their places as a child pass to
    /// the person kept, and the person merged away is deleted; one undo step.
    /// </summary>
    public static class PeopleMerge
    {
        /// <summary>
        /// The pairs of people the tree file finds the same (same full name, sex and birth date),
        /// each pair once, the earlier added person kept, without the pairs merging would make
        /// their own relatives (DataManager.ValidateSelectedPerson).
        /// </summary>
        public static IList<Tuple<IPerson, IPerson>> FindExactDuplicates(IDataService dataService)
        {
            var dm = (DataManager)dataService;
            var persons = dm.NextDB.DbPersonManager;
            var pairs = new List<Tuple<IPerson, IPerson>>();
            var seen = new HashSet<int>();
            foreach (int id in persons.GetAllIDs().OrderBy(i => i))
            {
                if (seen.Contains(id))
                    continue;
                IDbPerson duplicate = persons.FindDuplicatePerson(persons.Get(id));
                if (duplicate == null || seen.Contains(duplicate.ID))
                    continue;
                IPerson kept = dataService.People.Get(Math.Min(id, duplicate.ID)), merged = dataService.People.Get(Math.Max(id, duplicate.ID));
                if (!dm.ValidateSelectedPerson(kept, merged))
                    continue;
                seen.Add(id);
                seen.Add(duplicate.ID);
                pairs.Add(Tuple.Create(kept, merged));
            }
            return pairs;
        }

        public static void Merge(IDataService dataService, IPerson kept, IPerson merged)
        {
            var db = ((DataManager)dataService).NextDB;
            int from = (int)merged.ID, to = (int)kept.ID, personTable = DbPerson.Table.LinkTableID;
            using (CommandManager.Current != null ? new CommandMergePerson(merged, kept) : null)
            {
                Relink(db.DbFactManager, personTable, from, to);
                Relink(db.DbNoteManager, personTable, from, to);
                Relink(db.DbMediaLinkManager, personTable, from, to);
                Relink(db.DbCitationLinkManager, personTable, from, to);
                Relink(db.DbWebLinkManager, personTable, from, to);
                Relink(db.DbTaskManager, personTable, from, to);
                foreach (var relationship in db.DbRelationshipManager.GetAll().Where(r => r.Person1ID == from || r.Person2ID == from).ToList())
                {
                    if (relationship.Person1ID == from)
                        relationship.Person1ID = to;
                    else
                        relationship.Person2ID = to;
                    relationship.Save();
                }
                foreach (var child in db.DbChildRelationshipManager.GetAll().Where(c => c.PersonId == from).ToList())
                {
                    child.PersonId = to;
                    child.Save();
                }
                dataService.DeletePerson(dataService.People.Get(from));
            }
        }

        private static void Relink<T>(IDbDataManager<T> manager, int table, int from, int to) where T : class, IDbDataObject
        {
            foreach (var link in manager.GetAll().OfType<IDbLinkObject>().Where(l => l.TableId == table && l.LinkId == from).ToList())
            {
                link.LinkId = to;
                ((IDbDataObject)link).Save();
            }
        }
    }
}
