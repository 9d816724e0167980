/*
 * Supplies report items by index to the layout pipeline and tracks the generation state. Items are
 * created on demand by derived classes and kept in a cache of up to 500 entries, evicted first-in
 * first-out. The enumerator walks indices 0 to ItemsCount - 1 through that cache. GenerateItems
 * loads the context's items source on a worker task and moves CurrentState to Generating, then to
 * Ready or Cancelled. When the source has no items and the subclass supports it, a single no-data
 * item replaces the real ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using FTM.BaseWPF.Reports.Document;

namespace FTM.Reports {
    public abstract class ReportDataSource : IEnumerable<ReportDataItem>, IDocumentRenderer {
        public static readonly string SUMMARY_TABLE_ID = "summary_section";
        private static int MAX_CACHED_ITEMS_COUNT = 500;

        public enum State {
            NoSource,
            Generating,
            Ready,
            Cancelled
        };

        /// <summary>
        /// Cache of created items, guarded by lock(this) in ItemAtIndex; _usedIndices records
        /// creation order for eviction.
        /// </summary>
        Dictionary<int, ReportDataItem> _itemsDict;
        Queue<int> _usedIndices;

        public void ClearCache() {
            _itemsDict.Clear();
            _usedIndices.Clear();
        }

        protected abstract int ItemsCountImpl { get; }

        protected virtual bool IsNoDataReportSupported => false;
        protected bool NoDataReport { get; private set; }
        private int? _itemsCount;

        public int ItemsCount {
            get {
                if(_itemsCount == null) {
                    // An empty source with no-data support reports exactly one item, so the report
                    // still has a page. The result is cached until LoadItemsSource resets it.
                    if(ItemsCountImpl < 1 && IsNoDataReportSupported) {
                        NoDataReport = true;
                        _itemsCount = 1;
                    }
                    else {
                        _itemsCount = ItemsCountImpl;
                    }
                }

                return _itemsCount.Value;
            }
        }

        public ReportDataItem ItemAtIndex(int idx) {
            ReportDataItem res;

            lock(this) {
                if(!_itemsDict.TryGetValue(idx, out res)) {
                    try {
                        // A creation failure is replaced by an EmptyReportDataItem, which is
                        // cached like a real item.
                        res = CreateItemAtIndex(idx);
                    }
                    catch {
                        res = new EmptyReportDataItem(idx);
                    }

                    _itemsDict.Add(idx, res);
                    _usedIndices.Enqueue(idx);

                    // Once more than 500 items are cached, the oldest created are dropped:
                    // creating the 501st evicts the first index created.
                    while(_usedIndices.Count > MAX_CACHED_ITEMS_COUNT) {
                        _itemsDict.Remove(_usedIndices.Dequeue());
                    }
                }
            }

            return res;
        }

        public virtual int PostgeneratedItemsCount => 0;

        public virtual IEnumerable<ReportDataItem> GetPostgeneratedItems(int startIdx) => null;

        protected ReportDataItem CreateItemAtIndex(int idx) {
            // In no-data mode every index yields the no-data item, which is null unless a subclass
            // overrides CreateNoDataReportItemImpl.
            return NoDataReport && IsNoDataReportSupported ? CreateNoDataReportItemImpl() : CreateItemAtIndexImpl(idx);
        }

        protected abstract ReportDataItem CreateItemAtIndexImpl(int idx);

        protected virtual ReportDataItem CreateNoDataReportItemImpl() => null;

        internal virtual void Cleanup() { }

        public State CurrentState {
            get => _state;

            private set {
                if(_state == value) {
                    return;
                }

                _state = value;
                OnStateChanged();
                StateChanged?.Invoke(this, _state);
            }
        }

        public event Action<ReportDataSource, State> StateChanged;

        private State _state;

        protected virtual void OnStateChanged() { }

        public ReportContext Context { get; }

        public virtual Dictionary<string, string> TableHeaderKeys => null;

        protected ReportDataSource(ReportContext ctx) {
            Context = ctx;
            _itemsDict = new Dictionary<int, ReportDataItem>();
            _usedIndices = new Queue<int>();
        }

        public abstract string GetPageTemplateKey(int pageIdx);
        public abstract string ItemSeparatorTemplateKey { get; }

        #region IEnumerable<ReportDataItem>

        public IEnumerator<ReportDataItem> GetEnumerator() {
            return new Enumerator(this);
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        class Enumerator : IEnumerator<ReportDataItem> {
            private ReportDataSource _owner;
            private int _idx;
            private ReportDataItem _current;

            internal Enumerator(ReportDataSource owner) {
                _owner = owner;
                _idx = -1;
            }

            /// <summary>
            /// Created lazily on first read and reused until MoveNext clears it.
            /// </summary>
            public ReportDataItem Current => _current ?? (_current = _owner.ItemAtIndex(_idx));

            object IEnumerator.Current => _current ?? (_current = _owner.ItemAtIndex(_idx));

            public virtual void Dispose() { }

            public bool MoveNext() {
                // Stops at the last index: with ItemsCount 3 it yields 0, 1 and 2. ItemsCount is
                // read on each call.
                if(_idx >= _owner.ItemsCount - 1) {
                    return false;
                }

                _idx++;
                _current = null;
                return true;
            }

            public void Reset() {
                _current = null;
                _idx = -1;
            }
        }

        #endregion

        #region Generation

        protected internal virtual void ReportGenerationWillStart() { }

        public async Task<bool> GenerateItems(CancellationToken token) {
            // The load task is started before the state becomes Generating, so a StateChanged
            // handler may run while loading is already under way.
            var tsk = Task.Run(() => LoadItemsSource(Context.ItemsSource, token));
            CurrentState = State.Generating;
            bool failed = false;
            try {
                await tsk;
            }
            catch(OperationCanceledException) { /* all right */ }
            catch { failed = true; }
            // A requested cancellation or a failed load ends as Cancelled; only a completed load is Ready.
            CurrentState = token.IsCancellationRequested || failed ? State.Cancelled : State.Ready;

            return CurrentState == State.Ready;
        }

        protected internal virtual PageDataContext CreatePageContext(int pageIndex, int numberOffset) =>
            new PageDataContext(pageIndex, Context);

        #endregion

        protected virtual void LoadItemsSource(object src, CancellationToken token) {
            // Clears the cached count and no-data mode, so the next ItemsCount read recomputes
            // both.
            _itemsCount = null;
            NoDataReport = false;
        }

        protected internal virtual void PrepareForPagination() {}

        public virtual ReportTableHeader CreateTableHeader(string headerId, bool firstTime, bool firstOnPage) {
            return new ReportTableHeader(firstTime, firstOnPage, Context); 
        }

        #region IDocumentRenderer

        public virtual DocumentPartsInfo SetupDocumentParts(DocumentPartsContainer container) => null;

        public virtual void RenderDocument(IContentRendererProvider provider, DocumentPartsInfo partsInfo,
                                           IDocumentRenderContext renderContext) {}

        #endregion
    }

    public abstract class ReportDataSourceGeneric<ContextT>: ReportDataSource where ContextT : ReportContext {
        public new ContextT Context => (ContextT)base.Context;

        protected ReportDataSourceGeneric(ContextT ctx) : base(ctx) {
        }
    }
}
