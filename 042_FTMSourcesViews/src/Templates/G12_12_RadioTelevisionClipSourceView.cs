/*
 * Editor control, hidden from the toolbox, whose designer part lays out twelve labelled text
 * boxes, each bound to one field of the bound source record.
 */
using System.ComponentModel;

namespace FTM.Sources.Views.Templates
{
    [ToolboxItem(false)]
    internal partial class G12_12_RadioTelevisionClipSourceView : SourceView
    {
        public G12_12_RadioTelevisionClipSourceView()
        {
            // Creates, positions and data-binds every label and text box; without this call the
            // view shows nothing.
            InitializeComponent();
        }
    }
}
