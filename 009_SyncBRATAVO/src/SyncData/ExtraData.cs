using System.Collections.Generic;

namespace FTM.Sync.Data
{
    /// <summary>
    /// What sync keeps beside a project between syncs: the sources as last uploaded, so that an
    /// incremental export can tell which changed.
    /// </summary>
    public class ExtraData
    {
        public List<Source> Sources { get; set; } = new List<Source>();

        /// <summary>
        /// Drops the kept copy of the source (by its online id), so it is written anew.
        /// </summary>
        public void RemoveSource(Source source)
        {
            Sources.RemoveAll(s => s.AmtId == source.AmtId);
        }
    }
}
