using System.Collections.Generic;

namespace FTM.Shared.Controls.CategoryViewsWPF.Models
{
	/// <summary>
	/// An item being categorized, with every category and whether the item holds it. Index is the
	/// item's position in the categorized collection.
	/// </summary>
	public class NodeModel
	{
		public int Index { get; set; }

		public string Name { get; set; }

		public IList<CategoryModel> Categories { get; set; }

		public override string ToString()
		{
			return Name;
		}
	}
}
