/*
 * Pairs the relation text used in an invitation with the option for how the related name is shown;
 * values are fixed at construction.
 */
namespace FTM.UI.TreeSharingModule.Views.InvitationTab
{
    public class InvitationRelationMapping
    {
        public string RelationForInvitation { get; }
        public InvitationRelationNameOption InvitationRelationOption { get; }
        /// <summary>
        /// Shared default with empty relation text and the FullName option.
        /// </summary>
        public static readonly InvitationRelationMapping Empty = new InvitationRelationMapping(string.Empty, InvitationRelationNameOption.FullName);

        public InvitationRelationMapping(string relationForInvitation, InvitationRelationNameOption invitationRelationOption)
        {
            RelationForInvitation = relationForInvitation;
            InvitationRelationOption = invitationRelationOption;
        }
    }
}
