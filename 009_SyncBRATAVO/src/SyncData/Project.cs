using System.Collections.Generic;

namespace FTM.Sync.Data
{
    /// <summary>
    /// One tree's data as sync moves it between the local tree and the online tree. Its members
    /// come with the sync parts that fill and read it.
    /// </summary>
    public class Project
    {
        /// <summary>
        /// The media records of the tree as sync carries them.
        /// </summary>
        public List<Artifact> Artifacts { get; set; }

        public Statistics Statistics { get; set; }
    }
}
