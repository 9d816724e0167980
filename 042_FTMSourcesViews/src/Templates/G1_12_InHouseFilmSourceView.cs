namespace FTM.Sources.Views.Templates
{
	/// <summary>
	/// A view for editing an G1_12_InHouseFilmSourceView.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	internal partial class G1_12_InHouseFilmSourceView : SourceView
	{
		/// <summary>
		/// Builds the three text boxes bound to collection, film ID and roll count.
		/// </summary>
		public G1_12_InHouseFilmSourceView()
		{
			this.InitializeComponent();
		}
	}
}
