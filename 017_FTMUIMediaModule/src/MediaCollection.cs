using System.IO;
using System.Linq;
using FTM.Data.Sort;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
namespace FTM.UI.MediaModule
{
    /// <summary>
    /// Tracks the loaded sorted media list, the current selection and the container that supplied
    /// them.
    /// </summary>
    internal class MediaCollection
    {
        #region PROPERTIES
        /// <summary>
        /// Contains the currently loaded media
        /// </summary>
        internal IFtmMediaSortedList SortedList
        {
            get
            {
                return _sortedList;
            }
            // AddRef runs before the old list is disposed. Assigning the same list therefore adds
            // one reference and then releases one, leaving it alive.
            set
            {
                if (value != null)
                {
                    value.AddRef();
                }
                if (_sortedList != null)
                {
                    _sortedList.Dispose();
                }
                _sortedList = value;
            }
        }
        private IFtmMediaSortedList _sortedList;

        /// <summary>
        /// Contains the currently selected media
        /// </summary>
        internal System.Collections.Generic.IList<IMedia> Selected { get; set; }

        /// <summary>
        /// Returns false if there are not any items loaded in the media collection
        /// </summary>
        internal bool HasItems 
        { 
            get
            {
                // A list whose first entry is null counts as having no items.
                return SortedList != null && SortedList.Count > 0 && SortedList[0] != null;
            }
        }

        /// <summary>
        /// Returns false if there are not any images loaded in the media collection
        /// </summary>
        internal bool HasImages 
        {
            get
            {
                return SortedList?.HasImages ?? false;
            }
        }

        internal bool HasTaps
        {
            get
            {
                return SortedList?.HasTaps ?? false;
            }
        }

        /// <summary>
        /// Returns true if there are any items selected in the media collection
        /// </summary>
        internal bool HasSelected 
        {
            get
            {
                // A selection whose first entry is null counts as empty.
                return Selected != null && Selected.Count > 0 && Selected[0] != null;
            }
        }

        /// <summary>
        /// Returns true if there are multiple items selected in the media collection
        /// </summary>
        internal bool HasMultipleSelected 
        {
            get
            {
                return HasSelected && Selected.Count > 1;
            }
        }

        /// <summary>
        /// Returns true if there is only one item selected and the item is a folder
        /// </summary>
        internal bool HasSelectedFolder 
        {
            get
            {
                return Selected?.Count == 1 && Selected[0].IsFolder;
            }
        }

        /// <summary>
        /// Returns true if there are selected items and if any of them is missing from the file system
        /// </summary>
        internal bool HasMissingItems 
        {
            get
            {
                // An empty or missing filename makes File.Exists return false, so that item counts
                // as missing. Any exception makes the result false.
                bool hasMissingItems = HasSelected;
                try
                {
                    // check if any selected item is missing
                    hasMissingItems = hasMissingItems && Selected.Any(media =>  { return !File.Exists(media.Filename); });
                }
                catch
                {
                    hasMissingItems = false;
                }

                return hasMissingItems;
            }
        }

        public bool HasSelectedAwalk
        {
            get
            {
                if (HasItems && HasSelected)
                {
                    // The check goes by filename only, and it also requires loaded items.
                    return Selected.Any(b => ImageUtils.IsTap(b.Filename));
                }

                return false;
            }
        }

        /// <summary>
        /// Contains the container that currently supplies the loaded media
        /// </summary>
        internal IMediaContainer Container { get; set; }
        #endregion

        #region METHODS

        /// <summary>
        /// Returns a list of the currently selected media
        /// </summary>
        /// <returns></returns>
        internal System.Collections.Generic.IList<IMedia> CloneSelected()
        {
            if (Selected == null)
            {
                // A null selection yields an empty list. Otherwise the result is a new list, so
                // changing it never alters Selected.
                return new System.Collections.Generic.List<IMedia>();
            }

            var clone = new System.Collections.Generic.List<IMedia>(Selected.Count);
            clone.AddRange(Selected);

            return clone;
        }

        #endregion

        #region HELPER METHODS
        /// <summary>
        /// Resets the selected media collection
        /// </summary>
        internal void Reset()
        {
            if (SortedList != null)
            {
                SortedList = null;
            }
            Selected = null;
            Container = null;
        }

        internal static System.Collections.Generic.IList<IMedia> MediaToList(IMedia media)
        {
            // Null gives an empty list rather than a list holding null.
            if (media == null)
            {
                return new System.Collections.Generic.List<IMedia>();
            }
            return new System.Collections.Generic.List<IMedia>(1) { media };
        }

        #endregion
    }
}
