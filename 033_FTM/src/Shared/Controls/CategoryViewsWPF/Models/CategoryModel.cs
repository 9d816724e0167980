using FTM.Shared.ViewModels;

namespace FTM.Shared.Controls.CategoryViewsWPF.Models
{
	/// <summary>
	/// A category as one item holds it. Index identifies the category across renames and is the
	/// same in every item's list.
	/// </summary>
	public class CategoryModel : ViewModelBase
	{
		public int Index { get; set; }

		public string Name
		{
			get => Get<string>();
			set => Set(value);
		}

		public bool? CheckState
		{
			get => Get<bool?>();
			set => Set(value);
		}
	}
}
