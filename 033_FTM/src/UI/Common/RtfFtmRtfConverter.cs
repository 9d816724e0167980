using System;
using System.Text;
using Itenso.Rtf;
using Itenso.Rtf.Interpreter;
using Itenso.Rtf.Support;
using Itenso.Rtf.Converter.Text;
using System.Collections.Generic;

namespace FTM.UI.Common
{
    /// <summary>
    /// RTF FTM Converter
    /// </summary>
    public class RtfFtmRtfConverter : RtfInterpreterListenerBase
    {
        /// <summary>
        /// Set when a tab opens a bullet paragraph; the next break consumes it and ends that
        /// paragraph with \pard instead of the configured break text.
        /// </summary>
        private bool _lineHasBullet;
        
        /// <summary>
        /// Default extension for text files
        /// </summary>
        public const string DefaultTextFileExtension = ".rtf";
        
        /// <summary>
        /// Passed to settings.SetBreakText in the constructor; SimpleText also cuts this many
        /// characters off the end of the body.
        /// </summary>
        private string _breakText = "\\par\r\n";
        /// <summary>
        /// Used only to turn each text run into an array of UTF-16 code units before they are
        /// escaped one by one.
        /// </summary>
        private Encoding _encoding = Encoding.Unicode;

        /// <summary>
        /// Holds only the document body; the header, colour table and closing brace are added when
        /// SimpleText is read.
        /// </summary>
        private readonly StringBuilder simpleText = new StringBuilder();
        private readonly RtfTextConvertSettings settings;

        /// <summary>
        /// Maps each distinct non-black colour of the source colour table to its index in the
        /// output colour table. It is built
        /// once, on the first visible text run.
        /// </summary>
        private Dictionary<IRtfColor, int> _colorTableMap; 

        /// <summary>
        /// Initializes a new instance of the RtfFtmRtfConverter.
        /// </summary>
        public RtfFtmRtfConverter()
            : this(new RtfTextConvertSettings())
        {
        } // RtfFtmRtfConverter

        /// <summary>
        /// Initializes a new instance of the RtfFtmRtfConverter. 
        /// </summary>
        public RtfFtmRtfConverter(RtfTextConvertSettings settings)
        {
            // A null settings object is rejected at once rather than failing on the first break or
            // special character.
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            this.settings = settings;
            // Installs the paragraph break before any text is converted, so breaks written through
            // the settings use it.
            this.settings.SetBreakText(_breakText);
        } // RtfFtmRtfConverter

        /// <summary>
        /// The converted simple text.
        /// </summary>
        public string SimpleText
        {
            get
            {
                string colorTable = string.Empty;

                // The colour table is written only when at least one mapped colour exists. The
                // leading ";" is the auto entry at index 0, so mapped colours start at 1. For the
                // body's \cf numbers to match, the n-th colour written here must be the one mapped
                // to n. Example: red mapped to 1 and blue to 2 gives {\colortbl
                // ;\red255\green0\blue0;\red0\green0\blue255;}.
                if (_colorTableMap != null && _colorTableMap.Count > 0)
                {
                    colorTable = @"{\colortbl ;";
                
                    foreach (var rtfColor in _colorTableMap.Keys)
                    {
                        colorTable += string.Format(@"\red{0}\green{1}\blue{2};", rtfColor.Red, rtfColor.Green, rtfColor.Blue);
                    }

                    colorTable += @"}";
                }

                // Font 0 is the text font and font 1 is the Symbol font that the bullet paragraphs
                // refer to with \f1 and \pnf1. \fs takes half-points, so fs20 gives 10 pt and fs17
                // gives 8.5 pt. The trailing space ends that control word.
                string text1 = @"{\rtf1\ansi\ansicpg1252\deff0\deflang1033{\fonttbl{\f0\fnil\fcharset0 Microsoft Sans Serif;}{\f1\fnil\fcharset2 Symbol;}}" + colorTable + "\r\n" + @"\viewkind4\uc1\pard\f0\" + (Shared.Settings.Default.LargeFonts ? "fs20 " : "fs17 ");

                // Math.Max keeps the cut from going negative: a body shorter than the break text,
                // including an empty one, yields only the header and the closing brace.
                string text2 = this.simpleText.ToString();
                
                // Drops the trailing break so the document does not end with an empty paragraph.
                return text1 + text2.Substring(0, Math.Max(0, text2.Length - _breakText.Length)) + @"}" + "\r\n";
            }
        } // SimpleText

        /// <summary>
        /// The RTF text convert settings.
        /// </summary>
        public RtfTextConvertSettings Settings => settings;
        
        /// <summary>
        /// Resets the converter.
        /// </summary>
        public void Clear()
        {
            // Empties only the body buffer; the colour map and the bullet flag keep their values.
            this.simpleText.Remove(0, this.simpleText.Length);
        } // Clear

        // process a document start
        protected override void DoBeginDocument(IRtfInterpreterContext context)
        {
            // Clearing at each document start keeps a reused converter from appending one
            // document's body to the previous one.
            Clear();
        } // DoBeginDocument

        // process text
        protected override void DoInsertText(IRtfInterpreterContext context, string text)
        {
            // skip bullets (they are added with the tab)
            if (text.Equals("·") && context.CurrentTextFormat.Font.CharSet == 2 && context.CurrentTextFormat.Font.Name == "Symbol")
            {
                // Only a "·" in a Symbol font of nil or roman kind is dropped, because the tab
                // handler writes its own bullet. A dot in any other font or kind is written as
                // ordinary text.
                if (context.CurrentTextFormat.Font.Kind == RtfFontKind.Nil || context.CurrentTextFormat.Font.Kind == RtfFontKind.Roman)
                {
                    return;
                }
            }
           
            // Hidden runs are written only when the settings ask to show hidden text, and they
            // still get the same formatting switches.
            if (!context.CurrentTextFormat.IsHidden ||
                this.settings.IsShowHiddenText)
            {
                // The map is built once, from the first visible run whose context has a colour
                // table. Pure black is left out because it needs no \cf: unmapped runs keep the
                // auto colour. Colours already present, as judged by IRtfColor equality, are
                // skipped. Example: source [0,0,0], [255,0,0], [255,0,0], [0,0,255] maps red to 1
                // and blue to 2.
                if (_colorTableMap == null && context.ColorTable != null && context.ColorTable.Count > 0)
                {
                    _colorTableMap = new Dictionary<IRtfColor, int>(context.ColorTable.Count); 

                    for (int i = 0; i < context.ColorTable.Count; i++)
                    {
                        var rtfColor = context.ColorTable[i];
                        
                        if ((rtfColor.Red != 0 || rtfColor.Green != 0 || rtfColor.Blue != 0) && !_colorTableMap.ContainsKey(rtfColor))
                        {
                            // The new index is Count + 1 because index 0 is the auto entry written
                            // first in the output colour table.
                            _colorTableMap.Add(context.ColorTable[i], _colorTableMap.Count + 1);
                        }
                    }
                }

                string replaceBegin = "";
                string replaceEnd = "";
                // -1 means "no colour switch written", which later decides whether \cf0 is
                // appended.
                int colorIndex = -1;

                // A run whose foreground colour is null, black or absent from the map gets no \cf
                // and keeps the default colour.
                if (context.CurrentTextFormat.ForegroundColor != null && _colorTableMap != null && _colorTableMap.TryGetValue(context.CurrentTextFormat.ForegroundColor, out colorIndex))
                {
                    replaceBegin += @"\cf" + colorIndex.ToString();
                }
                else
                {
                    // A failed TryGetValue leaves colorIndex at 0, which would pass the > -1 check
                    // and append a stray \cf0. Resetting it to -1 avoids that.
                    colorIndex = -1;
                }

                if (context.CurrentTextFormat.IsBold)
                {
                    replaceBegin += @"\b";
                    replaceEnd += @"\b0";
                }
                if (context.CurrentTextFormat.IsItalic)
                {
                    replaceBegin += @"\i";
                    replaceEnd += @"\i0";
                }
                if (context.CurrentTextFormat.IsUnderline)
                {
                    replaceBegin += @"\ul";
                    replaceEnd += @"\ulnone";
                }

                // The space ends the control words only when some switch was written, so
                // unformatted runs get no extra space.
                if (replaceBegin.Length > 0)
                {
                    replaceBegin += @" ";
                }
                if (colorIndex > -1)
                {
                    // \cf0 returns to the auto colour after a coloured run, so the colour does not
                    // leak into the next run.
                    replaceEnd += @"\cf0";
                } 

                //convert special chars to RTF syntax 
                byte[] bytes = _encoding.GetBytes(text);
                var chars = _encoding.GetChars(bytes);
                
                int ascCode = 0;
                text = string.Empty;

                for (int i = 0; i < chars.Length; i++)
                {
                    ascCode = chars[i];
                    text += @"\u" + ascCode.ToString().PadLeft(3, '0') + "\\f0 "; 
                }

                this.simpleText.AppendFormat("{0}{1}{2}", replaceBegin, text, replaceEnd);
            }
        } // DoInsertText

        // process special chars
        protected override void DoInsertSpecialChar(IRtfInterpreterContext context, RtfVisualSpecialCharKind kind)
        {
            switch (kind)
            {
                case RtfVisualSpecialCharKind.Tab:
                    // A tab starts a new paragraph with a Symbol-font bullet and a 300-twip
                    // hanging indent (\fi-300\li300), so wrapped lines align after the bullet.
                    this._lineHasBullet = true;
                    this.simpleText.Append(@"\pard{\pntext\f1\'B7\tab}{\*\pn\pnlvlblt\pnf1\pnindent0{\pntxtb\'B7}}\fi-300\li300 ");
                    break;
                case RtfVisualSpecialCharKind.NonBreakingSpace:
                    // All other special characters are written as the replacement text the
                    // settings provide for that kind.
                    this.simpleText.Append(this.settings.NonBreakingSpaceText);
                    break;
                case RtfVisualSpecialCharKind.EmSpace:
                    this.simpleText.Append(this.settings.EmSpaceText);
                    break;
                case RtfVisualSpecialCharKind.EnSpace:
                    this.simpleText.Append(this.settings.EnSpaceText);
                    break;
                case RtfVisualSpecialCharKind.QmSpace:
                    this.simpleText.Append(this.settings.QmSpaceText);
                    break;
                case RtfVisualSpecialCharKind.EmDash:
                    this.simpleText.Append(this.settings.EmDashText);
                    break;
                case RtfVisualSpecialCharKind.EnDash:
                    this.simpleText.Append(this.settings.EnDashText);
                    break;
                case RtfVisualSpecialCharKind.OptionalHyphen:
                    this.simpleText.Append(this.settings.OptionalHyphenText);
                    break;
                case RtfVisualSpecialCharKind.NonBreakingHyphen:
                    this.simpleText.Append(this.settings.NonBreakingHyphenText);
                    break;
                case RtfVisualSpecialCharKind.Bullet:
                    this.simpleText.Append(this.settings.BulletText);
                    break;
                case RtfVisualSpecialCharKind.LeftSingleQuote:
                    this.simpleText.Append(this.settings.LeftSingleQuoteText);
                    break;
                case RtfVisualSpecialCharKind.RightSingleQuote:
                    this.simpleText.Append(this.settings.RightSingleQuoteText);
                    break;
                case RtfVisualSpecialCharKind.LeftDoubleQuote:
                    this.simpleText.Append(this.settings.LeftDoubleQuoteText);
                    break;
                case RtfVisualSpecialCharKind.RightDoubleQuote:
                    this.simpleText.Append(this.settings.RightDoubleQuoteText);
                    break;
                default:
                    // Kinds not listed above fall back to the settings' text for unknown special
                    // characters.
                    this.simpleText.Append(this.settings.UnknownSpecialCharText);
                    break;
            }
        } // DoInsertSpecialChar

        // process breaks
        protected override void DoInsertBreak(IRtfInterpreterContext context, RtfVisualBreakKind kind)
        {
            // After a bulleted line, any kind of break ends the paragraph and resets formatting
            // with \pard. The next paragraph then has no bullet or indent.
            if (this._lineHasBullet)
            {
                this.simpleText.Append("\\par\r\n\\pard ");
                this._lineHasBullet = false;
                return;
            }
            
            // Without a pending bullet, the break text comes from the settings for each break
            // kind.
            switch (kind)
            {
                case RtfVisualBreakKind.Line:
                    this.simpleText.Append(this.settings.LineBreakText);
                    break;
                case RtfVisualBreakKind.Page:
                    this.simpleText.Append(this.settings.PageBreakText);
                    break;
                case RtfVisualBreakKind.Paragraph:
                    this.simpleText.Append(this.settings.ParagraphBreakText);
                    break;
                case RtfVisualBreakKind.Section:
                    this.simpleText.Append(this.settings.SectionBreakText);
                    break;
                default:
                    this.simpleText.Append(this.settings.UnknownBreakText);
                    break;
            }
        } // DoInsertBreak

        // process images
        protected override void DoInsertImage(IRtfInterpreterContext context, RtfVisualImageFormat format, int width, int height, int desiredWidth, int desiredHeight, int scaleWidthPercent, int scaleHeightPercent, string imageDataHex)
        {
        } // DoInsertImage
    } // RtfFtmRtfConverter
} // namespace FTM.UI.Common
