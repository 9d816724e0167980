/*
 * Collects chunks into one plain string, ignoring chunk types and extras; InnerFormat clears and
 * reuses one instance for each token.
 */
using TaldaTor.Shared.Interfaces;

namespace FTM.Shared.PersonFormatUtilities;

public class PlainStringFormatProcessor : IInlinedTextProcessor
{
    private string _str;

    public void AddChunk(string text, ChunkType type)
    {
        // A first null chunk leaves the buffer null, and later null chunks are skipped.
        if (_str == null)
        {
            _str = text;
        }
        else if (text != null)
        {
            _str += text;
        }
    }

    public void AddChunkWithExtras(string text, ChunkType type, FormatExtras extras)
    {
        // We don't do anything with extras.
        AddChunk(text, type);
    }

    /// <summary>
    /// Adds a space only after existing text that does not already end in a space or newline.
    /// </summary>
    public void AddSeparatorSpaceIfNeeded()
    {
        if (_str != null && !_str.EndsWith(" ") && !_str.EndsWith("\n"))
        {
            _str += " ";
        }
    }

    public void Clear()
    {
        _str = null;
    }

    public override string ToString()
    {
        return _str ?? string.Empty;
    }
}
