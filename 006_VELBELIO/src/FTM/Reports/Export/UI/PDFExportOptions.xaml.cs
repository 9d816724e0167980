/*
 * A WPF options panel that raises OnExport or OnCancel when its export or cancel click handler
 * runs. ShowOptionsDialog hosts a new panel in a fixed 400-wide modal window whose height follows
 * the content, and either event closes that window.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;

namespace FTM.Reports.Export.UI
{
    /// <summary>
    /// Interaction logic for PDFExportOptions.xaml
    /// </summary>
    public partial class PDFExportOptions : UserControl
    {
        static void ShowOptionsDialog()
        {
            var pdfopt = new PDFExportOptions();
            var window = new Window()
            {
                Width = 400,
                SizeToContent = SizeToContent.Height,
                ResizeMode = ResizeMode.NoResize,
                Content = new Border()
                {
                    Padding = new Thickness(40, 20, 40, 20),
                    BorderThickness = new Thickness(0),
                    Child = pdfopt
                }
            };
            // The two delegates are kept in variables so that the same instances can be removed
            // once the dialog is closed.
            var ohandler = new System.EventHandler((s, e) => window.Close());
            var chandler = new System.EventHandler((s, e) => window.Close());
            pdfopt.OnExport += ohandler;
            pdfopt.OnCancel += chandler;
            // ShowDialog blocks until the window closes, so the handlers stay attached for the
            // whole time the dialog is shown.
            window.ShowDialog();
            pdfopt.OnExport -= ohandler;
            pdfopt.OnCancel -= chandler;
        }

        #region events
        public event System.EventHandler OnExport;
        public event System.EventHandler OnCancel;
        #endregion

        public PDFExportOptions ()
        {
            this.InitializeComponent ();
        }

		private void OnExportClick (object sender, RoutedEventArgs e)
		{
			// With no subscribers the event is null, and then a click does nothing.
			if (this.OnExport != null)
				this.OnExport (this, System.EventArgs.Empty);
		}

		private void OnCancelClick (object sender, RoutedEventArgs e)
		{
			if (this.OnCancel != null)
				this.OnCancel (this, System.EventArgs.Empty);
		}
	}
}
