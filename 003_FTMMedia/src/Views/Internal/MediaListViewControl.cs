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
    }
}
