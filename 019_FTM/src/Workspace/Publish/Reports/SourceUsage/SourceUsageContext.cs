using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.SourceUsage
{
	/// <summary>
	/// Specific context for SourceUsage report.
	/// </summary>
	public class SourceUsageContext : BasePersonsReportContext
	{
		/// <summary>
		/// If facts should be displayed.
		/// </summary>
		public bool ShowFacts
		{
			get { return _showFacts; }
			set
			{
				if (_showFacts == value)
					return;
				_showFacts = value;
				// All four settings request only a layout pass; none of them invalidates items.
				InvalidateLayout();
			}
		}
		private bool _showFacts;

		/// <summary>
		/// If notes should be displayed.
		/// </summary>
		public bool ShowNotes
		{
			get { return _showNotes; }
			set
			{
				if (_showNotes == value)
					return;
				_showNotes = value;
				InvalidateLayout();
			}
		}
		private bool _showNotes;

		/// <summary>
		/// If citation should be displayed.
		/// </summary>
		public bool ShowCitation
		{
			get { return _showCitation; }
			set
			{
				if (_showCitation == value)
					return;
				_showCitation = value;
				InvalidateLayout();
			}
		}
		private bool _showCitation;

		/// <summary>
		/// The source whose usage is reported.
		/// </summary>
		public SourceID SelectedSourceId
		{
			get { return _selectedSourceId; }
			set
			{
				// SourceID's equality operator decides whether a set is a no-op.
				if (_selectedSourceId == value)
					return;
				_selectedSourceId = value;
				// Changing the source requests a layout pass, the same as the display toggles;
				// items are not invalidated here.
				InvalidateLayout();
			}
		}
		private SourceID _selectedSourceId;

		/// <summary>
		/// Constructs a new instance of <see cref="SourceUsageContext"/> with the specified data service.
		/// </summary>
		/// <param name="ds">The data service to use.</param>
		public SourceUsageContext(IDataService ds)
			: base(ds)
		{
		}
	}
}
