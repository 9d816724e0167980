using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace FTM.Data
{
    public sealed partial class DataManager
    {
        /// <summary>
        /// The home person's picture the tree's cloud copy shows, kept in the tree file (setting
        /// HomePersonPicture, as PNG in base 64); null when none is kept.
        /// </summary>
        public Image HomePersonPicture
        {
            get
            {
                var value = NextDB.DbSettingsManager.Get(FTM.Shared.Constants.KnownSettings.HomePersonPicture)?.Value;
                if (string.IsNullOrEmpty(value))
                    return null;
                using (var stream = new MemoryStream(Convert.FromBase64String(value)))
                    return new Bitmap(Image.FromStream(stream));
            }
            set
            {
                string text = string.Empty;
                if (value != null)
                {
                    using (var stream = new MemoryStream())
                    {
                        value.Save(stream, ImageFormat.Png);
                        text = Convert.ToBase64String(stream.ToArray());
                    }
                }
                NextDB.DbSettingsManager.Set(FTM.Shared.Constants.KnownSettings.HomePersonPicture, text);
            }
        }
    }
}
