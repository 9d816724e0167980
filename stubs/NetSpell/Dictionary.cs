// Stand-in for NetSpell's word dictionary (NetSpell.SpellChecker.Dictionary.WordDictionary): the
// words of DictionaryFile in DictionaryFolder (one word a line, "word/affixes" and "[section]"
// lines allowed), or a small built-in English word list when that file is not there.
using System;
using System.Collections.Generic;
using System.IO;

namespace NetSpell.SpellChecker.Dictionary
{
    public class WordDictionary
    {
        private static readonly string[] BuiltInWords = (
            "a about after again all also an and any are as at be because been before born but by can child children could " +
            "daughter day did died do family father for from had has have he her him his how i if in into is it its " +
            "just know lived made married may me more most mother my new no not note notes now of on one only or other our " +
            "out over people person said see she so some son than that the their them then there these they this time to " +
            "two up us was we were what when where which who will with would year years you your").Split(' ');

        private HashSet<string> _words;
        private string _dictionaryFile = "en-US.dic";
        private string _dictionaryFolder = "";

        public string DictionaryFile
        {
            get { return _dictionaryFile; }
            set { _dictionaryFile = value; _words = null; }
        }

        public string DictionaryFolder
        {
            get { return _dictionaryFolder; }
            set { _dictionaryFolder = value; _words = null; }
        }

        /// <summary>Whether the word (or its lower-case form) is in the dictionary.</summary>
        public bool Contains(string word)
        {
            if (_words == null)
                Load();
            return _words.Contains(word) || _words.Contains(word.ToLowerInvariant());
        }

        private void Load()
        {
            _words = new HashSet<string>(StringComparer.Ordinal);
            string folder = (_dictionaryFolder ?? "").Replace('\\', Path.DirectorySeparatorChar);
            string path = Path.Combine(folder, _dictionaryFile ?? "");
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    string word = line.Trim();
                    if (word.Length == 0 || word.StartsWith("["))
                        continue;
                    int slash = word.IndexOf('/');
                    _words.Add(slash >= 0 ? word.Substring(0, slash) : word);
                }
            }
            else
            {
                _words.UnionWith(BuiltInWords);
            }
        }
    }
}
