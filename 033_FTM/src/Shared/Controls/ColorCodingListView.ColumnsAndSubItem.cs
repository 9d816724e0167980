/*
 * Supplies a list-view sub-item that carries a list of colors, plus column index constants and
 * static helpers for ColorCodingListView that change a column header's width or text only when the
 * new value differs.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System;
using System.Collections.Generic;

namespace FTM.Shared.Controls
{
	public class PersonColorSubItem : ListViewItem.ListViewSubItem
	{
        private List<System.Drawing.Color> personColors;
		public List<Color> PersonColors
		{
			get
			{
                return personColors;
			}
			// A null assignment is replaced by an empty list, so after any set the getter never
			// returns null.
			set
			{
                if (value != null)
                {
                    personColors = value;
                }
                else
                {
                    personColors = new List<Color>();
                }
			}
		}

        public int ColorsCount
        {
            // Returns 0 while no list has been assigned yet, since the field stays null until the
            // setter first runs.
            get
            {
                if (personColors == null) return 0;
                return personColors.Count;
            }
        }

        public PersonColorSubItem() : base()
        {
            
        }

	}

    public partial class ColorCodingListView : ThemedListView
    {
        public const int ColumnText = 0;
        public const int ColumnColor = 1;


        /// <summary>
        /// A null column is ignored, and the header is written only when the width differs from the
        /// current one.
        /// </summary>
        public static void SetColumnWidth(ColumnHeader column, int width)
        {
            if (column == null)
                return;

            if (column.Width != width)
            {
                column.Width = width;
            }
        }

        public static void SetColumnText(ColumnHeader column, string text)
        {
            if (column == null)
                return;

            if (!string.Equals(column.Text, text))
            {
                column.Text = text;
            }
        }
    }
}
