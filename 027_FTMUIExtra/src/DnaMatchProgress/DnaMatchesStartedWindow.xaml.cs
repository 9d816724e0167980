/*
 * A modal notice window whose Ok command closes it with DialogResult true. The constructor makes
 * the first open WinForms form its owner, so it needs one open form.
 */
using System.Windows;
using System.Windows.Input;
using FTM.Shared;
using Application = System.Windows.Forms.Application;

namespace FTM.UI.Extra.DnaMatchProgress
{

    public partial class DnaMatchesStartedWindow
    {
        /// <summary>
        ///     Конструктор
        /// </summary>
        public DnaMatchesStartedWindow()
        {
            InitializeComponent();

            new System.Windows.Interop.WindowInteropHelper(this).Owner = Application.OpenForms[0].Handle;

            Ok = new RelayCommand(OnOk, OnCanOk);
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
    }
}
