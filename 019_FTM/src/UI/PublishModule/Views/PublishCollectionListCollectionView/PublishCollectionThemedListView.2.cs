/*
 * Draws each item of a themed list view. It picks the item's foreground and background colors from
 * its selection, focus and check state, then hands the result to OnDrawListItem for the actual
 * painting.
 */
#region Using directives
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using FTM.Shared;
using FTM.Shared.Controls;
#endregion

namespace FTM.UI.PublishModule.Views.PublishCollectionListCollectionView
{
    #region PublishCollectionThemedListView

    /// -----------------------------------------------------------------------------
    /// <summary>
    /// The main ThemedListView class.
    /// </summary>
    /// <remarks>
    /// This class provides the means for drawing a Themed ListView.
    /// </remarks>
    /// -----------------------------------------------------------------------------
    public class PublishCollectionThemedListView : ThemedListView
    {
        public int MaximalTextLines { get; set; } = -1;

        /// -----------------------------------------------------------------------------
        /// <summary>
        /// This event handler draws each ListViewItem.
        /// </summary>
        /// -----------------------------------------------------------------------------
        protected override void OnDrawItem(DrawListViewItemEventArgs args)
        {
            DrawThemedListViewItemEventArgs localArgs = new DrawThemedListViewItemEventArgs(args);
            // Events that carry no item are skipped, so nothing is drawn for them.
            if (args.Item == null)
            {
                return;
            }
            bool selected = args.Item.Selected;
            bool focused = args.Item.Focused;
            bool itemChecked = args.Item.Checked;

            // Selection wins over the item's own color. Only checked items use their own
            // ForeColor; all others use the control's ForeColor.
            localArgs.ForeColor = selected ? this.ThemedForeColor :
                                                itemChecked ? args.Item.ForeColor :
                                                this.ForeColor;

            // The priority is selected, then focused, then checked, then the control's BackColor,
            // so an item that is both selected and focused gets ThemedBackColor.
            localArgs.BackColor = selected ? this.ThemedBackColor :
                                                focused ? this.FocusedColor :
                                                itemChecked ? args.Item.BackColor :
                                                this.BackColor;

            OnDrawListItem(localArgs);
        }
    }
    #endregion
}
