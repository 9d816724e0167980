/*
 * Builds a SourceView that edits five G5_8_PublicationSource fields through bound hint text boxes.
 */
using System.ComponentModel;
using System.Windows.Forms;
using FTM.Sources.Views;

namespace FTM.Sources.Views.Templates
{
    [ToolboxItem(false)]
    internal partial class G5_8_PublicationSourceView : SourceView
    {
        public G5_8_PublicationSourceView()
        {
            // Creates, lays out and binds the label and text box pairs.
            InitializeComponent();
        }
    }
}
