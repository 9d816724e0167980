/*
 * Book outline view contract: callers load or unload a saved book, add, select, reselect or update
 * its publications, rename the title, ask whether an index or table of contents is present, and
 * drive the cursor, list lock and enabled state.
 */
using TaldaTor.Shared.Interfaces;
using FTM.UI.Common.ProgramSettingsInfoChanged;

namespace FTM.UI.PublishModule
{
    public interface IPublishDetailsBookOutlineView
    {
        void PreferencesChanged(SettingsChanged info);
        void ReceiveFocus();
        void LoadSavedBook(IPublication savedBook);
        void UnloadBook();
        IPublication SelectedItem();
        void SelectPublicationItem(IPublication savedPublication);
        void ReSelectPublicationItem(IPublication savedPublication);
        bool AddPublication(IPublication iPublication, bool headerFooter);
        void SetWaitCursor();
        void SetDefaultCursor();
        void DisableView();
        void LockList();
        void EnableView();
        bool ContainsIndex();
        bool ContainsTOC();
        void UpdateListItem(IPublication selectedItem);
        void UpdateBookTitle(string p);
        void EnableControls();
    }
}
