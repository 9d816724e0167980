/*
 * Holds the user's options for the media usage report and decides when a data change should
 * refresh it. Every setter ignores a value equal to the current one. Otherwise it stores the value
 * and asks the base context to rebuild something. Options that change which media or links enter
 * the report rebuild the item list. Options that only change which properties each item shows redo
 * the layout. CheckDataChangesImpl narrows the refresh test to the selected media when a selection
 * exists.
 */
using System.Collections.Generic;
using System.Linq;

using FTM.Reports.Utils;
using FTM.UI.PublishModule;
using FTM.UI.PublishModule.Models.ReportOptions;

using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.MediaUsage
{
	public class MediaUsageContext : BasePersonsReportContext
	{
		private bool _includePrivateMedia;
		private bool _showDate;
		private bool _showDescription;
		private bool _showCategories;
		private bool _showNotes;
		private bool _showUnlinkedMedia;
		private bool _showPersonMedia;
		private bool _showRelationshipMedia;
		private bool _showFactMedia;
		private bool _showCitationMedia;
		private bool _showSourceMedia;

		private List<IMedia> _selectedMediaList;

		/// <summary>
		/// This option changes which media are collected, so it invalidates the items rather than
		/// just the layout.
		/// </summary>
		public bool IncludePrivateMedia
		{
			get => _includePrivateMedia;
			set
			{
				if (_includePrivateMedia == value)
				{
					return;
				}

				_includePrivateMedia = value;
				InvalidateItems();
			}
		}

		/// <summary>
		/// Date, Description, Categories and Notes only add or remove rows inside existing items,
		/// so each of them calls InvalidateLayout instead of InvalidateItems.
		/// </summary>
		public bool ShowDate
		{
			get => _showDate;
			set
			{
				if (_showDate == value)
				{
					return;
				}

				_showDate = value;
				InvalidateLayout();
			}
		}

		public bool ShowDescription
		{
			get => _showDescription;
			set
			{
				if (_showDescription == value)
				{
					return;
				}

				_showDescription = value;
				InvalidateLayout();
			}
		}

		public bool ShowCategories
		{
			get => _showCategories;
			set
			{
				if (_showCategories == value)
				{
					return;
				}

				_showCategories = value;
				InvalidateLayout();
			}
		}

		public bool ShowNotes
		{
			get => _showNotes;
			set
			{
				if (_showNotes == value)
				{
					return;
				}

				_showNotes = value;
				InvalidateLayout();
			}
		}

		/// <summary>
		/// This option and the link-type options below change which media and owners are gathered,
		/// so they rebuild the items.
		/// </summary>
		public bool ShowUnlinkedMedia
		{
			get => _showUnlinkedMedia;
			set
			{
				if (_showUnlinkedMedia == value)
				{
					return;
				}

				_showUnlinkedMedia = value;
				InvalidateItems();
			}
		}

		public bool ShowPersonMedia
		{
			get => _showPersonMedia;
			set
			{
				if (_showPersonMedia == value)
				{
					return;
				}

				_showPersonMedia = value;
				InvalidateItems();
			}
		}

		public bool ShowRelationshipMedia
		{
			get => _showRelationshipMedia;
			set
			{
				if (_showRelationshipMedia == value)
				{
					return;
				}

				_showRelationshipMedia = value;
				InvalidateItems();
			}
		}

		public bool ShowFactMedia
		{
			get => _showFactMedia;
			set
			{
				if (_showFactMedia == value)
				{
					return;
				}

				_showFactMedia = value;
				InvalidateItems();
			}
		}

		public bool ShowCitationMedia
		{
			get => _showCitationMedia;
			set
			{
				if (_showCitationMedia == value)
				{
					return;
				}

				_showCitationMedia = value;
				InvalidateItems();
			}
		}

		public bool ShowSourceMedia
		{
			get => _showSourceMedia;
			set
			{
				if (_showSourceMedia == value)
				{
					return;
				}

				_showSourceMedia = value;
				InvalidateItems();
			}
		}

		/// <summary>
		/// The setter compares element by element with SequenceEqual, so the same media in the same
		/// order is a no-op, while a reordered list counts as a change. The stored list is a new
		/// List built from the value, so later edits to the caller's list are not seen here.
		/// </summary>
		public IList<IMedia> SelectedMediaList
		{
			get => _selectedMediaList;
			set
			{
				if (_selectedMediaList?.SequenceEqual(value) == true)
				{
					return;
				}

				_selectedMediaList = new List<IMedia>(value);
				InvalidateItems();
			}
		}

		/// <summary>
		/// Starts at ExtendedFamily until the user picks another scope.
		/// </summary>
		private IndividualsToInclude _individualsToInclude = IndividualsToInclude.ExtendedFamily;

		public IndividualsToInclude IndividualsToInclude
		{
			get => _individualsToInclude;
			set
			{
				if (_individualsToInclude == value)
				{
					return;
				}

				_individualsToInclude = value;
				InvalidateItems();
			}
		}

		public MediaUsageContext(IDataService ds) : base(ds)
		{
		}

		/// <summary>
		/// Returns false when no media changed at all. With a non-empty selection it returns true
		/// only if a selected media's ID was reported as changed. For example, a selection of IDs 3
		/// and 7 with only 5 changed gives false. With no selection, or an empty one, any media
		/// change refreshes.
		/// </summary>
		protected override bool CheckDataChangesImpl(IReportDataChangeWatcher dcw)
		{
			if (!dcw.HasChangedMedia)
			{
				return false;
			}

			if (SelectedMediaList?.Count > 0)
			{
				return SelectedMediaList.Any(m => dcw.DidMediaChanged((int)m.ID));
			}

			return true;
		}
	}
}
