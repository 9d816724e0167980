/*
 * Memorial plaque source view with three hint text boxes bound to Cemetery, Location and ItemType.
 */
using System.Windows.Forms;

namespace FTM.Sources.Views.Templates
{
    /// <summary>
    /// View for Source/G3_8_MemorialPlaque.
    /// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	internal partial class G3_8_MemorialPlaqueSourceView : SourceView
	{ 
		public G3_8_MemorialPlaqueSourceView()
		{
			// Builds and binds the controls.
			InitializeComponent();
		}

	}
}
