using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Views.Internal
{
	/// <summary>
	/// A media list cell: its value is a MediaItem, shown as the media's thumbnail.
	/// </summary>
	internal class MediaCell : DataGridViewImageCell
	{
		public MediaCell()
		{
			ValueType = typeof(MediaItem);
		}

		protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
			TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
		{
			IMedia media = (value as MediaItem)?.Media;
			return media != null ? MediaCache.GetImage(media) : null;
		}
	}
}
