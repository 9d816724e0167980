using FTM.Shared;
using FTM.Shared.Helpers;
using ButtonInfo = FTM.Shared.Services.MessageBoxService.ButtonInfo;

namespace FTM.UI.Common.Helpers
{
    /// <summary>
    /// Message box buttons of the program's own help.
    /// </summary>
    public static class FTMMessageBoxPredefinedButtonInfoFactory
    {
        /// <summary>
        /// Opens the help topic; the box stays open.
        /// </summary>
        public static ButtonInfo CreateHelp(string topicPath, ButtonInfo.HorizontalAlignment alignment = ButtonInfo.HorizontalAlignment.Right)
        {
            return MessageBoxButtonFactory.CreateButton(GlobalStrings.ButtonHelp, (msgBox, btnIndex) => HelpUtility.ShowHelpTopic(topicPath), alignment);
        }
    }
}
