/*
 * Source editor view whose ten text boxes bind to the source's fields.
 */
namespace FTM.Sources.Views.Templates
{
	internal partial class G10_16_OnlinePublicationSourceView : SourceView
	{
		public G10_16_OnlinePublicationSourceView()
		{
			// Creates the controls and their bindings; the fields stay null until then.
			InitializeComponent();
		}
	}
}
