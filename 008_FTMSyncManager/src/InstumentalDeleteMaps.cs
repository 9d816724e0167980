using System.Collections.Generic;
using Sync.BRATAVO.Model;

namespace FTM.Sync.Manager
{
    /// <summary>
    /// The online items an incremental download found to be deleted, which the next upload removes
    /// from the online tree: events, genders and names by person, and sources, citations and
    /// repositories by online id.
    /// </summary>
    public class InstumentalDeleteMaps
    {
        public List<(Gid, string)> EventList { get; set; } = new List<(Gid, string)>();

        public List<(Gid, string)> GenderList { get; set; } = new List<(Gid, string)>();

        public List<(Gid, string)> NameList { get; set; } = new List<(Gid, string)>();

        public List<string> SourcesAtmIds { get; set; } = new List<string>();

        public List<string> CitationsAtmIds { get; set; } = new List<string>();

        public List<string> RepositoriesAtmIds { get; set; } = new List<string>();
    }
}
