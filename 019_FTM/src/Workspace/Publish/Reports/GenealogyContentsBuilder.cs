/*
 * Writes the body text of genealogy-style reports into a ReportInlinesProcessor: birth and death
 * sentences, marriage or partner sentences, "more about" fact lists, children headings, and RTF
 * notes for people, couples and shared facts. The constructor copies report options from the
 * context into fields and builds the name and parentage generators that later calls reuse. Each
 * fact sentence goes through a FactFormatter cached per fact type, together with
 * SentenceFormatter, which has a protected setter and is not assigned in this class. Before a
 * fact's citation string is requested, its citations are registered with the shared
 * CitationStringGenerator. Life stories drop the preferred vital facts, sort what remains, and
 * then print either one paragraph per fact or a chain of sentences that use pronouns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using FTM.Charting.Shared.Formatters;
using FTM.Charting.Shared.Utilities;
using FTM.Reports.Utils;
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.Shared.PersonFormatUtilities;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Properties;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

using static FTM.Reports.Utils.GenericImageInfo;
using PersonFormatUtilities = FTM.Shared.PersonFormatUtilities;

namespace FTM.Workspace.Publish.Reports
{
	/// <summary>
	/// Common content builder for some genealogy-ish reports
	/// </summary>
	public abstract class GenealogyContentsBuilder
	{

		/// <summary>
		/// Passed to every FactFormatter.Parse call and used by FillBirthDeathInfo to write a bare
		/// name sentence. Nothing in this class assigns it.
		/// </summary>
		protected GenealogyFactSentenceFormatInfo SentenceFormatter { get; set; }

		/// <summary>
		/// Place format code applied to cloned fact format info in life-story list mode. It is "DN"
		/// when short place names are chosen and "G" otherwise.
		/// </summary>
		private string _placeFormat;

		public IDataService DataService { get; private set; }

		public BaseReportContext Context { get; private set; }

		public CitationStringGenerator Citations { get; private set; }

		public NameStringGenerator NameGenerator { get; private set; }

		protected ParentageStringGenerator ParentageStringGenerator { get; private set; }

		/// <summary>
		/// Holds one FactFormatter per fact type, created the first time SentenceFromFact meets
		/// that type. It is only touched under a lock, so the look-up and the add happen together
		/// and the same key is never added twice.
		/// </summary>
		private Dictionary<IFactType, FactFormatter> _factFormatters;

		/// <summary>
		/// Copied once from Context.ItemsOptions in the constructor, so later changes to the
		/// options object do not reach these two flags.
		/// </summary>
		protected readonly bool _includeSources;

		protected readonly bool _showPrivateFacts;

		/// <summary>
		/// The context must be non-null, with ItemsOptions and a Name entry in IncludedItemLookup,
		/// because all three are read here without checks.
		/// </summary>
		internal GenealogyContentsBuilder(IDataService dataService, CitationStringGenerator citations, BaseReportContext context)
		{
			DataService = dataService;
			Context = context;
			Citations = citations;

			_includeSources = Context.ItemsOptions.CitationsInclude;
			_showPrivateFacts = Context.ItemsOptions.FactsIncludePrivateFacts;
			_factFormatters = new System.Collections.Generic.Dictionary<IFactType, FactFormatter>();

			// Only a GenealogyReportContext carries the parent-child relation flag; any other
			// context leaves it false, so parentage text is never requested.
			var includeParentChildRelationType = false;
			if (context is GenealogyReportContext ctx)
			{
				includeParentChildRelationType = ctx.IncludeParentChildRelationType;
			}

			NameGenerator = new NameStringGenerator(
				Context.Privatize,
				Context.IncludedItemLookup[FactTypeID.Name]);

			ParentageStringGenerator = new ParentageStringGenerator(NameGenerator, includeParentChildRelationType);

			_placeFormat = Context.ItemsOptions.FactsUseShortPlaceName ? "DN" : "G";
		}

		/// <summary>
		/// Starts from Default and ORs in flags one at a time. Example: pt = Child, the context
		/// asks for relation types, and sources are on, which gives Default | IsChild |
		/// UseParenthesisForParentChildRelationshipType | IncludeSources. factId is not consulted.
		/// </summary>
		protected virtual FTM.Shared.PersonFormatUtilities.FormatOptions GetFormatOptions(FactTypeID factId, PersonFlags pt)
		{
			var options = FTM.Shared.PersonFormatUtilities.FormatOptions.Default;
			var isChild = (pt & PersonFlags.Child) != 0;
			if (isChild)
			{
				options |= FTM.Shared.PersonFormatUtilities.FormatOptions.IsChild;
			}
			
			var includeParentChildRelationType = false;
			if (Context is GenealogyReportContext ctx)
			{
				includeParentChildRelationType = ctx.IncludeParentChildRelationType;
			}
			if (isChild && includeParentChildRelationType)
			{
				options |= FTM.Shared.PersonFormatUtilities.FormatOptions.UseParenthesisForParentChildRelationshipType;
			}

			if (_showPrivateFacts)
			{
				options |= FTM.Shared.PersonFormatUtilities.FormatOptions.IncludePrivateFacts;
			}

			if (_includeSources)
			{
				options |= FTM.Shared.PersonFormatUtilities.FormatOptions.IncludeSources;
			}

			return options;
		}

		/// <summary>
		/// Writes in a fixed order: the spouse's life story and notes (only when withSpouseInfo is
		/// set), the couple's own life story, relationship notes, shared-fact notes, and finally
		/// the children heading. The heading therefore sits directly above whatever child list the
		/// caller writes next.
		/// </summary>
		public void GenerateRelationshipInfo(ReportInlinesProcessor proc, IPerson person, IRelationship rel, bool withSpouseInfo, int childCount)
		{
			var spouse = Utils.GetSpouse(person, rel);
			var primary = rel.Primary;
			var secondary = rel.Secondary;

			if (withSpouseInfo)
			{
				// A null spouse yields null facts; GenerateLifeStoryForContainer then returns at
				// once because its container is null.
				var spouseFacts = (spouse != null) ? ReportUtils.GetFactListForFactContainer(spouse, Context.ItemsOptions, DataService, null) : null;
				GenerateLifeStoryForContainer(proc, spouse, spouseFacts);
				if (Context.ItemsOptions.NotesInclude)
				{
					GenerateNotes(proc, spouse, spouseFacts);
				}
			}

			// Passing null makes GenerateLifeStoryForContainer fetch the relationship's facts
			// itself.
			GenerateLifeStoryForContainer(proc, rel, null);

			if (Context.ItemsOptions.NotesRelationshipInclude)
			{
				GenerateRelationshipNotes(proc, rel);
			}

			GenerateSharedFactNotes(proc, rel, spouse);

			// The name becomes "Primary and Secondary". The joining word is added only when the
			// primary name is non-empty, so a couple with no primary name shows only the secondary
			// name.
			var coupleName = ReportUtils.FormatPersonName(primary, Context.IncludedItemLookup[FactTypeID.Name]);
			if (secondary != null)
			{
				if (!string.IsNullOrEmpty(coupleName))
				{
					coupleName = coupleName + " " + GlobalStrings.AndString + " ";
				}

				coupleName += ReportUtils.FormatPersonName(secondary, Context.IncludedItemLookup[FactTypeID.Name]);
			}

			// childCount of 0 or below picks the no-children wording, exactly 1 the singular and
			// anything larger the plural. Example: childCount 3 formats Had_Following_Children
			// with "A and B".
			if (childCount <= 0)
			{
				coupleName = string.Format(BioSentences.Had_No_Children, coupleName);
			}
			else if (childCount == 1)
			{
				coupleName = string.Format(BioSentences.Had_Following_Child, coupleName);
			}
			else
			{
				coupleName = string.Format(BioSentences.Had_Following_Children, coupleName);
			}
			proc.StartParagraph(ParagraphSpacing.BodyStart);
			proc.AddChunk(coupleName, ChunkType.ChildrenHeading);
		}

		/// <summary>
		/// Adds a separating space if needed, then gets or creates the formatter for fact.Type. The
		/// lock covers only the dictionary, so Parse runs outside it and writes straight into proc.
		/// </summary>
		protected virtual void SentenceFromFact(ReportInlinesProcessor proc, IFact fact, IPerson root, FTM.Shared.PersonFormatUtilities.FormatOptions options)
		{
			proc.AddSeparatorSpaceIfNeeded();

			FactFormatter formatter = null;
			lock (_factFormatters)
			{
				if (!_factFormatters.TryGetValue(fact.Type, out formatter))
				{
					formatter = new FactFormatter(fact.Type);
					_factFormatters.Add(fact.Type, formatter);
				}
			}
			
			formatter.Parse(fact, root, proc, SentenceFormatter, options);
		}

		/// <summary>
		/// Writes, in order: citations for the preferred name, a birth sentence (or a bare name
		/// sentence), then a death sentence. Birth counts only if it has a date or place and is
		/// either not private or private facts are shown. With forcePronoun set and no usable
		/// birth, nothing is written for birth, so the death sentence comes first.
		/// </summary>
		protected void FillBirthDeathInfo(ReportInlinesProcessor proc, IPerson person, PersonFlags pf, bool forcePronoun)
		{
			var name = person.Facts.GetPreferred(FactTypeID.Name);
			if (_includeSources)
			{
				Citations.AddCitationsForFact(name);
			}

			var options = GetFormatOptions(FactTypeID.Birth, pf);

			if (forcePronoun)
			{
				options |= FTM.Shared.PersonFormatUtilities.FormatOptions.UsePronoun;
			}

			var birth = person.Facts.GetPreferred(FactTypeID.Birth);
			if (birth != null && (birth.Date != null || birth.Place != null)
				&& (!birth.IsPrivate || (birth.IsPrivate && _showPrivateFacts)))
			{
				if (_includeSources)
				{
					Citations.AddCitationsForFact(birth);
				}

				SentenceFromFact(proc, birth, person, options);
			}
			else if(!forcePronoun)
			{
				SentenceFormatter.FormatPersonName(person, proc, options);
				proc.EndSentence();
			}

			var death = person.Facts.GetPreferred(FactTypeID.Death);
			// && binds tighter than ||, so this reads: a death fact exists and it is either not
			// private or private facts are shown.
			if (death != null && !death.IsPrivate || death != null && death.IsPrivate && _showPrivateFacts)
			{
				if (_includeSources)
				{
					Citations.AddCitationsForFact(death);
				}

				// The options are rebuilt from pf, so the forcePronoun flag used for birth does
				// not carry over; the pronoun is added explicitly on the next call.
				options = GetFormatOptions(FactTypeID.Death, pf);

				SentenceFromFact(proc, death, person, options | FTM.Shared.PersonFormatUtilities.FormatOptions.UsePronoun);
			}
		}

		/// <summary>
		/// Formats a relationship fact.  
		/// If no relationship fact is available, it will report it as a nonmarried relationship if format option to do so is specified.
		/// </summary>
		/// <param name="proc">The report processor</param>
		/// <param name="person">The person</param>
		/// <param name="spouse">The spouse</param>
		/// <param name="relationship">The relationship.  This should be the relationship accessed via the spouse</param>
		/// <param name="marriageFact">The marriage fact, or null to mean that no marriage fact exists between the spouses</param>
		/// <param name="addParentage"><c>true</c> if parentage should be added</param>
		protected void FormatNonstandardMarriageFact(ReportInlinesProcessor proc, IPerson person, IPerson spouse, int spouseNo, IRelationship relationship, IFact marriageFact, bool addParentage)
		{
			proc.AddSeparatorSpaceIfNeeded();

			var gender = person.Sex;

			string spouseName = spouse != null ? NameGenerator.GetFormattedPersonName(spouse) : null;
			// spouseNo 2 gives "(2) ". Zero or a negative number gives null, and then no
			// spouse-number chunk is written in any branch.
			string numStr = spouseNo > 0 ? string.Format("({0}) ", spouseNo) : null;

			// Clearing the flag lets the final IsDirty check end the sentence only when one of the
			// branches below actually wrote output.
			proc.ResetDirtyFlag();
			// First branch: a marriage fact whose date uses a supported enumeration selects the
			// Never_Married format strings, one set with the spouse name and one without.
			if (Utils.FactHasSupportedDateTypeEnumeration(marriageFact))
			{
				if (_includeSources)
				{
					Citations.AddCitationsForFact(marriageFact);
				}

				if (spouse != null)
				{
					string fmt = "";

					// Unknown sex shares the male wording; any Sex value not listed leaves fmt as
					// the empty string.
					switch (gender)
					{
						case Sex.Male: case Sex.Unknown:
							fmt = BioSentences.Bio_Male_Never_Married_Spouse;
							break;
						case Sex.Female:
							fmt = BioSentences.Bio_Female_Never_Married_Spouse;
							break;
					}

					// Spouse name needs to be the right color if color check boxes are used,
					// which then requires the fmt parts before and after the spouse name
					// to be processed before writing out the spouse name, which is why we use
					// the AddFormat method that uses param arrays.
					proc.AddFormat(fmt, ChunkType.BodyText, spouseName, ChunkType.RelatedPersonName);
				}
				else
				{
					string fmt = "";

					switch (gender)
					{
						case Sex.Male: case Sex.Unknown:
							fmt = BioSentences.Bio_Male_Never_Married;
							break;
						case Sex.Female:
							fmt = BioSentences.Bio_Female_Never_Married;
							break;
					}
					proc.AddChunk(fmt, ChunkType.BodyText);
				}

				if (_includeSources)
				{
					proc.AddChunk(Citations.GetCitationString(marriageFact), ChunkType.BodyTextCitations);
				}
			}
			else if (spouse != null && marriageFact != null && relationship.Nature != RelationshipNature.Spouse)
			{
				if (_includeSources)
				{
					Citations.AddCitationsForFact(marriageFact);
				}

				BioSentenceFormatInfo fi = new BioSentenceFormatInfo();

				// When short place names are not chosen, the place format stays at the
				// BioSentenceFormatInfo default.
				if (Context.ItemsOptions.FactsUseShortPlaceName)
					fi.PlaceFormat = "DN";

				fi.FormatPrivateFacts = Context.ItemsOptions.FactsIncludePrivateFacts;
				
				string fmt = null;
				if (gender == Sex.Male || gender == Sex.Unknown)
				{
					fmt = BioSentences.Bio_NonmarriageRelationship_Male_D;
				}
				else
				{
					fmt = BioSentences.Bio_NonmarriageRelationship_Female_D;
				}
				var spouseSentence = marriageFact.ToString(string.Format(fmt, spouseName), fi);

				// The spouse number is written only when the sentence itself is non-empty, so a
				// number never stands alone.
				if (numStr != null && !string.IsNullOrEmpty(spouseSentence))
				{
					proc.AddChunk(numStr, ChunkType.SpouseNumber);
				}
				proc.AddChunk(spouseSentence, ChunkType.BodyText);
				if (_includeSources)
				{
					proc.AddChunk(Citations.GetCitationString(marriageFact), ChunkType.BodyTextCitations);
				}
			}
			else if (spouse != null && marriageFact == null)
			{
				string fmt = null;
				if (relationship.Nature == RelationshipNature.Spouse)
				{
					if (gender == Sex.Male || gender == Sex.Unknown)
					{
						fmt = BioSentences.Bio_MarriageMale;
					}
					else
					{
						fmt = BioSentences.Bio_MarriageFemale;
					}
				}
				else
				{
					if (gender == Sex.Male || gender == Sex.Unknown)
					{
						fmt = BioSentences.Bio_NonmarriageRelationship_Male;
					}
					else
					{
						fmt = BioSentences.Bio_NonmarriageRelationship_Female;
					}
				}

				proc.AddFormatWithCB(fmt,
					ChunkType.BodyText, new Action(() =>
					{
						if (numStr != null)
						{
							proc.AddChunk(numStr, ChunkType.SpouseNumber);
						}
						proc.AddChunkWithExtras(spouseName, ChunkType.RelatedPersonName, FormatExtras.ExtrasWithHyperlinkToPerson(spouse));
					}));

				var includeParentChildRelationType = false;
				if (Context is GenealogyReportContext ctx)
				{
					includeParentChildRelationType = ctx.IncludeParentChildRelationType;
				}
				// Parentage is appended only when both the context flag and the caller's
				// addParentage are true.
				if (includeParentChildRelationType && addParentage)
				{
					proc.AddChunk(ParentageStringGenerator?.GetParentage(spouse), ChunkType.Parentage);
				}
			}

			if (proc.IsDirty)
			{
				proc.EndSentence();
			}
		}

		#region Notes

		// Need extra param to be able to determine whether facts are shared facts --
		// if they were passed to GenerateNotese
		// Could potentially always pass a non-null value for IPerson, but that would not
		// be consistent.
		protected void GenerateNotes(ReportInlinesProcessor proc, IPerson person, IList<IFact> facts)
		{
			string personName = ReportUtils.FormatPersonName(person, Context.IncludedItemLookup[FactTypeID.Name]);

			if(person != null)
			{
				bool added = false;
				if (Context.ItemsOptions.NotesPersonInclude || Context.ItemsOptions.NotesResearchInclude)
				{
					var notesByType = ReportUtils.GroupPersonNotesByType(person,
						Context.ItemsOptions.NotesPersonInclude,
						Context.ItemsOptions.NotesResearchInclude,
						Context.ItemsOptions.NotesPrivateInclude);

					if (notesByType.Count > 0)
					{
						// The label is formatted with the current UI culture rather than the
						// current culture.
						string title = string.Format(System.Threading.Thread.CurrentThread.CurrentUICulture, GlobalStrings.NotesForPersonLabel, personName);

						proc.StartParagraph(ParagraphSpacing.GroupStart);
						proc.AddChunk(title, ChunkType.ChunkGroupHeading);
						added = true;

						proc.StartParagraph(ParagraphSpacing.Body);

						AppendPersonNotes(proc, notesByType);
					}
				}

				if (Context.ItemsOptions.NotesFactInclude)
				{
					// Fact notes are grouped from the facts argument, not from the person, so
					// callers decide which facts count.
					var notesByFactType = ReportUtils.GroupFactNotesByType(facts, Context.ItemsOptions.NotesPrivateInclude);
					if (notesByFactType.Count > 0)
					{
						if (!added)
						{
							string title = string.Format(System.Threading.Thread.CurrentThread.CurrentUICulture, GlobalStrings.NotesForPersonLabel, personName);

							proc.StartParagraph(ParagraphSpacing.GroupStart);
							proc.AddChunk(title, ChunkType.ChunkGroupHeading);

							proc.StartParagraph(ParagraphSpacing.Body);
						}

						AppendFactNotes(proc, notesByFactType, null);
					}
				}
			}
		}

		/// <summary>
		/// Writes in a fixed order: General, then Biography, then Research. Only the research notes
		/// get their own subheading.
		/// </summary>
		private static void AppendPersonNotes(ReportInlinesProcessor proc, IDictionary<NoteType, List<INote>> notes)
		{
			if (notes.ContainsKey(NoteType.General))
			{
				foreach (var note in notes[NoteType.General])
				{
					proc.AddRTF(note.Text, ChunkType.RelationshipParas, ParagraphSpacing.Body);
				}
			}
			if (notes.ContainsKey(NoteType.Biography))
			{
				foreach (var note in notes[NoteType.Biography])
				{
					proc.AddRTF(note.Text, ChunkType.RelationshipParas, ParagraphSpacing.Body);
				}
			}
			if (notes.ContainsKey(NoteType.Research))
			{
				proc.StartParagraph(ParagraphSpacing.GroupStart);
				proc.AddChunk(Resources.ResearchNotesLabel, ChunkType.ChunkGroupHeading);

				proc.StartParagraph(ParagraphSpacing.Body);
				foreach (var note in notes[NoteType.Research])
				{
					proc.AddRTF(note.Text, ChunkType.RelationshipParas, ParagraphSpacing.Body);
				}
			}
		}

		/// <summary>
		/// Each fact-type group gets its own heading, with the owner appended in parentheses.
		/// Example: owner "Mary" gives " (Mary)", while a null or empty owner adds nothing.
		/// </summary>
		protected static void AppendFactNotes(ReportInlinesProcessor proc, IEnumerable<KeyValuePair<IFactType, List<INote>>> notes, string sharedFactNoteOwnerName)
		{
			string ownerName = string.Empty;
			if (!string.IsNullOrEmpty(sharedFactNoteOwnerName))
			{
				ownerName = " (" + sharedFactNoteOwnerName + ")";
			}

			foreach (var notePair in notes)
			{
				var notesOfType = notePair.Value;
				var factType = notePair.Key;

				proc.StartParagraph(ParagraphSpacing.GroupStart);
				proc.AddChunk(string.Format(Resources.FactNotesLabel, factType) + ownerName, ChunkType.ChunkGroupHeading);
				proc.StartParagraph(ParagraphSpacing.Body);
				foreach (var note in notesOfType)
				{
					proc.AddRTF(note.Text, ChunkType.RelationshipParas, ParagraphSpacing.Body);
				}
			}

		}

		/// <summary>
		/// Both relationship and overall note options must be on, even when the caller has already
		/// checked one of them. A relationship that is not an INoteContainer writes nothing.
		/// </summary>
		protected void GenerateRelationshipNotes(ReportInlinesProcessor proc, IRelationship relationship)
		{
			if (relationship != null 
				&& Context.ItemsOptions.NotesRelationshipInclude
				&& Context.ItemsOptions.NotesInclude)
			{
				var relationshipNoteContainer = relationship as INoteContainer;
				if (relationshipNoteContainer != null)
				{
					// Keeps a note if it is not private, or if private notes are included.
					var filteredNotes = relationshipNoteContainer.Notes.GetAll()
						.Where(n => (!n.IsPrivate) || (n.IsPrivate && Context.ItemsOptions.NotesPrivateInclude))
						.ToList();

					if (filteredNotes.Count > 0)
					{
						var primaryName = ReportUtils.FormatPersonName(relationship.Primary, Context.IncludedItemLookup[FactTypeID.Name]);
						var secondaryName = ReportUtils.FormatPersonName(relationship.Secondary,
							Context.IncludedItemLookup[FactTypeID.Name]);
						var title = string.Format(BioSentences.Bio_Relationship_NotesForCouple, primaryName, secondaryName);
						proc.StartParagraph(ParagraphSpacing.GroupStart);
						proc.AddChunk(title, ChunkType.ChunkGroupHeading);
						foreach (var note in filteredNotes)
						{
							proc.AddRTF(note.Text, ChunkType.RelationshipParas, ParagraphSpacing.Body);
						}
					}
				}
			}
		}

		/// <summary>
		/// Takes the facts from the primary partner, or from the secondary when there is no
		/// primary, scoped to this relationship. It keeps only the shared ones and writes their
		/// notes with the spouse's given name as the owner suffix; a null spouse gives no suffix.
		/// </summary>
		protected void GenerateSharedFactNotes(ReportInlinesProcessor proc, IRelationship relationship, IPerson spouse)
		{
			// Shared facts need to be considered when deciding the notes for people
			if (Context.ItemsOptions.NotesInclude
				&& Context.ItemsOptions.NotesFactInclude
				&& relationship != null)
			{
				var facts = ReportUtils.GetFactListForFactContainer(relationship.Primary ?? relationship.Secondary, Context.ItemsOptions, DataService, relationship);

				RemoveNonsharedFacts(facts);

				// Need Context.ItemsOptions passed in because there are more notes options on the main options page
				var notesByFactType = ReportUtils.GroupFactNotesByType(facts, Context.ItemsOptions.NotesPrivateInclude);
				if (notesByFactType.Count > 0)
				{
					string spouseFN = string.Empty;
					if (spouse != null)
					{
						spouseFN = spouse.Name.GivenName;
					}

					AppendFactNotes(proc, notesByFactType, spouseFN);
				}
			}
		}
		#endregion

		/// <summary>
		/// Returns without output for a null container, a null fact list, or when nothing remains
		/// after the preferred vital facts are removed. Exactly one of person and relationship is
		/// non-null when the container is one of those two types.
		/// </summary>
		protected void GenerateLifeStoryForContainer(ReportInlinesProcessor proc, IFactContainer container, IEnumerable<IFact> inFacts)
		{
			if (container == null)
			{
				return;
			}

			var person = container as IPerson;
			var relationship = container as IRelationship;
			var itr = inFacts ?? ReportUtils.GetFactListForFactContainer( container as IPerson, Context.ItemsOptions, DataService, container as IRelationship);

			if (itr == null)
			{
				return;
			}

			var facts = RemovePreferredVitalFacts(container, itr);
			if (facts.Count == 0)
			{
				return;
			}

			// Without a specified order, facts sort by date with preferred facts first. Otherwise
			// LifeStoryFactComparer gets a copy of the list, because the sort rearranges facts in
			// place and the comparer needs the positions as they were before sorting.
			if (!Context.ItemsOptions.FactsUseSpecifiedOrder)
			{
				facts.Sort(new PreferredPrecedentFactDateComparer());
			}
			else
			{
				facts.Sort(new LifeStoryFactComparer(new List<IFact>(facts)));
			}

			bool openingTxtAdded = false;
			bool noStandardFacts = false;
			if (Context is GenealogyReportContext ctx)
			{
				noStandardFacts = ctx.ListNonVitalFacts;
			}

			// List mode: one body paragraph per fact, headed by a single "More about" line. The
			// method then returns, so sentence mode below never runs.
			if (noStandardFacts)
			{
				for (int i = 0; i < facts.Count; i++)
				{
					var fact = facts[i];

					// Facts with no date, text or place are skipped entirely in list mode.
					if ((fact.Date != null) || (fact.Text != null) || (fact.Place != null))
					{
						string factDesc;
						if (Utils.FactHasSupportedDateTypeEnumeration(fact))
						{
							factDesc = ReportUtils.FormatFact(Context.IncludedItemLookup[fact.Type.ID], fact, Context.ItemsOptions.FactsUseShortPlaceName);
							// Keeps the label up to and including the first colon and replaces the
							// rest with enumerated-date text. Example: "Birth: 1900" keeps
							// "Birth:". With no colon, IndexOf returns -1 and the kept part is
							// empty.
							string descPart1 = factDesc.Substring(0, factDesc.IndexOf(":") + 1);
							if (person != null)
							{
								var tmpfi = (FactFormatInfo)fact.Formatter.Clone();
								tmpfi.PlaceFormat = _placeFormat;
								factDesc = descPart1 + PersonBioFormatInfo.FormatFactWithEnumeratedDate(person.Sex, fact, tmpfi.PlaceFormat);
							}
							else if (relationship != null)
							{
								factDesc = descPart1 + PersonBioFormatInfo.FormatRelationshipWithEnumeratedDate(relationship);
							}
						}
						else if (fact.Type.ID == FactTypeID.Divorce)
						{
							var tmpfi = (FactFormatInfo)fact.Formatter.Clone();
							factDesc = fact.ToString(Context.IncludedItemLookup[FactTypeID.Divorce].GenerateFormatString(fact), tmpfi);
						}
						else
						{
							factDesc = ReportUtils.FormatFact(Context.IncludedItemLookup[fact.Type.ID], fact, Context.ItemsOptions.FactsUseShortPlaceName);

							if (fact.Type.ID == FactTypeID.Name)
							{
								factDesc = string.Format(fact.ToString("Lf: {0}"), factDesc);
							}
						}

						// Name facts have their first character upper-cased and then get the name,
						// rendered with its generated format string, appended after a space.
						if (fact.Type.ID == FactTypeID.Name)
						{
							var tmpfi = (FactFormatInfo)fact.Formatter.Clone();

							string formatStr = Context.IncludedItemLookup[fact.Type.ID].GenerateFormatString(fact as IPersonName);

							tmpfi.PlaceFormat = _placeFormat;
							var sb = factDesc.ToCharArray();
							sb[0] = char.ToUpper(sb[0]);
							factDesc = new string(sb);

							factDesc = factDesc + " " + fact.ToString(formatStr, tmpfi);
						}

						// Equivalent to: the description is non-empty, or blank facts are allowed.
						if ((factDesc.Length == 0 && Context.ItemsOptions.FactsIncludeBlankFacts)
							|| factDesc.Length != 0)
						{
							// The opening line is written only before the first fact that is
							// actually emitted, so a container whose facts are all filtered out
							// gets no heading.
							if (!openingTxtAdded)
							{
								proc.StartParagraph(ParagraphSpacing.GroupStart);
								if (person != null)
								{
									string txt = string.Format(BioSentences.Bio_MoreAbout, ReportUtils.FormatPersonName(person, Context.IncludedItemLookup[FactTypeID.Name]));
									proc.AddChunk(txt, ChunkType.BodyText);
								}
								else if (relationship != null)
								{
									string txt = string.Format(BioSentences.Bio_MoreAbout, FormatRelationship(relationship));
									proc.AddChunk(txt, ChunkType.BodyText);
								}
							}

							openingTxtAdded = true;
							if (_includeSources)
							{
								Citations.AddCitationsForFact(fact);
							}

							proc.StartParagraph(ParagraphSpacing.Body);
							proc.AddChunk(factDesc, ChunkType.BodyText);
							proc.AddChunk(Citations.GetCitationString(fact), ChunkType.BodyTextCitations);
						}
					}
				}
				return;
			}

			// Sentence mode: all facts share one group paragraph. The first sentence uses the full
			// subject and every later one adds UsePronoun.
			proc.StartParagraph(ParagraphSpacing.GroupStart);

			var count = facts.Count;
			for(var i = 0; i < count; ++i)
			{
				var fact = facts[i];

				IPerson p = null;
				var options = FTM.Shared.PersonFormatUtilities.FormatOptions.Default;
				if (openingTxtAdded)
				{
					options |= FTM.Shared.PersonFormatUtilities.FormatOptions.UsePronoun;
				}
				else
				{
					openingTxtAdded = true;
				}

				if (_includeSources)
				{
					options |= FTM.Shared.PersonFormatUtilities.FormatOptions.IncludeSources;
					Citations.AddCitationsForFact(fact);
				}

				SentenceFromFact(proc, fact, p, options);
			}
		}

		/// <summary>
		/// Joins the names the same way as the couple heading; returns the empty string when both
		/// partners are null.
		/// </summary>
		private string FormatRelationship(IRelationship relationship)
		{
			string primaryName = string.Empty;
			if (relationship.Primary != null)
				primaryName = ReportUtils.FormatPersonName(relationship.Primary, Context.IncludedItemLookup[FactTypeID.Name]);

			if (relationship.Secondary != null)
			{
				if (primaryName.Length != 0)
					primaryName = primaryName + " " + GlobalStrings.AndString + " ";
				primaryName += ReportUtils.FormatPersonName(relationship.Secondary, Context.IncludedItemLookup[FactTypeID.Name]);
			}

			return primaryName;
		}

		/// <summary>
		/// Returns a new list and leaves the input untouched. For a relationship, it drops shared
		/// vital facts that are that relationship's preferred fact of their type. For anything
		/// else, it drops preferred vital or Name facts, such as the preferred birth and death that
		/// FillBirthDeathInfo writes.
		/// </summary>
		protected static List<IFact> RemovePreferredVitalFacts(IFactContainer container, IEnumerable<IFact> facts)
		{
			var list = new List<IFact>();
			foreach (var fact in facts)
			{
				if (container is IRelationship rel)
				{
					if (ReportUtils.FactTypeIsVital(fact.Type) && Utils.IsSharedFact(fact))
					{
						var f = rel.Facts.GetPreferred(fact.Type.ID);
						if (f != null && fact.ID == f.ID)
							continue;
					}
				}
				else if ((ReportUtils.FactTypeIsVital(fact.Type) || fact.Type.ID == FactTypeID.Name) 
					&& Utils.FactIsPreferred(container, fact))
				{
					continue;
				}

				list.Add(fact);
			}

			return list;
		}

		protected void GenerateLifeStoryForRelationship(ReportInlinesProcessor proc, IRelationship relationship, IEnumerable<IFact> inFacts)
		{
			GenerateLifeStoryForContainer(proc, relationship, inFacts);
		}

		/// <summary>
		/// The facts to drop are collected first and removed afterwards, so the list is never
		/// changed while Where is still enumerating it.
		/// </summary>
		private static void RemoveNonsharedFacts(IList<IFact> facts)
		{
			var factsToRemove = facts.Where(fact => !Utils.IsSharedFact(fact)).ToList();
			foreach (var fact in factsToRemove)
			{
				facts.Remove(fact);
			}
		}

		#region Generic Image Utilities
		/// <summary>
		/// Returns null for a null person, for a context that is not a GenealogyReportContext, or
		/// when images are off for that role. Parents and children each have their own enable and
		/// placeholder settings.
		/// </summary>
		internal GenericImageInfo GetPersonPhoto(IPerson person, bool isChild)
		{
			if (person == null)
				return null;

			if (Context is GenealogyReportContext ctx)
			{
				if ((!isChild && ctx.ParentImageEnabled == false)
					|| (isChild && ctx.ChildImageEnabled == false))
				return null;

				bool usePlaceholder = isChild ? ctx.ChildUsePlaceholder : ctx.ParentUsePlaceholder;
				return Context.GetPersonPhotoInfo(person, usePlaceholder);
			}

			return null;
		}
		#endregion

		#region Nested Class : LifeStoryFactComparer

		/// <summary>
		/// Fact comparer class to be used in conjunction with reports.  This comparer takes into account non-preferred facts only.  If two non-preferred
		/// facts with the same type are the same, then the comparer will prefer the fact that appeared earlier in the originalLifeStoryFactList.  Otherwise,
		/// there will be no difference in picking the precedence of one fact over the other.
		/// </summary>
		/// <remarks>
		/// Should only be used when generating reports that display life story facts.  All other usages will cause the sensitive information to be sorted
		/// improperly.
		/// </remarks>
		protected class LifeStoryFactComparer : IComparer<IFact>
		{
			/// <summary>
			/// Breaks ties between same-type facts that have equal dates.
			/// </summary>
			private readonly FactDateComparer factDateComparer;
			/// <summary>
			/// A copy of the list in its pre-sort order; its indexes decide the order between facts
			/// of different types.
			/// </summary>
			private readonly List<IFact> originalLifeStoryFactList;

			public LifeStoryFactComparer(List<IFact> lifeStoryFactList)
			{
				factDateComparer = new FactDateComparer();
				originalLifeStoryFactList = lifeStoryFactList;
			}

			//
			// -1 if x ranks before y in the sorted list
			// +1 if x ranks after y
			//  0 otherwise
			public int Compare(IFact x, IFact y)
			{
				// Same-type facts compare by date. A date tie between two different facts goes to
				// whichever one is preferred by x's owner. Facts of different types keep their
				// order in the original list; for example, [Residence, Occupation] keeps Residence
				// first. If either fact is null, the result is 0.
				var val = 0;
				if (x != null && y != null
					   && x.Type.ID == y.Type.ID)
				{
					val = factDateComparer.Compare(x, y);
					if (val == 0
						&& x.ID != y.ID
						&& x is IOwned)
					{
						var container = ((IOwned) x).Owner as IFactContainer;
						if (container != null)
						{
							if (Utils.FactIsPreferred(container, x))
							{
								val = -1;
							}
							else if (Utils.FactIsPreferred(container, y))
							{
								val = 1;
							}
							else
							{
								val = 0;
							}
						}
					}
				}
				else if (x != null && y != null
						 && x.Type.ID != y.Type.ID)
				{

					// IndexOf returns -1 for a fact that is not in the snapshot, so such a fact
					// ranks before every fact that is listed.
					var idx1 = originalLifeStoryFactList.IndexOf(x);
					var idx2 = originalLifeStoryFactList.IndexOf(y);
					if (idx1 < idx2)
					{
						val = -1;
					}
					else if (idx1 > idx2)
					{
						val = 1;
					}
					else
					{
						val = 0;
					}
				}
				return val;
			}
		}
		#endregion

		/// <summary>
		/// Each value is a distinct bit (FirstChild is 1 &lt;&lt; 12, LastChild is 1 &lt;&lt; 13),
		/// so values can be combined. GetFormatOptions tests only the Child bit.
		/// </summary>
		public enum PersonFlags
		{
			Unknown = 0,
			Parent = 1,
			Child = 2,
            FirstChild = 4096,
			LastChild = 8192
		}
	}
}
