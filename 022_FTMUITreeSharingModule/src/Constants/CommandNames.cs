/*
 * Adds the tree-sharing command names to the common command names, so callers reach the inherited
 * names and the new ones through one type.
 */
namespace FTM.UI.TreeSharingModule.Constants
{
    class CommandNames : FTM.UI.Common.Constants.CommandNames
    {
        /// <summary>
        /// Each value equals its identifier; const strings are compiled into their callers, so a
        /// changed value needs those callers rebuilt.
        /// </summary>
        public const string Connect_All = "Connect_All";
        public const string TreeSharing_View = "TreeSharing_View";
        public const string TreeSharing_Prospects = "TreeSharing_Prospects";
        public const string TreeSharing_Guests = "TreeSharing_Guests";
        public const string TreeSharing_Invitation = "TreeSharing_Invitation";
        public const string TreeSharing_Match = "TreeSharing_Match";
        public const string TreeSharing_StickyNotes = "TreeSharing_StickyNotes";
        public const string InviteGuestIntro = "InviteGuestIntro";
        public const string ShowInviteGuestIntro = "ShowInviteGuestIntro";
    }
}
