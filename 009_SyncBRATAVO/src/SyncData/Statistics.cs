using System.Collections.Generic;

namespace FTM.Sync.Data
{
    public class Statistics
    {
        public List<Artifact> ArtifactErrors { get; set; }

        public long NumPeopleInTree { get; set; }
    }
}
