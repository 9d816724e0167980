/*
 * Keeps family group sheet report options in step with the edit view and builds an FGSReport from
 * them. The options live in the inherited _reportOptions field and are cast to
 * FamilyGroupSheetReportOptions wherever they are used. Choosing a root person rebuilds the spouse
 * list. Choosing a spouse rebuilds a lookup of media from that couple's relationship plus the
 * root's own media. The view reads this lookup as a list of labels and sends picks back by index
 * or by label. Settings and media events refresh the view, and saving, previewing and loading
 * re-resolve people and media from the database.
 */
using DevExpress.XtraPrinting;
using FTM.Charting.Shared.Models;
using FTM.Data;
using FTM.Data.NextDB;
using FTM.Shared;
using FTM.UI.Common;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.PersistableReports;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Reports;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views;
using FTM.UI.PublishModule.Views.Dialogs;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FTM.UI.PublishModule
{
    public class PublishDetailsEditFamilyGroupSheetViewPresenter : BasePublishDetailsEditReportViewPresenter, IPublishDetailsEditFamilyGroupSheetView
    {
        /// <summary>
        /// Maps each media ID to its display label for the family picture picker. The index-based
        /// picker relies on this enumerating in the order entries were added, with the None entry
        /// at position 0.
        /// </summary>
        private readonly Dictionary<MediaID, string> _relationshipMediaLookup;


        public PublishDetailsEditFamilyGroupSheetViewPresenter([ServiceDependency] IDataService dbManager)
            : base(dbManager)
        {
            // Options begin from the stored preferred options for the family group sheet report
            // type, not from defaults.
            _reportOptions =
                ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.FamilyGroupSheet, dbManager);
            _report = new FGSReport();
            _relationshipMediaLookup = new Dictionary<MediaID, string>();

            _reportOptions.IDataService = _dbManager;
        }

        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, EventArgs<SettingsChanged> e)
        {
            PreferencesChanged(e.Data);
        }

        /// <summary>
        /// New media or new links can add picture choices, so the lookup is rebuilt before the view
        /// redraws.
        /// </summary>
        [EventSubscription("MediaAdded", ThreadOption.UserInterface)]
        [EventSubscription("MediaLinkAdded", ThreadOption.UserInterface)]
        public void OnMediaChanged(object sender, MediaEventArgs args)
        {
            LoadRelationshipMedia();
            View.UpdateUI(_reportOptions);
        }

        /// <summary>
        /// If the first removed item has the same filename as the current family picture, the
        /// picture is cleared before the lookup is rebuilt. Any other items in the event are not
        /// compared.
        /// </summary>
        [EventSubscription("MediaLinkDeleted", ThreadOption.UserInterface)]
        [EventSubscription("MediaDeleted", ThreadOption.UserInterface)]
        public void OnMediaDeleted(object sender, MediaEventArgs args)
        {
            // This is a direct cast, so it throws when the options are of another type; the "as"
            // casts elsewhere give null instead.
            FamilyGroupSheetReportOptions fgsOptions = (FamilyGroupSheetReportOptions)_reportOptions;

            if (args.Media != null && args.Media.Count > 0)
            {
                if (fgsOptions.FamilyPicture != null && args.Media[0].Filename == fgsOptions.FamilyPicture.Filename)
                {
                    fgsOptions.FamilyPicture = null;
                }
            }
            LoadRelationshipMedia();
            View.UpdateUI(_reportOptions);
        }

        public void ShowThumbnailsChanged(bool isChecked)
        {
            (_reportOptions as FamilyGroupSheetReportOptions).IncludeThumbnails = isChecked;
        }

        public void ShowDividersChanged(bool isChecked)
        {
            (_reportOptions as FamilyGroupSheetReportOptions).IncludeSectionDividers = isChecked;
        }

        public void ShowBepsChanged(bool isChecked)
        {
            (_reportOptions as FamilyGroupSheetReportOptions).IncludeLDSSection = isChecked;
        }

        public void IncludeBlankRowsChanged(bool isChecked)
        {
            (_reportOptions as FamilyGroupSheetReportOptions).IncludeBlankRows = isChecked;
        }

        /// <summary>
        /// The LDS section is reset to the global LDSSupport setting, which replaces any earlier
        /// choice made through ShowBepsChanged.
        /// </summary>
        public virtual void PreferencesChanged(SettingsChanged settings)
        {
            (_reportOptions as FamilyGroupSheetReportOptions).IncludeLDSSection = Shared.Settings.Default.LDSSupport;
            View.PreferencesChanged(settings);
        }

        /// <summary>
        /// The root is set first because both loaders read it. The picture is cleared because it
        /// came from the previous person's media. The base handler runs last, after the lists are
        /// current.
        /// </summary>
        public override void OnPersonSelected(object sender, EventArgs<Tuple<IPerson, bool>> e)
        {
            _reportOptions.RootPerson = e.Data.Item1;

            (_reportOptions as FamilyGroupSheetReportOptions).FamilyPicture = null;
            LoadSpouseList();
            LoadRelationshipMedia();

            base.OnPersonSelected(sender, e);
        }

        /// <summary>
        /// The dialog is set up for endnote-only report use. Its options are copied back only on
        /// OK, so Cancel leaves the current selection unchanged.
        /// </summary>
        public override DialogResult LaunchItemsToIncludeDialog()
        {
            DialogResult res;
            using (ItemsToIncludeDialog dialog = new ItemsToIncludeDialog(_reportOptions.ItemsToIncludeOptions,
                _dbManager,
                CanModifyIncludedItem,
                CanDeleteIncludedItem))
            {
                dialog.IncludeCustomItems = false;
                dialog.AllLabelFormatting = true;
                dialog.AllowFactOptions = true;
                dialog.AllowNotes = true;
                dialog.AllowSources = true;
                dialog.EndnotesOnly = true;
                dialog.AllowIndividualNumbering = false;
                dialog.IsForReport = true;


                res = dialog.ShowDialog();
                if (res == DialogResult.OK)
                {
                    _reportOptions.ItemsToIncludeOptions.Set(dialog.Options);
                }
            }

            return res;
        }

        /// <summary>
        /// Rebuilds SpouseList from the root's sorted relationships, taking whichever side is not
        /// the root. For example, Primary=root and Secondary=X adds X. Primary=Y and Secondary=root
        /// adds Y. A null partner or a relationship without the root adds nothing. A partner in two
        /// relationships is added twice. The FtmPerson cast throws for any other IPerson type.
        /// </summary>
        private void LoadSpouseList()
        {
            IPerson root = _reportOptions.RootPerson;

            if (root != null)
            {
                FamilyGroupSheetReportOptions reportOptions = _reportOptions as FamilyGroupSheetReportOptions;

                if (reportOptions != null)
                {
                    reportOptions.SpouseList.Clear();

                    foreach (IRelationship rship in ((FtmPerson) root).GetSortedRelationships())
                    {
                        if (root.Equals(rship.Primary))
                        {
                            if (rship.Secondary != null)
                            {
                                reportOptions.SpouseList.Add(rship.Secondary);
                            }
                        }
                        else if (root.Equals(rship.Secondary))
                        {
                            if (rship.Primary != null)
                            {
                                reportOptions.SpouseList.Add(rship.Primary);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Picks the first relationship from GetRelationships(false) that involves both root and
        /// spouse. With no spouse or no such relationship, the lookup holds only the None entry,
        /// and the root's own media are left out too.
        /// </summary>
        private void LoadRelationshipMedia()
        {
            IRelationship foundRship = null;

            IPerson root = _reportOptions.RootPerson;
            IPerson spouse = (_reportOptions as FamilyGroupSheetReportOptions).Spouse;

            if (spouse != null)
            {
                foreach (IRelationship rship in root.GetRelationships(false))
                {
                    if (root.Equals(rship.Primary) || root.Equals(rship.Secondary))
                    {
                        if (spouse.Equals(rship.Primary) || spouse.Equals(rship.Secondary))
                        {
                            foundRship = rship;
                            break;
                        }
                    }
                }
            }

            _relationshipMediaLookup.Clear();
            // The None entry is added first so that picker index 0 and the None label mean "no
            // picture".
            _relationshipMediaLookup.Add(MediaID.None, GlobalStrings.None);
            if (foundRship != null)
            {
                List<IMedia> medias = new List<IMedia>(foundRship.Media.GetAll());
                medias.AddRange(root.Media.GetAll());
                // Relationship and root media are merged and sorted by label with
                // culture-sensitive string comparison. A media ID that appears in both lists is
                // kept once.
                medias.Sort(delegate(IMedia m1, IMedia m2) { return m1.ToString().CompareTo(m2.ToString()); });

                foreach (IMedia m in medias)
                {
                    if (!_relationshipMediaLookup.ContainsKey(m.ID))
                    {
                        _relationshipMediaLookup.Add(m.ID, m.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new copy, so callers cannot change the lookup. Positions match the indexes
        /// that SelectedFamilyPicChanged(int) expects, and labels can repeat when two media share a
        /// name.
        /// </summary>
        public List<string> RelationshipMedia
        {
            get { return new List<string>(_relationshipMediaLookup.Values); }
        }

        /// <summary>
        /// The int cast drops the fraction, so 2.7 becomes 2.
        /// </summary>
        public void ExtraChildrenValueChanged(decimal extraChildren)
        {
            (_reportOptions as FamilyGroupSheetReportOptions).ExtraChildren = (int) extraChildren;
        }

        public void IncludeOtherSpousesChanged(bool isChecked)
        {
            (_reportOptions as FamilyGroupSheetReportOptions).IncludeOtherSpouses = isChecked;
        }

        public override void InitReport()
        {
            _report = new FGSReport();
        }

        /// <summary>
        /// Copies the display flags onto the report, then builds the family data. GenerateData runs
        /// before the family is attached. Blank facts come from the items-to-include options, not
        /// from IncludeBlankRows.
        /// </summary>
        public override void SetupReportSpecificSettings()
        {
            base.SetupReportSpecificSettings();

            FGSReport report = _report as FGSReport;
            FamilyGroupSheetReportOptions options = (_reportOptions as FamilyGroupSheetReportOptions);

            report.IncludeOtherSpouses = options.IncludeOtherSpouses;
            report.IncludeThumbnails = options.IncludeThumbnails;
            report.IncludeSectionDividers = options.IncludeSectionDividers;
            report.IncludeBlankFacts = options.ItemsToIncludeOptions.FactsIncludeBlankFacts;
            report.ViewBlendedIcon = options.ShowBlendedFamilies;

            FGSFamily family = new FGSFamily(_reportOptions as FamilyGroupSheetReportOptions, _dbManager);
            family.GenerateData();
            report.Family = family;
        }

        /// <summary>
        /// Matches by full name with case-sensitive comparison, and the first match wins. No match,
        /// or an empty list, sets Spouse to null and SpouseId to PersonID.None. The lookup is then
        /// rebuilt, and a picture not found in the new lookup is dropped.
        /// </summary>
        public void SelectedSpouseChanged(string selectedSpouseName)
        {
            FamilyGroupSheetReportOptions fgsOptions = _reportOptions as FamilyGroupSheetReportOptions;

            IPerson spouse = null;
            if (fgsOptions.SpouseList != null && fgsOptions.SpouseList.Count > 0)
            {
                foreach (IPerson p in fgsOptions.SpouseList)
                {
                    if (string.Compare(p.Name.ToString(), selectedSpouseName, false) == 0)
                    {
                        spouse = p;
                        break;
                    }
                }
            }
            fgsOptions.Spouse = spouse;
            fgsOptions.SpouseId = (int) (spouse == null ? PersonID.None : spouse.ID);

            LoadRelationshipMedia();
            if (!_relationshipMediaLookup.ContainsKey(fgsOptions.FamilyPictureMediaId))
            {
                fgsOptions.FamilyPicture = null;
            }

            View.UpdateUI(_reportOptions);
        }

        /// <summary>
        /// Lists are filled after the base view setup has run.
        /// </summary>
        public override void OnViewReady()
        {
            base.OnViewReady();

            LoadSpouseList();
            LoadRelationshipMedia();
        }

        /// <summary>
        /// Lists are reloaded and the view updated before the base refresh runs.
        /// </summary>
        public override void OnGlobalRefresh(object sender, EventArgs e)
        {
            LoadSpouseList();
            LoadRelationshipMedia();
            View.UpdateUI(_reportOptions);

            base.OnGlobalRefresh(sender, e);
        }

        /// <summary>
        /// The XML is parsed a second time into a separate options object so that the saved values
        /// can be read and copied selectively.
        /// </summary>
        public override void LoadSavedReport(string xml)
        {
            base.LoadSavedReport(xml);

            FamilyGroupSheetReportOptions prOptions = new FamilyGroupSheetReportOptions();
            PersistableReport persReport = new PersistableReport(prOptions);
            persReport.Set(xml);

            FamilyGroupSheetReportOptions fgsOptions = _reportOptions as FamilyGroupSheetReportOptions;

            // Person IDs are retrieved from the load, so we can't set them to the xml loaded values, we must re-look them up
            fgsOptions.RootPerson = _dbManager.People.Get(persReport.RootPersonId);
            // If the saved root person no longer exists, the currently selected person from the
            // root work item state is used instead.
            if (fgsOptions.RootPerson == null)
            {
                fgsOptions.RootPerson = (IPerson)base.WorkItem.RootWorkItem.State["SelectedPerson"];
            }

            fgsOptions.ReportTitle = prOptions.ReportTitle;

            // Retrieve these based on their identifier, as they may have changed in the database (deleted, etc)
            fgsOptions.FamilyPicture = _dbManager.Media.Get(prOptions.FamilyPictureMediaId);
            // SpouseId keeps the saved value even when the lookup returns no person.
            fgsOptions.Spouse = _dbManager.People.Get(prOptions.SpouseId);
            fgsOptions.SpouseId = prOptions.SpouseId;
        }

        /// <summary>
        /// Walks the lookup in enumeration order until the count reaches indexSelected. For
        /// example, index 2 is the second media entry after None. An index past the end leaves the
        /// picture null.
        /// </summary>
        public void SelectedFamilyPicChanged(int indexSelected)
        {
            IMedia selectedMedia = null;
            int i = 0;
            foreach (KeyValuePair<MediaID, string> kvpm in _relationshipMediaLookup)
            {
                if (i == indexSelected)
                {
                    selectedMedia = _dbManager.Media.Get(kvpm.Key);
                    break;
                }

                i++;
            }

            (_reportOptions as FamilyGroupSheetReportOptions).FamilyPicture = selectedMedia;
        }

        /// <summary>
        /// Matches the label with case-sensitive comparison and takes the first hit, so of two
        /// media with the same label, the earlier one is chosen.
        /// </summary>
        public void SelectedFamilyPicChanged(string selectedFamilyPic)
        {
            IMedia selectedMedia = null;
            foreach (KeyValuePair<MediaID, string> kvpm in _relationshipMediaLookup)
            {
                if (string.Compare(kvpm.Value, selectedFamilyPic, false) == 0)
                {
                    selectedMedia = _dbManager.Media.Get(kvpm.Key);
                    break;
                }
            }

            (_reportOptions as FamilyGroupSheetReportOptions).FamilyPicture = selectedMedia;
        }


        /// <summary>
        /// Options are prepared before the base save writes them.
        /// </summary>
        public override void SaveReport(string reportTitle)
        {
            (_reportOptions as FamilyGroupSheetReportOptions).PrepareForSave();
            base.SaveReport(reportTitle);
        }

        /// <summary>
        /// The preview gets the same preparation as a save, so it reflects the same option state.
        /// </summary>
        public override void OnPublishUpdatePreviewDX(PrintingSystemBase printingSystem, bool firstRun)
        {

            FamilyGroupSheetReportOptions fgsRptOptions = _reportOptions as FamilyGroupSheetReportOptions;
            fgsRptOptions.PrepareForSave();

            base.OnPublishUpdatePreviewDX(printingSystem, firstRun);
        }

        public void UseSilhouettesChanged(bool isChecked)
        {
            ((FamilyGroupSheetReportOptions)_reportOptions).UseSilhouettes = isChecked;
        }

        public void HandleShowBlendedChanged(bool isChecked)
        {
            ((FamilyGroupSheetReportOptions)_reportOptions).ShowBlendedFamilies = isChecked;
        }

        /// <summary>
        /// Unlike the other handlers this one is internal, so only code in the same assembly can
        /// call it.
        /// </summary>
        internal void UseChronologicalOrderChanged(bool isChecked)
        {
            ((FamilyGroupSheetReportOptions)_reportOptions).UseChronologicalOrder = isChecked;
        }
    }
}
