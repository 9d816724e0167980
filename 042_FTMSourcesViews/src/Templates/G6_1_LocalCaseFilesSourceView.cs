/*
 * Shows a form whose text boxes edit the state or country, county, record series and series date
 * fields through the binding source.
 */
namespace FTM.Sources.Views.Templates
{
    internal partial class G6_1_LocalCaseFilesSourceView : SourceView
    {
        public G6_1_LocalCaseFilesSourceView()
        {
            InitializeComponent();
        }
    }
}
