/*
 * Shows a report's data items in a modal list window and gives the item template selector the
 * report, so each item can find its template in the report's resources.
 */
using FTM.BaseWPF;
using System.Windows;
using System.Windows.Controls;

namespace FTM.Reports.UI
{
    public partial class ListPreviewWindow : Window
    {
        public static void RunListPreview(FTM.Reports.Report rep)
        {
            var w = new ListPreviewWindow();
            w.SetReport(rep);
            w.ShowDialog();
        }

        public ListPreviewWindow()
        {
            InitializeComponent();
        }

        private void SetReport(FTM.Reports.Report rep)
        {
            ItemsList.ItemsSource = rep.Source;
            (Resources["ItemTplSelector"] as ReportItemTemplateSelector).CurrentReport = rep;
        }
    }
}
