namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.DownloadTreePanel.ViewModel
{
	public class FilterItem
	{
		public FilterItem(string name, string filter)
		{
			this.Name = name;
			this.Filter = filter;
		}

		/// <summary>
		/// Name of the item.
		/// </summary>
		public string Name
		{
			get;
			set;
		}

		/// <summary>
		/// Filter string for items.
		/// </summary>
		public string Filter
		{
			get;
			set;
		}

		/// <summary>
		/// Returns Name so lists that show the object directly display its name.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
	}
}
