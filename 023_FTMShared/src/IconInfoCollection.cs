using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace FTM.Shared
{
    /// <summary>
    /// An icon group resource of a module, named by its integer id or string pointer.
    /// </summary>
    public class IconResource
    {
        public IconResource(IntPtr value)
        {
            Value = value;
        }

        public IntPtr Value { get; }
    }

    public class IconResourceCollection : List<IconResource>
    {
        /// <summary>
        /// Drops the names; they point into the module's resources, which the extractor frees.
        /// </summary>
        public void ReleaseItems()
        {
            Clear();
        }
    }

    /// <summary>
    /// One single-image icon, as a bitmap (its reader scales it as an image), and its size in
    /// pixels (the width of the image).
    /// </summary>
    public class IconInfo
    {
        public IconInfo(Stream iconStream)
        {
            using (Icon icon = new Icon(iconStream))
            {
                Icon = icon.ToBitmap();
            }
            Size = Icon.Width;
        }

        public Image Icon { get; }

        public int Size { get; }
    }

    /// <summary>
    /// The icons extracted for a file type: its default icon, where it came from, and the single
    /// images it holds.
    /// </summary>
    public class IconInfoCollection : List<IconInfo>
    {
        public Icon DefaultIcon { get; set; }

        public string IconFile { get; set; }

        public int DefaultIndex { get; set; }

        public bool HasIcons => Count > 0;

        /// <summary>
        /// The largest image, or null when there is none.
        /// </summary>
        public IconInfo GetBiggestImage()
        {
            return this.OrderByDescending(i => i.Size).FirstOrDefault();
        }
    }
}
