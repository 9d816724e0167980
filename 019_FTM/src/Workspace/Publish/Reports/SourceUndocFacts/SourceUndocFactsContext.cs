/*
 * Holds the report context with one extra option; setting PreferredFactsOnly to a different value
 * calls InvalidateItems, and reassigning the current value does nothing.
 */
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.SourceUndocFacts
{
	public class SourceUndocFactsContext : BasePersonsReportContext
	{
		#region Property PreferredFactsOnly

		private bool _preferredFactsOnly;

		public bool PreferredFactsOnly
		{
			get => _preferredFactsOnly;

			set
			{
				if (_preferredFactsOnly == value)
					return;
				_preferredFactsOnly = value;
				InvalidateItems();
			}
		}


		#endregion

		public SourceUndocFactsContext(IDataService ds) : base(ds)
		{ }
	}
}
