/*
 * Code-behind for a WPF CSV export dialog hosted in a WinForms application, closing with true on
 * Export and false on Cancel.
 */
using FTM.Shared;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using WinForms = System.Windows.Forms;

namespace FTM.UI.PublishModule.Views.PublishDetailsEditCustomReportView
{
	/// <summary>
	/// Interaction logic for CustomReportCSVExportDialog.xaml
	/// </summary>
	public partial class CustomReportCSVExportDialog : Window
	{
		public CustomReportCSVExportDialog()
		{
			InitializeComponent();
			try
			{
				WindowInteropHelper helper = new WindowInteropHelper(this);
				// Owning the window to the first open WinForms form keeps it above the host; if no
				// form is open or the handle can't be read, the error is swallowed and the dialog
				// opens unowned.
				helper.Owner = WinForms.Application.OpenForms[0].Handle;
			}
			catch { }
		}

		private void Export_Click(object sender, RoutedEventArgs e)
		{
			// Setting DialogResult closes the window, and this value becomes ShowDialog's result.
			DialogResult = true;
		}

		private void Cancel_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
		}
	}
}
