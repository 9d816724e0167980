using System.Windows.Forms;
using System.Xml.XPath;

using TaldaTor.Shared.Interfaces;

using FTM.Data.NextDB;
using FTM.Data.Sort;
using FTM.Shared;
using FTM.Shared.SortedList;
using FTM.Shared.Controls;

namespace FTM.Media.Views.Internal
{
    /// <summary>
    /// All behaviour comes from MediaListViewDragDrop; this type only gives it a concrete internal
    /// control name.
    /// </summary>
    internal class MediaListViewControl : MediaListViewDragDrop
    {
        internal MediaListViewControl()
        {
        }

        /// <summary>
        /// The cells are shown at twice their size.
        /// </summary>
        internal bool EnlargingModeEnabled { get; set; }

        /// <summary>
        /// The number shown on a media's cell (e.g. the count of its items); set with the collection.
        /// </summary>
        internal System.Func<IMedia, int> BadgeValue { get; private set; }

        internal void BindDataCollection(MediaCollection collection, System.Func<IMedia, int> badgeValue)
        {
            BadgeValue = badgeValue;
            BindDataCollection(collection);
        }

        internal void SelectItems(System.Collections.Generic.IList<IMedia> items)
        {
            foreach (IMedia item in items)
                SelectItem(item);
        }
    }
}
