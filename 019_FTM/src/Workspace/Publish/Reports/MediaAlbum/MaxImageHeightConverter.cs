/*
 * Computes the maximum image height for a media album row from a multi-binding. It takes the row's
 * content height, subtracts the space reserved for header and text lines, and clamps the result
 * between 60 and the bound maximum in values[1].
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace FTM.Workspace.Publish.Reports.MediaAlbum
{
    public class MaxImageHeightConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var itm = values[0] as MediaAlbumItem;
            if (itm == null) return 200d;
            var maxh = (double)values[1];
            // Reserves two header lines and five body lines; e.g. header size 10 and body sizes 8
            // and 9 give 20 + 45 = 65.
            var hdrh = itm.Context.HeaderInfo.Size * 2 + Math.Max(itm.Context.BodyLabelsInfo.Size, itm.Context.BodyInfo.Size) * 5;
            var newMaxh = itm.ContentHeightMax - hdrh;
            if (newMaxh < 60) newMaxh = 60;
            if (newMaxh > maxh) newMaxh = maxh;

            return newMaxh;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
