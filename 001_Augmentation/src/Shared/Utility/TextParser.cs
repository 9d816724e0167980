/*
 * Splits text into space-separated words that remember where they sit in the original string. When
 * a callback is set, it then looks at every run of up to ScanLength consecutive words from each
 * start word, longest first, and lets a recognizer accept the run or a modifier replace it in the
 * word list. Static helpers split text at punctuation and whitespace, drop characters that are not
 * letters or digits, and test which phrases of a text appear in a given list. One instance keeps
 * its word list and buffer between calls, so Process, Words and GetTextFromWords all refer to the
 * latest text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Diagnostics;

namespace Augmentation.Shared.Utility
{
    public class TextParser
    {
        public const char NoiseExceptionChar = (char)1;
        public const char SingleSpace = ' ';
        public const int DefaultScanLength = 5;

        private bool modified = false;
        private ProcessTermDelegate processTermMethod = null;
        private ModifyTermDelegate modifyTermMethod = null;
        protected string text;
        readonly List<Word> words = new List<Word>();
        readonly TextBuffer wordBuffer = new TextBuffer();
        /// <summary>
        /// Maximum number of words in one candidate phrase. The setter rejects zero or less.
        /// </summary>
        int scanLength = DefaultScanLength;
        bool removeNoise = true;
        /// <summary>
        /// When true, a phrase the recognizer accepts is skipped over, so no later phrase starts
        /// inside it.
        /// </summary>
        bool advancedPastTerm = true;

        public TextParser()
            : this(DefaultScanLength)
        {
        }

        public TextParser(int scanLength)
        {
            this.ScanLength = scanLength;
            Clear();
        }

        public List<Word> Process(string text)
        {
            return Process(text, true);
        }

        /// <summary>
        /// Words are rebuilt on every call. Phrase scanning runs only when processTerms is true and
        /// at least one callback is set. The returned list is the parser's own and is cleared and
        /// refilled by the next call.
        /// </summary>
        public List<Word> Process(string text, bool processTerms)
        {
            this.text = text;
            this.modified = false;
            CreateWords();
            if (processTerms && (processTermMethod != null || modifyTermMethod != null))
                ProcessTerms();
            return words;
        }

        /// <summary>
        /// Joins words with single spaces, but puts no space before a word whose first character is
        /// a word break, and skips empty words. Example: "a", ",", "b" gives "a, b".
        /// </summary>
        public string GetTextFromWords()
        {
            wordBuffer.Clear();
            string word;
            for (int i = 0; i < words.Count; i++)
            {
                word = words[i].Text;
                if (word.Length > 0)
                {
                    if ((wordBuffer.Length > 0) && (!IsWordBreak(word[0])))
                        wordBuffer.Append(SingleSpace);
                    wordBuffer.Append(word);
                }
            }
            return wordBuffer.Text;
        }

        /// <summary>
        /// Sizes of zero or less are ignored, leaving the buffer as it is.
        /// </summary>
        public void SetBufferSize(int size)
        {
            if (size > 0)
                wordBuffer.Clear(size);
        }

        private void Clear()
        {
            words.Clear();
            wordBuffer.Clear();
        }

        /// <summary>
        /// Splits only on the space character and stops at a 0 character from ParseState. Each Word
        /// keeps the buffered characters together with its start and length in the original text,
        /// and runs of spaces produce no empty words.
        /// </summary>
        private void CreateWords()
        {
            Clear();
            if (text.Length == 0)
                return;

            ParseState state = new ParseState(text);
            int start = -1;
            int end = 0;
            wordBuffer.Length = 0;

            char c = state.GetNextChar();
            while (c != 0)
            {
                if (c == SingleSpace)
                {
                    if (wordBuffer.Length != 0)
                    {
                        // Enqueue the sub-string to the words array
                        words.Add(new Word(wordBuffer.Text, text, start, end - start));
                    }
                    wordBuffer.Clear();
                    // After a space, start points at the next character, so the following word
                    // begins there. The start == -1 check below only sets the first word's start.
                    start = state.Position;
                    end = state.Position;
                }
                else
                {
                    if (start == -1)
                        start = state.Position - 1;

                    wordBuffer.Append(c);
                    end = state.Position;
                }

                c = state.GetNextChar();
            }

            if (wordBuffer.Length != 0)
            {
                // Enqueue the sub-string to the words array
                words.Add(new Word(wordBuffer.Text, text, start, end - start));
                wordBuffer.Clear();
            }
        }

        /// <summary>
        /// For each start word, builds the phrase of up to ScanLength words and tries it from
        /// longest to shortest. It stops at the first phrase the recognizer accepts or the modifier
        /// replaces. Example: with ScanLength 3 and words "new york city hall", start 0 tries "new
        /// york city", then "new york", then "new".
        /// </summary>
        protected void ProcessTerms()
        {
            string word;
            int j, length;
            Word term;
            bool addAsSeparateWord;
            int lastIndex = words.Count - 1;
            int limit = scanLength - 1;

            for (int i = 0; i <= lastIndex; i++)
            {
                // Words appended by the modifier carry offset -1 and sit at the end of the list,
                // so reaching one means every original word has been handled.
                if (words[i].Offset < 0)
                    return;     // Reached a word added by component

                wordBuffer.Clear();

                // Add terms from limit of scan
                j = ((i + limit) <= lastIndex) ? i + limit : lastIndex;
                // Phrases never reach into appended words. This loop stops at i at the latest,
                // because word i has a non-negative offset.
                while (words[j].Offset < 0)
                    j--;
                for (int m = i; m <= j; m++)
                {
                    wordBuffer.Append(words[m].Text);
                    if (m != j)
                    {
                        wordBuffer.Append(SingleSpace);
                    }
                }

                for (int n = j; n >= i; n--)
                {
                    word = wordBuffer.Text;
                    // The term spans the original text from the first word's offset to the end of
                    // word n, so it also covers the separators between them.
                    length = words[n].Offset + words[n].Length - words[i].Offset;
                    term = new Word(word, text, words[i].Offset, length);

                    if (processTermMethod != null && processTermMethod(term))
                    {
                        // Setting i to n makes the loop's increment continue with the word after
                        // the matched phrase.
                        if (advancedPastTerm)
                            i = n;

                        break;
                    }

                    if (modifyTermMethod != null)
                    {
                        string replacement = modifyTermMethod(term, out addAsSeparateWord);
                        if (replacement != null)
                        {
                            modified = true;
                            int rangeCount = (n - i) + 1;
                            int index = i;

                            // Removes the words of the replaced phrase. An empty replacement just
                            // deletes them, and i-- makes the word that slid into position i be
                            // tried next.
                            words.RemoveRange(i, rangeCount);
                            if (replacement.Length > 0)
                            {
                                if (addAsSeparateWord)
                                {
                                    // A separate word goes at the end with offset -1, so it is
                                    // never scanned as part of a phrase. Otherwise the replacement
                                    // takes the phrase's place and keeps the phrase's span.
                                    term = new Word(replacement, null, -1, -1);
                                    words.Add(term);
                                    i--;    // Force checking of new word by decrementing for loop increment
                                }
                                else
                                {
                                    term = new Word(replacement, text, term.Offset, term.Length);
                                    words.Insert(index++, term);
                                }
                            }
                            else
                            {
                                i--;
                            }
                            // lastIndex is refreshed because removal and insertion change the list
                            // length.
                            lastIndex = words.Count - 1;

                            break;
                        }
                    }

                    // Drops the last word and its leading space from the buffer, so the next pass
                    // tests the phrase one word shorter without rebuilding it.
                    wordBuffer.Length -= words[n].Text.Length;
                    if (n > i)
                        wordBuffer.Length -= /*space char length*/1;
                }
            }
        }

        /// <summary>
        /// Spaces, the listed punctuation and any other Unicode whitespace count as breaks.
        /// Apostrophes, quotes and '#' are not among them.
        /// </summary>
        public static bool IsWordBreak(char c)
        {
            switch (c)
            {
                case ' ':
                case '!':
                case '&':
                case '(':
                case ')':
                case ',':
                case '-':
                case '.':
                case '/':
                case ':':
                case ';':
                case '<':
                case '=':
                case '>':
                case '?':
                case '[':
                case '\\':
                case ']':
                case '_':
                case '{':
                case '}':
                case '~':
                    return true;
                default:
                    return Char.IsWhiteSpace(c);
            }
        }

        /// <summary>
        /// An override entry wins in both directions, so a character can be made a break or kept
        /// from being one.
        /// </summary>
        public static bool IsWordBreak(char c, Dictionary<char, bool> overrides)
        {
            if (overrides.TryGetValue(c, out bool value))
                return value;
            return IsWordBreak(c);
        }

        /// <summary>
        /// Anything outside the letter and digit categories is noise, including punctuation,
        /// symbols and combining marks.
        /// </summary>
        public static bool IsNoise(char c)
        {
            switch (Char.GetUnicodeCategory(c))
            {
                case System.Globalization.UnicodeCategory.UppercaseLetter:
                case System.Globalization.UnicodeCategory.LowercaseLetter:
                case System.Globalization.UnicodeCategory.TitlecaseLetter:
                case System.Globalization.UnicodeCategory.OtherLetter:
                case System.Globalization.UnicodeCategory.DecimalDigitNumber:
                case System.Globalization.UnicodeCategory.LetterNumber:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Splits at word breaks and drops noise characters inside words. Example: "don't stop!"
        /// gives "dont" and "stop".
        /// </summary>
        public static List<string> GetWords(string text)
        {
            TextBuffer buffer = new TextBuffer();
            List<string> words = new List<string>();

            char c;
            for (int i = 0; i < text.Length; i++)
            {
                c = text[i];
                if (IsWordBreak(c))
                {
                    if (buffer.Length > 0)
                    {
                        words.Add(buffer.Text);
                        buffer.Clear();
                    }
                }
                else
                {
                    if (!IsNoise(c))
                    {
                        buffer.Append(c);
                    }
                }
            }

            if (buffer.Length > 0)
                words.Add(buffer.Text);

            return words;
        }

        public static List<string> FindWords(string text, string[] wordsToFind, int maxTermsInWord)
        {
            List<string> list = new List<string>();

            // The text and each searched word go through the same GlobalStringComparer.Normalize
            // before comparison, and the text is then split on single spaces.
            string[] words = GlobalStringComparer.Instance.Normalize(text).Split(TextParser.SingleSpace);
            Dictionary<string, byte> d = new Dictionary<string, byte>(StringComparer.OrdinalIgnoreCase);
            StringBuilder sb = new StringBuilder();

            // Records every phrase of 1 to maxTermsInWord consecutive words. Example: "a b c" with
            // 2 gives "a", "a b", "b", "b c" and "c".
            for (int i = 0; i < words.Length; i++)
            {
                //Start at the ith word and 
                //push until the maxtermsInWord is reached
                //or the end of the words is reached
                sb.Length = 0;
                for (int j = i; j < words.Length &&
                    j < (i + maxTermsInWord); j++)
                {
                    if (sb.Length > 0)
                        sb.Append(TextParser.SingleSpace);

                    sb.Append(words[j]);

                    //Add each word into the dictionary preventing dupes
                    d[sb.ToString()] = 1;
                }
            }

            //For each word in words, check for contains key.
            for (int j = 0; j < wordsToFind.Length; j++)
            {
                // Results keep the order of wordsToFind and use the caller's original spelling. A
                // word listed twice appears twice.
                if (d.ContainsKey(GlobalStringComparer.Instance.Normalize(wordsToFind[j])))
                    list.Add(wordsToFind[j]);
            }

            return list;
        }

        #region Properties

        /// <summary>
        /// The live list, cleared and refilled by each Process call.
        /// </summary>
        public List<Word> Words
        {
            get { return words; }
        }

        public string Text
        {
            get { return text; }
        }

        public bool Modified
        {
            get { return modified; }
        }

        public bool RemoveNoise
        {
            get { return removeNoise; }
            set { removeNoise = value; }
        }

        public bool AdvancePastTerm
        {
            get { return advancedPastTerm; }
            set { advancedPastTerm = value; }
        }

        public int ScanLength
        {
            get { return scanLength; }
            set
            {
                if (value <= 0)
                    throw new ArgumentOutOfRangeException("Scan length of " + value + " is not valid");
                scanLength = value;
            }
        }

        public ProcessTermDelegate ProcessTermMethod
        {
            get { return processTermMethod; }
            set { processTermMethod = value; }
        }

        public ModifyTermDelegate ModifyTermMethod
        {
            get { return modifyTermMethod; }
            set { modifyTermMethod = value; }
        }

        public TextBuffer TextBuffer
        {
            get { return wordBuffer; }
        }

        #endregion
    }
}
