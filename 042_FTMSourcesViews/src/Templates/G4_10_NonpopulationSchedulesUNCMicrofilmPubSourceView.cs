/*
 * Microfilm source view with ten labelled hint text boxes, each bound to one field of the data
 * member.
 */
using System.Windows.Forms;

namespace FTM.Sources.Views.Templates
{
    /// <summary>
    /// View for Source/G4_10_NonpopulationSchedulesUNCMicrofilmPub.
    /// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	internal partial class G4_10_NonpopulationSchedulesUNCMicrofilmPubSourceView : SourceView
	{ 
		public G4_10_NonpopulationSchedulesUNCMicrofilmPubSourceView()
		{
			// Builds all twenty controls while layout is suspended.
			InitializeComponent();
		}

	}
}
