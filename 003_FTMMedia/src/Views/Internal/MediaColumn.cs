/*
 * Grid column that draws media through a MediaCell template. Its cells are centered within
 * MediaPadding pixels of padding on every side and are typed to hold MediaItem values.
 */
using System;
using System.Windows.Forms;

using TaldaTor.Shared.Interfaces;
using FTM.Shared;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.CompositeUI;

namespace FTM.Media.Views.Internal
{
    /// <summary>
    /// Column in media list's datagrid
    /// </summary>
    public class MediaColumn : DataGridViewImageColumn
    {
        private const int MediaPadding = 6;

        public MediaColumn()
        {
            this.CellTemplate = new MediaCell();
            this.DefaultCellStyle.Padding = new Padding(MediaPadding);
            this.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            // A null NullValue makes empty cells draw nothing instead of the image column's
            // default placeholder image.
            this.DefaultCellStyle.NullValue = null;
            this.ValueType = typeof(MediaItem);
        }
    }
}
