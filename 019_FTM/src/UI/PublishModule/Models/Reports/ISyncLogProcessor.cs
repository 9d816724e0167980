/*
 * Contract for building a sync log: set the project name, add change items per area, append
 * indented item details, and add extra information for delete operations.
 */
using FTM.UI.PublishModule.Models.PersistableReports;

namespace FTM.UI.PublishModule.Models.Reports
{
    public interface ISyncLogProcessor
    {
        void SetCurrentProjectName(string name);

        void AddSyncChangeItem(string area, int itemIndex, string itemName, string operation, string modified);

        void AppendItemInfo(string title, string operationType, string modified, int indentLevel);

        void AddAdditionalInfoIfOperationDelete();
    }
}
