/*
 * Minimal contract for a publish collection list that only takes focus and reacts to preference
 * changes.
 */
using FTM.Shared.Events;
using FTM.UI.Common;
using TaldaTor.Shared.Interfaces;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models;
using FTM.UI.Common.ProgramSettingsInfoChanged;

namespace FTM.UI.PublishModule
{
    public interface IPublishCollectionListView
    {

        void PreferencesChanged(SettingsChanged info);
        void ReceiveFocus();
    }
}
