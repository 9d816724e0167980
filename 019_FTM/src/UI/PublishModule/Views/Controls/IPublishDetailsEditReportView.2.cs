/*
 * Activation, an initializing flag and loading a saved report from a publication or an XML string.
 */
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Views.Controls
{
	interface IPublishDetailsEditReportView
	{
		void Activate();
		void Deactivate();

		bool Initializing { get; set; }

        void LoadSavedReport(IPublication publication);

        void LoadSavedReport(string xml);
	}
}
