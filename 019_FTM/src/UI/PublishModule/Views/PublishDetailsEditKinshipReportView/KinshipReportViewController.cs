/*
 * Kinship report support. The wrapper builds a KinshipReport and, at setup, copies the
 * unrelated-individuals, civil/canon, death date, AKA, multiple and sort-by-kinship flags onto the
 * report context before the data change check. The presenter keeps its own reference to the
 * wrapper, so selection, deletion, global refresh and relationship events can reach the wrapper's
 * kinship cache methods before, or instead of, the base handling. Checkbox handlers write single
 * flags into ReportOptions, and the fonts dialog is given a filter that rejects the relationship
 * text type.
 */
using System;
using System.Windows.Forms;
using TaldaTor.Shared.Interfaces;
using Microsoft.Practices.CompositeUI.EventBroker;
using FTM.UI.PublishModule.Views.PublishDetailsEditKinshipReportView;
using FTM.UI.PublishModule.Views.Dialogs;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.Workspace.Publish.Reports.Kinship;
using FTM.Charting.Shared.Models;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using TaldaTor.Shared;
using FTM.Shared;
using FontDialog = FTM.UI.PublishModule.Views.Dialogs.FontDialog;

namespace FTM.UI.PublishModule.Views.PublishDetailsEditKinshipReportView
{
    class KinshipReportWrapper : SelectedIndividualReportWrapper<KinshipReport, KinshipReportOptions>
    {
        protected override KinshipReport CreateReport(IDataService ds)
        {
            return new KinshipReport(ds);
        }

        protected override void SetupReportWithOptions(KinshipReportOptions options, IReportDataChangeWatcher dcw)
        {
            base.SetupReportWithOptions(options, dcw);
            KinshipReportContext context = Report.Context;
            context.ShowUnrelatedIndividuals = options.ShowUnrelatedIndividuals;
            context.ShowCivilCanon = options.ShowCivilCanon;
            context.ShowDeathDate = options.ShowDeathDate;
            context.ShowAKA = options.ShowAKA;
            context.ShowMultiple = options.ShowMultiple;
            context.SortByKinship = options.SortByKinship;
            context.CheckDataChanges(dcw);
        }

        internal void UpdateKinshipCache(IPerson data)
        {

        }

        internal void DeleteFromCache(PersonID iD)
        {

        }
        internal void ClearKinshipCache()
        {

        }
    }

    public sealed class KinshipReportViewPresenter : SelectedIndividualsReportViewPresenter<KinshipReportOptions>
    {
        #region Public Interface

        /// <summary>
        /// The same instance passed to SetReportObject, kept with its concrete type so the
        /// overridden handlers can call the wrapper's internal cache methods.
        /// </summary>
        KinshipReportWrapper _reportWrapper;

        public KinshipReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            ReportOptions = (KinshipReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.KinshipReport, dbManager as IDataService);

            _reportWrapper = new KinshipReportWrapper();
            SetReportObject(_reportWrapper);
        }
        #endregion

        #region event handlers

        public void CivilCanonChanged(bool isChecked)
        {
            ReportOptions.ShowCivilCanon = isChecked;
        }

        public void ShowAKAChanged(bool isChecked)
        {
            ReportOptions.ShowAKA = isChecked;
        }

        public void ShowAlternatesChanged(bool isChecked)
        {
            // The alternates checkbox maps onto ShowMultiple, which the wrapper copies to
            // context.ShowMultiple.
            ReportOptions.ShowMultiple = isChecked;
        }

        public void ShowUnrelatedChanged(bool isChecked)
        {
            ReportOptions.ShowUnrelatedIndividuals = isChecked;
        }

        public void SortByKinshipChanged(bool isChecked)
        {
            ReportOptions.SortByKinship = isChecked;
        }
        #region Event Handling

        public override void OnPersonSelected(object sender, EventArgs<Tuple<IPerson, bool>> e)
        {
            // The cache call comes before the base handler, so the base processing of the new
            // selection follows it.
            _reportWrapper.ClearKinshipCache();
            base.OnPersonSelected(sender, e);
        }

        public override void OnPersonSubSelected(object sender, EventArgs<FamilyInfo> e)
        {
            _reportWrapper.ClearKinshipCache();
            base.OnPersonSubSelected(sender, e);
        }

        public override void OnPersonDeleted(object sender, EventArgs<PersonData> e)
        {
            // A deletion passes only the deleted person's ID to the wrapper rather than calling
            // ClearKinshipCache.
            _reportWrapper.DeleteFromCache(e.Data.ID);
            base.OnPersonDeleted(sender, e);
        }

        public override void OnGlobalRefresh(object sender, EventArgs e)
        {
            _reportWrapper.ClearKinshipCache();
            base.OnGlobalRefresh(sender, e);
        }

        /// <summary>
        /// Relationship nature changes pass the affected person to UpdateKinshipCache and have no
        /// base handler to forward to.
        /// </summary>
        [EventSubscription("RelationshipNatureChanged", ThreadOption.UserInterface)]
        public void OnRelationshipNatureChanged(object sender, EventArgs<IPerson> e)
        {
            _reportWrapper.UpdateKinshipCache(e.Data);
        }


        #endregion

        #region Relationship Changes (place holders)

        /// <summary>
        /// Any relationship update goes only to ClearKinshipCache; no base handler is called.
        /// </summary>
        [EventSubscription("Relationship_Updated", ThreadOption.UserInterface)]
        public void OnRelationshipUpdated(object sender, EventArgs e)
        {
            _reportWrapper.ClearKinshipCache();
        }
        #endregion

        #region Launch Dialogs

        public override DialogResult LaunchFontsDialog()
        {

            // HandleAddFontItemToFormat is handed to the dialog as a callback taking a TextType;
            // only OK copies the edited font options back.
            using (FontDialog dlg = new FontDialog(ReportOptions.FontOptions, PublicationCategory.Report, HandleAddFontItemToFormat))
            {
                DialogResult result = dlg.ShowDialog();
                if (DialogResult.OK == result)
                {
                    ReportOptions.FontOptions.Set(dlg.Options);
                }
                return result;
            }
        }

        // FS-46462 - if relationship type, don't allow a topic to select for that item
        private static bool HandleAddFontItemToFormat(TextType texttype)
        {
            // Returns false only for TextType.Relationship; every other text type yields true.
            return TextType.Relationship != texttype;
        }
        #endregion
        #endregion
        public void ShowDeathDate(bool showDeathDate)
        {
            // The wrapper reads this into context.ShowDeathDate at the next setup.
            ReportOptions.ShowDeathDate = showDeathDate;
        }

    }
}
