/*
 * Extends the shared UI extension site names and adds no names of its own.
 */
namespace FTM.Connectivity.Constants {
	public class UIExtensionSiteNames : FTM.UI.Common.Constants.UIExtensionSiteNames {

		public UIExtensionSiteNames() : base()
		{
		}

	}

}
