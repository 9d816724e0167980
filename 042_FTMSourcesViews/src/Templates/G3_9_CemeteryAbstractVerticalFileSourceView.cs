/*
 * Cemetery abstract vertical file source view with hint text boxes bound to FileTitle and
 * CreationDate.
 */
using System.Windows.Forms;

namespace FTM.Sources.Views.Templates
{
    /// <summary>
    /// View for Source/G3_9_CemeteryAbstractVerticalFile.
    /// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	internal partial class G3_9_CemeteryAbstractVerticalFileSourceView : SourceView
	{ 
		public G3_9_CemeteryAbstractVerticalFileSourceView()
		{
			// Sets the DataMember before adding bindings.
			InitializeComponent();
		}

	}
}
