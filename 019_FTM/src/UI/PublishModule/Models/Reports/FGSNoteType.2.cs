namespace FTM.UI.PublishModule.Models.Reports
{
	/// <summary>
	/// Defines Family Group Sheet Note
	/// </summary>
	public enum FGSNoteType
	{
		/// <summary>
		/// The kind of note shown on a family group sheet.
		/// </summary>
		Person, 
		Relationship, 
		Research,
		Fact
	}
}
