/*
 * Extends the common event topic names with tree-sharing topics; publishers and subscribers must
 * use the same string, so a value should change only together with all its users.
 */
namespace FTM.UI.TreeSharingModule.Constants
{
    public class EventTopicNames : FTM.UI.Common.Constants.EventTopicNames
    {

        public const string ViewGuestListStateChanging = "ViewGuestListStateChanged";

        public const string DeletedRelativeHintsRestored = "DeletedRelativeHintsRestored";

        public const string ConnectWorkSpaceActivated = "ConnectWorkSpaceActivated";

        public const string ButtonPanelInvalidatedCanExecute = "ButtonPanelInvalidatedCanExecute";

        public const string ButtonPanelButtonsUpdated = "ButtonPanelButtonsUpdated";
    }
}
