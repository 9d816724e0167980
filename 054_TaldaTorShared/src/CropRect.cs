using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    /// <summary>
    /// A rectangular crop of a person's preferred photo, in pixels of the image it was made on,
    /// with that image's size and file hash. It is kept in the tree file as text (ToString/Parse).
    /// </summary>
    public class CropRect : ICropShape
    {
        public CropRect(double x, double y, double width, double height, string originalFileHash, double? angle)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
            OriginalFileHash = originalFileHash;
            Angle = angle;
        }

        public CropRect(double x, double y, double width, double height, double imageWidth, double imageHeight, string originalFileHash)
            : this(x, y, width, height, originalFileHash, null)
        {
            ImageWidth = imageWidth;
            ImageHeight = imageHeight;
        }

        public CropRect(Rect rect, Size imageSize, string originalFileHash, double? angle)
            : this(rect.X, rect.Y, rect.Width, rect.Height, originalFileHash, angle)
        {
            ImageWidth = imageSize.Width;
            ImageHeight = imageSize.Height;
        }

        public double X { get; }

        public double Y { get; }

        public double Width { get; }

        public double Height { get; }

        /// <summary>
        /// The size of the image the crop was made on; zero when not known.
        /// </summary>
        public double ImageWidth { get; }

        public double ImageHeight { get; }

        public string OriginalFileHash { get; }

        public double? Angle { get; }

        public static implicit operator Rect(CropRect crop)
        {
            return new Rect(crop.X, crop.Y, crop.Width, crop.Height);
        }

        public override string ToString()
        {
            return string.Join(";", new[] { X, Y, Width, Height, ImageWidth, ImageHeight }.Select(v => v.ToString("R", CultureInfo.InvariantCulture)))
                + ";" + (Angle?.ToString("R", CultureInfo.InvariantCulture) ?? string.Empty) + ";" + OriginalFileHash;
        }

        /// <summary>
        /// The crop written by ToString, or null for an empty or unreadable text.
        /// </summary>
        public static CropRect Parse(string text)
        {
            var parts = text?.Split(new[] { ';' }, 8);
            if (parts == null || parts.Length < 8)
            {
                return null;
            }
            var values = new double[6];
            for (int i = 0; i < values.Length; i++)
            {
                if (!double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]))
                {
                    return null;
                }
            }
            double angle;
            var crop = new CropRect(values[0], values[1], values[2], values[3], values[4], values[5], parts[7]);
            return double.TryParse(parts[6], NumberStyles.Float, CultureInfo.InvariantCulture, out angle)
                ? new CropRect(new Rect(crop.X, crop.Y, crop.Width, crop.Height), new Size(crop.ImageWidth, crop.ImageHeight), crop.OriginalFileHash, angle)
                : crop;
        }
    }
}
