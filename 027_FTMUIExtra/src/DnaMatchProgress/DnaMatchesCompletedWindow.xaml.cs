/*
 * A modal window whose Match command closes it with DialogResult true. A caller that gets true
 * from ShowDialog knows the user chose Match.
 */
using System.Windows;
using System.Windows.Input;
using FTM.Shared;
using Application = System.Windows.Forms.Application;

namespace FTM.UI.Extra.DnaMatchProgress
{
    public partial class DnaMatchesCompletedWindow
    {
        /// <summary>
        ///     Конструктор
        /// </summary>
        public DnaMatchesCompletedWindow()
        {
            InitializeComponent();

            // The WPF window is owned by the first open WinForms form so that it stays above that
            // form. At least one form must be open, or the index throws.
            new System.Windows.Interop.WindowInteropHelper(this).Owner = Application.OpenForms[0].Handle;

            Match = new RelayCommand(OnMatch, OnCanMatch);
        }

        #region Match

        public ICommand Match { get; set; }
        private void OnMatch()
        {
            DialogResult = true;
            Close();
        }
        private static bool OnCanMatch()
        {
            return true;
        }
        #endregion
    }
}
