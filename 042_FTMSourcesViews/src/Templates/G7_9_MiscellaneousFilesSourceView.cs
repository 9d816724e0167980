/*
 * Shows three labeled text boxes bound to the G7_9_MiscellaneousFilesSource data member.
 */
namespace FTM.Sources.Views.Templates
{
    using System.ComponentModel;
    using System.Windows.Forms;

    [ToolboxItem(false)]
    partial class G7_9_MiscellaneousFilesSourceView : SourceView
    {
        public G7_9_MiscellaneousFilesSourceView()
        {
            // Creates the controls and their bindings.
            InitializeComponent();
        }
    }
}
