using System;
using System.Collections.Generic;
using System.Text;

namespace FTM.Import
{
	/// <summary>
	/// Reading helpers for GEDCOM files.
	/// </summary>
	internal static class GedcomParser
	{
		/// <summary>
		/// The ANSEL character set (ANSI Z39.47) a GEDCOM 5.5 header names with "1 CHAR ANSEL".
		/// Bytes below 0x80 are ASCII; 0xA1-0xCF are special letters and signs; 0xE0-0xFE are
		/// combining marks, which ANSEL puts before the letter they go on and Unicode after it, so
		/// they are held back until the letter comes and the result is composed (NFC). Only
		/// reading is supported.
		/// </summary>
		internal class AnselEncoding : Encoding
		{
			static readonly Dictionary<byte, char> s_chars = new Dictionary<byte, char>
			{
				{ 0xA1, '\u0141' }, { 0xA2, '\u00D8' }, { 0xA3, '\u0110' }, { 0xA4, '\u00DE' }, { 0xA5, '\u00C6' },
				{ 0xA6, '\u0152' }, { 0xA7, '\u02B9' }, { 0xA8, '\u00B7' }, { 0xA9, '\u266D' }, { 0xAA, '\u00AE' },
				{ 0xAB, '\u00B1' }, { 0xAC, '\u01A0' }, { 0xAD, '\u01AF' }, { 0xAE, '\u02BC' }, { 0xB0, '\u02BB' },
				{ 0xB1, '\u0142' }, { 0xB2, '\u00F8' }, { 0xB3, '\u0111' }, { 0xB4, '\u00FE' }, { 0xB5, '\u00E6' },
				{ 0xB6, '\u0153' }, { 0xB7, '\u02BA' }, { 0xB8, '\u0131' }, { 0xB9, '\u00A3' }, { 0xBA, '\u00F0' },
				{ 0xBC, '\u01A1' }, { 0xBD, '\u01B0' }, { 0xBE, '\u25A1' }, { 0xBF, '\u25A0' }, { 0xC0, '\u00B0' },
				{ 0xC1, '\u2113' }, { 0xC2, '\u2117' }, { 0xC3, '\u00A9' }, { 0xC4, '\u266F' }, { 0xC5, '\u00BF' },
				{ 0xC6, '\u00A1' }, { 0xCF, '\u00DF' },
				{ 0xE0, '\u0309' }, { 0xE1, '\u0300' }, { 0xE2, '\u0301' }, { 0xE3, '\u0302' }, { 0xE4, '\u0303' },
				{ 0xE5, '\u0304' }, { 0xE6, '\u0306' }, { 0xE7, '\u0307' }, { 0xE8, '\u0308' }, { 0xE9, '\u030C' },
				{ 0xEA, '\u030A' }, { 0xEB, '\uFE20' }, { 0xEC, '\uFE21' }, { 0xED, '\u0315' }, { 0xEE, '\u030B' },
				{ 0xEF, '\u0310' }, { 0xF0, '\u0327' }, { 0xF1, '\u0328' }, { 0xF2, '\u0323' }, { 0xF3, '\u0324' },
				{ 0xF4, '\u0325' }, { 0xF5, '\u0333' }, { 0xF6, '\u0332' }, { 0xF7, '\u0326' }, { 0xF8, '\u031C' },
				{ 0xF9, '\u032E' }, { 0xFA, '\uFE22' }, { 0xFB, '\uFE23' }, { 0xFE, '\u0313' },
			};

			public override string EncodingName { get { return "ANSEL"; } }

			// Marks still waiting for their letter are kept in 'pending' between calls of a decoder.
			static string Decode(byte[] bytes, int index, int count, List<char> pending, bool flush)
			{
				StringBuilder sb = new StringBuilder(count);
				for (int i = index; i < index + count; i++)
				{
					byte b = bytes[i];
					char ch;
					if (b < 0x80)
						ch = (char)b;
					else if (!s_chars.TryGetValue(b, out ch))
						ch = '\uFFFD';
					if (b >= 0xE0 && ch != '\uFFFD')
					{
						pending.Add(ch);
						continue;
					}
					sb.Append(ch);
					sb.Append(pending.ToArray());
					pending.Clear();
				}
				if (flush)
				{
					sb.Append(pending.ToArray());
					pending.Clear();
				}
				return sb.ToString().Normalize(NormalizationForm.FormC);
			}

			public override int GetCharCount(byte[] bytes, int index, int count)
			{
				return Decode(bytes, index, count, new List<char>(), true).Length;
			}

			public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
			{
				string s = Decode(bytes, byteIndex, byteCount, new List<char>(), true);
				s.CopyTo(0, chars, charIndex, s.Length);
				return s.Length;
			}

			public override int GetMaxCharCount(int byteCount)
			{
				return byteCount;
			}

			public override Decoder GetDecoder()
			{
				return new AnselDecoder();
			}

			public override int GetByteCount(char[] chars, int index, int count)
			{
				throw new NotSupportedException("ANSEL is only read.");
			}

			public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
			{
				throw new NotSupportedException("ANSEL is only read.");
			}

			public override int GetMaxByteCount(int charCount)
			{
				return charCount * 3;
			}

			class AnselDecoder : Decoder
			{
				readonly List<char> _pending = new List<char>();

				public override int GetCharCount(byte[] bytes, int index, int count)
				{
					return Decode(bytes, index, count, new List<char>(_pending), false).Length;
				}

				public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
				{
					string s = Decode(bytes, byteIndex, byteCount, _pending, false);
					s.CopyTo(0, chars, charIndex, s.Length);
					return s.Length;
				}
			}
		}
	}
}
