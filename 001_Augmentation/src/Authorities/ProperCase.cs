using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Augmentation.Shared.Utility;
namespace Augmentation.Authorities
{
	/// <summary>
	/// Proper cases strings! Or at least a good try.
	/// Can be used in conjunction with an override list of casings.
	/// </summary>
	public class ProperCase : IDisposable
	{
		/// <summary>
		/// Keyed case-insensitively by word; the value pairs the word as written in the file with
		/// its force flag.
		/// </summary>
		private Dictionary<string, KeyValuePair<string, bool>> casingDictionary;
		private Dictionary<string, string> prefixDictionary;
		private TextBuffer buffer = new TextBuffer();
		private bool doNotChangeVariedCaseStrings;
		/// <summary>
		/// Loads prefixes used by certain cultures.
		/// For example the Scottish "Mc" or "M'" or Irish "Mac".
		/// </summary>
		private void LoadPrefixDictionary()
		{
			prefixDictionary = new Dictionary<string, string>(5, StringComparer.OrdinalIgnoreCase);
			prefixDictionary.Add("mc", "Mc");
			prefixDictionary.Add("mac", "Mac");
			prefixDictionary.Add("o'", "O'");
			prefixDictionary.Add("d'", "D'");
			prefixDictionary.Add("l'", "L'");
		}
		/// <summary>
		/// Looks in the casing dictionary for the corresponding string casing.
		/// </summary>
		/// <param name="word">Word to search for casing of.</param>
		/// <returns>Casing word found in the casing dictionary, otherwise null if not found.</returns>
		private string CheckForCasingOverride(string word)
		{
			KeyValuePair<string, bool> entry;
			// Both branches hand back the stored spelling as read, so the casing in the file is
			// what gets written.
			if (casingDictionary.TryGetValue(word, out entry))
			{
				if (entry.Value)
				{
					// the word is to be forced
					return word;
				}
				return entry.Key;
			}
			return null;
		}
		/// <summary>
		/// Attempts to proper case the given string.
		/// </summary>
		/// <param name="word">Word to proper case.</param>
		/// <param name="casingType">Type of text.</param>
		/// <returns>True if the word still needs to be proper cased, false if it was already appended because its case was overriden by a casing dictionary or specialized prefix.</returns>
		private bool ProperCaseWord(string word, CasingType casingType)
		{
			//
			// first check to see if there is a case override from the casing dictionary
			//
			var updatedWord = CheckForCasingOverride(word);
			// An override is used only when its length equals the input word's length, so the
			// casing applies letter for letter.
			if (updatedWord != null && updatedWord.Length == word.Length)
			{
				buffer.Append(updatedWord);
				return false;
			}
			// if disabled then just use the string as-is in the hopes that there are
			// proper cased characters to reference
			if (doNotChangeVariedCaseStrings && IsMixedCase(word))
			{
				buffer.Append(word);
				return false;
			}
			// Words that start with a digit, such as "3RD", are lower-cased as a whole, giving
			// "3rd".
			if (char.IsDigit(word[0]))
			{
				buffer.Append(word.ToLowerInvariant());
				return false;
			}
			if (word.Length == 1)
			{
				buffer.Append(word.ToUpperInvariant());
				return false;
			}
			// some prefixes cause words in the dictionary where they will never occur
			// specifialized prefixes need to be expanded
			if (word.Length > 4)
			{
				string prefixFixupWord;
				var prefix = word.Substring(0, 2);
				// The two-letter prefixes are tried first, then "mac"; "macdonald" becomes "Mac" +
				// "D" + "onald".
				if (prefixDictionary.TryGetValue(prefix, out prefixFixupWord) ||
					prefixDictionary.TryGetValue(word.Substring(0, 3), out prefixFixupWord))
				{
					buffer.Append(prefixFixupWord);
					// This is the letter right after the prefix; the word is known to be longer
					// than the prefix, so the index is in range.
					buffer.Append(char.ToUpperInvariant(word[prefixFixupWord.Length]));
					buffer.Append(word.Substring(prefixFixupWord.Length + 1).ToLowerInvariant());
					return false;
				}
			}
			return true;
		}
		private bool IsMixedCase(string text)
		{
			bool retValue = false;
			int lowerCaseCount = 0;
			int upperCaseCount = 0;
			foreach (var ch in text)
			{
				// Characters that are neither upper nor lower case, such as digits and
				// punctuation, do not count either way.
				if (char.IsUpper(ch))
				{
					upperCaseCount++;
				}
				else if (char.IsLower(ch))
				{
					lowerCaseCount++;
				}
				// early exit
				if (lowerCaseCount > 0 && upperCaseCount > 0)
				{
					retValue = true;
					break;
				}
			}
			return retValue;
		}
		private void InitializeFromStream(Stream stream)
		{
			casingDictionary = new Dictionary<string, KeyValuePair<string, bool>>(StringComparer.InvariantCultureIgnoreCase);
			string[] parts;
			string line, word;
			bool forceCasing;
			using (var reader = new StreamReader(stream, Encoding.UTF8))
			while ((line = reader.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 ||
					line.StartsWith("//", StringComparison.Ordinal) ||
					line.StartsWith(";", StringComparison.Ordinal))
				{
					continue;
				}
				parts = line.Split('\t');
				word = parts[0];
				// Each data line must be "word<TAB>True|False"; a line without a tab, a bad flag
				// or a duplicate word throws and stops loading.
				forceCasing = bool.Parse(parts[1]);
				casingDictionary.Add(word, new KeyValuePair<string, bool>(word, forceCasing));
			}
			LoadPrefixDictionary();
		}
		/// <summary>
		/// Default casing. This may be enhanced in the future.
		/// </summary>
		public ProperCase()
		{
			var stream = new MemoryStream(Properties.Resources.ProperCasedWords_en);
			InitializeFromStream(stream);
		}
		public ProperCase(string fileName)
		{
			var stream = File.OpenRead(fileName);
			InitializeFromStream(stream);
		}
		public void Dispose()
		{
			casingDictionary = null;
			prefixDictionary = null;
			buffer = null;
		}
		/// <summary>
		/// Fixes up the capitalization for the given text.
		/// </summary>
		/// <param name="text">Text to case properly.</param>
		public string ProperCaseText(string text, CasingType casingType)
		{
			if (string.IsNullOrEmpty(text))
			{
				return string.Empty;
			}
			buffer.Clear();
			string word = null;
			int wordStart = 0;
			int wordEnd = 0;
			int last = text.Length - 1;
			char ch;
			bool wordTerminated = false;
			bool removeLastCharacter = false;
			for (int i = 0; i != text.Length; i++)
			{
				ch = text[i];
				if (i == last)
				{
					wordTerminated = true;
				}
				// An apostrophe always counts as a word character, so "o'neil" stays one word and
				// can match the "o'" prefix.
				var isWordCharacter = !TextParser.IsNoise(ch) && !TextParser.IsWordBreak(ch) || ch == '\'';
				if (isWordCharacter)
				{
					wordEnd = i + 1;
				}
				if (!isWordCharacter || wordTerminated)
				{
					// A break character with no word before it, or a trailing break character, is
					// copied straight through: whitespace as is, others upper-cased.
					if (!wordTerminated && i == wordStart ||
						wordTerminated && !removeLastCharacter)
					{
						if (char.IsWhiteSpace(ch))
						{
							buffer.Append(ch);
						}
						else
						{
							buffer.Append(char.ToUpperInvariant(ch));
						}
						wordStart++;
						continue;
					}
					// Marks that the word reaching the end of the text has been written, so the
					// final character is not appended a second time.
					removeLastCharacter = false;
					word = text.Substring(wordStart, wordEnd - wordStart);
					wordStart = i + 1;
					// check the word for casing
					if (ProperCaseWord(word, casingType) && word.Length > 0)
					{
						buffer.Append(char.ToUpperInvariant(word[0]));
						for (int j = 1; j < word.Length; j++)
						{
							buffer.Append(char.ToLowerInvariant(word[j]));
						}
					}
					// add the character that ended the word
					if (!isWordCharacter)
					{
						buffer.Append(ch);
					}
				}
				else
				{
					removeLastCharacter = true;
				}
			}
			return buffer.Text;
		}
		/// <summary>
		/// By default proper casing will attempt to normalize
		/// strings that are mixed case, for example PNeumonia becomes Pneumonia.
		/// Setting this to true will not attempt to fix mixed case strings, for example
		/// PNeumonia will stay PNeumonia.
		/// The assumption is that strings with proper cased characters are actually intentioned
		/// to be proper cased.
		/// </summary>
		public bool DoNotChangeVariedCaseStrings
		{
			get { return doNotChangeVariedCaseStrings; }
			set { doNotChangeVariedCaseStrings = value; }
		}
	}
}
