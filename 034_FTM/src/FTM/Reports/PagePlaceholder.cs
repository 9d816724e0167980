/*
 * Holds page information that is known before any page is built: the page size, the content width
 * and the maximum content height. PrepareWithSource has to run first, because it sets PageSize and
 * measures the content frame from the page-0 template. CreatePageLayout parses each page's
 * template into a layout and stores it in the shared LayoutsContainer under an id built from the
 * page index. Render looks the layout up by the same id and draws the page contents inside the
 * container marked as page contents.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace FTM.Reports {

	/// <summary>
	/// Информация о странице, доступная до ее построения
	/// </summary>
	public class PagePlaceholder {

		/// <summary>
		/// Размер страницы
		/// </summary>
		Size _pageSize;
		/// <summary>
		/// Размер страницы
		/// </summary>
		public Size PageSize {
			get {
				return _pageSize;
			}

			// Setting an equal size returns early and raises no event. Any other value is stored,
			// and PageSizeChanged is then raised through MainThread.GetCurrent().Invoke.
			private set {
				if (_pageSize == value) {
					return;
				}
				_pageSize = value;
				FTM.Shared.Controls.MainThread.GetCurrent(). Invoke(() => {
					var handler = PageSizeChanged;
					if (handler != null) {
						handler.Invoke(_pageSize, this);
					}
				});
			}
		}

		/// <summary>
		/// Событие, оповещающее о смене размера страницы
		/// </summary>
		public event Action<Size, PagePlaceholder> PageSizeChanged;

		/// <summary>
		/// Ширина содержимого страницы
		/// </summary>
		public double ContentWidth { get; private set; }
		/// <summary>
		/// Максимальная высота содержимого страницы
		/// </summary>
		public double ContentHeightMax { get; private set; }

		public PagePlaceholder() {

		}

		/// <summary>
		/// This id links a layout added in CreatePageLayout to its lookup in Render. Page 3 gives
		/// "page:3".
		/// </summary>
		string LayoutIdForPageAtIndex(int pageIdx) {
			return string.Format("page:{0}", pageIdx); 
		}

		internal void PrepareWithSource(ReportPaginator.Source src, LayoutsContainer layouts) {
			PageSize = src.PageSize;
			var resources = src.LoadResources();
			var dataSource = src.ItemsSource;

			var template = resources.GetResource<DataTemplate>(dataSource.GetPageTemplateKey(0));
			var layout = new PagePlaceholderLayout(LayoutIdForPageAtIndex(0));
			var ctx = dataSource.CreatePageContext(0, 0);
			// If the template is missing or its root is not a FrameworkElement, the layout is
			// never parsed, and the sizes below come from an empty layout.
			var root = template?.LoadContent() as FrameworkElement;
			if (root != null) {
				root.DataContext = ctx;
				ReportItemLayout.ParseLayout(PageSize, root, layout);
			}
			ContentWidth = layout.ContentFrame.Size.Width;
			ContentHeightMax = layout.ContentFrame.Size.Height;
		}

		/// <summary>
		/// Создает информацию о странице при помощи шаблона отчета и источника данных
		/// </summary>
		internal PageLayout CreatePageLayout(ReportPaginator.Source src, int pageIdx, int numberOffset, LayoutsContainer layouts) {
			var resources = src.LoadResources();
			var dataSource = src.ItemsSource;

			var template = resources.GetResource<DataTemplate>(dataSource.GetPageTemplateKey(pageIdx));
			var ctx = dataSource.CreatePageContext(pageIdx, numberOffset);
			// When the template yields no FrameworkElement, the method returns null and nothing is
			// added to layouts.
			var root = template?.LoadContent() as FrameworkElement;
			if (root != null) {
				root.DataContext = ctx;
				PagePlaceholderLayout layout = null;
					layout = new PagePlaceholderLayout(LayoutIdForPageAtIndex(pageIdx));
					ReportItemLayout.ParseLayout(PageSize, root, layout);
					layouts.Add(layout);
				var szPage = layout.ContentFrame.Size;
				// The PageLayout is built from the content frame height and the page index.
				return new PageLayout(szPage.Height, pageIdx);
			} else {
				return null;
			}
		}

		public void Render(FTM.Reports.Interfaces.IPrimitivesRenderer renderer, LayoutsContainer layouts, PageLayout page) {
			var id = LayoutIdForPageAtIndex(page.PageIndex);
			var layout = layouts?.LayoutWithId(id);
			layout.Render(renderer,
				SerializableRenderer.Range.FullRange,
				(frm,tp) => {
					// Only the page-contents container draws the page. The translation moves the
					// origin to the frame's top-left, so the page draws in its own coordinates.
					if (tp == ContainerType.PageContents && page != null) {
						var tr = new TranslateTransform(frm.Left, frm.Top);
						renderer.PushTransform(tr);
						try {
							page.Render(renderer, layouts);
						} catch {

						}
						// Because the catch swallows everything, this Pop always runs and the
						// transform push stays balanced.
						renderer.Pop();
					}
				}, true);
		}

	}

}
