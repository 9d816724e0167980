/*
 * Sharing panel contract covering the sync state display, the cursor, media progress and its
 * details link, and tree invitees. It also includes a sync button that can be disabled.
 */
using FTM.Services;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FTM.UI.PlanModule
{
    using TaldaTor.Shared.Data;
    using FTM.UI.Common.ProgramSettingsInfoChanged;

    public interface IPlanProjectSharingPanel
    {
        void UpdateUIComponentsState();
        void OnlineStateChanged(SyncUIStates uiStates);
        void PreferencesChanged(SettingsChanged info);
        void ChangeCursor(Cursor cursor);
        /// <summary>
        /// Takes the remaining and total media counts as two separate numbers.
        /// </summary>
        void UpdateMediaStatus(int remainingItems, int totalMediaItems);
        void UpdateMediaDetailsLink(string linkText, bool errorEncountered);
        void UpdateInvitePanel(List<TreeInvitee> invitees);        
        /// <summary>
        /// Disables or enables the sync button to prevent clicks from occuring.
        /// </summary>
        void DisableSyncButton(bool bDisable);
    }
}
