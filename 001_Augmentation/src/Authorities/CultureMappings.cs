using System;
using System.Collections.Generic;
using System.Globalization;
namespace Augmentation.Authorities
{
	/// <summary>
	/// Maps supported languages to one-byte ids; the ids are fixed values and changing one would
	/// mismatch any ids already stored elsewhere.
	/// </summary>
	public static class CultureMappings
	{
		public const string CultureNameEnglish = "en";
		public const string CultureNameGerman = "de";
		public const string CultureNameItalian = "it";
		public const string CultureNameFrench = "fr";
		public const string CultureNameSpanish = "es";
		public const string CultureNameSwedish = "sv";
		public const string CultureNameChineseSimplified = "zh-chs";
		public const string CultureNameHebrew = "he";
		public const string CultureNameDutch = "nl";
		public const byte CultureIdEnglish = 0;
		public const byte CultureIdGerman = 1;
		public const byte CultureIdItalian = 2;
		public const byte CultureIdFrench = 3;
		public const byte CultureIdSpanish = 4;
		public const byte CultureIdSwedish = 5;
		public const byte CultureIdChineseSimplified = 6;
		public const byte CultureIdHebrew = 7;
		public const byte CultureIdDutch = 8;
		/// <summary>
		/// Creates a CultureInfo object given the culture ID.
		/// </summary>
		/// <param name="id">ID of the culture to get.</param>
		/// <returns>CultureInfo object.</returns>
		/// <exception cref="ArgumentException">Invalid culture ID supplied.</exception>
		public static CultureInfo GetCultureById(byte id)
		{
			// Each call returns a new CultureInfo; every id outside 0 to 8 throws.
			switch (id)
			{
				case CultureIdEnglish:
					return new CultureInfo(CultureNameEnglish);
				case CultureIdGerman:
					return new CultureInfo(CultureNameGerman);
				case CultureIdItalian:
					return new CultureInfo(CultureNameItalian);
				case CultureIdFrench:
					return new CultureInfo(CultureNameFrench);
				case CultureIdSpanish:
					return new CultureInfo(CultureNameSpanish);
				case CultureIdSwedish:
					return new CultureInfo(CultureNameSwedish);
				case CultureIdChineseSimplified:
					return new CultureInfo(CultureNameChineseSimplified);
				case CultureIdHebrew:
					return new CultureInfo(CultureNameHebrew);
				case CultureIdDutch:
					return new CultureInfo(CultureNameDutch);
				default:
					throw new ArgumentException("Invalid culture id " + id);
			}
		}
		/// <summary>
		/// Gets the culture ID assigned to the given culture.
		/// Neutral cultures are recursed up their parent heirarchy to find
		/// a valid culture mapping.
		/// </summary>
		/// <param name="culture">Culture to get assigned ID for.</param>
		/// <returns>Culture ID assigned to culture.</returns>
		public static byte GetCultureIdByName(CultureInfo culture)
		{
			// Names are compared lower-cased, so "zh-CHS" matches "zh-chs". A specific culture
			// such as "de-AT" finds no match and falls through to its parent "de".
			switch (culture.Name.ToLower())
			{
				case CultureNameEnglish:
					return CultureIdEnglish;
				case CultureNameGerman:
					return CultureIdGerman;
				case CultureNameItalian:
					return CultureIdItalian;
				case CultureNameFrench:
					return CultureIdFrench;
				case CultureNameSpanish:
					return CultureIdSpanish;
				case CultureNameSwedish:
					return CultureIdSwedish;
				case CultureNameChineseSimplified:
					return CultureIdChineseSimplified;
				case CultureNameHebrew:
					return CultureIdHebrew;
				case CultureNameDutch:
					return CultureIdDutch;
				default:
					// The invariant culture is its own parent, so the walk up the parents
					// stops once a culture's parent has the same name as the culture.
					if (culture.Parent != null && culture.Parent.Name != culture.Name)
					{
						return GetCultureIdByName(culture.Parent);
					}
					break;
			}
			throw new ArgumentException("No culture id exists for culture " + culture.Name);
		}
		/// <summary>
		/// Gets all cultures that are configured.
		/// </summary>
		public static List<KeyValuePair<CultureInfo, byte>> GetCultures()
		{
			// The order here follows the ids 0 to 8; every call builds new CultureInfo objects.
			return new List<KeyValuePair<CultureInfo, byte>>
			{
				new KeyValuePair<CultureInfo, byte>(new CultureInfo(CultureNameEnglish), CultureIdEnglish),
				new KeyValuePair<CultureInfo, byte>(new CultureInfo(CultureNameGerman), CultureIdGerman),
				new KeyValuePair<CultureInfo, byte>(new CultureInfo(CultureNameItalian), CultureIdItalian),
				new KeyValuePair<CultureInfo, byte>(new CultureInfo(CultureNameFrench), CultureIdFrench),
				new KeyValuePair<CultureInfo, byte>(new CultureInfo(CultureNameSpanish), CultureIdSpanish),
				new KeyValuePair<CultureInfo, byte>(new CultureInfo(CultureNameSwedish), CultureIdSwedish),
				new KeyValuePair<CultureInfo, byte>(new CultureInfo(CultureNameChineseSimplified), CultureIdChineseSimplified),
				new KeyValuePair<CultureInfo, byte>(new CultureInfo(CultureNameHebrew), CultureIdHebrew),
				new KeyValuePair<CultureInfo, byte>(new CultureInfo(CultureNameDutch), CultureIdDutch),
			};
		}
	}
}
