/*
 * Describes a most-recently-used file list: a collection of MRUItem with lookup by file name,
 * indexed access, replacement, refresh, and Added and Removed events.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FTM.Shared {
    public interface IMRUList : ICollection<MRUItem> {
        MRUItem Find(String filename);
        bool Replace(MRUItem currentItem, MRUItem newItem);
        MRUItem this[int i] { get; }
        void SafeAdd(MRUItem item);
        void Refresh();
        IDisposable SuppressSaving();
        event EventHandler<MRUItem> Added;
        event EventHandler<MRUItem> Removed;
    }
}
