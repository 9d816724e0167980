/*
 * A ListBox whose generated item containers are ListBoxTreeItem instances rather than plain
 * ListBoxItems.
 */
namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.DownloadTreePanel
{
	using System.Windows;
	using System.Windows.Controls;

	public class ListBoxTree : ListBox
	{
		protected override DependencyObject GetContainerForItemOverride()
		{
			return new ListBoxTreeItem();
		}
	}
}
