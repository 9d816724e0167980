/*
 * Builds a report that lists each person whose name or fact dates the data checker flags as
 * improbable. LoadItemsSource takes a dictionary of persons and hands it to ScanErrors. ScanErrors
 * works through the persons in batches of up to 1000: it prepares fact boxes for each batch's
 * people and their relationships, then checks each person in parallel and gathers that person's
 * formatted findings into a prototype. The prototypes are then sorted by last name. The item
 * count, item creation and person indexing all read that list, so LoadItemsSource must run before
 * them. RenderItem writes each item as a row with three columns: name, birth date and errors.
 */
using FTM.BaseWPF.Reports.Document;
using FTM.Data;
using FTM.Data.DF;
using FTM.Data.NextDB;
using FTM.Reports;
using FTM.Shared;
using FTM.Themes;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime;
using System.Threading;

namespace FTM.Workspace.Publish.Reports.DataErrors
{
    public class DataErrorsSource : BaseReportSource<DataErrorsContext>
    {
        public DataErrorsSource(DataErrorsContext ctx) : base(ctx)
        {
            AddTableHeader("DataErrorsHeader", "DataErrorsHeader");
        }

        /// <summary>
        /// Copied from the data service's read-only flag. When it is set, ErrorsToStrings drops the
        /// TwoFirstName, TwoMiddleName and TwoLastName findings.
        /// </summary>
        bool _privatized;

        List<DataErrorsItemPrototype> _prototypes;

        /// <summary>
        /// Before LoadItemsSource has run, _prototypes is null, so the count is 0.
        /// </summary>
        protected override int ItemsCountImpl => _prototypes?.Count ?? default;

        protected override ReportDataItem CreateItemAtIndexImpl(int idx) => _prototypes[idx].CreateItem(idx, Context);

        protected override bool IsNoDataReportSupported => true;

        /// <summary>
        /// Used when there are no prototypes, giving a single placeholder item with index 0.
        /// </summary>
        protected override ReportDataItem CreateNoDataReportItemImpl() => new DataErrorsItem(0, Context);

        protected override void LoadItemsSource(object src, CancellationToken token)
        {
            base.LoadItemsSource(src, token);
            _prototypes = new List<DataErrorsItemPrototype>();

            // Set before scanning because the parallel workers read it through ErrorsToStrings.
            _privatized = Context.DataService.IsReadOnly;
            // src must be this dictionary type; any other type makes the cast throw
            // InvalidCastException.
            var persons = (IReadOnlyDictionary<int, IPerson>)src;
            ScanErrors(persons, token);

            var nameCache = new ReportComparerUtil.NamesCache();

            // Sorting runs after all parallel adds have finished, so the final order depends on
            // names and not on thread scheduling.
            _prototypes?.Sort((x, y) => ReportComparerUtil.CompareLastNameAlphabetically(x.Person, y.Person, nameCache));
        }

        /// <summary>
        /// The star widths 3:2:4 split the table into ninths: Name gets 3/9, Birth Date 2/9 and
        /// Potential Error 4/9.
        /// </summary>
        protected override HeaderInfo[] GetDocumentColumns(IContentRendererProvider provider)
            => new[]
            {
                new HeaderInfo(Localized.Get("Name"), TableColumnWidth.FromStar(3)),
                new HeaderInfo(Localized.Get("Birth Date"), TableColumnWidth.FromStar(2)),
                new HeaderInfo(Localized.Get("Potential Error"), TableColumnWidth.FromStar(4)),
            };

        /// <summary>
        /// Registers the persons of every prototype with the render context. It returns true even
        /// when nothing was loaded.
        /// </summary>
        internal override bool TryIndexPersons(IBaseReportRenderContext brrc)
        {
            if(_prototypes != null)
            {
                foreach (var prototype in _prototypes)
                    prototype.AddIndexedPersons(brrc);
            }
            
            return true;
        }

        protected override void RenderItem(ReportDataItem inItem, TableRowProvider rowProvider, IDocumentRenderContext renderContext)
        {
            var item = (DataErrorsItem)inItem;

            var row = rowProvider.GetNewRow();

            using (var par = row.CellAtIndex(0).AddParagraph(STYLE_ID_DEFAULT_PAR))
            {
                par.AddStyledText(item.Name, STYLE_ID_PERSON_NAME_BASE);
                // A person index entry is written only when the render context supports indexing.
                if (renderContext is IBaseReportRenderContext brrc)
                {
                    brrc.ProcessPersonIndex(par, item.PersonID);
                }
            }

            using (var par = row.CellAtIndex(1).AddParagraph(STYLE_ID_DEFAULT_PAR))
            {
                par.AddStyledText(item.Birth, STYLE_ID_DATE);
            }

            row.CellAtIndex(2).AddParagraphsFromText(item.Errors, STYLE_ID_DEFAULT_PAR);
        }


        private void ScanErrors(IReadOnlyDictionary<int, IPerson> persons, CancellationToken token)
        {
            PerformanceCounter counter = null;
            // If creating the counter throws, counter stays null. The using block accepts null,
            // and the low-memory check later is then skipped.
            try
            {
                counter = new PerformanceCounter("Memory", "Available MBytes");
            }
            catch
            {
                if(counter != null)
                {
                    counter.Dispose();
                    counter = null;
                }
            }

            using (counter)
            {
                // These IDs are used only to look up relationships for every person in the report.
                var personIDs = persons?.Keys.ToList();

                // Each filter ORs the selected flags into one bitmask. An empty selection yields
                // the enum's default value.
                var dataErrorsFilter = BuildDataErrorFilter();
                var nameErrorsFilter = BuildNameErrorFilter();

                var checker = new DataChecker();

                var factManager = Context.DataService.Facts as IFtmFactPrepareManager;
                // If either manager lacks the needed interface, scanning stops with no prototypes,
                // and the report falls back to the no-data item.
                if (!(Context.DataService.Relationships is IFtmRelationshipManagerForReports relationshipManager) ||
                    factManager == null)
                    return;

                var onlyPreferred = Context.PreferredFactsOnly;
                // Maps each person ID to the IDs of that person's relationships.
                IDictionary<int, IEnumerable<int>> reportPersonRels = relationshipManager.GetRelationshipsByPersonID(personIDs);

                // batches and relationshipSets are parallel lists: the entries at the same index
                // belong to the same batch.
                List<Dictionary<int, IPerson>> batches = new List<Dictionary<int, IPerson>>();
                List<HashSet<int>> relationshipSets = new List<HashSet<int>>();
                {
                    int i = 0;
                    Dictionary<int, IPerson> batch = null;
                    HashSet<int> relSet = null;

                    foreach (var p in persons)
                    {
                        var person = p.Value;
                        // i counts positions within the current batch, and a new batch starts
                        // whenever it is 0. For example, 2500 persons give batches of 1000, 1000
                        // and 500.
                        if (i == 0)
                        {
                            batch = new Dictionary<int, IPerson>();
                            batches.Add(batch);

                            relSet = new HashSet<int>();
                            relationshipSets.Add(relSet);
                        }
                        batch.Add((int)person.ID, person);

                        // Because relSet is a HashSet, a relationship shared by two persons in the
                        // same batch is stored once. It can still appear in the sets of two
                        // different batches.
                        if (reportPersonRels.ContainsKey((int)person.ID))
                        {
                            foreach (var rId in reportPersonRels[(int)person.ID])
                                relSet.Add(rId);
                        }
                        if (++i >= 1000) i = 0;
                    }
                }

                for (int i = 0; i < batches.Count; i++)
                {
                    var batch = batches[i];
                    var relationships = relationshipSets[i].ToList();
                    // The error checks run inside the innermost callback, where both the batch's
                    // people fact box and its relationship fact box have been prepared.
                    factManager.PreparePeopleFactBox(batch, null, onlyPreferred, false, peopleFactBox => 
                    {
                        factManager.PrepareRelationshipsFactBox(
                                relationships, 
                                null, 
                                onlyPreferred, 
                                false, 
                                relationshipsFactbox => 
                                {
                                    // Persons are checked in parallel. Each worker has its own
                                    // errStrings, and the only shared state it touches is
                                    // _prototypes, through AddErrors.
                                    FTM.Shared.Utils.FtmParallelForEach(batch, (pair, state) =>
                                    {
                                        var person = pair.Value;
                                        var errStrings = new List<string>();
                                        // Name findings are collected first, so they lead each
                                        // person's list, followed by date findings for each fact.
                                        ErrorsToStrings(checker.CheckPersonForErrors(nameErrorsFilter, person, null, null), person, errStrings,
                                                        id => StatusFormatter.Default.PersonNameImprobableErrorShortened(person, person.Name, id));

                                        foreach (var fact in ((IFactContainer)person).Facts.GetAll())
                                        {
                                            // The same fact is passed both as the owner and as the
                                            // fact being checked, together with its own date.
                                            ErrorsToString(checker.CheckPersonFactForErrors(dataErrorsFilter, person, fact as IOwned, fact, fact.Date),
                                                           person, fact, errStrings);
                                        }

                                        // Only persons with at least one finding become report
                                        // items.
                                        if (errStrings.Count > 0)
                                            AddErrors(person, errStrings);
                                    });
                                });
                    });

                    // After each batch, a full collection is forced if the counter reports less
                    // than 20 MB of available memory.
                    if (counter != null && counter.NextValue() < 20) GC.Collect();
                }

                // Asks the runtime to compact the large object heap once during the next blocking
                // full collection.
                GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
            }
        }

        private void AddErrors(IPerson person, List<string> errStrings)
        {
            var prototype = new DataErrorsItemPrototype(person, errStrings);

            // The lock is needed because AddErrors is called concurrently from the parallel
            // workers.
            lock(_prototypes)
            {
                _prototypes.Add(prototype);
            }
        }

        private void ErrorsToString(IEnumerable<DataChecker.ImprobableDate> errors, IPerson person, IFact f, List<string> errStrings)
        {
            foreach (var error in errors)
            {
                try
                {
                    // The same formatted text is not added twice, even when several facts produce
                    // it.
                    var formattedError = StatusFormatter.Default.PersonFactImprobableDateErrorShortened(person, f.Type, error);
                    if (!errStrings.Contains(formattedError))
                    {
                        errStrings.Add(formattedError);
                    }
                }
                catch (Exception)
                {
                    // If formatting fails, the enum's ToString is added instead, without the
                    // duplicate check.
                    errStrings.Add(error.ToString());
                }
            }
        }

        private void ErrorsToStrings(IEnumerable<DataChecker.ImprobableName> errors, IPerson person, List<string> errStrings,
            Func<DataChecker.ImprobableName, string> formatter)
        {
            // Since && binds tighter than ||, this reads (privatized and not one of the three
            // duplicate-name flags) or not privatized. When not privatized, every finding passes.
            foreach (var error in errors.Where<DataChecker.ImprobableName>(id =>
                                                                               _privatized && id != DataChecker.ImprobableName.TwoFirstName &&
                                                                               id != DataChecker.ImprobableName.TwoMiddleName &&
                                                                               id != DataChecker.ImprobableName.TwoLastName ||
                                                                               !_privatized))
            {
                try
                {
                    var formattedError = formatter(error);

                    if (!errStrings.Contains(formattedError))
                    {
                        errStrings.Add(formattedError);
                    }
                }
                catch (Exception)
                {
                    errStrings.Add(error.ToString());
                }
            }
        }

        private DataChecker.ImprobableDate BuildDataErrorFilter()
        {
            // For example, if two date flags A and B are selected, the result is A | B.
            return Context.ErrorsToInclude.IncludedDateErrors.Aggregate(default(DataChecker.ImprobableDate), (x, y) => x | y);
        }

        private DataChecker.ImprobableName BuildNameErrorFilter()
        {
            return Context.ErrorsToInclude.IncludedNameErrors.Aggregate(default(DataChecker.ImprobableName), (x, y) => x | y);
        }
    }
}
