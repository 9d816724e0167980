/*
 * Shows a form of five text boxes, bound through the binding source to database title, website
 * creator/owner, website title, URL and year.
 */
namespace FTM.Sources.Views.Templates
{
    internal partial class G6_11_DatabasesOnlineSourceView : SourceView
    {
        public G6_11_DatabasesOnlineSourceView()
        {
            InitializeComponent();
        }
    }
}
