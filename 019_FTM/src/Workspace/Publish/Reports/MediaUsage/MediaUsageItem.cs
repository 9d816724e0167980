/*
 * One report entry for a single media file. It holds a title, a thumbnail image, and an ordered
 * list of label/text rows that MediaUsageItemPrototype appends through AddDataItem.
 * DataTemplateKey names the template used to display it.
 */
using System.Collections.Generic;
using System.Windows.Media;

using FTM.Reports;
using FTM.Reports.Utils;

using FTM.UI.PublishModule.ReportsWPF.Common;

namespace FTM.Workspace.Publish.Reports.MediaUsage
{
	public class MediaUsageItem : ReportDataItemGeneric<MediaUsageContext>
	{
		private List<MediaDataItem> _items;

		public override string DataTemplateKey => "MediaUsageItem";

		public IReadOnlyList<MediaDataItem> Items => _items;

		// display title
		public string Title { get; internal set; }

		// image display
		public ImageSource Image => ImageInfo?.Image;

		// image information
		internal GenericImageInfo ImageInfo { get; set; }

		internal MediaUsageItem(int idx, MediaUsageContext ctx) : base(idx, ctx)
		{
		}

		/// <summary>
		/// The row list is created on the first add, so Items is null for an item that never
		/// received a row.
		/// </summary>
		internal void AddDataItem(MediaDataItem item)
		{
			if (_items == null)
			{
				_items = new List<MediaDataItem>();
			}
			_items.Add(item);
		}
	}
}
