namespace FTM.Sources.Views.Templates
{
	/// <summary>
	/// A view for editing an G1_11_FHLGSUPreservationFilmSourceView.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	internal partial class G1_11_FHLGSUPreservationFilmSourceView : SourceView
	{
		/// <summary>
		/// Builds the ten labelled text boxes, each bound to a field of the preservation film
		/// source.
		/// </summary>
		public G1_11_FHLGSUPreservationFilmSourceView()
		{
			this.InitializeComponent();
		}
	}
}
