using System;
using System.Windows.Controls;

namespace FTM.UI.Common
{
    /// <summary>
    /// The two-list picker over the data context's FromListToListViewModel; tells when the
    /// selection in either list changes.
    /// </summary>
    public partial class FromListToList : UserControl
    {
        public FromListToList()
        {
            InitializeComponent();
        }

        public event Action SelectionChanged;

        private void List_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SelectionChanged?.Invoke();
        }
    }
}
