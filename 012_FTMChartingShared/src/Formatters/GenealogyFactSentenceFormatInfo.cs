using System;
using FTM.Charting.Shared.Utilities;
using FTM.Data;
using FTM.Shared;
using FTM.Shared.PersonFormatUtilities;
using TaldaTor.Shared.Interfaces;

namespace FTM.Charting.Shared.Formatters
{
	#region Fact Sentence Formatter base class
	/// <summary>
	/// A major component of the FactSentenceFormatter class.
	/// Uses ICitationStringGenerator, IParentageStringGenerator, IPaternalLineGenerator, and NameStringGenerator utilities.
	/// </summary>
	public abstract class GenealogyFactSentenceFormatInfo : CustomFactSentenceFormatInfo
	{
		#region ctor
		/// <summary>
		/// Closed base constructor.
		/// </summary>
		protected GenealogyFactSentenceFormatInfo()
		{
		}
		#endregion ctor

		#region PaternalLineGenerator Property (read-write)
		/// <summary>
		/// Gets or sets the paternal line generator.
		/// </summary>
		/// <value>The paternal line generator.</value>
		public IPaternalLineGenerator PaternalLineGenerator { get; set; }
		#endregion PaternalLineGenerator Property (read-write)

		#region NameStringGenerator Property (read-write)
		/// <summary>
		/// Gets or sets the name string generator.
		/// </summary>
		/// <value>The name string generator.</value>
		public NameStringGenerator NameStringGenerator { get; set; }
		#endregion NameStringGenerator Property (read-write)

		#region ParentageStringGenerator Property (read-write)
		/// <summary>
		/// Gets or sets the parentage generator.
		/// </summary>
		/// <value>The parentage generator.</value>
		public IParentageStringGenerator ParentageStringGenerator { get; set; }
		#endregion ParentageStringGenerator Property (read-write)

		#region CitationStringGenerator Property (read-write)
		/// <summary>
		/// Get or sets the citation string generator.
		/// </summary>
		/// <value>The citation string generator.</value>
		public ICitationStringGenerator CitationStringGenerator { get; set; }
		#endregion CitationStringGenerator Property (read-write)

		#region GetFormattedPerson Methods

		/// <summary>
		/// Gets the formatted person.
		/// </summary>
		/// <param name="fact">The fact.</param>
		/// <param name="rootPerson">The root person.</param>
		/// <param name="tokenIndex">Index of the token.</param>
		/// <param name="result">The result.</param>
		/// <param name="options">The options.</param>
		protected sealed override void GetFormattedPerson(IFact fact, IPerson rootPerson, int tokenIndex, IInlinedTextProcessor result, FormatOptions options)
		{
			// Stays true unless a derived FormatPersonName reports that it wrote the name, so the
			// base text is the fallback.
			bool defaultProcessing = true;

			// Name replacement applies only to non-possessive tokens; possessive output always
			// comes from the base.
			if ((options & FormatOptions.Possessive) == 0)
			{
				IOwned ownedFact = fact as IOwned;

				if (ownedFact != null)
				{
					IPerson person = ownedFact.Owner as IPerson;

					if (person != null && NameStringGenerator != null)
					{
						// FormatPersonName returns true once it has added chunks, so base
						// formatting is skipped and the name does not appear twice.
						defaultProcessing = !FormatPersonName(person, result, options);
					}
				}
			}

			if (defaultProcessing)
			{
				base.GetFormattedPerson(fact, rootPerson, tokenIndex, result, options);
			}
		}

		/// <summary>
		/// Formats the person name.
		/// </summary>
		/// <param name="person">The person.</param>
		/// <param name="result">The result.</param>
		/// <param name="options">The options.</param>
		/// <returns></returns>
		public abstract bool FormatPersonName(IPerson person, IInlinedTextProcessor result, FormatOptions options);

		#endregion GetFormattedPerson Methods

		#region InnerFormat Method
		/// <summary>
		/// Processes a sequence of character tokens. This method Processes the following formatters:
		/// <ul>
		/// <li>{0}, {1} ... {n} Fact formatters</li>
		/// <li>{n, "" }, {n, "D" } Date formatters</li>
		/// <li>{n, "B" } Brackets formatter</li>
		/// <li>{n + extras} Supports custom "extras" named parameter anywhere between the index and the closing mustache</li>
		/// <li>{&, &" } Ampersand formatters</li>
		/// <li>{"\t" } Tab formatter</li>
		/// </ul>
		/// </summary>
		/// <param name="format">A character string to format.</param>
		/// <param name="arg">Argument object.</param>
		/// <param name="formatProvider">Format provider.</param>
		/// <returns>A formatted character string.</returns>
		protected override string InnerFormat(string format, object arg, IFormatProvider formatProvider)
		{
			// The base formats first; the citation is then spliced into that string using the
			// positions the base recorded in FormattedElements.
			var result = base.InnerFormat(format, arg, formatProvider);

			if (CitationStringGenerator != null)
			{
				var element = new FormattedElementTypeInfo();
				// Starting at -1 means any element with StartIndex 0 or more can win, and -1
				// afterwards means nothing qualified.
				element.StartIndex = -1;

				// Picks the formatted (non-static, non-full-string) element with the largest
				// StartIndex, so the citation lands right after the last formatted value.
				foreach (var current in FormattedElements)
				{
					if (current.FormattedElementType != FormattedElementType.StaticString &&
						current.FormattedElementType != FormattedElementType.FullString &&
						current.StartIndex > element.StartIndex)
					{
						element = current;
					}
				}

				//add citation string
				if (element.StartIndex != -1)
				{
					// arg must be an IFact here; the direct cast throws for anything else.
					if (!((IFact)arg).IsPrivate)
					{
						result = result.Insert(element.StartIndex + element.Length, CitationStringGenerator.GetCitationString(arg as ICitationContainer));
					}
					else
					{
						// A private fact's text is replaced, so the citation follows the first
						// occurrence of the private marker instead; if the marker is absent, no
						// citation is added.
						int privateIndex = result.IndexOf(_privateFormattedString);

						if (privateIndex != -1)
						{
							result = result.Insert(privateIndex + _privateFormattedString.Length, CitationStringGenerator.GetCitationString(arg as ICitationContainer));
						}
					}
				}
			}

			return result;
		}

		#endregion InnerFormat Method

		/// <summary>
		/// Writes an owner prefix before the base possessive text.
		/// </summary>
		protected override void GetFormattedPosessive(IFact fact, int tokenIndex, IInlinedTextProcessor result, FormatOptions options)
		{
			var ifOwned = fact as IOwned;

			// The prefix is written only for token 0 of a person-owned fact without the Possessive
			// option, so a sentence gets at most one prefix.
			if (ifOwned.Owner is IPerson && (options & FormatOptions.Possessive) == 0 && tokenIndex == 0)
			{
				var person = (IPerson)ifOwned.Owner;

				// The given name is preferred; when it is empty the whole name is used. For
				// example, given name "Anna" gives "Anna: ".
				string formattedFirstName = !String.IsNullOrEmpty(person.Name.GivenName) ?
					person.Name.GivenName + ": " :
					person.Name.ToString() + ": ";

				result.AddChunk(formattedFirstName, ChunkType.FactOwner);
			}
			// Runs in every case, after any prefix, so the prefix always comes first.
			base.GetFormattedPosessive(fact, tokenIndex, result, options);
		}
	}
	#endregion Fact Sentence Formatter base class
}
