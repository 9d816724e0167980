/*
 * Inherits the shared extension site names and adds none of its own.
 */
namespace FTM.UI.PlanModule.Constants
{
    public class UIExtensionSiteNames
        : UI.Common.Constants.UIExtensionSiteNames
    {
    }
}
