/*
 * Writes "tabOrdinance" summary rows for the selected people, sorted by last name. Each person
 * gets one row per relationship, or a single row with blank spouse columns when there is no
 * relationship. An ordinance is marked "X" only when its preferred fact has a date. _wasWritten
 * records the IDs of people already given a row, so later rows for the same person blank the
 * person columns and show "-" for the individual ordinances. The missing-only filter is applied to
 * each row inside WriteOrdinanceSummary.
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
	public sealed class LdsSummaryReportDocument : SelectedIndividualsReportDocument
	{
		/// <summary>
		/// Holds the ID strings of people who already have a written row; it is cleared at the
		/// start of every generation.
		/// </summary>
		private readonly List<string> _wasWritten = new List<string>();

		public LdsSummaryReportDocument(BaseReportOptions reportOptions, IDataService dbManager) : base(reportOptions, dbManager)
		{
			reportName = "LdsSummaryReport";
		}

		//_____ SelectedIndividualsReportDocument methods __________________
		protected override void GenerateReportSpecificData(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
		{
			_wasWritten.Clear();

			// A direct cast, so options of any other type throw InvalidCastException.
			SelectedIndividualReportOptions options = (SelectedIndividualReportOptions)reportOptions;

			// Sorting a new list leaves the order of options.PersonList untouched.
			List<IPerson> list = new List<IPerson>();
			list.AddRange(options.PersonList);
			list.Sort(ReportComparerUtil.CompareLastNameAlphabetically);

			foreach (IPerson person in list)
			{
				if (CancelReportGeneration) return;

				string name = person.Name.ToString("LFM");
				string personId = person.ID.ToString();
				string lifespan = person.ToString("ls");

				IFamilySearchPerson famper = person as IFamilySearchPerson;
				string fsId = (famper != null) ? famper.Id : string.Empty;

				IFact fact = person.Facts.GetPreferred(FactTypeID.BaptismLds);
				// Only a date counts here; a baptism fact with only a place or text leaves the
				// cell empty.
				string baptism = ((fact != null) && (fact.Date != null)) ? "X" : string.Empty;
				fact = person.Facts.GetPreferred(FactTypeID.ConfirmationLds);
				string confirmation = ((fact != null) && (fact.Date != null)) ? "X" : string.Empty;
				fact = person.Facts.GetPreferred(FactTypeID.InitiatoryLds);
				string initiatory = ((fact != null) && (fact.Date != null)) ? "X" : string.Empty;
				fact = person.Facts.GetPreferred(FactTypeID.EndowmentLds);
				string endowment = ((fact != null) && (fact.Date != null)) ? "X" : string.Empty;
				fact = person.Facts.GetPreferred(FactTypeID.SealedToParentsLDS);
				string sealParents = ((fact != null) && (fact.Date != null)) ? "X" : string.Empty;

				IList<IRelationship> rels = person.GetRelationships(true);
				// With no relationships, sealSpouse is empty, so hasAll is false and this row
				// passes the missing-only filter even when all five ordinances are dated.
				if ((rels == null) || (rels.Count <= 0))
				{
					WriteOrdinanceSummary(name, personId, lifespan, fsId, string.Empty, string.Empty, baptism, confirmation, initiatory, endowment, sealParents, string.Empty);
				}
				else
				{
					foreach (IRelationship spouseRel in person.GetRelationships(true))
					{
						string spouse;
						// spouseId stays empty when the spouse is unknown.
						string spouseId = string.Empty;
						if ((spouseRel.Primary != null) && (spouseRel.Primary.ID == person.ID) && (spouseRel.Secondary != null))
						{
							spouse = spouseRel.Secondary.Name.ToString("LFM");
							spouseId = spouseRel.Secondary.ID.ToString();
						}
						else if ((spouseRel.Secondary != null) && (spouseRel.Secondary.ID == person.ID) && (spouseRel.Primary != null))
						{
							spouse = spouseRel.Primary.Name.ToString("LFM");
							spouseId = spouseRel.Primary.ID.ToString();
						}
						else
						{
							spouse = GlobalStrings.UnknownSpouseLabel;
						}

						fact = spouseRel.Facts.GetPreferred(FactTypeID.SealedToSpouseLDS);
						string sealSpouse = ((fact != null) && (fact.Date != null)) ? "X" : string.Empty;

						WriteOrdinanceSummary(name, personId, lifespan, fsId, spouse, spouseId, baptism, confirmation, initiatory, endowment, sealParents, sealSpouse);
					}
				}
			}
		}

		//_____ privates ____________________________________________________
		private void WriteOrdinanceSummary(string personName, string idPerson, string lifespan, string idFamilySearch, string spouseName, string idSpouse, string baptism, string confirmation, string initiatory, string endowment, string sealParents, string sealSpouse)
		{
			LdsSummaryReportOptions options = reportOptions as LdsSummaryReportOptions;
			bool includeMissingOnly = (options != null) ? options.IncludeMissingOnly : false;

			// All six cells must be "X" for a row to count as complete; the spouse sealing is one
			// of them.
			bool hasAll = !string.IsNullOrEmpty(baptism) && !string.IsNullOrEmpty(confirmation) && !string.IsNullOrEmpty(initiatory) && !string.IsNullOrEmpty(endowment) && !string.IsNullOrEmpty(sealParents) && !string.IsNullOrEmpty(sealSpouse);
			if ((!includeMissingOnly) || (!hasAll))
			{
				// Despite its name, wasWritten is true when the person has no row yet, which marks
				// this as their first row. For a person with two spouses, row one is full and row
				// two shows only spouse data. If the missing-only filter drops row one, row two
				// becomes the full row.
				bool wasWritten = !_wasWritten.Contains(idPerson);

				xmlWriter.WriteStartElement("tabOrdinance");
				ReportUtils.WriteElement(xmlWriter, "colPersonName", wasWritten ? personName : "");
				ReportUtils.WriteElement(xmlWriter, "colPersonID", wasWritten ? idPerson : "");
				ReportUtils.WriteElement(xmlWriter, "colLifespan", wasWritten ? lifespan : "");
				ReportUtils.WriteElement(xmlWriter, "colPersonFSID", wasWritten ? idFamilySearch : "");
				ReportUtils.WriteElement(xmlWriter, "colSpouseName", spouseName);
				ReportUtils.WriteElement(xmlWriter, "colSpouseID", idSpouse);
				ReportUtils.WriteElement(xmlWriter, "colBapt", wasWritten ? baptism : "-");
				ReportUtils.WriteElement(xmlWriter, "colConf", wasWritten ? confirmation : "-");
				ReportUtils.WriteElement(xmlWriter, "colInit", wasWritten ? initiatory : "-");
				ReportUtils.WriteElement(xmlWriter, "colEndow", wasWritten ? endowment : "-");
				ReportUtils.WriteElement(xmlWriter, "colSealSP", wasWritten ? sealParents : "-");
				ReportUtils.WriteElement(xmlWriter, "colSealSS", sealSpouse);
				xmlWriter.WriteEndElement();

				// The ID is added only after a row is actually written, so filtered rows do not
				// blank later ones.
				if (!_wasWritten.Contains(idPerson))
				{
					_wasWritten.Add(idPerson);
				}
			}
		}
	}
}
