/*
 * Merges several facts of one type from a fact container into a single fact. Facts lists the
 * container's facts of the configured type in date order, SelectFacts loads the chosen facts into
 * a fresh FactMergeManager, and PerfomMerge builds the result from edited values and merges them.
 * FactContainer and FactType must be set before Facts or PerfomMerge is used, and SelectFacts must
 * run before PerfomMerge.
 */
namespace FTM.UI.Common
{
    using System;
    using System.Collections.Generic;
    using FTM.Shared;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using Microsoft.Practices.SmartClient.Library;
    using TaldaTor.Shared;
    using TaldaTor.Shared.Interfaces;

    public class MergeDuplicateFactsPresenter : Presenter<IMergeDuplicateFacts>
    {
        private FactMergeManager _factMergeManager;

        [EventPublication("PersonFactSelected")]
        public event EventHandler<FTM.Shared.EventArgs<IFact>> FactSelected;
        
        public IFactContainer FactContainer { get; set; }

        public IFactType FactType { get; set; }

        public IEnumerable<IFact> Facts
        {
            get
            {
                // If FindAll returns anything other than a List<IFact>, the cast yields null and
                // the getter returns null unsorted.
                List<IFact> facts = this.FactContainer.Facts.FindAll(this.FactType.ID) as List<IFact>;
                
                // sort by date
                if (facts != null)
                {
                    facts.Sort(new ChronologicalFactComparer());
                }

                return facts;
            }
        }

        [EventPublication("GlobalRefresh")]
        public event EventHandler<EventArgs> GlobalRefresh;

        public void SelectFacts(IEnumerable<IFact> selectedFacts)
        {
            // Each call starts a new manager, so earlier selections are discarded.
            this._factMergeManager = new FactMergeManager();

            foreach (IFact fact in selectedFacts)
            {
                this._factMergeManager.AddMergeFact(fact);
            }
        }

        internal void PerfomMerge(IDate date, IPlace place, string text, bool? privatize)
        {
            FactData resultFact = new FactData(new FactTypeData(this.FactType), new Text(text), date, place);
            this._factMergeManager.ResultFact = resultFact;
            // A null privatize choice is treated as false.
            this._factMergeManager.MergeFacts(privatize.HasValue ? privatize.Value : false);
            // The global refresh is raised before the merged fact is published as the selected
            // fact.
            this.GlobalRefresh(this, new EventArgs());
            this.FactSelected(this, new FTM.Shared.EventArgs<IFact>(_factMergeManager.MergedFact));
        }
    }
}
