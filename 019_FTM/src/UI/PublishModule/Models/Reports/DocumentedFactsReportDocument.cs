/*
 * Produces the documented facts report by reusing the source facts report. It copies this report's
 * options into the base class's flags, then lets the base generate the data, while
 * GetSourceUsageString supplies the row written for each use of a citation. Each row is a
 * tabSourceUsage XML fragment with the person, fact, sort key, source title, repository and
 * citation, plus citation notes and rating when those are chosen. A missing person, master source
 * or citation gets "ZZZ" in place of the ID, along with a fixed text.
 */
using System.IO;
using System.Text;
using System.Xml;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

using FTM.Data;
using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.UI.PublishModule.Utilities;

using System;
using System.Windows.Forms;

namespace FTM.UI.PublishModule.Models.Reports
{
	public sealed class DocumentedFactsReportDocument : SourceFactsReportDocument
	{
        #region Private field members
		/// <summary>
		/// Set from the report options in GenerateReportSpecificData; when true, each row with a
		/// citation also gets a colSourceRating element.
		/// </summary>
		private bool _includeRating;
		#endregion

		#region Initiation
		public DocumentedFactsReportDocument(ReportOptions.BaseReportOptions reportOptions, IDataService dbManager)
			: base(reportOptions, dbManager)
		{
			reportName = "DocumentedFactsReport";
		}
		#endregion

		#region Table Generation Methods
		/// <summary>
		/// Facts are always included; preferred-only, notes and rating come from the options. The
		/// flags must be set before the base call, because the rows it produces read them.
		/// </summary>
		protected override void GenerateReportSpecificData(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
		{
			_includeFacts = true;
			_preferredFactsOnly = ((ReportOptions.DocumentedFactsReportOptions)this.reportOptions).PreferredFactsOnly;
			_includeNotes = ((ReportOptions.DocumentedFactsReportOptions)this.reportOptions).IncludeCitationNotes;
			_includeRating = ((ReportOptions.DocumentedFactsReportOptions)this.reportOptions).IncludeCitationRating;

			base.GenerateReportSpecificData();
		}

		/// <summary>
		/// Writes into a StringBuilder with fragment conformance, so the result is a single element
		/// with no XML declaration, ready for the caller to insert. Fact and source columns are
		/// written only for a fact that is set and not private; otherwise the element holds just
		/// the person columns.
		/// </summary>
		protected override string GetSourceUsageString(IMasterSource masterSource, ICitation source, IPerson person, IFact fact, TextOptions textOptions, RichTextBox richTextCtrl = null)
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.ConformanceLevel = ConformanceLevel.Fragment;
			StringBuilder sb = new StringBuilder();
			using (XmlWriter xmlWriter = XmlWriter.Create(sb, settings))
			{
				xmlWriter.WriteStartElement("tabSourceUsage");

				if (person != null)
				{
					ReportUtils.WriteElement(xmlWriter, "colPersonID", ((IIdentifiable<PersonID>)person).ID.ToString());

					var includedItemOptions = new IncludedItemOptions();
					var formatInfo = ReportUtils.PersonFormatInfoFactory(includedItemOptions);
					// The person is formatted with "R", using format info built from default
					// included-item options.
					ReportUtils.WriteElement(xmlWriter, "colPerson", ((IFormattable)person).ToString("R", formatInfo));
				}
				else
				{
					ReportUtils.WriteElement(xmlWriter, "colPersonID", "ZZZ");
					ReportUtils.WriteElement(xmlWriter, "colPerson", GlobalStrings.NoAssociatedPerson);
				}

				if (fact != null && _includeFacts && !fact.IsPrivate)
				{
					string factTypeString = string.IsNullOrEmpty(fact.Type.ShortLabel) ? fact.Type.Label : fact.Type.ShortLabel;
					string factDataString;
					// The sort key groups rows: "1" for name facts, "2" for a shown sex, and "3"
					// for all others. After the "3" comes the date's serial day number, or the
					// fact text when the date is not an SDNDate, then the fact ID. For example,
					// serial day 2400000 and fact ID 7 give "324000007".
					string factDataSortString = "0";
					if (fact.Type.ID == FactTypeID.Name)
					{
						if (ReportUtils.FactIsPreferredNameFact(person, fact))
							factDataString = ((IFormattableEx)person).ToString("R");
						else if (!ReportUtils.FactIsPreferredNameFact(person, fact) && (ReportUtils.Privatize || fact.IsPrivate == true))
						{
							// When privatizing, a living person's non-preferred name fact shows
							// only the family name and the private first-name text. For a dead
							// person the fact's own text is shown.
							if (!person.IsDead)
							{
								string lastName = person.Name.FamilyName;
								if (string.IsNullOrEmpty(lastName))
								{
									// With no family name, the value stays that empty or null
									// name, without the private first-name text.
									factDataString = lastName;
								}
								else
								{
									factDataString = lastName + ", " + Properties.Resources.PrivateFirstName;
								}
							}
							else
							{
								factDataString = ((IFormattableEx)new PersonName(fact.Text)).ToString("R");
							}

						}
						else
						{
							factDataString = ((IFormattableEx)new PersonName(fact.Text)).ToString("R");
						}
						factDataSortString = "1";
					}
					else if (fact.Type.ID == FactTypeID.Sex)
					{
						if (!ReportUtils.PreferredFactIsPrivate(person, FactTypeID.Sex))
						{
							factDataString = SexFormatInfo.Format(person.Sex);
							factDataSortString = "2";
						}
						else
						{
							// Private sex facts fall back to the fact's own text and the general
							// sort key.
							factDataString = fact.ToString();
							factDataSortString = "3";
							factDataSortString = factDataSortString + ((fact.Date != null && fact.Date is SDNDate) ? ((SDNDate)fact.Date).SerialDayNumber.ToString() : factDataString);
							factDataSortString = factDataSortString + fact.ID;
						}
					}
					else
					{
						factDataString = fact.ToString();
						factDataSortString = "3";
						factDataSortString = factDataSortString + ((fact.Date != null && fact.Date is SDNDate) ? ((SDNDate)fact.Date).SerialDayNumber.ToString() : factDataString);
						factDataSortString = factDataSortString + fact.ID;
					}

					ReportUtils.WriteElement(xmlWriter, "colFactType", factTypeString);
					ReportUtils.WriteElement(xmlWriter, "colFactID", ((IIdentifiable<FactID>)fact).ID.ToString());
					ReportUtils.WriteElement(xmlWriter, "colFactData", factDataString);
					ReportUtils.WriteElement(xmlWriter, "colFactDataSort", factDataSortString);

					string sourceMasterTitle;
					if (masterSource != null)
					{
						sourceMasterTitle = masterSource.ToString();
						IMediaContainer mc = masterSource as IMediaContainer;
						if (mc != null && mc.Media.Count > 0)
						{
							// A space goes between the title and the images marker only when the
							// title is not empty; the citation text below follows the same rule.
							if (!string.IsNullOrEmpty(sourceMasterTitle))
								sourceMasterTitle += " ";
							sourceMasterTitle += GlobalStrings.SourceIncludesImages;
						}
						ReportUtils.WriteElement(xmlWriter, "colSourceTitleID", masterSource.ID.ToString());
						ReportUtils.WriteElement(xmlWriter, "colSourceTitle", sourceMasterTitle);
						if (masterSource.Repository != null)
						{
							ReportUtils.WriteElement(xmlWriter, "colRepository", masterSource.Repository.ToString());
						}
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
							string sourceNotes = string.Empty;
							INoteContainer notes = source as INoteContainer;
							if (notes != null)
							{
								// Every note is added in turn; the last paragraph tag is removed
								// once, after the final note.
								foreach (INote note in notes.Notes.GetAll())
								{
									// A cancel stops adding notes; the notes already added are
									// still written.
									if (CancelReportGeneration)
									{
										break;
									}
									sourceNotes = Utils.RtfAppend(sourceNotes, ReportUtils.ApplyReportBodyFormattingToNote(textOptions, note.Text, richTextCtrl), true);
								}
								sourceNotes = ReportUtils.RemoveLastParagraphTag(sourceNotes);
							}
							ReportUtils.WriteElement(xmlWriter, "colSourceNotes", sourceNotes);
						}
						if (_includeRating)
						{
							string score = string.Empty;
							IEvidence ev = source as IEvidence;
							if (ev != null)
							{
								// The score text, plus a marker when the rating was calculated; a
								// justification, when present, follows on a new line.
								score = string.Format(GlobalStrings.SourceRating, ev.Score, ev.Calculated ? GlobalStrings.CalcualtedRating : string.Empty);
								if (!string.IsNullOrEmpty(ev.Justification))
								{
									score = score + "\r\n" + ev.Justification;
								}
							}
							ReportUtils.WriteElement(xmlWriter, "colSourceRating", score);
						}

						ReportUtils.WriteElement(xmlWriter, "colSourceCitationID", ((IIdentifiable<SourceID>)source).ID.ToString());
						string sourceString = ((IFormattableEx)source).ToString();
						IMediaContainer mc = source as IMediaContainer;
						if (mc != null && mc.Media.Count > 0)
						{
							if (!string.IsNullOrEmpty(sourceString))
								sourceString += " ";
							sourceString += GlobalStrings.SourceCitationIncludesImages;
						}
						// The citation text gets the report body formatting without a rich text
						// control, and its last paragraph tag is removed.
						string sourceCite = ReportUtils.ApplyReportBodyFormattingToNote(textOptions, sourceString, null);
						sourceCite = ReportUtils.RemoveLastParagraphTag(sourceCite);
						ReportUtils.WriteElement(xmlWriter, "colSourceCitation", sourceCite);
					}
					else
					{
						ReportUtils.WriteElement(xmlWriter, "colSourceCitationID", "ZZZ");
						ReportUtils.WriteElement(xmlWriter, "colSourceCitation", GlobalStrings.NoSourceCitationInformation);
					}
				}

				xmlWriter.WriteEndElement();
			}

			// Returns the fragment text for the base report to place in its table.
			return sb.ToString();
		}
		#endregion
	}
}
