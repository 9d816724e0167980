/*
 * Loads an XML description of date cultures from a file or stream and creates one
 * DateAuthorityCulture for each "culture" element at any depth. It then picks a primary culture
 * that matches the requested CultureInfo. The stream constructor disposes the stream it receives
 * once loading ends. SetPrimaryCulture can be called again later to switch cultures, and it
 * validates and compiles the chosen culture's date format before storing it.
 */
using System;
using System.Xml;
using System.Globalization;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Augmentation.Authorities.DateAuthority
{
	public class DateAuthority
	{
		public const String DateAuthorityTag = "date_authority";

		private List<DateAuthorityCulture> cultures;
		private DateAuthorityCulture primaryCulture;

		public DateAuthority(CultureInfo culture, String fileName)
			: this(culture, File.OpenRead(fileName)) //Exceptions are passed outside
		{

		}

		public DateAuthority(CultureInfo culture, Stream dateAuthorityXml)
		{
			using (Stream stream = dateAuthorityXml)
			{
				XmlDocument document = new XmlDocument();
				// With no resolver, Load does not fetch external DTDs or entities.
				document.XmlResolver = null;
				cultures = new List<DateAuthorityCulture>();

				document.Load(dateAuthorityXml);
				XmlNodeList nodeCultures = document.SelectNodes(String.Format("//{0}", "culture"));
				for (Int32 index = 0; index < nodeCultures.Count; index++)
					cultures.Add(new DateAuthorityCulture(nodeCultures[index]));
				this.SetPrimaryCulture(culture);
				if (primaryCulture == null)
					throw new InvalidDataException(String.Format("Unable to find culture {0} in date authority xml", culture.Name));
			}
		}

		public void SetPrimaryCulture(CultureInfo culture)
		{
			DateAuthorityCulture existing = null;
			// The exact match compares each culture Id to culture.Name ignoring case, for example
			// "en-US". When several cultures match, the last one wins.
			for (Int32 index = 0; index < cultures.Count; index++)
				if (String.Compare(cultures[index].Id, culture.Name, true) == 0)
				{
					existing = cultures[index];
				}
			if (existing == null)
			{
				DateAuthorityCulture twoLetters = null;
				// As a fallback, the two-letter language is matched, so a request for "en-GB" can
				// pick a lone "en-US" entry. Two cultures sharing that language raise
				// ArgumentException.
				for (Int32 index = 0; index < cultures.Count; index++)
				{
					if (cultures[index].Culture.TwoLetterISOLanguageName == culture.TwoLetterISOLanguageName)
					{
						if (twoLetters != null)
							throw new ArgumentException("Culture " + culture.TwoLetterISOLanguageName + " is ambiguous in the date authority");
						existing = twoLetters = cultures[index];
					}
				}
			}
			if (existing == null)
				throw new InvalidOperationException("No compatible culture was found for culture " + culture.Name);
			primaryCulture = existing;
			primaryCulture.Validate();
			primaryCulture.CompileDateFormat(culture);
		}

		public DateAuthorityCulture PrimaryCulture
		{
			get { return primaryCulture; }
		}

		public ReadOnlyCollection<DateAuthorityCulture> Cultures
		{
			get { return cultures.AsReadOnly(); }
		}
	}
}
