// Stand-in for the TX Text Control images (TXTextControl.Image, ImageCollection): a picture made
// from an image file and added to the document at a text position. In the rich-text box it stands
// as one character of its own (so it keeps its place as the text round it is edited, and goes
// when that character is deleted); the document is saved with each such character written as the
// picture in RTF (\pict with the PNG or JPEG data), and a picture of a document loaded becomes an
// image of the document again.
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace TXTextControl
{
    /// <summary>A picture of the document: its PNG or JPEG data and its size in pixels.</summary>
    public class Image
    {
        /// <summary>The picture of the image file; its format is read from the file.</summary>
        public Image(string fileName, int filterIndex) : this(File.ReadAllBytes(fileName))
        {
        }

        /// <summary>A picture from its data: PNG and JPEG kept as they are, another format as PNG.</summary>
        internal Image(byte[] data)
        {
            using (var stream = new MemoryStream(data))
            using (var picture = System.Drawing.Image.FromStream(stream))
            {
                Width = picture.Width;
                Height = picture.Height;
                Jpeg = picture.RawFormat.Equals(ImageFormat.Jpeg);
                if (Jpeg || picture.RawFormat.Equals(ImageFormat.Png))
                {
                    Data = data;
                }
                else
                {
                    using (var png = new MemoryStream())
                    {
                        picture.Save(png, ImageFormat.Png);
                        Data = png.ToArray();
                    }
                }
            }
        }

        internal byte[] Data { get; }

        internal bool Jpeg { get; }

        internal int Width { get; }

        internal int Height { get; }

        /// <summary>The picture as RTF writes it: its kind, size (pixels, shown in twips) and data in hex.</summary>
        internal string ToRtf()
        {
            return string.Format(CultureInfo.InvariantCulture, @"{{\pict\{0}\picw{1}\pich{2}\picwgoal{3}\pichgoal{4} {5}}}",
                Jpeg ? "jpegblip" : "pngblip", Width, Height, Width * TextControl.TwipsPerPixel, Height * TextControl.TwipsPerPixel,
                BitConverter.ToString(Data).Replace("-", string.Empty));
        }
    }

    /// <summary>
    /// The document's images, each standing in the text as a character of the Unicode private use
    /// area of its own.
    /// </summary>
    public class ImageCollection
    {
        private const char FirstMark = '\uE000';

        // The character standing for an image: FirstMark + its index here.
        private readonly List<Image> _images = new List<Image>();
        private readonly TextControl _owner;

        internal ImageCollection(TextControl owner)
        {
            _owner = owner;
        }

        /// <summary>Adds the image to the document at the text position (0-based).</summary>
        public bool Add(Image image, int textPosition)
        {
            _owner.Replace(textPosition, 0, Mark(image).ToString(), false);
            return true;
        }

        /// <summary>The image selected (the selection is the image), or null.</summary>
        public Image GetItem()
        {
            return _owner.SelectionLength == 1 ? Find(_owner.SelectedText[0]) : null;
        }

        internal void Clear()
        {
            _images.Clear();
        }

        /// <summary>
        /// The document's RTF with the character of each image written as its picture (the box
        /// writes such a character as \u and its number, signed or not, or as \' and its number
        /// in hex).
        /// </summary>
        internal string WritePictures(string rtf)
        {
            return Regex.Replace(rtf, @"\\u(-?\d+)\??|\\'([0-9A-Fa-f]{4})", match =>
            {
                int code = match.Groups[1].Success
                    ? int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture) & 0xFFFF
                    : int.Parse(match.Groups[2].Value, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                Image image = Find((char)code);
                return image != null ? image.ToRtf() : match.Value;
            });
        }

        /// <summary>
        /// The RTF with each picture (PNG or JPEG) made an image of the document, written as the
        /// character standing for it; other pictures are left as they are.
        /// </summary>
        internal string ReadPictures(string rtf)
        {
            var read = new StringBuilder();
            int at = 0;
            int start;
            while ((start = rtf.IndexOf(@"{\pict", at, StringComparison.Ordinal)) >= 0)
            {
                int end = GroupEnd(rtf, start);
                string picture = rtf.Substring(start, end - start);
                read.Append(rtf, at, start - at);
                if (Regex.IsMatch(picture, @"\\(png|jpeg)blip"))
                    read.Append(@"{\uc1\u").Append(((short)Mark(new Image(PictureData(picture)))).ToString(CultureInfo.InvariantCulture)).Append("?}");
                else
                    read.Append(picture);
                at = end;
            }
            return read.Append(rtf, at, rtf.Length - at).ToString();
        }

        private char Mark(Image image)
        {
            _images.Add(image);
            return (char)(FirstMark + _images.Count - 1);
        }

        private Image Find(char mark)
        {
            int index = mark - FirstMark;
            return index >= 0 && index < _images.Count ? _images[index] : null;
        }

        /// <summary>The index after the end of the group starting at start.</summary>
        private static int GroupEnd(string rtf, int start)
        {
            int depth = 0;
            for (int i = start; i < rtf.Length; i++)
            {
                if (rtf[i] == '\\')
                    i++;
                else if (rtf[i] == '{')
                    depth++;
                else if (rtf[i] == '}' && --depth == 0)
                    return i + 1;
            }
            return rtf.Length;
        }

        /// <summary>The data of a picture group: its hex digits outside the control words and inner groups.</summary>
        private static byte[] PictureData(string picture)
        {
            string body = picture.Substring(1, picture.Length - 2);
            string inner;
            while ((inner = Regex.Replace(body, @"\{[^{}]*\}", string.Empty)) != body)
                body = inner;
            string hex = Regex.Replace(Regex.Replace(body, @"\\[a-z]+-?\d* ?", string.Empty), "[^0-9A-Fa-f]", string.Empty);
            var data = new byte[hex.Length / 2];
            for (int i = 0; i < data.Length; i++)
                data[i] = byte.Parse(hex.Substring(2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return data;
        }
    }
}
