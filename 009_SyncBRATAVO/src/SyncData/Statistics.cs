using System.Collections.Generic;

namespace FTM.Sync.Data
{
    /// <summary>
    /// What a sync run counted for a project.
    /// </summary>
    public class Statistics
    {
        /// <summary>
        /// The media records that failed to move.
        /// </summary>
        public List<Artifact> ArtifactErrors { get; set; }
    }
}
