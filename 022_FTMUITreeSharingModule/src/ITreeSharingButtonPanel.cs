/*
 * A button panel keeps a list of subscribers, managed by Subscribe and Unsubscribe, that provide
 * the actions behind its buttons. Most actions come as Execute and CanExecute pairs; subscribers
 * also report IsActive and raise CanExecuteChanged when their answers change.
 */
using System;

namespace FTM.UI.TreeSharingModule
{
    public interface ITreeSharingButtonPanel
    {
        void Subscribe(ITreeSharingButtonPanelSubscriber lstnr);

        void Unsubscribe(ITreeSharingButtonPanelSubscriber lstnr);
    }

    public interface ITreeSharingButtonPanelSubscriber
    {
        void AddExecute();
        bool AddCanExecute();
        void EditExecute();
        bool EditCanExecute();
        void DeleteExecute();
        bool DeleteCanExecute();
        void StopAccessExecute();
        bool StopAccessCanExecute();
        bool ChangeRelationCanExecute();
        void ChangeRelationExecute();
        /// <summary>
        /// Resend, tips and stats have only a CanExecute query here; AddFactExecute takes a fact
        /// type ID.
        /// </summary>
        bool SendInvitationCanExecute();
        bool ResendInvitationCanExecute();
        void SendInvitationExecute();

        event Action CanExecuteChanged;

        bool IsActive { get; }

        bool AddFactCanExecute();
        bool AddNoteCanExecute();
        bool DeleteRHCanExecute();
        void AddFactExecute(int factTypeId);
        void AddMoreFactExecute();
        void AddNoteExecute();
        void DeleteRHExecute();
        bool TipsCanExecute();
        bool StatsCanExecute();
    }
}
