/*
 * Chooses a bottom border for a bound WPF element from a report context. A BaseReportContext with
 * UseHeaderDivider set gets a 2-unit bottom border, and anything else gets zero thickness.
 * Converting back is not supported.
 */
using FTM.BaseWPF.Reports.Document;
using FTM.Reports;
using FTM.Shared.PersonFormatUtilities;
using System;
using System.Windows;
using System.Windows.Data;

namespace FTM.Workspace.Publish.Reports
{
    public class BorderThicknessConverter :
        System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
                              System.Globalization.CultureInfo culture)
        {
            // `??` binds tighter than `?:`, so a null or non-context value becomes false and takes
            // the unbordered branch.
            return (value as BaseReportContext)?.UseHeaderDivider ?? false ?
                    _bordered :
                    _unbordered;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  System.Globalization.CultureInfo culture) =>
            throw new NotImplementedException();

        private System.Windows.Thickness _unbordered;
        private System.Windows.Thickness _bordered = new System.Windows.Thickness(0.0, 0.0, 0.0, 2.0);
    }
}
