/*
 * Constructor-only code half of a SourceView; the designer half builds and binds four labelled
 * text fields.
 */
namespace FTM.Sources.Views.Templates;

internal partial class G11_10_CongressionalRecordsAcademicStyleSourceView : SourceView
{
	public G11_10_CongressionalRecordsAcademicStyleSourceView()
	{
		// Must run first, since it creates every field control.
		InitializeComponent();
	}
}
