/*
 * Holds a TextLine that also carries a LinkData object, such as the root person's ID, for a
 * clickable line.
 */
using FTM.Shared;

namespace FTM.Shared.Controls
{
    public class HyperlinkLine : TextLine
    {
        public HyperlinkLine(string text, bool isBold, object linkData)
            : base(text, isBold)
        {
            LinkData = linkData;
        }

        public object LinkData { get; private set; }
    }
}
