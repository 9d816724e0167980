/*
 * Shows a modal categorize dialog owned by the application's first open form, and when the user
 * confirms it applies the edited categories according to a state flag. Either the changes are
 * written through ApplyToDatabase at once, or the actions are stored in CategoryApplyActions for
 * the caller to run. Afterwards, media categories raise a change notification. Person categories
 * copy AllSelectedCategories into SelectedCategories, either now or later through
 * GetSelectedCategoriesFunc.
 */
using FTM.Shared.Controls.CategoryViewsWPF.Controller;
using FTM.Shared.Controls.CategoryViewsWPF.Models;
using FTM.Shared.Controls.CategoryViewsWPF.TypesAndDTO;
using FTM.Shared.Controls.CategoryViewsWPF.ViewModels;
using FTM.Shared.Controls.CategoryViewsWPF.Views;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared.Interfaces;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FTM.UI.Common
{
    public class CategorizeViewController : CategorizeController
    {
        /// <summary>
        /// When true, Run defers database writes and the person selection update to the caller
        /// through CategoryApplyActions and GetSelectedCategoriesFunc.
        /// </summary>
        [State("UseAlternateFlowForEditCategoryDialog")]
        public bool UseAlternateFlowForEditCategoryDialog { get; set; } = false;


        [State("CategoryApplyActions")]
        public IList<(ActionTypes applyToDbOptions, System.Action action)> CategoryApplyActions { get; set; }

        [State("GetSelectedCategoriesFunc")]
        public System.Func<IList<string>> GetSelectedCategoriesFunc { get; set; }

        public CategorizeViewController() : base() { }

        public override void Run()
        {
            base.Run();
            bool? dialogResult = false;
            var vm = new CategorizeViewModel(Model, Title);
            // At least one form must be open, since the first one owns the dialog.
            var handle = Application.OpenForms[0].Handle;
            var view = new CategorizeViewDialog(vm, handle);
            dialogResult = view.ShowDialog();

            // A null result from ShowDialog counts as a cancel, the same as false.
            bool userCancelled = !dialogResult.GetValueOrDefault();

            if (userCancelled) return;

            if (this.UseAlternateFlowForEditCategoryDialog)
            {
                CategoryApplyActions = GetApplyToDatabaseActions();
            }
            else
            {
                ApplyToDatabase();
            }

            switch (CategoryType)
            {
                case CategoryType.Media:
                    NotifyMediaChanged();
                    break;
                case CategoryType.Person:

                    if (this.UseAlternateFlowForEditCategoryDialog)
                    {
                        // SelectedCategories is assigned only when the caller invokes this
                        // function, which also returns the assigned list.
                        GetSelectedCategoriesFunc = () => SelectedCategories = AllSelectedCategories;
                    }
                    else
                    {
                        SelectedCategories = AllSelectedCategories;
                        
                    }
                    break;


            }
        }
    }
}
