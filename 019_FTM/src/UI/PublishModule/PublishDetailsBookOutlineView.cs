/*
 * Contract for the book outline panel. It loads and unloads a saved book, selects and updates
 * publication items, adds publications with a header/footer flag, and reports whether an index or
 * table of contents is present. Cursor, enable and lock members control interaction. The file also
 * declares the delegate for print document update events.
 */
using System.Windows;
using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.Models;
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

    
    public delegate void UpdatePublishPrintDocumentEventDelegate(ChartPrintDocumentEventArgs args);
}
