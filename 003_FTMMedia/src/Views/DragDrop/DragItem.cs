/*
 * Remembers which media item a mouse press started on and where, so later moves can tell when a
 * drag begins.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using FTM.Media.Views.Internal;

namespace FTM.Media.Views.DragDrop
{
    class DragItem
    {
        const int MinimumDragDistance = 4;

        internal MediaItem Item;
        internal Point Location;
        internal DragItem(MediaItem item, Point location)
        {
            Item = item;
            Location = location;
        }

        /// <summary>
        /// True only for the same media ID moved at least 4 pixels on either axis: from (10,10),
        /// (13,14) counts (dy 4) but (13,13) doesn't. The result is also written to the console.
        /// </summary>
        internal bool HasMoved(MediaItem item, Point location)
        {
            Console.WriteLine(Item.Media.ID == item.Media.ID && (Math.Abs(location.X - Location.X) >= MinimumDragDistance || Math.Abs(location.Y - Location.Y) >= MinimumDragDistance));
            return Item.Media.ID == item.Media.ID && (Math.Abs(location.X - Location.X) >= MinimumDragDistance || Math.Abs(location.Y - Location.Y) >= MinimumDragDistance);
        }
    }
}
