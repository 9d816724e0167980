/*
 * A WPF control that shows report pages in a scrolling list, one row per group of pages. It also
 * offers zoom, page navigation, hand-drag panning and a people index tree. Assigning PagesSource
 * triggers several steps: the control moves its event handlers to the new source, rebuilds the
 * scale choices and wraps the source in a PageViewerItemsSource. AdjustScaling turns the chosen
 * scale mode and the viewport size into Scale, then sets how many pages share a row. Scale is a
 * screen factor: a paper percentage multiplied by 96/72. SelectedPageIndex drives the page box,
 * the "page X of Y" text and scrolling. When pagination completes and a BookIndexer is set, the
 * control builds PeopleIndex.
 */
using FTM.Charting.Shared.Indexers;
using FTM.Reports;
using FTM.Themes;
using FTM.Themes.Controls;
using FTM.Workspace.Publish.Reports;
using FTM.UI.PublishModule.ReportWPF.UI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Interop;
using System.Drawing.Imaging;
using FTM.Shared;

namespace FTM.Workspace.Publish.View
{
	/// <summary>
	/// Interaction logic for PagesViewer.xaml
	/// </summary>
	public partial class PagesViewer : UserControl
	{
		#region Dependency properties
		/// <summary>
		/// The change callback passes both the new and the old source, so the old source's events
		/// are detached before the new one's are attached.
		/// </summary>
		public static readonly DependencyProperty PagesSourceProperty = DependencyProperty.Register(nameof(PagesSource),
			typeof(IReportPaginatedViewSource), typeof(PagesViewer), new PropertyMetadata(
				(d, e) => ((PagesViewer)d).OnPaginatorChanged(e.NewValue as IReportPaginatedViewSource,
				e.OldValue as IReportPaginatedViewSource)));

		public IReportPaginatedViewSource PagesSource
		{
			get { return (IReportPaginatedViewSource)GetValue(PagesSourceProperty); }
			set { SetValue(PagesSourceProperty, value); }
		}

		public static readonly DependencyProperty ScaleModeItemProperty = DependencyProperty.Register(nameof(ScaleModeItem),
			typeof(ComboBoxItem), typeof(PagesViewer), new PropertyMetadata(
				(d, e) =>
				{
					var that = (PagesViewer)d;
					var item = (ComboBoxItem)e.NewValue;
					// A null item, or a tag that is not a scale mode, maps to ScaleFixed.
					// OnScaleModeChanged then returns early whenever ScaleModeItem is null.
					that.OnScaleModeChanged(item?.Tag is PageViewerScaleMode sm ? sm : PageViewerScaleMode.ScaleFixed);
				}
		));

		public ComboBoxItem ScaleModeItem
		{
			get { return (ComboBoxItem)GetValue(ScaleModeItemProperty); }
			set { SetValue(ScaleModeItemProperty, value); }
		}

		/// <summary>
		/// The default 0.5 is a screen factor. The callback shows it as paper percent: 100 * 0.5 /
		/// (96/72) = 37.5, which Math.Round turns into "38%".
		/// </summary>
		public static readonly DependencyProperty ScaleProperty = DependencyProperty.Register(nameof(Scale),
			typeof(double), typeof(PagesViewer), new PropertyMetadata(1.0 / 2,
				(d, e) => ((PagesViewer)d).ZoomStr = string.Format("{0}%", (int)Math.Round(100 * (double)e.NewValue / kScreenToPaperScale))));

		public double Scale
		{
			get { return (double)GetValue(ScaleProperty); }
			set { SetValue(ScaleProperty, value); }
		}

		/// <summary>
		/// The default -1 means no page is selected. The callback refreshes the page number box and
		/// the locator string.
		/// </summary>
		public static readonly DependencyProperty SelectedPageIndexProperty = DependencyProperty.Register(nameof(SelectedPageIndex),
			typeof(int), typeof(PagesViewer), new PropertyMetadata(-1, (d, e) => ((PagesViewer)d).OnSelectedIndexChanged()));

		public int SelectedPageIndex
		{
			get { return (int)GetValue(SelectedPageIndexProperty); }
			set { SetValue(SelectedPageIndexProperty, value); }
		}

		public static readonly DependencyProperty HeaderRowBackgroundProperty = DependencyProperty.Register(nameof(HeaderRowBackground),
			typeof(Brush), typeof(PagesViewer), new PropertyMetadata(Brushes.Transparent));

		public Brush HeaderRowBackground
		{
			get { return (Brush)GetValue(HeaderRowBackgroundProperty); }
			set { SetValue(HeaderRowBackgroundProperty, value); }
		}

		public static readonly DependencyProperty SideBarContentProperty = DependencyProperty.Register(nameof(SideBarContent), typeof(UIElement),
			typeof(PagesViewer));

		public UIElement SideBarContent
		{
			get { return (UIElement)GetValue(SideBarContentProperty); }
			set { SetValue(SideBarContentProperty, value); }
		}

		public static readonly DependencyProperty PageLocatorStrProperty = DependencyProperty.Register(nameof(PageLocatorStr), typeof(string),
			typeof(PagesViewer));

		public string PageLocatorStr
		{
			get { return (string)GetValue(PageLocatorStrProperty); }
			set { SetValue(PageLocatorStrProperty, value); }
		}

		public static readonly DependencyProperty ZoomStrProperty = DependencyProperty.Register(nameof(ZoomStr), typeof(string),
			typeof(PagesViewer));

		public string ZoomStr
		{
			get { return (string)GetValue(ZoomStrProperty); }
			set { SetValue(ZoomStrProperty, value); }
		}

		public static readonly DependencyProperty BookIndexerValueProperty = DependencyProperty.Register(nameof(BookIndexerValue),
			typeof(BookIndexer), typeof(PagesViewer), new PropertyMetadata(
				(d, e) => ((PagesViewer)d).OnBookIndexerChanged(e.NewValue as BookIndexer,
				e.OldValue as BookIndexer)));

		public BookIndexer BookIndexerValue
		{
			get { return (BookIndexer)GetValue(BookIndexerValueProperty); }
			set { SetValue(BookIndexerValueProperty, value); }
		}

		/// <summary>
		/// Raised by OnPageDrawingMouseDown on a double-click, with the URI text found under the
		/// pointer.
		/// </summary>
		public event EventHandler<string> OnUriDblClicked;

		/// <summary>
		/// Starts true. It becomes false only at the end of CreatePeopleIndex and is set back to
		/// true whenever the source changes.
		/// </summary>
		public static readonly DependencyProperty IsIndexNotReadyProperty = DependencyProperty.Register(nameof(IsIndexNotReady), typeof(bool), typeof(PagesViewer), new PropertyMetadata(true));
		public bool IsIndexNotReady
		{
			get { return (bool)GetValue(IsIndexNotReadyProperty); }
			set { SetValue(IsIndexNotReadyProperty, value); }
		}

		public static readonly DependencyProperty PeopleIndexProperty = DependencyProperty.Register(nameof(PeopleIndex), typeof(ObservableCollection<TreeViewItem>), typeof(PagesViewer), new PropertyMetadata(new ObservableCollection<TreeViewItem>()));
		public ObservableCollection<TreeViewItem> PeopleIndex
		{
			get { return (ObservableCollection<TreeViewItem>)GetValue(PeopleIndexProperty); }
			set { SetValue(PeopleIndexProperty, value); }
		}

		public static readonly DependencyProperty DocumentMapPanelWidthProperty = DependencyProperty.Register(nameof(DocumentMapPanelWidth),
			typeof(GridLength), typeof(PagesViewer), new PropertyMetadata(new GridLength(0.3, GridUnitType.Star)));

		public GridLength DocumentMapPanelWidth
		{
			get { return (GridLength)GetValue(DocumentMapPanelWidthProperty); }
			set { SetValue(DocumentMapPanelWidthProperty, value); }
		}

		/// <summary>
		/// Reads and writes the toggle button directly, so it is usable only after
		/// InitializeComponent. An indeterminate button reads as false.
		/// </summary>
		public bool ShowDocumentMap
		{
			get { return documentMapToggleButton.IsChecked.GetValueOrDefault(); }
			set { documentMapToggleButton.IsChecked = value; }
		}
		#endregion
		/// <summary>
		/// Converts points (72 per inch) to WPF units (96 per inch). A paper zoom of 100% therefore
		/// becomes a Scale of about 1.333.
		/// </summary>
		private const double kScreenToPaperScale = 96.0 / 72;

		/// <summary>
		/// Non-null only when PagesSource also implements the extended interface. The page-width,
		/// text-width and page-fit modes and multi-column rows depend on it.
		/// </summary>
		private IReportPaginatedViewSourceEx _sourceEx;
		private readonly Thickness _pageMargins;
		private readonly CompositeCollection _scaleOptions;
		private readonly CollectionContainer _extScaleOptionsContainer;
		private readonly IList<ComboBoxItem> _extScaleOptions;
		/// <summary>
		/// Set when AdjustScaling runs before PageRowsIC has loaded. OnFirstLoaded then retries
		/// once.
		/// </summary>
		private bool _adjustScaleOnLoad;
		/// <summary>
		/// Set when no scale item could be kept or chosen. The next page-count change fits page 0
		/// to the viewport width and clears the flag.
		/// </summary>
		private bool _tryFitFirstPage;
		/// <summary>
		/// Set when the host window closes, so that queued index building is skipped.
		/// </summary>
		private bool _isParenWindowClosed;
		/// <summary>
		/// True only while a clicked page takes focus. OnRequestBringIntoView then swallows the
		/// scroll that focusing would cause.
		/// </summary>
		private bool _ignoreAutoScroll;
		private bool _ignoreScrollChange;

		public object ScaleOptions => _scaleOptions;

		public PagesViewer()
		{
			_scaleOptions = new CompositeCollection();
			_extScaleOptions = new List<ComboBoxItem>();
			_extScaleOptionsContainer = new CollectionContainer();
			// Builds one combo item per mode. Fixed percentages go straight into _scaleOptions.
			// The fit modes go into _extScaleOptions, which appear only through the container when
			// the source supports them.
			foreach (PageViewerScaleMode sm in Enum.GetValues(typeof(PageViewerScaleMode)))
			{
				// No item is made for fixed scale; a fixed scale is represented by a null
				// ScaleModeItem.
				if (sm == PageViewerScaleMode.ScaleFixed) // skip it
					continue;
				string content = sm.ToString();
				var bExt = false;
				switch (sm)
				{
					case PageViewerScaleMode.Scale500: content = "500%"; break;
					case PageViewerScaleMode.Scale200: content = "200%"; break;
					case PageViewerScaleMode.Scale150: content = "150%"; break;
					case PageViewerScaleMode.Scale100: content = "100%"; break;
					case PageViewerScaleMode.Scale75: content = "75%"; break;
					case PageViewerScaleMode.Scale50: content = "50%"; break;
					case PageViewerScaleMode.Scale25: content = "25%"; break;
					case PageViewerScaleMode.PageWidth: content = Localized.Get("Page Width"); bExt = true; break;
					case PageViewerScaleMode.TextWidth: content = Localized.Get("Text Width"); bExt = true; break;
					case PageViewerScaleMode.WholePage: content = Localized.Get("Whole Page"); bExt = true; break;
					case PageViewerScaleMode.TwoPages: content = Localized.Get("Two Pages"); bExt = true; break;
				}
				var cbi = new ComboBoxItem()
				{
					Content = content,
					Tag = sm,
					HorizontalContentAlignment = HorizontalAlignment.Left,
					VerticalContentAlignment = VerticalAlignment.Center,
				};
				if (bExt)
					_extScaleOptions.Add(cbi);
				else
					_scaleOptions.Add(cbi);
			}
			// The container is added last, so the fit modes list after the percentages whenever it
			// holds them.
			_scaleOptions.Add(_extScaleOptionsContainer);

			this.Loaded += OnFirstLoaded;
			// Replaces the registered default collection, which every instance would otherwise
			// share, with a collection of this control's own. This happens before
			// InitializeComponent so that bindings pick it up.
			SetCurrentValue(PeopleIndexProperty, new ObservableCollection<TreeViewItem>());
			InitializeComponent();

			// Collapses the document map column when the toggle starts unchecked.
			if (!documentMapToggleButton.IsChecked.HasValue || !documentMapToggleButton.IsChecked.Value)
			{
				documentMapPanelColumn.Width = new GridLength(0);
			}

			// These resources exist only after InitializeComponent. The converters get a
			// back-reference to this control.
			_pageMargins = (Thickness)Resources["PageMargins"];
			((PageItemConverter)Resources["PageItemConverter"]).Parent = this;
			((DocumentMapPanelSplitterWidthConverter)Resources["DocumentMapPanelSplitterWidthConverter"]).Parent = this;

		}

		/// <summary>
		/// Keeps the current item if there is one. Otherwise it picks Page Width when fit modes are
		/// available, and failing that 75% together with a first-page fit. Assigning ScaleModeItem
		/// fires OnScaleModeChanged, which rescales the view.
		/// </summary>
		private void UpdateScaleOptions()
		{
			var toSelect = ScaleModeItem;
			if (_sourceEx != null)
			{
				_extScaleOptionsContainer.Collection = _extScaleOptions;
				if (toSelect == null) // try to select the special case
				{
					toSelect = _extScaleOptions.FirstOrDefault(item => ((PageViewerScaleMode)item.Tag) == PageViewerScaleMode.PageWidth);
				}
			}
			else
				_extScaleOptionsContainer.Collection = null;

			if (toSelect == null) // still, try something
			{
				_tryFitFirstPage = true;
				// Default to 75%
				foreach (var item in _scaleOptions)
				{
					if (item is ComboBoxItem cbi && (PageViewerScaleMode)cbi.Tag == PageViewerScaleMode.Scale75)
					{
						toSelect = cbi;
						break;
					}
				}
			}
			ScaleModeItem = toSelect;
		}

		/// <summary>
		/// A one-shot handler that removes itself. It retries deferred scaling, rebuilds the index
		/// if pagination has already finished, and watches for the host window closing.
		/// </summary>
		private void OnFirstLoaded(object sender, RoutedEventArgs e)
		{
			this.Loaded -= OnFirstLoaded;
			if (_adjustScaleOnLoad)
			{
				_adjustScaleOnLoad = false;
				AdjustScaling(); // PageRowsIC could be loaded by now, so we should try again
			}
			PeopleIndex.Clear();
			IsIndexNotReady = true;
			if (BookIndexerValue != null && (this.PagesSource?.IsPaginationCompleted ?? false))
			{
				CreatePeopleIndex();
			}
			var wnd = Window.GetWindow(this);
			if (wnd != null)
			{
				wnd.Closed += ParentWindow_Closed;
			}
		}

		private void OnScaleModeChanged(PageViewerScaleMode newValue)
		{
			// A null item means Scale was set directly by the zoom buttons or typed text; those
			// callers run AdjustScaling themselves.
			if (ScaleModeItem == null)
			{
				return;
			}
			AdjustScaling();
			ScrollToSelectedItem();
		}

		private void OnListBoxSizeChanged(object sender, SizeChangedEventArgs e)
		{
			AdjustScaling();
		}

		/// <summary>
		/// Any page size change in the extended source rescales the view; both arguments are
		/// ignored.
		/// </summary>
		private void OnPageSizeChanged(Size sz, IReportPaginatedViewSourceEx src)
		{
			AdjustScaling();
		}

		private void OnSelectedIndexChanged()
		{
			var idx = SelectedPageIndex;
			// Shows the 1-based page number, or nothing when no page is selected.
			var txt = (idx >= 0) ? (idx + 1).ToString() : "";
			PageNumberTB.Text = txt;
			AjustPageLocatorStr();
		}

		/// <summary>
		/// Converts to a paper ratio, clamps it to 10%–500%, and converts back. For example, 8.0
		/// becomes 6.0 on paper, is clamped to 5.0, and returns as about 6.667.
		/// </summary>
		private double ClampedScaleFromScale(double scale)
		{
			scale /= kScreenToPaperScale;
			return Math.Max(Math.Min(scale, 5.0), 0.1) * kScreenToPaperScale;
		}

		/// <summary>
		/// Finds the largest scale at which one whole page fits in one of columnsCount columns,
		/// allowing for page margins and fixed padding. Example: a 1000x800 viewport, 2 columns,
		/// margins of 10 on each side and a 612x792 page. Width per page is (996 / 2) - 30 = 468
		/// and height is 798 - 28 = 770. The result is min(0.765, 0.972) = 0.765 before clamping.
		/// </summary>
		private double GetScaleForColumnsCount(Size vpSize, int columnsCount)
		{
			if (_sourceEx == null)
			{
				return 1.0;
			}
			var sz = _sourceEx.PageSize;
			var hs = ((vpSize.Width - 4) / columnsCount) -
				(_pageMargins.Left + _pageMargins.Right + 2 * 5);
			var vs = (vpSize.Height - 2) - (_pageMargins.Top + _pageMargins.Bottom + 2 * 4);
			var scale = Math.Min(hs / sz.Width, vs / sz.Height);
			return ClampedScaleFromScale(scale);
		}

		internal Size GetPageContainerSize(int pageIdx)
		{
			// Needs PagesSource to be non-null.
			return GetPageContainerSize(PagesSource.GetPageSize(pageIdx));
		}

		/// <summary>
		/// Adds the margins to the page size scaled by the current Scale, so the result is valid
		/// even before layout runs.
		/// </summary>
		internal Size GetPageContainerSize(Size pageSz)
		{
			// NOTE: We do not want to force measure-arrange pass here
			return new Size(Scale * pageSz.Width + _pageMargins.Left + _pageMargins.Right,
				Scale * pageSz.Height + _pageMargins.Top + _pageMargins.Bottom);

		}

		private void AdjustScaling()
		{
			if (PageRowsIC?.IsLoaded != true)
			{
				// This may happen if we load document faster than the UI. Later we will call AdjustScaling once more.
				if (this.PagesSource != null)
				{
					// Defers the work unless an extended source reports an empty page size. A
					// later size change then triggers scaling anyway.
					if (this._sourceEx == null || this._sourceEx.PageSize != Size.Empty)
					{
						_adjustScaleOnLoad = true;
					}
				}
				return;
			}
			// A first-page fit needs at least one page, because it measures page 0.
			var bFitFirstPage = _tryFitFirstPage && PagesSource != null && PagesSource.PagesCount > 0;
			int colums = 0;
			double scale = -1.0;
			// With no item, the current Scale is kept and only clamped below.
			if (ScaleModeItem == null) // Fixed scale?
			{
				scale = Scale;
			}
			// The fit modes leave scale at -1 after the switch, which sends them to the
			// viewport-based branch.
			if (scale < 0)
			{
				var sm = (PageViewerScaleMode)ScaleModeItem.Tag;
				switch (sm)
				{
					case PageViewerScaleMode.Scale500: scale = 5.0; break;
					case PageViewerScaleMode.Scale200: scale = 2.0; break;
					case PageViewerScaleMode.Scale150: scale = 1.5; break;
					case PageViewerScaleMode.Scale100: scale = 1.0; break;
					case PageViewerScaleMode.Scale75: scale = 0.75; break;
					case PageViewerScaleMode.Scale50: scale = 0.5; break;
					case PageViewerScaleMode.Scale25: scale = 0.25; break;
				}
				if (scale >= 0)
				{
					scale *= kScreenToPaperScale;
				}
			}
			// A first-page fit overrides any fixed or percentage scale.
			if (scale < 0 || bFitFirstPage)
			{
				var scrollViewer = PageRowsIC.FindVisualChild<ScrollViewer>();
				if (scrollViewer != null)
				{
					var vw = scrollViewer.ViewportWidth;
					var vh = scrollViewer.ViewportHeight;
					// The viewport is zero before layout; scale then stays unchanged and only the
					// column count is updated.
					if (vw > 0 && vh > 0)
					{
						if (bFitFirstPage || _sourceEx != null)
						{
							var vpSize = new Size(vw, vh);
							var sz = bFitFirstPage ? PagesSource.GetPageSize(0) : _sourceEx.PageSize;
							// 500 is the fallback text width when there is no extended source.
							var ctSize = _sourceEx?.ContentWidth ?? 500.0;
							if (!sz.IsEmpty)
							{
								// A first-page fit always uses the Page Width rule.
								switch (bFitFirstPage ? PageViewerScaleMode.PageWidth : (PageViewerScaleMode)ScaleModeItem.Tag)
								{
									case PageViewerScaleMode.PageWidth:
										// Example: a viewport 900 wide, a page 612 wide and
										// margins of 10 plus 10 give 900 / 642 = 1.402, which is
										// about 105% on paper.
										scale = vpSize.Width / (sz.Width + _pageMargins.Left + _pageMargins.Right + (2 * 5));
										break;
									case PageViewerScaleMode.TextWidth:
										scale = vpSize.Width / ctSize;
										break;
									case PageViewerScaleMode.WholePage:
										scale = GetScaleForColumnsCount(vpSize, 1);
										colums = 1;
										break;
									case PageViewerScaleMode.TwoPages:
										scale = GetScaleForColumnsCount(vpSize, 2);
										colums = 2;
										break;
								}
							}
						}
					}
				}
			}
			// A scale still at -1 means nothing could be computed, so Scale keeps its old value.
			if (scale > 0)
			{
				scale = ClampedScaleFromScale(scale);
				Scale = scale;
			}
			// colums stays 0 except for Whole Page and Two Pages; 0 means no cap on pages per row.
			AdjustColumnsCount(colums);
		}

		private void OnPaginatorChanged(IReportPaginatedViewSource paginatorNew, IReportPaginatedViewSource paginatorOld)
		{
			// Detaches from the old source first, so stale pagination events cannot reach this
			// control.
			if (paginatorOld != null)
			{
				paginatorOld.PagesCountChanged -= OnPagesCountChanged;
				paginatorOld.PaginationCompleted -= PagesSource_PaginationCompleted;
			}
			if (paginatorOld is IReportPaginatedViewSourceEx exOld)
			{
				exOld.PageSizeChanged -= OnPageSizeChanged;
			}
			IsIndexNotReady = true;
			if (paginatorNew is IReportPaginatedViewSourceEx exNew)
			{
				_sourceEx = exNew;
				exNew.PageSizeChanged += OnPageSizeChanged;
				// Calls the handler directly so the view scales to the new page size at once.
				OnPageSizeChanged(exNew.PageSize, null);
			}
			else
			{
				_sourceEx = null;
			}
			UpdateScaleOptions();
			// A new wrapper is built for each source. The row layout comes from its ColumnsCount.
			PageRowsIC.ItemsSource = (paginatorNew != null) ? new PageViewerItemsSource(paginatorNew) : null;
			if (this.PagesSource != null)
			{
				this.PagesSource.PagesCountChanged += OnPagesCountChanged;
				// The index stays marked not ready until pagination finishes.
				this.IsIndexNotReady = !this.PagesSource.IsPaginationCompleted;
				this.PagesSource.PaginationCompleted += PagesSource_PaginationCompleted;
			}
		}

		private void OnPagesCountChanged(int arg1, IReportPaginatedSource arg2)
		{
			// On the first count change this clears the item, which makes OnScaleModeChanged
			// return early. AdjustScaling then fits page 0 to the width and stores the result as a
			// fixed Scale. The flag is cleared, so this happens once.
			if (_tryFitFirstPage)
			{
				ScaleModeItem = null;
				AdjustScaling();
				RefreshScaleCBText(ScaleCB);
				_tryFitFirstPage = false;
			}
			if ((this.PagesSource?.PagesCount ?? 0) > 0)
			{
				var idx = this.SelectedPageIndex;
				// Moves an empty or out-of-range selection to the first page.
				if (idx < 0 || idx >= (this.PagesSource?.PagesCount ?? 0))
				{
					this.SelectedPageIndex = 0;
				}
			}
			AjustPageLocatorStr();
		}

		private void AjustPageLocatorStr()
		{
			var pageIdx = this.SelectedPageIndex;
			if (pageIdx < 0)
			{
				this.PageLocatorStr = String.Empty;
			}
			else
			{
				// Passes the 1-based page and the page count, using a count of 1 when there is no
				// source.
				this.PageLocatorStr = String.Format(GlobalStrings.PageXofY,
					pageIdx + 1, this.PagesSource?.PagesCount ?? 1);
			}
		}

		/// <summary>
		/// Fits as many whole page containers as the ItemsPresenter width holds, at least one,
		/// capped by count when count is above 0. Example: a width of 1300 and a 620 container give
		/// floor(2.09) = 2, which Whole Page caps to 1.
		/// </summary>
		private void AdjustColumnsCount(int count)
		{
			if (!(PageRowsIC.ItemsSource is PageViewerItemsSource itemsSource))
			{
				return;
			}
			if (_sourceEx == null)
			{
				// A source without a single page size is always shown one page per row.
				itemsSource.ColumnsCount = 1;
				return;
			}
			var presenter = PageRowsIC?.FindVisualChild<ItemsPresenter>();
			if (presenter == null)
			{
				return;
			}
			var widthRC = presenter.ActualWidth;
			var widthOne = GetPageContainerSize(_sourceEx.PageSize).Width;
			if (widthOne < 1 || widthRC < 1)
			{
				return;
			}
			int count2 = (int)Math.Max(1, Math.Floor(widthRC / widthOne));
			if (count > 0 && count2 > count)
				count2 = count;
			itemsSource.ColumnsCount = count2;
		}

		private void ComboBox_KeyDown(object sender, KeyEventArgs e)
		{
			var k = e.Key;
			if (!(sender is ComboBox))
			{
				return;
			}
			if (k == Key.Return || k == Key.Escape)
			{
				// Enter applies the typed text; Escape only rewrites the text from the current
				// state.
				ApplyScaleCBText(k == Key.Escape); // treat Escape key as cancelling
				e.Handled = true;
			}
		}

		private void ComboBox_LostFocus(object sender, RoutedEventArgs e)
		{
			ApplyScaleCBText(false);
		}

		private void ApplyScaleCBText(bool cancelling)
		{
			int element;
			// Only the leading digits count, so "150%" parses as 150. Text that does not start
			// with a digit leaves Scale unchanged.
			if (!cancelling && int.TryParse(Regex.Match(ScaleCB.Text, @"^\d+").ToString(), out element))
			{
				var val = 0.01 * element;
				val = Math.Min(val, 5.0);
				val = Math.Max(val, 0.1);
				// Typed zoom becomes a fixed scale, clamped to 10%–500% on paper before
				// conversion.
				ScaleModeItem = null;
				Scale = val * kScreenToPaperScale;
				ScrollToSelectedItem();
			}
			RefreshScaleCBText(ScaleCB);
		}

		private void PageField_KeyDown(object sender, KeyEventArgs e)
		{
			var k = e.Key;
			var cb = sender as TextBox;
			if (cb == null)
			{
				return;
			}
			if (k == Key.Return)
			{
				// Clamps the 1-based input to 1..PagesCount. With zero pages, idx ends at 0 and
				// nothing is selected. PagesSource must be non-null here.
				if (int.TryParse(cb.Text, out var idx))
				{
					if (idx < 1)
						idx = 1;
					if (idx > this.PagesSource.PagesCount)
						idx = this.PagesSource.PagesCount;
					if (idx > 0)
					{
						SelectPageAtIndex(idx - 1, true);
						FocusPageWithDelay(idx - 1);
					}
				}
				e.Handled = true;
			}
			else if (k == Key.Escape)
			{
				// Escape rewrites the box with the current page and returns focus to that page.
				SelectPageAtIndex(SelectedPageIndex, true); // restore untouched text
				FocusPageWithDelay(SelectedPageIndex); // set focus back to fake pager
				e.Handled = true;
			}
		}

		private async void FocusPageWithDelay(int idx)
		{
			// Waits 20 ms so the scroll requested just before can realize the page's container
			// before the visual-tree search.
			await Task.Delay(20);
			var pageBorder = FindPageBorder(idx);
			pageBorder?.Focus();
		}

		private void PageField_LostFocus(object sender, RoutedEventArgs e)
		{
		}

		private void RefreshScaleCBText(ComboBox cb)
		{
			var tb = cb.FindVisualChild<TextBox>();
			if (ScaleModeItem == null) // fixed scale?
			{
				// A fixed scale is shown as a rounded paper percentage; a chosen mode shows its
				// item text.
				var scale = (int)Math.Round(100 * (Scale / kScreenToPaperScale));
				cb.Text = scale + "%";
			}
			else
			{
				cb.Text = ScaleModeItem.Content?.ToString();
			}
			if (tb == null) // no text box?
			{
				return;
			}
			// Selects all the text so the next typing replaces it.
			tb.SelectAll();
		}

		private void OnZoomClick(object sender, RoutedEventArgs e)
		{
			bool minus = (((Button)sender).Tag?.Equals("-")).GetValueOrDefault();
			var sgn = minus ? -1.0 : 1.0;
			var scale = Scale / kScreenToPaperScale;
			// Above 100% the step is 10%; at or below 100% it is 5%, snapped to multiples of the
			// step. The ±0.001 tolerance decides the step at exactly 100%. Examples: 100% plus
			// gives 0.1 * round(11) = 110%, 100% minus gives 0.05 * round(19) = 95%, and 75% plus
			// gives 80%.
			var q = (scale > 1.0 + (minus ? 0.001 : -0.001)) ? 0.1 * Math.Round(sgn + scale * 10) : 0.05 * Math.Round(sgn + scale * 20);
			q *= kScreenToPaperScale;
			Scale = q;
			// Setting this to null does not rescale the view, so AdjustScaling is called
			// explicitly; it also clamps the result and updates the columns.
			ScaleModeItem = null;
			AdjustScaling();
			RefreshScaleCBText(ScaleCB);
		}

		private void OnNavigateClick(object sender, RoutedEventArgs e)
		{
			var pageCount = this.PagesSource?.PagesCount ?? 0;
			if (pageCount == 0)
			{
				return; // not ready - do nothing
			}
			var tag = (((Button)sender).Tag as string);
			if (tag == null)
			{
				return;
			}
			var pageIdx = SelectedPageIndex;
			// "--" means first page, "-" previous, "+" next and "++" last. Any other tag keeps the
			// current index, and every result is clamped to the valid range below.
			switch (tag)
			{
				case "--":
					pageIdx = 0;
					break;

				case "-":
					if (pageIdx > 0)
						pageIdx = pageIdx - 1;
					else
						pageIdx = 0;
					break;

				case "+":
					if (pageIdx < 0)
						pageIdx = 0;
					else
						pageIdx = pageIdx + 1;
					break;

				case "++":
					pageIdx = this.PagesSource.PagesCount - 1;
					break;
			}
			if (pageIdx < 0)
				pageIdx = 0;
			if (pageIdx >= pageCount)
				pageIdx = pageCount - 1;
			SelectPageAtIndex(pageIdx, true);
		}

		private void OnPageMouseDown(object sender, MouseButtonEventArgs e)
		{
			var src = (sender as FrameworkElement);
			// Focusing the page selects it through OnPageBorderGotFocus. The flag stops the focus
			// change from also scrolling the page.
			_ignoreAutoScroll = true;
			src?.Focus();
			_ignoreAutoScroll = false;
		}

		private void OnPageBorderGotFocus(object sender, RoutedEventArgs e)
		{
			var pageInfo = (sender as FrameworkElement)?.DataContext as PageInfo;
			if (pageInfo != null)
			{
				// Selects without scrolling, because a page that gets focus is already on screen.
				SelectPageAtIndex(pageInfo.PageIndex, false);
			}
		}

		private void OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
		{
			if (_ignoreAutoScroll)
			{
				e.Handled = true;
				return;
			}
			_ignoreScrollChange = true;
		}

		void SelectPageAtIndex(int pageIdx, bool withScroll)
		{
			// The property callback already updates the page box; the explicit write below repeats
			// it.
			SelectedPageIndex = pageIdx;
			if (withScroll)
			{
				ScrollToSelectedItem();
			}
			if (this.PageNumberTB != null)
			{
				this.PageNumberTB.Text = (pageIdx + 1).ToString();
			}
		}

		void ScrollToSelectedItem()
		{
			VirtualizingPanel panel = this.PageRowsIC?.FindVisualChild<VirtualizingPanel>();
			if (panel?.Children == null || panel.Children.Count < 1)
			{
				return;
			}
			var itmsSrc = PageRowsIC?.ItemsSource as PageViewerItemsSource;
			if (itmsSrc == null || itmsSrc.ColumnsCount < 1)
			{
				return;
			}
			var pageIdx = SelectedPageIndex;
			// Each row holds ColumnsCount pages, so page 5 with 2 columns is in row 2. With one
			// column, a selection of -1 gives row -1 and no scroll.
			var rowIdx = pageIdx / itmsSrc.ColumnsCount;
			if (rowIdx >= 0)
			{
				try
				{
					// An out-of-range row is ignored rather than raised.
					panel.BringIndexIntoViewPublic(rowIdx);
				}
				catch (System.ArgumentOutOfRangeException) { } // ignore
			}
		}

		FrameworkElement FindPageBorder(int pageIdx)
		{
			var panel = this.PageRowsIC?.FindVisualChild<ItemsPresenter>();
			return FindPageBorder(panel, pageIdx);
		}

		/// <summary>
		/// Depth-first search for an element named FocusedPageBorder whose DataContext is the page
		/// index as an int. It does not descend into named borders that do not match.
		/// </summary>
		FrameworkElement FindPageBorder(FrameworkElement element, int pageIdx)
		{
			for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
			{
				var child = VisualTreeHelper.GetChild(element, i) as FrameworkElement;
				if (child != null)
				{
					if (child.Name == "FocusedPageBorder")
					{
						if (child.DataContext is int idx && idx == pageIdx)
						{
							return child;
						}
					}

					else
					{
						var fw = FindPageBorder(child, pageIdx);
						if (fw != null)
						{
							return fw;
						}
					}
				}
			}

			return null;
		}

		private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
		{
		}

		/// <summary>
		/// The last pointer position relative to the ScrollViewer during a hand drag; null when no
		/// drag is in progress.
		/// </summary>
		private Point? oldPosition;

		private void OnPageDrawingMouseMove(object sender, MouseEventArgs e)
		{
			var drawingHost = sender as DrawingVisualHost;
			if ((drawingHost?.Data as PageDrawData) == null)
			{
				return;
			}
			if (e.LeftButton == MouseButtonState.Pressed)
			{
				// When the hand tool is on and a drag has started, the content moves opposite to
				// the pointer. Otherwise the move is passed to the page's drawing data.
				if (this.documentHang.IsChecked.GetValueOrDefault() && oldPosition.HasValue)
				{
					ScrollViewer scrollViewer = null;
					try
					{
						scrollViewer = PageRowsIC.FindVisualChild<ScrollViewer>();
					}
					catch { }
					if (scrollViewer == null)
						return;

					var newPosition = e.GetPosition(scrollViewer);

					double newY = oldPosition.Value.Y;
					// Moves of 2 px or less keep the old coordinate, so small moves add up until
					// they pass the threshold.
					if (Math.Abs(newPosition.Y - oldPosition.Value.Y) > 2)
					{
						if (newPosition.Y > oldPosition.Value.Y)
						{
							// Example: dragging down by 10 at offset 100 scrolls to 90. An upward
							// or leftward target below zero is skipped.
							var scrollTo = scrollViewer.VerticalOffset - (newPosition.Y - oldPosition.Value.Y);
							if (scrollTo >= 0)
								scrollViewer.ScrollToVerticalOffset(scrollTo);
						}
						else if (newPosition.Y < oldPosition.Value.Y)
						{
							var scrollTo = scrollViewer.VerticalOffset + (oldPosition.Value.Y - newPosition.Y);
							scrollViewer.ScrollToVerticalOffset(scrollTo);
						}

						newY = newPosition.Y;
					}

					double newX = oldPosition.Value.X;
					if (Math.Abs(newPosition.X - oldPosition.Value.X) > 2)
					{
						if (newPosition.X > oldPosition.Value.X)
						{
							var scrollTo = scrollViewer.HorizontalOffset - (newPosition.X - oldPosition.Value.X);
							if (scrollTo >= 0)
								scrollViewer.ScrollToHorizontalOffset(scrollTo);
						}
						else if (newPosition.X < oldPosition.Value.X)
						{
							var scrollTo = scrollViewer.HorizontalOffset + (oldPosition.Value.X - newPosition.X);
							scrollViewer.ScrollToHorizontalOffset(scrollTo);
						}

						newX = newPosition.X;
					}
					oldPosition = new Point(newX, newY);
					try
					{
						var canvas = PageRowsIC.FindVisualChild<Canvas>();
						if (canvas != null)
						{
							var pos = e.GetPosition(canvas);
							var image = canvas.FindVisualChild<Image>();
							// The canvas image follows the pointer and takes the place of the
							// hidden system cursor.
							Canvas.SetTop(image, pos.Y);
							Canvas.SetLeft(image, pos.X);
							PageRowsIC.Cursor = Cursors.None;
						}
					}
					catch { }

					return;
				}
			}
			var pt = e.GetPosition(drawingHost);
			((PageDrawData)drawingHost.Data).OnMouseMove(pt, this);
		}

		private void OnPageDrawingMouseLeave(object sender, MouseEventArgs e)
		{
			var drawingHost = sender as DrawingVisualHost;
			if ((drawingHost?.Data as PageDrawData) == null)
			{
				return;
			}
			((PageDrawData)drawingHost.Data).OnMouseLeave(this);
		}

		private void OnPageDrawingMouseDown(object sender, MouseButtonEventArgs e)
		{
			var drawingHost = sender as DrawingVisualHost;
			var drawingData = drawingHost?.Data as PageDrawData;
			if (drawingData == null)
			{
				return;
			}
			// A double-click raises OnUriDblClicked when the point lies on a URI. Hand-drag setup
			// below can still run on the same click.
			if (e.ClickCount == 2)
			{
				var p = e.GetPosition(drawingHost);
				string uriStr = drawingData.FindUri(p);
				if (uriStr != null)
				{
					OnUriDblClicked?.Invoke(this, uriStr);
				}
			}
			if (this.documentHang.IsChecked.GetValueOrDefault())
			{

				ScrollViewer scrollViewer = null;
				try
				{
					scrollViewer = this.PageRowsIC.FindVisualChild<ScrollViewer>();
				}
				catch { }
				if (scrollViewer == null)
					return;

				// Records where the drag starts and shows the cursor image.
				oldPosition = e.GetPosition(scrollViewer);
				try
				{
					var canvas = PageRowsIC.FindVisualChild<Canvas>();
					if (canvas != null)
					{
						canvas.Visibility = Visibility.Visible;
						var pos = e.GetPosition(canvas);
						var image = canvas.FindVisualChild<Image>();
						Canvas.SetTop(image, pos.Y);
						Canvas.SetLeft(image, pos.X);
						PageRowsIC.Cursor = Cursors.None;
					}
				}
				catch { }
			}
		}

		private void OnPageDrawingMouseUp(object sender, MouseButtonEventArgs e)
		{
			if (this.documentHang.IsChecked.GetValueOrDefault())
			{
				// Ends the drag, hides the cursor image and restores the hand cursor.
				oldPosition = null;

				try
				{
					var canvas = PageRowsIC.FindVisualChild<Canvas>();
					if (canvas != null)
					{
						canvas.Visibility = Visibility.Collapsed;
					}
				}
				catch { }
				PageRowsIC.Cursor = Cursors.Hand;
			}
		}

		private void CloseDocumentMapButton_Click(object sender, RoutedEventArgs e)
		{
			this.documentMapToggleButton.IsChecked = false;
		}

		private void PagesSource_PaginationCompleted(IReportPaginatedSource arg1, bool arg2)
		{
			// The closed flag is checked before queueing and again when the work runs, since the
			// window can close in between.
			if (this._isParenWindowClosed)
				return;
			// Builds the index on the control's dispatcher.
			this.Dispatcher.BeginInvoke((Action)(() =>
			{
				if (_isParenWindowClosed)
					return;
				if (BookIndexerValue != null)
				{
					CreatePeopleIndex();
				}
			}));
		}

		private void OnBookIndexerChanged(IBookIndexer paginatorNew, IBookIndexer paginatorOld)
		{
			if (paginatorNew != null)
			{
				// Builds the index now if pagination is already finished; otherwise
				// PagesSource_PaginationCompleted builds it later. A null indexer leaves the old
				// index in place.
				if (this.PagesSource?.IsPaginationCompleted ?? false)
				{
					CreatePeopleIndex();
				}
			}
		}

		private void CreatePeopleIndex()
		{
			var persons = new Dictionary<int, TreeViewItem>();
			// Turns person-to-pages entries into page-to-names; a null list counts as empty.
			// Example: Ann on pages 3 and 5 and Bob on page 3 give node 3 with "Ann, Bob" and node
			// 5 with "Ann".
			foreach (var person in BookIndexerValue.IndexToList("FML") ?? Enumerable.Empty<PersonIndexEntry>())
			{
				foreach (var page in person.Pages)
				{
					if (!persons.TryGetValue(page, out var peopleIg))
					{
						peopleIg = new TreeViewItem();
						peopleIg.Header = new List<string>();
						// The stored page value is later used directly as the page index to
						// select.
						peopleIg.Tag = page;
						persons.Add(page, peopleIg);
					}
					(peopleIg.Header as List<string>).Add(person.PersonName);
				}
			}
			var peopleGroup = new TreeViewItem();
			peopleGroup.Header = BookIndexerValue?.BookProvider?.PersistableBook?.BookProperties?.BookTitle ?? string.Empty;
			peopleGroup.IsExpanded = true;
			// Sorting by page number puts the child nodes in page order under a root node titled
			// with the book title.
			var personsSorted = new SortedDictionary<int, TreeViewItem>(persons);
			foreach (var person in personsSorted.Values)
			{
				// Until now Header held a list of names; it is replaced with the joined text,
				// which is also used as the tooltip.
				person.Header = String.Join(", ", person.Header as List<string>);
				person.ToolTip = person.Header;
				peopleGroup.Items.Add(person);
			}
			PeopleIndex.Clear();
			PeopleIndex.Add(peopleGroup);
			IsIndexNotReady = false;
		}

		private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			if (e.NewValue is TreeViewItem item)
			{
				// The root node has no Tag, so selecting it goes to page index 0.
				SelectPageAtIndex((int)(item.Tag ?? 0), true);
			}
		}

		private void ParentWindow_Closed(object sender, EventArgs e)
		{
			this._isParenWindowClosed = true;
		}

		private void TreeViewItem_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
		{
			// Stops the tree from scrolling itself when an item asks to be brought into view.
			e.Handled = true;
		}

		private void OnHandClick(object sender, RoutedEventArgs e)
		{
			// Shows the hand cursor while the hand tool is checked; null restores the inherited
			// cursor.
			if (this.documentHang.IsChecked.GetValueOrDefault())
				PageRowsIC.Cursor = Cursors.Hand;
			else
				PageRowsIC.Cursor = null;
		}
	}
}
