using FTM.Data;
using FTM.Data.NextDB.Managers.Data;
using FTM.Reports;
using FTM.UI.PublishModule.Models.Reports;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace FTM.Workspace.Publish.Reports {
    /// <summary>
    /// Base class for sources reports
    /// </summary>
    public abstract class SourcesBaseSource<ContextT> : BaseReportSource<ContextT>
        where ContextT : BaseReportContext {

        protected bool _preferredFactsOnly;

        protected SourcesBaseSource(ContextT ctx)
            : base(ctx) {
        }

        protected override void LoadItemsSource(object src, CancellationToken token) {
            base.LoadItemsSource(src, token);
            // src must be an IReadOnlyDictionary<int, IPerson> keyed by person ID. Any other type
            // throws InvalidCastException here, and every PersonID in the results must be one of
            // its keys.
            IReadOnlyDictionary<int, IPerson> peoplesMap = (IReadOnlyDictionary<int, IPerson>)src;
            List<int> peopleIds = peoplesMap.Keys.ToList();
            // _preferredFactsOnly is passed to both queries, so a subclass must set it before this
            // load runs.
            IList<FindFactAndCitationsForPersonSearchResult> factCitationPeople = ((DataManager)(object)Context.DataService).NextDB.DbFactManager.FindFactAndCitationsForPeople(peopleIds, _preferredFactsOnly);
            // Cancellation is checked between the two queries, so a cancelled load skips the
            // relationship query.
            token.ThrowIfCancellationRequested();
            IList<FindFactAndCitationsForPersonSearchResult> factCitationRelationships = ((DataManager)(object)Context.DataService).NextDB.DbFactManager.FindFactAndCitationsForRelationships(peopleIds, _preferredFactsOnly);
            token.ThrowIfCancellationRequested();
            //The optimization from the algorithms is in finding that list, now we have to sift through the results looking for facts and citations
            //Nice to know: The union is scanned in order, so we must first scan over people, then relationships, since they are also separate lists in the algorithm
            var list = factCitationPeople.Union(factCitationRelationships).ToList();
            FactManager facts = Context.DataService.Facts;
            foreach (var res in list) {
                IFact fact = facts.Get(res.FactID);
                // This cast assumes every returned fact is an ICitationContainer, and it throws
                // otherwise.
                ICitation cit = ((ICitationContainer)fact).Citations.Get(res.CitataionID);
                IPerson person = peoplesMap[res.PersonID];
                AppendCitation(cit, fact, person);
            }
        }

        /// <summary>
        /// Adds cached citation information using appropriate ordering.
        /// </summary>
        protected virtual void AppendCitation(ICitation citation, IFact fact, IPerson person) { }

        protected virtual void ScanSources() { }
    }
}
