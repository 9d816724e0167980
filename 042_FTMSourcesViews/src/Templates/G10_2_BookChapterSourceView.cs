/*
 * Shows a chapter-of-a-book source as labelled text boxes, each bound to one field.
 */
namespace FTM.Sources.Views.Templates
{
    internal partial class G10_2_BookChapterSourceView : SourceView
    {
        public G10_2_BookChapterSourceView()
        {
            InitializeComponent();
        }
    }
}
