/*
 * Writes a report of source citations for selected people. It looks up every fact-and-citation
 * pair linked to those people and to their relationships, renders each pair in parallel through
 * the abstract GetSourceUsageString, then writes the fragments into the report in result order.
 * CancelReportGeneration is polled between stages and inside the parallel loop; a set flag stops
 * the loop and makes the method return before writing, leaving the base GenerateData to close the
 * root. Each worker thread renders with its own RichTextBox.
 */
using FTM.Charting.Shared.Models;
using FTM.Data;
using FTM.Shared;
using FTM.UI.PublishModule.Models.ReportOptions;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace FTM.UI.PublishModule.Models.Reports
{
    public abstract class SourceFactsReportDocument : SelectedIndividualsReportDocument
    {
        protected bool _includeFacts;
        protected bool _preferredFactsOnly;
        protected bool _includeNotes;

        protected abstract string GetSourceUsageString(IMasterSource masterSource, ICitation source, IPerson person,
                                                        IFact fact, TextOptions textOptions, RichTextBox richTextCtrl = null);

        /// <summary>
        /// ThreadStatic gives each thread its own field, and a field initializer would run on one
        /// thread only, so the getter creates the control lazily the first time each thread asks.
        /// </summary>
        [ThreadStatic]
        private static RichTextBox _rtb;

        public static RichTextBox ThreadSafeRtf
        {
            get
            {
                return _rtb ?? (_rtb = new RichTextBox());
            }
        }

        /// <summary>
        /// Clears the thread's control before handing it out, so text from that thread's previous
        /// rendering is not carried into the next one.
        /// </summary>
        internal RichTextBox GetRichTextBox()
        {
            ThreadSafeRtf.Clear();
            return ThreadSafeRtf;
        }

        protected SourceFactsReportDocument(BaseReportOptions reportOptions, IDataService dbManager)
            : base(reportOptions, dbManager)
        { } 

        protected override void GenerateReportSpecificData(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            TextOptions textOptions;
            // TryGetValue leaves textOptions at its default when the body text key is absent, and that value
            // is passed on as is.
            reportOptions.FontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out textOptions);
            // The options must be SelectedIndividualReportOptions, or the cast throws. Its keys
            // are the person IDs queried below, and its values resolve each result's PersonID.
            Dictionary<int, IPerson> personLookup = ((SelectedIndividualReportOptions)reportOptions).PersonLookup;
            if (CancelReportGeneration)
            {
                return;
            }

            IList<FTM.Data.NextDB.Managers.Data.FindFactAndCitationsForPersonSearchResult> findFactAndCitationsForPersonResults =
                ((DataManager)dbManager).NextDB.DbFactManager.FindFactAndCitationsForPeople(personLookup.Keys.ToList(), _preferredFactsOnly);

            if (CancelReportGeneration)
            {
                return;
            }

            IList<FTM.Data.NextDB.Managers.Data.FindFactAndCitationsForPersonSearchResult> findFactAndCitationsForRelationshipResults =
                 ((DataManager)dbManager).NextDB.DbFactManager.FindFactAndCitationsForRelationships(personLookup.Keys.ToList(), _preferredFactsOnly);

            // Union merges both result lists and drops entries that the result type's default
            // equality treats as equal.
            List<FTM.Data.NextDB.Managers.Data.FindFactAndCitationsForPersonSearchResult> resultList = findFactAndCitationsForPersonResults.Union(findFactAndCitationsForRelationshipResults).ToList();

            // Each index writes only its own slot, so workers never share an element, and the
            // final order follows resultList whichever thread finishes first.
            string[] usageStrings = new string[resultList.Count];
            var options = new ParallelOptions();
            options.MaxDegreeOfParallelism = Environment.ProcessorCount;

            // The current cleanup setting is saved so the finally block restores it exactly, even
            // if rendering throws.
            bool cleanupDisabled = WeakEventManagerHelper.IsCleanupDisable;
            WeakEventManagerHelper.DisableCleanup(true);
            try
            {
                Utils.FtmParallelFor(0, resultList.Count, (i, state) =>
                {
                    if (CancelReportGeneration)
                    {
                        state.Stop();
                    }
                    var findFactAndCitationsForPersonSearchResult = resultList[i];
                    // Resolves the fact and then the citation on that fact from the result's IDs;
                    // personLookup throws if a result's PersonID is not one of the selected
                    // people.
                    var fact = this.dbManager.Facts.Get((FactID)findFactAndCitationsForPersonSearchResult.FactID);
                    var source = ((ICitationContainer)fact).Citations.Get((SourceID)findFactAndCitationsForPersonSearchResult.CitataionID);

                    IMasterSource masterSource = source.Master;
                    IPerson person = personLookup[findFactAndCitationsForPersonSearchResult.PersonID];

                    usageStrings[i] = GetSourceUsageString(masterSource, source, person, fact, textOptions, GetRichTextBox());
                }, options);
            }
            finally
            {
                WeakEventManagerHelper.DisableCleanup(cleanupDisabled);
            }
            

            if (CancelReportGeneration)
            {
                return;
            }

            // Null slots are dropped before writing; they come from renderers returning null or
            // from iterations skipped after a stop.
            usageStrings = usageStrings.Where(a => a != null).ToArray();
            foreach (string usageString in usageStrings)
            {
                if (CancelReportGeneration)
                {
                    return;
                }
                // WriteRaw inserts the text without escaping, so each usage string must already be
                // well-formed XML for the report output to parse.
                xmlWriter.WriteRaw(usageString);
            } 
        }
    }
}
