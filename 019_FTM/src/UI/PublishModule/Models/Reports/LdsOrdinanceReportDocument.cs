/*
 * Writes one "tabIndividual" XML row for each selected person and each of that person's
 * relationships. Each row carries the person's name, IDs, birth, death, parents and five
 * individual LDS ordinances, plus a marriage and spouse sealing for the current relationship.
 * Format strings and the missing-only filter come from reportOptions when it is an
 * LdsReportOptions; the person list comes from reportOptions when it is a
 * SelectedIndividualReportOptions. xmlWriter and CancelReportGeneration are inherited from the
 * base report document.
 */
using System.Collections.Generic;
using FTM.Data;
using FTM.Shared;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.Reports
{
	public sealed class LdsOrdinanceReportDocument : SelectedIndividualsReportDocument
	{
		public LdsOrdinanceReportDocument(BaseReportOptions reportOptions, IDataService dbManager) : base(reportOptions, dbManager)
		{
			reportName = "LdsOrdinanceReport";
		}

		//_____ SelectedIndividualsReportDocument methods __________________
		protected override void GenerateReportSpecificData(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
		{
			// These defaults apply when reportOptions is not an LdsReportOptions: every person is
			// written, and both fact kinds use the same format string.
			bool includeMissingOnly = false;
			string factFormatBMD = "DPT";
			string factFormatLDS = "DPT";

			LdsReportOptions ldsOptions = reportOptions as LdsReportOptions;
			if (ldsOptions != null)
			{
				includeMissingOnly = ldsOptions.IncludeMissingOnly;
				factFormatBMD = ldsOptions.FactFormatBMD;
				factFormatLDS = ldsOptions.FactFormatLDS;
			}

			// NOTE: We use a list to prevent collection changed exceptions - areas where used a lot
			SelectedIndividualReportOptions options = reportOptions as SelectedIndividualReportOptions;
			// If the options carry no person list, the report body stays empty.
			if (options != null)
			{
				List<IPerson> personList = new List<IPerson>();
				personList.AddRange(options.PersonList);

				foreach (IPerson person in personList)
				{
					if (CancelReportGeneration) return;

					// When the filter is off, every person is written; when it is on,
					// HasMissingOrdinances decides.
					if (!includeMissingOnly || HasMissingOrdinances(person))
					{
						// nextRel indexes rels, and the do-while writes at least one row even when
						// rels is null or empty. With two relationships, the first pass moves
						// nextRel from 0 to 1 and the loop repeats because 1 < 2; the second pass
						// moves it to 2 and the loop stops.
						int nextRel = 0;

						IList<IRelationship> rels = person.GetRelationships(true);
						do
						{
							// The check comes before WriteStartElement, so breaking here leaves no
							// unclosed element; the outer foreach then returns on its own check.
							if (CancelReportGeneration) break;

							xmlWriter.WriteStartElement("tabIndividual");

							string text = person.Name.ToString("LFM");
							ReportUtils.WriteElement(xmlWriter, "colName", text);
							ReportUtils.WriteElement(xmlWriter, "colID", person.ID.ToString());

							// The FSID column is left out entirely for people who are not
							// IFamilySearchPerson.
							IFamilySearchPerson famper = person as IFamilySearchPerson;
							if (famper != null)
							{
								ReportUtils.WriteElement(xmlWriter, "colFSID", famper.Id);
							}

							if (person.Birth != null)
							{
								text = person.Birth.ToString(factFormatBMD);
								ReportUtils.WriteElement(xmlWriter, "colBirth", text);
							}
							if (person.Death != null)
							{
								text = person.Death.ToString(factFormatBMD);
								ReportUtils.WriteElement(xmlWriter, "colDeath", text);
							}

							IPerson father = person.Father;
							if (father != null)
							{
								text = father.Name.ToString("LFM");
								ReportUtils.WriteElement(xmlWriter, "colFather", text);
								ReportUtils.WriteElement(xmlWriter, "colFatherID", father.ID.ToString());
							}

							IPerson mother = person.Mother;
							if (mother != null)
							{
								text = mother.Name.ToString("LFM");
								ReportUtils.WriteElement(xmlWriter, "colMother", text);
								ReportUtils.WriteElement(xmlWriter, "colMotherID", mother.ID.ToString());
							}

							// An ordinance column appears only when a preferred fact holds a date,
							// place or text. Its status column reads "Date" when a date exists and
							// "PlaceText" otherwise.
							IFact fact = person.Facts.GetPreferred(FactTypeID.BaptismLds);
							if ((fact != null) && HasData(fact))
							{
								text = fact.ToString(factFormatLDS);
								ReportUtils.WriteElement(xmlWriter, "colBapt", text);
								ReportUtils.WriteElement(xmlWriter, "colBaptStatus", (fact.Date != null) ? "Date" : "PlaceText");
							}

							fact = person.Facts.GetPreferred(FactTypeID.ConfirmationLds);
							if ((fact != null) && HasData(fact))
							{
								text = fact.ToString(factFormatLDS);
								ReportUtils.WriteElement(xmlWriter, "colConf", text);
								ReportUtils.WriteElement(xmlWriter, "colConfStatus", (fact.Date != null) ? "Date" : "PlaceText");
							}

							fact = person.Facts.GetPreferred(FactTypeID.InitiatoryLds);
							if ((fact != null) && HasData(fact))
							{
								text = fact.ToString(factFormatLDS);
								ReportUtils.WriteElement(xmlWriter, "colInit", text);
								ReportUtils.WriteElement(xmlWriter, "colInitStatus", (fact.Date != null) ? "Date" : "PlaceText");
							}

							fact = person.Facts.GetPreferred(FactTypeID.EndowmentLds);
							if ((fact != null) && HasData(fact))
							{
								text = fact.ToString(factFormatLDS);
								ReportUtils.WriteElement(xmlWriter, "colEndow", text);
								ReportUtils.WriteElement(xmlWriter, "colEndowStatus", (fact.Date != null) ? "Date" : "PlaceText");
							}

							fact = person.Facts.GetPreferred(FactTypeID.SealedToParentsLDS);
							if ((fact != null) && HasData(fact))
							{
								text = fact.ToString(factFormatLDS);
								ReportUtils.WriteElement(xmlWriter, "colSealP", text);
								ReportUtils.WriteElement(xmlWriter, "colSealPStatus", (fact.Date != null) ? "Date" : "PlaceText");
							}

							// Each pass takes the next relationship, so every row after the first
							// repeats the person columns with a different spouse. A null
							// relationship still uses up its index but adds no marriage columns.
							if ((rels != null) && (nextRel < rels.Count))
							{
								IRelationship rel = rels[nextRel];
								++nextRel;

								if (rel != null)
								{
									ReportUtils.GetSpouse(person, rel);

									string spouse;
									// The spouse is whichever side of the relationship is not this
									// person, matched by ID; if neither side matches, the
									// unknown-spouse label is used.
									if ((rel.Primary != null) && (rel.Primary.ID == person.ID) && (rel.Secondary != null))
									{
										spouse = rel.Secondary.Name.ToString("LFM");
									}
									else if ((rel.Secondary != null) && (rel.Secondary.ID == person.ID) && (rel.Primary != null))
									{
										spouse = rel.Primary.Name.ToString("LFM");
									}
									else
									{
										spouse = GlobalStrings.UnknownSpouseLabel;
									}

									// The marriage column is always written for a non-null
									// relationship. A fact text "T" gives "T (spouse name)", and
									// an empty fact text gives "(spouse name)" with no leading
									// space.
									fact = rel.Facts.GetPreferred(FactTypeID.Married);
									if (fact != null)
									{
										text = fact.ToString(factFormatBMD);
										if (!string.IsNullOrEmpty(text)) text += " ";
										text += string.Format("({0})", spouse);
										ReportUtils.WriteElement(xmlWriter, "colMarriage", text);
									}
									else
									{
										text = string.Format("({0})", spouse);
										ReportUtils.WriteElement(xmlWriter, "colMarriage", text);
									}

									fact = rel.Facts.GetPreferred(FactTypeID.SealedToSpouseLDS);
									if ((fact != null) && HasData(fact))
									{
										text = fact.ToString(factFormatLDS);
										ReportUtils.WriteElement(xmlWriter, "colSealS", text);
										ReportUtils.WriteElement(xmlWriter, "colSealSStatus", (fact.Date != null) ? "Date" : "PlaceText");
									}
								}
							}

							// Closes the row that was opened at the top of this pass.
							xmlWriter.WriteEndElement();
						} while ((rels != null) && (nextRel < rels.Count)); // write individual row per spouse
					}
				}
			}
		}

		//_____ privates ____________________________________________________
		private static bool HasData(IFact fact)
		{
			// A fact counts as empty only when it has no date, no place and no text.
			if ((fact.Date == null) && (fact.Place == null) && string.IsNullOrEmpty(fact.Text))
				return false;
			return true;
		}

		/// <summary>
		/// An ordinance counts as missing when its preferred fact is absent or undated, so a
		/// place-only ordinance is missing here even though the report still prints it with a
		/// "PlaceText" status. The method returns true at the first missing individual ordinance or
		/// the first relationship without a dated spouse sealing. It returns false only when all
		/// five ordinances and every sealing are dated.
		/// </summary>
		private static bool HasMissingOrdinances(IPerson person)
		{
			List<FactTypeID> ordSingle = new List<FactTypeID>();
			ordSingle.Add(FactTypeID.BaptismLds);
			ordSingle.Add(FactTypeID.ConfirmationLds);
			ordSingle.Add(FactTypeID.InitiatoryLds);
			ordSingle.Add(FactTypeID.EndowmentLds);
			ordSingle.Add(FactTypeID.SealedToParentsLDS);
			foreach (FactTypeID ft in ordSingle)
			{
				IFact fact = person.Facts.GetPreferred(ft);
				if ((fact == null) || (fact.Date == null))
					return true;
			}
			foreach (IRelationship rel in person.GetRelationships(false))
			{
				IFact fact = rel.Facts.GetPreferred(FactTypeID.SealedToSpouseLDS);
				if ((fact == null) || (fact.Date == null))
					return true;
			}
			return false;
		}
	}
}
