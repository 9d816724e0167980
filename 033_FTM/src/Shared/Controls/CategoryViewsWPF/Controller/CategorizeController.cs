using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FTM.Data.Commands.Category;
using FTM.Data.Commands.CommandCreators;
using FTM.Shared.Controls.CategoryViewsWPF.Models;
using FTM.Shared.Controls.CategoryViewsWPF.TypesAndDTO;
using FTM.UI.Common;
using TaldaTor.Shared.Interfaces;

namespace FTM.Shared.Controls.CategoryViewsWPF.Controller
{
	/// <summary>
	/// Categorize controller of the WPF dialog: Run builds the items and categories as Model (and
	/// a copy to compare with); the changes made to Model are then written to the store as the
	/// actions CalcDifferenceBetweenLists finds.
	/// </summary>
	public class CategorizeController : OldCategorizeController
	{
		private IList<NodeModel> _template;

		protected IList<NodeModel> Model { get; private set; }

		protected string Title
		{
			get { return CategoryType == CategoryType.Media ? GlobalStrings.CategorizeMediaTitle : GlobalStrings.CategoryLocationCaption; }
		}

		/// <summary>
		/// The categories ticked on any item of Model.
		/// </summary>
		protected IList<string> AllSelectedCategories
		{
			get { return Model.SelectMany(node => node.Categories).Where(c => c.CheckState == true).Select(c => c.Name).Distinct().ToList(); }
		}

		public override void Run()
		{
			base.Run();
			Model = BuildNodes();
			_template = BuildNodes();
		}

		private IList<NodeModel> BuildNodes()
		{
			IList<string> names = categoryManager.AllCategories;
			return categoryManager.ItemCollection.Select((item, index) => new NodeModel
			{
				Index = index,
				Name = item.ToString(),
				Categories = new ObservableCollection<CategoryModel>(names.Select((name, nameIndex) => new CategoryModel
				{
					Index = nameIndex,
					Name = name,
					CheckState = item.Categories != null && item.Categories.Contains(name)
				}))
			}).ToList();
		}

		/// <summary>
		/// One action per change, in the order CalcDifferenceBetweenLists gives them; nothing is
		/// written until an action is invoked.
		/// </summary>
		protected IList<(ActionTypes applyToDbOptions, Action action)> GetApplyToDatabaseActions()
		{
			return CalcDifferenceBetweenLists.GetDifference(_template, Model)
				.Select(change => (change.ActionType, (Action)(() => Apply(change))))
				.ToList();
		}

		protected void ApplyToDatabase()
		{
			foreach (var change in GetApplyToDatabaseActions())
			{
				change.action();
			}
		}

		private void Apply(Actions change)
		{
			IList<string> names = categoryManager.AllCategories;
			switch (change.ActionType)
			{
				case ActionTypes.Add:
					using (CategoryCommandCreator.Create<CommandAddCategory>(change.Name))
					{
						if (!names.Contains(change.Name))
						{
							names.Add(change.Name);
						}
					}
					break;
				case ActionTypes.Rename:
					using (CategoryCommandCreator.Create<CommandEditCategory>(change.Name, change.OldName, DataService.GetCategoryId(CategoryType, change.OldName)))
					{
						int index = names.IndexOf(change.OldName);
						if (index >= 0)
						{
							names[index] = change.Name;
						}
					}
					break;
				case ActionTypes.Delete:
					categoryManager.RemoveCategory(change.Name);
					break;
				case ActionTypes.ChangedState:
					// The manager toggles, so it is called only when the item's state differs.
					categoryManager.CurrentItem = categoryManager.ItemCollection[change.NodeIndex];
					if (change.CheckState.HasValue && change.CheckState.Value != categoryManager.CurrentItem.Categories.Contains(change.Name))
					{
						categoryManager.ChangeCategory(change.Name, false, false);
					}
					break;
			}
		}
	}
}
