/*
 * Finds words and multi-word phrases in text that have lookup entries of the requested types. It
 * uses TextParser's scan, with up to 10 words per phrase, and a per-term callback. Parse clears
 * and returns the same list instance on every call, so a caller that keeps results must copy them
 * first.
 */
using System;
using System.Collections.Generic;
using Augmentation.Shared.Utility;

namespace Augmentation.Authorities.FeatureAuthority
{
    public class HighValueParser : TextParser
    {
        List<KeyValuePair<Word, HighValueItem>> items = new List<KeyValuePair<Word, HighValueItem>>();

        HighValueType[] types;
        IHighValueLookup dictionary;

        /// <summary>
        /// For each requested type, in the caller's order, adds the first item of that type stored
        /// under the term. It returns true if any was added, which stops shorter phrases from the
        /// same start word being tried.
        /// </summary>
        private bool ProcessTerm(Word word)
        {
            bool found = false;

            HighValueData data = dictionary.FindHighValueData(word.Text);
            if (data != null)
            {
                foreach (HighValueType type in types)
                {
                    foreach (HighValueItem item in data.Items)
                    {
                        if (item.Type == type)
                        {
                            items.Add(new KeyValuePair<Word, HighValueItem>(word, item));
                            found = true;
                            break;
                        }
                    }
                }
            }
            return found;
        }

        #region Constructors

        public HighValueParser() :
            base(10)
        {
            dictionary = HighValueMemoryDictionary.Instance;
        }

        public HighValueParser(IHighValueLookup dictionary) :
            base(10)
        {
            this.dictionary = dictionary;
            // With advancing off, words inside a matched phrase still start their own searches.
            // The parameterless constructor leaves advancing on.
            this.AdvancePastTerm = false; //Must search all possible terms
        }

        #endregion

        #region Methods

        /// <summary>
        /// ProcessTerm reads types during Process, so both the callback and the types are set
        /// before it runs. An empty types array lets no term match.
        /// </summary>
        public List<KeyValuePair<Word, HighValueItem>> Parse(string text, params HighValueType[] types)
        {
            items.Clear();
            ProcessTermMethod = ProcessTerm;
            this.types = types;
            Process(text);

            return items;
        }

        #endregion
    }
}
