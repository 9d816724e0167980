/*
 * Turns a service TreeInvitee into display strings for one invitee row: a living-people flag, a
 * group label, the nickname and a status. The numeric Role is cast to TreeRights flags both here
 * and in GetGroup.
 */
namespace FTM.UI.PlanModule.Views.PlanProjectSummaryPanel.Fenbera
{
    public class InviteeViewModel
    {
        #region Properties

        public string CanSeeLivingPeople { get; set; }
        public string Group { get; set; }
        public string Nickname { get; set; }
        public string Status { get; set; }

        #endregion Properties

        #region Constructors

        public InviteeViewModel(FTM.Services.TreeInvitee treeInvitee)
        {
            var tr = (TreeRights)treeInvitee.Role;
            // Only the Viewliving bit matters here; without it the cell is an empty string, not
            // No.
            CanSeeLivingPeople = (tr & TreeRights.Viewliving) == TreeRights.Viewliving
                ? FTM.Shared.GlobalStrings.Yes
                : string.Empty;

            Group = GetGroup(treeInvitee);
            Nickname = treeInvitee.Nickname;

            // Only the exact, case-sensitive text pending shows the not-visited label. Any other
            // status shows RequestDate as day, abbreviated month and four-digit year in the
            // current culture.
            Status = treeInvitee.Status == "pending"
                ? FTM.Shared.GlobalStrings.NotYetVisited :
                treeInvitee.RequestDate.ToString("dd MMM, yyyy");
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Bits are checked in the order Editor, Contribute, Read, and the first one set wins, so a
        /// role with both Editor and Read gives Editor. With none of those bits set, pending gives
        /// Invited and anything else gives RoleUnknown.
        /// </summary>
        private string GetGroup(FTM.Services.TreeInvitee treeInvitee)
        {
            var tr = (TreeRights)treeInvitee.Role;

            if ((tr & TreeRights.Editor) == TreeRights.Editor)
            {
                return FTM.Shared.GlobalStrings.Editor;
            }
            else if ((tr & TreeRights.Contribute) == TreeRights.Contribute)
            {
                return FTM.Shared.GlobalStrings.Contributor;
            }
            else if ((tr & TreeRights.Read) == TreeRights.Read)
            {
                return FTM.Shared.GlobalStrings.Guest;
            }
            else if (treeInvitee.Status == "pending")
            {
                return FTM.Shared.GlobalStrings.Invited;
            }
            else
            {
                return FTM.Shared.GlobalStrings.RoleUnknown;
            }
        }

        #endregion Methods
    }
}
