/*
 * A modal window with two exits that a caller tells apart through the ShowDialog result. Ok closes
 * it with DialogResult true, and OpenChartingCompanion closes it with false.
 */
using System.Windows;
using System.Windows.Input;
using FTM.Shared;
using Application = System.Windows.Forms.Application;

namespace FTM.UI.Extra.DnaMatchProgress
{
    public partial class DnaMatchesFinnishWindow
    {
        /// <summary>
        ///     Конструктор
        /// </summary>
        public DnaMatchesFinnishWindow()
        {
            InitializeComponent();

            // The owner is set to the first open WinForms form so the window stays above it. This
            // needs at least one open form.
            new System.Windows.Interop.WindowInteropHelper(this).Owner = Application.OpenForms[0].Handle;

            Ok = new RelayCommand(OnOk, OnCanOk);
            OpenChartingCompanion = new RelayCommand(OnOpenChartingCompanion, OnCanOpenChartingCompanion);
        }

        #region Ok

        public ICommand Ok { get; set; }
        private void OnOk()
        {
            DialogResult = true;
            Close();
        }
        private static bool OnCanOk()
        {
            return true;
        }
        #endregion

        #region OpenChartingCompanion

        public ICommand OpenChartingCompanion { get; set; }
        private void OnOpenChartingCompanion()
        {
            // False is the only signal for this choice. A WPF window closed without setting
            // DialogResult also makes ShowDialog return false.
            DialogResult = false;
            Close();
        }
        private static bool OnCanOpenChartingCompanion()
        {
            return true;
        }
        #endregion
    }
}
