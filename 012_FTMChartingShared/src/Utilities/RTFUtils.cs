using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Models;
using TaldaTor.Shared.Data;
using System.Drawing.Printing;
using System;
using FTM.Shared.Fonts;
using System.Text;
using System.Globalization;
using System.Reflection;
using FTM.Shared;

namespace FTM.Charting.Shared.Utilities
{
    public static class RTFUtils
    {
        /// <summary>
        /// Yields one gadget per character, measured at its on-screen position with that
        /// character's font and colour. The box's selection moves as a side effect and ends on the
        /// last character. An empty box gives an empty list.
        /// </summary>
        public static IList<TexterGadget> ConvertRTF(RichTextBox rtfBox)
        {
            var retList = new List<TexterGadget>();

            for (int i = 0; i < rtfBox.TextLength; i++)
            {
                var pt = rtfBox.GetPositionFromCharIndex(i);
                pt.X += 1;
                rtfBox.Select(i, 1);

                Color clr = rtfBox.SelectionColor;

                var font = rtfBox.SelectionFont;
                var text = new StringBuilder();
                text.Append(rtfBox.SelectedText);

                // GenericTypographic keeps the default layout padding out of each measured size.
                var formatFlags = StringFormat.GenericTypographic;

                using (var g = rtfBox.CreateGraphics())
                {
                    var size = g.MeasureString(text.ToString(), font, pt, formatFlags);

                    var rect = new RectangleF(pt, size);

                    var gadget = new TexterGadget(text.ToString(), font, clr, formatFlags, rect);

                    retList.Add(gadget);
                }
            }

            return retList;
        }

        public static void AppendNewLine(RichTextBox rtb)
        {
            // Appends a single space, and only when the box already holds text.
            if (!String.IsNullOrEmpty(rtb.Text)) 
            {
                Utils.AppendTextToRtb2(rtb, " ");
            }
        }

        public static void  AppendTextToRtb(
            RichTextBox rtb,
            string textToAppend,
            Font textFont,
            Color fontColor)
        {
            Utils.AppendTextToRtb(rtb, textToAppend, textFont, fontColor);
        }
        
        public static void AppendTextToRtb2(RichTextBox rtb, string textToAppend
            )
        {
            Utils.AppendTextToRtb2(rtb, textToAppend);
        }

        /// <summary>
        /// Look at the string and see if it looks to be an Rtf object
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static bool StringIsRtf(string s) 
        {
            return (RtfUtils.StringIsRtf(s));
        }

        /// <summary>
        /// Find the first occurrence of the left delimiter, then find the first occurrence
        /// of the right delimiter. Insert RTF superscript tags right before
        /// the left delimiter and right before the right delimiter.
        /// </summary>
        /// <param name="richTextBox">RTF text to be changed</param>
        /// <param name="leftDelimiter">Left delimiter string such as '['</param>
        /// <param name="rightDelimiter">Right delimiter string such as ']'</param>
        public static void SetSuperscriptForDelimitedRegion(RichTextBox richTextBox, string leftDelimiter, string rightDelimiter)
        {
            InsertTagsInDelimitedRegion(richTextBox, leftDelimiter, rightDelimiter, @"\super\up2", @"\nosuper\up0");
        }

        /// <summary>
        /// Find the first occurrence of the left delimiter, then find the first occurrence
        /// of the right delimiter. Insert RTF small caps tags right before
        /// the left delimiter and right before the right delimiter.
        /// </summary>
        /// <param name="richTextBox">RTF text to be changed</param>
        /// <param name="leftDelimiter">Left delimiter string such as '['</param>
        /// <param name="rightDelimiter">Right delimiter string such as ']'</param>
        public static void SetSmallCapsForDelimitedRegion(RichTextBox richTextBox, string leftDelimiter, string rightDelimiter)
        {
            InsertTagsInDelimitedRegion(richTextBox, leftDelimiter, rightDelimiter, @"\scaps", @"\scaps0");
        }

        /// <summary>
        /// Works only on the selected RTF and only on the first delimiter pair. Each tag goes just
        /// before its delimiter, so the left delimiter falls inside the region and the right one
        /// outside. The right delimiter is searched after the first insert, in the changed string.
        /// </summary>
        private static void InsertTagsInDelimitedRegion(RichTextBox richTextBox, string leftDelimiter, string rightDelimiter, string beginTag, string endTag)
        {
            string rtfText = richTextBox.SelectedRtf;
            int index1 = rtfText.IndexOf(leftDelimiter);
            if (index1 != -1)
            {
                rtfText = rtfText.Insert(index1, beginTag);
                int index2 = rtfText.IndexOf(rightDelimiter);
                if (index2 != -1)
                {
                    rtfText = rtfText.Insert(index2, endTag);
                }
            }
            richTextBox.SelectedRtf = rtfText;
        }

        public static string GetRtfFromText(string text, Font font, Color color)
        {
            string rtf;
            using (BackgroundWorkerRichTextBox bwRtb = new BackgroundWorkerRichTextBox())
            {
                AppendTextToRtb(bwRtb, text, font, color);
                rtf = bwRtb.Rtf;
                // Drops the final paragraph mark so the returned RTF ends without a trailing
                // break.
                rtf = RemoveLastParagraphTag(rtf);
            }
            return rtf;
        }
        public static string GetTextFromRtf(string rtf)
        {
            string text;
            using (BackgroundWorkerRichTextBox bwRtb = new BackgroundWorkerRichTextBox())
            {
                bwRtb.Rtf = rtf;
                text = bwRtb.Text;
            }
            return text;
        }

        public static string RemoveLastParagraphTag(string rtfText)
        {
            if (!String.IsNullOrEmpty(rtfText))
            {
                // LastIndexOf on "\par" also matches "\pard". When both indexes agree, the last
                // match is a "\pard" and is kept. Otherwise the four characters of "\par" are
                // removed.
                int parIndex = rtfText.LastIndexOf(@"\par");
                int pardIndex = rtfText.LastIndexOf(@"\pard");
                if (parIndex > -1 && parIndex != pardIndex)
                {
                    rtfText = rtfText.Remove(parIndex, 4);
                }
            }
            return rtfText;
        }

        public static string ReplaceFontColorAlignment(string rtfIn, Font font, Color color, TextAlignment alignment, RichTextBox richTextCtrl = null)
        {
            string rtf = Utils.ReplaceRtfFontColor(rtfIn, font, color, richTextCtrl);
            rtf = RTFUtils.ReplaceTextAlignment(rtf, alignment);
            return rtf;
        }

        public static string ReplaceTextAlignment(string rtf, TextAlignment alignment)
        {
            string retval = rtf;
            if (!String.IsNullOrEmpty(rtf))
            {
                // Every "\pard" gets the centre or right code. Left and any other value return the
                // input unchanged.
                switch (alignment)
                {
                    case TextAlignment.Center:
                        retval = rtf.Replace(@"\pard", @"\pard\qc");
                        break;

                    case TextAlignment.Right:
                        retval = rtf.Replace(@"\pard", @"\pard\qr");
                        break;
                }
            }
            return retval;
        }

        /// <summary>
        /// In each delimited name, the first letter and every letter after a space take
        /// firstLetterFont, and the rest take otherLettersFont. So "[john smith]" puts j and s in
        /// the first font. The delimiters keep their font. The next search starts at the right
        /// delimiter.
        /// </summary>
        public static void PutNameInSmallCaps(RichTextBox rtb, string leftDelimiter, string rightDelimiter,
            Font firstLetterFont, Font otherLettersFont )
        {
            int start = 0;
            bool done = false;
            while (!done)
            {
                int lIndex = rtb.Text.IndexOf(leftDelimiter, start);
                if (-1 != lIndex)
                {
                    int rIndex = rtb.Text.IndexOf(rightDelimiter, lIndex);
                    if (-1 == rIndex) { break; }
                    
                    string name = rtb.Text.Substring(lIndex + leftDelimiter.Length, rIndex - (lIndex + leftDelimiter.Length));                    
                    // A right-to-left name takes otherLettersFont throughout, with no first-letter
                    // font.
                    if (IsRTL(name))
                    {
                        //For Arabic languages make smallcaps just... smallcaps
                        SetFontForRTL(rtb, lIndex + leftDelimiter.Length, rIndex, otherLettersFont);
                    }
                    else
                    {
                        rtb.Select(lIndex + leftDelimiter.Length, 1);

                        bool isSpace = false;
                        rtb.SelectionFont = firstLetterFont;

                        for (int i = lIndex + leftDelimiter.Length + 1; i < rIndex; i++)
                        {
                            rtb.Select(i, 1);

                            //set the font
                            rtb.SelectionFont = isSpace ? firstLetterFont : otherLettersFont;
                            //now check for space
                            isSpace = (rtb.SelectedText == " ");
                        }
                    }
                    
                    start = rIndex;
                }
                else
                {
                    done = true;
                }
            }
        }

        /// <summary>
        /// Determines whether the specified text contains right-to-left characters.
        /// </summary>
        /// <param name="text">Text to check</param>
        /// <returns>Boolean indicating whether the text contains right-to-left characters</returns>
        private static bool IsRTL(string text)
        {
            // Null or blank text counts as left-to-right.
            if (string.IsNullOrWhiteSpace(text)) { return false; }
            try
            {
                // Calls the non-public CharUnicodeInfo.GetBidiCategory(string, int) by reflection.
                // If the method is not found or throws, the text counts as left-to-right. Returns
                // true at the first right-to-left character.
                Type charUnicodeInfo = Type.GetType("System.Globalization.CharUnicodeInfo");
                BindingFlags bindflags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.InvokeMethod;
                var getBidiCategory = charUnicodeInfo?.GetMethod("GetBidiCategory", bindflags);

                for (int i = 0; i < text.Length; i++) 
                { 
                    object[] parameters = new object[] { text, i };
                    var res = getBidiCategory != null ? getBidiCategory.Invoke(charUnicodeInfo, bindflags, null, parameters, CultureInfo.InvariantCulture) : null;

                    if (res?.ToString()?.Equals("RightToLeft") == true) { return true; }
                }
            }
            catch
            {
                // we dont care about exceptions here.
            }
        
            return false;
        }

        private static void SetFontForRTL( RichTextBox rtb, int offset, int count, Font font)
        {
            // count is used as an exclusive end index, not a length.
            for (int i = offset; i < count; i++)
            {
                rtb.Select(i, 1);
                //set the font
                rtb.SelectionFont = font;
            }
        }

        public static void PutNameSuffixInRegularFont(RichTextBox rtb, string nameSuffix)
        {
            // Only the first occurrence is changed. The font of the suffix's first character,
            // rebuilt with the same style, is applied to the whole suffix.
            int lastBracketIdx = rtb.Text.IndexOf(nameSuffix);
            if (lastBracketIdx != -1)
            {
                rtb.Select(lastBracketIdx, 1);
                Font font = FontFactory.CreateFont(rtb.SelectionFont, rtb.SelectionFont.Style);
                rtb.Select(lastBracketIdx, nameSuffix.Length);
                rtb.SelectionFont = font;
            }
        }

        /// <summary>
        /// Twips become hundredths of an inch, the unit of Margins, with integer division. For
        /// example, 1440 gives 100 and 1800 gives 125. A side missing from the RTF keeps the value
        /// from new Margins(). Each pattern needs a backslash right after the digits.
        /// </summary>
        public static Margins GetMargins(string rtf)
        {
            var marginsInInches = new Margins();

            // Specifies the left margin, in twips, of every section in the document. The default value is 1800. See Twip.
            Regex LeftMarginRegEx = new Regex(@"\\marglsxn([0-9]+)\\");
            var leftMargins = LeftMarginRegEx.Match(rtf);  
            if (leftMargins.Groups.Count > 0 && leftMargins.Groups[1].Captures.Count > 0)
            {
                marginsInInches.Left = (Convert.ToInt32(leftMargins.Groups[1].Captures[0].Value) * 100) / 1440;
            }

            Regex RightMarginRegEx = new Regex(@"\\margrsxn([0-9]+)\\");
            var rightMargins = RightMarginRegEx.Match(rtf);
            if (rightMargins.Groups.Count > 0 && rightMargins.Groups[1].Captures.Count > 0)
            {
                marginsInInches.Right = (Convert.ToInt32(rightMargins.Groups[1].Captures[0].Value) * 100) / 1440;
            }
            
            //  Specifies the top margin, in twips, of every section in the document. The default value is 1440. See Twip.
            Regex TopMarginRegEx = new Regex(@"\\margtsxn([0-9]+)\\");
            var topMargins = TopMarginRegEx.Match(rtf);
            if (topMargins.Groups.Count > 0 && topMargins.Groups[1].Captures.Count > 0)
            {
                marginsInInches.Top = (Convert.ToInt32(topMargins.Groups[1].Captures[0].Value) * 100) / 1440;
            }
            
            Regex BottomMarginRegEx = new Regex(@"\\margbsxn([0-9]+)\\");
            var bottomMargins = BottomMarginRegEx.Match(rtf);
            if (bottomMargins.Groups.Count > 0 && bottomMargins.Groups[1].Captures.Count > 0)
            {
                marginsInInches.Bottom = (Convert.ToInt32(bottomMargins.Groups[1].Captures[0].Value) * 100) / 1440;
            }
            

            return marginsInInches;           
       }

        public static int GetPageWidth(string rtf)
        {
            // Specifies the page width, in Twips, of all sections in the document. The default value is 12,240. See Twip.
            int pageWidth = -1;
            Regex pageWidthRegEx = new Regex(@"\\pgwsxn([0-9]+)\\");
            var pageWIdth = pageWidthRegEx.Match(rtf); 
            // Returns -1 when no page width is present. 12240 twips gives 850, that is 8.5 inches.
            if (pageWIdth.Groups.Count > 1 && pageWIdth.Groups[1].Captures.Count > 0)
            {
                pageWidth = (Convert.ToInt32(pageWIdth.Groups[1].Captures[0].Value) * 100) / 1440;
            }
            return pageWidth;
        }

        public static int GetPageHeight(string rtf)
        {
            //  Specifies the page height, in Twips, of all sections in the document. The default value is 15,840 in a portrait layout and
            // 12240 in a landscape layout.
            int pageHeight = -1;
            Regex pageHeightRegEx = new Regex(@"\\pghsxn([0-9]+)\\");
            var pageHeights = pageHeightRegEx.Match(rtf);   
            // Returns -1 when absent. 15840 twips gives 1100 and 12240 gives 850.
            if (pageHeights.Groups.Count > 1 && pageHeights.Groups[1].Captures.Count > 0)
            {
                pageHeight = (Convert.ToInt32(pageHeights.Groups[1].Captures[0].Value) * 100) / 1440;
            }
            return pageHeight;
        }
    }
}
