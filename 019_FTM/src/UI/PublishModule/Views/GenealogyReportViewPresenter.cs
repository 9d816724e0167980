/*
 * Shared presenter logic for genealogy reports whose options derive from
 * BaseGenealogyReportOptions. It runs the items-to-include dialog configured for reports and
 * limits which included facts may be moved or deleted. It also writes the generation count,
 * non-vital fact listing and parent-child relation type choices into ReportOptions.
 */
using System.Windows.Forms;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Properties;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views.Dialogs;
using FTM.Workspace.Publish.Reports.Descendants;
using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.Models;

namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// type parameters
    ///     OptionsT        The type of report options class  
    /// </summary>
    public class GenealogyReportViewPresenter<OptionsT> : TypedPublishDetailsEditReportViewPresenter<OptionsT>
        where OptionsT: BaseGenealogyReportOptions
    {
        public GenealogyReportViewPresenter(IDataService dbManager) : base(dbManager) { }

        /// <summary>
        /// Opens the dialog on the current items-to-include options, using this presenter's modify
        /// and delete checks. Only an OK result copies the edited options back, and the dialog is
        /// disposed either way.
        /// </summary>
        public override DialogResult LaunchItemsToIncludeDialog()
        {
            DialogResult result;
            using (ItemsToIncludeDialog itemsToIncludeDialog = new ItemsToIncludeDialog(
                                                                    ReportOptions.ItemsToIncludeOptions,
                                                                    DataManager,
                                                                    CanModifyIncludedItem,
                                                                    CanDeleteIncludedItem))
            {
                // These flags set the dialog up for report use: custom items, individual
                // numbering, preferred-facts-only and blank facts are off, while sources, notes,
                // label formatting and specified order are on.
                itemsToIncludeDialog.IncludeCustomItems = false;
                itemsToIncludeDialog.AllLabelFormatting = true;
                itemsToIncludeDialog.PreferredFactsOnly = false;
                itemsToIncludeDialog.AllowIndividualNumbering = false;
                itemsToIncludeDialog.AllowSources = true;
                itemsToIncludeDialog.AllowNotes = true;
                itemsToIncludeDialog.IncludeSpecifiedOrder = true;
                itemsToIncludeDialog.IsForReport = true;
                itemsToIncludeDialog.CanMoveHandler = HandleMoveItem;
                itemsToIncludeDialog.EnableBlankFacts = false;
                result = itemsToIncludeDialog.ShowDialog();
                if (DialogResult.OK == result)
                {
                    ReportOptions.ItemsToIncludeOptions.Set(itemsToIncludeDialog.Options);
                }
            }
            return result;
        }

        /// <summary>
        /// Called by the dialog before two items swap places. If either item is a vital fact type,
        /// the move is refused and an information box explains why.
        /// </summary>
        private static bool HandleMoveItem(IncludedItemOptions item1, IncludedItemOptions item2)
        {
            bool canMove = true;
            if (ReportUtils.FactTypeIdIsVital(item1.FactTypeID) || ReportUtils.FactTypeIdIsVital(item2.FactTypeID))
            {
                canMove = false;
            }

            if (!canMove)
            {
                MessageBox.Show(Resources.CannotMoveFactInDescendantReport,
                    string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            return canMove;
        }

        /// <summary>
        /// Adds no rule of its own; the base class makes the decision.
        /// </summary>
        protected override bool CanModifyIncludedItem(IncludedItemOptions itemOptions)
        {
            return base.CanModifyIncludedItem(itemOptions);
        }

        /// <summary>
        /// Items with fact type IDs 1 through 4 can never be deleted; any other item can be deleted
        /// exactly when the base modify check allows it.
        /// </summary>
        protected override bool CanDeleteIncludedItem(IncludedItemOptions itemOptions)
        {
            bool result;
            switch ((int)itemOptions.FactTypeID)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    result = false;
                    break;
                default:
                    result = base.CanModifyIncludedItem(itemOptions);
                    break;
            }
            return result;
        }

        public void HandleGenerationsChanged(decimal generations)
        {
            // The decimal is truncated toward zero, so 4.9 becomes 4, and a value outside the int
            // range throws OverflowException.
            ReportOptions.Generations = (int)generations;
        }

        public void HandleListnonvitalsChanged(bool isChecked)
        {
            ReportOptions.ListNonVitalFacts = isChecked;
        }

        public void IncludeParentChildRelTypesChanged(bool isChecked)
        {
            ReportOptions.IncludeParentChildRelationType = isChecked;
        }
    }
}
