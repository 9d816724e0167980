/*
 * Builds the source usage report on top of the source facts report. Generation first copies the
 * facts and notes switches from SourceUsageReportOptions into the inherited flags, turns
 * preferred-facts-only off, and then runs the base generation. GetSourceUsageString turns one
 * master source, citation, person and fact into a single tabSourceUsage XML fragment. The two
 * setter-only properties can limit the output to one chosen source.
 */
using System.Text;
using System.Windows.Forms;
using System.Xml;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Properties;
using FTM.UI.PublishModule.Utilities;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Data;

namespace FTM.UI.PublishModule.Models.Reports
{
	public sealed class SourceUsageReportDocument : SourceFactsReportDocument
	{
		#region Member Variables
		/// <summary>
		/// When this is true and a source has been chosen, GetSourceUsageString returns an empty
		/// fragment for any other master source.
		/// </summary>
		private bool useSelectedSourceOnly;
		private IMasterSource selectedSource;
		#endregion Member Variables

		#region Constructors
		public SourceUsageReportDocument(BaseReportOptions reportOptions, IDataService dbManager)
			: base(reportOptions, dbManager)
		{
			reportName = "SourceUsageReport";
		}
		#endregion Constructors

		#region Properties
		public bool UseSelectedSourceOnly
		{
			set { useSelectedSourceOnly = value; }
		}

		public IMasterSource SelectedSource
		{
			set { selectedSource = value; }
		}
		#endregion Properties

		#region Methods
		protected override void GenerateReportSpecificData(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
		{
			// These flags steer the notes and fact columns in GetSourceUsageString, so they are
			// set before the base generation runs.
			_includeFacts = ((SourceUsageReportOptions)reportOptions).ShowFacts;
			_preferredFactsOnly = false;
			_includeNotes = ((SourceUsageReportOptions)reportOptions).ShowNotes;

			base.GenerateReportSpecificData();
		}

		protected override string GetSourceUsageString(IMasterSource masterSource, ICitation source, IPerson person, IFact fact, TextOptions textOptions, RichTextBox richTextCtrl = null)
		{
			// Fragment conformance lets the writer emit a lone element with no XML declaration, so
			// the string can be returned as one piece of a larger document.
			var settings = new XmlWriterSettings { ConformanceLevel = ConformanceLevel.Fragment };
			var retStr = new StringBuilder();
			using (var xmlWriter = XmlWriter.Create(retStr, settings))
			{
				// The ID check applies only when both sources are known; a fragment with no master
				// source still gets through.
				if (useSelectedSourceOnly && masterSource != null && selectedSource != null && masterSource.ID != selectedSource.ID)
					return string.Empty;

				xmlWriter.WriteStartElement("tabSourceUsage");

				string tempString;
				IMediaContainer containsMedia;
				// Person and fact names here use default included-item options, not the report's
				// own options.
				var factFormatInfo = ReportUtils.PersonFormatInfoFactory(new IncludedItemOptions());

				if (masterSource != null)
				{
					tempString = masterSource.ToString();
					containsMedia = masterSource as IMediaContainer;
					// A source with media gets the images note after a space. For example, the
					// title Census becomes Census, a space, then SourceIncludesImages. An empty
					// title gets the note with no space.
					if (containsMedia != null && containsMedia.Media.Count > 0)
					{
						if (!string.IsNullOrEmpty(tempString))
							tempString += " ";
						tempString += GlobalStrings.SourceIncludesImages;
					}
					ReportUtils.WriteElement(xmlWriter, "colSourceTitleID", masterSource.ID.ToString());
					ReportUtils.WriteElement(xmlWriter, "colSourceTitle", tempString);
					if (masterSource.Repository != null)
						ReportUtils.WriteElement(xmlWriter, "colRepository", masterSource.Repository.ToString());
				}
				else
				{
					ReportUtils.WriteElement(xmlWriter, "colSourceTitleID", "ZZZ");
					ReportUtils.WriteElement(xmlWriter, "colSourceTitle", GlobalStrings.NoSourceTitle);
				}

				if (source != null)
				{
					if (_includeNotes)
					{
						string noteString = string.Empty;
						var notes = source as INoteContainer;
						if (notes != null)
						{
							// Every note is added in turn, each on a new line; the last
							// paragraph tag is removed once, after the final note.
							foreach (var note in notes.Notes.GetAll())
							{
								if (CancelReportGeneration)
									break;
								noteString = Utils.RtfAppend(noteString, ReportUtils.ApplyReportBodyFormattingToNote(textOptions, note.Text), true);
							}
							noteString = ReportUtils.RemoveLastParagraphTag(noteString);
						}
						ReportUtils.WriteElement(xmlWriter, "colSourceNotes", noteString);
					}

					ReportUtils.WriteElement(xmlWriter, "colSourceCitationID", source.ID.ToString());
					tempString = source.ToString();
					containsMedia = source as IMediaContainer;
					if (containsMedia != null && containsMedia.Media.Count > 0)
					{
						if (!string.IsNullOrEmpty(tempString))
							tempString += " ";
						tempString += GlobalStrings.SourceCitationIncludesImages;
					}
					// The citation text, images note included, is put into the report body style
					// the same way a note is.
					var citationString = ReportUtils.ApplyReportBodyFormattingToNote(textOptions, tempString, richTextCtrl);
					ReportUtils.WriteElement(xmlWriter, "colSourceCitation", citationString);

					if (person != null)
					{
						ReportUtils.WriteElement(xmlWriter, "colPersonID", person.ID.ToString());
						ReportUtils.WriteElement(xmlWriter, "colPerson", person.ToString("R", factFormatInfo));
					}
					else
					{
						ReportUtils.WriteElement(xmlWriter, "colPersonID", "ZZZ");
						ReportUtils.WriteElement(xmlWriter, "colPerson", GlobalStrings.NoAssociatedPerson);
					}

					// Facts appear only when they are turned on and the fact is not private; a
					// fragment without a fact has no fact columns.
					if (fact != null && _includeFacts && !fact.IsPrivate)
					{
						string factData;
						if (fact.Type.ID == FactTypeID.Name)
						{
							// The preferred name fact shows the person's full name. Another name
							// fact shows the family name plus the private first name when names
							// are privatized and the person is not dead, or an empty string if
							// there is no family name. In every other case, the fact text is read
							// as a name.
							if (ReportUtils.FactIsPreferredNameFact(person, fact))
								factData = person.ToString("R");
							else
							{
								if (!ReportUtils.FactIsPreferredNameFact(person, fact) && (ReportUtils.Privatize || fact.IsPrivate) && (!person.IsDead))
								{
									factData = person.Name.FamilyName;
									if (!string.IsNullOrEmpty(factData))
										factData = factData + ", " + Resources.PrivateFirstName;
								}
								else
									factData = new PersonName(fact.Text).ToString("R");
							}
						}
						else if (fact.Type.ID == FactTypeID.Sex && (!ReportUtils.PreferredFactIsPrivate(person, FactTypeID.Sex)))
							factData = SexFormatInfo.Format(person.Sex);
						else
							factData = fact.ToString();

						// The short label is used when present, otherwise the full label.
						var factType = string.IsNullOrEmpty(fact.Type.ShortLabel) ? fact.Type.Label : fact.Type.ShortLabel;
						// Facts with a serial-day date sort by that day number as text, e.g.
						// 2451545 gives "2451545". All other facts sort by the shown fact data.
						var factDataSort = fact.Date != null && fact.Date is SDNDate ? ((SDNDate)fact.Date).SerialDayNumber.ToString() : factData;

						ReportUtils.WriteElement(xmlWriter, "colFactType", factType);
						ReportUtils.WriteElement(xmlWriter, "colFactID", fact.ID.ToString());
						ReportUtils.WriteElement(xmlWriter, "colFactData", factData);
						ReportUtils.WriteElement(xmlWriter, "colFactDataSort", factDataSort);
					}
				}
				else
				{
					ReportUtils.WriteElement(xmlWriter, "colSourceCitationID", "ZZZ");
					ReportUtils.WriteElement(xmlWriter, "colSourceCitation", GlobalStrings.NoSourceCitationInformation);
				}

				xmlWriter.WriteEndElement();
			}

			return retStr.ToString();
		}
		#endregion Methods
	}
}
