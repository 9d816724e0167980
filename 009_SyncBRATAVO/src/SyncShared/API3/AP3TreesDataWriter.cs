using System;
using System.Collections.Generic;
using System.Linq;
using Sync.BRATAVO;
using FTM.Sync.Data;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;

namespace FTM.Sync.Shared.API3
{
    /// <summary>
    /// Writes a sync project's records into the online tree API's requests (people, facts,
    /// relationships, sources, citations, media and crops).
    /// </summary>
    public partial class AP3TreesDataWriter
    {
        /// <summary>
        /// How many records one request carries.
        /// </summary>
        public const int kItemsCount = 50;

        // The online collections of the tree's records, the third part of their gids.
        private const string PersonCollection = "1030";
        private const string CitationCollection = "9000";
        private const string SourceCollection = "9001";
        private const string RepositoryCollection = "9002";
        // The collection of the provisional gids of records not yet made online.
        private const string NewCollection = "1";

        // Where the next batch of requests starts in the list being written.
        private int _index;

        private long _treeId;

        public AP3TreesDataWriter(SchemaType schemaType)
        {
            SchemaType = schemaType;
        }

        public SchemaType SchemaType { get; private set; }

        /// <summary>
        /// The project whose records are written.
        /// </summary>
        public Project Project { get; set; }

        /// <summary>
        /// The online tree the requests go to (0 while none).
        /// </summary>
        public long TreeID
        {
            get { return _treeId; }
        }

        public void SetTreeID(long treeId)
        {
            _treeId = treeId;
        }

        /// <summary>
        /// Starts the next run of batches from the first item.
        /// </summary>
        public void ClearIndex()
        {
            _index = 0;
        }

        /// <summary>
        /// Local media id to online media id, of the media already uploaded.
        /// </summary>
        public Dictionary<string, string> MediaIDAmt { get; set; }

        /// <summary>
        /// Local person id to the gid of the empty person made online for it.
        /// </summary>
        public Dictionary<string, Gid> MapGid { get; set; }

        /// <summary>
        /// The placeholder attributes of the empty persons, to clean when the person is written.
        /// </summary>
        public Dictionary<string, string> MapAtrributEmptyToClean { get; set; }

        /// <summary>
        /// The citations added to each fact (and those dropped as private).
        /// </summary>
        public Dictionary<string, List<Tuple<string, string, int>>> FactToCitations { get; set; }

        public Dictionary<string, List<string>> FactToCitationsDeleted { get; set; }

        /// <summary>
        /// Writes the online ids the service gave the added repositories (keyed by the gid sent,
        /// whose identifier is the local id) into the project and the local-to-online map.
        /// </summary>
        public void UpdateProjectRepositories(Dictionary<string, Gid> gidMap, ref Project project, ref Dictionary<string, string> amtIdMap)
        {
            UpdateProjectIds(gidMap, project.Repositories, amtIdMap);
        }

        /// <summary>
        /// The same for the added sources.
        /// </summary>
        public void UpdateProjectSources(Dictionary<string, Gid> gidMap, ref Project project, ref Dictionary<string, string> amtIdMap)
        {
            UpdateProjectIds(gidMap, project.Sources, amtIdMap);
        }

        private static void UpdateProjectIds<T>(Dictionary<string, Gid> gidMap, List<T> items, Dictionary<string, string> amtIdMap) where T : Identity
        {
            foreach (var pair in gidMap)
            {
                string localId = GidHelper.GetIdentifier(new Gid(pair.Key));
                string amtId = GidHelper.GetIdentifier(pair.Value);
                foreach (var item in items.Where(i => i.Id == localId))
                {
                    item.AmtId = amtId;
                }
                amtIdMap[localId] = amtId;
            }
        }

        /// <summary>
        /// Takes the data the writer works on: its project, and the tree the answer it came with
        /// names (a tree just made online).
        /// </summary>
        public void WriteData(IProvideData data)
        {
            if (data == null)
            {
                return;
            }
            if (data.Project != null)
            {
                Project = data.Project;
            }
            var treeResponse = data.Response as AddTreesResponse;
            Gid treeGid = treeResponse?.GidMap?.Values.FirstOrDefault();
            long treeId;
            if (treeGid != null && long.TryParse(GidHelper.GetGroup(treeGid), out treeId))
            {
                SetTreeID(treeId);
            }
        }

        /// <summary>
        /// The next batch of the list (kItemsCount items from the index), or null when the list is done.
        /// </summary>
        private List<T> NextBatch<T>(IList<T> items)
        {
            if (items == null || _index >= items.Count)
            {
                return null;
            }
            List<T> batch = items.Skip(_index).Take(kItemsCount).ToList();
            _index += batch.Count;
            return batch;
        }

        private string TreeGroup
        {
            get { return _treeId.ToString(); }
        }

        private Gid TreeGid
        {
            get { return GidHelper.GenerateTreeGID(_treeId); }
        }

        private Gid PersonGid(string amtId)
        {
            return GidHelper.GenerateGID(amtId, PersonCollection, TreeGroup);
        }

        private Gid RecordGid(string amtId, string collection)
        {
            return GidHelper.GenerateGID(amtId, collection, TreeGroup);
        }

        private static API3UpdateContainerRequest NewUpdateRequest()
        {
            return new API3UpdateContainerRequest { Container = new Container() };
        }

        /// <summary>
        /// A note's text as sent online: none for a private or empty note.
        /// </summary>
        private static string NoteText(FTM.Sync.Data.Note note)
        {
            return note == null || note.IsPrivate || string.IsNullOrEmpty(note.Value) ? null : note.Value;
        }
    }
}
