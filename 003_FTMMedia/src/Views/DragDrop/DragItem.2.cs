/*
 * Remembers which media item a drag started on and where, and decides whether the pointer has
 * moved far enough to count as a drag.
 */
using System;
using System.Drawing;

namespace FTM.Media.Views.DragDrop
{
    internal class DragItem
    {
        private const int MinimumDragDistance = 4;

        internal FTM.Media.Views.Internal.MediaItem Item;
        internal Point Location;

        internal DragItem(FTM.Media.Views.Internal.MediaItem item, Point location)
        {
            this.Item = item;
            this.Location = location;
        }

        internal bool HasMoved(FTM.Media.Views.Internal.MediaItem item, Point location)
        {
            Console.WriteLine((this.Item.Media.ID == item.Media.ID) &&
                ((Math.Abs(location.X - this.Location.X) >= MinimumDragDistance) ||
                   (Math.Abs(location.Y - this.Location.Y) >= MinimumDragDistance)));

            // True only for the same media ID with at least 4 pixels of movement on either axis.
            // Starting at (10,10), a pointer at (12,14) qualifies because Y moved 4, while (13,12)
            // does not.
            return (this.Item.Media.ID == item.Media.ID) &&
                ((Math.Abs(location.X - this.Location.X) >= MinimumDragDistance) ||
                   (Math.Abs(location.Y - this.Location.Y) >= MinimumDragDistance));
        }
    }
}
