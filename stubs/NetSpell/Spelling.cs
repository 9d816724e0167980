// Stand-in for NetSpell's spell checker (NetSpell.SpellChecker.Spelling and its event arguments):
// splits Text into words, tests them against the WordDictionary, and for each misspelled word from
// WordIndex on shows the suggestion form, whose Replace, Delete and Ignore raise ReplacedWord,
// DeletedWord and go on; EndOfText is raised when no misspelled word is left.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using NetSpell.SpellChecker.Dictionary;
using NetSpell.SpellChecker.Forms;

namespace NetSpell.SpellChecker
{
    public class SpellingEventArgs : EventArgs
    {
        public SpellingEventArgs(string word, int wordIndex, int textIndex)
        {
            Word = word;
            WordIndex = wordIndex;
            TextIndex = textIndex;
        }

        public string Word { get; }
        public int WordIndex { get; }
        /// <summary>Position of the word in Text.</summary>
        public int TextIndex { get; }
    }

    public class ReplaceWordEventArgs : SpellingEventArgs
    {
        public ReplaceWordEventArgs(string replacementWord, SpellingEventArgs e)
            : base(e.Word, e.WordIndex, e.TextIndex)
        {
            ReplacementWord = replacementWord;
        }

        public string ReplacementWord { get; }
    }

    public class Spelling
    {
        public delegate void DeletedWordEventHandler(object sender, SpellingEventArgs e);
        public delegate void EndOfTextEventHandler(object sender, EventArgs e);
        public delegate void ReplacedWordEventHandler(object sender, ReplaceWordEventArgs e);

        public event DeletedWordEventHandler DeletedWord;
        public event EndOfTextEventHandler EndOfText;
        public event ReplacedWordEventHandler ReplacedWord;

        private static readonly Regex WordRegex = new Regex(@"\b[\w']+\b");
        private string _text = "";
        private MatchCollection _words;
        private SuggestionForm _suggestionForm;

        public WordDictionary Dictionary { get; set; } = new WordDictionary();
        public List<string> IgnoreList { get; } = new List<string>();
        public bool IgnoreAllCapsWords { get; set; } = true;
        public bool IgnoreWordsWithDigits { get; set; } = false;
        public int WordIndex { get; set; }

        public string Text
        {
            get { return _text; }
            set { _text = value ?? ""; _words = WordRegex.Matches(_text); WordIndex = 0; }
        }

        public int WordCount
        {
            get { return _words == null ? 0 : _words.Count; }
        }

        public string CurrentWord
        {
            get { return WordCount == 0 ? "" : _words[Math.Min(WordIndex, WordCount - 1)].Value; }
        }

        public SuggestionForm SuggestionForm
        {
            get { return _suggestionForm ?? (_suggestionForm = new SuggestionForm(this)); }
        }

        /// <summary>Resets the word position and the per-check state.</summary>
        public void InitializeOptions()
        {
            WordIndex = 0;
        }

        /// <summary>Whether the word is spelled right (or is one the options and ignore list skip).</summary>
        public bool TestWord(string word)
        {
            if (string.IsNullOrEmpty(word) || IgnoreList.Contains(word))
                return true;
            if (IgnoreAllCapsWords && word.ToUpperInvariant() == word && Regex.IsMatch(word, "[A-Z]"))
                return true;
            if (IgnoreWordsWithDigits && Regex.IsMatch(word, @"\d"))
                return true;
            return Dictionary.Contains(word);
        }

        /// <summary>
        /// Moves to the next misspelled word from WordIndex and shows it in the suggestion form;
        /// raises EndOfText when there is none.
        /// </summary>
        public bool SpellCheck()
        {
            for (; WordIndex < WordCount; WordIndex++)
            {
                if (!TestWord(CurrentWord))
                {
                    SuggestionForm.ShowWord(CurrentWord);
                    return false;
                }
            }
            SuggestionForm.Hide();
            EndOfText?.Invoke(this, EventArgs.Empty);
            return true;
        }

        private SpellingEventArgs CurrentArgs()
        {
            Match m = _words[WordIndex];
            return new SpellingEventArgs(m.Value, WordIndex, m.Index);
        }

        /// <summary>Replaces the current word in Text, raises ReplacedWord and checks on.</summary>
        public void ReplaceWord(string replacementWord)
        {
            SpellingEventArgs e = CurrentArgs();
            int next = WordIndex + 1;
            _text = _text.Substring(0, e.TextIndex) + replacementWord + _text.Substring(e.TextIndex + e.Word.Length);
            _words = WordRegex.Matches(_text);
            ReplacedWord?.Invoke(this, new ReplaceWordEventArgs(replacementWord, e));
            WordIndex = next + WordRegex.Matches(replacementWord).Count - 1;
            SpellCheck();
        }

        /// <summary>Removes the current word from Text, raises DeletedWord and checks on.</summary>
        public void DeleteWord()
        {
            SpellingEventArgs e = CurrentArgs();
            _text = _text.Remove(e.TextIndex, e.Word.Length);
            _words = WordRegex.Matches(_text);
            DeletedWord?.Invoke(this, e);
            SpellCheck();
        }

        /// <summary>Skips the current word; with all set, every later copy of it too.</summary>
        public void IgnoreWord(bool all)
        {
            if (all)
                IgnoreList.Add(CurrentWord);
            WordIndex++;
            SpellCheck();
        }
    }
}
