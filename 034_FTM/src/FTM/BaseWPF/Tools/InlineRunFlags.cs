using System;

namespace FTM.BaseWPF.Tools
{
    /// <summary>
    /// How a run of a report text block is set: a style change with the style's number, the
    /// chunk's extra data, and bold, italic and underline.
    /// </summary>
    [Flags]
    public enum InlineRunFlags
    {
        None = 0,
        StyleHasChanged = 0x1,
        StyleId01 = 0x2,
        WithExtras = 0x4,
        SetBold = 0x8,
        SetItalic = 0x10,
        SetUnderline = 0x20
    }
}
