/*
 * Presenter for the family group sheet report's options: view callbacks write checkbox, number and
 * selection values straight into ReportOptions. Choosing a person or spouse rebuilds the spouse
 * list and the media lookup behind the family-picture chooser. Media, settings and global-refresh
 * events rebuild that lookup and push the options back to the view through UpdateUI. The lookup is
 * shared state: RelationshipMedia lists its values, and both SelectedFamilyPicChanged overloads
 * search it, one by display text and one by position in enumeration order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Views.Dialogs;
using TaldaTor.Shared.Interfaces;
using Microsoft.Practices.CompositeUI.EventBroker;
using Settings = FTM.Shared.Settings;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using Microsoft.Practices.CompositeUI;
using FTM.UI.PublishModule.Utilities;
using FTM.Shared;

namespace FTM.UI.PublishModule
{
	public class PublishDetailsEditFamilyGroupSheetViewPresenter : Views.TypedPublishDetailsEditReportViewPresenter<FamilyGroupSheetReportOptions>, IPublishDetailsEditFamilyGroupSheetView
	{
		/// <summary>
		/// Maps a media ID to its display text. After every rebuild the MediaID.None entry is added
		/// first, followed by media sorted by text.
		/// </summary>
		private readonly Dictionary<MediaID, string> _relationshipMediaLookup;

		public PublishDetailsEditFamilyGroupSheetViewPresenter([ServiceDependency] IDataService dbManager) :
			base(dbManager)
		{
			// The cast assumes the preferred options stored for FamilyGroupSheet are of this type;
			// any other type throws here.
			ReportOptions = (FamilyGroupSheetReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.FamilyGroupSheet, dbManager);
			ReportOptions.IDataService = _dbManager;
			_relationshipMediaLookup = new Dictionary<MediaID, string>();
			SetReportObject(new FamilyGroupReportWrapper());
		}

		[EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
		public void OnProgramSettingsChanged(object sender, FTM.Shared.EventArgs<SettingsChanged> e)
		{
			PreferencesChanged(e.Data);
		}

		[EventSubscription("MediaAdded", ThreadOption.UserInterface)]
		[EventSubscription("MediaLinkAdded", ThreadOption.UserInterface)]
		public void OnMediaChanged(object sender, MediaEventArgs args)
		{
			LoadRelationshipMedia(ReportOptions.RootPerson);
			View.UpdateUI(ReportOptions);
		}

		[EventSubscription("MediaLinkDeleted", ThreadOption.UserInterface)]
		[EventSubscription("MediaDeleted", ThreadOption.UserInterface)]
		public void OnMediaDeleted(object sender, MediaEventArgs args)
		{
			// Only the first Asset-type item in the event is checked. The family picture is
			// cleared when its filename matches, so the comparison is by filename, not by ID.
			var deletedAsset = args.Media.FirstOrDefault(a => a.FileType == FileTypeEnum.Asset);
			var options = ReportOptions;
			if (deletedAsset != null && options.FamilyPicture != null)
			{
				if (deletedAsset.Filename == options.FamilyPicture.Filename)
				{
					options.FamilyPicture = null;
				}
			}
			LoadRelationshipMedia(ReportOptions.RootPerson);
			View.UpdateUI(ReportOptions);
		}

		public virtual void PreferencesChanged(SettingsChanged settings)
		{
			// Any settings change resets the LDS section flag to the global setting, overwriting a
			// value set through ShowBepsChanged.
			ReportOptions.IncludeLDSSection = Settings.Default.LDSSupport;
			View.PreferencesChanged(settings);
		}

		public void ShowThumbnailsChanged(bool isChecked)
		{
			ReportOptions.IncludeThumbnails = isChecked;
		}

		public void ShowDividersChanged(bool isChecked)
		{
			ReportOptions.IncludeSectionDividers = isChecked;
		}

		public void ShowBepsChanged(bool isChecked)
		{
			ReportOptions.IncludeLDSSection = isChecked;
		}

		public void IncludeBlankRowsChanged(bool isChecked)
		{
			ReportOptions.IncludeBlankRows = isChecked;
		}

		public override void OnPersonSelected(object sender, FTM.Shared.EventArgs<Tuple<IPerson, bool>> e)
		{
			var person = e.Data.Item1;
			// The picture belonged to the previous person's relationship, so it is dropped before
			// the spouse list and media choices are rebuilt, and before the base handler runs.
			ReportOptions.FamilyPicture = null;
			LoadSpouseList(person);
			LoadRelationshipMedia(person);
			base.OnPersonSelected(sender, e);
		}

		public override DialogResult LaunchItemsToIncludeDialog()
		{
			DialogResult retval;
			using (var dlg = new ItemsToIncludeDialog(ReportOptions.ItemsToIncludeOptions, _dbManager, CanModifyIncludedItem, CanDeleteIncludedItem))
			{
				dlg.IncludeCustomItems = false;
				dlg.AllLabelFormatting = true;
				dlg.AllowFactOptions = true;
				dlg.AllowNotes = true;
				dlg.AllowSources = true;
				dlg.EndnotesOnly = true;
				dlg.AllowIndividualNumbering = false;
				dlg.IsForReport = true;
				retval = dlg.ShowDialog();

				// Chosen items are copied back only on OK; cancelling leaves the options
				// untouched.
				if (DialogResult.OK == retval)
				{
					ReportOptions.ItemsToIncludeOptions.Set(dlg.Options);
				}
			}

			return retval;
		}

		private void LoadSpouseList(IPerson person)
		{
			if (person != null)
			{
				var reportOptions = ReportOptions;
				if (reportOptions != null)
				{
					// Cleared first so repeated loads do not accumulate spouses.
					reportOptions.SpouseList.Clear();
					// The cast throws InvalidCastException for any IPerson that is not an
					// FtmPerson.
					var sortedRelationships = ((FTM.Data.FtmPerson)person).GetSortedRelationships();

					foreach (var rel in sortedRelationships)
					{
						// For each relationship the partner on the other side is added. One-sided
						// relationships with a null partner are skipped, and the order follows
						// GetSortedRelationships.
						if (person.Equals(rel.Primary) && rel.Secondary != null)
						{
							reportOptions.SpouseList.Add(rel.Secondary);
						}
						else if (person.Equals(rel.Secondary) && rel.Primary != null)
						{
							reportOptions.SpouseList.Add(rel.Primary);
						}
					}
				}
			}
		}

		private void LoadRelationshipMedia(IPerson rootPerson)
		{
			// Stays null when there is no spouse or no relationship links the two, and then the
			// lookup holds only the None entry.
			IRelationship rel = null;
			var spouse = ReportOptions.Spouse;
			if (spouse != null)
			{
				foreach (var relationship in rootPerson.GetRelationships(false))
				{
					if (rootPerson.Equals(relationship.Primary) ||
						rootPerson.Equals(relationship.Secondary))
					{
						if (spouse.Equals(relationship.Primary) ||
							spouse.Equals(relationship.Secondary))
						{
							rel = relationship;
							break;
						}
					}
				}
			}

			_relationshipMediaLookup.Clear();
			_relationshipMediaLookup.Add(MediaID.None, GlobalStrings.None);
			if (rel != null)
			{
				// Sort the combined list of images for both people
				var temp = new List<IMedia>(((IMediaContainer)rel).Media.GetAll());
				// The list combines media of the relationship itself with the root person's own
				// media.
				temp.AddRange(((IMediaContainer)rootPerson).Media.GetAll());
				// Sorting uses each item's ToString text with culture-sensitive CompareTo.
				temp.Sort((m1, m2) => m1.ToString().CompareTo(m2.ToString()));

				foreach (var m in temp)
				{
					// Media linked to both the relationship and the person appears twice in the
					// list but is added once. The first occurrence after sorting keeps its place.
					if (!_relationshipMediaLookup.ContainsKey(m.ID))
					{
						_relationshipMediaLookup.Add(m.ID, m.ToString());
					}
				}
			}
		}

		/// <summary>
		/// A new list is built on each read, with the None text first.
		/// </summary>
		public List<string> RelationshipMedia => new List<string>(_relationshipMediaLookup.Values);

		public void ExtraChildrenValueChanged(decimal extraChildren)
		{
			// The decimal-to-int cast truncates toward zero, so 2.7 becomes 2. A value outside the
			// int range throws OverflowException.
			ReportOptions.ExtraChildren = (int) extraChildren;
		}

		public void IncludeOtherSpousesChanged(bool isChecked)
		{
			ReportOptions.IncludeOtherSpouses = isChecked;
		}

		public void SelectedSpouseChanged(string selectedSpouseName)
		{
			var options = ReportOptions;
			IPerson spouse = null;

			// The match is case-sensitive on the full name text and the first match wins. When
			// nothing matches, the spouse is null and SpouseId becomes PersonID.None.
			if (options.SpouseList != null && options.SpouseList.Count > 0)
			{
				foreach (var person in options.SpouseList)
				{
					if (String.Compare( person.Name.ToString(), selectedSpouseName, false) == 0)
					{
						spouse = person;
						break;
					}
				}
			}

			options.Spouse = spouse;
			options.SpouseId = (int) (spouse == null ? PersonID.None : spouse.ID);
			LoadRelationshipMedia(options.RootPerson);
			// The current picture is kept only if its media ID is still among the choices for the
			// new spouse.
			if (!_relationshipMediaLookup.ContainsKey(options.FamilyPictureMediaId))
			{
				options.FamilyPicture = null;
			}
			View.UpdateUI(ReportOptions);
		}

		public override void OnViewReady()
		{
			base.OnViewReady();

			LoadSpouseList(ReportOptions.RootPerson);
			LoadRelationshipMedia(ReportOptions.RootPerson);
		}

		public override void OnGlobalRefresh(object sender, EventArgs e)
		{
			LoadSpouseList(ReportOptions.RootPerson);
			LoadRelationshipMedia(ReportOptions.RootPerson);
			View.UpdateUI(ReportOptions);
			// Lists are rebuilt and the view updated before the base refresh runs.
			base.OnGlobalRefresh(sender, e);
		}

		public override void LoadSavedReport(string xml)
		{
			base.LoadSavedReport(xml);

			// A separate options object receives the parsed XML, so the saved IDs can be read
			// before the live options are resolved against the database.
			var savedReportOptions = new FamilyGroupSheetReportOptions();
			var pReport = new Models.PersistableReports.PersistableReport(savedReportOptions);
			pReport.Set(xml);

			var reportOptions = ReportOptions;
			reportOptions.RootPerson = _dbManager.People.Get(pReport.RootPersonId);
			if (reportOptions.RootPerson == null)
			{
				// If the saved root person no longer exists, the person currently selected in the
				// root work item's state is used.
				reportOptions.RootPerson = (IPerson) WorkItem.RootWorkItem.State["SelectedPerson"];
			}

			reportOptions.ReportTitle = savedReportOptions.ReportTitle;
			reportOptions.FamilyPicture = _dbManager.Media.Get(savedReportOptions.FamilyPictureMediaId);
			reportOptions.Spouse = _dbManager.People.Get(savedReportOptions.SpouseId);
			reportOptions.SpouseId = savedReportOptions.SpouseId;
		}

		public void SelectedFamilyPicChanged(int indexSelected)
		{
			IMedia mediaToUse = null;
			int i = 0;
			// Positions count entries in enumeration order, so index 0 is the None entry. An index
			// beyond the last entry leaves the picture null.
			foreach (var pair in _relationshipMediaLookup)
			{
				if (i == indexSelected)
				{
					mediaToUse = _dbManager.Media.Get(pair.Key);
					break;
				}
				i++;
			}

			ReportOptions.FamilyPicture = mediaToUse;
		}

		public void SelectedFamilyPicChanged(string selectedFamilyPic)
		{
			IMedia mediaToUse = null;
			foreach (var pair in _relationshipMediaLookup)
			{
				// Matching is by display text; if two media share a name, the first in the lookup
				// wins. No match clears the picture.
				if (String.Compare(pair.Value, selectedFamilyPic, false) == 0)
				{
					mediaToUse = _dbManager.Media.Get(pair.Key);
					break;
				}
			}

			ReportOptions.FamilyPicture = mediaToUse;
		}

		public override void SaveReport(string reportTitle)
		{
			// Options are prepared before the base class saves them.
			ReportOptions.PrepareForSave();
			base.SaveReport(reportTitle);
		}

		public void UseSilhouettesChanged(bool isChecked)
		{
			ReportOptions.UseSilhouettes = isChecked;
		}

		public void HandleShowBlendedChanged(bool isChecked)
		{
			ReportOptions.ShowBlendedFamilies = isChecked;
		}

		internal void UseChronologicalOrderChanged (bool isChecked)
        {
			ReportOptions.UseChronologicalOrder = isChecked;
		}
	}
}
