/*
 * Shows four labeled text boxes bound to the G7_8_VitalRecordDelayedSource data member.
 */
namespace FTM.Sources.Views.Templates
{
    using System.ComponentModel;
    using System.Windows.Forms;

    [ToolboxItem(false)]
    partial class G7_8_VitalRecordDelayedSourceView : SourceView
    {
        public G7_8_VitalRecordDelayedSourceView()
        {
            // Builds the controls and their bindings.
            InitializeComponent();
        }
    }
}
