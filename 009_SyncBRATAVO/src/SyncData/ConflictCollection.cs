using System.Collections.Generic;

namespace FTM.Sync.Data
{
    /// <summary>
    /// Everything changed both locally and online since the last sync.
    /// </summary>
    public class ConflictCollection
    {
        public List<PersonConflict> People { get; } = new List<PersonConflict>();

        public List<RepositoryConflict> Repositories { get; } = new List<RepositoryConflict>();

        public List<SourceConflict> Sources { get; } = new List<SourceConflict>();

        public List<ArtifactConflict> Artifacts { get; } = new List<ArtifactConflict>();
    }
}
