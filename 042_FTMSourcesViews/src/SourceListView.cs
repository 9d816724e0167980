/*
 * Shows citations in a virtual-mode, single-column list whose row order comes from
 * SortedCitations, while the citation objects come from UnsortedSourceList and are matched by ID.
 * Setting UnsortedSourceList resets the row count and the item cache, reselects Source or the
 * first row, and can append an extra add row. OnRetrieveVirtualItem builds rows on demand and
 * caches them by ID. OnSelectedIndexChanged raises SourceItemSelected for a citation row or
 * AddSourceItem for the row past the sorted count.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FTM.Data;
using FTM.Data.Sort;
using FTM.Shared;
using FTM.Shared.Controls;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;

namespace FTM.Sources.Views
{
	[ToolboxItem(false)]
	public class SourceListView : ThemedListView
	{
		public event EventHandler<EventArgs<ICitation>> SourceItemSelected;
		public event EventHandler<EventArgs<ICitation>> AddSourceItem;

		/// <summary>
		/// Built rows keyed by citation ID rather than row index; emptied when a new list is
		/// assigned and by ClearCachedItems.
		/// </summary>
		private readonly IDictionary<int, ListViewItem> _cachedListItems = new Dictionary<int, ListViewItem>();

		private ColumnHeader _colSource;
		private ImageList _imageMedia;
		private RtfFormatInfo _plainTextFormatter;

		/// <summary>
		/// Set only inside ClearSelection so that clearing the selection raises neither selection
		/// event.
		/// </summary>
		private bool _isClearing;
		private bool _bIncludeAddItem;
		private bool _bIncludeSourceTitle = true;
		private bool _bSelectFirstItemByDefault;

		private ICitation _source;
		private IList<ICitation> _unsortedSourceList;

		public bool IncludeAddItem
		{
			get => _bIncludeAddItem;
			set { _bIncludeAddItem = value; }
		}

		public bool IncludeSourceTitle
		{
			get => _bIncludeSourceTitle;
			set { _bIncludeSourceTitle = value; }
		}

		public bool SelectFirstItemByDefault
		{
			get { return _bSelectFirstItemByDefault; }
			set { _bSelectFirstItemByDefault = value; }
		}

		public ICitation Source
		{
			get { return _source; }
			set { _source = value; }
		}

		/// <summary>
		/// Must be assigned before UnsortedSourceList whenever Source is set or first-row selection
		/// applies, because that setter calls into it.
		/// </summary>
		public IFtmCitationTextSortedList SortedCitations { get; set; }

		public IList<ICitation> UnsortedSourceList
		{
			get { return _unsortedSourceList; }
			set
			{
				if (value != null)
				{
					_unsortedSourceList = value;

					// Dropping the row count and cache first stops rows built for the previous
					// list from being reused for the new one.
					VirtualListSize = 0;
					_cachedListItems.Clear();

					if (_unsortedSourceList != null &&
						_unsortedSourceList.Count != 0)
					{
						// If setting the size throws, the failure is swallowed and the size stays
						// 0.
						try { VirtualListSize = _unsortedSourceList.Count; } catch (System.Exception) { }
						SelectedIndices.Clear();

						if (_source != null)
						{
							// Finds the Source row by ID in sorted order and falls back to row 0
							// when the ID is absent. For example, Source ID 17 at sorted position
							// 3 selects row 3.
							var index = SortedCitations.Contains((int)_source.ID)
											? SortedCitations.IndexOf((int)_source.ID)
											: 0;

							SelectedIndices.Add(index);

							if (SelectedIndices.Count > 0)
							{
								EnsureVisible(index);
							}
						}
						else if (_bSelectFirstItemByDefault &&
								 _unsortedSourceList.Count > 0 && SortedCitations.Count > 0)
						{
							SelectedIndices.Add(0);

							if (SelectedIndices.Count > 0)
							{
								EnsureVisible(0);
							}
						}
					}

					// The add row goes after every citation. With 5 citations the size becomes 6
					// and row 5 is the add row. An empty list still yields that single row.
					if (_bIncludeAddItem)
					{
						++VirtualListSize;
					}
				}
			}
		}

		public SourceListView()
		{
			// Works on a clone so the shared default format keeps its RTF option. Clearing that
			// flag gives plain text for tooltips.
			_plainTextFormatter = (RtfFormatInfo) ((CitationFormatInfo)CitationFormatInfo.Default).Clone();
			_plainTextFormatter.Options &= ~RtfFormatInfo.FormatOptions.Rtf;

			_colSource = new ColumnHeader();
			_colSource.Text = GlobalStrings.SourceCitations;
			_colSource.Width = 50;

			_imageMedia = new ImageList();
			_imageMedia.ColorDepth = ColorDepth.Depth32Bit;
			_imageMedia.Images.Add(GlobalResources.media_small);
			_imageMedia.Images.Add(GlobalResources.add);
			_imageMedia.ImageSize = new Size(GlobalResources.media_small.Size.Width,
											 GlobalResources.media_small.Size.Height);
			_imageMedia.TransparentColor = Color.White;

			Columns.AddRange(new[] { _colSource });
			FullRowSelect = true;
			MultiSelect = false;
			HideSelection = false;
			SmallImageList = _imageMedia;
			VirtualListSize = 0;
			VirtualMode = true;
			ShowItemToolTips = true;
			Invalidate();
		}

		/// <summary>
		/// Maps the row to an ID, then scans the unsorted list linearly. Returns null when either
		/// list is unset or no citation has that ID.
		/// </summary>
		public ICitation GetCitationBySortedIndex(int sortedIndex)
		{
			if (UnsortedSourceList == null || SortedCitations == null)
			{
				return null;
			}

			int id = SortedCitations.GetObjectIdByIndex(sortedIndex);

			return UnsortedSourceList.FirstOrDefault(b => b.ID == (SourceID)id);
		}

		/// <summary>
		/// Returns -1 for an out-of-range index or unset lists. Otherwise it returns whatever
		/// IndexOf reports for the ID.
		/// </summary>
		public int GetSortedIndex(int unsortedIndex)
		{
			if (UnsortedSourceList == null || SortedCitations == null ||
				unsortedIndex < 0 || unsortedIndex >= UnsortedSourceList.Count)
			{
				return -1;
			}

			var id = UnsortedSourceList[unsortedIndex].ID;

			return SortedCitations.IndexOf((int)id);
		}

		/// <summary>
		/// Inverse of GetSortedIndex; returns -1 when the ID at that row has no citation in the
		/// unsorted list.
		/// </summary>
		public int GetUnSortedIndex(int sortedIndex)
		{
			if (UnsortedSourceList == null || SortedCitations == null ||
				sortedIndex < 0 || sortedIndex >= SortedCitations.Count)
			{
				return -1;
			}

			int id = SortedCitations.GetObjectIdByIndex(sortedIndex);

			ICitation citation = UnsortedSourceList.FirstOrDefault(b => b.ID == (SourceID)id);

			if (citation == null)
			{
				return -1;
			}

			return UnsortedSourceList.IndexOf(citation);
		}

		public void ClearSelection()
		{
			_isClearing = true;
			SelectedIndices.Clear();
			_isClearing = false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_colSource != null)
				{
					_colSource.Dispose();
					_colSource = null;
				}

				if (_imageMedia != null)
				{
					_imageMedia.Dispose();
					_imageMedia = null;
				}

				// The view disposes the sorted list it was given, so callers must not use it after
				// this view is disposed.
				if (SortedCitations != null && !SortedCitations.IsDisposed)
				{
					SortedCitations.Dispose();
					SortedCitations = null;
				}
			}

			base.Dispose(disposing);
		}

		protected override void OnSizeChanged(EventArgs args)
		{
			// Stretches the only column to the control width, less the scroll bar and a 4-pixel
			// margin.
			_colSource.Width = Width - SystemInformation.VerticalScrollBarWidth - 4;
			base.OnSizeChanged(args);
		}

		protected override void OnRetrieveVirtualItem(RetrieveVirtualItemEventArgs args)
		{
			// Any index outside the sorted range, such as the add row, falls through to the
			// add-icon branch below.
			if (SortedCitations != null &&
				0 <= args.ItemIndex && args.ItemIndex < SortedCitations.Count)
			{
				int id = SortedCitations.GetObjectIdByIndex(args.ItemIndex);

				if (_cachedListItems.ContainsKey(id))
				{
					args.Item = _cachedListItems[id];
					return;
				}

				// Rows whose ID has no match in the unsorted list get an empty item with no image.
				var citation = _unsortedSourceList.FirstOrDefault(b => b.ID == (SourceID)id);

				if (citation != null)
				{
					// Every matched citation must implement IMediaContainer. Image 0 (media) is
					// shown only when it has at least one media item.
					var media = (IMediaContainer)citation;

					// Row text comes from the sorted list at this row, not from the citation
					// itself.
					string text = SortedCitations[args.ItemIndex];
					args.Item = new ListViewItem(text);
					args.Item.Tag = citation;

					if (media.Media.Count == 0)
					{
						args.Item.ImageIndex = -1;
					}
					else
					{
						args.Item.ImageIndex = 0;
					}

					args.Item.ToolTipText = ((IFormattableEx)citation).ToString(_plainTextFormatter).ToToolTip();

					// The cache is filled only for matched citations, so empty placeholder rows
					// are rebuilt on each request.
					_cachedListItems.Add(id, args.Item);
				}
				else
				{
					args.Item = new ListViewItem(string.Empty);
					args.Item.ImageIndex = -1;
				}
			}
			else
			{
				// Image index 1 is the add icon shown on the add row.
				args.Item = new ListViewItem(string.Empty);
				args.Item.ImageIndex = 1;
			}
		}

		protected override void OnSelectedIndexChanged(EventArgs args)
		{
			if (SelectedIndices.Count != 0 && !_isClearing)
			{
				// A selected index at or beyond the sorted count is the add row, which raises
				// AddSourceItem with a null citation.
				if (SelectedIndices[0] < SortedCitations.Count)
				{
					if (SourceItemSelected != null)
					{
						ICitation source = GetCitationBySortedIndex(SelectedIndices[0]);
						SourceItemSelected(this, new EventArgs<ICitation>(source));
					}
				}
				else
				{
					if (AddSourceItem != null)
					{
						AddSourceItem(this, new EventArgs<ICitation>(null));
					}
				}
			}
			base.OnSelectedIndexChanged(args);
		}

		public override void OnDrawListItem(DrawThemedListViewItemEventArgs args)
		{
			// The icon box sits 4 pixels in from the row edge and 2 pixels lower when large fonts
			// are on.
			Rectangle rect = args.Bounds;
			rect.Width = SmallImageList.ImageSize.Width;
			rect.Height = SmallImageList.ImageSize.Height;
			rect.X += 4;
			rect.Y += (FTM.Shared.Settings.Default.LargeFonts ? 2 : 0);

			if (args.Item.ImageIndex >= 0)
			{
				DrawImage(args.Graphics, rect, args.BackColor, SmallImageList.Images[args.Item.ImageIndex], args.Item.Selected);
			}

			Rectangle bounds = args.Bounds;
			// The text area starts after the icon box even when no icon is drawn, so text stays
			// aligned across rows.
			bounds.X += rect.X + rect.Width;
			bounds.Width -= (SystemInformation.VerticalScrollBarWidth + 4);
			
			FillRectangle(args.Graphics, bounds, args.BackColor);
			DrawText(args.Graphics, bounds, args.ForeColor, args.Item.Text);
		}

		/// <summary>
		/// The media argument only gates the call: null or empty leaves the cache intact, and any
		/// other list clears every cached row.
		/// </summary>
		public void ClearCachedItems(IList<IMedia> media)
		{
			if (media == null || media.Count == 0)
			{
				return;
			}

			_cachedListItems?.Clear();
		}
	}
}
