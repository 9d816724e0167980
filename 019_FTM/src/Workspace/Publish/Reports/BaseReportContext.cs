/*
 * Holds the settings a report is built from: fonts, title, footer flags, background image,
 * book-chapter placement and which fact types to include. Most setters compare with the current
 * value first. Those that change appearance call InvalidateLayout, while RootPerson and
 * ItemsOptions call InvalidateItems, so assigning an unchanged value causes no rework. The
 * included-item lookup and the shared-fact lists are built lazily under locks from ItemsOptions.
 * Photo and media helpers convert GDI images to frozen WPF ImageSources on the main thread, wrap
 * them in GenericImageInfo, and return null when nothing could be produced.
 */
using FTM.Charting.Shared.Models;
using FTM.Reports;
using FTM.Reports.Utils;
using FTM.Shared;
using FTM.UI.PublishModule;
using FTM.UI.PublishModule.Models;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ImageUtils = FTM.Shared.Controls.ImageProcessing.ImageUtils;
using WinF = System.Drawing;

namespace FTM.Workspace.Publish.Reports
{
	public class BaseReportContext : ReportContext
	{
		public enum ImageMode
		{
			Center,
			Stretch,
			Zoom,
			Tile
		}

		/// <summary>
		/// Cleared by the ItemsOptions setter and rebuilt on the next read of IncludedItemLookup.
		/// </summary>
		private Dictionary<FactTypeID, IncludedItemOptions> _optionsByFactId = null;
		private bool _inBookMode = false;
		private BookProperties _bookProperties = null;
		private string _bookChapterName = null;
		private int _bookChapterNumber = 0;
		/// <summary>
		/// A percentage that WhiteBackgroundBrush turns into the alpha of its white overlay.
		/// </summary>
		private int _backgroundTransparency = 50;
		private ImageMode _backgroundMode = ImageMode.Tile;
		private IPerson _rootPerson = null;
		private string _title = null;
		private bool _titleOnEveryPage = false;
		private bool _includePreparerInfo = false;
		private bool _footerIncludePageNumber = false;
		private bool _footerIncludePrintDate = false;
		private bool _footerIncludePrintTime = false;
		private bool _displaySeparators = false;
		private ImageSource _backgroundImage = null;
		private ItemsToIncludeOptions _itemsOptions = null;
		private bool _isPreliminaryPage = false;
		private bool _noPageNumberOnFirstPage = false;
		private bool _useHeaderDivider = false;
		/// <summary>
		/// Filled together on the first call to GetSharedFactTypeIds: the list is returned to
		/// callers and the set answers FactIdIsInSharedFacts.
		/// </summary>
		private List<FactTypeID> _sharedFactTypeIdsArray = null;
		private HashSet<FactTypeID> _sharedFactTypeIdsSet = null;

		private object _optionsRemapMutex = new object();
		private object _sharedFactsMutex = new object();

		/// <summary>
		/// Silhouette placeholders, one per sex, converted on first use and reused for every later
		/// person of that sex.
		/// </summary>
		private ImageSource _malePlch = null;
		private ImageSource _femalePlch = null;
		private ImageSource _unknownPlch = null;

		public ReportFontInfo TitleInfo { get; private set; }
		public ReportFontInfo HeaderInfo { get; private set; }
		public ReportFontInfo BodyInfo { get; private set; }
		public ReportFontInfo BodyLabelsInfo { get; private set; }
		public ReportFontInfo SourcesInfo { get; private set; }
		public ReportFontInfo FooterInfo { get; private set; }
		public ReportFontInfo PreparerInfo { get; private set; }

		public PublicationID PublicationID { get; internal set; } 

		public IPerson RootPerson { 
			get { return _rootPerson; } 
			set
			{
				// The root person decides which data the report holds, so a change invalidates the
				// items, not just the layout.
				if (_rootPerson == value) return;
				_rootPerson = value;
				InvalidateItems();
			}
		} 

		public string Title { 
			get { return _title; } 
			set
			{
				if (_title == value) return;
				_title = value;
				InvalidateLayout();
			}
		} 

		public bool TitleOnEveryPage {
			get { return _titleOnEveryPage; }
			set
			{
				if (_titleOnEveryPage == value) return;
				_titleOnEveryPage = value;
				InvalidateLayout();
			}
		}

		public bool IncludePreparerInfo
		{
			get { return _includePreparerInfo; }
			set
			{
				if (_includePreparerInfo == value) return;
				_includePreparerInfo = value;
				InvalidateLayout();
			}
		}

		public bool FooterIncludePageNumber
		{
			get { return _footerIncludePageNumber; }
			set
			{
				if (_footerIncludePageNumber == value) return;
				_footerIncludePageNumber = value;
				InvalidateLayout();
			}
		}

		public bool FooterIncludePrintDate
		{
			get { return _footerIncludePrintDate; }
			set
			{
				if (_footerIncludePrintDate == value) return;
				_footerIncludePrintDate = value;
				InvalidateLayout();
			}
		}

		public bool FooterIncludePrintTime
		{
			get { return _footerIncludePrintTime; }
			set
			{
				if (_footerIncludePrintTime == value) return;
				_footerIncludePrintTime = value;
				InvalidateLayout();
			}
		}

		public bool IsInBookMode
		{
			get { return _inBookMode; }
		}

		public BookProperties BookProperties
		{
			get { return _bookProperties; }
		}

		public string ChapterName
		{
			get { return _bookChapterName; }

		}

		public int ChapterNumber
		{
			get { return _bookChapterNumber; }
		}

		public bool DisplaySeparators
		{
			get { return _displaySeparators; }
			set
			{
				if (_displaySeparators == value) return;
				_displaySeparators = value;
				InvalidateLayout();
			}
		}

		public ImageSource BackgroundImage
		{
			get { return _backgroundImage; }
			set
			{
				if (_backgroundImage == value) return;

				// Two different BitmapImage objects loaded from the same UriSource count as the
				// same image, so reloading the same file does not force a new layout.
				var b1 = _backgroundImage as BitmapImage;
				if (b1 != null)
				{
					var b2 = value as BitmapImage;
					if (b2 != null && b1.UriSource != null && b1.UriSource.Equals(b2.UriSource))
						return;
				}

				_backgroundImage = value;
				InvalidateLayout();
			}
		}

		public int BackgroundTransparency
		{
			get { return _backgroundTransparency; }
			set
			{
				if (_backgroundTransparency == value) return;
				_backgroundTransparency = value;
				InvalidateLayout();
			}
		}

		public ImageMode BackgroundMode
		{
			get { return _backgroundMode; }
			set
			{
				if (_backgroundMode == value) return;
				_backgroundMode = value;
				InvalidateLayout();
			}
		}

		public Brush WhiteBackgroundBrush
		{
			// Maps a percentage of 0 to 100 onto an alpha of 0 to 255; the default of 50 gives 50
			// * 2.55 = 127.5, which the byte cast truncates to 127.
			get { return new SolidColorBrush(Color.FromArgb((byte)(BackgroundTransparency * 2.55f), 0xFF, 0xFF, 0xFF)); }
		}

		public Stretch BackgroundStretch
		{
			get
			{
				// Center gives Uniform and Zoom gives UniformToFill; Stretch and Tile both fall
				// through to Fill.
				switch (BackgroundMode)
				{
					case ImageMode.Center: return Stretch.Uniform;
					case ImageMode.Zoom: return Stretch.UniformToFill;
				}

				return Stretch.Fill;
			}
		}

		public Rect BackgroundViewport
		{
			get
			{
				if (BackgroundImage == null)
				{
					return Rect.Empty;
				}

				// A BitmapImage is measured in pixels, which differ from its Width and Height when
				// the image DPI is not 96; other sources use Width and Height.
				var bi = BackgroundImage as BitmapImage;
				if (bi == null)
				{
					return new Rect(0, 0, BackgroundImage.Width, BackgroundImage.Height);
				}

				return new Rect(0, 0, bi.PixelWidth, bi.PixelHeight);
			}
		}

		public Visibility BackgroundImageVisibility
		{
			get
			{
				// Tile mode draws through the textured background, so this and
				// TexturedBackgroundVisibility are always opposites.
				if (BackgroundMode == ImageMode.Tile) return Visibility.Collapsed;
				return Visibility.Visible;
			}
		}

		public Visibility TexturedBackgroundVisibility
		{
			get
			{
				if (BackgroundMode == ImageMode.Tile)
				{
					return Visibility.Visible;
				}
				else
				{
					return Visibility.Collapsed;
				}
			}
		}

		public bool Privatize { get; set; }

		public bool FactsUseShortPlaceName { get; set; }

		public ItemsToIncludeOptions ItemsOptions
		{
			get { return _itemsOptions; }
			set
			{
				// Both null or equal values are a no-op. Otherwise the setter stores a Clone
				// rather than the caller's instance and drops the cached lookup so
				// IncludedItemLookup rebuilds from the new options.
				if (_itemsOptions == null && value == null) return;
				if (_itemsOptions?.Equals(value) == true) return;
				_itemsOptions = (ItemsToIncludeOptions)value?.Clone();
				_optionsByFactId = null;
				InvalidateItems();
			}
		}

		public bool IsPreliminaryPage
		{
			get { return _isPreliminaryPage; }
			set
			{
				if (_isPreliminaryPage == value) return;
				_isPreliminaryPage = value;
				InvalidateLayout();
			}
		}

		public bool NoPageNumberOnFirstPage
		{
			get { return _noPageNumberOnFirstPage; }
			set
			{
				if (_noPageNumberOnFirstPage == value) return;
				_noPageNumberOnFirstPage = value;
				InvalidateLayout();
			}
		}

		public bool UseHeaderDivider
		{
			get { return _useHeaderDivider; }
			set
			{
				if (_useHeaderDivider == value) return;
				_useHeaderDivider = value;
				InvalidateLayout();
			}
		}

		protected BaseReportContext(IDataService ds)
			: base(ds)
		{
			// Setting Title here already calls InvalidateLayout during construction. Font sizes
			// run Huge for the title, Large for headers, Normal for body, labels and sources, and
			// Small for footer and preparer.
			Title = Themes.Localized.Get("Untitled Report");
			TitleInfo = new ReportFontInfo(ReportFontInfoSize.Huge);
			HeaderInfo = new ReportFontInfo(ReportFontInfoSize.Large);
			BodyInfo = new ReportFontInfo(ReportFontInfoSize.Normal);
			BodyLabelsInfo = new ReportFontInfo(ReportFontInfoSize.Normal);
			FooterInfo = new ReportFontInfo(ReportFontInfoSize.Small);
			PreparerInfo = new ReportFontInfo(ReportFontInfoSize.Small);
			SourcesInfo = new ReportFontInfo(ReportFontInfoSize.Normal);
		}

		internal void CheckDataChanges(IReportDataChangeWatcher dcw)
		{
			// No check is needed when the items are already invalid, or when there is no watcher
			// or it recorded nothing; otherwise the virtual check decides.
			if (ItemsAreInvalid) return;
			if (dcw == null) return;
			if (dcw.IsEmpty) return;
			if (CheckDataChangesImpl(dcw))
			{
				InvalidateItems();
			}
		}

		/// <summary>
		/// The base version only looks at the root person; overrides can report other changes that
		/// should invalidate the items.
		/// </summary>
		protected virtual bool CheckDataChangesImpl(IReportDataChangeWatcher dcw)
		{
			if (RootPerson != null && dcw.DidPersonChanged((int)RootPerson.ID))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// The answer ignores itemId, so every item gets the same choice.
		/// </summary>
		public override bool SeparatorIsRequiredForItem(int itemId)
		{
			return DisplaySeparators;
		}

        public PreparerInfo GetPreparerInfo()
        {
            // Submitter info is only reachable when DataService is a DataManager; any other
            // service, or missing settings, yields null.
            var info = (DataService as FTM.Data.DataManager)?.Settings?.SubmitterInfo;
            if (info == null) return null;
            return new FTM.UI.PublishModule.Models.PreparerInfo(info);
        }

		/// <summary>
		/// An empty hook that derived contexts can override.
		/// </summary>
		protected internal virtual void ReportGenerationWillStart()
		{ }

		public void SetupForBookMode(BookProperties bookProps, string chapterName, int chapterNum)
		{
			_inBookMode = true;
			// Stores the chapter details and marks book mode; the layout is invalidated because
			// headers and numbering may change.
			_bookProperties = bookProps;
			_bookChapterName = chapterName;
			_bookChapterNumber = chapterNum;
			InvalidateLayout();
		}

		public Dictionary<FactTypeID, IncludedItemOptions> IncludedItemLookup
		{
			get
			{
				// The lookup is built lazily with a double-checked lock and rebuilt after
				// ItemsOptions changes. It is filled before it is stored, so a reader that skips the
				// lock never sees it half built. ItemsOptions must be non-null before this is read.
				// Add throws if two items map to the same key.
				if (_optionsByFactId == null)
				{
					lock (_optionsRemapMutex)
					{
						if (_optionsByFactId == null)
						{
							var optionsByFactId = new Dictionary<FactTypeID, IncludedItemOptions>();
							foreach (var itemOptions in ItemsOptions.IncludedItemsList)
							{
								if (!itemOptions.IsCustom)
								{
									optionsByFactId.Add(itemOptions.FactTypeID, itemOptions);
								}
								else
								{
									// A custom item is keyed by its CustomType cast through int to
									// FactTypeID, so custom and built-in types share one
									// dictionary.
									optionsByFactId.Add((FactTypeID)(int)itemOptions.CustomType, itemOptions);
								}
							}
							// Always add RESERVED_UnspecifiedCustomFacts to take care of custom types that aren't in dictionary.
							if (!optionsByFactId.ContainsKey(FactTypeID.RESERVED_UnspecifiedCustomFacts))
							{
								optionsByFactId.Add(FactTypeID.RESERVED_UnspecifiedCustomFacts, new IncludedItemOptions());
							}
							_optionsByFactId = optionsByFactId;
						}
					}
				}
				return _optionsByFactId;
			}
		}

		public List<FactTypeID> GetSharedFactTypeIds(IDataService ds)
		{
			// The list is built once using a double-checked lock. It holds only non-custom types
			// whose fact type carries UserShareable, and the set mirrors it for fast lookups. Both
			// are filled before they are stored, the set first, so a reader that skips the lock
			// never sees them half built.
			if (_sharedFactTypeIdsArray == null)
			{
				lock (_sharedFactsMutex)
				{
					if (_sharedFactTypeIdsArray == null) // Second check inside of lock.
					{
						var sharedFactTypeIdsArray = new List<FactTypeID>();
						var sharedFactTypeIdsSet = new HashSet<FactTypeID>();
						foreach (var itemOptions in ItemsOptions.IncludedItemsList)
						{
							if (!itemOptions.IsCustom)
							{
								// Only fact types that the data service can resolve and that carry
								// the SharedFact flag are kept; custom items are skipped.
								var factType = ds.FactTypes.Get(itemOptions.FactTypeID);
								if (factType != null && factType.Info.HasFlag(FactTypeInfo.SharedFact))
								{
									sharedFactTypeIdsArray.Add(itemOptions.FactTypeID);
									sharedFactTypeIdsSet.Add(itemOptions.FactTypeID);
								}
							}
						}
						_sharedFactTypeIdsSet = sharedFactTypeIdsSet;
						_sharedFactTypeIdsArray = sharedFactTypeIdsArray;
					} // end second check inside of lock.
				} // end lock.
			} // end shared list check.
			return _sharedFactTypeIdsArray;
		}

		public bool FactIdIsInSharedFacts(FactTypeID id, IDataService ds)
		{
			// Returns false for any id when the set is still null.
			GetSharedFactTypeIds(ds); // this is a hack to make sure the list has been generated.
			return _sharedFactTypeIdsSet?.Contains(id) ?? false;
		}

		public ImageSource GetPersonPhoto(IPerson person, bool usePlaceholderIfNeeded)
		{
			// Returns only the image, dropping the other details of GenericImageInfo.
			return GetPersonPhotoInfo(person, usePlaceholderIfNeeded)?.Image;
		}

		internal protected GenericImageInfo GetPersonPhotoInfo(IPerson person, bool usePlaceholderIfNeeded)
		{
			if (person == null)
			{
				return null;
			}
			ImageSource src = null;
			WinF.Image img = null;
			Uri fileUri = null;
			string id = null;
			try
			{
				// Reading the photo and converting it run through the main thread's Invoke, and
				// the result is frozen so it can be used on other threads.
				FTM.Shared.Controls.MainThread.GetCurrent().Invoke(() =>
				{
					img = person.Photo?.Thumbnail;
					if (img != null)
					{
						src = FTM.UI.Common.BitmapExtension.ToBitmapSource(img);
						src?.Freeze();
						id = person.Photo.Filename;
						fileUri = new Uri(person.Photo.Filename);
					}
					// With no thumbnail the person's sex picks a placeholder. img is set to the
					// resource only when the placeholder is first converted, so later calls pass a
					// null img to GenericImageInfo. The id becomes "male", "female" or "unknown".
					if (img == null && usePlaceholderIfNeeded)
					{
						switch (person.Sex)
						{
							case Sex.Male:
								if (_malePlch == null)
								{
									_malePlch = FTM.UI.Common.BitmapExtension.ToBitmapSource(img = GlobalResources.silhouette_male);
									_malePlch?.Freeze();
								}
								src = _malePlch;
								id = "male";
								break;
							case Sex.Female:
								if (_femalePlch == null)
								{
									_femalePlch = FTM.UI.Common.BitmapExtension.ToBitmapSource(img = GlobalResources.silhouette_female);
									_femalePlch?.Freeze();
								}
								src = _femalePlch;
								id = "female";
								break;
							default:
								if (_unknownPlch == null)
								{
									_unknownPlch = FTM.UI.Common.BitmapExtension.ToBitmapSource(img = GlobalResources.silhouette_unknown);
									_unknownPlch?.Freeze();
								}
								src = _unknownPlch;
								id = "unknown";
								break;
						}
					}
				});
			}
			catch { }
			// Any exception inside the Invoke is swallowed, and a missing source then gives null
			// rather than an empty image info.
			if (src == null)
			{
				return null;
			}
			// The reported width and height come from the converted source, not from the GDI
			// image.
			return new GenericImageInfo(src, img, id, fileUri, src.Width, src.Height);
		}

		internal protected GenericImageInfo GetImageInfo(WinF.Image img, string imgId)
		{
			if (img == null)
			{
				return null;
			}
			ImageSource src = null;
			try
			{
				// Uses the same main-thread conversion and freeze as GetPersonPhotoInfo; imgId is
				// passed through as the id, with no file Uri.
				FTM.Shared.Controls.MainThread.GetCurrent().Invoke(() =>
				{
					src = FTM.UI.Common.BitmapExtension.ToBitmapSource(img);
					src?.Freeze();
				});
			}
			catch { }
			if (src == null)
			{
				return null;
			}
			return new GenericImageInfo(src, img, imgId, null, src.Width, src.Height);
		}

		internal protected GenericImageInfo GetImageInfo(IMedia media)
		{
			if (media == null)
			{
				return null;
			}
			WinF.Image source = null;
			// An existing file is read directly: Tap files go through their helper, and other
			// files are loaded from a stream and rotated by their orientation tag, if the tag is
			// present and not the identity.
			if (System.IO.File.Exists(media.Filename))
			{
				try
				{
					if (FTM.Shared.ImageUtils.IsTap(media.Filename))
					{
						source = ImageUtils.GetImageFromTap(media.Filename);
					}
					else
					{
						using (var fs = new System.IO.FileStream(media.Filename, System.IO.FileMode.Open, System.IO.FileAccess.Read))
						{
							source = WinF.Image.FromStream(fs);
							WinF.RotateFlipType orientation;
							if (ImageUtils.TryGetOrientationTag(source, out orientation) && orientation != WinF.RotateFlipType.RotateNoneFlipNone)
							{
								source.RotateFlip(orientation);
							}
							// An image read from a stream may read its pixels later, so they are
							// copied while the file is still open.
							using (var loaded = source)
							{
								source = new WinF.Bitmap(loaded);
							}
						}
					}
				}
				catch (Exception)
				{
					// Any read failure falls back to a copy of the media's own image.
					source = ImageUtils.SafeCloneImageToBitmap(ImageUtils.GetMediaImage(media));
				}
			}
			else
			{
				// A missing file uses the media thumbnail, or the media-missing resource when
				// there is none.
				source = ImageUtils.SafeCloneImageToBitmap(media.Thumbnail ?? GlobalResources.media_missing);
			}
			// The id has the form "media_" plus the media ID, so a media with ID 42 gets
			// "media_42".
			using (source)
			{
				return GetImageInfo(source, "media_" + media.ID.ToString());
			}
		}
	}
}
