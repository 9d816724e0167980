namespace FTM.UI.MediaModule
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TaldaTor.Shared.Interfaces;
    using FTM.Shared;
    using FTM.Data.Sort;
    using System.IO;

    /// <summary>
    /// Data model to maintain the collection of media clients are 
    /// currently working with, context objects representing queries
    /// and any other object necessary to support client queries.
    /// Also maintains the current selection state among media.
    /// </summary>
    internal class MediaCollection
    {

        #region Internal properties

        /// <summary>
        /// Gets or sets the sortedList
        /// </summary>
        /// <value>The sortedList.</value>
        internal IFtmMediaSortedList SortedList { get; set; }

        /// <summary>
        /// Current selection. Null and an empty list both mean nothing is selected; a list whose
        /// first entry is null also counts as no selection.
        /// </summary>
        internal IList<IMedia> Selected { get; set; }

        /// <summary>
        /// Gets or sets the query.
        /// </summary>
        /// <value>The query.</value>
        internal IMediaContainer Container { get; set; }

        #endregion

        #region Internal methods

        /// <summary>
        /// True only when the sorted list exists, has at least one entry and its first entry is
        /// non-null. An empty or unset list gives false.
        /// </summary>
        internal bool HasItems
        {
            get
            {
                return SortedList != null && SortedList.Count > 0 && SortedList[0] != null;
            }
        }

        internal bool HasImages
        {
            get
            {
                // Gives false when no sorted list is set, instead of throwing.
                return SortedList?.HasImages ?? false;
            }
        }

        internal bool HasSelected
        {
            get
            {
                return Selected != null && Selected.Count > 0 && Selected[0] != null;
            }
        }

        internal bool HasMultipleSelected
        {
            get
            {
                // Needs at least two entries and a non-null first entry.
                return HasSelected && this.Selected.Count > 1;
            }
        }

        internal bool HasMissingItems
        {
            get
            {
                // Starts from HasSelected, so an empty or null selection never reports missing
                // files.
                bool rVal = HasSelected;
                try
                {
                    // True as soon as any selected file is absent from disk. File.Exists returns
                    // false rather than throwing for a bad or empty path.
                    rVal = rVal && this.Selected.Any(media => !File.Exists(media.Filename));
                }
                catch
                {
                    // Any failure while checking, such as a null media entry, is reported as no
                    // missing items rather than surfacing the error.
                    rVal = false;
                }
                return rVal;
            }
        }

        public bool HasSelectedAwalk
        {
            get
            {
                // The guard tests both HasItems and HasSelected, so a null or empty Selected gives
                // false without reaching Any.
                if (HasItems && HasSelected)
                {
                    return Selected.Any(c => ImageUtils.IsAwalk(c.Filename));
                }
                return false;
            }
        }

        /// <summary>
        /// Clones the selected.
        /// </summary>
        /// <returns></returns>
        internal IList<IMedia> CloneSelected()
        {
            // The result is always a new list, so callers can change it without touching Selected.
            // The media objects themselves are shared, not copied.
            List<IMedia> selectedCopy;

            if (this.Selected == null)
            {
                selectedCopy = new List<IMedia>();
            }
            else
            {
                selectedCopy = new List<IMedia>(this.Selected.Count);
                selectedCopy.AddRange(this.Selected);
            }

            return selectedCopy;
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        internal void Reset()
        {
            // Disposes the sorted list only once. A list that is already disposed is left assigned
            // and is not set to null.
            if (this.SortedList != null && !this.SortedList.IsDisposed)
            {
                this.SortedList.Dispose();
                this.SortedList = null;
            }
            this.Selected = null;
        }

        internal static IList<IMedia> MediaToList(IMedia media)
        {
            // Single-entry list with capacity 1. A null media value is stored as is.
            return new List<IMedia>(1) { media };
        }

        #endregion
    }
}
