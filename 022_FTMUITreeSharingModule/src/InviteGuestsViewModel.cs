/*
 * Gives the invite-guests view four commands. Three open the prospects view on a chosen sub-tab
 * and one opens a help page in the browser. The sub-tab travels through shared work-item state: it
 * is set just before the prospects command runs and cleared right after, even when the command
 * throws.
 */
using System.Windows.Input;
using FTM.Shared.ViewModels;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared.LocationConfiguration;

namespace FTM.UI.TreeSharingModule
{
    public class InviteGuestsViewModel : ViewModelBase
    {
        private readonly WorkItem _workItem;

        /// <summary>
        /// Returns the stored command if there is one, otherwise builds one over OpenAddressBook;
        /// the other three commands follow the same pattern.
        /// </summary>
        public ICommand AddressBookCommand => Get<ICommand>() ?? CreateCommand(OpenAddressBook);

        public ICommand TreeIndexCommand => Get<ICommand>() ?? CreateCommand(OpenTreeIndex);

        public ICommand TypeItInCommand => Get<ICommand>() ?? CreateCommand(OpenTypeItIn);

        public ICommand LearnMoreCommand => Get<ICommand>() ?? CreateCommand(OpenLearMore);

        public InviteGuestsViewModel(WorkItem workItem)
        {
            _workItem = workItem;
        }

        private void OpenAddressBook()
        {
            try
            {
                // The prospects command reads this state key to choose its sub-tab, so the key
                // must be set before Execute.
                _workItem.State["TreeSharingProspectsSubTab"] = FindSubTab.ComputerAddressBook;
                _workItem.Commands["TreeSharing_Prospects"].Execute();
            }
            finally
            {
                // Clearing in finally keeps a stale sub-tab from steering a later, unrelated run
                // of the prospects command.
                _workItem.State["TreeSharingProspectsSubTab"] = null;
            }
        }

        private void OpenTreeIndex()
        {
            try
            {
                _workItem.State["TreeSharingProspectsSubTab"] = FindSubTab.TreeIndex;
                _workItem.Commands["TreeSharing_Prospects"].Execute();
            }
            finally
            {
                _workItem.State["TreeSharingProspectsSubTab"] = null;
            }
        }

        private void OpenTypeItIn()
        {
            try
            {
                _workItem.State["TreeSharingProspectsSubTab"] = FindSubTab.InputManually;
                _workItem.Commands["TreeSharing_Prospects"].Execute();
            }
            finally
            {
                _workItem.State["TreeSharingProspectsSubTab"] = null;
            }
        }

        private void OpenLearMore()
        {
            // The address comes from the current location set, and its absolute form is what the
            // browser gets.
            var href = ((ILocationSet)LocationProvider.Current).LearnMoreConnectWSURL;
            FTM.Shared.Utils.OpenUrlInBrowser(href.AbsoluteUri);
        }
    }
}
