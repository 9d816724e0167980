/*
 * Shows six labeled text boxes bound to the G9_10_DatabasesOnlineNationalArchivesAustraliaSource
 * data member.
 */
using System.ComponentModel;

namespace FTM.Sources.Views.Templates
{
    [ToolboxItem(false)]
    internal partial class G9_10_DatabasesOnlineNationalArchivesAustraliaSourceView : SourceView
    {
        public G9_10_DatabasesOnlineNationalArchivesAustraliaSourceView()
        {
            // Creates the controls, their layout and their bindings.
            InitializeComponent();
        }
    }
}
