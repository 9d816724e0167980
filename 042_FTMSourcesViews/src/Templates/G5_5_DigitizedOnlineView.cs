using System.Windows.Forms;

namespace FTM.Sources.Views.Templates {
	/// <summary>
	/// Numbered volume digitized and published online
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	internal partial class G5_5_DigitizedOnlineView : SourceView {
		/// <summary>
		/// Initializes a new instance of the <see cref="G5_5_DigitizedOnlineView"/> class.
		/// </summary>
		public G5_5_DigitizedOnlineView() {
			// Creates the six bound fields, including URL and year, on the "G5_5_DigitizedOnline"
			// member before any use.
			InitializeComponent();
		}
	}
}
