/*
 * Extends the browser contract with rendering to an image and navigating to an endpoint.
 */
using FTM.Services;
using System.Drawing;

namespace FTM.Shared.Controls
{
	public interface IPlacesWebBrowser : IMyWebBrowser
	{
		Image ToImage();
		void Navigate(Endpoint ep);
	}
}
