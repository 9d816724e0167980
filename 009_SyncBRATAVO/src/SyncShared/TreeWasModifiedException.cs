using System;

namespace FTM.Sync.Shared
{
    /// <summary>
    /// The online tree was changed by someone else while this sync was sending to it; the upload
    /// stops rather than write over those changes.
    /// </summary>
    public class TreeWasModifiedException : Exception
    {
        public TreeWasModifiedException()
            : base("The online tree was modified during the sync.")
        {
        }
    }
}
