/*
 * Pairs a header string with a person; both are plain auto-properties with no change handling.
 */
using FTM.Shared.ViewModels;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.TreeSharingModule.Views.StickyNotesTab.AddFactDialog
{
    public class MenuItemViewModel : ViewModelBase
    {
        public string Header { get; set; }
        public IPerson Person { get; set; }
    }
}
