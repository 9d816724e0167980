/*
 * A name dialog whose result can be set from inside the assembly.
 */
using System.Windows;

namespace FTM.Shared.Controls.CategoryViewsWPF.Views {
    public partial class CategoryNameDialog {
        public CategoryNameDialog() {
            InitializeComponent();
        }


        internal void SetDialogResult(bool? result) {
            DialogResult = result;
        }
    }
}
