using FTM.Reports;

namespace FTM.Workspace.Publish.Reports.Surname
{
	/// <summary>
	/// The item class for a Surname Report that represents the currently shown surname.
	/// </summary>
	public class SurnameItem : ReportDataItemGeneric<SurnameContext>
	{
		#region Properties

		/// <summary>
		/// Registered by SurnameSource as the only table header for this report.
		/// </summary>
		internal const string HEADER = "SurnameHeader";

		/// <summary>
		/// What to draw up differently in the XAML, compared to other reports.
		/// </summary>
		public override string DataTemplateKey
		{
			get { return "SurnameItem"; }
		}

		/// <summary>
		/// Same as DataTemplate but without the 'Item' suffix.
		/// </summary>
		public override string TableId
		{
			get { return HEADER; }
		}

		/// <summary>
		/// Surname.
		/// </summary>
		public string Surname { get; internal set; }

		/// <summary>
		/// Count of surname occurrences
		/// </summary>
		public string Count { get; internal set; }

		/// <summary>
		/// Count of occurences in males
		/// </summary>
		public string MalesCount { get; internal set; }

		/// <summary>
		/// Count of occurences in females
		/// </summary>
		public string FemalesCount { get; internal set; }

		/// <summary>
		/// Earliest year encountered
		/// </summary>
		public string Earliest { get; internal set; }

		/// <summary>
		/// Latest year encountered
		/// </summary>
		public string Latest { get; internal set; }

		#endregion Properties

		/// <summary>
		/// The values are filled in by SurnameItemPrototype.CreateItem as ready-made strings. They
		/// are empty when a count is zero or a year is unknown.
		/// </summary>
		internal SurnameItem(int idx, SurnameContext ctx)
			: base(idx, ctx)
		{
		}
	}
}
