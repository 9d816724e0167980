// Stand-in for the Itenso RTF interpreter (Itenso.Rtf.Support.RtfInterpreterTool and
// Itenso.Rtf.Interpreter.RtfInterpreterListenerBase): walks a parsed document, keeps the font and
// colour tables and the character format of each group, and tells its listeners of the document
// start and end, each run of text in one format, special characters, breaks and pictures.
using System;
using System.Collections.Generic;
using System.Text;
using Itenso.Rtf.Interpreter;

namespace Itenso.Rtf.Interpreter
{
    public interface IRtfInterpreterListener
    {
        void BeginDocument(IRtfInterpreterContext context);
        void InsertText(IRtfInterpreterContext context, string text);
        void InsertSpecialChar(IRtfInterpreterContext context, RtfVisualSpecialCharKind kind);
        void InsertBreak(IRtfInterpreterContext context, RtfVisualBreakKind kind);
        void InsertImage(IRtfInterpreterContext context, RtfVisualImageFormat format, int width, int height,
            int desiredWidth, int desiredHeight, int scaleWidthPercent, int scaleHeightPercent, string imageDataHex);
        void EndDocument(IRtfInterpreterContext context);
    }

    public abstract class RtfInterpreterListenerBase : IRtfInterpreterListener
    {
        public void BeginDocument(IRtfInterpreterContext context) { if (context != null) DoBeginDocument(context); }
        public void InsertText(IRtfInterpreterContext context, string text) { if (context != null) DoInsertText(context, text); }
        public void InsertSpecialChar(IRtfInterpreterContext context, RtfVisualSpecialCharKind kind) { if (context != null) DoInsertSpecialChar(context, kind); }
        public void InsertBreak(IRtfInterpreterContext context, RtfVisualBreakKind kind) { if (context != null) DoInsertBreak(context, kind); }
        public void InsertImage(IRtfInterpreterContext context, RtfVisualImageFormat format, int width, int height,
            int desiredWidth, int desiredHeight, int scaleWidthPercent, int scaleHeightPercent, string imageDataHex)
        {
            if (context != null) DoInsertImage(context, format, width, height, desiredWidth, desiredHeight, scaleWidthPercent, scaleHeightPercent, imageDataHex);
        }
        public void EndDocument(IRtfInterpreterContext context) { if (context != null) DoEndDocument(context); }

        protected virtual void DoBeginDocument(IRtfInterpreterContext context) { }
        protected virtual void DoInsertText(IRtfInterpreterContext context, string text) { }
        protected virtual void DoInsertSpecialChar(IRtfInterpreterContext context, RtfVisualSpecialCharKind kind) { }
        protected virtual void DoInsertBreak(IRtfInterpreterContext context, RtfVisualBreakKind kind) { }
        protected virtual void DoInsertImage(IRtfInterpreterContext context, RtfVisualImageFormat format, int width, int height,
            int desiredWidth, int desiredHeight, int scaleWidthPercent, int scaleHeightPercent, string imageDataHex) { }
        protected virtual void DoEndDocument(IRtfInterpreterContext context) { }
    }
}

namespace Itenso.Rtf.Support
{
    public static class RtfInterpreterTool
    {
        private static readonly Dictionary<string, RtfVisualSpecialCharKind> SpecialChars = new Dictionary<string, RtfVisualSpecialCharKind>
        {
            { "tab", RtfVisualSpecialCharKind.Tab }, { "~", RtfVisualSpecialCharKind.NonBreakingSpace },
            { "emdash", RtfVisualSpecialCharKind.EmDash }, { "endash", RtfVisualSpecialCharKind.EnDash },
            { "emspace", RtfVisualSpecialCharKind.EmSpace }, { "enspace", RtfVisualSpecialCharKind.EnSpace },
            { "qmspace", RtfVisualSpecialCharKind.QmSpace }, { "bullet", RtfVisualSpecialCharKind.Bullet },
            { "lquote", RtfVisualSpecialCharKind.LeftSingleQuote }, { "rquote", RtfVisualSpecialCharKind.RightSingleQuote },
            { "ldblquote", RtfVisualSpecialCharKind.LeftDoubleQuote }, { "rdblquote", RtfVisualSpecialCharKind.RightDoubleQuote },
            { "-", RtfVisualSpecialCharKind.OptionalHyphen }, { "_", RtfVisualSpecialCharKind.NonBreakingHyphen }
        };

        private static readonly Dictionary<string, RtfVisualBreakKind> Breaks = new Dictionary<string, RtfVisualBreakKind>
        {
            { "line", RtfVisualBreakKind.Line }, { "page", RtfVisualBreakKind.Page },
            { "par", RtfVisualBreakKind.Paragraph }, { "sect", RtfVisualBreakKind.Section }
        };

        private static readonly HashSet<string> SkippedDestinations = new HashSet<string>
        {
            "stylesheet", "info", "listtable", "listoverridetable", "generator", "header", "footer", "footnote", "pntext", "pntxtb", "pntxta"
        };

        public static void Interpret(IRtfGroup rtfDocument, params IRtfInterpreterListener[] listeners)
        {
            if (rtfDocument == null)
                throw new ArgumentNullException(nameof(rtfDocument));
            new Run(listeners).Interpret(rtfDocument);
        }

        private sealed class Run : IRtfInterpreterContext
        {
            private readonly IRtfInterpreterListener[] _listeners;
            private readonly Dictionary<string, RtfFont> _fonts = new Dictionary<string, RtfFont>();
            private readonly RtfColorCollection _colors = new RtfColorCollection();
            private readonly StringBuilder _text = new StringBuilder();
            private RtfTextFormat _format = new RtfTextFormat();
            private RtfTextFormat _textFormat;
            private string _defaultFont = "f0";
            private int _unicodeSkip = 1;

            public Run(IRtfInterpreterListener[] listeners) { _listeners = listeners ?? new IRtfInterpreterListener[0]; }

            public IRtfTextFormat CurrentTextFormat { get { return _textFormat ?? _format; } }
            public IRtfColorCollection ColorTable { get { return _colors; } }

            public void Interpret(IRtfGroup document)
            {
                foreach (var l in _listeners) l.BeginDocument(this);
                Group(document);
                Flush();
                foreach (var l in _listeners) l.EndDocument(this);
            }

            private void Flush()
            {
                if (_text.Length == 0) return;
                string t = _text.ToString();
                _text.Clear();
                foreach (var l in _listeners) l.InsertText(this, t);
                _textFormat = null;
            }

            private void AddText(string t)
            {
                if (t.Length == 0) return;
                if (_textFormat != null && !_textFormat.SameAs(_format)) Flush();
                if (_textFormat == null) _textFormat = _format.Copy();
                _text.Append(t);
            }

            private void Group(IRtfGroup group)
            {
                RtfTextFormat saved = _format.Copy();
                IList<IRtfElement> items = group.Contents;
                RtfTag first = items.Count > 0 ? items[0] as RtfTag : null;
                if (first != null && first.Name == "fonttbl") { FontTable(group); return; }
                if (first != null && first.Name == "colortbl") { ColorTableOf(group); return; }
                if (first != null && (first.Name == "*" || SkippedDestinations.Contains(first.Name))) return;
                if (first != null && first.Name == "pict") { Picture(group); return; }
                int skip = 0;
                foreach (IRtfElement e in items)
                {
                    RtfText text = e as RtfText;
                    if (text != null)
                    {
                        string t = text.Text;
                        if (skip > 0) { int n = Math.Min(skip, t.Length); t = t.Substring(n); skip -= n; }
                        AddText(t);
                        continue;
                    }
                    skip = 0;
                    IRtfGroup sub = e as IRtfGroup;
                    if (sub != null) { Group(sub); continue; }
                    skip = Tag((RtfTag)e);
                }
                if (!_format.SameAs(saved)) { Flush(); }
                _format = saved;
            }

            /// <summary>Applies a control word; returns how many following characters to skip.</summary>
            private int Tag(RtfTag tag)
            {
                RtfVisualSpecialCharKind special;
                RtfVisualBreakKind brk;
                int v = tag.Value ?? 1;
                switch (tag.Name)
                {
                    case "deff": _defaultFont = "f" + v; _format.Font = FontOf(_defaultFont); return 0;
                    case "plain": _format = new RtfTextFormat { Font = FontOf(_defaultFont) }; return 0;
                    case "f": _format.Font = FontOf("f" + v); return 0;
                    case "fs": _format.FontSize = v; return 0;
                    case "b": _format.IsBold = v != 0; return 0;
                    case "i": _format.IsItalic = v != 0; return 0;
                    case "ul": _format.IsUnderline = v != 0; return 0;
                    case "ulnone": _format.IsUnderline = false; return 0;
                    case "v": _format.IsHidden = v != 0; return 0;
                    case "cf": _format.ForegroundColor = v >= 0 && v < _colors.Count ? _colors[v] : null; return 0;
                    case "uc": _unicodeSkip = v; return 0;
                    case "u": AddText(((char)(tag.Value < 0 ? tag.Value + 65536 : tag.Value)).ToString()); return _unicodeSkip;
                }
                if (SpecialChars.TryGetValue(tag.Name, out special))
                {
                    Flush();
                    foreach (var l in _listeners) l.InsertSpecialChar(this, special);
                }
                else if (Breaks.TryGetValue(tag.Name, out brk))
                {
                    Flush();
                    foreach (var l in _listeners) l.InsertBreak(this, brk);
                }
                return 0;
            }

            private RtfFont FontOf(string id)
            {
                RtfFont font;
                return _fonts.TryGetValue(id, out font) ? font : null;
            }

            private void FontTable(IRtfGroup table)
            {
                foreach (IRtfElement e in table.Contents)
                {
                    IRtfGroup g = e as IRtfGroup;
                    if (g == null) continue;
                    var font = new RtfFont();
                    StringBuilder name = new StringBuilder();
                    foreach (IRtfElement fe in g.Contents)
                    {
                        RtfTag t = fe as RtfTag;
                        RtfText tx = fe as RtfText;
                        if (tx != null) name.Append(tx.Text);
                        else if (t == null) continue;
                        else if (t.Name == "f") font.Id = "f" + t.Value;
                        else if (t.Name == "fcharset") font.CharSet = t.Value ?? 0;
                        else if (t.Name.Length > 1 && t.Name[0] == 'f')
                        {
                            RtfFontKind kind;
                            if (Enum.TryParse(t.Name.Substring(1), true, out kind)) font.Kind = kind;
                        }
                    }
                    font.Name = name.ToString().TrimEnd(';').Trim();
                    if (font.Id != null) _fonts[font.Id] = font;
                }
                if (_format.Font == null) _format.Font = FontOf(_defaultFont);
            }

            private void ColorTableOf(IRtfGroup table)
            {
                int r = 0, g = 0, b = 0;
                foreach (IRtfElement e in table.Contents)
                {
                    RtfTag t = e as RtfTag;
                    if (t != null)
                    {
                        if (t.Name == "red") r = t.Value ?? 0;
                        else if (t.Name == "green") g = t.Value ?? 0;
                        else if (t.Name == "blue") b = t.Value ?? 0;
                        continue;
                    }
                    RtfText tx = e as RtfText;
                    if (tx == null) continue;
                    foreach (char c in tx.Text)
                    {
                        if (c != ';') continue;
                        // An empty entry (the "auto" colour) is black.
                        _colors.Items.Add(new RtfColor(r, g, b));
                        r = g = b = 0;
                    }
                }
            }

            private void Picture(IRtfGroup pict)
            {
                RtfVisualImageFormat format = RtfVisualImageFormat.Bmp;
                int w = 0, h = 0, gw = 0, gh = 0, sx = 100, sy = 100;
                StringBuilder hex = new StringBuilder();
                foreach (IRtfElement e in pict.Contents)
                {
                    RtfTag t = e as RtfTag;
                    RtfText tx = e as RtfText;
                    if (tx != null) { hex.Append(tx.Text.Trim()); continue; }
                    if (t == null) continue;
                    int v = t.Value ?? 0;
                    switch (t.Name)
                    {
                        case "pngblip": format = RtfVisualImageFormat.Png; break;
                        case "jpegblip": format = RtfVisualImageFormat.Jpg; break;
                        case "emfblip": format = RtfVisualImageFormat.Emf; break;
                        case "wmetafile": format = RtfVisualImageFormat.Wmf; break;
                        case "macpict": format = RtfVisualImageFormat.Pict; break;
                        case "picw": w = v; break;
                        case "pich": h = v; break;
                        case "picwgoal": gw = v; break;
                        case "pichgoal": gh = v; break;
                        case "picscalex": sx = v; break;
                        case "picscaley": sy = v; break;
                    }
                }
                Flush();
                foreach (var l in _listeners) l.InsertImage(this, format, w, h, gw, gh, sx, sy, hex.ToString());
            }
        }
    }
}
