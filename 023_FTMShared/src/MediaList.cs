using System.Collections.Generic;

using TaldaTor.Shared.Interfaces;

namespace FTM.Shared {
    /// <summary>
    /// A list of media items kept in the order given.
    /// </summary>
    public class MediaList : List<IMedia> {
        public MediaList() { }

        public MediaList(IEnumerable<IMedia> collection) : base(collection) { }

        /// <summary>
        /// Adds the item; a derived list may choose what it keeps.
        /// </summary>
        public new virtual void Add(IMedia item) { base.Add(item); }

        public new virtual void AddRange(IEnumerable<IMedia> collection) { base.AddRange(collection); }
    }
}
