/*
 * Collects everything one row of the source usage report needs for a single citation and person:
 * the facts that cite it, and lazily computed source and citation titles. CompareTo orders rows by
 * source title, source ID, citation text, citation ID, person name, then person ID, so rows of the
 * same source end up adjacent. CreateItem applies the context's options when it turns the
 * prototype into a SourceUsageItem.
 */
using System;
using System.Collections.Generic;
using FTM.Reports;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared;
using PersonFormatUtilities = FTM.Shared.PersonFormatUtilities;

namespace FTM.Workspace.Publish.Reports.SourceUsage
{
	internal class SourceUsageItemPrototype : IComparable
	{
		private readonly ICitation _citation;
		private readonly int _masterID;

		private readonly string _headerID;

		internal bool IsLastInTable { get; set; }

		private readonly IPerson _person;
		private readonly string _personName;
		private List<IFact> _facts;

		internal SourceUsageItemPrototype(ICitation citation, IPerson person, PersonFormatInfo nameFormat)
		{
			_citation = citation;
			_person = person;
			// With no citation or no master the ID is 0, so all such rows share the header
			// "master_0"; master 12 gives "master_12".
			_masterID = (int)(_citation?.Master?.ID ?? (SourceID)0);
			_headerID = $"master_{_masterID}";
			_personName = _person.ToString("R", nameFormat);
		}


		private string _masterTitle;
		private string _repositoryTitle;

		internal string MasterTitle
		{
			get
			{
				if (_masterTitle != null)
				{
					return _masterTitle;
				}

				// Double-checked: the unlocked read returns a cached title, and the locked read
				// keeps a second thread from building it again.
				lock (this)
				{
					if (_masterTitle != null)
					{
						return _masterTitle;
					}

					var master = _citation?.Master;
					if (master != null)
					{
						_masterTitle = master.ToString();

						// A source with attached media gets a marker appended, with a space in
						// front only when the title is not empty.
						if (master is IMediaContainer container && (container.Media?.Count ?? 0) != 0)
						{
							if (!string.IsNullOrEmpty(_masterTitle))
							{
								_masterTitle += " ";
							}

							_masterTitle += Shared.GlobalStrings.SourceIncludesImages;
						}

						this._repositoryTitle = master?.Repository?.ToString();
					}
					else
					{
						_masterTitle = Shared.GlobalStrings.NoSourceTitle;
					}
				}

				return _masterTitle;
			}
		}

		internal string HeaderID => _headerID;

		internal int CitationID => (int)_citation.ID;

		private string _citationStr;
		private bool _citationStrIsHidden;

		private string CitationString
		{
			get
			{
				if (_citationStr != null)
				{
					return _citationStr;
				}

				lock (this)
				{
					if (_citationStr != null)
					{
						return _citationStr;
					}

					try
					{
						// Citation text is converted from RTF; if the conversion throws, the raw
						// text is kept instead.
						_citationStr = Utils.FastRtfToText(_citation.ToString());
					}
					catch
					{
						_citationStr = _citation.ToString();
					}

					if ((_citation as IMediaContainer)?.Media?.Count > 0)
					{
						if (!string.IsNullOrEmpty(_citationStr))
						{
							_citationStr += " ";
						}

						_citationStr += Shared.GlobalStrings.SourceCitationIncludesImages;
					}
				}

				return _citationStr;
			}
		}

		internal void HideCitationString()
		{
			_citationStrIsHidden = true;
		}

		public int CompareTo(object obj)
		{
			if (!(obj is SourceUsageItemPrototype p2))
			{
				return 1;
			}

			var result = MasterTitle.CompareTo(p2.MasterTitle);
			if (result == 0)
			{
				result = this._masterID - p2._masterID;
				if (result == 0)
				{
					//select by citation
					result = this.CitationString.CompareTo(p2.CitationString);
					if (result == 0)
					{
						result = (int)_citation.ID - (int)p2._citation.ID;
						if (result == 0)
						{
							result = _personName.CompareTo(p2._personName);
							if (result == 0)
							{
								result = (int)_person.ID - (int)p2._person.ID;
							}
						}
					}
				}
			}

			// Collapses the chained differences to -1, 0 or 1.
			return result < 0 ? (-1) :
				(result > 0 ? 1 : 0);
		}

		internal void AddIndexedPersons(IBaseReportRenderContext brrc)
		{
			if (_person != null)
			{
				brrc.ProcessPersonIndex(null, _person.ID);
			}
		}

		internal void AddFact(IFact fact)
		{
			if (_facts == null)
			{
				_facts = new List<IFact>();
			}

			_facts.Add(fact);
		}

		protected internal ReportDataItem CreateItem(int idx, SourceUsageContext ctx)
		{
			var item = new SourceUsageItem(HeaderID, IsLastInTable, idx, ctx)
			{
				PersonName = _personName,
				PersonID = _person?.ID ?? 0,
				NameExtras = PersonFormatUtilities.FormatExtras.ExtrasWithHyperlinkToPerson(_person),
				CitationString = CitationString,
				HideCitation = _citationStrIsHidden
			};

			// The context's ShowCitation option can also hide the citation, on top of the repeat
			// flag set while loading.
			item.HideCitation = _citationStrIsHidden || !ctx.ShowCitation;

			// Notes are read only when the context asks for them, and only from citations that
			// hold notes.
			if (ctx.ShowNotes)
			{
				if (_citation is INoteContainer citationNoteContainer)
				{
					foreach (var note in citationNoteContainer.Notes.GetAll())
					{
						item.Notes.AddRTF(note.Text);
					}
				}
			}

			if ((_facts?.Count ?? 0) > 0)
			{
				var facts = new List<SourceUsageItem.FactData>();
				foreach (IFact fact in _facts)
				{
					// When ShowFacts is off, every fact is skipped and the list stays empty, so
					// FactsVisibility collapses; null and private facts are skipped too.
					if (fact == null || !ctx.ShowFacts || fact.IsPrivate)
					{
						continue;
					}

					var fi = new SourceUsageItem.FactData(fact, _person, ctx);
					facts.Add(fi);
				}

				// Sort uses the default comparer of FactData, so the order comes from its base
				// type.
				facts.Sort();
				item.Facts = facts;
			}

			return item;
		}
	}
}
