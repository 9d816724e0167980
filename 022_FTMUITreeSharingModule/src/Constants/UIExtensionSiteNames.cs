/*
 * Empty subclass exposing the common extension site names under this namespace.
 */
namespace FTM.UI.TreeSharingModule.Constants
{
    public class UIExtensionSiteNames : FTM.UI.Common.Constants.UIExtensionSiteNames
    {
        
    }
}
