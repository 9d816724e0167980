using FTM.Shared.PersonFormatUtilities;

namespace FTM.BaseWPF.Tools
{
    /// <summary>
    /// One run of a report text block: its text, how it is set (style, bold, italic, underline),
    /// its colour and the extra data of the chunk it came from.
    /// </summary>
    public interface ITextBlockInlineData
    {
        string Text { get; }

        InlineRunFlags Flags { get; }

        string ColorString { get; }

        FormatExtras Extras { get; }
    }
}
