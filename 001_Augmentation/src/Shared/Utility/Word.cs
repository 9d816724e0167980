/*
 * Pairs a word's text with the span, as a start offset and length, that it came from in a larger
 * original text, so OriginalText can slice that span back out. The constructor checks that the
 * span fits inside the original text. The internal ModifyOffset lets other code in the assembly
 * shift the span after construction.
 */
using System;

namespace Augmentation.Shared.Utility
{
    public class Word
    {
        private int offset;
        private int length;
        private string text;
        private string fullOriginalText;
        
        internal void ModifyOffset(int amount)
        {
            this.offset += amount;
        }

        public Word(string text, string fullOriginalText, int offset, int length)
        {
            this.text = text;
            this.fullOriginalText = fullOriginalText;

            // With no original text, offset and length stay 0 and the span check is skipped.
            if (string.IsNullOrEmpty(fullOriginalText))
            {
                fullOriginalText = string.Empty;
                return;
            }
            if (offset + length > fullOriginalText.Length)
            {
                throw new ArgumentException(string.Format("Offset and length refer to a location outside original text. Offset = {0}, Length = {1}, Original Text = {2}, Word Text = {3}", offset, length, fullOriginalText, text));
            }

            this.offset = offset;
            this.length = length;
        }

        public override string ToString()
        {
            return string.Format("Text: {0}, Original Text: {1}, Offset: {2}, Length: {3}", text, OriginalText, offset, length);
        }

        public string Text { get { return text; } }

        public string FullOriginalText { get { return fullOriginalText == null ? string.Empty : fullOriginalText; } }

        /// <summary>
        /// For example, an original text of "hello world" with offset 6 and length 5 gives "world".
        /// </summary>
        public string OriginalText { get { return string.IsNullOrEmpty(fullOriginalText) ? string.Empty : fullOriginalText.Substring(offset, length); } }
        public int Offset { get { return offset; } }
        public int Length { get { return length; } }
    }
}
