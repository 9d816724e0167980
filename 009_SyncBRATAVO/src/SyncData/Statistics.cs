using System.Collections.Generic;
using System.Linq;

namespace FTM.Sync.Data
{
    public class Statistics
    {
        public List<Artifact> ArtifactErrors { get; set; }

        public long NumPeopleInTree { get; set; }

        public int People { get; set; }

        public int Facts { get; set; }

        public int Citations { get; set; }

        public int Relationships { get; set; }

        public int Notes { get; set; }

        public int Sources { get; set; }

        public int Repositories { get; set; }

        public int Artifacts { get; set; }

        /// <summary>
        /// Counts the records of a project (when the sync did not supply them).
        /// </summary>
        public static Statistics CalculateStatistics(Project project)
        {
            var stats = new Statistics();
            stats.People = project.People.Count;
            stats.Facts = project.People.Sum(p => p.Facts.Count);
            stats.Citations = project.People.Sum(p => p.Citations.Count);
            stats.Relationships = project.People.Sum(p => p.Relationships.Count);
            stats.Notes = project.People.Count(p => p.Note != null);
            stats.Sources = project.Sources.Count;
            stats.Repositories = project.Repositories.Count;
            stats.Artifacts = project.Artifacts.Count;
            stats.NumPeopleInTree = stats.People;
            return stats;
        }
    }
}
