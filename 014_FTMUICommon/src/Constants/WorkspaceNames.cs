/*
 * Names the deck and tab workspaces, adding to the shared WorkspaceNames class. Each value is a
 * constant string, and most equal their identifiers.
 */
namespace FTM.UI.Common.Constants
{
    public class WorkspaceNames : FTM.Shared.Constants.WorkspaceNames
    {
        /// <summary>
        /// Deck Workspaces
        /// </summary>
        public const string MainWorkspace = "MainWorkspace";
        public const string DeckWorkspaceCenter = "DeckWorkspaceCenter";
        public const string DeckWorkspaceCenterBottom = "DeckWorkspaceCenterBottom";
        public const string DeckWorkspaceCenterLeft = "DeckWorkspaceCenterLeft";
        public const string DeckWorkspaceLeft = "DeckWorkspaceLeft";
        public const string DeckWorkspaceRight = "DeckWorkspaceRight";
        public const string DeckWorkspaceWholeWindow = "DeckWorkspaceWholeWindow";

        public const string DeckWorkspaceTopRight = "DeckWorkspaceTopRight";
        public const string DeckWorkspaceTopCenter = "DeckWorkspaceTopCenter";
        public const string DeckWorkspaceRightBottom = "DeckWorkspaceRightBottom";
        public const string DeckWorkspaceRightTop = "DeckWorkspaceRightTop";
        public const string DeckWorkspaceBottom = "DeckWorkspaceBottom";
        public const string DeckWorkspaceDetailsLeft = "DeckWorkspaceDetailsLeft";

        /// <summary>
        /// The first two tab values spell WorkSpace with a capital S, unlike their identifiers and
        /// unlike TabWorkspaceAddMasterSource below. Text searches for these workspaces must use
        /// the value's spelling.
        /// </summary>
        public const string TabWorkspaceProgramSettings = "TabWorkSpaceProgramSettings";
        public const string TabWorkspaceAddArtifact = "TabWorkSpaceAddArtifact";
        public const string TabWorkspaceAddMasterSource = "TabWorkspaceAddMasterSource";
    }
}
