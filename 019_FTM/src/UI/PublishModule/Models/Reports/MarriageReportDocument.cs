/*
 * Builds a marriage report as XML: one tabRelationship element for each relationship linked to the
 * selected people, holding both partners, the preferred marriage fact and a relation label.
 * GenerateReportSpecificData asks the relationship manager for the relationships of the people in
 * PersonLookup, skips those whose marriage date is a Married or Contract keyword date, and passes
 * the rest to WriteRelationship with one place format and one set of name options for the whole
 * run. SetupSavedElements stores every relationship in the database in the marriage options.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using TaldaTor.Shared;
using FTM.Data;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;
using FTM.UI.PublishModule.Utilities;
using FTM.Charting.Shared.Models;

namespace FTM.UI.PublishModule.Models.Reports
{
    /// <summary>
    /// Class MarriageReportDocument
    /// </summary>
    public sealed class MarriageReportDocument : SelectedIndividualsReportDocument
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MarriageReportDocument"/> class.
        /// </summary>
        /// <param name="reportOptions">The report options.</param>
        /// <param name="dbManager">The data service.</param>
        public MarriageReportDocument(ReportOptions.BaseReportOptions reportOptions, IDataService dbManager)
            : base(reportOptions, dbManager)
        {
            reportName = "MarriageReport";

        }

        #region Overrides

        /// <summary>
        /// Sets up the SavedElements list for saving.
        /// NOTE: If your template has extra dynamic elements
        /// that are added to the display list, be sure 
        /// to add them here to so that the next time
        /// around everything is properly saved
        /// </summary>
        public override void SetupSavedElements()
        {
            // After the base setup, the options receive a new list holding every relationship from
            // the data service, not only those of the selected people.
            base.SetupSavedElements();

            ((ReportOptions.MarriageReportOptions)reportOptions).RelationshipList = new List<IRelationship>(dbManager.Relationships.GetAll());
            return;

        }

       #endregion Overrides
        /// <summary>
        /// Generates the report specific data.
        /// NOTE: You should check cancel flag in each individual loop
        /// in case the user cancelled generation
        /// The fact list will already be built at this time.
        /// </summary>
        protected override void GenerateReportSpecificData(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            Dictionary<int, IPerson> personLookup = ((ReportOptions.SelectedIndividualReportOptions)reportOptions).PersonLookup;

            // Without a person lookup, nothing is written.
            if (personLookup == null)
                return;
            IncludedItemOptions nameOptions = includedItemsLookup[FactTypeID.Name];

            // One format object serves every relationship; "DN" replaces its place format when
            // short place names are requested.
            FactFormatInfo ffi = new FactFormatInfo();
            if (reportOptions.ItemsToIncludeOptions.FactsUseShortPlaceName == true)
            {
                ffi.PlaceFormat = "DN";
            }
            IFtmRelationshipManager mgr = (IFtmRelationshipManager)dbManager.Relationships;

            // SortBySecondary decides the flag passed to GetReleatedRelationshipsSync.
            var includeSeconday = ((ReportOptions.MarriageReportOptions)reportOptions).SortBySecondary;
            foreach (IRelationship r in mgr.GetReleatedRelationshipsSync(personLookup.Keys.ToList(), includeSeconday))
            {
                // Cancellation is checked once per relationship, and returning leaves the elements
                // already written in place.
                if (CancelReportGeneration)
                    return;
                IFact marriage = r.Facts.GetPreferred(FactTypeID.Marriage);
                // A relationship is kept unless its preferred marriage fact has a keyword date of
                // Married or Contract; no marriage fact, no date or a non-keyword date keeps it,
                // and any exception while reading the keyword is swallowed, which also keeps it.
                bool saveAndRemarriagesInclude = true;
                if (marriage != null && marriage.Date != null)
                {
                    try
                    {
                        var keywordDate = marriage.Date as KeywordDate;
                        if (keywordDate != null)
                        {
                            var keyword = keywordDate.Keyword;
                            if (keyword == DateKeyword.Married || keyword == DateKeyword.Contract)
                                saveAndRemarriagesInclude = false;
                        }
                    }
                    catch
                    {

                    }
                }
                if (saveAndRemarriagesInclude)
                    WriteRelationship(xmlWriter, r, marriage, ffi, nameOptions);
            }
        }



        /// <summary>
        /// Writes the relationships.
        /// </summary>
        /// <param name="xmlWriter">The XML writer.</param>
        /// <param name="rel">The relationship.</param>
        private static void WriteRelationship( XmlWriter xmlWriter, IRelationship rel, IFact marriage, FactFormatInfo ffi, IncludedItemOptions nameOptions )
        {
            xmlWriter.WriteStartElement( "tabRelationship" );
            // Cleared when either partner is missing, which leaves colRelation empty.
            bool isPrimaryOrSecondary = true;

            if ( rel.Primary != null )
            {
                string relID = rel.Primary.ID.ToString();
                string relName = rel.Primary.ToString("R");
                string relPrimaryID = rel.Primary.ID.ToString();

                ReportUtils.WriteElement( xmlWriter, "colID1", relID );
                ReportUtils.WriteElement( xmlWriter, "colName1", relName );
                ReportUtils.WriteElement( xmlWriter, "colPrimaryID", relPrimaryID );
            }
            else
            {
                // A missing partner still gets colID and colName elements, with PersonID.None and
                // an empty name, but no colPrimaryID or colSecondaryID.
                ReportUtils.WriteElement( xmlWriter, "colID1", PersonID.None.ToString() );
                ReportUtils.WriteElement( xmlWriter, "colName1", string.Empty );
                isPrimaryOrSecondary = false;                
            }
            if ( rel.Secondary != null )
            {
                string relID = rel.Secondary.ID.ToString();
                string relName = rel.Secondary.ToString("R");
                string relSecondaryID = rel.Secondary.ID.ToString();

                ReportUtils.WriteElement( xmlWriter, "colID2", relID );
                ReportUtils.WriteElement( xmlWriter, "colSecondaryID", relSecondaryID );
                ReportUtils.WriteElement( xmlWriter, "colName2", relName );
            }
            else
            {
                ReportUtils.WriteElement( xmlWriter, "colID2", PersonID.None.ToString() );
                ReportUtils.WriteElement( xmlWriter, "colName2", string.Empty );
                isPrimaryOrSecondary = false;
            }


            // A private marriage writes no marriage columns at all, while a missing one writes an
            // empty colMarriage.
            if ( marriage != null && !marriage.IsPrivate)
            {
                ReportUtils.WriteFactDateAndPlace( xmlWriter, marriage, "colMarriage", "colMarriageDate", "colMarriagePlace", ffi );

            }
            else if ( marriage == null )
            {
                ReportUtils.WriteElement( xmlWriter, "colMarriage", "" );
            }


            ReportUtils.WriteElement( xmlWriter, "colRelation", isPrimaryOrSecondary ? RelationshipFormatInfo.Format( "I", rel ) : "" );
            xmlWriter.WriteEndElement();
        }
    }
}
