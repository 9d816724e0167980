/*
 * Brings the common UI extension site names into this namespace, adding none.
 */
namespace FTM.UI.PublishModule.Constants
{
    public class UIExtensionSiteNames : FTM.UI.Common.Constants.UIExtensionSiteNames
    {
    }
}
