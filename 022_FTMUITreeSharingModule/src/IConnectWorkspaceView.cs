/*
 * Defines the workspace tabs and the view contract that drives the connect workspace: navigation,
 * focus, the shared button panel and its change events, and per-tab filter values.
 */
using TaldaTor.Shared.Interfaces;
using System;
using System.Windows;
using System.Windows.Controls;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// Values are explicit, so a tab stored or cast as an int keeps its meaning.
    /// </summary>
    public enum WorkspaceTabs
    {
        Prospects = 0,
        Guests = 1,
        Invitation = 2,
        StickyNotes = 3
    }
    #region IConnectWorkspaceView
    public interface IConnectWorkspaceView
    {
        TreeSharingButtonPanel ButtonPanel { get; }
        WorkspaceTabs? CurrentTab { get; }

        string CurrentTabCommandName { get; }

        void ButtonPanel_AddClick();

        void Activate();

        bool Focus();

        void Navigate(WorkspaceTabs tab);

        event EventHandler ButtonPanelInvalidatedCanExecute;

        event EventHandler ButtonPanelButtonsUpdated;


        (string, long?) GetManageTabFilter();

        (string, long?) GetInvitationTabFilter();
    }
    #endregion
}
