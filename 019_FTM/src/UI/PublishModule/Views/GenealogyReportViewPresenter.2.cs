using cw = System.Diagnostics.Debug;
using TaldaTor.Shared.Diagnostics;
using System.Windows.Forms;

using FTM.Charting.Shared.Constants;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Reports;
using FTM.Shared;
using FTM.UI.PublishModule.Views.Dialogs;
using FTM.Charting.Shared.Models;

using WF = FTM.UI.PublishModule.FormsProxy.WindowsForms;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// Presenter for Narrative Reports
    /// </summary>
    public class GenealogyReportViewPresenter : BasePublishDetailsEditReportViewPresenter
    {
        #region Constructors

        /// <summary>
        /// Initialize a new narrative report presenter.
        /// </summary>
        /// <param name="dbManager">A reference to the calling dbManager</param>
        public GenealogyReportViewPresenter( IDataService dbManager)
            : base( dbManager)
        {
        }

        #endregion Constructors

        #region Items to include handling

        /// <summary>
        /// Launch the dialog for displaying items to include and allow the user to
        /// specify view options.
        /// </summary>
        /// <returns>A value of OK if user clicked the OK button</returns>
        public override DialogResult LaunchItemsToIncludeDialog()
        {
            DialogResult result;
            // The dialog works on the current options, but they are copied back only on OK; Cancel
            // leaves _reportOptions unchanged.
            using (ItemsToIncludeDialog dialog = new ItemsToIncludeDialog(_reportOptions.ItemsToIncludeOptions,DataManager,CanModifyIncludedItem,CanDeleteIncludedItem))
            {
                // These flags set up the dialog for a narrative report, with sources and notes
                // allowed, custom items and individual numbering turned off, and blank facts
                // turned off.
                dialog.IncludeCustomItems = false;
                dialog.AllLabelFormatting = true;
                dialog.PreferredFactsOnly = false;
                dialog.AllowIndividualNumbering = false;
                dialog.AllowSources = true;
                dialog.AllowNotes = true;
                dialog.IncludeSpecifiedOrder = true;
                dialog.IsForReport = true;
                // Moves are checked against the vital-fact rule, so vital facts keep their fixed
                // places.
                dialog.CanMoveHandler = HandleMoveItem;
                dialog.EnableBlankFacts = false;
                result = dialog.ShowDialog();
                if( DialogResult.OK == result )
                {
                    // Set copies the dialog's result into the existing options object, so holders
                    // of that object see the change.
                    _reportOptions.ItemsToIncludeOptions.Set( dialog.Options );
                }
            }

            return result;
        }

        /// <summary>
        /// Verify that an item move can actually happen in this report
        /// </summary>
        /// <param name="item1">The first item in the proposad move</param>
        /// <param name="item2">The second item in the proposed move</param>
        /// <returns>true if the move can happen, false otherwise</returns>
        private static bool HandleMoveItem( IncludedItemOptions item1, IncludedItemOptions item2 )
        {
            // A move is refused if either side of the pair is a vital fact, so a non-vital fact
            // cannot be swapped past a vital one either.
            bool canMove = true;

            // don't allow vital items to be moved
            if( ReportUtils.FactTypeIdIsVital( item1.FactTypeID )
                || ReportUtils.FactTypeIdIsVital( item2.FactTypeID ) )
            {
                canMove = false;
            }

            if( !canMove )
            {
                // The user is told why a move was refused before false is returned.
                MessageBox.Show( Properties.Resources.CannotMoveFactInDescendantReport, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk );
            }
            return canMove;
        }

        /// <summary>
        /// Determine if the included item in question can be modified.
        /// </summary>
        /// <param name="itemOptions">The item to decide upon</param>
        /// <returns>true if the item can be modified, false otherwise</returns>
        protected override bool CanModifyIncludedItem( IncludedItemOptions itemOptions )
        {
            // Modify rights are the same as the base class rules, while delete rights below are
            // stricter.
            return base.CanModifyIncludedItem( itemOptions );
        }

        /// <summary>
        /// Determine if the included item in question can be deleted from the view.
        /// </summary>
        /// <param name="itemOptions">The item to decide upon</param>
        /// <returns>true if the item can be deleted, false otherwise</returns>
        protected override bool CanDeleteIncludedItem( IncludedItemOptions itemOptions )
        {
            bool canDelete;

            // Born, Christened, Died and Buried can never be deleted. Other facts are deletable
            // exactly when the base class says they can be modified.
            switch( itemOptions.FactTypeID )
            {
            case FactTypeID.Born:
            case FactTypeID.Christened:
            case FactTypeID.Died:
            case FactTypeID.Buried:
                canDelete = false;
                break;
            default:
                canDelete = base.CanModifyIncludedItem( itemOptions );
                break;
            }

            return canDelete;
        }

        #endregion Items to include handling

        #region Properties for Narrative Report UI.

        /// <summary>
        /// Handles a change to the generations property.
        /// </summary>
        /// <param name="generations">The new value for the generations.</param>
        public void HandleGenerationsChanged( decimal generations )
        {
            (_reportOptions as BaseGenealogyReportOptions).Generations = ( int )generations;
        }

        /// <summary>
        /// Handles a change to the listnonvitals property.
        /// </summary>
        /// <param name="isChecked">The new value for the listnonvitals.</param>
        public void HandleListnonvitalsChanged( bool isChecked )
        {
            (_reportOptions as BaseGenealogyReportOptions).ListNonVitalFacts = isChecked;
        }
        
        /// <summary>
        /// Handles a change to the IncludeParentChildRelationType property.
        /// </summary>
        /// <param name="isChecked">The new value for the IncludeParentChildRelationType.</param>
        public void IncludeParentChildRelTypesChanged( bool isChecked )
        {
            ( _reportOptions as BaseGenealogyReportOptions ).IncludeParentChildRelationType = isChecked;
        }      

        #endregion Properties for Narrative Report UI.
    }
}
