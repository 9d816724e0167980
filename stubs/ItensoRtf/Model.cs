// Stand-in for the Itenso RTF library's document model (Itenso.Rtf): the parsed group tree, the
// font, colour and text-format values an interpreter context hands to its listeners, and the
// kinds of special characters, breaks and images.
using System;
using System.Collections.Generic;

namespace Itenso.Rtf
{
    public enum RtfFontKind { Nil, Roman, Swiss, Modern, Script, Decor, Technical, Bidi }

    public enum RtfVisualSpecialCharKind
    {
        Tab, ParagraphNumberBegin, ParagraphNumberEnd, NonBreakingSpace, EmDash, EnDash, EmSpace, EnSpace,
        QmSpace, Bullet, LeftSingleQuote, RightSingleQuote, LeftDoubleQuote, RightDoubleQuote,
        OptionalHyphen, NonBreakingHyphen
    }

    public enum RtfVisualBreakKind { Line, Page, Paragraph, Section }

    public enum RtfVisualImageFormat { Emf, Png, Jpg, Pict, Wmf, Bmp }

    /// <summary>An element of a parsed RTF document: a group, a control word or a piece of text.</summary>
    public interface IRtfElement { }

    public interface IRtfGroup : IRtfElement
    {
        IList<IRtfElement> Contents { get; }
    }

    public interface IRtfColor
    {
        int Red { get; }
        int Green { get; }
        int Blue { get; }
    }

    public interface IRtfFont
    {
        string Id { get; }
        RtfFontKind Kind { get; }
        int CharSet { get; }
        string Name { get; }
    }

    public interface IRtfTextFormat
    {
        IRtfFont Font { get; }
        int FontSize { get; }
        bool IsBold { get; }
        bool IsItalic { get; }
        bool IsUnderline { get; }
        bool IsHidden { get; }
        IRtfColor ForegroundColor { get; }
    }

    public interface IRtfColorCollection
    {
        int Count { get; }
        IRtfColor this[int index] { get; }
    }

    public interface IRtfInterpreterContext
    {
        IRtfTextFormat CurrentTextFormat { get; }
        IRtfColorCollection ColorTable { get; }
    }

    internal sealed class RtfGroup : IRtfGroup
    {
        public IList<IRtfElement> Contents { get; } = new List<IRtfElement>();
    }

    internal sealed class RtfTag : IRtfElement
    {
        public RtfTag(string name, int? value) { Name = name; Value = value; }
        public string Name { get; }
        public int? Value { get; }
    }

    internal sealed class RtfText : IRtfElement
    {
        public RtfText(string text) { Text = text; }
        public string Text { get; }
    }

    /// <summary>Colours are equal when their red, green and blue are.</summary>
    internal sealed class RtfColor : IRtfColor
    {
        public RtfColor(int red, int green, int blue) { Red = red; Green = green; Blue = blue; }
        public int Red { get; }
        public int Green { get; }
        public int Blue { get; }
        public override bool Equals(object obj)
        {
            RtfColor c = obj as RtfColor;
            return c != null && c.Red == Red && c.Green == Green && c.Blue == Blue;
        }
        public override int GetHashCode() { return (Red << 16) | (Green << 8) | Blue; }
    }

    internal sealed class RtfFont : IRtfFont
    {
        public string Id { get; set; }
        public RtfFontKind Kind { get; set; }
        public int CharSet { get; set; }
        public string Name { get; set; } = "";
    }

    internal sealed class RtfTextFormat : IRtfTextFormat
    {
        public IRtfFont Font { get; set; }
        public int FontSize { get; set; } = 24;
        public bool IsBold { get; set; }
        public bool IsItalic { get; set; }
        public bool IsUnderline { get; set; }
        public bool IsHidden { get; set; }
        public IRtfColor ForegroundColor { get; set; }
        public RtfTextFormat Copy() { return (RtfTextFormat)MemberwiseClone(); }
        public bool SameAs(RtfTextFormat o)
        {
            return o != null && Font == o.Font && FontSize == o.FontSize && IsBold == o.IsBold && IsItalic == o.IsItalic &&
                   IsUnderline == o.IsUnderline && IsHidden == o.IsHidden && Equals(ForegroundColor, o.ForegroundColor);
        }
    }

    internal sealed class RtfColorCollection : IRtfColorCollection
    {
        public readonly List<IRtfColor> Items = new List<IRtfColor>();
        public int Count { get { return Items.Count; } }
        public IRtfColor this[int index] { get { return Items[index]; } }
    }
}
