using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using FTM.Shared.Controls.CategoryViewsWPF.Models;
using FTM.Shared.Controls.CategoryViewsWPF.Views;
using FTM.Shared.ViewModels;

namespace FTM.Shared.Controls.CategoryViewsWPF.ViewModels
{
	/// <summary>
	/// View model of the categorize dialog: ticks categories on the chosen item, and adds, renames
	/// and deletes categories in every item's list. It edits the model only; the controller
	/// writes the changes once the dialog is accepted.
	/// </summary>
	public class CategorizeViewModel : ViewModelBase
	{
		public CategorizeViewModel(IList<NodeModel> model, string title)
		{
			Nodes = model;
			Title = title;
			SelectedNode = model.FirstOrDefault();
		}

		public Func<Window> GetWindow { get; set; }

		public Action<bool> ActionCloseWindow { get; set; }

		public string Title { get; }

		public IList<NodeModel> Nodes { get; }

		public NodeModel SelectedNode
		{
			get => Get<NodeModel>();
			set => Set(value);
		}

		public CategoryModel SelectedCategory
		{
			get => Get<CategoryModel>();
			set
			{
				if (Set(value))
				{
					((RelayCommand)RenameCommand).RaiseCanExecuteChanged();
					((RelayCommand)DeleteCommand).RaiseCanExecuteChanged();
				}
			}
		}

		/// <summary>
		/// The name typed in the name dialog, whose data context is this view model.
		/// </summary>
		public string CategoryName
		{
			get => Get<string>();
			set => Set(value);
		}

		public ICommand AddCommand => Get<ICommand>() ?? CreateCommand(Add);

		public ICommand RenameCommand => Get<ICommand>() ?? CreateCommand(Rename, () => SelectedCategory != null);

		public ICommand DeleteCommand => Get<ICommand>() ?? CreateCommand(Delete, () => SelectedCategory != null);

		public ICommand OkCommand => Get<ICommand>() ?? CreateCommand(() => ActionCloseWindow?.Invoke(true));

		public ICommand CancelCommand => Get<ICommand>() ?? CreateCommand(() => ActionCloseWindow?.Invoke(false));

		public ICommand NameOkCommand => Get<ICommand>() ?? CreateCommand(() => _nameDialog?.SetDialogResult(true));

		private CategoryNameDialog _nameDialog;

		private void Add()
		{
			string name = AskName(null);
			if (name == null)
			{
				return;
			}
			int index = Nodes.SelectMany(node => node.Categories).Select(c => c.Index).DefaultIfEmpty(-1).Max() + 1;
			foreach (NodeModel node in Nodes)
			{
				// The new category is ticked on the item shown.
				node.Categories.Add(new CategoryModel { Index = index, Name = name, CheckState = node == SelectedNode });
			}
		}

		private void Rename()
		{
			int index = SelectedCategory.Index;
			string name = AskName(SelectedCategory.Name);
			if (name == null)
			{
				return;
			}
			foreach (CategoryModel category in Nodes.SelectMany(node => node.Categories).Where(c => c.Index == index))
			{
				category.Name = name;
			}
		}

		private void Delete()
		{
			int index = SelectedCategory.Index;
			if (MessageBox.Show(GetWindow?.Invoke(), string.Format(GlobalStrings.AreYouSureYouWantToDeleteTheCategory, SelectedCategory.Name),
				GlobalStrings.CategoryDeletion, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
			{
				return;
			}
			foreach (NodeModel node in Nodes)
			{
				node.Categories.Remove(node.Categories.FirstOrDefault(c => c.Index == index));
			}
		}

		/// <summary>
		/// Shows the name dialog. Null when it is cancelled or the name is empty, unchanged, the
		/// "None" word or already a category (the same rules as the category manager's).
		/// </summary>
		private string AskName(string oldName)
		{
			CategoryName = oldName;
			_nameDialog = new CategoryNameDialog { Owner = GetWindow?.Invoke(), DataContext = this };
			bool accepted = _nameDialog.ShowDialog() == true;
			_nameDialog = null;
			string name = CategoryName?.Trim();
			if (!accepted || string.IsNullOrEmpty(name) || string.Equals(name, oldName, StringComparison.CurrentCultureIgnoreCase))
			{
				return null;
			}
			if (string.Equals(name, GlobalStrings.None, StringComparison.CurrentCultureIgnoreCase))
			{
				MessageBox.Show(GlobalStrings.InvalidCategory, GlobalStrings.InvalidCategoryTitle);
				return null;
			}
			if (Nodes.SelectMany(node => node.Categories).Any(c => c.Name == name))
			{
				MessageBox.Show(GlobalStrings.CategoryAlreadyExists, GlobalStrings.CategoryExistsTitle);
				return null;
			}
			return name;
		}
	}
}
