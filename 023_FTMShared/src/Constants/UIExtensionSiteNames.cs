/*
 * Names of the main form's menus, toolbars and status area, used as string keys for UI extension
 * sites.
 */
namespace FTM.Shared.Constants
{
    public class UIExtensionSiteNames
    {
        //For the mainform
        public const string MainMenu = "MainMenu";
        public const string FileMenu = "FileMenu";
        public const string ViewMenu = "ViewMenu";
        public const string ToolsMenu = "ToolsMenu";
        public const string MainToolbar = "MainToolbar";
        public const string RightToolbar = "RightToolbar";
        public const string MainStatus = "MainStatus";
        public const string EndMenu = "EndMenu";
        public const string DebugMenu = "DebugMenu";
    }
}
