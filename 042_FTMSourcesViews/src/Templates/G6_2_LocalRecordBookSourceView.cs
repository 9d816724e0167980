/*
 * Edits the same four fields as the case-files form, but binds them through the
 * G6_2_LocalRecordBookSource data member.
 */
namespace FTM.Sources.Views.Templates
{
    internal partial class G6_2_LocalRecordBookSourceView : SourceView
    {
        public G6_2_LocalRecordBookSourceView()
        {
            InitializeComponent();
        }
    }
}
