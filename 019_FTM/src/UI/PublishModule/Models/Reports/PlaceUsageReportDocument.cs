/*
 * Generates the rows of a place usage report. For each place, every fact that references it is
 * traced to its owning person, or to both partners of its owning relationship. A tabPlaceUsage row
 * is written for each such person found in the selected-individuals lookup. SetupSavedElements
 * fills placeList with all places before generation; GenerateReportSpecificData then walks that
 * list, and WritePlaceUsage formats each row.
 */
#region Using Directives
using System.Collections.Generic;
using System.Xml;

using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

using FTM.Shared;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;

using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
#endregion Using Directives

namespace FTM.UI.PublishModule.Models.Reports {
    /// <summary>
    /// Generates a Place Name Usage Report.
    /// </summary>
    public sealed class PlaceUsageReportDocument : SelectedIndividualsReportDocument {
        #region Private Fields

        /// <summary>
        /// Built once with default IncludedItemOptions and shared by every instance, so it does not
        /// take the options of any particular report.
        /// </summary>
        private static readonly PersonFormatInfo formatter = ReportUtils.PersonFormatInfoFactory(new IncludedItemOptions());
        /// <summary>
        /// Empty until SetupSavedElements or the setter fills it; the generator walks it in stored
        /// order.
        /// </summary>
        private List<IPlace> placeList;

        #endregion Private Fields

        #region Public Constructors

        public PlaceUsageReportDocument(BaseReportOptions reportOptions, IDataService dbManager)
            : base(reportOptions, dbManager) {
            reportName = "PlaceUsageReport";
            placeList = new List<IPlace>();
        }

        #endregion Public Constructors

        #region Public Properties

        public List<IPlace> PlaceList {
            get { return placeList; }
            set { placeList = value; }
        }

        #endregion Public Properties

        #region Public Methods
        public override void SetupSavedElements() {
            base.SetupSavedElements();
            // Every place of the tree, in the order the place manager lists them.
            placeList = new List<IPlace>(this.dbManager.Places.GetAll());
        }

        #endregion Public Methods

        #region Private Methods

        protected override void GenerateReportSpecificData(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {

            try {
                // Cleanup is turned off for the whole walk and turned back on in the finally
                // block. It is therefore restored even when cancellation returns early or an
                // exception escapes.
                WeakEventManagerHelper.DisableCleanup(true);
                TextOptions pageOpts1;

                reportOptions.FontOptions.TextOptionsDictionary.TryGetValue(
                     (int)TextType.Report_Body, out pageOpts1);

                Dictionary<int, IPerson> personLookup = (reportOptions as SelectedIndividualReportOptions).PersonLookup;
                PlaceUsageReportOptions ro = reportOptions as PlaceUsageReportOptions;
                foreach (IPlace place in placeList) {
                    if (CancelReportGeneration) {
                        return;
                    }
                    
                    // ShowPlacesIndirect is passed to the reference lookup, and it also chooses
                    // the fact text format when rows are written.
                    IEnumerable<object> usageList = dbManager.Places.GetReferences(place, ro.ShowPlacesIndirect);
                    foreach (object usage in usageList) {
                        // Breaking leaves only the inner loop; the outer check then returns before
                        // the next place.
                        if (CancelReportGeneration) {
                            break;
                        }

                        // References that are not facts are ignored. A relationship-owned fact
                        // yields one row per partner found in the lookup, so a fact shared by a
                        // couple can produce two rows for the same place.
                        if (usage is IFact) {
                            IFact fact = usage as IFact;
                            if ((fact as IOwned).Owner is IPerson) {
                                IPerson person = (fact as IOwned).Owner as IPerson;
                                // Check the person referenced in the fact...
                                if (person != null && personLookup.ContainsKey((int)person.ID)) {
                                    // The fact is passed only when ShowFacts is set; otherwise the
                                    // row carries no fact columns.
                                    WritePlaceUsage(xmlWriter, place, person, ro.ShowFacts ? fact : null, ro.ShowPlacesIndirect);
                                }
                            } else if ((fact as IOwned).Owner is IRelationship) {
                                IRelationship rel = (fact as IOwned).Owner as IRelationship;
                                // Check both persons referenced in the fact...
                                if (rel.Primary != null && personLookup.ContainsKey((int)rel.Primary.ID)) {
                                    WritePlaceUsage(xmlWriter, place, rel.Primary, ro.ShowFacts ? fact : null, ro.ShowPlacesIndirect);
                                }
                                if (rel.Secondary != null && personLookup.ContainsKey((int)rel.Secondary.ID)) {
                                    WritePlaceUsage(xmlWriter, place, rel.Secondary, ro.ShowFacts ? fact : null, ro.ShowPlacesIndirect);
                                }
                            }
                        }
                    }
                }
            } finally {
                WeakEventManagerHelper.DisableCleanup(false);
            }
        }

        /// <summary>
        /// Writes one tabPlaceUsage element. A null place gets the ID text "ZZZ" together with the
        /// no-place name. Fact columns appear only for a non-private fact. Its label prefers
        /// ShortLabel over Label. Its data is replaced by the private text when
        /// ReportUtils.Privatize is set; otherwise it is formatted with one of two format strings
        /// chosen by showPlacesIndrect.
        /// </summary>
        private static void WritePlaceUsage(XmlWriter xmlWriter,
            IPlace place, IPerson person, IFact fact, bool showPlacesIndrect) {
            xmlWriter.WriteStartElement("tabPlaceUsage");
            
            if (place != null) {
                ReportUtils.WriteElement(xmlWriter, "colPlaceID", place.ID.ToString());
                ReportUtils.WriteElement(xmlWriter, "colPlace", place.ToString());
            } else {
                ReportUtils.WriteElement(xmlWriter, "colPlaceID", "ZZZ");
                ReportUtils.WriteElement(xmlWriter, "colPlace", GlobalStrings.NoPlaceName);
            }
            ReportUtils.WriteElement(xmlWriter, "colPersonID", person.ID.ToString());
            ReportUtils.WriteElement(xmlWriter, "colPerson", person.ToString("R", formatter));

            if (fact != null && !fact.IsPrivate) {
                string factLabel = string.IsNullOrEmpty(fact.Type.ShortLabel)
                    ? fact.Type.Label
                    : fact.Type.ShortLabel;
                ReportUtils.WriteElement(xmlWriter, "colFactType", factLabel);
                if (ReportUtils.Privatize) {
                    ReportUtils.WriteElement(xmlWriter, "colFactData", GlobalStrings.Private);
                } else {
                    if (showPlacesIndrect) {
                        ReportUtils.WriteElement(xmlWriter, "colFactData", fact.ToString("DPT"));
                    } else {
                        ReportUtils.WriteElement(xmlWriter, "colFactData", fact.ToString("d; t"));
                    }
                }
            }

            xmlWriter.WriteEndElement();
        }
        #endregion Private Methods
    }
}
