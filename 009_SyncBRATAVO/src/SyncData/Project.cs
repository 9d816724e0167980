using System;
using System.Collections.Generic;

namespace FTM.Sync.Data
{
    /// <summary>
    /// One tree's data as sync moves it between the local tree and the online tree: Id is the
    /// tree file's project id, AmtId the online tree's id.
    /// </summary>
    public class Project
    {
        public string Id { get; set; }

        public string AmtId { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// The local id of the tree's home person.
        /// </summary>
        public string RootPerson { get; set; }

        /// <summary>
        /// Set on data that came from the online tree.
        /// </summary>
        public bool FromAmt { get; set; }

        public DateTime ProjectModificationDate { get; set; }

        public List<Person> People { get; set; } = new List<Person>();

        /// <summary>
        /// Persons the changes refer to that are neither in the changes nor in the tree file.
        /// </summary>
        public List<Person> MissingPeople { get; set; }

        public List<Source> Sources { get; set; } = new List<Source>();

        public List<Repository> Repositories { get; set; } = new List<Repository>();

        /// <summary>
        /// The media records of the tree as sync carries them.
        /// </summary>
        public List<Artifact> Artifacts { get; set; } = new List<Artifact>();

        public List<CropRect> CropRects { get; set; } = new List<CropRect>();

        public Statistics Statistics { get; set; } = new Statistics();

        /// <summary>
        /// The version of the data as the online tree sent it (compared to ATM3Settings.CurrentVersion).
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Persons of the online tree that have hints.
        /// </summary>
        public List<Person> Hints { get; set; } = new List<Person>();
    }
}
