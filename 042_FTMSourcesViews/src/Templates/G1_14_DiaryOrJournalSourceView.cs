/*
 * Source view control whose constructor builds ten text boxes bound to bindingSource.
 */
namespace FTM.Sources.Views.Templates
{
    internal partial class G1_14_DiaryOrJournalSourceView : SourceView
    {
        public G1_14_DiaryOrJournalSourceView()
        {
            // Without this call the view has no fields or bindings.
            InitializeComponent();
        }
    }
}
