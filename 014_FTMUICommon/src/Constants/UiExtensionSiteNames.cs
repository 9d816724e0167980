/*
 * Exposes the shared UI extension site names under this namespace's class name, adding none of its
 * own.
 */
namespace FTM.UI.Common.Constants
{
    public class UIExtensionSiteNames : FTM.Shared.Constants.UIExtensionSiteNames
    {
    }
}
