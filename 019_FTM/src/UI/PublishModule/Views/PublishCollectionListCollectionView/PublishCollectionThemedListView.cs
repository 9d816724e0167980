/*
 * Draws list items with theme colours, choosing fore and back colours from each item's selected,
 * focused and checked state. The painting itself is handed to the base class's OnDrawListItem.
 */
using FTM.Shared.Controls;
using System.Windows.Forms;

namespace FTM.UI.PublishModule.Views.PublishCollectionListCollectionView
{
	public class PublishCollectionThemedListView : ThemedListView
	{
		public int MaximalTextLines { get; set; } = -1;

		protected override void OnDrawItem(DrawListViewItemEventArgs args)
		{
			DrawThemedListViewItemEventArgs e = new DrawThemedListViewItemEventArgs(args);

			// Draw calls with no item paint nothing.
			if (args.Item == null)
				return;

			bool selected = args.Item.Selected;
			bool focused = args.Item.Focused;
			bool isChecked = args.Item.Checked;

			// Focus does not change the text colour, only the background.
			e.ForeColor = selected ?
				ThemedForeColor :
				isChecked ? args.Item.ForeColor : this.ForeColor;

			// Background precedence is selected, then focused, then checked (the item's own
			// colour), then the control's colour.
			e.BackColor = selected ?
				ThemedBackColor :
					focused ?
						FocusedColor :
					isChecked ?
						args.Item.BackColor :
						this.BackColor;

			this.OnDrawListItem(e);
		}
	}
}
