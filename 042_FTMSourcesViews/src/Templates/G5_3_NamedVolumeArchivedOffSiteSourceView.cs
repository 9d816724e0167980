using System.Windows.Forms;

namespace FTM.Sources.Views.Templates {
	/// <summary>
	/// Named volume in an archive or off-site location
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	internal partial class G5_3_NamedVolumeArchivedOffSiteSourceView : SourceView {
		/// <summary>
		/// Initializes a new instance of the <see cref="G5_3_NamedVolumeArchivedOffSiteSourceView"/> class.
		/// </summary>
		public G5_3_NamedVolumeArchivedOffSiteSourceView() {
			// Builds the labelled fields and binds each to its property on the
			// "G5_3_NamedVolumeArchivedOffSiteSource" member; controls must exist before anything
			// reads them.
			InitializeComponent();
		}
	}
}
