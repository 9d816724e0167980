/*
 * Builds the data errors report: each selected person's facts, and the facts of that person's
 * relationships, are checked for improbable dates, and the findings whose flags are in the report
 * filter are kept. GenerateReportSpecificData writes the output and BuildErrorsDictionary does the
 * checking. The checking runs in batches of up to 1000 people; each batch loads its fact boxes
 * first, then checks its people in parallel under a shared lock. ErrorsToString turns findings
 * into display text, and the result is sorted by last name before it is written. Cancellation is
 * checked throughout and ends work early, keeping what has been gathered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

using FTM.UI.PublishModule.Utilities;
using FTM.Shared.XmlUtil;
using FTM.Data;
using FTM.Shared;

namespace FTM.UI.PublishModule.Models.Reports
{
	public sealed class DataErrorsReportDocument : SelectedIndividualsReportDocument
	{
        #region Initiation

        /// <summary>
        /// A one-character string holding the control character 0x1F, which XML 1.0 does not allow
        /// in text content; names that contain it are encoded before they are written.
        /// </summary>
        readonly string _hex1F = new string((char)0x1F, 1);
		/// <summary>
		/// Only sets the report name; the options and data service go to the base class.
		/// </summary>
		public DataErrorsReportDocument(ReportOptions.BaseReportOptions reportOptions, IDataService dbManager)
			: base(reportOptions, dbManager)
		{
			reportName = "DataErrorsReport";
        }

		#endregion

        /// <summary>
        /// Writes one DataError element for each entry from BuildErrorsDictionary, in its sorted
        /// order. Each element holds the name in LFM format, the person ID, the birth date when it
        /// is shown, and all of the person's error texts in one Error element, one per line. A
        /// cancel stops the loop before the next person.
        /// </summary>
        protected override void GenerateReportSpecificData(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
		{
            foreach (Tuple<IPerson, List<string>> t in BuildErrorsDictionary())
			{
				if (CancelReportGeneration)
					return;

				IPerson person = t.Item1;

				StringBuilder sb = new StringBuilder();
				foreach (var error in t.Item2)
				{
					// A cancel here stops adding lines, but this person's element is still written
					// with the lines gathered so far; the outer check then ends the loop.
					if (CancelReportGeneration)
						break;
					sb.AppendLine(error);
				}

				xmlWriter.WriteStartElement("DataError");
                string name = ((IFormattableEx)person.Name).ToString("LFM");
                if (name.Contains(_hex1F))
                    name = XmlDocUtil.EncodeXML(name);
                ReportUtils.WriteElement(xmlWriter, "Name", name);
				ReportUtils.WriteElement(xmlWriter, "PersonID", person.ID.ToString());

				// BirthDate is written only when a birth exists, the preferred birth fact is not
				// private and its date is set; otherwise it is left out.
				if ((person.Birth != null) &&
					(!ReportUtils.PreferredFactIsPrivate(person, FactTypeID.Birth)) &&
					(person.Birth.Date != null))
				{
					ReportUtils.WriteElement(xmlWriter, "BirthDate", ((IFormattableEx)person.Birth.Date).ToString());
				}
				ReportUtils.WriteElement(xmlWriter, "Error", sb.ToString());
				xmlWriter.WriteEndElement();
            }
		}

		/// <summary>
		/// Returns one entry for each person with at least one kept finding, pairing the person
		/// with that person's error texts. The working tuples also carry the name and a fact, which
		/// are used only as sort keys and are dropped from the returned list.
		/// </summary>
		private IList<Tuple<IPerson, List<string>>> BuildErrorsDictionary()
		{
            // The available-memory counter is optional: if it cannot be created, the catch leaves
            // it null and the memory check after each batch is skipped. The using block accepts
            // null.
            PerformanceCounter computerAvailableMemoryCounter = null;
            try
            {
                computerAvailableMemoryCounter = new PerformanceCounter("Memory", "Available MBytes");
            }
            catch
            {
                if (computerAvailableMemoryCounter != null)
                {
                    computerAvailableMemoryCounter.Dispose();
                    computerAvailableMemoryCounter = null;
                }
            }

            using (computerAvailableMemoryCounter)
            {
                var errorsLookup = new List<Tuple<IPerson, List<string>, IPersonName, IFact>>();

                var dataErrorsFilter = BuildDataErrorFilter();
                var nameErrorsFilter = BuildNameErrorFilter();

                var checker = new DataChecker();

                var selIndOptions = (ReportOptions.SelectedIndividualReportOptions)this.reportOptions;

                IFtmFactPrepareManager factsManager = dbManager.Facts as IFtmFactPrepareManager;
                IFtmRelationshipManagerForReports relsManager = dbManager.Relationships as IFtmRelationshipManagerForReports;

                // When the data service lacks either report interface, an empty list is returned
                // and no check runs.
                if (relsManager == null || factsManager == null || selIndOptions == null)
                    return errorsLookup.Select(x => new Tuple<IPerson, List<string>>(x.Item1, x.Item2)).ToList();

                var onlyPreferred = ((ReportOptions.DataErrorsReportOptions)this.reportOptions).PreferredFactsOnly;

                // Relationship IDs for all selected people, fetched in one call and keyed by
                // person ID; a person with no relationships has no key.
                IDictionary<int, IEnumerable<int>> reportPersonRels = relsManager.GetRelationshipsByPersonID(selIndOptions.PersonIds);

                var currentPersonsLookupList = new List<Dictionary<int, IPerson>>();
                var allRelationshipsIdsList = new List<HashSet<int>>();

                // Splits PersonList into batches of 1000. The counter wraps to 0 after every
                // 1000th person, which starts a new person lookup and a new relationship ID set.
                // For example, 2,500 people give batches of 1000, 1000 and 500. The two lists stay
                // aligned by index.
                int iterationCounter = 0;
                Dictionary<int, IPerson> currentPersonsLookup = null;
                HashSet<int> allRelationshipsIds = null;
                foreach (IPerson person in selIndOptions.PersonList)
                {
                    if (iterationCounter == 0)
                    {
                        currentPersonsLookup = new Dictionary<int, IPerson>();
                        currentPersonsLookupList.Add(currentPersonsLookup);
                        allRelationshipsIds = new HashSet<int>();
                        allRelationshipsIdsList.Add(allRelationshipsIds);
                    }

                    // Add throws if a person ID appears twice in PersonList.
                    currentPersonsLookup.Add((int)person.ID, person);

                    if (reportPersonRels.ContainsKey((int)person.ID))
                    {
                        foreach (var rId in reportPersonRels[(int)person.ID])
                        {
                            // The set holds each relationship once, even when two people in the
                            // same batch share it, so its facts are loaded once per batch.
                            allRelationshipsIds.Add(rId);
                        }
                    }

                    iterationCounter = (iterationCounter + 1) % 1000;
                }

                for (int idx = 0; idx < currentPersonsLookupList.Count; idx++)
                {
                    var personsLookup = currentPersonsLookupList[idx];

                    var relationshipsIds = allRelationshipsIdsList[idx].ToList();

                    // Facts for the batch's people, then for their relationships, are prepared in
                    // nested box scopes and are not added to the cache. The parallel check runs
                    // inside both scopes, so it can read from either box.
                    factsManager.PreparePeopleFactBox(personsLookup, null, onlyPreferred: onlyPreferred, addFactsToCache: false,
                        boxScope: peopleFactBox =>
                        {
                            factsManager.PrepareRelationshipsFactBox(relationshipsIds, null, onlyPreferred: onlyPreferred, addFactsToCache: false,
                             boxScope: relationshipsFactbox =>
                             {
                                 // Guards errorsLookup and the tuples' string lists, which all
                                 // parallel workers share.
                                 var errorsLookupLockObject = new object();

                                // Each worker checks one person. On a cancel the worker calls
                                // Break, so no new people are started, and then returns.
                                Utils.FtmParallelForEach(personsLookup, (x, pls) =>
                                {
                                    if (CancelReportGeneration)
                                    {
                                        pls.Break();
                                        return;
                                    }

                                    bool dataErrRes = false;

                                    var person = x.Value;

                                    IList<IFact> personFacts = peopleFactBox.GetPreparedFactsForPerson((int)person.ID);

                                    foreach (IFact f in personFacts ?? new List<IFact>())
                                    {
                                        if (f == null) continue;
                                        IList<DataChecker.ImprobableDate> foundIdates = new List<DataChecker.ImprobableDate>();
                                        // An empty result means the fact has no improbable dates. Only
                                        // dates whose flag is in the report filter are kept.
                                        foundIdates = checker.CheckPersonFactForErrors(person, f as IOwned, f, f.Date);
                                        // True when the check found nothing; the lock body then
                                        // does no work for this fact.
                                        dataErrRes = foundIdates.Count == 0;

                                        // When privatized is set, only findings on birth, death,
                                        // christening and burial facts are kept.
                                        foundIdates = new List<DataChecker.ImprobableDate>(foundIdates.Where(z => (privatized == false || f.Type.ID == FactTypeID.Birth || f.Type.ID == FactTypeID.Death || f.Type.ID == FactTypeID.Christening || f.Type.ID == FactTypeID.Burial)));

                                        lock (errorsLookupLockObject)
                                        {
                                            if (!dataErrRes)
                                            {
                                                // A finding is kept if it shares any flag with the
                                                // filter mask. For example, if the mask holds two
                                                // chosen flags and a finding carries only a third
                                                // flag, the AND gives 0 and the finding is dropped.
                                                foundIdates = foundIdates.Where(id => (dataErrorsFilter & id) != 0).ToList();
                                                if (foundIdates.Count > 0)
                                                {
                                                    // One entry per person: the first fact with a kept
                                                    // finding is stored as Item4 and later serves as a
                                                    // sort key; later findings only add texts.
                                                    var tuple = errorsLookup.FirstOrDefault(t => t.Item1.ID == person.ID);
                                                    if (tuple == null)
                                                    {
                                                        tuple = new Tuple<IPerson, List<string>, IPersonName, IFact>(person, new List<string>(), person.Name, f);
                                                        errorsLookup.Add(tuple);
                                                    }
                                                    ErrorsToString(foundIdates.ToList(), person, f, tuple.Item2);
                                                }
                                            }
                                        }
                                    }

                                    if (CancelReportGeneration)
                                    {
                                        pls.Break();
                                        return;
                                    }

                                    // Every relationship of the person is checked. Its facts are
                                    // read from the batch's relationship box, and a null result
                                    // counts as no facts.
                                    List<IRelationship> personRelations = new List<IRelationship>(person.GetRelationships());

                                    foreach (var rel in personRelations ?? new List<IRelationship>())
                                    {
                                        if (CancelReportGeneration)
                                        {
                                            break;
                                        }

                                        if (rel == null) continue;
                                        // The couple's facts, each checked from the person's side.
                                        var relFactErrors = new List<Tuple<IFact, DataChecker.ImprobableDate>>();
                                        foreach (IFact relFact in relationshipsFactbox.GetPreparedFactsForRelationship((int)rel.ID) ?? new List<IFact>())
                                            if (relFact != null)
                                                relFactErrors.AddRange(checker.CheckPersonFactForErrors(person, relFact as IOwned, relFact, relFact.Date).Select(d => Tuple.Create(relFact, d)));
                                        var foundIdates = relFactErrors.Select(t => t.Item2).ToList();
                                        // dataErrRes is reused here for the relationship's facts;
                                        // true means no finding, and the lock body then does
                                        // nothing.
                                        dataErrRes = foundIdates.Count == 0;
                                        lock (errorsLookupLockObject)
                                        {
                                            if (!dataErrRes)
                                            {
                                                foundIdates = foundIdates.Where(id => (dataErrorsFilter & id) != 0).ToList();
                                                if (foundIdates.Count > 0)
                                                {
                                                Tuple<IPerson, List<string>, IPersonName, IFact> tuple = null;
                                                    IPerson relPerson = null;

                                                    // The person is used when set; otherwise a non-null
                                                    // partner of the relationship is used. An entry
                                                    // created here carries no fact, so only the name
                                                    // takes part in its sorting.
                                                    if (person != null)
                                                        relPerson = person;
                                                    else if (rel.Primary != null && factsManager != null)
                                                        relPerson = rel.Primary;
                                                    else if (rel.Secondary != null && factsManager != null)
                                                        relPerson = rel.Secondary;

                                                    if (relPerson != null)
                                                        tuple = errorsLookup.FirstOrDefault(t => t.Item1.ID == relPerson.ID);

                                                    if (tuple == null)
                                                    {
                                                        tuple = new Tuple<IPerson, List<string>, IPersonName, IFact>(relPerson, new List<string>(),
                                                            relPerson.Name, null);
                                                        errorsLookup.Add(tuple);
                                                    }
                                                // The same relationship can be checked for both
                                                // partners. Each finding is worded with the fact it
                                                // was found on; duplicate texts within one person's
                                                // list are dropped in ErrorsToString.
                                                foreach (var factError in relFactErrors.Where(t => foundIdates.Contains(t.Item2)))
                                                    ErrorsToString(new List<DataChecker.ImprobableDate> { factError.Item2 }, person, factError.Item1, tuple.Item2);
                                                }
                                            }
                                        }
                                    }

                                    if (CancelReportGeneration)
                                    {
                                        pls.Break();
                                        return;
                                    }
                                });
                             });

                        });

                    // After each batch, if the counter reports under 20 MB of available memory, a
                    // full collection is forced before the next batch loads its facts.
                    if (computerAvailableMemoryCounter != null && computerAvailableMemoryCounter.NextValue() < 20)
                        GC.Collect();
                } // current persons iterator
                // Asks the runtime to compact the large object heap at the next full collection;
                // the setting resets after that collection.
                System.Runtime.GCSettings.LargeObjectHeapCompactionMode = System.Runtime.GCLargeObjectHeapCompactionMode.CompactOnce;

                // Sorts by last name, comparing the stored names and first facts. The sort runs
                // after all batches, so the order does not depend on which worker finished first.
                errorsLookup.Sort((x, y) => ReportComparerUtil.CompareLastNameAlphabetically(x.Item3, y.Item3, x.Item4, y.Item4));

                return errorsLookup.Select(x => new Tuple<IPerson, List<string>>(x.Item1, x.Item2)).ToList();
            }
        }

        /// <summary>
        /// Turns date findings for one fact into short texts and appends them to the person's list,
        /// skipping texts already in it. If formatting throws, the flag's own text is added
        /// instead, without the duplicate check. A cancel returns at once, keeping the texts
        /// already added.
        /// </summary>
        private void ErrorsToString(List<DataChecker.ImprobableDate> errors, IPerson person, IFact f, List<string> errStrings)
        {
            foreach (var id in errors)
            {
                if (CancelReportGeneration)
                    return;
                try
                {
                    var formattedError = StatusFormatter.Default.PersonFactImprobableDateErrorShortened(person, f.Type, id);
                    if (!errStrings.Contains(formattedError))
                        errStrings.Add(formattedError);
                }
                catch (Exception)
                {
                    errStrings.Add(id.ToString());
                }
            }
        }

        private void ErrorsToStrings(IEnumerable<DataChecker.ImprobableName> errors, IPerson person, List<string> errStrings, Func<DataChecker.ImprobableName, string> formatter)
        {
            // When privatized is set, the findings on the name itself (DataChecker's Name checks) are
            // left out. Cancellation stops the loop early.
            foreach (var id in errors.TakeWhile(id => !CancelReportGeneration).Where(id => (privatized == true && (id & DataChecker.ImprobableName.Name) == 0) || privatized == false))
            {
                // Same pattern as ErrorsToString, but the formatter comes from the caller. Each
                // new text is added once, and if the formatter throws, the flag's text is added
                // instead.
                try
                {
                    var formattedError = formatter(id);
                    if (!errStrings.Contains(formattedError))
                        errStrings.Add(formattedError);
                }
                catch (Exception)
                {
                    errStrings.Add(id.ToString());
                }
            }
        }

        /// <summary>
        /// Reads the options as DataErrorsReportOptions; the cast throws for any other options
        /// type.
        /// </summary>
        private DataChecker.ImprobableDate BuildDataErrorFilter()
        {
            // Combines the chosen flags into one mask. With nothing chosen the mask is None,
            // and no findings pass the filter.
            return ((ReportOptions.DataErrorsReportOptions)this.reportOptions).ErrorsToInclude.IncludedDateErrors.Aggregate(DataChecker.ImprobableDate.None, (x, y) => x | y);
        }

        /// <summary>
        /// ORs the chosen name error flags into one mask, or returns None when none are chosen.
        /// </summary>
        private DataChecker.ImprobableName BuildNameErrorFilter()
        {
            return ((ReportOptions.DataErrorsReportOptions)this.reportOptions).ErrorsToInclude.IncludedNameErrors.Aggregate(DataChecker.ImprobableName.None, (x, y) => x | y);
        }
	}
}
