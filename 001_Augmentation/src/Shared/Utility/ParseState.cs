/*
 * Reads a string one character per call and yields a normalized stream. Noise characters are
 * dropped, and each run of word-break characters becomes one space, with none before the first
 * kept character or at the end. Any character with an entry in the static mapping table is
 * replaced by that entry, handed out one character per call, and '\0' signals that the text is
 * used up. The table is filled once, on first use of the type, from explicit ASCII spellings plus
 * compatibility decomposition filtered by the same tests, and IsNormalized applies those rules to
 * accept only text that would come back unchanged.
 */
using System;
using System.Linq;
using System.Text;

namespace Augmentation.Shared.Utility
{
    /// <summary>
    /// As a mutable struct, all cursor state is copied on assignment and when passed by value.
    /// GetNextChar must be called on one variable (a local, a field that is not readonly, or a ref
    /// parameter) for reads to advance, because calling it through a copy leaves the original where
    /// it was.
    /// </summary>
    internal struct ParseState
    {
        /// <summary>
        /// Null text is treated as empty, so the first GetNextChar returns '\0'. Every other field
        /// starts cleared: no pending mapping, no word break seen, nothing returned yet.
        /// </summary>
        public ParseState(String text)
        {
            this.text = text ?? String.Empty;
            pos = 0;
            lastWasWordBreak = false;
            mappedPos = 0;
            mappedString = null;
            foundChar = false;
        }

        /// <summary>
        /// Index of the next character of text to read. It moves back by one in a single case, when
        /// GetNextChar returns a space and must read the character that ended the break run again.
        /// </summary>
        private int pos;
        private string text;
        /// <summary>
        /// Set when one or more word-break characters have been skipped since the last character
        /// taken from text. Cleared once that run has been turned into a space or dropped as
        /// leading.
        /// </summary>
        private bool lastWasWordBreak;
        /// <summary>
        /// Index of the next character to hand out from mappedString, whose first character has
        /// already been returned.
        /// </summary>
        private int mappedPos;
        /// <summary>
        /// Null when no mapping is pending; otherwise a table entry, which is never empty.
        /// </summary>
        private string mappedString;
        /// <summary>
        /// Becomes true once a kept character has been returned by the main path, so word breaks
        /// before the first one never produce a leading space.
        /// </summary>
        private bool foundChar;

        /// <summary>
        /// Returns one output character per call. Trace for 'x', two word-break characters, then
        /// 'ß': call one returns 'x'. Call two skips both breaks, reads 'ß', sees the flag with
        /// foundChar set, steps pos back and returns ' '. Call three reads 'ß' again, finds "ss",
        /// returns 's' and queues the rest. Call four returns the second 's'. Call five finds the
        /// queue spent, reaches the end and returns '\0'.
        /// </summary>
        public char GetNextChar()
        {
            // Declared outside the loop because the character that ends the loop is used after it.
            char ch;

            // A pending mapping is drained before any text is read. When mappedPos reaches the
            // mapping's length it is spent, so it is cleared and reading goes on from text within
            // the same call.
            if (mappedString != null)
                if (mappedPos == mappedString.Length)
                    mappedString = null;
                else
                    return mappedString[mappedPos++];

            // Skips word breaks and unmapped noise until it reaches a kept character, a mapped
            // noise character or the end of text.
            for (;;)
            {
                // The end is checked before the break flag is looked at, so trailing word breaks
                // never produce a space. pos stays at the end, so every later call returns '\0' as
                // well.
                if (pos == text.Length)
                    return '\0';

                ch = text[pos++];
                
                // Word breaks are only recorded here. The single space they stand for is returned
                // later, when the next kept character is found.
                if (TextParser.IsWordBreak(ch))
                    lastWasWordBreak = true;
                else if (TextParser.IsNoise(ch))
                {
                    // A noise character with a mapping returns the first character of its entry at
                    // once and queues the rest. Unlike the path below, this does not return the
                    // pending space or set foundChar, and lastWasWordBreak stays set for the next
                    // kept character. A noise character without a mapping is just skipped.
                    if ((mappedString = charMappings[ch]) != null)
                    {
                        mappedPos = 1;
                        return mappedString[0];
                    }
                }
                else
                    break;
            }

            // A run of word breaks between two kept characters becomes exactly one space. pos is
            // stepped back so this character is read again on the next call, which then finds the
            // flag cleared and returns it. With foundChar still false the run was leading, and
            // clearing the flag below drops it.
            if (lastWasWordBreak && foundChar)
            {
                pos--;
                lastWasWordBreak = false;
                return ' ';
            }

            lastWasWordBreak = false;
            foundChar = true;

            // Kept characters with a table entry are replaced. Entries are never empty, so index 0
            // exists, and mappedPos = 1 queues the rest; for a one-character entry the queue is
            // already spent and the next call clears it at once. Characters taken from an entry
            // are returned as they are, without another check against the table, noise or word
            // breaks, so a space inside an entry comes out even though it is not part of a break
            // run.
            if ((mappedString = charMappings[ch]) != null)
            {
                mappedPos = 1;
                ch = mappedString[0];
            }

            return ch;
        }

        /// <summary>
        /// Upper-cases after mapping, so 'Þ', whose entry is "Th", comes out as 'T' then 'H'. The
        /// '\0' end marker and the space pass through ToUpperInvariant unchanged.
        /// </summary>
        public char GetNextCharUpper()
        {
            return Char.ToUpperInvariant(GetNextChar());
        }

        /// <summary>
        /// Index in text of the next character to read, not a count of characters returned. After a
        /// space it points at the character that ended the break run, and while an entry is being
        /// handed out it is already past the source character.
        /// </summary>
        public int Position { get { return pos; } }

        /// <summary>
        /// Returns true only when every character would come back from GetNextChar as itself: no
        /// noise, no table entry, no word break other than the space, and no leading, trailing or
        /// doubled space. So "a b" is true while "a  b", " a" and "a " are false, and empty text is
        /// true because the loop does not run. A null argument throws NullReferenceException at
        /// text.Length.
        /// </summary>
        internal static bool IsNormalized(String text)
        {
            // Starts true so that a space in the first position is rejected the same way as a
            // doubled one.
            bool lastWasSpace = true;
            char ch;
            // Index of the final character, used to reject a trailing space; for empty text it is
            // -1 and never matches.
            int lastPos = text.Length - 1;

            for (int i = 0; i < text.Length; i++)
            {
                ch = text[i];
                if (TextParser.IsNoise(ch))
                    return false;

                // The space is tested before the word-break check, so a single inner space passes
                // even if it counts as a word break. This matches the one space GetNextChar
                // returns for a break run.
                if (ch == ' ')
                {
                    if (lastWasSpace || i == lastPos)
                        return false;

                    lastWasSpace = true;
                }
                else
                {
                    // Any other character that has a table entry or is a word break would be
                    // changed by GetNextChar, so it fails the check.
                    if (charMappings[ch] != null || TextParser.IsWordBreak(ch))
                        return false;

                    lastWasSpace = false;
                }
            }

            return true;
        }

        /// <summary>
        /// One slot per char value. Null means the character is returned as itself; otherwise the
        /// slot holds a non-empty replacement that differs from the character. Slots for U+0000,
        /// U+FFFF, surrogates and unassigned code points stay null.
        /// </summary>
        static readonly string[] charMappings;

        /// <summary>
        /// Runs once, before the first use of the type, and fills the table by visiting every char.
        /// Each explicit case ends with continue, so it wins over the decomposition in the default
        /// branch.
        /// </summary>
        static ParseState()
        {
            // Char.MaxValue + 1 is evaluated as an int, 65536, so every char value is a valid
            // index.
            charMappings = new String[Char.MaxValue + 1];

            string normalized;
            char nextChar;
            // One builder is reused for every character, and the default branch empties it before
            // each use.
            StringBuilder sb = new StringBuilder();

            // The bound ch < Char.MaxValue is what ends the loop: with <= the increment would wrap
            // from U+FFFF to 0 and never stop. So U+FFFF is never visited, and starting at 1 skips
            // U+0000.
            for (char ch = (char)1; ch < Char.MaxValue; ++ch)
            {
                System.Globalization.UnicodeCategory uc = Char.GetUnicodeCategory(ch);
                // Lone surrogate halves and unassigned code points get no entry, so GetNextChar
                // judges them only by its noise and word-break tests.
                if (uc == System.Globalization.UnicodeCategory.Surrogate ||
                    uc == System.Globalization.UnicodeCategory.OtherNotAssigned)
                    continue;

                // Explicit spellings for characters that FormKD cannot reduce: letters such as
                // 'Æ', 'ß', 'Ø' and 'Ł' have no compatibility decomposition and would otherwise
                // get no entry. '²' and '³' decompose to '2' and '3' under FormKD anyway, so their
                // cases give the same result as the default branch.
                switch (ch)
                {
                    case '²':
                        charMappings[ch] = "2";
                        continue;
                    case '³':
                        charMappings[ch] = "3";
                        continue;
                    // A two-character entry is returned over two calls: 'Æ' gives 'A', then 'E'
                    // from the queue, and the call after that clears the spent queue before
                    // reading on.
                    case 'Æ':
                        charMappings[ch] = "AE";
                        continue;
                    case 'Ð':
                        charMappings[ch] = "D";
                        continue;
                    case 'Ø':
                        charMappings[ch] = "O";
                        continue;
                    // Entries are not uniform in case: 'Þ' gives "Th" while 'ᴆ' further down gives
                    // "TH", and through GetNextCharUpper both read as 'T', 'H'.
                    case 'Þ':
                        charMappings[ch] = "Th";
                        continue;
                    // 'ß' becomes two characters, so output can be longer than the text and
                    // Position does not track the number of characters returned.
                    case 'ß':
                        charMappings[ch] = "ss";
                        continue;
                    case 'æ':
                        charMappings[ch] = "ae";
                        continue;
                    case 'ð':
                        charMappings[ch] = "d";
                        continue;
                    case 'ø':
                        charMappings[ch] = "o";
                        continue;
                    case 'þ':
                        charMappings[ch] = "th";
                        continue;
                    // Different characters can share an entry: 'Ð', 'Đ', 'Ɖ', 'Ɗ' and 'Ƌ' all give
                    // "D", so the text cannot be recovered from the output.
                    case 'Đ':
                        charMappings[ch] = "D";
                        continue;
                    case 'đ':
                        charMappings[ch] = "d";
                        continue;
                    case 'Ħ':
                        charMappings[ch] = "H";
                        continue;
                    case 'ħ':
                        charMappings[ch] = "h";
                        continue;
                    case 'ı':
                        charMappings[ch] = "i";
                        continue;
                    case 'ĸ':
                        charMappings[ch] = "k";
                        continue;
                    case 'Ł':
                        charMappings[ch] = "L";
                        continue;
                    case 'ł':
                        charMappings[ch] = "l";
                        continue;
                    // 'Ŋ' and 'ŋ' expand to "NG" and "ng", keeping the case of the source in both
                    // letters.
                    case 'Ŋ':
                        charMappings[ch] = "NG";
                        continue;
                    case 'ŋ':
                        charMappings[ch] = "ng";
                        continue;
                    case 'Œ':
                        charMappings[ch] = "OE";
                        continue;
                    case 'œ':
                        charMappings[ch] = "oe";
                        continue;
                    case 'Ŧ':
                        charMappings[ch] = "T";
                        continue;
                    case 'ŧ':
                        charMappings[ch] = "t";
                        continue;
                    case 'ƀ':
                        charMappings[ch] = "b";
                        continue;
                    case 'Ɓ':
                        charMappings[ch] = "B";
                        continue;
                    case 'Ƃ':
                        charMappings[ch] = "B";
                        continue;
                    case 'ƃ':
                        charMappings[ch] = "b";
                        continue;
                    // Some letters map to digits: 'Ƅ' and 'ƅ' give "6", 'Ƨ', 'ƨ' and 'ƻ' give "2",
                    // and 'Ƽ' and 'ƽ' give "5". A digit in the output therefore does not prove a
                    // digit in the text.
                    case 'Ƅ':
                        charMappings[ch] = "6";
                        continue;
                    case 'ƅ':
                        charMappings[ch] = "6";
                        continue;
                    case 'Ɔ':
                        charMappings[ch] = "O";
                        continue;
                    case 'Ƈ':
                        charMappings[ch] = "C";
                        continue;
                    case 'ƈ':
                        charMappings[ch] = "c";
                        continue;
                    case 'Ɖ':
                        charMappings[ch] = "D";
                        continue;
                    case 'Ɗ':
                        charMappings[ch] = "D";
                        continue;
                    case 'Ƌ':
                        charMappings[ch] = "D";
                        continue;
                    case 'ƌ':
                        charMappings[ch] = "d";
                        continue;
                    case 'ƍ':
                        charMappings[ch] = "d";
                        continue;
                    case 'Ǝ':
                        charMappings[ch] = "E";
                        continue;
                    case 'Ə':
                        charMappings[ch] = "E";
                        continue;
                    case 'Ɛ':
                        charMappings[ch] = "E";
                        continue;
                    case 'Ƒ':
                        charMappings[ch] = "F";
                        continue;
                    case 'ƒ':
                        charMappings[ch] = "f";
                        continue;
                    case 'Ɠ':
                        charMappings[ch] = "G";
                        continue;
                    case 'Ɣ':
                        charMappings[ch] = "G";
                        continue;
                    case 'ƕ':
                        charMappings[ch] = "hv";
                        continue;
                    case 'Ɩ':
                        charMappings[ch] = "I";
                        continue;
                    case 'Ɨ':
                        charMappings[ch] = "I";
                        continue;
                    case 'Ƙ':
                        charMappings[ch] = "K";
                        continue;
                    case 'ƙ':
                        charMappings[ch] = "k";
                        continue;
                    case 'ƚ':
                        charMappings[ch] = "l";
                        continue;
                    case 'ƛ':
                        charMappings[ch] = "l";
                        continue;
                    case 'Ɯ':
                        charMappings[ch] = "M";
                        continue;
                    case 'Ɲ':
                        charMappings[ch] = "N";
                        continue;
                    case 'ƞ':
                        charMappings[ch] = "n";
                        continue;
                    case 'Ɵ':
                        charMappings[ch] = "O";
                        continue;
                    case 'Ƣ':
                        charMappings[ch] = "OI";
                        continue;
                    case 'ƣ':
                        charMappings[ch] = "oi";
                        continue;
                    case 'Ƥ':
                        charMappings[ch] = "P";
                        continue;
                    case 'ƥ':
                        charMappings[ch] = "p";
                        continue;
                    case 'Ʀ':
                        charMappings[ch] = "YR";
                        continue;
                    case 'Ƨ':
                        charMappings[ch] = "2";
                        continue;
                    case 'ƨ':
                        charMappings[ch] = "2";
                        continue;
                    case 'Ʃ':
                        charMappings[ch] = "S";
                        continue;
                    case 'ƪ':
                        charMappings[ch] = "s";
                        continue;
                    case 'ƫ':
                        charMappings[ch] = "t";
                        continue;
                    case 'Ƭ':
                        charMappings[ch] = "T";
                        continue;
                    case 'ƭ':
                        charMappings[ch] = "t";
                        continue;
                    case 'Ʈ':
                        charMappings[ch] = "T";
                        continue;
                    // Case is not always kept: 'Ʊ' gives lower-case "u" while 'ƹ' and 'ǯ' give
                    // upper-case "Z", so a case-blind comparison needs GetNextCharUpper.
                    case 'Ʊ':
                        charMappings[ch] = "u";
                        continue;
                    case 'Ʋ':
                        charMappings[ch] = "V";
                        continue;
                    case 'Ƴ':
                        charMappings[ch] = "Y";
                        continue;
                    case 'ƴ':
                        charMappings[ch] = "y";
                        continue;
                    case 'Ƶ':
                        charMappings[ch] = "Z";
                        continue;
                    case 'ƶ':
                        charMappings[ch] = "z";
                        continue;
                    case 'Ʒ':
                        charMappings[ch] = "Z";
                        continue;
                    case 'Ƹ':
                        charMappings[ch] = "Z";
                        continue;
                    case 'ƹ':
                        charMappings[ch] = "Z";
                        continue;
                    case 'ƺ':
                        charMappings[ch] = "z";
                        continue;
                    case 'ƻ':
                        charMappings[ch] = "2";
                        continue;
                    case 'Ƽ':
                        charMappings[ch] = "5";
                        continue;
                    case 'ƽ':
                        charMappings[ch] = "5";
                        continue;
                    case 'ƿ':
                        charMappings[ch] = "w";
                        continue;
                    case 'ǝ':
                        charMappings[ch] = "e";
                        continue;
                    case 'Ǣ':
                        charMappings[ch] = "AE";
                        continue;
                    case 'ǣ':
                        charMappings[ch] = "ae";
                        continue;
                    case 'Ǥ':
                        charMappings[ch] = "G";
                        continue;
                    case 'ǥ':
                        charMappings[ch] = "g";
                        continue;
                    case 'Ǯ':
                        charMappings[ch] = "Z";
                        continue;
                    case 'ǯ':
                        charMappings[ch] = "Z";
                        continue;
                    case 'Ƕ':
                        charMappings[ch] = "hv";
                        continue;
                    case 'Ƿ':
                        charMappings[ch] = "w";
                        continue;
                    case 'Ǽ':
                        charMappings[ch] = "AE";
                        continue;
                    case 'ǽ':
                        charMappings[ch] = "ae";
                        continue;
                    case 'Ǿ':
                        charMappings[ch] = "O";
                        continue;
                    case 'ǿ':
                        charMappings[ch] = "o";
                        continue;
                    case 'Ȝ':
                        charMappings[ch] = "Z";
                        continue;
                    case 'ȝ':
                        charMappings[ch] = "z";
                        continue;
                    case 'Ƞ':
                        charMappings[ch] = "N";
                        continue;
                    case 'ȡ':
                        charMappings[ch] = "d";
                        continue;
                    case 'Ȣ':
                        charMappings[ch] = "OU";
                        continue;
                    case 'ȣ':
                        charMappings[ch] = "ou";
                        continue;
                    case 'Ȥ':
                        charMappings[ch] = "Z";
                        continue;
                    case 'ȥ':
                        charMappings[ch] = "z";
                        continue;
                    case 'ȴ':
                        charMappings[ch] = "l";
                        continue;
                    case 'ȵ':
                        charMappings[ch] = "n";
                        continue;
                    case 'ȶ':
                        charMappings[ch] = "t";
                        continue;
                    case 'ɐ':
                        charMappings[ch] = "a";
                        continue;
                    case 'ɑ':
                        charMappings[ch] = "a";
                        continue;
                    case 'ɒ':
                        charMappings[ch] = "a";
                        continue;
                    case 'ɓ':
                        charMappings[ch] = "b";
                        continue;
                    case 'ɔ':
                        charMappings[ch] = "o";
                        continue;
                    case 'ɕ':
                        charMappings[ch] = "c";
                        continue;
                    case 'ɖ':
                        charMappings[ch] = "d";
                        continue;
                    case 'ɗ':
                        charMappings[ch] = "d";
                        continue;
                    case 'ɘ':
                        charMappings[ch] = "e";
                        continue;
                    case 'ə':
                        charMappings[ch] = "e";
                        continue;
                    case 'ɚ':
                        charMappings[ch] = "e";
                        continue;
                    case 'ɛ':
                        charMappings[ch] = "e";
                        continue;
                    case 'ɜ':
                        charMappings[ch] = "e";
                        continue;
                    case 'ɝ':
                        charMappings[ch] = "e";
                        continue;
                    case 'ɞ':
                        charMappings[ch] = "e";
                        continue;
                    case 'ɟ':
                        charMappings[ch] = "j";
                        continue;
                    case 'ɠ':
                        charMappings[ch] = "g";
                        continue;
                    case 'ɡ':
                        charMappings[ch] = "g";
                        continue;
                    // 'ɢ', 'ɪ', 'ɴ', 'ʀ' and 'ʏ' in this run give upper-case letters, while the
                    // letters around them give lower case.
                    case 'ɢ':
                        charMappings[ch] = "G";
                        continue;
                    case 'ɣ':
                        charMappings[ch] = "g";
                        continue;
                    case 'ɤ':
                        charMappings[ch] = "y";
                        continue;
                    case 'ɥ':
                        charMappings[ch] = "h";
                        continue;
                    case 'ɦ':
                        charMappings[ch] = "h";
                        continue;
                    case 'ɧ':
                        charMappings[ch] = "h";
                        continue;
                    case 'ɨ':
                        charMappings[ch] = "i";
                        continue;
                    case 'ɩ':
                        charMappings[ch] = "i";
                        continue;
                    case 'ɪ':
                        charMappings[ch] = "I";
                        continue;
                    case 'ɫ':
                        charMappings[ch] = "l";
                        continue;
                    case 'ɬ':
                        charMappings[ch] = "l";
                        continue;
                    case 'ɭ':
                        charMappings[ch] = "l";
                        continue;
                    case 'ɮ':
                        charMappings[ch] = "lz";
                        continue;
                    case 'ɯ':
                        charMappings[ch] = "m";
                        continue;
                    case 'ɰ':
                        charMappings[ch] = "m";
                        continue;
                    case 'ɱ':
                        charMappings[ch] = "m";
                        continue;
                    case 'ɲ':
                        charMappings[ch] = "n";
                        continue;
                    case 'ɳ':
                        charMappings[ch] = "n";
                        continue;
                    case 'ɴ':
                        charMappings[ch] = "N";
                        continue;
                    case 'ɵ':
                        charMappings[ch] = "o";
                        continue;
                    case 'ɶ':
                        charMappings[ch] = "OE";
                        continue;
                    case 'ɷ':
                        charMappings[ch] = "o";
                        continue;
                    case 'ɸ':
                        charMappings[ch] = "ph";
                        continue;
                    case 'ɹ':
                        charMappings[ch] = "r";
                        continue;
                    case 'ɺ':
                        charMappings[ch] = "r";
                        continue;
                    case 'ɻ':
                        charMappings[ch] = "r";
                        continue;
                    case 'ɼ':
                        charMappings[ch] = "r";
                        continue;
                    case 'ɽ':
                        charMappings[ch] = "r";
                        continue;
                    case 'ɾ':
                        charMappings[ch] = "r";
                        continue;
                    case 'ɿ':
                        charMappings[ch] = "r";
                        continue;
                    case 'ʀ':
                        charMappings[ch] = "R";
                        continue;
                    case 'ʁ':
                        charMappings[ch] = "r";
                        continue;
                    case 'ʂ':
                        charMappings[ch] = "s";
                        continue;
                    case 'ʃ':
                        charMappings[ch] = "s";
                        continue;
                    case 'ʄ':
                        charMappings[ch] = "j";
                        continue;
                    case 'ʅ':
                        charMappings[ch] = "s";
                        continue;
                    case 'ʆ':
                        charMappings[ch] = "s";
                        continue;
                    case 'ʇ':
                        charMappings[ch] = "y";
                        continue;
                    case 'ʈ':
                        charMappings[ch] = "t";
                        continue;
                    case 'ʉ':
                        charMappings[ch] = "u";
                        continue;
                    case 'ʊ':
                        charMappings[ch] = "u";
                        continue;
                    case 'ʋ':
                        charMappings[ch] = "u";
                        continue;
                    case 'ʌ':
                        charMappings[ch] = "v";
                        continue;
                    case 'ʍ':
                        charMappings[ch] = "w";
                        continue;
                    case 'ʎ':
                        charMappings[ch] = "y";
                        continue;
                    case 'ʏ':
                        charMappings[ch] = "Y";
                        continue;
                    case 'ʐ':
                        charMappings[ch] = "z";
                        continue;
                    case 'ʑ':
                        charMappings[ch] = "z";
                        continue;
                    case 'ʒ':
                        charMappings[ch] = "z";
                        continue;
                    case 'ʓ':
                        charMappings[ch] = "z";
                        continue;
                    case 'ʗ':
                        charMappings[ch] = "C";
                        continue;
                    case 'ʘ':
                        charMappings[ch] = "O˜";
                        continue;
                    case 'ʙ':
                        charMappings[ch] = "B";
                        continue;
                    case 'ʚ':
                        charMappings[ch] = "e";
                        continue;
                    case 'ʛ':
                        charMappings[ch] = "G";
                        continue;
                    case 'ʜ':
                        charMappings[ch] = "H";
                        continue;
                    case 'ʝ':
                        charMappings[ch] = "j";
                        continue;
                    case 'ʞ':
                        charMappings[ch] = "k";
                        continue;
                    case 'ʟ':
                        charMappings[ch] = "L";
                        continue;
                    case 'ʠ':
                        charMappings[ch] = "q";
                        continue;
                    // 'ʣ', 'ʤ' and 'ʥ' all give "dz", and 'ʦ' and 'ʧ' both give "ts"; each is
                    // returned over two calls.
                    case 'ʣ':
                        charMappings[ch] = "dz";
                        continue;
                    case 'ʤ':
                        charMappings[ch] = "dz";
                        continue;
                    case 'ʥ':
                        charMappings[ch] = "dz";
                        continue;
                    case 'ʦ':
                        charMappings[ch] = "ts";
                        continue;
                    case 'ʧ':
                        charMappings[ch] = "ts";
                        continue;
                    case 'ʨ':
                        charMappings[ch] = "tc";
                        continue;
                    case 'ʩ':
                        charMappings[ch] = "fn";
                        continue;
                    case 'ʪ':
                        charMappings[ch] = "ls";
                        continue;
                    case 'ʫ':
                        charMappings[ch] = "lz";
                        continue;
                    case 'ʬ':
                        charMappings[ch] = "w";
                        continue;
                    case 'ʭ':
                        charMappings[ch] = "t";
                        continue;
                    case 'ʮ':
                        charMappings[ch] = "h";
                        continue;
                    case 'ʯ':
                        charMappings[ch] = "h";
                        continue;
                    case 'ʱ':
                        charMappings[ch] = "h";
                        continue;
                    case 'ʴ':
                        charMappings[ch] = "r";
                        continue;
                    case 'ʵ':
                        charMappings[ch] = "r";
                        continue;
                    case 'ʶ':
                        charMappings[ch] = "R";
                        continue;
                    // This run mixes cases: 'ᴀ' gives "A", but 'ᴂ' gives "ae" and 'ᴑ' gives "o".
                    case 'ᴀ':
                        charMappings[ch] = "A";
                        continue;
                    case 'ᴁ':
                        charMappings[ch] = "AE";
                        continue;
                    case 'ᴂ':
                        charMappings[ch] = "ae";
                        continue;
                    case 'ᴃ':
                        charMappings[ch] = "B";
                        continue;
                    case 'ᴄ':
                        charMappings[ch] = "C";
                        continue;
                    case 'ᴅ':
                        charMappings[ch] = "D";
                        continue;
                    case 'ᴆ':
                        charMappings[ch] = "TH";
                        continue;
                    case 'ᴇ':
                        charMappings[ch] = "E";
                        continue;
                    case 'ᴈ':
                        charMappings[ch] = "e";
                        continue;
                    case 'ᴉ':
                        charMappings[ch] = "i";
                        continue;
                    case 'ᴊ':
                        charMappings[ch] = "J";
                        continue;
                    case 'ᴋ':
                        charMappings[ch] = "K";
                        continue;
                    case 'ᴌ':
                        charMappings[ch] = "L";
                        continue;
                    case 'ᴍ':
                        charMappings[ch] = "M";
                        continue;
                    case 'ᴎ':
                        charMappings[ch] = "N";
                        continue;
                    case 'ᴏ':
                        charMappings[ch] = "O";
                        continue;
                    case 'ᴐ':
                        charMappings[ch] = "O";
                        continue;
                    case 'ᴑ':
                        charMappings[ch] = "o";
                        continue;
                    case 'ᴒ':
                        charMappings[ch] = "o";
                        continue;
                    case 'ᴓ':
                        charMappings[ch] = "o";
                        continue;
                    case 'ᴔ':
                        charMappings[ch] = "oe";
                        continue;
                    case 'ᴕ':
                        charMappings[ch] = "ou";
                        continue;
                    case 'ᴖ':
                        charMappings[ch] = "o";
                        continue;
                    case 'ᴗ':
                        charMappings[ch] = "o";
                        continue;
                    case 'ᴘ':
                        charMappings[ch] = "P";
                        continue;
                    case 'ᴙ':
                        charMappings[ch] = "R";
                        continue;
                    case 'ᴚ':
                        charMappings[ch] = "R";
                        continue;
                    case 'ᴛ':
                        charMappings[ch] = "T";
                        continue;
                    case 'ᴜ':
                        charMappings[ch] = "U";
                        continue;
                    case 'ᴝ':
                        charMappings[ch] = "u";
                        continue;
                    case 'ᴞ':
                        charMappings[ch] = "u";
                        continue;
                    case 'ᴟ':
                        charMappings[ch] = "m";
                        continue;
                    case 'ᴠ':
                        charMappings[ch] = "V";
                        continue;
                    case 'ᴡ':
                        charMappings[ch] = "W";
                        continue;
                    case 'ᴢ':
                        charMappings[ch] = "Z";
                        continue;
                    // 'ᴣ' has a three-character entry, "EZH". It is returned over three calls with
                    // mappedPos reaching 1, 2 and 3, and the fourth call clears the queue.
                    case 'ᴣ':
                        charMappings[ch] = "EZH";
                        continue;
                    case 'ᴥ':
                        charMappings[ch] = "L";
                        continue;
                    case 'ᴭ':
                        charMappings[ch] = "AE";
                        continue;
                    case 'ᴲ':
                        charMappings[ch] = "E";
                        continue;
                    case 'ᴽ':
                        charMappings[ch] = "OU";
                        continue;
                    case 'ᵄ':
                        charMappings[ch] = "a";
                        continue;
                    case 'ᵆ':
                        charMappings[ch] = "ae";
                        continue;
                    case 'ᵊ':
                        charMappings[ch] = "e";
                        continue;
                    case 'ᵋ':
                        charMappings[ch] = "e";
                        continue;
                    case 'ᵌ':
                        charMappings[ch] = "e";
                        continue;
                    case 'ᵑ':
                        charMappings[ch] = "g";
                        continue;
                    case 'ᵓ':
                        charMappings[ch] = "o";
                        continue;
                    case 'ᵔ':
                        charMappings[ch] = "o";
                        continue;
                    case 'ᵕ':
                        charMappings[ch] = "o";
                        continue;
                    case 'ᵙ':
                        charMappings[ch] = "u";
                        continue;
                    case 'ᵚ':
                        charMappings[ch] = "m";
                        continue;
                    case 'ᵫ':
                        charMappings[ch] = "ue";
                        continue;
                    // 'Ⅎ' is the last explicit case, so any character not listed above goes
                    // through the default branch.
                    case 'Ⅎ':
                        charMappings[ch] = "F";
                        continue;

                    // FormKD compatibility decomposition splits ligatures, width and font variants
                    // and precomposed letters into simpler characters. The pieces are then
                    // filtered with the same word-break and noise tests GetNextChar uses.
                    default:
                        normalized = ch.ToString().Normalize(NormalizationForm.FormKD);
                        // Reset before each character so no pieces carry over from the previous
                        // one.
                        sb.Length = 0;
                        foreach (var h in normalized)
                        {
                            nextChar = h;
                            // Word breaks and the fraction slash '⁄' become spaces, and noise is
                            // dropped. So '½', which FormKD turns into '1', '⁄', '2', is stored as
                            // "1 2" when its digits are kept.
                            if (TextParser.IsWordBreak(nextChar) || nextChar == '⁄')
                                sb.Append(' ');
                            else if (!TextParser.IsNoise(nextChar))
                                sb.Append(nextChar);
                        }

                        // Trim drops edge spaces and the regex turns each run of two or more
                        // spaces into one, so pieces giving " a  b " are stored as "a b".
                        normalized = System.Text.RegularExpressions.Regex.Replace(sb.ToString().Trim(), "  +", " ");
                        // Nothing left means the character decomposes only to noise or breaks. It
                        // gets no entry, and GetNextChar then judges it by its own noise and
                        // word-break tests.
                        if (normalized.Length == 0) continue;

                        // An entry is stored only when it differs from the character, so a
                        // character that FormKD leaves alone and that survives the filter keeps a
                        // null slot and is accepted by IsNormalized. A ligature that decomposes to
                        // "fi" is stored because its length is 2.
                        if (normalized.Length > 1 || normalized[0] != ch)
                            charMappings[ch] = normalized;
                        break;
                }
            }
        }
    }
}
