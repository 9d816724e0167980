using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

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
			return (value as MediaItem)?.Media?.Thumbnail;
		}
	}
}
