using System.Windows.Forms;

namespace FTM.Sources.Views.Templates {
	/// <summary>
	/// Numbered volume in an archive or off-site location
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	internal partial class G5_4_NumberedVolumeArchivedOffSiteSourceView : SourceView {
		/// <summary>
		/// Initializes a new instance of the <see cref="G5_4_NumberedVolumeArchivedOffSiteSourceView"/> class.
		/// </summary>
		public G5_4_NumberedVolumeArchivedOffSiteSourceView() {
			// Builds three bound fields on the "G5_4_NumberedVolumeArchivedOffSiteSource" member;
			// must run before the controls are touched, since they are created here.
			InitializeComponent();
		}
	}
}
