/*
 * Turns one set of node categories into another as a list of Actions. Add, rename and delete
 * actions come from comparing the first node's categories on each side. Check-state changes are
 * collected for each pair of nodes matched by position. Three private comparers treat categories
 * as the same by index and name, by index only, or by index and check state, and the helpers
 * combine them with Except, Union and GroupBy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Shared.Controls.CategoryViewsWPF.Models;
using FTM.Shared.Controls.CategoryViewsWPF.TypesAndDTO;

namespace FTM.Shared.Controls.CategoryViewsWPF
{
    public static class CalcDifferenceBetweenLists
    {
        /// <summary>
        /// Actions come out in a fixed order: adds, renames, deletes, then check-state changes.
        /// </summary>
        public static List<Actions> GetDifference(IList<NodeModel> template, IList<NodeModel> nodes)
        {
            List<Actions> calculateDifferenceCategories = GetActionsOnCategories(template?.FirstOrDefault()?.Categories, nodes?.FirstOrDefault()?.Categories);
            calculateDifferenceCategories.AddRange(GetActionsOnCheckState(template, nodes));
            return calculateDifferenceCategories;
        }
        /// <summary>
        /// Its hash mixes the same two fields that Equals compares, so equal categories hash alike.
        /// </summary>
        private class CategoryIndexAndNameEqualityComparer : IEqualityComparer<CategoryModel>
        {
            public bool Equals(CategoryModel x, CategoryModel y)
            {
                return x.Index.Equals(y.Index) && x.Name.Equals(y.Name);
            }

            public int GetHashCode(CategoryModel obj)
            {
                return obj.Index ^ obj.Name.GetHashCode();
            }
        }
        private class CategoryIndexEqualityComparer : IEqualityComparer<CategoryModel>
        {
            public bool Equals(CategoryModel x, CategoryModel y)
            {
                return x.Index.Equals(y.Index);
            }

            public int GetHashCode(CategoryModel obj)
            {
                return obj.Index;
            }
        }
        private class CategoryEqualityComparer : IEqualityComparer<CategoryModel>
        {
            public bool Equals(CategoryModel x, CategoryModel y)
            {
                return x.Index.Equals(y.Index) && x.CheckState.Equals(y.CheckState);
            }

            public int GetHashCode(CategoryModel obj)
            {
                return obj.Index ^ obj.CheckState.GetHashCode();
            }
        }

        /// <summary>
        /// Each side is first cut to the entries that have no partner with the same index and name
        /// on the other side. For example, template {0 A, 1 B} and categories {0 A, 1 C, 2 D} leave
        /// {1 B} and {1 C, 2 D}, which gives Add D and Rename C from B.
        /// </summary>
        private static List<Actions> GetActionsOnCategories(IList<CategoryModel> template,
            IList<CategoryModel> categories)
        {
            CategoryIndexAndNameEqualityComparer actionCategoryComparer = new CategoryIndexAndNameEqualityComparer();
            IEnumerable<CategoryModel> models = template.Except(categories, actionCategoryComparer);
            IEnumerable<CategoryModel> templates = categories.Except(template, actionCategoryComparer);
            // Each helper's first argument holds the template-side leftovers and its second holds
            // the category-side leftovers.
            List<Actions> differences = new List<Actions>(SelectedAddedCategories(models, templates));
            differences.AddRange(SelectRenameCategories(models, templates));
            differences.AddRange(SelectDeletedCategories(models, templates));
            return differences;
        }

        private static IEnumerable<Actions> SelectDeletedCategories(IEnumerable<CategoryModel> template,
            IEnumerable<CategoryModel> models)
        {
            // A template leftover whose index has no partner among the category leftovers counts
            // as deleted.
            var enumerable = template.Except(models, new CategoryIndexEqualityComparer());
            return enumerable?.Select(x => new Actions(ActionTypes.Delete, -1, null, x.Name, string.Empty));
        }

        private static IEnumerable<Actions> SelectRenameCategories(IEnumerable<CategoryModel> template,
            IEnumerable<CategoryModel> models)
        {
            // Union lists the template leftovers first, so in a two-entry index group the first
            // entry has the old name and the second has the new one.
            var enumerable = template.Union(models)
                .GroupBy(x => x.Index).Where(x => x.Count() == 2);
            return enumerable?.Select(x => new Actions(ActionTypes.Rename, -1, null, x.Skip(1).FirstOrDefault().Name,
                x.FirstOrDefault().Name));
        }

        private static IEnumerable<Actions> SelectedAddedCategories(IEnumerable<CategoryModel> template,
            IEnumerable<CategoryModel> models)
        {
            // A category leftover whose index is absent from the template leftovers counts as
            // added.
            var enumerable = models.Except(template, new CategoryIndexEqualityComparer());
            return enumerable?.Select(x => new Actions(ActionTypes.Add, -1, null, x.Name, string.Empty));
        }

        private static IEnumerable<Actions> GetActionsOnCheckState(IList<NodeModel> template, IList<NodeModel> nodes)
        {
            List<Actions> checkState = new List<Actions>();
            // Nodes are paired by position, so nodes needs at least template.Count entries. Each
            // category whose index and check state match nothing in the paired template node
            // yields a ChangedState action with that node's Index and the new state.
            for (int i = 0; i < template.Count; i++)
            {
                IList<CategoryModel> templateCategory = template[i]?.Categories;
                IList<CategoryModel> notesCategories = nodes[i]?.Categories;
                checkState.AddRange(notesCategories
                    .Except(templateCategory, new CategoryEqualityComparer())
                    .Where(x => notesCategories.Any(y => y.Index.Equals(x.Index)))
                    .Select(x => new Actions(ActionTypes.ChangedState, nodes[i].Index, x.CheckState, x.Name,
                        string.Empty)));
            }
            return checkState;
        }
    }
}
