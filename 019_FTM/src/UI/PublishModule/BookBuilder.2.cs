/*
 * Assembles a printable book from a manifest of saved reports and charts. BuildBook renders the
 * preliminary pages first, then walks the body items and appends each item's pages to one body
 * report. A running page counter records where each item starts, adds blank pages so that items
 * can start on odd pages, and feeds table-of-contents entries. Chart pages become EMF images
 * wrapped in BitmapReport pages, bookmarked with delimited person ids that later feed the column
 * index and are finally rewritten as person names. The title page, contents and index are built
 * after the body because they need final page numbers; the static BuildBook overload then joins
 * prelims, contents, body and index in that order.
 */
namespace FTM.UI.PublishModule
{
	#region Using Statements
	using DevExpress.XtraPrinting;
	using DevExpress.XtraPrinting.Drawing;
	using DevExpress.XtraReports.UI;
	using FTM.Charting.Shared;
	using FTM.Charting.Shared.Indexers;
	using FTM.Charting.Shared.Models;
	using FTM.Charting.Shared.Utilities;
	using FTM.Shared;
	using FTM.Shared.Controls;
	using FTM.Shared.Utility;
	using FTM.Shared.XmlUtil;
	using FTM.UI.PublishModule.Models.Books;
	using FTM.UI.PublishModule.Models.PersistableReports;
	using FTM.UI.PublishModule.Models.ReportOptions;
	using FTM.UI.PublishModule.Models.Reports;
	using FTM.UI.PublishModule.Reports;
	using FTM.UI.PublishModule.Utilities;
	using Microsoft.Practices.CompositeUI;
	using TaldaTor.Shared;
	using TaldaTor.Shared.Data;
	using TaldaTor.Shared.Interfaces;
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.IO;
	using System.Text;
	using System.Windows.Forms;
	#endregion Using Statements

	public sealed class BookBuilder
	{
		/// <summary>
		/// Every report build and person lookup goes through this service; the constructor stores
		/// it without a check, and DataManager can replace it later.
		/// </summary>
		private IDataService dataManager;

		public BookBuilder(IDataService dataManager)
		{
			this.dataManager = dataManager;
		}

		/// <summary>
		/// Write-only, so a builder can be pointed at another data service between builds.
		/// </summary>
		public IDataService DataManager
		{
			set { dataManager = value; }
		}

		/// <summary>
		/// Resolves the root person, creates the report object for the saved ChartReportType, lets
		/// the matching data-source document generate the data, then puts the report into book mode
		/// with the given first page number and generates its pages. BuildBook and
		/// BuildPreliminaryPages both call it, and both read the generated Pages afterwards.
		/// </summary>
		private BaseReport BuildPersistedReport(PersistableReport persistableReport, int pageNumberOffset, BookProperties bookProperties,
			BookItemProperties itemProperties, string chapterName, int chapterNumber, bool isPreliminaryPage)
		{
			IPerson rootPerson = this.dataManager.People.Get(persistableReport.RootPersonId);
			// The title read here is written back after RootPerson is assigned, so the saved title
			// is kept even if that assignment alters it.
			string reportTitle = persistableReport.ReportOptions.ReportTitle;
			if (rootPerson != null)
			{
				persistableReport.ReportOptions.RootPerson = rootPerson;
			}
			persistableReport.ReportOptions.ReportTitle = reportTitle;

			// The concrete report class is picked from ChartReportType; the options are then
			// copied into it.
			BaseReport resultReport = ReportUtils.GetReportForType(persistableReport.ReportOptions.ChartReportType);
			resultReport.InitializeFromOptions(persistableReport.ReportOptions, this.dataManager);
			resultReport.Title = persistableReport.ReportOptions.ReportTitle;

			// Some reports need the root person id to generate.  If it's already loaded, use it, otherwise load it. 
			if (persistableReport.ReportOptions.RootPerson == null)
			{
				persistableReport.ReportOptions.RootPerson = this.dataManager.People.Get(persistableReport.RootPersonId);
			}

			// A calendar data document needs the report instance before it generates data, so it
			// is wired up first.
			IReportBindable reportBuilder = ReportUtils.GetReportBindableDataSourceForType(persistableReport.ReportOptions, this.dataManager);
			if (reportBuilder is CalendarReportDocument)
			{
				(reportBuilder as CalendarReportDocument).Report = (CalendarReport)resultReport;
			}
			// SetupSavedElements must run before GenerateData, and DataSource is read only after
			// both have run.
			reportBuilder.SetupSavedElements();
			reportBuilder.GenerateData();
			resultReport.ReportDataSource = reportBuilder.DataSource;

			// The photo album report takes its media list from the data document, so the data
			// document is assumed to be a PhotoAlbumReportDocument here.
			if (resultReport is PhotoAlbumReport)
			{
				(resultReport as PhotoAlbumReport).MediaList = (reportBuilder as PhotoAlbumReportDocument).MediaList;
			}

			if (resultReport is MediaItemReport)
			{
				// Set the media
				IMedia reportMedia = (persistableReport.ReportOptions as MediaItemReportOptions).SelectedMedia;
				if (reportMedia == null)
				{
					// Falls back to loading the media by its stored id when the options carry no
					// media object.
					reportMedia = this.dataManager.Media.Get((MediaID)(persistableReport.ReportOptions as MediaItemReportOptions).SelectedMediaId);
				}
				(resultReport as MediaItemReport).Media = reportMedia;
			}

			// Set this to book mode.
			resultReport.SetupForBookMode(bookProperties, itemProperties, chapterName, chapterNumber);

			// Set this to prelims, and determine its start page
			resultReport.PageNumberOffset = pageNumberOffset;
			// PageNumberOffset is the printed number of the report's first page.
			resultReport.IsPreliminaryPage = isPreliminaryPage;

			// Generate the report...
			resultReport.GenerateReport();

			return resultReport;
		}

		/// <summary>
		/// Builds the whole book. forceToCGeneration makes a contents section even when the
		/// manifest has none, and forceIndexGeneration makes a column index even without a column
		/// index item. Items that throw are skipped and listed to the user at the end; high memory
		/// use stops the loop early, but the pages built so far are still assembled and returned.
		/// </summary>
		public FtmBookReport BuildBook(BookManifest manifest, BookProperties bookProperties, WorkItem workItem, bool forceToCGeneration, bool forceIndexGeneration)
		{
			MemoryUtils memUtils = new MemoryUtils();

			XtraReport prelimReport = new XtraReport();
			// Collects every body page; its printing system also holds the chart bookmarks that
			// the index is later built from.
			XtraReport bookReport = new XtraReport();

			List<TableOfContentsItem> tocItemList = new List<TableOfContentsItem>();
			// The printed number the next appended page will get. With a start of 1 and a first
			// item of 3 pages, the second item starts at 4.
			int pageNumerOffset = bookProperties.StartingPageNumber;

			string chapterName = null;
			int chapterNumber = 0;

			// For errors
			List<string> itemsThatFailedToGenerate = new List<string>();

			// For Column Index
			string lastChapterName = string.Empty;
			// The chapter name, chapter number, properties and options of the column index item
			// are captured here, because the index itself is only built after the body.
			int lastChapterNumber = 0;
			FtmBookHelper helper = new FtmBookHelper(manifest);

			// Defaults used when the index is forced but the manifest has no column index item.
			BookItemProperties indexItemProperties = new BookItemProperties();
			IndexReportOptions indexOptions = new IndexReportOptions();

			// Build the preliminaries
			prelimReport = BuildPreliminaryPages(helper.TitlePage, helper.PreliminaryBookItems, bookProperties);

			// Check to see if there is a Column Index Chapter
			bool generateColumnIndex = forceIndexGeneration;

			bool generateTableOfContents = forceToCGeneration || helper.TableOfContents != null;
			// Body pages that come before the first body chapter carry the name of the last
			// chapter-opening preliminary item.
			chapterName = helper.LastBeginningChapterPrelimItem.ItemProperties.ItemName;
			foreach (BookItem bookItem in helper.BookBodyItems)
			{
				IPersistable item = bookItem.PersistableItem;

				// Checked before each item; at 90 percent or more, the user is told and the loop
				// ends.
				if (memUtils.PercentMemoryUsed < 90.0)
				{
					try
					{
						string itemName = bookItem.ItemProperties.ItemName;

						// Example: if the offset is 6 (even), a blank page numbered 6 is added and
						// the item starts on 7.
						if (bookItem.ItemProperties.ItemStartsOnOddPage)
						{
							// Insert a blank page so that the item starts on an odd page
							if ((pageNumerOffset % 2) == 0)
							{
								BlankReport blankReport = BuildBlankPage(pageNumerOffset, bookProperties, bookItem.ItemProperties, chapterNumber, false, chapterName);
								bookReport.Pages.Add(blankReport.Pages[0]);
								pageNumerOffset++;
							}
						}

						if (bookItem.ItemProperties.ItemBeginsChapter)
						{
							// Chapter names are at an indent of 0
							//
							// The last chapter name is used for blank pages.  There should not be a blank page between a chapter
							//  title and the first chapter in order to to chapters fall into the right-left 
							// rhythm
							chapterName = bookItem.ItemProperties.ItemName;

							// Chapter number
							chapterNumber++;
						}
						else
						{
							// Items that don't begin a chapter are indented by four spaces in the
							// contents list, so they sit under their chapter.
							itemName = "    " + itemName;
						}

						if (item is PersistableReport)
						{
							#region PersistableReport
							PersistableReport persistableReport = item as PersistableReport;

							// Supplies the builder's data service to options that were loaded
							// without one.
							if (persistableReport.ReportOptions.IDataService == null)
							{
								persistableReport.ReportOptions.IDataService = this.dataManager;
							}

							// The report is generated for every report type, but its pages are
							// only appended in the final branch below.
							BaseReport resultReport = BuildPersistedReport(persistableReport, pageNumerOffset, bookProperties, bookItem.ItemProperties, chapterName, chapterNumber, false);

							// See if this is a Column Index Report
							if (persistableReport.ReportOptions.ChartReportType == ChartReportType.ColumnIndexReport)
							{
								// A column index item adds no pages here; the index needs every
								// bookmark, so it is built after the loop at the page after the
								// body.
								generateColumnIndex = true;
								// Collect the chapter name and number
								lastChapterName = chapterName;
								lastChapterNumber = chapterNumber;
								indexItemProperties = bookItem.ItemProperties;
								indexOptions = persistableReport.ReportOptions as IndexReportOptions;
							}
							else if (persistableReport.ReportOptions.ChartReportType == ChartReportType.BlanksPlaceholder)
							{
								PlaceholderReportOptions blankPlaceholderOption = persistableReport.ReportOptions as PlaceholderReportOptions;

								// Ok, just add place holders
								tocItemList.Add(new TableOfContentsItem(itemName, pageNumerOffset));

								// A placeholder adds NumberOfPages blank pages, and its contents
								// entry points at the first of them.
								for (int i = 0; i < blankPlaceholderOption.NumberOfPages; i++)
								{
									BlankReport blankReport = BuildBlankPage(pageNumerOffset, bookProperties, bookItem.ItemProperties, chapterNumber, false, chapterName);
									bookReport.Pages.Add(blankReport.Pages[0]);
									pageNumerOffset++;
								}
							}
							else
							{
								tocItemList.Add(new TableOfContentsItem(itemName, pageNumerOffset));
								pageNumerOffset += resultReport.Pages.Count;

								// Make sure everything is encapsulated. Don't want the book to shrink.
								Watermark resultWatermark = new Watermark();
								// A copy of the report's watermark is assigned to each moved page,
								// so the pages keep it once they belong to the book.
								resultWatermark.CopyFrom(resultReport.Watermark);

								bookReport.Pages.AddRange(resultReport.Pages);
								foreach (Page resultPage in resultReport.Pages)
								{
									resultPage.AssignWatermark(resultWatermark);
								}
							}
							#endregion PersistableReport
						}
						else // It's a chart
						{
							// Any item that is not a PersistableReport is treated as a
							// PersistableChart.
							BaseChartOptions bookOptions = BaseChartPageGenerator.GenerateChartOptions(item as PersistableChart, this.dataManager);
							tocItemList.Add(new TableOfContentsItem(itemName, pageNumerOffset));
							BaseChartOptions.SetupPageNumbering(bookOptions, pageNumerOffset);

							using (BaseChartPageGenerator pageBuilder = new BaseChartPageGenerator(bookOptions))
							{
								// Get Person Info
								Dictionary<int, List<IPerson>> pagePersonDictionary = pageBuilder.PagePersonDictionary();
								// This is the page's 1-based position within the chart, which is
								// the key used by pagePersonDictionary.
								int pageNumber = 1;
								foreach (Stream pageStream in pageBuilder.GetAllPagesAsEMFStream())
								{
									Image pageImage = Image.FromStream(pageStream);
									if (bookOptions.ChartPrintDocument.Landscape)
									{
										// Rotate image.
										pageStream.Position = 0;
										// The stream was already read by Image.FromStream, so it
										// is rewound before it is read again as a metafile for
										// rotation.
										EMFUtils utils = new EMFUtils(new Metafile(pageStream));

										Stream rotatedReportAsEmfStreeam = utils.Rotate(-90);

										pageImage.Dispose();
										pageImage = null;

										pageImage = Image.FromStream(rotatedReportAsEmfStreeam);
									}
									BitmapReport page = new BitmapReport(pageImage, bookProperties, bookItem.ItemProperties, chapterName, chapterNumber);
									page.PageNumberOffset = pageNumerOffset;
									if (pageNumber == 1)
									{
										// Only the chart's first page can have its page number
										// suppressed.
										page.NoPageNumber = bookItem.ItemProperties.NoPageNumberOnFirstPage;
									}
									page.CreateDocument();

									// If the bitmap report produced no pages, neither counter
									// advances and nothing is appended.
									if (page.Pages != null && page.Pages.Count > 0)
									{
										// Locate Image Brick in first page
										Brick imageBrick = this.LocateImageBrickFromCollection((page.Pages[0] as CompositeBrick).InnerBricks);

										// Create the collection of People to associate with the chart
										BookmarkNode chartBookmark = null;
										if (pagePersonDictionary.ContainsKey(pageNumber))
										{
											// The bookmark text is the delimited ids of the people
											// drawn on this chart page, tied to the page's image
											// brick so the index can find the page.
											chartBookmark = new BookmarkNode(GetPersonIdsForChartBookmark(pagePersonDictionary[pageNumber]), imageBrick, page.Pages[0]);
										}

										bookReport.Pages.Add(page.Pages[0]);
										if (chartBookmark != null)
										{
											bookReport.PrintingSystem.Document.BookmarkNodes.Add(chartBookmark);
										}

										pageNumber++;
										pageNumerOffset++;
									}
									// A full collection runs after every chart page, including
									// pages that were skipped.
									GC.Collect();
								}
							}
							// The page generator is disposed by the using block, and the options
							// are disposed here once all of their pages are added.
							bookOptions.Dispose();
						} // If Report or Chart
					}
					catch (Exception)
					{
						// If for some reason this fails, remove the last item and continue.
						// At the end of the book, we will stop the user and show which items failed to generate.
						itemsThatFailedToGenerate.Add(bookItem.ItemProperties.ItemName);
					}
				}
				else
				{
					// Ran out of space. Notify user and stop process
					MessageBox.Show(GlobalStrings.NotEnoughMemoryForBook, GlobalStrings.ErrorGeneratingBook, MessageBoxButtons.OK, MessageBoxIcon.Error);
					// The remaining items are not built, but the book is still assembled from the
					// pages done so far.
					break;
				}
			}

			ColumnIndexReport indexReport = null;
			if (generateColumnIndex)
			{
				// The index entry takes the current offset, which is the page after the last body
				// page.
				tocItemList.Add(new TableOfContentsItem(GlobalStrings.Index, pageNumerOffset));
			}

			#region TOC

			// Built with offset 0 as a preliminary item. Its pages are not placed in the page
			// sequence; the static BuildBook only stores the report in TitlePage.
			TitlePageReport titlePage = BuildPersistedReport(helper.TitlePage.PersistableItem as PersistableReport, 0, bookProperties, helper.TitlePage.ItemProperties, helper.TitlePage.ItemProperties.ItemName, 0, true) as TitlePageReport;

			TableOfContentsReport tableOfContentsReport = null;
			if (generateTableOfContents)
			{
				// When the contents section is forced without a manifest entry, an empty BookItem
				// stands in; BuildToCReport uses default options when the item has no
				// PersistableItem.
				BookItem tocBookItem = helper.TableOfContents;
				if (tocBookItem == null)
				{
					tocBookItem = new BookItem();
				}
				// This may append a blank page to prelimReport, so it has to run before the final
				// assembly reads those pages.
				tableOfContentsReport = BuildToCReport(prelimReport, tocItemList, bookProperties, tocBookItem, helper.LastBeginningChapterPrelimItem.ItemProperties.ItemName, 0, this.dataManager);
			}
			#endregion TOC
			#region Column Index
			if (generateColumnIndex)
			{
				// The current offset becomes the index's first page number, and StartingPageNumber
				// turns body-relative bookmark page indexes into printed numbers.
				indexReport = BuildColumnIndexReport(
									bookReport.PrintingSystem.Document.BookmarkNodes,
									pageNumerOffset, bookProperties.StartingPageNumber,
									bookProperties,
									indexItemProperties,
									lastChapterName,
									lastChapterNumber,
									indexOptions);
			}
			#endregion Column Index

			// Put it all together and return!
			FtmBookReport fullReport = BuildBook(titlePage, tableOfContentsReport, indexReport, bookReport, prelimReport);
			// Null-person nodes are removed and ids are turned into names only after the index is
			// built, because the index parses the numeric ids.
			RemoveNullPersonBookmarkNodes(fullReport.PrintingSystem.Document.BookmarkNodes);
			ConvertBookmarkIdsToNames(fullReport.PrintingSystem.Document.BookmarkNodes);

			ShowFailedItemsToUser(itemsThatFailedToGenerate);

			return fullReport;
		}

		/// <summary>
		/// Shows one error box listing the names of failed items; it does nothing when the list is
		/// empty.
		/// </summary>
		private static void ShowFailedItemsToUser(List<string> itemsThatFailedToGenerate)
		{
			if (itemsThatFailedToGenerate.Count > 0)
			{
				// Build Error message
				StringBuilder errorBuilder = new StringBuilder();
				errorBuilder.Append(GlobalStrings.BookItemsFailedToGenerate);
				foreach (string itemThatFailed in itemsThatFailedToGenerate)
				{
					errorBuilder.Append(Environment.NewLine + itemThatFailed);
				}

				MessageBox.Show(errorBuilder.ToString(), GlobalStrings.ErrorGeneratingBook,
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Removes a bookmark which is essentially a null person.
		/// </summary>
		private static void RemoveNullPersonBookmarkNodes(DevExpress.XtraPrinting.IBookmarkNodeCollection nodes)
		{
			// These are indexed by persons
			// this node causes a null person object, remove it.
			String nullPersonText = Convert.ToString((int)PersonID.None);

			// The scan restarts after each removal because the collection can't be changed while
			// foreach is enumerating it. It stops when a full pass finds no match, and only nodes
			// whose whole text equals the None id are removed.
			bool foundNullNode = true;
			while (foundNullNode)
			{
				int nullNodeIndex = -1;
				int nodeIndex = 0;

				foreach (BookmarkNode node in nodes)
				{
					if (String.Compare(node.Text, nullPersonText) == 0)
					{
						nullNodeIndex = nodeIndex;
						break;
					}

					nodeIndex++;
				}

				if (nullNodeIndex != -1)
				{
					nodes.RemoveAt(nullNodeIndex);
				}
				else
				{
					foundNullNode = false;
				}
			}
		}

		/// <summary>
		/// Page numbers start at 1, and the chapter name starts as the title page's name. The title
		/// page item itself is not rendered here, and every preliminary item is cast to
		/// PersistableReport.
		/// </summary>
		private DevExpress.XtraReports.UI.XtraReport BuildPreliminaryPages(BookItem titlePageItem, IEnumerable<BookItem> preliminaryItems, BookProperties bookProps)
		{
			DevExpress.XtraReports.UI.XtraReport report = new DevExpress.XtraReports.UI.XtraReport();

			int itemStartPageOffset = 1;

			String lastChapterName = titlePageItem.ItemProperties.ItemName;
			foreach (BookItem item in preliminaryItems)
			{
				// If it begins a chapter, use its name
				if (item.ItemProperties.ItemBeginsChapter)
				{
					lastChapterName = item.ItemProperties.ItemName;
				}

				if (item.ItemProperties.ItemStartsOnOddPage)
				{
					// Example: after one page, the offset is 2, so a blank page 2 is added and the
					// item starts on page 3.
					if ((itemStartPageOffset % 2) == 0)
					{
						// Add a blank page
						BlankReport blankReport = BuildBlankPage(itemStartPageOffset, bookProps, item.ItemProperties, 0, true, lastChapterName);
						report.Pages.Add(blankReport.Pages[0]);
						itemStartPageOffset++;
					}
				}

				PersistableReport persistableReport = item.PersistableItem as PersistableReport;
				// Placeholders only add NumberOfPages blank pages; every other preliminary report
				// is generated and appended.
				if (persistableReport.ReportOptions.ChartReportType != ChartReportType.BlanksPlaceholder)
				{
					BaseReport resultReport = this.BuildPersistedReport(item.PersistableItem as PersistableReport, itemStartPageOffset, bookProps, item.ItemProperties, lastChapterName, 0, true);
					report.Pages.AddRange(resultReport.Pages);

					itemStartPageOffset += resultReport.Pages.Count;
				}
				else
				{
					PlaceholderReportOptions blankPlaceholderOption = persistableReport.ReportOptions as PlaceholderReportOptions;
					for (int i = 0; i < blankPlaceholderOption.NumberOfPages; i++)
					{
						BlankReport blankReport = BuildBlankPage(itemStartPageOffset, bookProps, item.ItemProperties, 0, true, lastChapterName);
						report.Pages.Add(blankReport.Pages[0]);
						itemStartPageOffset++;
					}
				}
			}

			return report;
		}

		/// <summary>
		/// Rewrites each bookmark's delimited person ids as the people's display strings, joined
		/// with the same delimiter. Ids that don't parse or don't resolve to a person add no text.
		/// Resolved names are cached per id string, so each person is looked up once.
		/// </summary>
		private void ConvertBookmarkIdsToNames(DevExpress.XtraPrinting.IBookmarkNodeCollection bookmarkNodes)
		{
			Dictionary<string, string> itemTextHash = new Dictionary<string, string>();
			foreach (BookmarkNode bm in bookmarkNodes)
			{
				string[] personIds = bm.Text.Split(new string[] { PersonIndexEntry.IndexDelimiter }, StringSplitOptions.RemoveEmptyEntries);
				StringBuilder sb = new StringBuilder(bm.Text.Length);
				int currentPersonId = 0;
				foreach (string personIdStr in personIds)
				{
					// check the hash cache
					string additionalText = string.Empty;
					if (itemTextHash.ContainsKey(personIdStr))
					{
						additionalText = itemTextHash[personIdStr];
					}
					else if (!string.IsNullOrEmpty(personIdStr))
					{
						// Convert to int
						try
						{
							// Parse or lookup failures are swallowed and not cached, so such an id
							// is tried again on every bookmark.
							int personId = Convert.ToInt32(personIdStr);
							IPerson person = this.dataManager.People.Get(personId);
							if (person != null)
							{
								additionalText = person.ToString();
								itemTextHash.Add(personIdStr, additionalText);
							}
						}
						catch
						{
						}
					}

					if (additionalText.Length > 0)
					{
						sb.Append(additionalText);

						// The delimiter is added unless this is the last id in the split list.
						if (currentPersonId + 1 < personIds.Length)
						{
							sb.Append(PersonIndexEntry.IndexDelimiter);
						}
					}

					currentPersonId++;
				}

				// Set the text to the translated person's names instead of ids
				bm.Text = sb.ToString();
			}
		}


		/// <summary>
		/// Page order is prelims, contents, body, index; null sections are skipped, and bookBody
		/// must not be null.
		/// </summary>
		private static FtmBookReport BuildBook(TitlePageReport titlePage, TableOfContentsReport tocReport, ColumnIndexReport indexReport, DevExpress.XtraReports.UI.XtraReport bookBody, DevExpress.XtraReports.UI.XtraReport preliminaryPages)
		{
			FtmBookReport finalBook = new FtmBookReport();
			if (preliminaryPages != null)
			{
				finalBook.Pages.AddRange(preliminaryPages.Pages);
			}
			if (tocReport != null)
			{
				finalBook.Pages.AddRange(tocReport.Pages);
			}

			finalBook.Pages.AddRange(bookBody.Pages);
			if (indexReport != null)
			{
				finalBook.Pages.AddRange(indexReport.Pages);
			}

			finalBook.TableOfContents = tocReport;
			finalBook.TitlePage = titlePage;
			finalBook.IndexReport = indexReport;

			return finalBook;
		}

		/// <summary>
		/// Builds a one-page book-mode report; callers take its Pages[0].
		/// </summary>
		private static BlankReport BuildBlankPage(int pageNumber, BookProperties bookProperties, BookItemProperties itemProperties, int chapterNumber, bool isPreliminaryPage, string chapterName)
		{
			// New convenience function
			BlankReport blankReport = new BlankReport();

			// Set the page numbers
			blankReport.PageNumberOffset = pageNumber;
			blankReport.IsPreliminaryPage = isPreliminaryPage;

			// Set this to book mode.
			blankReport.SetupForBookMode(bookProperties, itemProperties, chapterName, chapterNumber);
			blankReport.GenerateReport();

			return blankReport;
		}

		/// <summary>
		/// Indexes every person id found in the bookmarks under the page index plus pageOffset.
		/// Example: a node on body page index 4 with a start of 1 is indexed under page 5. The list
		/// goes to a ColumnIndexReport whose first page is pageNumber.
		/// </summary>
		private ColumnIndexReport BuildColumnIndexReport(IBookmarkNodeCollection bookmarkNodes, int pageNumber, int pageOffset, BookProperties bookProps, BookItemProperties itemProps, string chapterName, int chapterNo, IndexReportOptions reportOptions)
		{
			// Time to sue the IBookNodeCollection to produce a person index

			// Person indexer
			PersonIndexer personIndexer = new PersonIndexer(this.dataManager);
			foreach (BookmarkNode node in bookmarkNodes)
			{
				// Bookmark text that holds no parseable ids gives an empty list, so that node adds
				// nothing.
				List<PersonID> personIds = ConvertDelimitedStringToIds(node.Text);
				foreach (PersonID chartPersonId in personIds)
				{
					personIndexer.IndexPerson(chartPersonId, node.PageIndex + pageOffset);
				}
			}

			ColumnIndexReport columnIndexReport = new ColumnIndexReport();

			// Set the options
			columnIndexReport.InitializeFromOptions(reportOptions, this.dataManager);

			// Columns means we need to create the list of columns
			columnIndexReport.DataSource = personIndexer.IndexToList();

			// Set the page numbers
			columnIndexReport.PageNumberOffset = pageNumber;

			// Set this to book mode.
			columnIndexReport.SetupForBookMode(bookProps, itemProps, chapterName, chapterNo);

			// Generate the report...
			columnIndexReport.GenerateReport();

			return columnIndexReport;
		}

		/// <summary>
		/// Splits on the index delimiter, dropping empty parts; parts that don't parse as integers
		/// are skipped silently.
		/// </summary>
		private static List<PersonID> ConvertDelimitedStringToIds(string delimitedText)
		{
			// Remove the delim
			string[] personIds = delimitedText.Split(new string[] { PersonIndexEntry.IndexDelimiter }, StringSplitOptions.RemoveEmptyEntries);

			List<PersonID> idList = new List<PersonID>();
			foreach (string personIdText in personIds)
			{
				try
				{
					PersonID personId = (PersonID)Convert.ToInt32(personIdText);
					idList.Add(personId);
				}
				catch
				{
				}
			}

			// returns a list
			return idList;
		}

		/// <summary>
		/// The contents section starts after the preliminary pages. Example: with 3 prelim pages,
		/// the offset is 4; if the item must start on an odd page, a blank page 4 is appended to
		/// the prelims and the contents start on 5. Saved options replace the defaults when the
		/// item has a PersistableItem.
		/// </summary>
		private static TableOfContentsReport BuildToCReport(DevExpress.XtraReports.UI.XtraReport preliminaryPages, List<TableOfContentsItem> tocItems, BookProperties bookProps, BookItem tocBookItem, string chapterName, int chapterNo, IDataService dataService)
		{
			// TOC Options
			TableOfContentsReportOptions options = new TableOfContentsReportOptions();

			int tocPageOffset = 1;
			if (preliminaryPages != null)
			{
				tocPageOffset = preliminaryPages.Pages.Count + 1;
			}

			if (tocBookItem.ItemProperties.ItemStartsOnOddPage)
			{
				if ((tocPageOffset % 2) == 0)
				{
					// Add a blank page before the TOC
					BlankReport introToBook = BuildBlankPage(tocPageOffset, bookProps, tocBookItem.ItemProperties, chapterNo, true, chapterName);
					preliminaryPages.Pages.Add(introToBook.Pages[0]);
					tocPageOffset++;
				}
			}

			// Build the TOC
			TableOfContentsReport tableOfContents = new TableOfContentsReport(tocBookItem.ItemProperties, bookProps, chapterName, chapterNo);
			if (tocBookItem.PersistableItem != null)
			{
				// Overwrite the default options
				options = ((tocBookItem.PersistableItem as PersistableReport).ReportOptions as TableOfContentsReportOptions);
			}

			// Shove the options in here
			tableOfContents.InitializeFromOptions(options, dataService);
			tableOfContents.DataSource = tocItems;
			tableOfContents.Title = GlobalStrings.TableofContents;
			// Numerals follow the book's setting for preliminaries, since the contents section is
			// part of them.
			tableOfContents.UseRomanNumerals = bookProps.UseRomanNumbersForPreliminaries;
			tableOfContents.SetupForBookMode(bookProps, tocBookItem.ItemProperties, chapterName, chapterNo);
			tableOfContents.PageNumberOffset = tocPageOffset;
			tableOfContents.GenerateReport();

			return tableOfContents;
		}

		/// <summary>
		/// Depth-first search through nested composite bricks; returns the first ImageBrick found,
		/// or null if there is none.
		/// </summary>
		private Brick LocateImageBrickFromCollection(IEnumerable<BrickBase> bricks)
		{
			Brick imageBrick = null;

			foreach (BrickBase brick in bricks)
			{
				if (brick is Brick && brick is ImageBrick)
				{
					imageBrick = brick as Brick;
					break;

				}

				if (brick is CompositeBrick)
				{
					imageBrick = LocateImageBrickFromCollection((brick as CompositeBrick).InnerBricks);
					if (imageBrick != null)
					{
						break;
					}
				}
			}

			return imageBrick;
		}

		/// <summary>
		/// Removes null entries from the passed collection in place, which changes the list held in
		/// the page-person dictionary. It then joins the remaining ids with the index delimiter, so
		/// ids 3, 7 and 9 give 3, 7, 9 separated by that delimiter.
		/// </summary>
		private static string GetPersonIdsForChartBookmark(ICollection<IPerson> personList)
		{
			int count = 0;
			while (personList.Contains(null))
			{
				personList.Remove(null);
			}

			StringBuilder sb = new StringBuilder(personList.Count * 2);
			foreach (IPerson person in personList)
			{
				sb.Append((int)(person as IIdentifiable<PersonID>).ID);
				if (count + 1 < personList.Count)
				{
					sb.Append(PersonIndexEntry.IndexDelimiter);
				}

				count++;
			}

			return sb.ToString();
		}

		/// <summary>
		/// Each SavedItems key is read as a publication id, and publications that aren't found are
		/// skipped. A null savedBook gives an empty manifest.
		/// </summary>
		public static BookManifest ConvertSavedBookToManifest(PersistableBook savedBook, IDataService dataManager)
		{
			BookManifest book = new BookManifest();
			if (savedBook != null)
			{
				book.AuthorName = savedBook.BookProperties.Author;
				book.BookName = savedBook.BookProperties.BookTitle;

				foreach (KeyValuePair<int, BookItemProperties> itemProperty in savedBook.SavedItems)
				{
					IPublication item = dataManager.Publications.Get((PublicationID)itemProperty.Key);
					if (item != null)
					{
						IPersistable persistableItem;
						// An item whose XML has a Chart element anywhere is loaded as a chart;
						// every other item is loaded as a report.
						XmlDocUtil itemXmlParser = new XmlDocUtil(item.Xml);

						// Check to see if it is a chart or a report.
						if (itemXmlParser.GetXMLNode("//Chart") == null)
						{
							// It's a report
							persistableItem = PersistableReport.Factory(item.Xml);
						}
						else
						{
							// It's a chart
							persistableItem = PersistableChart.Factory(item.Xml);
						}

						// The saved item properties travel with the loaded item, in SavedItems
						// enumeration order.
						book.BookItems.Add(new BookItem(persistableItem, itemProperty.Value));
					}
				}
			}

			return book;
		}
	}
}
