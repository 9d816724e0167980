/*
 * Holds one line of text and a bold flag, both fixed when it is built. ColorCodingUtil combines
 * these lines into a formatted group name.
 */
using FTM.Shared;

namespace FTM.Shared.Controls
{
    public class TextLine
    {
        public TextLine(string text, bool isBold = false)
        {
            Text = text;
            IsBold = isBold;
        }

        public string Text { get; private set; }

        public bool IsBold { get; private set; }
    }
}
