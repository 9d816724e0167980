/*
 * Drop-down list of drives that owner-draws each entry as an icon followed by its text. Entries
 * are DriveItem objects: the icon is chosen by drive type, except that text starting with "a:"
 * always shows the floppy icon. Any entry that cannot be drawn that way falls back to plain text.
 * DriveItem holds the drive text and an optional type, and displays as its text.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using FTM.UI.Common.Properties;

namespace FTM.UI.Common 
{
    [ToolboxItem(false)]
	public class DriveListComboBox : ComboBox
	{
		// use the nullable wrapper to support calling the indexer with values other thanthe enum
        private Dictionary<DriveType?, Bitmap> driveImages;

		public DriveListComboBox()
		{
			DrawMode = DrawMode.OwnerDrawFixed;
			DropDownStyle = ComboBoxStyle.DropDownList;
			driveImages = new Dictionary<DriveType?,Bitmap>();
			// Fixed and removable drives share the hard-drive icon; any other type has no entry,
			// so its lookup throws and the catch draws plain text.
			driveImages[DriveType.Fixed] = Resource.HardDrive;
			driveImages[DriveType.Removable] = Resource.HardDrive;
			driveImages[DriveType.CDRom] = Resource.CDRom;

		}

		protected override void OnDrawItem( DrawItemEventArgs ea )
		{
			Rectangle itemBounds = ea.Bounds;
			ea.DrawBackground();
			ea.DrawFocusRectangle();

			try
			{
				DriveItem item = (DriveItem)this.Items[ ea.Index ];
				if( item.DriveType != null )
				{
					if (item.DriveStr.Substring(0, 2).Equals("a:", StringComparison.CurrentCultureIgnoreCase))
					{
						ea.Graphics.DrawImage(Resource.FloppyDrive, itemBounds.Left, itemBounds.Top);
					}
					else
					{
						ea.Graphics.DrawImage(this.driveImages[item.DriveType], itemBounds.Left, itemBounds.Top);
					}
						// Text starts 18 pixels in to leave room for the icon; a typeless item
						// gets the same indent without an icon.
						ea.Graphics.DrawString( item.DriveStr, ea.Font,
						new SolidBrush( ea.ForeColor ), itemBounds.Left + 18, itemBounds.Top );
				}
				else
				{
					ea.Graphics.DrawString( item.DriveStr, ea.Font, 
						new SolidBrush( ea.ForeColor ), itemBounds.Left + 18, itemBounds.Top );
				}
			}
			catch
			{
                // Any failure, such as a non-DriveItem entry, drive text shorter than two
                // characters, or a missing icon, ends here and draws unindented text. Index -1
                // draws the control's own Text.
                if (ea.Index != -1)
                {
                    ea.Graphics.DrawString(this.Items[ea.Index].ToString(), ea.Font,
                                           new SolidBrush(ea.ForeColor), itemBounds.Left, itemBounds.Top);
                }
                else
                {
                    ea.Graphics.DrawString(this.Text, ea.Font,
                                           new SolidBrush(ea.ForeColor), itemBounds.Left, itemBounds.Top);
                }
			}

			base.OnDrawItem(ea);
		}
	}


	/// <summary>
	/// Pairs drive text with an optional drive type; the text-only constructor leaves the type
	/// null, which the combo box draws without an icon.
	/// </summary>
	public class DriveItem
	{
		public string DriveStr;
		public DriveType? DriveType;

		public DriveItem( string driveStr )
		{
			this.DriveStr = driveStr;
		}

		public DriveItem( string driveStr, System.IO.DriveType driveType )
		{
			this.DriveStr = driveStr;
			this.DriveType = driveType;
		}

		public override string ToString()
		{
			return DriveStr;
		}
	}
}
