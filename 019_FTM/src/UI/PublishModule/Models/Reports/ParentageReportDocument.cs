/*
 * Writes the parentage report as XML. For each selected person it writes one tabPersonParents
 * element per parent relationship, or a single element with blank parent columns when the person
 * has none. Each element holds the person's name and ID, the relationship's Primary and Secondary
 * in the father and mother columns, and the person's relationship nature to each, taken from the
 * matching child entry. All names use the "R" format through one static formatter.
 */
using System;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Data;

using System.Collections.Generic;
using System.Xml;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;

using System.Diagnostics.CodeAnalysis;

namespace FTM.UI.PublishModule.Models.Reports
{
	/// <summary>
	/// Class generating text for the Parentage report.
	/// </summary>
	public sealed class ParentageReportDocument : SelectedIndividualsReportDocument
	{
		/// <summary>
		/// This formatter is built once from default options and shared by every instance, so names
		/// do not follow the report's included-item settings.
		/// </summary>
		private static readonly PersonFormatInfo formatter = ReportUtils.PersonFormatInfoFactory(new IncludedItemOptions());

		/// <summary>
		/// default constructor
		/// </summary>
		/// <param name="reportOptions">describes report's options</param>
		/// <param name="dbManager">to get data from db</param>
		[SuppressMessage("Microsoft.Globalization", "CA1301:AvoidDuplicateAccelerators", MessageId = "T")]
		public ParentageReportDocument(BaseReportOptions reportOptions, IDataService dbManager)
			: base(reportOptions, dbManager)
		{
			reportName = "ParentageReport";
		}

		/// <summary>
		/// Concrete class must implement this to generate the specific report data for their report
		/// </summary>
		protected override void GenerateReportSpecificData(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
		{
			foreach (IPerson person in (reportOptions as SelectedIndividualReportOptions).PersonList)
			{
				if (CancelReportGeneration)
					return;
				IList<IRelationship> parentRels = person.GetParents();

				// A null or empty parent list still yields one row, so the person is always
				// listed.
				if (parentRels != null && parentRels.Count > 0)
				{
					foreach (IRelationship rel in parentRels)
					{
						if (CancelReportGeneration)
							break;
						// Write the current to the output document.
						WritePersonParents(xmlWriter, person, rel);
					}
				}
				else
				{
					WritePersonParents(xmlWriter, person, null);
				}
			}
		}

		private void WritePersonParents(XmlWriter xmlWriter, IPerson person, IRelationship rel)
		{
            xmlWriter.WriteStartElement("tabPersonParents");
			// A null person yields an empty tabPersonParents element.
			if (person != null)
			{
				bool hasParent1 = false;
				bool hasParent0 = false;
				ReportUtils.WriteElement(xmlWriter, "colPerson", person.ToString("R", formatter));
				ReportUtils.WriteElement(xmlWriter, "colPersonID", person.ID.ToString());
                
				if (rel != null && rel.Primary != null)
                {
                    ReportUtils.WriteElement(xmlWriter, "colFather", rel.Primary.ToString("R", formatter));
                    ReportUtils.WriteElement(xmlWriter, "colFatherID", rel.Primary.ID.ToString());
					hasParent1 = true;
                }
                
				if (rel != null && rel.Secondary != null)
                {
                    ReportUtils.WriteElement(xmlWriter, "colMother", rel.Secondary.ToString("R", formatter));
                    ReportUtils.WriteElement(xmlWriter, "colMotherID", rel.Secondary.ID.ToString());
					hasParent0 = true;
				}

				// When one parent is missing, its name and relation columns get "---"; when both
				// are missing, all four parent columns are written empty. The relation of a parent
				// who is present is filled in later from the child entry.
				if (hasParent1 && !hasParent0)
				{
					ReportUtils.WriteElement(xmlWriter, "colMother", "---");
					ReportUtils.WriteElement(xmlWriter, "colMotherRelation", "---");
				}
				else if (!hasParent1 && hasParent0)
				{
					ReportUtils.WriteElement(xmlWriter, "colFather", "---");
					ReportUtils.WriteElement(xmlWriter, "colFatherRelation", "---");
				}
				else if(!hasParent1 && !hasParent0)
				{
					ReportUtils.WriteElement(xmlWriter, "colFather", "");
					ReportUtils.WriteElement(xmlWriter, "colFatherRelation", "");
					ReportUtils.WriteElement(xmlWriter, "colMother", "");
					ReportUtils.WriteElement(xmlWriter, "colMotherRelation", "");
				}

                if (rel != null)
                {
					foreach (IChild child in rel.GetChildren(true))
					{
						if (CancelReportGeneration)
							break;
						// Only the child entry equal to this person supplies the natures; father
						// nature is written only when a Primary exists, and mother nature only
						// when a Secondary exists.
						if (person.Equals(child.Person))
						{
							if (hasParent1)
								ReportUtils.WriteElement(xmlWriter, "colFatherRelation", RelationshipFormatInfo.Format(child.RelationshipWithFather.Nature));
							if (!hasParent0)
								break;
							ReportUtils.WriteElement(xmlWriter, "colMotherRelation", RelationshipFormatInfo.Format(child.RelationshipWithMother.Nature));
							break;
						}
					}
                }
            }
            xmlWriter.WriteEndElement();
		}
	}
}
