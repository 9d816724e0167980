/*
 * Lets the user edit options for the individual report. The constructor loads the saved preferred
 * options for the individual report type and builds the report document and the report object from
 * them. Every handler then works on that one `_reportOptions` instance: checkbox handlers write to
 * it directly, and the items-to-include dialog copies its result back only when confirmed. A
 * program-settings event adds or removes the LDS items in the include list to match the current
 * setting, then tells the view. Before rendering, the blended-family flag is copied from the
 * options onto the report, then the base setup runs.
 */
using FTM.UI.PublishModule.Models;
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
using FTM.Charting.Shared.Models;
using Microsoft.Practices.CompositeUI.EventBroker;

namespace FTM.UI.PublishModule.Views.PublishDetailsEditIndividualReportView
{
    /// <summary>
    /// The Individual Report View Presenter.
    /// </summary>
    public sealed class IndividualReportViewPresenter : BasePublishDetailsEditReportViewPresenter
    {
        #region Constructor/Destructor
        public IndividualReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            // The options are loaded first because the document created on the next line is built
            // from them.
            _reportOptions = ReportUtils.RetrievePreferredOptionsForReportType(Charting.Shared.Models.ChartReportType.Individual, dbManager);

            _reportDoc = new IndividualReportDocument(_reportOptions, _dbManager);
            _report = new IndividualReport();
        }
        #endregion

        #region SubscribedEvents
        /// <summary>
        /// Event to subscribe for notification that program preferences have been updated
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs<ProgramSettingsInfoChanged></param>
        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            // The subscription delivers this on the user-interface thread, so the options and view
            // can be changed directly here.
            PreferencesChanged(e.Data);
        }

        private void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged changed)
        {
            // This reads the global setting as it is now, not the changed data, so the include
            // list follows the LDS setting whichever preference changed.
            if (FTM.Shared.Settings.Default.LDSSupport)
            {
                _reportOptions.ItemsToIncludeOptions.AddLdsBepsItems();

            }
            else
            {
                _reportOptions.ItemsToIncludeOptions.RemoveLdsBepsItems();
            }

            // The include list is adjusted before the view is told, so the view is notified only
            // once the options match the setting.
            View.PreferencesChanged(changed);
        }

        #endregion SubscribedEvents

        public override DialogResult LaunchItemsToIncludeDialog()
        {
            DialogResult result;
                // The dialog receives this presenter's delete rule, which blocks Spouses, and its
                // modify rule; the using block disposes the dialog when it closes.
                using (ItemsToIncludeDialog dlg = new ItemsToIncludeDialog(_reportOptions.ItemsToIncludeOptions, _dbManager, CanModifyIncludedItem, CanDeleteIncludedItem))
            { 
                // These flags shape the dialog for this report: no custom items, notes and sources
                // allowed, endnotes only, no individual numbering, and every move checked by
                // HandleMoveItem.
                dlg.IncludeCustomItems = false;
                dlg.AllLabelFormatting = true;
                dlg.AllowFactOptions = true;
                dlg.AllowNotes = true;
                dlg.AllowSources = true;
                dlg.EndnotesOnly = true;
                dlg.AllowIndividualNumbering = false;
                dlg.CanMoveHandler = HandleMoveItem;
                dlg.IsForReport = true;
                result = dlg.ShowDialog();

                // Cancel leaves the options untouched; the result is returned either way so the
                // caller can react.
                if (DialogResult.OK == result)
                {
                    _reportOptions.ItemsToIncludeOptions.Set(dlg.Options);
                }
            }
            return result;
        }

        /// <summary>
        /// Refuses any move where either item is EndOfLine or Spouses, and shows an information
        /// message in that case. For example, moving Birth against Spouses returns false, while
        /// moving Birth against Death returns true and shows nothing.
        /// </summary>
        private static bool HandleMoveItem(IncludedItemOptions item1, IncludedItemOptions item2)
        {
            bool retValue = true;

            if (item1.FactTypeID == FactType.EndOfLine || item1.FactTypeID == FactType.Spouses || item2.FactTypeID == FactType.EndOfLine || item2.FactTypeID == FactType.Spouses)
            {
                retValue = false;
            }
            if (!retValue)
            {
                MessageBox.Show(FTM.UI.PublishModule.Properties.Resources.FactCannotBeMoved, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return retValue;
        }

        #region InterfaceHandlers

        /// <summary>
        /// The direct cast throws InvalidCastException if the options are not
        /// IndividualReportOptions. The constructor loads options for the Individual type.
        /// </summary>
        public void HandleShowThumbnailChanged(bool isChecked)
        {
          ((IndividualReportOptions)_reportOptions).ShowIndThumbnail = isChecked;
        }

        public void HandleUseChronoOrderChanged(bool isChecked)
        {
          ((IndividualReportOptions)_reportOptions).UseChronologicalOrder = isChecked;
        }
        #endregion

        /// <summary>
        /// Only the report object is replaced; the document and the options are kept.
        /// </summary>
        public override void InitReport()
        {
            _report = new IndividualReport();
        }


        /// <summary>
        /// Spouses entries can never be deleted; every other item falls back to the base rule.
        /// </summary>
        protected override bool CanDeleteIncludedItem(IncludedItemOptions itemOptions)
        {
            bool result;
            switch (itemOptions.FactTypeID)
            {
                case FactType.Spouses:
                    result = false;
                    break;
                default:
                    result = base.CanDeleteIncludedItem(itemOptions);
                    break;
            }
            return result;
        }

        public void HandleShowBlendedChanged(bool isChecked)
        {
            ((FTM.UI.PublishModule.Models.ReportOptions.IndividualReportOptions)_reportOptions).ShowBlendedFamilies = isChecked;
        }

        public void HandleShowLifespanChanged(bool isChecked)
        {
            ((FTM.UI.PublishModule.Models.ReportOptions.IndividualReportOptions)_reportOptions).ShowLifespan = isChecked;
        }

        public void HandleShowSummaryChanged(bool isChecked)
        {
            ((FTM.UI.PublishModule.Models.ReportOptions.IndividualReportOptions)_reportOptions).ShowSummary = isChecked;
        }

        /// <summary>
        /// The blended flag is copied onto the report before the base setup runs, so the report
        /// carries the current checkbox state from then on.
        /// </summary>
        public override void SetupReportForRender()
        {
            ((IndividualReport)_report).ShowBlendedIcon = ((IndividualReportOptions)_reportOptions).ShowBlendedFamilies;

            base.SetupReportForRender();

        }

    }
}
