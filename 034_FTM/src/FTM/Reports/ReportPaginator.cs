/*
 * Paginates a Report into PageLayouts on a background task and exposes them to a viewer through
 * events and INotifyPropertyChanged. SetReport stores the source, then StartPagination or
 * StartPaginationIfNeeded runs PaginateSourceAsync, which drives an ItemsPool. LayoutItem parses
 * each item's template into a SerializableRenderer kept in _layouts. PaginateItemLayout waits for
 * that layout and places it on the current page with table headers and separators, and
 * PushCurrentPage moves full pages into _pages. The page list is guarded by locking _pages and the
 * pagination flags by locking this, and viewer notifications go through MainThread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using FTM.BaseWPF;
using FTM.Shared.Controls;
using FTM.Reports.Interfaces;

namespace FTM.Reports
{
	public class ReportPaginator : IReportPaginatedViewSourceEx, INotifyPropertyChanged
	{
		#region Construction
		/// <summary>
		/// The placeholder is created once and reused by every pagination; its size changes are
		/// forwarded as PageSizeChanged. PagesObservableSource wraps the same _pages list.
		/// </summary>
		public ReportPaginator()
		{
			_layouts = new LayoutsContainer();
			_pages = new List<PageLayout>();
			_pagePlaceholder = new PagePlaceholder();
			_pagePlaceholder.PageSizeChanged += OnPageSizeChanged;
			PagesObservableSource = new PaginatorPagesObservableSource(this, _pages);
		}
		#endregion

		#region Public

		public IReadOnlyList<PageLayout> PagesObservableSource { get; }

		public LayoutsContainer Layouts => _layouts;

		/// <summary>
		/// Reads PageSize and Context from the Report on every access, so nothing is cached here.
		/// </summary>
		protected internal class Source
		{
			public Report Report { get; }
			public Size PageSize => Report.Context.PageSize;
			public ReportDataSource ItemsSource => Report.Source;

			public ReportContext Context => Report.Context;

			public XAMLResource LoadResources()
			{ return Report.CreateLocalResources(); }

			internal Source(Report rep)
			{ Report = rep; }
		}
		#endregion

		#region IReportPaginatedViewSourceEx

		public int PagesCount => _pages.Count;
		public PageLayout PageAtIndex(int idx) { return _pages[idx]; }
		/// <summary>
		/// Every page has the same size, so idx is not used.
		/// </summary>
		public Size GetPageSize(int idx) { return PageSize; }
		public Size PageSize => _pagePlaceholder?.PageSize ?? Size.Empty;
		public double ContentWidth => _pagePlaceholder?.ContentWidth ?? 0; 

		/// <summary>
		/// Raises PropertyChanged only when the value actually changes, whereas LayoutProgress
		/// raises it on every assignment.
		/// </summary>
		public bool IsPaginating
		{
			get { return _isPaginating; }
			private set
			{
				if (_isPaginating == value)
					return;

				_isPaginating = value;
				SignalProperty("IsPaginating");
			}
		}
		public double LayoutProgress
		{
			get { return _layoutProgress; }
			private set
			{
				_layoutProgress = value;
				SignalProperty("LayoutProgress");
			}
		}
		public bool IsPaginationCompleted { get; private set; } = false;
		public bool IsPaginationSucceeded { get; private set; }= false;

		public event Action<Size, IReportPaginatedViewSourceEx> PageSizeChanged;
		public event Action<double, IReportPaginatedSource> LayoutProgressChanged;
		public event Action<int, IReportPaginatedSource> PagesCountChanged;
		public event Action<IReportPaginatedSource> PaginationStarted;
		public event Action<IReportPaginatedSource, bool> PaginationCompleted;
		public event PropertyChangedEventHandler PropertyChanged;

		public void FreePageResources(int idx)
		{ }

		private void SignalProperty(string name)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}

		/// <summary>
		/// Neither clears pages nor starts work; resetting the two flags makes the next
		/// StartPaginationIfNeeded paginate again.
		/// </summary>
		public void SetReport(Report rep)
		{
			Source src = null;
			if (rep != null)
			{ src = new Source(rep); }

			lock (this)
			{
				_source = src;//may be null;
				//restart pagination is needed
				IsPaginationCompleted = false;
				IsPaginationSucceeded = false;
			}
		}

		/// <summary>
		/// Notifies only when pages were actually removed. The offset is reset to 0 here, which is
		/// why PaginateSourceAsync sets it again after this call.
		/// </summary>
		public void ClearPages()
		{
			bool pagesWasDeleted = false;
			lock (_pages)
			{
				if (_pages.Count > 0)
				{
					pagesWasDeleted = true;
				}

				_pages.Clear();
				_currentPage = null;
			}
			if (pagesWasDeleted)
			{
				PagesCountChangedImp(CancellationToken.None);
			}
			_pageNumOffset = 0;
		}

		private void OnPageSizeChanged(Size size, PagePlaceholder holder)
		{
			SignalProperty("PageSize");
			PageSizeChanged?.Invoke(size, this);
		}

		/// <summary>
		/// Returns null rather than a Task when there is no report, pagination is running, or the
		/// token is already cancelled. An async method runs synchronously up to its first await, so
		/// IsPaginating is already true when the lock is released and a second caller gets null.
		/// </summary>
		public Task<bool> StartPagination(int pageNumOffset, CancellationToken token)
		{
			if(_source == null)
				return null;

			if(!IsPaginating)
			lock(this)
			{
				if(!IsPaginating)
				{
					if(token.IsCancellationRequested)
						return null;

					return PaginateSourceAsync(_source, pageNumOffset, token);
				}
			}
			return null;
		}

		/// <summary>
		/// Runs the same checks but discards the task, and always starts numbering at offset 0.
		/// </summary>
		public void StartPaginationIfNeeded(CancellationToken token)
		{
			if(!IsPaginating)
			if(!IsPaginationCompleted || !IsPaginationSucceeded)
			lock(this)
			{
				if (!IsPaginating)
				if (!IsPaginationCompleted || !IsPaginationSucceeded)
				if (_source != null)
					PaginateSourceAsync(_source, pageNumOffset: 0, token);
			}
		}

		/// <summary>
		/// The flag, source preparation, start event and zero progress all come before the layouts
		/// and table state are cleared. An exception, a cancellation or an incomplete pool all
		/// count as failure, yet the flag is cleared and completion reported in every case.
		/// </summary>
		protected async Task<bool> PaginateSourceAsync(Source src, int pageNumOffset, CancellationToken token)
		{
			lock (this)
			{ 
				IsPaginating = true;
			}

			var startOfPagination = DateTime.Now;

			src.ItemsSource.PrepareForPagination();

			if (PaginationStarted != null)
			{
				MainThread.GetCurrent().Invoke(() => { PaginationStarted.Invoke(this); }, token);
			}
			OnProgressUpdated(0, src);

			_layouts.Clear();
			bool layoutCancelled = false;

			_currentTableId = null;
			_headerIdx = 0;
			try
			{
				ClearPages();
				_pageNumOffset = pageNumOffset;

				//Create the placeholder and fill-in with global resources
				_pagePlaceholder.PrepareWithSource(src, _layouts);

				// The pool calls LayoutItem to build layouts, PaginateItemLayout to place each
				// item by id, and PaginationComplete to flush the last page. Each callback
				// receives a PerThreadLayoutContext that supplies template elements.
				ItemsPool pool = new ItemsPool(
						src: src,
						layoutCB: this.LayoutItem,
						paginateCB: (id, ctx, tok) => this.PaginateItemLayout(src, id, ctx, tok),
						paginationCompleteCB: (s, ctx, tok) => this.PaginationComplete(s, ctx, tok),
						resourceCreator: src.LoadResources
						);

				await pool.StartProcessing(
						(i) => ItemLayoutWasCreated(i, src),
						token
						);

				layoutCancelled = (token.IsCancellationRequested || pool.IsIncomplete);
			}
			catch
			{ layoutCancelled = true; }

			try
			{
				OnProgressUpdated(1, src);
				DateTime.Now.Subtract(startOfPagination);
			}
			catch
			{}

			lock (this)
			{ IsPaginating = false; }

			OnPaginationCompleted(src, !layoutCancelled);

			return !layoutCancelled;
		}

		/// <summary>
		/// The page is looked up under the lock; an index out of range renders nothing, not even
		/// StartPage.
		/// </summary>
		public void Render(IPrimitivesRenderer renderer, int pageIdx)
		{
			PageLayout pageLayout = null;
			lock (_pages)
			{
				if (pageIdx >= 0 && pageIdx < _pages.Count)
				{
					pageLayout = _pages[pageIdx];
				}
			}

			if (pageLayout != null)
			{
				renderer.StartPage(PageSize);
				_pagePlaceholder.Render(renderer, Layouts, pageLayout);
				renderer.ClosePage();
			}
		}

		#endregion

		#region internal
        /// <summary>
        /// Empty items are recorded so PaginateItemLayout can stop waiting for them.
        /// ContentHeightMax is set before the item is bound as DataContext.
        /// </summary>
        private void LayoutItem(ReportDataItem item, PerThreadLayoutContext ctx)
		{
			if (item.IsEmpty)
			{
				_layouts.AddEmptyItemLayout(item.Id);
				return;
			}

			string tmpName = item.DataTemplateKey;
			FrameworkElement el = ctx.GetElementForTemplateNamed(tmpName);

			SerializableRenderer renderer = SerializableRenderer.RendererWithDataItem(item);
			item.ContentHeightMax = _pagePlaceholder.ContentHeightMax;

			el.DataContext = item;
			ReportItemLayout.ParseLayout(_pagePlaceholder.ContentWidth, el, renderer);

			_layouts.Add(renderer);
		}

		/// <summary>
		/// Polls every 10 ms until the layout for this id appears, or returns if the item was
		/// recorded as empty; cancellation throws out of the wait.
		/// </summary>
		private void PaginateItemLayout(Source src, int itemId, PerThreadLayoutContext ctx, CancellationToken token)
		{
			SerializableRenderer sr = null;
			do
			{
				token.ThrowIfCancellationRequested();

				sr = _layouts.LayoutWithId(itemId.ToString());
				if (sr == null)
				{
					//some other thread can add an empty result
					if (_layouts.IsItemLayoutEmpty(itemId))
						return;

					System.Threading.Thread.Sleep(10);
				}
			}
			while (sr == null);

			if (_currentPage == null)
				PushCurrentPage(src, token);

			SerializableRenderer separator = null;
			// The separator is parsed once and cached under "item_separator"; the second lookup
			// inside the lock keeps concurrent threads from creating it twice.
			if ((sr.Flags & SerializableRenderer.LayoutFlags.AddSeparatorAfter) != 0)
			{
				string tmpKey = "item_separator";
				separator = _layouts.LayoutWithId(tmpKey);
				//create new sepator on demand and add to layout container if not exist, it can not change already added layouts
				if (separator == null)
				{
					lock (_layouts)
					{
						separator = _layouts.LayoutWithId(tmpKey);
						if (separator == null)
						{
							FrameworkElement el = ctx.GetElementForTemplateNamed(src.ItemsSource.ItemSeparatorTemplateKey);
							separator = SerializableRenderer.RendererForItemSeparator(tmpKey);
							_layouts.Add(separator);

							el.DataContext = src.Context;

							ReportItemLayout.ParseLayout(_pagePlaceholder.ContentWidth, el, separator);
							separator.PrepareForAdd();
						}
					}
				}
			}

			string tableId = sr.TableId;
			sr.PrepareForAdd();

			// CanNotFit pushes the page and retries, and PartialyFit retries without pushing; any
			// other result ends the loop after the optional separator.
			while (!token.IsCancellationRequested)
			{
				// A header is added when a table starts or a fresh page opens inside one.
				// _headerIdx numbers the repeats, so table "t" continued onto its third page gets
				// id "header_t:2".
				bool startNewTable = (tableId != null) && ((_currentTableId == null) || (!_currentTableId.Equals(tableId)));
				bool newPage = _currentPage.IsEmpty;

				if ((tableId != null) && (newPage || startNewTable))
				{
					if (startNewTable)
					{
						_headerIdx = 0;
					}
					else
					{
						++_headerIdx;
					}

					_currentTableId = tableId;

					string tmpName = src.ItemsSource.TableHeaderKeys[tableId];
					FrameworkElement el = ctx.GetElementForTemplateNamed(tmpName);

					SerializableRenderer header = SerializableRenderer.RendererWithHeaderId("header_" + tableId + ":" + _headerIdx.ToString());
					_layouts.Add(header);
					el.DataContext = src.ItemsSource.CreateTableHeader(tableId, startNewTable, newPage);

					ReportItemLayout.ParseLayout(_pagePlaceholder.ContentWidth, el, header);
					header.PrepareForAdd();

					// If even the header does not fit, it moves to a new page, and the second
					// attempt's result is not checked.
					if (_currentPage.TryAddLayout(header) == SerializableRenderer.AddResult.CanNotFit)
					{
						//no sense to add without header
						PushCurrentPage(src, token);
						_currentPage.TryAddLayout(header);
					}
				}

				var tryAdd = _currentPage.TryAddLayout(sr);
				if (tryAdd == SerializableRenderer.AddResult.CanNotFit)
				{
					PushCurrentPage(src, token);
				}
				else if (tryAdd != SerializableRenderer.AddResult.PartialyFit)
				{
					// A separator is added only when the item has AddSeparatorAfter and the
					// context requires one for this item id.
					if ((separator == null) || !src.Context.SeparatorIsRequiredForItem(itemId))
						break;

					_currentPage.TryAddLayout(separator);
					break;
				}
			}
		}

		/// <summary>
		/// A trailing page is kept only if it holds something.
		/// </summary>
		private void PaginationComplete(Source src, PerThreadLayoutContext arg1, CancellationToken token)
		{
			if (_currentPage != null)
			if (!_currentPage.IsEmpty)
				PushCurrentPage(src, token);
		}

		/// <summary>
		/// On the first call, when _currentPage is null, this only creates the first page.
		/// Otherwise the page is numbered and stored, then the next page takes items from its end
		/// and its last separators are removed.
		/// </summary>
		private void PushCurrentPage(Source src, CancellationToken token)
		{
			if (_currentPage != null)
			{
				var count = 0;
				lock (_pages)
				{
					// Example: offset 3 with two pages already stored gives PageNumber 5.
					_currentPage.PageNumber = _pages.Count + _pageNumOffset;
					_pages.Add(_currentPage);
					count = _pages.Count;
				}
				OnPagesCountChanged(count, src, token);
			}

			PageLayout nextPage = null;

			lock (_pages)
			{
				int pageIdx = _pages.Count; //это имя не отражает фактический 1-базированный "номер страницы"
				nextPage = _pagePlaceholder.CreatePageLayout(src, pageIdx, _pageNumOffset, Layouts);
			}

			if (_currentPage != null)
			{
				nextPage.ConsumeTailItems(prevPage: _currentPage);
				_currentPage.DeleteLastSeparators();
			}
			_currentPage = nextPage;
		}

		/// <summary>
		/// PagesCount may have grown since count was read, so only a call whose count is still the
		/// latest notifies, and never after cancellation.
		/// </summary>
		private void OnPagesCountChanged(int count, Source src, CancellationToken token)
		{
			if ((count >= PagesCount) && (!token.IsCancellationRequested))
			{
				PagesCountChangedImp(token);
			}
		}

		private void PagesCountChangedImp(CancellationToken token)
		{
			MainThread.GetCurrent()
				.Invoke(	() =>
							{
								PagesCountChanged?.Invoke(PagesCount, this);
								SignalProperty("PagesCount");
							},
					token
					);
		}

		/// <summary>
		/// Estimates progress every 20 items, counting items past ItemsCount at half weight.
		/// Example: ItemsCount 100 and PostgeneratedItemsCount 40 give a denominator of 120, and
		/// idx 140 maps to 120, so p is 1.0. Progress never moves backwards.
		/// </summary>
		protected virtual void ItemLayoutWasCreated(int idx, Source src)
		{
			if (idx != 0 && (idx%20 == 0))
			{
				var countFixed = src.ItemsSource.ItemsCount;
				var countAdaptive = src.ItemsSource.PostgeneratedItemsCount / 2; //half will be run-time

				if (idx > countFixed)
				{
					idx = (countFixed + (idx - countFixed)/2); //when pass the barrier
				}

				var p = (double)idx / (countFixed + countAdaptive);
				if (p > LayoutProgress)
				{
					OnProgressUpdated(p, src);
				}
			}
		}

		/// <summary>
		/// LayoutProgress is set on the calling thread; only the event is marshalled to the main
		/// thread.
		/// </summary>
		protected virtual void OnProgressUpdated(double p, Source src)
		{
			LayoutProgress = p;
			if (LayoutProgressChanged != null)
			{
				MainThread.GetCurrent().Invoke(() => { LayoutProgressChanged?.Invoke(p, this); });
			}
 		}

		/// <summary>
		/// Both flags are set under the lock before the event fires, so handlers see the final
		/// state.
		/// </summary>
		protected virtual void OnPaginationCompleted(Source src, bool succeeded)
		{
			lock(this)
			{ 
				IsPaginationCompleted = true;
				IsPaginationSucceeded = succeeded;
			}
			if (PaginationCompleted != null)
			{
				MainThread.GetCurrent().Invoke(() => { PaginationCompleted?.Invoke(this, succeeded); });
			}
		}
		#endregion

		#region Private

		private Source _source;
		LayoutsContainer _layouts;

		List<PageLayout> _pages;

		/// <summary>
		/// The page being filled; only PushCurrentPage replaces it and ClearPages sets it to null.
		/// </summary>
		PageLayout _currentPage;

		//number of pages offset if report is preceded with another sequence
		int _pageNumOffset = 0;

		private PagePlaceholder _pagePlaceholder;

		private bool _isPaginating = false;

		private double _layoutProgress = 0;
		/// <summary>
		/// Table state is reset at the start of every pagination.
		/// </summary>
		string _currentTableId = null;
		int _headerIdx = 0;

		#endregion
	}
}
