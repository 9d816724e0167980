/*
 * Collects the persons, relationships, facts, citations and master sources that link to one media
 * record, then turns them into a MediaUsageItem. AddOwner is called for each candidate link before
 * CreateItem. CompareTo orders prototypes by a key made from the media's text and ID. CreateItem
 * reads the context's display flags to choose the property rows, always adds the file location,
 * and then adds link rows.
 */
using System;
using System.Collections.Generic;

using FTM.Shared;
using FTM.Themes;

using FTM.Reports;

using TaldaTor.Shared.Interfaces;

using FTM.Shared.PersonFormatUtilities;

using FTM.UI.PublishModule.ReportsWPF.Common;

namespace FTM.Workspace.Publish.Reports.MediaUsage
{
	internal class MediaUsageItemPrototype : IComparable<MediaUsageItemPrototype>
	{
		private IMedia _media;
		private string _sortStr;
		private List<object> _owners;

		/// <summary>
		/// True until AddOwner has accepted at least one owner.
		/// </summary>
		public bool IsEmpty => (_owners?.Count ?? 0) == 0;

		internal MediaUsageItemPrototype(IMedia media)
		{
			_media = media;
			// Adding the ID keeps keys distinct for media whose text is the same. The same key is
			// also passed to GetImageInfo with the thumbnail.
			_sortStr = $"{_media}:{_media.ID}";
		}

		public int CompareTo(MediaUsageItemPrototype other)
		{
			// String.CompareTo returns a positive value for a null argument, so a null other sorts
			// before this one.
			return _sortStr.CompareTo(other?._sortStr);
		}

		internal bool AddOwner(object owner)
		{
			// Objects of any other type are rejected with false and not stored. Duplicates are not
			// checked, so adding the same owner twice gives two link rows.
			if (owner is IPerson || owner is IRelationship || owner is IFact ||
				owner is ICitation || owner is IMasterSource)
			{
				if (_owners == null)
				{
					_owners = new List<object>();
				}
				_owners.Add(owner);
				return true;
			}
			return false;
		}

		protected internal ReportDataItem CreateItem(int idx, MediaUsageContext ctx)
		{
			MediaUsageItem item = new MediaUsageItem(idx, ctx)
			{
				Title = _media.ToString(),
				ImageInfo = ctx.GetImageInfo(_media.Thumbnail, _sortStr),
			};

			// add media properties
			if (ctx.ShowDate)
			{
				item.AddDataItem(new MediaDataItem(ctx)
				{
					Label = Localized.Get("Date"),
					Text = _media.Date,
				});
			}

			if (ctx.ShowDescription)
			{
				item.AddDataItem(new MediaDataItem(ctx)
				{
					Label = Localized.Get("Description"),
					Text = _media.Description,
				});
			}

			if (ctx.ShowCategories)
			{
				// Categories are joined with ", ", for example ["Photo", "Census"] becomes "Photo,
				// Census". When Categories is null, the row is still added with empty text.
				string catStr = string.Empty;
				if (_media.Categories != null)
				{
					foreach (string cat in _media.Categories)
					{
						if (!string.IsNullOrEmpty(catStr))
						{
							catStr += ", ";
						}
						catStr += cat;
					}
				}
				item.AddDataItem(new MediaDataItem(ctx)
				{
					Label = Localized.Get("Categories"),
					Text = catStr,
				});
			}

			if (ctx.ShowNotes)
			{
				CreateNotesItems(item, ctx);
			}

			// The file location row is added whatever the display flags are.
			item.AddDataItem(new MediaDataItem(ctx)
			{
				Label = Localized.Get("File Location"),
				Text = _media.Filename,
			});

			// add links
			if (_owners != null)
			{
				// Only the first link row actually produced gets a separator on top. Owners for
				// which ItemFromLinkOwner returns null are skipped and do not use up that flag.
				bool sort = true;
				foreach (var owner in _owners)
				{
					MediaDataItem linkItem = MediaDataItem.ItemFromLinkOwner(owner, ctx);
					if (linkItem != null)
					{
						linkItem.SeparatorOnTop = sort;
						item.AddDataItem(linkItem);

						sort = false;
					}
				}
			}
			else
			{
				// Only a null owner list reaches here. If owners exist but none yields a row, no
				// link row is added at all.
				var linkItem = MediaDataItem.ItemWithoutLinks(ctx);
				linkItem.SeparatorOnTop = true;
				item.AddDataItem(linkItem);
			}

			return item;
		}

		private void CreateNotesItems(MediaUsageItem container, MediaUsageContext ctx)
		{
			// Media that is not a note container gets no notes rows, not even the "no notes" row.
			if (!(_media is INoteContainer noteContainer))
			{
				return;
			}

			string title = Localized.Get("Notes");
			// This flag turns true once any note row is added. If it stays false, a single row
			// with the no-notes text is added instead.
			bool empty = false;

			foreach (var note in noteContainer.Notes.GetAll())
			{
				if (note != null)
				{
					var noteItem = new MediaDataItemStyled(ctx)
					{
						Label = title,
					};
					// The note text is parsed as RTF into the styled text of the row.
					noteItem.StyledText.AddRTF(note.Text);
					container.AddDataItem(noteItem);

					empty = true;
				}
			}

			if (!empty)
			{
				container.AddDataItem(new MediaDataItem(ctx)
				{
					Label = title,
					Text = GlobalStrings.Publish_NoNotes,
				});
			}
		}
	}
}
