using System.Collections.Generic;

using TaldaTor.Shared.Interfaces;

namespace FTM.Shared {
    /// <summary>
    /// A list of media items kept in the order given.
    /// </summary>
    public class MediaList : List<IMedia> {
        public MediaList() { }

        public MediaList(IEnumerable<IMedia> collection) : base(collection) { }
    }
}
