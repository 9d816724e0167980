using System;
using System.Collections.Generic;
using System.Linq;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;
using Data = FTM.Sync.Data;

namespace FTM.Sync.Shared.API3
{
    /// <summary>
    /// The citation requests, and the citation links the person requests carry.
    /// </summary>
    public partial class AP3TreesDataWriter
    {
        /// <summary>
        /// The next batch of new citations, as a pair: the dummy request makes them online under
        /// provisional gids, the actual one writes their data under the gids the service gave. A
        /// citation's local id ("citation:person") can't stand in a gid, so each gets a provisional
        /// id, recorded in amtIdsWithTempId (provisional id to local citation id); the persons
        /// they belong to go into mappingsToImport (local person id to online id). Private
        /// citations and those of persons not online are not uploaded. Null when all are written.
        /// </summary>
        public PairAPI3ContainerRequest IncrementCreatePersonCitations(List<Data.Person> people, Dictionary<string, string> sourceGidAMT, Dictionary<string, string> amtIdsWithTempId, Dictionary<string, string> mappingsToImport, string projectId)
        {
            var citations = PersonCitations(people, c => c.Operation == Data.OperationType.Add && string.IsNullOrEmpty(c.AmtId));
            var batch = NextBatch(citations);
            if (batch == null)
            {
                return null;
            }
            var dummy = new API3UpdateContainerRequest { Container = new Container { Citations = new List<Citation>() } };
            var actual = new API3UpdateContainerRequest { Container = new Container { Citations = new List<Citation>() } };
            foreach (var pair in batch)
            {
                string tempId = Guid.NewGuid().ToString("N");
                amtIdsWithTempId[tempId] = pair.Item2.Id;
                mappingsToImport[pair.Item1.Id] = pair.Item1.AmtId;
                Gid tempGid = RecordGid(tempId, CitationCollection);
                dummy.Container.Citations.Add(new Citation(tempGid)
                {
                    Us = EntityBase.UsEnum.CreateNew,
                    Pgid = PersonGid(pair.Item1.AmtId),
                    Sgid = SourceGid(pair.Item2, sourceGidAMT)
                });
                actual.Container.Citations.Add(ToCitation(pair.Item1, pair.Item2, tempGid, sourceGidAMT));
            }
            return new PairAPI3ContainerRequest(dummy, actual);
        }

        /// <summary>
        /// Puts the online ids the new citations got (idPairImportList: local citation id to online
        /// id) on the project's citations, then lists, per fact (or per person for a citation on the
        /// person itself), the citation links the person requests must write: addedCitations holds
        /// (citation online id, link local id, link operation), addedCitationsPrivate the online ids
        /// of citations now private, whose links go.
        /// </summary>
        public void IncrementUpdateProjectCitations(ref Data.Project project, ref Dictionary<string, List<Tuple<string, string, int>>> addedCitations, ref Dictionary<string, List<string>> addedCitationsPrivate, Dictionary<string, string> idPairImportList)
        {
            foreach (Data.Person person in project.People)
            {
                foreach (Data.Citation citation in person.Citations ?? new List<Data.Citation>())
                {
                    string amtId;
                    if (idPairImportList != null && idPairImportList.TryGetValue(citation.Id ?? string.Empty, out amtId))
                    {
                        citation.AmtId = amtId;
                    }
                    if (string.IsNullOrEmpty(citation.AmtId))
                    {
                        continue;
                    }
                    foreach (Data.CitationReference reference in citation.References ?? new List<Data.CitationReference>())
                    {
                        string key = string.IsNullOrEmpty(reference.FactId) ? person.Id : reference.FactId;
                        if (citation.IsPrivate || citation.Operation == Data.OperationType.Delete)
                        {
                            List<string> deleted;
                            if (!addedCitationsPrivate.TryGetValue(key, out deleted))
                            {
                                addedCitationsPrivate[key] = deleted = new List<string>();
                            }
                            deleted.Add(citation.AmtId);
                        }
                        else if (reference.Operation != Data.OperationType.None)
                        {
                            List<Tuple<string, string, int>> links;
                            if (!addedCitations.TryGetValue(key, out links))
                            {
                                addedCitations[key] = links = new List<Tuple<string, string, int>>();
                            }
                            links.Add(Tuple.Create(citation.AmtId, reference.Id, (int)reference.Operation));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The persons whose citations were just written are written in full by the person
        /// requests, so their placeholder attributes are not cleaned apart.
        /// </summary>
        public void RemoveFromEmptyNames(Dictionary<string, string> mappings)
        {
            if (MapAtrributEmptyToClean == null || mappings == null)
            {
                return;
            }
            foreach (string personId in mappings.Keys)
            {
                MapAtrributEmptyToClean.Remove(GidHelper.GenerateGID(personId, NewCollection, TreeGroup).V);
            }
        }

        /// <summary>
        /// The next batch of changed citations (those already online), or null when all are written.
        /// </summary>
        public API3UpdateContainerRequest ModifyPersonCitations(List<Data.Person> people, Dictionary<string, string> sourceGidAMT)
        {
            var citations = PersonCitations(people, c => c.Operation == Data.OperationType.Modify && !string.IsNullOrEmpty(c.AmtId));
            var batch = NextBatch(citations);
            if (batch == null)
            {
                return null;
            }
            var request = new API3UpdateContainerRequest { Container = new Container { Citations = new List<Citation>() } };
            foreach (var pair in batch)
            {
                request.Container.Citations.Add(ToCitation(pair.Item1, pair.Item2, RecordGid(pair.Item2.AmtId, CitationCollection), sourceGidAMT));
            }
            return request;
        }

        /// <summary>
        /// The citations (with their person) that pass the filter, of persons already online; private ones never.
        /// </summary>
        private static List<Tuple<Data.Person, Data.Citation>> PersonCitations(List<Data.Person> people, Func<Data.Citation, bool> filter)
        {
            return (people ?? new List<Data.Person>())
                .Where(p => !string.IsNullOrEmpty(p.AmtId) && p.Operation != Data.OperationType.Delete)
                .SelectMany(p => (p.Citations ?? new List<Data.Citation>()).Where(c => !c.IsPrivate && filter(c)).Select(c => Tuple.Create(p, c)))
                .ToList();
        }

        private Gid SourceGid(Data.Citation citation, Dictionary<string, string> sourceGidAMT)
        {
            string sourceAmtId = citation.SourceAmtId;
            if (!string.IsNullOrEmpty(citation.SourceId) && sourceGidAMT != null && sourceGidAMT.ContainsKey(citation.SourceId))
            {
                sourceAmtId = sourceGidAMT[citation.SourceId];
            }
            return string.IsNullOrEmpty(sourceAmtId) ? null : RecordGid(sourceAmtId, SourceCollection);
        }

        private Citation ToCitation(Data.Person person, Data.Citation citation, Gid gid, Dictionary<string, string> sourceGidAMT)
        {
            return new Citation(gid)
            {
                Us = EntityBase.UsEnum.Update,
                Pgid = PersonGid(person.AmtId),
                Sgid = SourceGid(citation, sourceGidAMT),
                Oi = citation.Page,
                Trans = citation.Text,
                Url = citation.Link,
                Note = NoteText(citation.RtfNote),
                Mp = MediaPointers(person, r => r.CitationReferences.FirstOrDefault(c => c.Id == citation.Id))
            };
        }
    }
}
