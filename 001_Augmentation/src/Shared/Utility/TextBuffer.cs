/*
 * Builds text one character or string at a time in a growable char array, with a separate count of
 * used characters, so text can grow and be cut back from the end without making a new string for
 * each change. That count is the logical length, not the array size. The indexer, Length and Text
 * read only the first count characters, while Append grows the array when it fills. Clear and the
 * Length setter only move the count, so the capacity stays for reuse.
 */
using System;

namespace Augmentation.Shared.Utility
{
    public sealed class TextBuffer
    {
        /// <summary>
        /// Capacity storage; slots at or past bufferPos hold unset or leftover characters.
        /// </summary>
        private char[] buffer;
        /// <summary>
        /// Number of characters in use, which is also the index where the next Append writes.
        /// </summary>
        private int bufferPos;

        public TextBuffer()
        {
            buffer = new char[16];
        }

        public TextBuffer(int capacity)
        {
            buffer = new char[capacity];
        }

        public TextBuffer(string text)
        {
            // The array is sized exactly to the text, so the first Append after this constructor
            // must grow it.
            bufferPos = text.Length;
            buffer = new char[bufferPos];
            text.CopyTo(0, buffer, 0, bufferPos);
        }

        public TextBuffer(string text, int index, int length)
        {
            bufferPos = length;
            buffer = new char[bufferPos];
            text.CopyTo(index, buffer, 0, bufferPos);
        }

        public void Append(char c)
        {
            if (bufferPos == buffer.Length)
            {
                // Grows by about 10% and by at least one slot: a full 16-slot array becomes
                // ceil(17.6) = 18 slots, and a 0-slot array becomes 1.
                Array.Resize<char>(ref buffer, Math.Max(buffer.Length + 1, (int)Math.Ceiling(buffer.Length * 1.1)));
            }

            buffer[bufferPos++] = c;
        }

        public void Append(string text)
        {
            if (bufferPos + text.Length >= buffer.Length)
            {
                // Sizes to about 10% past the needed length: 10 used plus 8 new gives (int)19.8 =
                // 19 slots.
                Array.Resize<char>(ref buffer, (int)((bufferPos + text.Length) * 1.1F));
            }

            text.CopyTo(0, buffer, bufferPos, text.Length);
            bufferPos += text.Length;
        }

        public void RemoveLast()
        {
            if (bufferPos > 0)
            {
                bufferPos--;
            }
        }

        public void Clear()
        {
            // Capacity and the old characters stay; later appends overwrite them.
            bufferPos = 0;
        }

        public void Clear(int size)
        {
            bufferPos = 0;

            // A size of zero or less keeps the existing array.
            if (size > 0)
            {
                buffer = new char[size];
            }
        }

        public override string ToString()
        {
            return Text;
        }

        public char this[int index]
        {
            get
            {
                if (index < 0 || index >= bufferPos)
                {
                    throw new ArgumentOutOfRangeException(string.Format("Index must be greater than or equal to 0 and less than the current length {0}", bufferPos));
                }
                else
                {
                    return buffer[index];
                }
            }
            set
            {
                if (index < 0 || index >= bufferPos)
                {
                    throw new ArgumentOutOfRangeException(string.Format("Index must be greater than or equal to 0 and less than the current length {0}", bufferPos));
                }
                else
                {
                    buffer[index] = value;
                }
            }
        }

        public int Length
        {
            get { return bufferPos; }
            // Can only shrink or keep the length, so values above the current length throw rather
            // than expose unset slots.
            set
            {
                if (value < 0 || value > bufferPos)
                {
                    throw new ArgumentOutOfRangeException(string.Format("Length must be greater than or equal to 0 and less than or equal to the current length {0}", bufferPos));
                }
                else
                {
                    bufferPos = value;
                }
            }
        }

        public string Text
        {
            get
            {
                // Copies the used characters into a new string on every call.
                return new string(buffer, 0, bufferPos);
            }
            set
            {
                Clear();
                Append(value);
            }
        }

        public static implicit operator string(TextBuffer buffer)
        {
            return buffer.ToString();
        }
    }
}
