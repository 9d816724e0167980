/*
 * Constructor-only code half of a SourceView; the designer half builds and binds ten labelled text
 * fields.
 */
namespace FTM.Sources.Views.Templates;

internal partial class G10_9_AudioBookSourceView : SourceView
{
	public G10_9_AudioBookSourceView()
	{
		// Must run first, since it creates every field control.
		InitializeComponent();
	}
}
