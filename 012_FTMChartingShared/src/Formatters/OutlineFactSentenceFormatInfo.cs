using FTM.Charting.Shared.Utilities;
using FTM.Data;
using FTM.Shared;
using FTM.Shared.PersonFormatUtilities;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;

namespace FTM.Charting.Shared.Formatters
{
	#region Outline FactSentence Formatter class
	/// <summary>
	/// Creates Outline Chart specific sentences.
	/// </summary>
	public class OutlineFactSentenceFormatInfo : GenealogyFactSentenceFormatInfo
	{
		#region FormatPersonName Method
		/// <summary>
		/// Formats the person name.
		/// </summary>
		/// <param name="person">The person.</param>
		/// <param name="result">The result.</param>
		/// <param name="options">The options.</param>
		/// <returns></returns>
		public override bool FormatPersonName(IPerson person, IInlinedTextProcessor result, FormatOptions options)
		{
			// Stays false without a NameStringGenerator, so the caller falls back to the base
			// person formatting.
			bool retval = false;

			if (NameStringGenerator != null)
			{
				result.AddChunkWithExtras(NameStringGenerator.GetFormattedPersonName(person),
					(options & FormatOptions.Normal) != 0 ? ChunkType.Name : ChunkType.FormattedName,
					FormatExtras.ExtrasWithHyperlinkToPerson(person));

				// The life span is appended in parentheses only when the "ls" format yields
				// non-empty text; otherwise nothing is added.
				if (IncludeLifeSpan)
				{
					string lifeSpan = person.ToString("ls");

					if (!string.IsNullOrEmpty(lifeSpan))
					{
						result.AddChunk(string.Format(" ({0})", lifeSpan),
							ChunkType.OwnerLifeSpan);
					}
				}

				// Reporting success stops the base from adding the name again.
				retval = true;
			}

			return retval;
		}
		#endregion FormatPersonName Method

		#region IncludeLifeSpan Property (read-write)
		/// <summary>
		/// Gets or sets a value indicating whether [include life span].
		/// </summary>
		/// <value><c>true</c> if [include life span]; otherwise, <c>false</c>.</value>
		public bool IncludeLifeSpan { get; set; }
		#endregion IncludeLifeSpan Property (read-write)
	}
	#endregion Outline FactSentence Formatter class
}
