/*
 * Holds the settings of the relationship view report: the two persons, the kinship between them,
 * and four display flags. Each setter returns early when the new value matches the stored one, so
 * only real changes reach the base class. Changes to persons, kinship, place-name format or
 * civil/canon call InvalidateItems. Changes to ShowLabel and ShowThumbnail call InvalidateLayout.
 */
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.RelationshipView
{
	public class RelationshipViewContext : BaseReportContext
	{
		private PersonID _fromPersonID;
		private PersonID _toPersonID;
		private IKinship _kinship;
		private bool _showLabel;
		private bool _showThumbnail;
		private bool _useShortPlaceNames;
		private bool _includeCivilCanon;

		public PersonID FromPersonID
		{
			get { return _fromPersonID; }
			set
			{
				// Reassigning the same ID returns here, so InvalidateItems is not called.
				if (_fromPersonID == value)
				{
					return;
				}

				_fromPersonID = value;
				InvalidateItems();
			}
		}

		public PersonID ToPersonID
		{
			get { return _toPersonID; }

			set
			{
				if (_toPersonID == value)
				{
					return;
				}

				_toPersonID = value;
				InvalidateItems();
			}
		}

		public IKinship Kinship
		{
			get { return _kinship; }

			set
			{
				// The same instance, or both values null, needs nothing.
				if (ReferenceEquals(_kinship, value))
				{
					return;
				}

				// If both objects exist but are equal, no need to update
				if (_kinship != null && value != null &&
					_kinship.Ego.Equals(value.Ego) && _kinship.Other.Equals(value.Other))
				{
					return;
				}

				// Reached when exactly one side is null or the Ego/Other pair differs. A new
				// kinship with the same Ego and Other is dropped above, so the old instance stays
				// stored.
				_kinship = value;
				InvalidateItems();
			}
		}

		public bool ShowLabel
		{
			get { return _showLabel; }

			set
			{
				if (_showLabel == value)
				{
					return;
				}

				_showLabel = value;
				InvalidateLayout();
			}
		}

		public bool ShowThumbnail
		{
			get { return _showThumbnail; }

			set
			{
				if (_showThumbnail == value)
				{
					return;
				}

				_showThumbnail = value;
				InvalidateLayout();
			}
		}

		public bool UseShortPlaceNames
		{
			get { return _useShortPlaceNames; }

			set
			{
				if (_useShortPlaceNames == value)
				{
					return;
				}

				_useShortPlaceNames = value;
				InvalidateItems();
			}
		}

		public bool IncludeCivilCanon
		{
			get { return _includeCivilCanon; }

			set
			{
				if (_includeCivilCanon == value)
				{
					return;
				}

				_includeCivilCanon = value;
				InvalidateItems();
			}
		}

		public RelationshipViewContext(IDataService ds) : base(ds) { }
	}
}
