/*
 * Lets the user edit options for the kinship report, which runs over selected individuals. The
 * constructor builds the kinship options, document and report. Checkbox handlers each write one
 * flag into the options. The document keeps a kinship cache. Selection changes, global refreshes
 * and relationship updates clear that cache, and the selection and refresh handlers clear it
 * before the base handler runs. A change in relationship nature updates the cache for one person
 * only. A deletion removes only that person's entry. The fonts dialog edits the font options but
 * cannot add the report title.
 */
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Reports;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views.Dialogs;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System; 
using System.Windows.Forms;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI.EventBroker;



namespace FTM.UI.PublishModule.Views.PublishDetailsEditKinshipReportView
{
    /// <summary>
    /// The Kin Report View Presenter.
    /// </summary>
    public sealed class KinshipReportViewPresenter : SelectedIndividualsReportViewPresenter
    {
        #region Constructor/Destructor
        public KinshipReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            _reportOptions = ReportUtils.RetrievePreferredOptionsForReportType(Charting.Shared.Models.ChartReportType.KinshipReport, dbManager);

            // create the report
            _reportDoc = new KinshipReportDocument(_reportOptions, _dbManager);

            // create the report.
            _report = new KinshipReport();
        }
        #endregion Constructor/Destructor

        #region Interfacehandlers
        /// <summary>
        /// These handlers use an `as` cast and then set a member. If the options are not
        /// KinshipReportOptions, this throws NullReferenceException instead of
        /// InvalidCastException.
        /// </summary>
        public void CivilCanonChanged(bool isChecked)
        {
            (_reportOptions as KinshipReportOptions).ShowCivilCanon = isChecked;
        }

        public void ShowAKAChanged(bool isChecked)
        {
            (_reportOptions as KinshipReportOptions).ShowAKA = isChecked;
        }

        public void ShowAlternatesChanged(bool isChecked)
        {
            (_reportOptions as KinshipReportOptions).ShowMultiple = isChecked;
        }

        public void ShowUnrelatedChanged(bool isChecked)
        {
            (_reportOptions as KinshipReportOptions).ShowUnrelatedIndividuals = isChecked;
        }

        public override void InitReport()
        {
            _report = new KinshipReport();
        }

        public void SortByKinshipChanged(bool isChecked)
        {
            (_reportOptions as KinshipReportOptions).SortByKinship = isChecked;
        }
        #endregion


        #region SubscribedEvents
        /// <summary>
        /// ProcessFocusPersonChanged
        /// </summary>
        public override void OnPersonSelected(object sender, EventArgs<Tuple<IPerson, bool>> e)
        {
            (_reportDoc as KinshipReportDocument).ClearKinshipCache();
            // The cache is cleared before the base handler runs, so nothing after this point sees
            // values cached for the earlier selection.
            base.OnPersonSelected(sender, e);
        }

        /// <summary>
        /// Process Sub Select Person event
        /// </summary>
        public override void OnPersonSubSelected(object sender, EventArgs<FamilyInfo> e)
        {
            (_reportDoc as KinshipReportDocument).ClearKinshipCache();
            base.OnPersonSubSelected(sender, e);
        }


        public override void OnGlobalRefresh(object sender, EventArgs e)
        {
            (_reportDoc as KinshipReportDocument).ClearKinshipCache();
            base.OnGlobalRefresh(sender, e);
        }

        /// <summary>
        /// Only the changed person's cache data is updated; the rest of the cache is kept.
        /// </summary>
        [EventSubscription("RelationshipNatureChanged", ThreadOption.UserInterface)]
        public void OnRelationshipNatureChanged(object sender, EventArgs<IPerson> e)
        {
            (_reportDoc as KinshipReportDocument).UpdateKinshipCache(e.Data);
        }

        /// <summary>
        /// Any relationship update drops the whole cache. No base handler is called here.
        /// </summary>
        [EventSubscription("Relationship_Updated", ThreadOption.UserInterface)]
        public void OnRelationshipUpdated(object sender, EventArgs e)
        {
            (_reportDoc as KinshipReportDocument).ClearKinshipCache();
        }

        /// <summary>
        /// Only the deleted person's ID is removed from the cache before the base handler runs.
        /// </summary>
        public override void OnPersonDeleted(object sender, EventArgs<TaldaTor.Shared.Interfaces.PersonData> e)
        {
            (_reportDoc as KinshipReportDocument).DeleteFromCache(e.Data.ID);
            base.OnPersonDeleted(sender, e);
        }

        public override DialogResult LaunchFontsDialog()
        {
            DialogResult result;
            // The dialog gets the Ancestor category and a callback that decides which text types
            // may be added.
            using (FontDialog dlg = new FontDialog(_reportOptions.FontOptions, TaldaTor.Shared.Interfaces.PublicationCategory.Ancestor,HandleAddFontItemToFormat))
            {
                result = dlg.ShowDialog();

                if (DialogResult.OK == result)
                {
                    // Font changes are stored only when the user confirms.
                    _reportOptions.FontOptions.Set(dlg.Options);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns false only for Report_Title: Report_Title gives false, and any other text type
        /// gives true.
        /// </summary>
        private static bool HandleAddFontItemToFormat(FTM.Charting.Shared.Models.TextType texttype)
        {
            return texttype != FTM.Charting.Shared.Models.TextType.Report_Title;
        }
        #endregion
    }
}
