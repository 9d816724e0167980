using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.Surname
{
	/// <summary>
	/// Specific context for Surname report.
	/// </summary>
	public class SurnameContext : BasePersonsReportContext
	{
		/// <summary>
		/// Include just the surnames of included individuals or all surnames in the database.
		/// </summary>
		public bool CountOnlyIncludedIndividuals
		{
			get { return _countOnlyIncludedIndividuals; }
			set
			{
				if (_countOnlyIncludedIndividuals == value)
					return;
				// When false, people from the whole database are counted, but only under surnames
				// that some included person has.
				_countOnlyIncludedIndividuals = value;
				InvalidateItems();
			}
		}
		private bool _countOnlyIncludedIndividuals;

		/// <summary>
		/// Sort surnames by count.  If not sorted by count, sort by surname.
		/// </summary>
		public bool SortBySurnameCount
		{
			get { return _sortBySurnameCount; }
			set
			{
				if (_sortBySurnameCount == value)
					return;
				_sortBySurnameCount = value;
				// Sort order is fixed while items load, so this reloads items.
				InvalidateItems();
			}
		}
		private bool _sortBySurnameCount;

		/// <summary>
		/// Constructs a new instance of <see cref="SurnameContext"/> with the specified data service.
		/// </summary>
		/// <param name="ds">The data service to use.</param>
		public SurnameContext(IDataService ds)
			: base(ds)
		{
		}
	}
}
