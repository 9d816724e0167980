using System.Collections.Generic;
using FTM.Reports.Utils;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// Rich-text notes in reports: FormatUtils reads a note's RTF into paragraphs and formatted
    /// runs, the way report chunks and custom items take it in.
    /// </summary>
    public class ReportRichTextTests
    {
        static List<string> Parse(string rtf)
        {
            var calls = new List<string>();
            FormatUtils.ParseRTF(rtf, (action, text, flags, color) =>
                calls.Add(action == FormatUtils.RTFAction.StartParagraph ? "<p>" : $"{text}|{(int)flags}|{color}"));
            return calls;
        }

        [Fact]
        public void ParseRtfGivesParagraphsAndRunsWithTheirFormatting()
        {
            var calls = Parse(@"{\rtf1\ansi{\fonttbl{\f0 Arial;}}{\colortbl;\red255\green0\blue0;}\f0\fs24 Born {\b\i 1850}\tab in {\cf1 Leeds}\par\par Died 1900}");

            Assert.Equal(new[]
            {
                "<p>", "Born |0|", "1850|3|", "\t|0|", "in |0|", "Leeds|0|FF0000",
                "<p>", " |0|",
                "<p>", "Died 1900|0|"
            }, calls);
        }

        [Fact]
        public void TextThatIsNotRtfBecomesOneParagraphPerNonBlankLine()
        {
            var calls = Parse("First line\r\n   \r\nSecond line");

            Assert.Equal(new[] { "<p>", "First line|0|", "<p>", "Second line|0|" }, calls);
            Assert.Equal("Born 1850", FormatUtils.TextFromRTF(@"{\rtf1\ansi Born {\b 1850}}"));
        }
    }

    /// <summary>
    /// Media thumbnails: ImageUtils fits a picture into the thumbnail square keeping its shape.
    /// </summary>
    public class MediaThumbnailTests
    {
        [Fact]
        public void ThumbnailOfAWidePictureKeepsItsAspectRatio()
        {
            using (var picture = new System.Drawing.Bitmap(600, 300))
            {
                picture.SetResolution(96, 96); // as a picture read from a file has; Mono's new bitmaps have none
                using (var thumbnail = FTM.Shared.Controls.ImageProcessing.ImageUtils.CreateThumbnail(picture, 128))
                    Assert.Equal(new System.Drawing.Size(128, 64), thumbnail.Size);
            }
        }

        // A portrait photo's thumbnail takes its top square, as the person card and tree node ask.
        [Fact]
        public void CropTakesTheChosenRegionOfThePicture()
        {
            using (var picture = new System.Drawing.Bitmap(40, 80))
            {
                picture.SetResolution(96, 96);
                using (var g = System.Drawing.Graphics.FromImage(picture))
                {
                    g.Clear(System.Drawing.Color.Red);
                    g.FillRectangle(System.Drawing.Brushes.Blue, 0, 40, 40, 40);
                }
                using (var top = (System.Drawing.Bitmap)FTM.Shared.Controls.ImageProcessing.ImageUtils.Crop(picture, new System.Drawing.Rectangle(0, 0, 40, 40)))
                    Assert.Equal(System.Drawing.Color.Red.ToArgb(), top.GetPixel(20, 35).ToArgb());
            }
        }
    }
}
