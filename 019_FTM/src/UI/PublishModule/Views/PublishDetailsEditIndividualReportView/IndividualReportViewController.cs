/*
 * Individual report support. The wrapper builds an IndividualReport on the data service and, at
 * setup, pushes the root person and the chronological order, blended family, lifespan and
 * thumbnail flags onto the report context before checking for data changes. The presenter starts
 * from the preferred Individual options, registers the wrapper, and changes ReportOptions from
 * checkbox handlers. A ProgramSettingsChanged subscription keeps the LDS items in Items to Include
 * in step with the LDSSupport setting and then tells the view. The Items to Include dialog gets
 * two rules: Fact and PersonID items cannot be moved, and the PersonID item cannot be deleted.
 */
using System;
using System.Windows.Forms;
using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.Views.PublishDetailsEditIndividualReportView;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Views.Dialogs;
using TaldaTor.Shared;
using FTM.Shared;
using Microsoft.Practices.CompositeUI.EventBroker;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using FTM.Charting.Shared.Models;
using FTM.Workspace.Publish.Reports.Individual;
using Resources = FTM.UI.PublishModule.Properties.Resources;

namespace FTM.UI.PublishModule.Views.PublishDetailsEditIndividualReportView
{
    /// <summary>
    /// Unlike the selected-individual wrappers in this module, it derives straight from
    /// BaseReportWPFWrapper and sets the root person on the context itself through SetPerson.
    /// </summary>
    class IndividualReportWrapper : BaseReportWPFWrapper<IndividualReport, IndividualReportOptions>
    {
        protected override IndividualReport CreateReport(IDataService ds)
        {
            return new IndividualReport(ds);
        }

        protected override void SetupReportWithOptions(IndividualReportOptions options, IReportDataChangeWatcher dcw)
        {
            base.SetupReportWithOptions(options, dcw);
            IndividualContext context = Report.Context;
            context.SetPerson(options.RootPerson);
            context.UseChronologicalOrder = options.UseChronologicalOrder;
            context.ShowBlendedFamilies = options.ShowBlendedFamilies;
            context.ShowLifespan = options.ShowLifespan;
            context.ShowIndThumbnail = options.ShowIndThumbnail;
            // Called after every option is on the context, so the change check works with the
            // final settings.
            context.CheckDataChanges(dcw);
        }
    }

    public sealed class IndividualReportViewPresenter : TypedPublishDetailsEditReportViewPresenter<IndividualReportOptions>
    {
        #region Public Interface

        public IndividualReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            ReportOptions = (IndividualReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.Individual, dbManager as IDataService);
            SetReportObject(new IndividualReportWrapper());
        }
        #endregion

        #region Event Handling Methods

        /// <summary>
        /// The broker delivers ProgramSettingsChanged on the UI thread, so the view update in
        /// PreferencesChanged runs there too.
        /// </summary>
        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, EventArgs<SettingsChanged> e)
        {
            PreferencesChanged(e.Data);
        }

        private void PreferencesChanged(SettingsChanged changed)
        {
            // FS-40644 If LDS Support is enabled, add LDS Events to Itms to Include if missing
            // Otherwise, remove them if present.
            if (FTM.Shared.Settings.Default.LDSSupport)
            {
                ReportOptions.ItemsToIncludeOptions.AddLdsBepsItems();
            }
            else
            {
                ReportOptions.ItemsToIncludeOptions.RemoveLdsBepsItems();
            }
            // Runs after the items are added or removed, so the view is told only once
            // ReportOptions already match the current LDSSupport setting.
            View.PreferencesChanged(changed);
        }

        #endregion

        #region Launch Dialogs

        public override DialogResult LaunchItemsToIncludeDialog()
        {

            // CanModifyIncludedItem and the overridden CanDeleteIncludedItem below are handed to
            // the dialog as callbacks, which carries the PersonID deletion rule into it.
            using (ItemsToIncludeDialog dlg = new ItemsToIncludeDialog(ReportOptions.ItemsToIncludeOptions, _dbManager,
                CanModifyIncludedItem, CanDeleteIncludedItem))
            {
                dlg.IncludeCustomItems = false;
                dlg.AllLabelFormatting = true;
                dlg.AllowFactOptions = true;
                dlg.AllowNotes = true;
                dlg.AllowSources = true;
                dlg.EndnotesOnly = true;
                dlg.AllowIndividualNumbering = false;
                dlg.CanMoveHandler = HandleMoveItem;
                dlg.IsForReport = true;

                // Only OK copies the dialog's options back into ItemsToIncludeOptions; the using
                // block disposes the dialog after the result is returned.
                DialogResult result = dlg.ShowDialog();
                if (DialogResult.OK == result)
                {
                    ReportOptions.ItemsToIncludeOptions.Set(dlg.Options);
                }
                return result;
            }
        }

        /// <summary>
        /// Evaluates whether the moved items include a Fact item and rejects move if so
        /// </summary>
        /// <param name="item1">One of the moved items</param>
        /// <param name="item2">The other moved item</param>
        /// <returns>True if the move operation is allowed, otherwise false</returns>
        private static bool HandleMoveItem(IncludedItemOptions item1, IncludedItemOptions item2)
        {
            bool success = true;

            // A Fact or PersonID entry on either side blocks the move. For example, swapping a
            // PersonID item with any other item returns false, while two items of other types
            // pass.
            if (FactTypeID.Fact == item1.FactTypeID || FactTypeID.PersonID == item1.FactTypeID ||
                FactTypeID.Fact == item2.FactTypeID || FactTypeID.PersonID == item2.FactTypeID)
            {
                success = false;
            }

            if (!success)
            {
                // An information box tells the user why before false goes back to the dialog.
                MessageBox.Show(Resources.FactCannotBeMoved, String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            return success;
        }
        #endregion

        #region Event Handling

        public void HandleShowThumbnailChanged(bool isChecked)
        {
            ReportOptions.ShowIndThumbnail = isChecked;
        }

        public void HandleUseChronoOrderChanged(bool isChecked)
        {
            ReportOptions.UseChronologicalOrder = isChecked;
        }

        protected override bool CanDeleteIncludedItem(IncludedItemOptions itemOptions)
        {
            bool rv = true;
            // The PersonID item can never be deleted; every other item falls back to the base
            // rule.
            if (itemOptions.FactTypeID == FactTypeID.PersonID)
            {
                rv = false;
            }
            else
            {
                rv = base.CanDeleteIncludedItem(itemOptions);
            }
            return rv;
        }

        public void HandleShowBlendedChanged(bool isChecked)
        {
            ReportOptions.ShowBlendedFamilies = isChecked;
        }

        public void HandleShowLifespanChanged(bool isChecked)
        {
            ReportOptions.ShowLifespan = isChecked;
        }

        public void HandleShowSummaryChanged(bool isChecked)
        {
            ReportOptions.ShowSummary = isChecked;
        }
        #endregion
    }
}
